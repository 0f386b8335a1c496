// Stand-in for the warehouse server's cross-dock service (CrosDok.asmx): moves, inventory, returns
// and shipments, from the section <CrosDok> of the data. The web methods with the proxy's
// signatures (by-ref parameters are ref here: the request may leave them out); each mode not
// served yet answers Chyby.NEPODPOROVANO in the error parameter.
using System;
using System.Data;

namespace SkladServer
{
	public partial class CrosDok
	{
		public DataSet BHTCrosDokPend(int nIDUser, int nIDBht, int nIDTask, string szHeslo, int nFce, int nPriznak,
			string szZasilka, int nCisSkoda, string szPozice, int nIDZasilka, int nCisSkoda2, int nCisSkoda3,
			int nIDBaleni, int nSirka, int nDelka, int nVyska, double fHmotnost, int nVolba, int nLanguage,
			ref string szInfo, ref int nVystup1, ref int nVystup2, ref int nVystup3, ref int nVystup4, ref int nVystup5,
			ref double fVystup, ref string szVystup, ref int nError)
		{
			nError = Chyby.NEPODPOROVANO;
			return null;
		}

		public DataSet BHTCrosDokVratka(int nIDUser, int nIDBht, int nIDTask, string szAuto, int nFce, int nPriznak,
			string szZasilka, string szPozice, int nCisSkoda, int nCisSkoda2, int nCisSkoda3,
			ref string szInfo, ref int nIDHlaseni, ref string szPoziceVystup, ref int nError)
		{
			nError = Chyby.NEPODPOROVANO;
			return null;
		}

		public DataSet BHTCrosDokInvent(int nIDUser, int nIDBht, int nFce, int lIDInventura, string szZasilka,
			ref string szInfo, ref int nVystup, ref int nError)
		{
			nError = Chyby.NEPODPOROVANO;
			return null;
		}

		public DataSet BHTCrosDokPresuny(int nIDUser, int nIDBht, int nIDTask, string szKod, int nFce, int nPriznak,
			string szZasilka, string szPozice, int nVolba, int nIDZasilka,
			ref string szInfo, ref int nVraceno, ref string szPoziceVystup, ref int nError)
		{
			nError = Chyby.NEPODPOROVANO;
			return null;
		}
	}
}
