// Stand-in for the warehouse server's cross-dock service (CrosDok.asmx): moves, inventory, returns
// and shipments, from the section <CrosDok> of the data (positions, shipments with their pieces,
// trucks with the shipments they bring back, returns, inventories, packaging, damage kinds). The web
// methods with the proxy's signatures (by-ref parameters are ref here: the request may leave them
// out). Each mode looks the codes up, checks them, records the action in the data and answers what
// the terminal shows, or an error number in the error parameter (the last one); a mode not served
// answers Chyby.NEPODPOROVANO. This file: moves (Přesuny), inventory and the shared look-ups;
// CrosDokVratka.cs: returns; CrosDokPend.cs: the shipment dialogs.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;

namespace SkladServer
{
	public partial class CrosDok
	{
		#region Čísla chyb (texty má DevTerminal.Library.CisChyba)
		private const int NEZNAMY_KOD = 1001;
		private const int NEZNAMA_ZASILKA = 1002;
		private const int ZASILKA_NENI_VE_VRATCE = 1003;
		private const int NEZNAMA_POZICE = 1004;
		private const int NEJDRIV_POZICE = 1005;
		private const int NEZNAMY_KAMION = 1006;
		private const int OTEVRENA_VRATKA = 1007;
		private const int ZASILKA_NACTENA = 1008;
		private const int NENI_VRATKA = 1009;
		private const int NENI_INVENTURA = 1010;
		private const int NEZNAMA_SKODA = 1011;
		private const int ZASILKA_VRACENA = 1012;
		private const int ZASILKA_NEBYLA_NA_KAMIONU = 1013;
		private const int NEVRACENE_ZASILKY = 1014;
		private const int NEZNAMY_OBAL = 1015;
		private const int NEPLATNE_ROZMERY = 1016;
		private const int NENACTENE_ZASILKY = 1017;
		private const int ZASILKA_SLOZENA = 1018;
		private const int ZASILKA_NASKLADNENA = 1019;
		#endregion

		/// <summary>Chyba, kterou režim odpoví v chybovém parametru.</summary>
		private class Chyba : Exception
		{
			public readonly int Cislo;

			public Chyba(int nCislo)
			{
				Cislo = nCislo;
			}
		}

		public DataSet BHTCrosDokPresuny(int nIDUser, int nIDBht, int nIDTask, string szKod, int nFce, int nPriznak,
			string szZasilka, string szPozice, int nVolba, int nIDZasilka,
			ref string szInfo, ref int nVraceno, ref string szPoziceVystup, ref int nError)
		{
			nError = 0;
			try
			{
				switch (nFce)
				{
					case 1:
						PresunKod(szKod, szPozice, ref szInfo, ref nVraceno, ref szPoziceVystup);
						return null;
					case 2:
						return ZasilkyNaPozici(szPozice, ref szInfo);
				}
				nError = Chyby.NEPODPOROVANO;
			}
			catch (Chyba chyba)
			{
				nError = chyba.Cislo;
				if (nFce == 1)
					szInfo = PresunVyzva(szPozice);
			}
			return null;
		}

		public DataSet BHTCrosDokInvent(int nIDUser, int nIDBht, int nFce, int lIDInventura, string szZasilka,
			ref string szInfo, ref int nVystup, ref int nError)
		{
			nError = 0;
			try
			{
				switch (nFce)
				{
					case 1:		// GETINVENTURA
						InventuraOtevri(nIDBht, ref szInfo, ref nVystup);
						return null;
					case 2:		// CROSINVENT
						InventuraZasilka(lIDInventura, szZasilka, ref szInfo, ref nVystup);
						return null;
					case 3:
						InventuraUkonci(lIDInventura, ref szInfo, ref nVystup);
						return null;
					case 4:		// FLUSHINVENTURA
						return InventuraSeznam(lIDInventura, ref szInfo, ref nVystup);
				}
				nError = Chyby.NEPODPOROVANO;
			}
			catch (Chyba chyba)
			{
				nError = chyba.Cislo;
			}
			return null;
		}

		#region Přesuny

		// kód pozice ji udělá aktuální (vrátí ji); kód zásilky ji přesune na aktuální pozici (vrátí její id)
		private static void PresunKod(string szKod, string szPozice, ref string szInfo, ref int nVraceno, ref string szPoziceVystup)
		{
			if (Prvek("Pozice", "kod", szKod) != null)
			{
				szPoziceVystup = szKod;
				szInfo = PresunVyzva(szKod);
				return;
			}
			XElement zasilka = Prvek("Zasilka", "kod", szKod);
			if (zasilka == null)
				throw new Chyba(NEZNAMY_KOD);
			if (string.IsNullOrEmpty(szPozice))
				throw new Chyba(NEJDRIV_POZICE);
			Presun(zasilka.Elements("Kus"), Pozice(szPozice));
			nVraceno = (int)zasilka.Attribute("id");
			szPoziceVystup = "";
			szInfo = "Zásilka " + szKod + " (" + zasilka.Elements("Kus").Count() + " ks) přesunuta na pozici " + szPozice + ".";
		}

