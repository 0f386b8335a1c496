/*
 * Tests the BHT scanner class directly. While the port is open, scanned codes raise OnDone on the
 * pumping thread; while it is closed, they are held and reach the next scanner that opens. A code
 * can be read as a string, into a char array or into a byte array. Further tests cover refusals on
 * a closed port or an empty read mode, check digit calculation and the static Settings.
 */
using System.Collections.Generic;
using System.Text;
using System.Threading;
using BarcodeScanner = DNWA.BHTCL.Scanner;
using Xunit;

namespace CidMenu.Tests
{
	[Collection("terminal")]
	public class ScannerTests
	{
		[Fact]
		public void BarcodesArriveOnTheWindowThreadWhileThePortIsOpen()
		{
			var scanner = new BarcodeScanner();
			var arrived = new List<string>();
			int threadOfEvent = 0;
			// The handler checks the input buffer before Input drains it: 13 characters of type E
			// for the EAN-13 code.
			scanner.OnDone += (s, e) =>
			{
				threadOfEvent = Thread.CurrentThread.ManagedThreadId;
				Assert.Equal(13, scanner.InBufferCount);
				Assert.Equal('E', scanner.InBufferType);
				arrived.Add(scanner.Input(BarcodeScanner.ALL_BUFFER));
			};
			scanner.PortOpen = true;
			try
			{
				Terminal.Scan("4006381333931");
				Assert.True(Terminal.PumpUntil(() => arrived.Count == 1));
				Assert.Equal("4006381333931", arrived[0]);
				// OnDone fires on the test thread because PumpUntil pumps that thread's messages.
				Assert.Equal(Thread.CurrentThread.ManagedThreadId, threadOfEvent);
				// Input with ALL_BUFFER empties the buffer, while LastType, LastCount and
				// LastCodeInfo keep describing the code just read.
				Assert.Equal(0, scanner.InBufferCount);
				Assert.Equal('E', scanner.LastType);
				Assert.Equal(13, scanner.LastCount);
				Assert.Equal(1, scanner.LastCodeNum);
				Assert.Equal('E', scanner.LastCodeInfo[0].Type);
				Assert.Equal(13, scanner.LastCodeInfo[0].Len);
			}
			finally
			{
				scanner.PortOpen = false;
			}
			Assert.False(scanner.PortOpen);

			// a code read while the port is closed waits for the next opening
			Terminal.Scan("PAL-0042");
			Terminal.Pump(300);
			Assert.Single(arrived);

			var chars = new char[20];
			var bytes = new byte[20];
			int charCount = 0, byteCount = 0;
			var second = new BarcodeScanner();
			second.OnDone += (s, e) =>
			{
				// The first event reads into chars from index 2, the second into bytes from index
				// 0; each call returns the count read.
				if (charCount == 0)
					charCount = second.Input(chars, 2, BarcodeScanner.ALL_BUFFER);
				else
					byteCount = second.Input(bytes, 0, BarcodeScanner.ALL_BUFFER);
			};
			second.PortOpen = true;
			try
			{
				Assert.True(Terminal.PumpUntil(() => charCount > 0));
				Assert.Equal("PAL-0042", new string(chars, 2, charCount));
				Assert.Equal('A', second.LastType);
				Terminal.Scan("ZONE/7");
				Assert.True(Terminal.PumpUntil(() => byteCount > 0));
				Assert.Equal("ZONE/7", Encoding.ASCII.GetString(bytes, 0, byteCount));
			}
			finally
			{
				second.PortOpen = false;
			}
		}

		[Fact]
		public void ReadingAClosedPortIsRefused()
		{
			var scanner = new BarcodeScanner();
			// A scanner that was never opened refuses both reading and closing.
			Assert.Throws<DNWA.Exception.ObjectDisposedException>(() => scanner.Input(5));
			Assert.Throws<DNWA.Exception.ObjectDisposedException>(() => scanner.PortOpen = false);
		}

		[Fact]
		public void OpeningWithAnInvalidReadModeIsRefused()
		{
			var scanner = new BarcodeScanner();
			scanner.RdMode = "";
			Assert.Throws<DNWA.Exception.ArgumentException>(() => scanner.PortOpen = true);
			Assert.False(scanner.PortOpen);
		}

		[Fact]
		public void CheckDigitsAreComputedForKnownTypesOnly()
		{
			// EAN weighting from the left alternates 1 and 3: these twelve digits sum to 89, so
			// the digit is 1. The seven EAN-8 digits, weighted 3 and 1, sum to 86, giving 4.
			Assert.Equal(1, BarcodeScanner.GetChkDigit("400638133393", 'E'));
			Assert.Equal(4, BarcodeScanner.GetChkDigit("9638507", 'E'));
			// Code 39 modulo 43: C(12) + O(24) + D(13) + E(14) + space(38) + 3(3) + 9(9) = 113, 113 mod 43 = 27
			Assert.Equal(27, BarcodeScanner.GetChkDigit("CODE 39", 'A'));
			Assert.Throws<DNWA.Exception.ArgumentException>(() => BarcodeScanner.GetChkDigit("12345", 'Q'));
			Assert.Throws<DNWA.Exception.ArgumentException>(() => BarcodeScanner.GetChkDigit("12A45", 'E'));
			Assert.Throws<DNWA.Exception.ArgumentException>(() => BarcodeScanner.GetChkDigit(null, 'E'));
		}

		[Fact]
		public void ScannerSettingsReadBackWhatWasSet()
		{
			// Settings are static, so values set here stay for later tests; a rejected CRTime of
			// 16 leaves the last good value in place.
			BarcodeScanner.Settings.CRTime = 7;
			BarcodeScanner.Settings.Marker = BarcodeScanner.Settings.EN_MARKER.AHEAD;
			BarcodeScanner.Settings.ScanMode = BarcodeScanner.Settings.EN_SCAN_MODE.POINT;
			BarcodeScanner.Settings.MinDigitITF = 6;
			Assert.Equal(7, BarcodeScanner.Settings.CRTime);
			Assert.Equal(BarcodeScanner.Settings.EN_MARKER.AHEAD, BarcodeScanner.Settings.Marker);
			Assert.Equal(BarcodeScanner.Settings.EN_SCAN_MODE.POINT, BarcodeScanner.Settings.ScanMode);
			Assert.Equal(6, BarcodeScanner.Settings.MinDigitITF);
			Assert.Throws<DNWA.Exception.ArgumentException>(() => BarcodeScanner.Settings.CRTime = 16);
			Assert.Equal(7, BarcodeScanner.Settings.CRTime);
		}
	}
}
