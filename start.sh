#!/usr/bin/env bash
# Starts the program (CidMenu.exe under Mono) with the warehouse server stand-in on the port the
# config's IPAdresa names. Barcodes: append lines to scan.txt in this folder (see README).
set -eu
cd "$(dirname "$0")"
dotnet build CidMenu.slnx -nologo -v q >/dev/null
program=src/CidMenu/bin/Debug/net48
port=$(sed -n 's/.*key="IPAdresa" value="[^:"]*:\([0-9]*\)".*/\1/p' "$program/CidMenu.exe.config")
mono stubs/Server/bin/Debug/net48/Server.exe "$port" &
server=$!
trap 'kill $server 2>/dev/null || true' EXIT
export BHT_SCAN_FILE="${BHT_SCAN_FILE:-$PWD/scan.txt}"
mono "$program/CidMenu.exe"
