// Stand-in for the warehouse server's database side of Přeskladnění: the pallets with their goods,
// the positions, packaging kinds and planned moves of the section <Preskladneni> of the data, and
// moving goods between pallets. Used by the web methods in PresunZbozi.cs.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Linq;

namespace SkladServer
{
	/// <summary>Čísla chyb přeskladnění (texty má DevTerminal.Library.CisChyba).</summary>
	internal static class ChybyPresunu
	{
		public const int ZBOZI_NENI_NA_PALETE = 3001;
		public const int POCET_VETSI = 3002;
		public const int NEPLATNY_PARAMETR = 3003;
		public const int STEJNA_PALETA = 3004;
		public const int ZADNY_PRESUN = 3005;
		public const int NEPLATNY_POCET = 3006;
		public const int NEZNAMA_PALETA = 3007;
		public const int NEZNAME_ZBOZI = 3008;
		public const int NEZNAMA_POZICE = 3009;
		public const int PALETA_EXISTUJE = 3010;
		public const int NEZNAME_BALENI = 3011;
		public const int PRESUN_NEROZPRACOVAN = 3012;
	}

	/// <summary>Palety se zbožím, pozice, druhy balení a plánované přesuny; přesun zboží mezi paletami.</summary>
	internal static class Preskladneni
	{
		public const string PLANOVANY = "planovany";
		public const string ROZPRACOVANY = "rozpracovany";

		private static XElement Data
		{
			get { return Sklad.Sekce("Preskladneni"); }
		}

		public static XElement Paleta(string szKod)
		{
			return Data.Elements("Paleta").FirstOrDefault(p => (string)p.Attribute("kod") == szKod);
		}

		/// <summary>Zboží podle čísla nebo EAN.</summary>
		public static XElement Zbozi(string szKod)
		{
			if (string.IsNullOrEmpty(szKod))
				return null;
			return Data.Elements("Zbozi").FirstOrDefault(z => (string)z.Attribute("cislo") == szKod || (string)z.Attribute("ean") == szKod);
		}

		public static bool JePozice(string szKod)
		{
			return Data.Elements("Pozice").Any(p => (string)p.Attribute("kod") == szKod);
		}

		/// <summary>Zdrojová paleta a zboží na ní: 0, nebo číslo chyby.</summary>
		public static int Over(XElement paleta, XElement zbozi)
		{
			if (paleta == null)
				return ChybyPresunu.NEZNAMA_PALETA;
			if (zbozi == null)
				return ChybyPresunu.NEZNAME_ZBOZI;
			if (!Polozky(paleta, (string)zbozi.Attribute("cislo"), "").Any())
				return ChybyPresunu.ZBOZI_NENI_NA_PALETE;
			return 0;
		}

		/// <summary>Řádky zboží na paletě se všemi zvolenými hodnotami parametrů ("typ=hodnota;typ=hodnota").</summary>
		public static IEnumerable<XElement> Polozky(XElement paleta, string szCislo, string szParametry)
		{
			Dictionary<string, string> parametry = Parametry(szParametry);
			return paleta.Elements("Polozka").Where(p => (string)p.Attribute("cislo") == szCislo
				&& parametry.All(par => Hodnoty(p).Contains(par.Key + "=" + par.Value)));
		}

		/// <summary>Hodnoty parametrů řádku palety jako "typ=hodnota".</summary>
		public static IEnumerable<string> Hodnoty(XElement polozka)
		{
			return polozka.Elements("Parametr").Select(p => (string)p.Attribute("typ") + "=" + (string)p.Attribute("hodnota"));
		}

		public static double Mnozstvi(IEnumerable<XElement> polozky)
		{
			return polozky.Sum(p => (double)p.Attribute("mnozstvi"));
		}

