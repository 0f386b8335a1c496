#!/usr/bin/env bash
# Builds everything (program, stand-ins, tests) and runs the tests under a display:
# Xvfb is started when DISPLAY is not set. Ends with the line "N passed, N failed".
# The tests run in the runner's own domain (-noappdomain): unloading a test domain runs the finalizers
# of forms that a dialog left undisposed, which Mono's GDI+ can hang on ("Finalization timed out").
set -eu
cd "$(dirname "$0")"
if [ -z "${DISPLAY:-}" ]; then
	exec xvfb-run -a -s "-screen 0 1024x768x24" "$0" "$@"
fi
dotnet build CidMenu.slnx -nologo -v q
packages=$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')
log=$(mktemp)
status=0
timeout 1800 mono "$packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" \
	tests/CidMenu.Tests/bin/Debug/net48/CidMenu.Tests.dll -noshadow -noappdomain "$@" 2>&1 | tee "$log" || status=$?
summary=$(grep -E 'Total: [0-9]+' "$log" | tail -1)
rm -f "$log"
total=$(echo "$summary" | sed -E 's/.*Total: ([0-9]+).*/\1/')
failed=$(echo "$summary" | sed -E 's/.*Failed: ([0-9]+).*/\1/')
errors=$(echo "$summary" | sed -E 's/.*Errors: ([0-9]+).*/\1/')
skipped=$(echo "$summary" | sed -E 's/.*Skipped: ([0-9]+).*/\1/')
if [ -z "$summary" ]; then
	echo "0 passed, 1 failed"
	exit 1
fi
echo "$((total - failed - errors - skipped)) passed, $((failed + errors)) failed"
[ $((failed + errors)) -eq 0 ] || status=1
exit $status
