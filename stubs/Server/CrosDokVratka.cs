// Stand-in for the warehouse server's cross-dock service (CrosDok.asmx), returns (BHTCrosDokVratka):
// a truck brings shipments back; the return (<Vratka>, its id is the terminal's nIDTask) records
// each shipment scanned with the position it is put at, damage kinds, and ends closed or cancelled.
using System;
using System.Data;
using System.Linq;
using System.Xml.Linq;

namespace SkladServer
{
	public partial class CrosDok
	{
		private const int FCE_SKODY_VRATKA = 10;	// TypTrCrosDok.tcdVratka

		public DataSet BHTCrosDokVratka(int nIDUser, int nIDBht, int nIDTask, string szAuto, int nFce, int nPriznak,
			string szZasilka, string szPozice, int nCisSkoda, int nCisSkoda2, int nCisSkoda3,
			ref string szInfo, ref int nIDHlaseni, ref string szPoziceVystup, ref int nError)
		{
			nError = 0;
			try
			{
				XElement vratka, zasilka;
				switch (nFce)
				{
					case 1:		// kamion: má-li otevřenou vratku, 1007
						XElement kamion = Kamion(szAuto);
						vratka = OtevrenaVratka(kamion);
						if (vratka != null)
						{
							szInfo = "Kamion " + szAuto + " má otevřenou vratku č. " + (int)vratka.Attribute("id") + ".";
							throw new Chyba(OTEVRENA_VRATKA);
						}
						szInfo = "Kamion " + szAuto + " vrací zásilek: " + kamion.Elements("Zasilka").Count() + ".";
						return null;
					case 2:		// příznak 0: pokračovat v otevřené vratce, 1: nová vratka
						vratka = OtevrenaVratka(Kamion(szAuto));
						if (nPriznak == 0 && vratka == null)
							throw new Chyba(NENI_VRATKA);
						if (nPriznak != 0 && vratka != null)
							throw new Chyba(OTEVRENA_VRATKA);
						if (vratka == null)
						{
							vratka = new XElement("Vratka", new XAttribute("id", NoveID("Vratka")), new XAttribute("kamion", szAuto),
								new XAttribute("stav", "otevrena"), new XAttribute("bht", nIDBht), new XAttribute("user", nIDUser));
							Data.Add(vratka);
						}
						nIDHlaseni = (int)vratka.Attribute("id");
						szInfo = StavVratky(vratka) + " Naskenujte zásilku.";
						return null;
					case 3:		// zásilka kamionu dosud nevrácená: její pozice
						zasilka = ZasilkaKVraceni(Vratka(nIDTask, true), szZasilka);
						szPoziceVystup = PoziceZasilky(zasilka);
						szInfo = "Zásilka " + szZasilka + ", pozice " + szPoziceVystup + ".";
						return null;
					case 4:		// vrátit zásilku na pozici
						vratka = Vratka(nIDTask, true);
						zasilka = ZasilkaKVraceni(vratka, szZasilka);
						vratka.Add(new XElement("Vracena", new XAttribute("zasilka", szZasilka), new XAttribute("pozice", Pozice(szPozice))));
						Presun(zasilka.Elements("Kus"), szPozice);
						szInfo = "Zásilka " + szZasilka + " vrácena na pozici " + szPozice + ". " + StavVratky(vratka);
						return null;
					case 5:		// zrušit vratku (není-li žádná, není co rušit)
						if (nIDTask != 0)
						{
							Vratka(nIDTask, true).SetAttributeValue("stav", "zrusena");
							szInfo = "Vratka č. " + nIDTask + " zrušena.";
						}
						return null;
					case 6:		// vráceny všechny zásilky kamionu?
						vratka = Vratka(nIDTask, true);
						szInfo = StavVratky(vratka);
						if (Nevracene(vratka).Length > 0)
							throw new Chyba(NEVRACENE_ZASILKY);
						return null;
					case 7:
						Vratka(nIDTask, true).SetAttributeValue("stav", "uzavrena");
						szInfo = "Vratka č. " + nIDTask + " uzavřena.";
						return null;
					case 8:		// nesoulad: ID, zásilka, kusů, načteno, pozice, TUZ
						vratka = Vratka(nIDTask, false);
						DataSet ds = Tabulka("Nesoulad", "ID", typeof(int), "Zasilka", typeof(string), "Pocet", typeof(int),
							"Nacteno", typeof(int), "Pozice", typeof(string), "TUZ", typeof(string));
						foreach (XElement nevracena in Nevracene(vratka))
							ds.Tables[0].Rows.Add((int)nevracena.Attribute("id"), (string)nevracena.Attribute("kod"), nevracena.Elements("Kus").Count(),
								0, PoziceZasilky(nevracena), (string)nevracena.Attribute("tuz"));
						szInfo = StavVratky(vratka);
						return ds;
					case 11:	// pozice pro vrácenou zásilku
						VracenaZasilka(Vratka(nIDTask, true), szZasilka);
						szInfo = "Zásilka " + szZasilka + ", pozice " + Pozice(szPozice) + ".";
						return null;
					case 12:	// uložit vrácenou zásilku na pozici; její pozice
						XElement vracena = VracenaZasilka(Vratka(nIDTask, true), szZasilka);
						vracena.SetAttributeValue("pozice", Pozice(szPozice));
						zasilka = Zasilka(szZasilka, 0);
						Presun(zasilka.Elements("Kus"), szPozice);
						szInfo = "Zásilka " + szZasilka + " uložena na pozici " + szPozice + ".";
						return SeznamPozic(zasilka);
					case 15:	// pozice zásilky
						zasilka = Zasilka(szZasilka, 0);
						szInfo = "Zásilka " + szZasilka + ", pozice " + PoziceZasilky(zasilka) + ".";
						return SeznamPozic(zasilka);
					case FCE_SKODY_VRATKA:
						ZaznamenejSkody(VracenaZasilka(Vratka(nIDTask, true), szZasilka), nCisSkoda, nCisSkoda2, nCisSkoda3);
						szInfo = "Zásilka " + szZasilka + ": škody zaznamenány.";
						return null;
				}
				nError = Chyby.NEPODPOROVANO;
			}
			catch (Chyba chyba)
			{
				nError = chyba.Cislo;
				XElement vratka = Prvek("Vratka", "id", nIDTask);
				if ((nFce == 3 || nFce == 4 || nFce == 15) && vratka != null)
					szInfo = StavVratky(vratka) + " Naskenujte zásilku.";
				else if (nFce == 11 || nFce == 12)
					szInfo = ZasilkaVyzva(szZasilka, 0);
			}
			return null;
		}

