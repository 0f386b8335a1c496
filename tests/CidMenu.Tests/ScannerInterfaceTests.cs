/*
 * Drives the scanner interface from Scanner.CreateScanner through the Terminal helpers. Codes
 * written to the scan file come back as Done events, the error beep is read from stderr, and
 * battery and signal readings follow environment variables.
 */
using System;
using System.Collections.Generic;
using BHTScannerDevice;
using DNWA.BHTCL;
using OpenNETCF.Net;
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
			// Events are registered before the Done handler is attached and the bar is enabled;
			// the finally block disables the bar and then unregisters.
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
				// A code scanned while the bar is disabled is held, not dropped: nothing arrives
				// during the pump, and it comes once the bar is enabled again, after the two
				// earlier codes.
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

		[Fact]
		public void ErrorBeepSoundsTheBuzzerAndTheVibrator()
		{
			IScanner scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
			string printed = Terminal.Printed(scanner.ErrorBeep);
			Assert.Contains("buzzer", printed);
			Assert.Contains("vibrator", printed);
		}

		[Fact]
		public void BatteryInfoReportsBothBatteriesAndAnAbsentOne()
		{
			IScanner scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
			Terminal.WithEnvironment(() =>
			{
				BatteryInfo info = scanner.GetBatteryInfo();
				Assert.Equal(2, info.Battery_Count);
				// With levels 1 and 4 the test expects statuses 4 and 1 and a string of 80% and
				// 20%; a level of 128 later gives status 0 and leaves battery 2 out of the string.
				Assert.Equal(4, info.Battery1_Status);
				Assert.Equal(1, info.Battery2_Status);
				Assert.Equal("Bat 1 = 80%,Bat 2 = 20%", info.Battery_StatusString);

				Environment.SetEnvironmentVariable("BHT_BATTERY2_LEVEL", "128");
				info = scanner.GetBatteryInfo();
				Assert.Equal(0, info.Battery2_Status);
				Assert.Equal("Bat 1 = 80%", info.Battery_StatusString);
			}, "BHT_BATTERY1_LEVEL", "1", "BHT_BATTERY2_LEVEL", "4");
		}

		[Fact]
		public void SignalStrengthFollowsTheLinkQuality()
		{
			IScanner scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
			var expected = new[] { StrengthType.NoSignal, StrengthType.VeryWeak, StrengthType.Weak, StrengthType.Strong, StrengthType.VeryStrong };
			// The link quality 0 to 4 indexes the expected strengths in order; the lambda runs
			// inside WithEnvironment before the loop advances, so it reads the current link.
			for (int link = 0; link < expected.Length; link++)
				Terminal.WithEnvironment(() => Assert.Equal(expected[link], scanner.GetSignalStrength("")), "BHT_RF_LINK", link.ToString());
		}

		[Fact]
		public void RadioOpensAndClosesAndEndScannerClosesAnOpenBar()
		{
			var proxy = (BHTProxy)Scanner.InterfaceDevice.Scanner.CreateScanner();
			proxy.RF_Open();
			Assert.Equal(1, RF.Synchronize(RF.SYNC_CHECK));
			proxy.RF_Close();
			Assert.Throws<DNWA.Exception.DeviceLoadException>(() => RF.Synchronize(RF.SYNC_CHECK));

			proxy.EnableBar();
			proxy.EndScanner();
			Assert.False(proxy.IsOpenBar());
		}
	}
}
