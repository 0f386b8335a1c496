// Stand-in for the warehouse server's EAN service (EANKus.asmx), Kompletace: completing bulk
// documents on pallets, from the section <Kompletace> of the data. The web method with the proxy's
// signature; each mode not served yet answers Chyby.NEPODPOROVANO in nError.
using System;
using System.Data;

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
			nError = Chyby.NEPODPOROVANO;
			return null;
		}
	}
}
