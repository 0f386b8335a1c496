// Stand-in for the warehouse server's database: the state loaded from the data file (Sklad.xml),
// one section per area, kept in memory and changed by the calls.
using System;
using System.Xml.Linq;

namespace SkladServer
{
	public static class Sklad
	{
		private static XElement m_Data;

		public static void Nacti(string szSoubor)
		{
			m_Data = XElement.Load(szSoubor);
		}

		/// <summary>Sekce dat: Verze, CrosDok, Kompletace, Preskladneni.</summary>
		public static XElement Sekce(string szNazev)
		{
			return m_Data.Element(szNazev);
		}
	}

	/// <summary>Čísla chyb, která server vrací (texty má DevTerminal.Library.CisChyba).</summary>
	public static class Chyby
	{
		public const int NEPODPOROVANO = 1000;	// režim, který stand-in neobsluhuje
		public const int NEZNAMY_PROGRAM = 4001;
	}
}