		private static Dictionary<string, string> Parametry(string szParametry)
		{
			Dictionary<string, string> parametry = new Dictionary<string, string>();
			foreach (string szParametr in (szParametry ?? "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				int i = szParametr.IndexOf('=');
				if (i > 0)
					parametry[szParametr.Substring(0, i)] = szParametr.Substring(i + 1);
			}
			return parametry;
		}

		/// <summary>Parametry, které se u zboží zadávají, po řádku s tím, co FrmParametr posílá; bez parametrů null.</summary>
		public static DataSet ParametryZbozi(XElement zbozi, string szPaleta)
		{
			if (!zbozi.Elements("Parametr").Any())
				return null;
			DataTable tabulka = Tabulka("Parametry", "nTyp", typeof(int), "szNazev", typeof(string), "szCarKodZb", typeof(string), "szPaletaIn", typeof(string));
			foreach (XElement parametr in zbozi.Elements("Parametr"))
				tabulka.Rows.Add((int)parametr.Attribute("typ"), (string)parametr.Attribute("nazev"), (string)zbozi.Attribute("cislo"), szPaleta);
			return tabulka.DataSet;
		}

		public static DataSet DruhyBaleni()
		{
			DataTable tabulka = Tabulka("Baleni", "szNazev", typeof(string), "lIDCisBaleni", typeof(int));
			foreach (XElement baleni in Data.Elements("Baleni"))
				tabulka.Rows.Add((string)baleni.Attribute("nazev"), (int)baleni.Attribute("id"));
			return tabulka.DataSet;
		}

		/// <summary>Zboží na paletě: číslo, název, množství a hodnoty parametrů.</summary>
		public static DataSet Seznam(XElement paleta)
		{
			DataTable tabulka = Tabulka("Seznam", "Číslo", typeof(string), "Název", typeof(string), "Množství", typeof(double), "Parametry", typeof(string));
			foreach (XElement polozka in paleta.Elements("Polozka"))
			{
				string szCislo = (string)polozka.Attribute("cislo");
				tabulka.Rows.Add(szCislo, (string)Zbozi(szCislo).Attribute("nazev"), (double)polozka.Attribute("mnozstvi"),
					string.Join(", ", polozka.Elements("Parametr").Select(p => (string)p.Attribute("hodnota"))));
			}
			return tabulka.DataSet;
		}

		// tabulka v novém DataSetu; sloupce jako název, typ, název, typ...
		private static DataTable Tabulka(string szNazev, params object[] sloupce)
		{
			DataTable tabulka = new DataSet("Data").Tables.Add(szNazev);
			for (int i = 0; i < sloupce.Length; i += 2)
				tabulka.Columns.Add((string)sloupce[i], (Type)sloupce[i + 1]);
			return tabulka;
		}

		/// <summary>Přesune počet zboží (s hodnotami parametrů) ze zdrojové palety na cílovou; vrací číslo chyby.</summary>
		public static int Presun(string szCislo, string szZdroj, string szCil, double fPocet, string szParametry)
		{
			XElement zdroj = Paleta(szZdroj);
			XElement cil = Paleta(szCil);
			if (zdroj == null || cil == null)
				return ChybyPresunu.NEZNAMA_PALETA;
			if (zdroj == cil)
				return ChybyPresunu.STEJNA_PALETA;
			if (fPocet <= 0)
				return ChybyPresunu.NEPLATNY_POCET;
			List<XElement> polozky = Polozky(zdroj, szCislo, szParametry).ToList();
			if (polozky.Count == 0)
				return ChybyPresunu.ZBOZI_NENI_NA_PALETE;
			if (Mnozstvi(polozky) < fPocet)
				return ChybyPresunu.POCET_VETSI;

			double fZbyva = fPocet;
			foreach (XElement polozka in polozky.TakeWhile(p => fZbyva > 0))
			{
				double fMnozstvi = (double)polozka.Attribute("mnozstvi");
				double fOdber = Math.Min(fMnozstvi, fZbyva);
				Pridej(cil, polozka, fOdber);
				if (fOdber == fMnozstvi)
					polozka.Remove();
				else
					polozka.SetAttributeValue("mnozstvi", fMnozstvi - fOdber);
				fZbyva -= fOdber;
			}
			return 0;
		}

		// množství k řádku téhož zboží se stejnými parametry na cílové paletě, jinak nový řádek
		private static void Pridej(XElement cil, XElement polozka, double fMnozstvi)
		{
			List<string> hodnoty = Hodnoty(polozka).ToList();
			XElement radek = cil.Elements("Polozka").FirstOrDefault(p => (string)p.Attribute("cislo") == (string)polozka.Attribute("cislo")
				&& Hodnoty(p).OrderBy(h => h).SequenceEqual(hodnoty.OrderBy(h => h)));
			if (radek == null)
			{
				radek = new XElement("Polozka", polozka.Attribute("cislo"), new XAttribute("mnozstvi", 0), polozka.Elements("Parametr"));
				cil.Add(radek);
			}
			radek.SetAttributeValue("mnozstvi", (double)radek.Attribute("mnozstvi") + fMnozstvi);
		}

		/// <summary>Nová paleta ("kód*pozice*balení") na pozici a přesun zboží na ni; vrací číslo chyby.</summary>
		public static int NovaPaleta(string szPaleta, string szCislo, string szZdroj, double fPocet, string szParametry)
		{
			string[] casti = (szPaleta ?? "").Split('*');
			if (casti.Length != 3 || casti[0].Length == 0)
				return ChybyPresunu.NEZNAMA_PALETA;
			if (Paleta(casti[0]) != null)
				return ChybyPresunu.PALETA_EXISTUJE;
			if (!JePozice(casti[1]))
				return ChybyPresunu.NEZNAMA_POZICE;
			if (!Data.Elements("Baleni").Any(b => (string)b.Attribute("id") == casti[2]))
				return ChybyPresunu.NEZNAME_BALENI;

			XElement paleta = new XElement("Paleta", new XAttribute("kod", casti[0]), new XAttribute("pozice", casti[1]), new XAttribute("baleni", casti[2]));
			Data.Add(paleta);
			int nChyba = Presun(szCislo, szZdroj, casti[0], fPocet, szParametry);
			if (nChyba != 0)
				paleta.Remove();
			return nChyba;
		}

		/// <summary>Plánované přesuny terminálu v pořadí.</summary>
		public static IEnumerable<XElement> Presuny(int nIDBht)
		{
			return Data.Elements("Presun").Where(p => (int)p.Attribute("bht") == nIDBht);
		}

		public static bool JeStav(XElement presun, string szStav)
		{
			return (string)presun.Attribute("stav") == szStav;
		}

		/// <summary>
		/// Volby 2, 3, 5, 6 plánovaného přesunu nad rozpracovaným přesunem; vrací číslo chyby. Volba 2 vrátí EAN zboží,
		/// které kód určuje (formulář ho porovná s EAN přesunu), a u zboží přesunu si ověření zapíše.
		/// </summary>
		public static int ProvedPresun(XElement presun, int nVolba, string szEAN, string szNaPaletu, ref string szNazev)
		{
			switch (nVolba)
			{
				case 2:
					XElement zbozi = Zbozi(szEAN);
					if (zbozi == null)
						return ChybyPresunu.NEZNAME_ZBOZI;
					if ((string)zbozi.Attribute("cislo") == (string)presun.Attribute("cislo"))
						presun.SetAttributeValue("overeno", "1");
					szNazev = (string)zbozi.Attribute("ean");
					return 0;

				case 3:
					if (szNaPaletu != (string)presun.Attribute("naPaletu"))
						return ChybyPresunu.NEZNAMA_PALETA;
					int nChyba = Presun((string)presun.Attribute("cislo"), (string)presun.Attribute("paleta"),
						szNaPaletu, (double)presun.Attribute("pocet"), "");
					if (nChyba == 0)
						presun.SetAttributeValue("stav", "hotovy");
					return nChyba;

				case 5:
					presun.SetAttributeValue("stav", "nenalezeno");
					return 0;

				default:
					presun.SetAttributeValue("pozadavekEAN", "1");
					return 0;
			}
		}
	}
}