		private static XElement Kamion(string szAuto)
		{
			XElement kamion = Prvek("Kamion", "kod", szAuto ?? "");
			if (kamion == null)
				throw new Chyba(NEZNAMY_KAMION);
			return kamion;
		}

		private static XElement OtevrenaVratka(XElement kamion)
		{
			return Data.Elements("Vratka").FirstOrDefault(v =>
				(string)v.Attribute("kamion") == (string)kamion.Attribute("kod") && (string)v.Attribute("stav") == "otevrena");
		}

		private static XElement Vratka(int nIDHlaseni, bool bOtevrena)
		{
			XElement vratka = Prvek("Vratka", "id", nIDHlaseni);
			if (vratka == null || (bOtevrena && (string)vratka.Attribute("stav") != "otevrena"))
				throw new Chyba(NENI_VRATKA);
			return vratka;
		}

		// kódy zásilek, které kamion vratky vrací
		private static string[] ZasilkyKamionu(XElement vratka)
		{
			return Prvek("Kamion", "kod", (string)vratka.Attribute("kamion")).Elements("Zasilka").Select(z => (string)z.Attribute("kod")).ToArray();
		}

		// zásilky kamionu vratky, které dosud nebyly vráceny
		private static XElement[] Nevracene(XElement vratka)
		{
			return ZasilkyKamionu(vratka).Where(k => VracenaZasilkaNebo(vratka, k) == null).Select(k => Zasilka(k, 0)).ToArray();
		}

		// zásilka, kterou kamion vratky vrací a která ještě vrácena nebyla
		private static XElement ZasilkaKVraceni(XElement vratka, string szZasilka)
		{
			XElement zasilka = Zasilka(szZasilka, 0);
			if (!ZasilkyKamionu(vratka).Contains(szZasilka))
				throw new Chyba(ZASILKA_NEBYLA_NA_KAMIONU);
			if (VracenaZasilkaNebo(vratka, szZasilka) != null)
				throw new Chyba(ZASILKA_VRACENA);
			return zasilka;
		}

		// záznam vrácené zásilky ve vratce
		private static XElement VracenaZasilka(XElement vratka, string szZasilka)
		{
			Zasilka(szZasilka, 0);
			XElement vracena = VracenaZasilkaNebo(vratka, szZasilka);
			if (vracena == null)
				throw new Chyba(ZASILKA_NENI_VE_VRATCE);
			return vracena;
		}

		private static XElement VracenaZasilkaNebo(XElement vratka, string szZasilka)
		{
			return vratka.Elements("Vracena").FirstOrDefault(v => (string)v.Attribute("zasilka") == szZasilka);
		}

		private static string StavVratky(XElement vratka)
		{
			return "Vratka č. " + (int)vratka.Attribute("id") + ", kamion " + (string)vratka.Attribute("kamion") + ": vráceno "
				+ vratka.Elements("Vracena").Count() + " z " + ZasilkyKamionu(vratka).Length + " zásilek.";
		}
	}
}
