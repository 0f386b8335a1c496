// Stand-in for the warehouse server's cross-dock service (CrosDok.asmx), the shipment dialogs
// (BHTCrosDokPend): a shipment's positions, unloading a shuttle's shipment (pendl), its pieces,
// packaging and dimensions, damage kinds. The shipment is found by nIDZasilka when given, else by szZasilka.
using System;
using System.Data;
using System.Linq;
using System.Xml.Linq;

namespace SkladServer
{
	public partial class CrosDok
	{
		private const int FCE_SKODY_PODANI = 9;		// TypTrCrosDok.tcdKosPodani
		private const int FCE_BALIK = 30;			// WS_Commands.BHTXBalik
		private const int BEZ_BALENI = 9999;

		public DataSet BHTCrosDokPend(int nIDUser, int nIDBht, int nIDTask, string szHeslo, int nFce, int nPriznak,
			string szZasilka, int nCisSkoda, string szPozice, int nIDZasilka, int nCisSkoda2, int nCisSkoda3,
			int nIDBaleni, int nSirka, int nDelka, int nVyska, double fHmotnost, int nVolba, int nLanguage,
			ref string szInfo, ref int nVystup1, ref int nVystup2, ref int nVystup3, ref int nVystup4, ref int nVystup5,
			ref double fVystup, ref string szVystup, ref int nError)
		{
			nError = 0;
			if (!new[] { 6, 7, 8, 15, 17, 18, 20, 23, FCE_SKODY_PODANI, FCE_BALIK }.Contains(nFce))
			{
				nError = Chyby.NEPODPOROVANO;
				return null;
			}
			try
			{
				XElement zasilka = Zasilka(szZasilka, nIDZasilka);
				string szKod = (string)zasilka.Attribute("kod");
				switch (nFce)
				{
					case 6:		// pozice zásilky
						szInfo = "Zásilka " + szKod + ", pozice " + PoziceZasilky(zasilka) + ".";
						return SeznamPozic(zasilka);
					case 7:		// pozice pro zásilku
						szInfo = "Zásilka " + szKod + " (" + zasilka.Elements("Kus").Count() + " ks), pozice " + Pozice(szPozice) + ".";
						return null;
					case 8:		// uložit zásilku na pozici
						Presun(zasilka.Elements("Kus"), Pozice(szPozice));
						szInfo = "Zásilka " + szKod + " uložena na pozici " + szPozice + ".";
						return SeznamPozic(zasilka);
					case 15:	// naskladnit: kusy bez pozice na pozici
						XElement[] kusy = zasilka.Elements("Kus").Where(k => (string)k.Attribute("pozice") == "").ToArray();
						Pozice(szPozice);
						if (kusy.Length == 0)
							throw new Chyba(ZASILKA_NASKLADNENA);
						Presun(kusy, szPozice);
						szInfo = "Zásilka " + szKod + " naskladněna na pozici " + szPozice + " (" + kusy.Length + " ks).";
						return SeznamPozic(zasilka);
					case 17:	// zásilka ke složení
						if (zasilka.Attribute("vylozeno") != null)
							throw new Chyba(ZASILKA_SLOZENA);
						szInfo = "Zásilka " + szKod + " (" + zasilka.Elements("Kus").Count() + " ks), pendl " + (string)zasilka.Attribute("pendl") + ".";
						return null;
					case 18:	// složit zásilku; zásilky jejího pendlu
						if (zasilka.Attribute("vylozeno") != null)
							throw new Chyba(ZASILKA_SLOZENA);
						zasilka.SetAttributeValue("vylozeno", DateTime.Today.ToString("yyyy-MM-dd"));
						DataSet ds = SeznamPendlu(zasilka);
						szInfo = "Zásilka " + szKod + " složena.";
						return ds;
					case 20:	// nenaloženo
						zasilka.SetAttributeValue("nenalozeno", 1);
						szInfo = "Zásilka " + szKod + " nenaložena.";
						return null;
					case 23:	// kusy zásilky: ID, štítek
						DataSet dsKusy = Tabulka("Kusy", "ID", typeof(int), "Stitek", typeof(string));
						foreach (XElement kus in zasilka.Elements("Kus"))
							dsKusy.Tables[0].Rows.Add((int)kus.Attribute("id"), (string)kus.Attribute("stitek"));
						szInfo = "Zásilka " + szKod + ": kusů " + dsKusy.Tables[0].Rows.Count + ".";
						return dsKusy;
					case FCE_SKODY_PODANI:
						ZaznamenejSkody(zasilka, nCisSkoda, nCisSkoda2, nCisSkoda3);
						szInfo = "Zásilka " + szKod + ": škody zaznamenány.";
						return null;
					case FCE_BALIK:		// balení a rozměry
						bool bBezBaleni = nIDBaleni == BEZ_BALENI || nIDBaleni == 0;
						if (!bBezBaleni && Prvek("Baleni", "id", nIDBaleni) == null)
							throw new Chyba(NEZNAMY_OBAL);
						if (nDelka <= 0 || nSirka <= 0 || nVyska <= 0 || fHmotnost <= 0)
							throw new Chyba(NEPLATNE_ROZMERY);
						zasilka.SetAttributeValue("baleni", bBezBaleni ? null : (object)nIDBaleni);
						zasilka.SetAttributeValue("delka", nDelka);
						zasilka.SetAttributeValue("sirka", nSirka);
						zasilka.SetAttributeValue("vyska", nVyska);
						zasilka.SetAttributeValue("hmotnost", fHmotnost);
						szInfo = "Zásilka " + szKod + ": " + nDelka + " x " + nSirka + " x " + nVyska + " cm, " + fHmotnost + " kg.";
						return null;
				}
			}
			catch (Chyba chyba)
			{
				nError = chyba.Cislo;
				if (nFce == 7 || nFce == 8 || nFce == 15)
					szInfo = ZasilkaVyzva(szZasilka, nIDZasilka);
				else if (nFce == 17 || nFce == 18)
					szInfo = "Naskenujte zásilku.";
			}
			return null;
		}

		// zásilka a ostatní zásilky jejího pendlu: ID, číslo, kusů, balení, hmotnost, objem (m3), pendl, datum složení
		private static DataSet SeznamPendlu(XElement slozena)
		{
			string szPendl = (string)slozena.Attribute("pendl");
			DataSet ds = Tabulka("Zasilky", "ID", typeof(int), "Cislo", typeof(string), "PocetKs", typeof(int), "Baleni", typeof(string),
				"Hmotnost", typeof(double), "Objem", typeof(double), "PendlZ", typeof(string), "DatumVykladky", typeof(DateTime));
			foreach (XElement zasilka in Data.Elements("Zasilka").Where(z => z == slozena || (szPendl != null && (string)z.Attribute("pendl") == szPendl)))
			{
				XElement baleni = Prvek("Baleni", "id", (string)zasilka.Attribute("baleni") ?? "");
				double? fObjem = (double?)zasilka.Attribute("delka") * (double?)zasilka.Attribute("sirka") * (double?)zasilka.Attribute("vyska") / 1000000;
				ds.Tables[0].Rows.Add((int)zasilka.Attribute("id"), (string)zasilka.Attribute("kod"), zasilka.Elements("Kus").Count(),
					baleni != null ? (string)baleni.Attribute("text") : "", (object)(double?)zasilka.Attribute("hmotnost") ?? DBNull.Value,
					(object)fObjem ?? DBNull.Value, szPendl, (object)(DateTime?)zasilka.Attribute("vylozeno") ?? DBNull.Value);
			}
			return ds;
		}
	}
}
