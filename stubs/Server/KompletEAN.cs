// Stand-in for the warehouse server's EAN service (EANKus.asmx), Kompletace: completing bulk
// documents on pallets, from the section <Kompletace> of the data (packaging kinds, pallets, bulk
// documents with their goods items). The web method with the proxy's signature; nFce picks the mode:
// 1 document by its code, 2 open documents, 3 take a pallet, 4 goods item by code, 5 record a count,
// 6 cancel the pending item, 7 what remains, 8 close the document, 9 packaging kinds. Any other
// mode answers Chyby.NEPODPOROVANO in nError.
using System;
using System.Data;
using System.Linq;
using System.Xml.Linq;

namespace SkladServer
{
	public partial class EANKus
	{
		public DataSet BHT_Komplet_EAN(int nIDUser, int nIDBht, int nIDTask, string szHrDoklad, string szPaleta, string szKod,
			double fPocet, int nPocet, string szText, int nFce, int nSubFce, int nIDCteckaVydej, int nIDCteckaVyaty,
			string szSerioveCislo, int nIDCisBaleni, int nVolba,
			ref string szVystup1, ref string szVystup2, ref string szVystup3, ref string szVystup4, ref int nVystup1,
			ref string szVystup5, ref string szVystup6, ref double fVystup1, ref double fVystup2, ref int nVystup2,
			ref int nVystup3, ref int nVystup4, ref int nVystup5, ref string szVystup7, ref int nError)
		{
			XElement kompletace = Sklad.Sekce("Kompletace");
			if (nFce == 2)
			{
				nError = 0;
				return Kompletace.Tabulka(new[] { "lIDHromadnyDoklad", "szCislo", "nZbyva" },
					kompletace.Elements("Doklad").Where(d => !Kompletace.Uzavren(d))
						.Select(d => new object[] { (int)d.Attribute("id"), (string)d.Attribute("cislo"), Kompletace.Zbyvajici(d).Count() }));
			}
			if (nFce < 1 || nFce > 9)
			{
				nError = Chyby.NEPODPOROVANO;
				return null;
			}

			// režim 1 hledá doklad podle čísla, ostatní podle ID vráceného režimem 1
			XElement doklad = kompletace.Elements("Doklad").FirstOrDefault(d => nFce == 1
				? (string)d.Attribute("cislo") == szHrDoklad : (int)d.Attribute("id") == nIDTask);
			nError = doklad == null ? Kompletace.NEZNAMY_DOKLAD : Kompletace.Uzavren(doklad) ? Kompletace.UZAVRENY_DOKLAD : 0;
			if (nError != 0)
				return nFce == 3 ? Kompletace.Obaly(kompletace) : null;

			XElement zbozi;
			switch (nFce)
			{
				case 1:
					nVystup2 = (int)doklad.Attribute("id");
					return Kompletace.Obaly(kompletace);

				case 3:		// paleta s obalem pro doklad; při chybě obaly k nové volbě
					nError = Kompletace.PrevezmiPaletu(kompletace, doklad, szPaleta, nIDCisBaleni);
					return Kompletace.Obaly(kompletace);

				case 4:		// položka dokladu podle EAN nebo čísla zboží; zůstane rozpracovaná
					zbozi = doklad.Elements("Zbozi").FirstOrDefault(z => (string)z.Attribute("ean") == szKod || (string)z.Attribute("cislo") == szKod);
					if (zbozi == null)
						nError = Kompletace.NENI_V_DOKLADU;
					else if (Kompletace.Zbyva(zbozi) <= 0)
						nError = Kompletace.ZKOMPLETOVANO;
					else
					{
						zbozi.SetAttributeValue("rozpracovano", nIDBht);
						nVystup4 = (int)zbozi.Attribute("id");
						szVystup4 = (string)zbozi.Attribute("nazev");
						szVystup5 = (string)zbozi.Attribute("jednotka");
						nVystup1 = (int)zbozi.Attribute("sn");
						fVystup1 = Kompletace.Zbyva(zbozi);
						fVystup2 = fVystup1;
					}
					return null;

				case 5:		// počet (a sériové číslo) rozpracované položky na paletu
					zbozi = Kompletace.Rozpracovana(doklad, nIDCteckaVydej, nIDBht);
					XElement paleta = kompletace.Elements("Paleta").FirstOrDefault(p => (string)p.Attribute("kod") == szPaleta);
					if (zbozi == null)
						nError = Kompletace.NENI_ROZPRACOVANA;
					else if (paleta == null)
						nError = Kompletace.NEZNAMA_PALETA;
					else if ((int?)paleta.Attribute("doklad") != (int)doklad.Attribute("id"))
						nError = Kompletace.JINY_DOKLAD;
					else if ((int)zbozi.Attribute("sn") != 0 && string.IsNullOrEmpty(szSerioveCislo))
						nError = Kompletace.CHYBI_SN;
					else if (fPocet <= 0)
						nError = Kompletace.NEPLATNY_POCET;
					else if (fPocet > Kompletace.Zbyva(zbozi))
						nError = Kompletace.VICE_NEZ_ZBYVA;
					else
					{
						zbozi.Add(new XElement("Zaznam", new XAttribute("paleta", szPaleta), new XAttribute("pocet", fPocet),
							new XAttribute("sn", szSerioveCislo ?? ""), new XAttribute("bht", nIDBht)));
						zbozi.SetAttributeValue("hotovo", (double)zbozi.Attribute("hotovo") + fPocet);
						zbozi.SetAttributeValue("rozpracovano", null);
						fVystup1 = Kompletace.Zbyva(zbozi);
					}
					return null;

				case 6:		// zrušení rozpracované položky (bez položky není co rušit)
					if (nIDCteckaVydej != 0)
					{
						zbozi = Kompletace.Rozpracovana(doklad, nIDCteckaVydej, nIDBht);
						if (zbozi == null)
							nError = Kompletace.NENI_ROZPRACOVANA;
						else
							zbozi.SetAttributeValue("rozpracovano", null);
					}
					return null;

				case 7:		// co zbývá zkompletovat
					return Kompletace.Tabulka(new[] { "lIDPolozka", "szCislo", "szNazev", "fZbyva" },
						Kompletace.Zbyvajici(doklad).Select(z => new object[] { (int)z.Attribute("id"),
							(string)z.Attribute("cislo"), (string)z.Attribute("nazev"), Kompletace.Zbyva(z) }));

				case 8:		// uzavření: podfunkce 1 odmítne, zbývá-li něco, podfunkce 2 uzavře i tak
					if (nSubFce != 2 && Kompletace.Zbyvajici(doklad).Any())
					{
						nError = Kompletace.NEZKOMPLETOVANO;
						return null;
					}
					doklad.SetAttributeValue("uzavren", 1);
					foreach (XElement z in doklad.Elements("Zbozi"))
						z.SetAttributeValue("rozpracovano", null);
					return null;

				default:	// 9: obaly pro novou paletu
					return Kompletace.Obaly(kompletace);
			}
		}
	}

