using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using SkladServer;
using SmartDeviceTree;
using Xunit;

namespace CidMenu.Tests
{
	/// <summary>
	/// Opens a task the way the program does: the warehouse server stand-in on a free loopback port
	/// with a fresh copy of its data, the config pointing at it, the main window, Start, the task tree,
	/// the task chosen by its name. The test drives the task's form; it is closed after.
	/// </summary>
	public static class TaskTree
	{
		private static int m_port;

		public static void Run<T>(string task, Action<T, Modal> drive, params string[] config) where T : Form
		{
			// Static so Signal.Dispose can restart the server on the same port; each Run replaces
			// it.
			m_port = FreePort();
			Server.Start(m_port, Server.VychoziData);
			try
			{
				using (new ConfigFile(new[] { "IPAdresa", "127.0.0.1:" + m_port }.Concat(config).ToArray()))
				using (var menu = new FormCidMenu(Scanner.InterfaceDevice.Scanner.CreateScanner()))
				using (var modal = new Modal())
				{
					menu.Show();
					Application.DoEvents();
					bool driven = false;
					modal.On<FormDeviceTree>(tree =>
					{
						TreeView ulohy = Modal.Find<TreeView>(tree, "treeUlohy");
						// Single throws when the task name matches no node, or more than one.
						ulohy.SelectedNode = ulohy.Nodes.Find(task, true).Single();
						// Registered before Spustit is clicked, because the task's form opens
						// modally inside that click.
						modal.On<T>(form =>
						{
							drive(form, modal);
							driven = true;
							if (!form.IsDisposed)
								form.Close();
						});
						Modal.Click(tree, "btnSpustit");
						// Leaving the tree lets the Start click return.
						Modal.Click(tree, "btnZpet");
					});
					Modal.Click(menu, "btnStart");
					modal.ThrowIfFailed();
					Assert.True(driven, "the task's form " + typeof(T).Name + " did not open; messages: " + string.Join(" | ", modal.Messages));
				}
			}
			finally
			{
				Server.Stop();
			}
		}

		/// <summary>Stops the server stand-in (no signal) until disposed; it then goes on with its data as they were.</summary>
		public static IDisposable WithoutSignal()
		{
			string stav = Path.GetTempFileName();
			// Saves the server's current data so the restart picks up from the same state.
			Sklad.Sekce("Verze").Parent.Save(stav);
			Server.Stop();
			return new Signal(stav);
		}

		private sealed class Signal : IDisposable
		{
			private readonly string m_stav;

			public Signal(string stav)
			{
				m_stav = stav;
			}

			public void Dispose()
			{
				Server.Start(m_port, m_stav);
				File.Delete(m_stav);
			}
		}

		public static int FreePort()
		{
			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			// The port is free again when returned, so another listener could take it before the
			// server starts.
			listener.Stop();
			return port;
		}
	}
}