		// aktuální pozice a co naskenovat dál (terminál text ukáže i po chybě)
		private static string PresunVyzva(string szPozice)
		{
			return string.IsNullOrEmpty(szPozice) ? "Naskenujte pozici." : "Pozice " + szPozice + ". Naskenujte zásilku.";
		}

		// zásilky s kusy na pozici: ID, zásilka, kusů na pozici, kusů celkem
		private static DataSet ZasilkyNaPozici(string szPozice, ref string szInfo)
		{
			if (string.IsNullOrEmpty(szPozice))
				throw new Chyba(NEJDRIV_POZICE);
			DataSet ds = Tabulka("Zasilky", "ID", typeof(int), "Zasilka", typeof(string), "KsNaPozici", typeof(int), "KsCelkem", typeof(int));
			foreach (XElement zasilka in Data.Elements("Zasilka"))
			{
				int nNaPozici = zasilka.Elements("Kus").Count(k => (string)k.Attribute("pozice") == szPozice);
				if (nNaPozici > 0)
					ds.Tables[0].Rows.Add((int)zasilka.Attribute("id"), (string)zasilka.Attribute("kod"), nNaPozici, zasilka.Elements("Kus").Count());
			}
			szInfo = "Pozice " + szPozice + ": zásilek " + ds.Tables[0].Rows.Count + ".";
			return ds;
		}

		#endregion

		#region Inventura

		// otevřená inventura terminálu, jinak nová; ukončení potvrzené po 1017 (bez dalšího volání) se tu dokončí
		private static void InventuraOtevri(int nIDBht, ref string szInfo, ref int nVystup)
		{
			foreach (XElement potvrzena in Data.Elements("Inventura").Where(i => (int)i.Attribute("bht") == nIDBht && (string)i.Attribute("stav") == "ukoncovana"))
				potvrzena.SetAttributeValue("stav", "ukoncena");
			XElement inventura = Data.Elements("Inventura")
				.FirstOrDefault(i => (int)i.Attribute("bht") == nIDBht && (string)i.Attribute("stav") == "otevrena");
			if (inventura == null)
			{
				inventura = new XElement("Inventura", new XAttribute("id", NoveID("Inventura")), new XAttribute("bht", nIDBht), new XAttribute("stav", "otevrena"));
				Data.Add(inventura);
			}
			nVystup = (int)inventura.Attribute("id");
			szInfo = "Inventura č. " + nVystup + ", načteno zásilek: " + inventura.Elements("Nactena").Count() + ". Naskenujte zásilku.";
		}

		private static void InventuraZasilka(int lIDInventura, string szZasilka, ref string szInfo, ref int nVystup)
		{
			XElement inventura = Inventura(lIDInventura, true);
			XElement zasilka = Zasilka(szZasilka, 0);
			if (inventura.Elements("Nactena").Any(n => (string)n.Attribute("zasilka") == szZasilka))
				throw new Chyba(ZASILKA_NACTENA);
			inventura.Add(new XElement("Nactena", new XAttribute("zasilka", szZasilka)));
			nVystup = inventura.Elements("Nactena").Count();
			szInfo = "Zásilka " + szZasilka + " načtena (" + nVystup + ").";
		}

		// ukončí inventuru; chybí-li zásilky, které leží na inventovaných pozicích (pozicích načtených zásilek), odpoví 1017
		// a inventura čeká na odpověď uživatele: Ano terminál serveru nehlásí (ukončí ji až další GETINVENTURA),
		// Ne vypíše inventuru (FLUSHINVENTURA), která ji tím znovu otevře
		private static void InventuraUkonci(int lIDInventura, ref string szInfo, ref int nVystup)
		{
			XElement inventura = Inventura(lIDInventura, true);
			string[] nactene = inventura.Elements("Nactena").Select(n => (string)n.Attribute("zasilka")).ToArray();
			string[] pozice = Data.Elements("Zasilka").Where(z => nactene.Contains((string)z.Attribute("kod")))
				.SelectMany(z => z.Elements("Kus")).Select(k => (string)k.Attribute("pozice")).Where(p => p != "").Distinct().ToArray();
			string[] chybi = Data.Elements("Zasilka")
				.Where(z => z.Elements("Kus").Any(k => pozice.Contains((string)k.Attribute("pozice"))))
				.Select(z => (string)z.Attribute("kod")).Where(k => !nactene.Contains(k)).ToArray();
			nVystup = nactene.Length;
			if (chybi.Length > 0)
			{
				inventura.SetAttributeValue("stav", "ukoncovana");
				szInfo = "Inventura č. " + lIDInventura + ", načteno zásilek: " + nVystup + ". Nenačteno: " + string.Join(", ", chybi) + ".";
				throw new Chyba(NENACTENE_ZASILKY);
			}
			inventura.SetAttributeValue("stav", "ukoncena");
			szInfo = "Inventura č. " + lIDInventura + " ukončena, načteno zásilek: " + nVystup + ".";
		}