	/// <summary>Data kompletace: doklady, položky, palety, obaly; čísla chyb řady 20xx (texty má CisChyba).</summary>
	internal static class Kompletace
	{
		public const int NEZNAMY_DOKLAD = 2001;
		public const int UZAVRENY_DOKLAD = 2002;
		public const int NEZNAMA_PALETA = 2003;
		public const int JINY_DOKLAD = 2004;
		public const int NENI_V_DOKLADU = 2005;
		public const int VICE_NEZ_ZBYVA = 2006;
		public const int CHYBI_SN = 2007;
		public const int NEZKOMPLETOVANO = 2008;
		public const int NENI_ROZPRACOVANA = 2009;
		public const int ZKOMPLETOVANO = 2010;
		public const int NEPLATNY_POCET = 2011;
		public const int NEZNAMY_OBAL = 1015;

		public static bool Uzavren(XElement doklad)
		{
			return (int?)doklad.Attribute("uzavren") == 1;
		}

		public static double Zbyva(XElement zbozi)
		{
			return (double)zbozi.Attribute("objednano") - (double)zbozi.Attribute("hotovo");
		}

		public static System.Collections.Generic.IEnumerable<XElement> Zbyvajici(XElement doklad)
		{
			return doklad.Elements("Zbozi").Where(z => Zbyva(z) > 0);
		}

		public static XElement Rozpracovana(XElement doklad, int nIDPolozka, int nIDBht)
		{
			return doklad.Elements("Zbozi").FirstOrDefault(z => (int)z.Attribute("id") == nIDPolozka && (int?)z.Attribute("rozpracovano") == nIDBht);
		}

		/// <summary>Paleta volná nebo už tohoto dokladu se přidělí dokladu s daným obalem.</summary>
		public static int PrevezmiPaletu(XElement kompletace, XElement doklad, string szPaleta, int nIDCisBaleni)
		{
			XElement paleta = kompletace.Elements("Paleta").FirstOrDefault(p => (string)p.Attribute("kod") == szPaleta);
			if (paleta == null)
				return NEZNAMA_PALETA;
			int? nDoklad = (int?)paleta.Attribute("doklad");
			if (nDoklad != null && nDoklad != (int)doklad.Attribute("id"))
				return JINY_DOKLAD;
			if (!kompletace.Elements("Baleni").Any(b => (int)b.Attribute("lIDCisBaleni") == nIDCisBaleni))
				return NEZNAMY_OBAL;
			paleta.SetAttributeValue("doklad", (int)doklad.Attribute("id"));
			paleta.SetAttributeValue("baleni", nIDCisBaleni);
			return 0;
		}

		public static DataSet Obaly(XElement kompletace)
		{
			return Tabulka(new[] { "lIDCisBaleni", "szNazev" }, kompletace.Elements("Baleni")
				.Select(b => new object[] { (int)b.Attribute("lIDCisBaleni"), (string)b.Attribute("szNazev") }));
		}

		/// <summary>DataSet s jednou tabulkou; typy sloupců podle první řádky (bez řádek řetězce).</summary>
		public static DataSet Tabulka(string[] sloupce, System.Collections.Generic.IEnumerable<object[]> radky)
		{
			object[][] data = radky.ToArray();
			DataTable tabulka = new DataTable("Tabulka");
			for (int i = 0; i < sloupce.Length; i++)
				tabulka.Columns.Add(sloupce[i], data.Length > 0 ? data[0][i].GetType() : typeof(string));
			foreach (object[] radka in data)
				tabulka.Rows.Add(radka);
			DataSet ds = new DataSet("Kompletace");
			ds.Tables.Add(tabulka);
			return ds;
		}
	}
}
