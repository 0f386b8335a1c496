// Stand-in for the warehouse server's EAN service (EANKus.asmx), Přeskladnění: unplanned and planned
// moves of goods between pallets, from the section <Preskladneni> of the data. The web methods
// with the proxy's signatures; each mode not served yet answers Chyby.NEPODPOROVANO.
using System;
using System.Data;

namespace SkladServer
{
	public partial class EANKus
	{
		public DataSet BHT_Presun_Zbozi_EAN_Neplan_V2(int nIDUser, int nIDBht, int nVolba, string szZ_CarKod, string szZ_Palety,
			double fPocet, string szTypEAN, string szParametry,
			ref string szInfo, ref string szZ_ObjCislo, ref string szZ_ObjNazev, ref string szZ_Type, ref double fZ_Mnozstvi,
			ref string szEAN, ref string szPozice, ref int lIDCisBaleni, ref int nError)
		{
			nError = Chyby.NEPODPOROVANO;
			return null;
		}

		public int BHT_Presun_Zbozi_EAN_V2(int nIDUser, int nIDBht, int nIDTask, int nVolba, string szEAN, string szCisloZbozi,
			int nPocet, int lIDPresun, string szNaPaletu,
			ref string szKod, ref string szPozice, ref string szZPalety, ref string szCislo, ref string szNazev,
			ref double fPocet, ref string szNaPaletuVystup, ref string szNaPozici, ref int lIDPresunVystup, ref int nEAN,
			ref string szJednotka, ref int nStavPalety)
		{
			return Chyby.NEPODPOROVANO;
		}
	}
}
