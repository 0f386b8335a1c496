using System.Collections.Generic;
using Scanner.InterfaceDevice;
using Xunit;

namespace CidMenu.Tests
{
	[Collection("terminal")]
	public class ScannerInterfaceTests
	{
		[Fact]
		public void CodesArriveAsDoneWhileTheBarIsEnabled()
		{
			IScanner scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
			var codes = new List<string>();
			scanner.RegisteredEventScanner();
			scanner.Done += (s, e) => codes.Add(e.ScannerCode);
			Assert.False(scanner.IsOpenBar());
			scanner.EnableBar();
			try
			{
				Assert.True(scanner.IsOpenBar());
				Terminal.Scan("8594001234561");
				Assert.True(Terminal.PumpUntil(() => codes.Count == 1));
				Terminal.Scan("Z123456");
				Assert.True(Terminal.PumpUntil(() => codes.Count == 2));

				scanner.DisableBar();
				Assert.False(scanner.IsOpenBar());
				Terminal.Scan("P0001");
				Terminal.Pump(300);
				Assert.Equal(2, codes.Count);

				scanner.EnableBar();
				Assert.True(Terminal.PumpUntil(() => codes.Count == 3));
				Assert.Equal(new[] { "8594001234561", "Z123456", "P0001" }, codes);
			}
			finally
			{
				scanner.DisableBar();
				scanner.UnRegisteredEventScanner();
			}
		}
	}
}
