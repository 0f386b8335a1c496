// Stand-in for the warehouse server's EAN service (EANKus.asmx), Přeskladnění: unplanned and planned
// moves of goods between pallets, from the section <Preskladneni> of the data (see PresunSklad.cs).
// The web methods with the proxy's signatures; a mode not served answers Chyby.NEPODPOROVANO.
using System;
using System.Data;
using System.Linq;
using System.Xml.Linq;

namespace SkladServer
{
	public partial class EANKus
	{
		/// <summary>
		/// Neplánované přeskladnění. Výstupy: #10 číslo zboží, #11 název, #12 typ, #13 množství, #14 EAN, #15 pozice, #16 balení.
		/// </summary>
		public DataSet BHT_Presun_Zbozi_EAN_Neplan_V2(int nIDUser, int nIDBht, int nVolba, string szZ_CarKod, string szZ_Palety,
			double fPocet, string szTypEAN, string szParametry,
			ref string szInfo, ref string szZ_ObjCislo, ref string szZ_ObjNazev, ref string szZ_Type, ref double fZ_Mnozstvi,
			ref string szEAN, ref string szPozice, ref int lIDCisBaleni, ref int nError)
		{
			nError = 0;
			XElement paleta = Preskladneni.Paleta(szZ_Palety);
			XElement zbozi;
			double fMnozstvi;
			switch (nVolba)
			{
				case 1:		// zdrojová paleta
					if (paleta == null)
						nError = ChybyPresunu.NEZNAMA_PALETA;
					else
						szPozice = (string)paleta.Attribute("pozice");
					return null;

				case 2:		// zboží na paletě podle kódu (číslo nebo EAN); řádky parametrů, má-li je
					zbozi = Preskladneni.Zbozi(szZ_CarKod);
					nError = Preskladneni.Over(paleta, zbozi);
					if (nError != 0)
						return null;
					szZ_ObjCislo = (string)zbozi.Attribute("cislo");
					szZ_ObjNazev = (string)zbozi.Attribute("nazev");
					szZ_Type = (string)zbozi.Attribute("typ");
					fZ_Mnozstvi = Preskladneni.Mnozstvi(Preskladneni.Polozky(paleta, szZ_ObjCislo, ""));
					szEAN = (string)zbozi.Attribute("ean");
					szPozice = (string)paleta.Attribute("pozice");
					lIDCisBaleni = (int)zbozi.Attribute("baleni");
					return Preskladneni.ParametryZbozi(zbozi, szZ_Palety);

				case 8:		// množství se zvolenými parametry (szZ_CarKod: "typ=hodnota;...", szParametry: číslo zboží)
					zbozi = Preskladneni.Zbozi(szParametry);
					nError = Preskladneni.Over(paleta, zbozi);
					if (nError != 0)
						return null;
					fMnozstvi = Preskladneni.Mnozstvi(Preskladneni.Polozky(paleta, (string)zbozi.Attribute("cislo"), szZ_CarKod));
					if (fMnozstvi > 0)
						fZ_Mnozstvi = fMnozstvi;
					else
						nError = ChybyPresunu.NEPLATNY_PARAMETR;
					return null;

				case 4:		// s hodnotou parametru (FrmParametr): její množství na paletě; jinak druhy balení a výchozí balení zboží
					zbozi = Preskladneni.Zbozi(szZ_CarKod);
					if (string.IsNullOrEmpty(szParametry))
					{
						if (zbozi == null)
							nError = ChybyPresunu.NEZNAME_ZBOZI;
						else
							lIDCisBaleni = (int)zbozi.Attribute("baleni");
						return zbozi == null ? null : Preskladneni.DruhyBaleni();
					}
					nError = Preskladneni.Over(paleta, zbozi);
					if (nError != 0)
						return null;
					fMnozstvi = Preskladneni.Mnozstvi(Preskladneni.Polozky(paleta, (string)zbozi.Attribute("cislo"), "")
						.Where(p => p.Elements("Parametr").Any(h => (string)h.Attribute("hodnota") == szParametry)));
					if (fMnozstvi > 0)
						fZ_Mnozstvi = fMnozstvi;
					else
						nError = ChybyPresunu.NEPLATNY_PARAMETR;
					return null;

				case 5:		// seznam zboží na paletě
					if (paleta == null)
					{
						nError = ChybyPresunu.NEZNAMA_PALETA;
						return null;
					}
					return Preskladneni.Seznam(paleta);

				case 3:		// přesun počtu na naskenovanou paletu (szTypEAN)
					nError = Preskladneni.Presun(szZ_CarKod, szZ_Palety, szTypEAN, fPocet, szParametry);
					return null;

				case 6:		// pozice pro novou paletu
					if (Preskladneni.JePozice(szZ_CarKod))
						szPozice = szZ_CarKod;
					else
						nError = ChybyPresunu.NEZNAMA_POZICE;
					return null;

				case 7:		// přesun na novou paletu (szTypEAN: "kód*pozice*balení")
					nError = Preskladneni.NovaPaleta(szTypEAN, szZ_CarKod, szZ_Palety, fPocet, szParametry);
					return null;

				default:
					nError = Chyby.NEPODPOROVANO;
					return null;
			}
		}

