// Stand-in for the warehouse server: an HttpListener bound to 127.0.0.1 that answers the client's
// SOAP calls (see Soap.cs) from the state in Sklad.xml (see Sklad.cs).
// Run: mono Server.exe <port> [data file]; tests call Server.Start(port, data) and Server.Stop().
using System;
using System.IO;
using System.Net;
using System.Threading;

namespace SkladServer
{
	public static class Server
	{
		private static HttpListener m_Listener;
		private static Thread m_Vlakno;

		/// <summary>Datový soubor dodaný vedle serveru.</summary>
		public static string VychoziData
		{
			get { return Path.Combine(Path.GetDirectoryName(typeof(Server).Assembly.Location), "Sklad.xml"); }
		}

		/// <summary>Načte stav ze souboru (soubor zůstane beze změny) a začne přijímat volání na 127.0.0.1:port.</summary>
		public static void Start(int nPort, string szData)
		{
			Sklad.Nacti(szData);
			m_Listener = new HttpListener();
			m_Listener.Prefixes.Add("http://127.0.0.1:" + nPort + "/");
			m_Listener.Start();
			HttpListener listener = m_Listener;
			m_Vlakno = new Thread(() => Obsluhuj(listener));
			m_Vlakno.IsBackground = true;
			m_Vlakno.Start();
		}

		public static void Stop()
		{
			if (m_Listener == null)
				return;
			m_Listener.Close();
			m_Vlakno.Join();
			m_Listener = null;
		}

		// volání se zpracují jedno po druhém, stav tedy nepotřebuje zámky
		private static void Obsluhuj(HttpListener listener)
		{
			while (true)
			{
				HttpListenerContext kontext;
				try
				{
					kontext = listener.GetContext();
				}
				catch (Exception)
				{
					return;		// server zastaven
				}
				Soap.Zpracuj(kontext);
			}
		}

		public static int Main(string[] args)
		{
			int nPort;
			if (args.Length < 1 || !int.TryParse(args[0], out nPort))
			{
				Console.Error.WriteLine("Použití: mono Server.exe <port> [datový soubor]");
				return 2;
			}
			string szData = args.Length > 1 ? args[1] : VychoziData;
			Start(nPort, szData);
			Console.WriteLine("Server běží na http://127.0.0.1:" + nPort + "/ (data " + szData + ")");
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