		// načtené zásilky inventury: ID, zásilka
		private static DataSet InventuraSeznam(int lIDInventura, ref string szInfo, ref int nVystup)
		{
			XElement inventura = Inventura(lIDInventura, false);
			if ((string)inventura.Attribute("stav") == "ukoncovana")
				inventura.SetAttributeValue("stav", "otevrena");
			DataSet ds = Tabulka("Zasilky", "ID", typeof(int), "Zasilka", typeof(string));
			foreach (XElement nactena in inventura.Elements("Nactena"))
			{
				XElement zasilka = Zasilka((string)nactena.Attribute("zasilka"), 0);
				ds.Tables[0].Rows.Add((int)zasilka.Attribute("id"), (string)zasilka.Attribute("kod"));
			}
			nVystup = ds.Tables[0].Rows.Count;
			szInfo = "Inventura č. " + lIDInventura + ", načteno zásilek: " + nVystup + ".";
			return ds;
		}

		private static XElement Inventura(int lIDInventura, bool bOtevrena)
		{
			XElement inventura = Prvek("Inventura", "id", lIDInventura);
			if (inventura == null || (bOtevrena && (string)inventura.Attribute("stav") != "otevrena"))
				throw new Chyba(NENI_INVENTURA);
			return inventura;
		}

		#endregion

		#region Společné

		private static XElement Data
		{
			get { return Sklad.Sekce("CrosDok"); }
		}

		private static XElement Prvek(string szNazev, string szAtribut, object hodnota)
		{
			return Data.Elements(szNazev).FirstOrDefault(e => (string)e.Attribute(szAtribut) == hodnota.ToString());
		}

		private static int NoveID(string szNazev)
		{
			return Data.Elements(szNazev).Select(e => (int)e.Attribute("id")).DefaultIfEmpty(0).Max() + 1;
		}

		// zásilka podle id (je-li dáno), jinak podle kódu
		private static XElement Zasilka(string szKod, int nID)
		{
			XElement zasilka = ZasilkaNebo(szKod, nID);
			if (zasilka == null)
				throw new Chyba(NEZNAMA_ZASILKA);
			return zasilka;
		}

		private static XElement ZasilkaNebo(string szKod, int nID)
		{
			return nID != 0 ? Prvek("Zasilka", "id", nID) : Prvek("Zasilka", "kod", szKod ?? "");
		}

		private static string Pozice(string szPozice)
		{
			if (Prvek("Pozice", "kod", szPozice ?? "") == null)
				throw new Chyba(NEZNAMA_POZICE);
			return szPozice;
		}

		private static void Presun(IEnumerable<XElement> kusy, string szPozice)
		{
			foreach (XElement kus in kusy)
				kus.SetAttributeValue("pozice", szPozice);
		}

		// zásilka, kde leží, a výzva ke skenu pozice (dialog pozice text ukáže i po chybě)
		private static string ZasilkaVyzva(string szZasilka, int nIDZasilka)
		{
			XElement zasilka = ZasilkaNebo(szZasilka, nIDZasilka);
			if (zasilka == null)
				return "Naskenujte pozici.";
			return "Zásilka " + (string)zasilka.Attribute("kod") + ", pozice " + PoziceZasilky(zasilka) + ". Naskenujte pozici.";
		}

		// pozice, kde zásilka leží (jejího prvního kusu)
		private static string PoziceZasilky(XElement zasilka)
		{
			return zasilka.Elements("Kus").Select(k => (string)k.Attribute("pozice")).FirstOrDefault() ?? "";
		}

		// pozice kusů zásilky: ID zásilky, pozice, kusů
		private static DataSet SeznamPozic(XElement zasilka)
		{
			DataSet ds = Tabulka("Pozice", "ID", typeof(int), "Pozice", typeof(string), "Kusy", typeof(int));
			foreach (IGrouping<string, XElement> pozice in zasilka.Elements("Kus").GroupBy(k => (string)k.Attribute("pozice")))
				ds.Tables[0].Rows.Add((int)zasilka.Attribute("id"), pozice.Key, pozice.Count());
			return ds;
		}

		// zaznamená k prvku nenulové druhy poškození (každý jednou)
		private static void ZaznamenejSkody(XElement prvek, params int[] skody)
		{
			int[] kody = skody.Where(s => s != 0).Distinct().ToArray();
			if (kody.Any(s => Prvek("Skoda", "id", s) == null))
				throw new Chyba(NEZNAMA_SKODA);
			foreach (int nKod in kody)
				if (!prvek.Elements("Skoda").Any(s => (int)s.Attribute("kod") == nKod))
					prvek.Add(new XElement("Skoda", new XAttribute("kod", nKod)));
		}

		// tabulka se sloupci: jméno, typ, jméno, typ...
		private static DataSet Tabulka(string szNazev, params object[] sloupce)
		{
			DataTable tabulka = new DataTable(szNazev);
			for (int i = 0; i < sloupce.Length; i += 2)
				tabulka.Columns.Add((string)sloupce[i], (Type)sloupce[i + 1]);
			DataSet ds = new DataSet("CrosDok");
			ds.Tables.Add(tabulka);
			return ds;
		}

		#endregion
	}
}
