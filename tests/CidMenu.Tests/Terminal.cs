using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace CidMenu.Tests
{
	/// <summary>
	/// The test's side of the terminal stand-in: the scan file it reads barcodes from,
	/// the environment it reports from, what it prints, and pumping the window thread while waiting.
	/// </summary>
	public static class Terminal
	{
		/// <summary>
		/// A unique name keeps separate test runs from reading each other's scans.
		/// </summary>
		public static readonly string ScanFile = Path.Combine(Path.GetTempPath(), "cidmenu-tests-" + Guid.NewGuid().ToString("N") + ".txt");

		static Terminal()
		{
			File.WriteAllText(ScanFile, "");
			// Set in the process environment, where the terminal looks for its scan file.
			Environment.SetEnvironmentVariable("BHT_SCAN_FILE", ScanFile);
		}

		/// <summary>A barcode read by the terminal.</summary>
		public static void Scan(string code)
		{
			// One code per line; the file is only appended to, never truncated.
			File.AppendAllText(ScanFile, code + "\n");
		}

		/// <summary>A barcode read by the terminal, then this thread pumped until the condition holds.</summary>
		public static void ScanAndWait(string code, Func<bool> done)
		{
			Scan(code);
			Assert.True(PumpUntil(done), "after scanning " + code);
		}

		/// <summary>Pumps this thread's messages until the condition holds or the time is up.</summary>
		public static bool PumpUntil(Func<bool> condition, int milliseconds = 5000)
		{
			DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
			while (!condition())
			{
				if (DateTime.Now > end)
					return false;
				// Without pumping, events posted to this thread never run and the condition never
				// changes.
				Application.DoEvents();
				Thread.Sleep(10);
			}
			return true;
		}

		/// <summary>Pumps this thread's messages for a while.</summary>
		public static void Pump(int milliseconds)
		{
			// The condition is never true, so this always waits the full time.
			PumpUntil(() => false, milliseconds);
		}

		/// <summary>Runs the action with environment variables set (name, value, ...), restoring them after.</summary>
		public static void WithEnvironment(Action action, params string[] namesAndValues)
		{
			// A trailing name without a value is dropped by the integer division.
			var saved = new string[namesAndValues.Length / 2];
			for (int i = 0; i < saved.Length; i++)
			{
				saved[i] = Environment.GetEnvironmentVariable(namesAndValues[2 * i]);
				Environment.SetEnvironmentVariable(namesAndValues[2 * i], namesAndValues[2 * i + 1]);
			}
			try
			{
				action();
			}
			finally
			{
				for (int i = 0; i < saved.Length; i++)
					Environment.SetEnvironmentVariable(namesAndValues[2 * i], saved[i]);
			}
		}

		[DllImport("libc")]
		static extern int dup(int fd);
		[DllImport("libc")]
		static extern int dup2(int fd, int fd2);
		[DllImport("libc")]
		static extern int close(int fd);

		/// <summary>What the terminal prints on stderr (beeps, shutdown...) while the action runs.</summary>
		public static string Printed(Action action)
		{
			string path = Path.GetTempFileName();
			// Keeps a copy of stderr so it can be put back.
			int stderr = dup(2);
			using (var file = new FileStream(path, FileMode.Create))
			{
				// From here on, anything written to descriptor 2 goes to the file.
				dup2((int)file.SafeFileHandle.DangerousGetHandle(), 2);
				try
				{
					action();
				}
				finally
				{
					// Restored before the file is closed by the using block.
					dup2(stderr, 2);
					close(stderr);
				}
			}
			string text = File.ReadAllText(path);
			File.Delete(path);
			return text;
		}
	}
}
