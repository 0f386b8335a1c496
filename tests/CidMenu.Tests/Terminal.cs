using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace CidMenu.Tests
{
	/// <summary>
	/// The test's side of the terminal stand-in: the scan file it reads barcodes from,
	/// the environment it reports from, and pumping the window thread while waiting.
	/// </summary>
	public static class Terminal
	{
		public static readonly string ScanFile = Path.Combine(Path.GetTempPath(), "cidmenu-tests-" + Guid.NewGuid().ToString("N") + ".txt");

		static Terminal()
		{
			File.WriteAllText(ScanFile, "");
			Environment.SetEnvironmentVariable("BHT_SCAN_FILE", ScanFile);
		}

		/// <summary>A barcode read by the terminal.</summary>
		public static void Scan(string code)
		{
			File.AppendAllText(ScanFile, code + "\n");
		}

		/// <summary>Pumps this thread's messages until the condition holds or the time is up.</summary>
		public static bool PumpUntil(Func<bool> condition, int milliseconds = 5000)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (!condition())
			{
				if (DateTime.Now > end)
					return false;
				Application.DoEvents();
				Thread.Sleep(10);
			}
			return true;
		}

		/// <summary>Pumps this thread's messages for a while.</summary>
		public static void Pump(int milliseconds)
		{
			PumpUntil(() => false, milliseconds);
		}
	}
}