		/// <summary>
		/// Plánované přeskladnění; vrací číslo chyby. Výstupy: kód|info, pozice, z palety, číslo, název, počet,
		/// na paletu, na pozici, id přesunu, EAN (1: skenuje se), jednotka, stav cílové palety (1: není prázdná).
		/// </summary>
		public int BHT_Presun_Zbozi_EAN_V2(int nIDUser, int nIDBht, int nIDTask, int nVolba, string szEAN, string szCisloZbozi,
			int nPocet, int lIDPresun, string szNaPaletu,
			ref string szKod, ref string szPozice, ref string szZPalety, ref string szCislo, ref string szNazev,
			ref double fPocet, ref string szNaPaletuVystup, ref string szNaPozici, ref int lIDPresunVystup, ref int nEAN,
			ref string szJednotka, ref int nStavPalety)
		{
			XElement aktualni = Preskladneni.Presuny(nIDBht)
				.FirstOrDefault(p => (int)p.Attribute("id") == lIDPresun && Preskladneni.JeStav(p, Preskladneni.ROZPRACOVANY));
			XElement presun;
			switch (nVolba)
			{
				case 1:		// další přesun: rozpracovaný, jinak první plánovaný
					presun = Preskladneni.Presuny(nIDBht).FirstOrDefault(p => Preskladneni.JeStav(p, Preskladneni.ROZPRACOVANY))
						?? Preskladneni.Presuny(nIDBht).FirstOrDefault(p => Preskladneni.JeStav(p, Preskladneni.PLANOVANY));
					break;

				case 7:		// jiný regál: plánovaný přesun z jiné pozice, rozpracovaný se vrátí
					string szRegal = aktualni == null ? null : (string)Preskladneni.Paleta((string)aktualni.Attribute("paleta")).Attribute("pozice");
					presun = Preskladneni.Presuny(nIDBht).FirstOrDefault(p => Preskladneni.JeStav(p, Preskladneni.PLANOVANY)
						&& (string)Preskladneni.Paleta((string)p.Attribute("paleta")).Attribute("pozice") != szRegal);
					if (presun != null && aktualni != null)
						aktualni.SetAttributeValue("stav", Preskladneni.PLANOVANY);
					break;

				case 4:		// Storno, Konec: rozpracovaný přesun se vrátí mezi plánované
					if (aktualni != null)
						aktualni.SetAttributeValue("stav", Preskladneni.PLANOVANY);
					return 0;

				case 2:		// naskenované zboží: jeho EAN, formulář ho porovná s přesunem
				case 3:		// potvrzení na cílovou paletu
				case 5:		// nenalezeno
				case 6:		// zboží bez čitelného EAN: požadavek na EAN
					if (aktualni == null)
						return ChybyPresunu.PRESUN_NEROZPRACOVAN;
					return Preskladneni.ProvedPresun(aktualni, nVolba, szEAN, szNaPaletu, ref szNazev);

				default:
					return Chyby.NEPODPOROVANO;
			}

			if (presun == null)
				return ChybyPresunu.ZADNY_PRESUN;
			presun.SetAttributeValue("stav", Preskladneni.ROZPRACOVANY);
			XElement zbozi = Preskladneni.Zbozi((string)presun.Attribute("cislo"));
			XElement cil = Preskladneni.Paleta((string)presun.Attribute("naPaletu"));
			int nZbyva = Preskladneni.Presuny(nIDBht).Count(p => Preskladneni.JeStav(p, Preskladneni.PLANOVANY) || Preskladneni.JeStav(p, Preskladneni.ROZPRACOVANY));
			szKod = (string)zbozi.Attribute("ean") + "|Přesun " + (string)presun.Attribute("id") + ", zbývá " + nZbyva;
			szZPalety = (string)presun.Attribute("paleta");
			szPozice = (string)Preskladneni.Paleta(szZPalety).Attribute("pozice");
			szCislo = (string)zbozi.Attribute("cislo");
			szNazev = (string)zbozi.Attribute("nazev");
			fPocet = (double)presun.Attribute("pocet");
			szNaPaletuVystup = (string)cil.Attribute("kod");
			szNaPozici = (string)cil.Attribute("pozice");
			lIDPresunVystup = (int)presun.Attribute("id");
			nEAN = string.IsNullOrEmpty((string)zbozi.Attribute("ean")) ? 0 : 1;
			szJednotka = (string)zbozi.Attribute("jednotka");
			nStavPalety = cil.Elements("Polozka").Any() ? 1 : 0;
			return 0;
		}
	}
}
