using System;
using System.Data;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace CallWebServicesProject
{
	/// <summary>Klient služby EAN (EANKus.asmx): kompletace hromadných dokladů a přeskladnění zboží.</summary>
	public class EANKusWebService : WebServiceKlient
	{
		/// <summary>
		/// Null until InitializeWebService runs; calling it again replaces the proxy with a new one
		/// built from the current address and service name.
		/// </summary>
		private WebServicesEAN m_wsEAN;

		public WebServicesEAN WebServicesEAN
		{
			get { return m_wsEAN; }
		}

		public override void InitializeWebService()
		{
			m_wsEAN = new WebServicesEAN();
			m_wsEAN.Url = GetUrl("EANKus.asmx");
		}
	}

	/// <summary>Proxy služby EANKus.asmx (jako z webové reference).</summary>
	[WebServiceBinding(Name = "WebServicesEANSoap", Namespace = WebServiceKlient.SOAP_NAMESPACE)]
	public class WebServicesEAN : SoapHttpClientProtocol
	{
		/// <summary>
		/// In wrapped literal style the request body is one element named after the method, with
		/// one child per parameter, and the SOAP action is the shared namespace plus the method
		/// name.
		/// </summary>
		[SoapDocumentMethod(WebServiceKlient.SOAP_NAMESPACE + "BHT_Komplet_EAN", RequestNamespace = WebServiceKlient.SOAP_NAMESPACE, ResponseNamespace = WebServiceKlient.SOAP_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public DataSet BHT_Komplet_EAN(int nIDUser, int nIDBht, int nIDTask, string szHrDoklad, string szPaleta, string szKod,
			double fPocet, int nPocet, string szText, int nFce, int nSubFce, int nIDCteckaVydej, int nIDCteckaVyaty,
			string szSerioveCislo, int nIDCisBaleni, int nVolba,
			ref string szVystup1, ref string szVystup2, ref string szVystup3, ref string szVystup4, ref int nVystup1,
			ref string szVystup5, ref string szVystup6, ref double fVystup1, ref double fVystup2, ref int nVystup2,
			ref int nVystup3, ref int nVystup4, ref int nVystup5, ref string szVystup7, ref int nError)
		{
			// Ref parameters travel both ways, so the current values of the 15 output slots are
			// sent after the 16 inputs, 31 values in all.
			object[] results = this.Invoke("BHT_Komplet_EAN", new object[] {
				nIDUser, nIDBht, nIDTask, szHrDoklad, szPaleta, szKod, fPocet, nPocet, szText, nFce, nSubFce, nIDCteckaVydej,
				nIDCteckaVyaty, szSerioveCislo, nIDCisBaleni, nVolba,
				szVystup1, szVystup2, szVystup3, szVystup4, nVystup1, szVystup5, szVystup6, fVystup1, fVystup2, nVystup2,
				nVystup3, nVystup4, nVystup5, szVystup7, nError });
			// The reply has 16 entries: the DataSet at index 0 and the 15 ref values at 1 to 15 in
			// declaration order, so reordering the parameters means renumbering these indices.
			szVystup1 = (string)results[1];
			szVystup2 = (string)results[2];
			szVystup3 = (string)results[3];
			szVystup4 = (string)results[4];
			nVystup1 = (int)results[5];
			szVystup5 = (string)results[6];
			szVystup6 = (string)results[7];
			fVystup1 = (double)results[8];
			fVystup2 = (double)results[9];
			nVystup2 = (int)results[10];
			nVystup3 = (int)results[11];
			nVystup4 = (int)results[12];
			nVystup5 = (int)results[13];
			szVystup7 = (string)results[14];
			nError = (int)results[15];
			return (DataSet)results[0];
		}

		[SoapDocumentMethod(WebServiceKlient.SOAP_NAMESPACE + "BHT_Presun_Zbozi_EAN_Neplan_V2", RequestNamespace = WebServiceKlient.SOAP_NAMESPACE, ResponseNamespace = WebServiceKlient.SOAP_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public DataSet BHT_Presun_Zbozi_EAN_Neplan_V2(int nIDUser, int nIDBht, int nVolba, string szZ_CarKod, string szZ_Palety,
			double fPocet, string szTypEAN, string szParametry,
			ref string szInfo, ref string szZ_ObjCislo, ref string szZ_ObjNazev, ref string szZ_Type, ref double fZ_Mnozstvi,
			ref string szEAN, ref string szPozice, ref int lIDCisBaleni, ref int nError)
		{
			// Sends the 8 inputs followed by the current values of the 9 ref parameters, 17 values
			// in all.
			object[] results = this.Invoke("BHT_Presun_Zbozi_EAN_Neplan_V2", new object[] {
				nIDUser, nIDBht, nVolba, szZ_CarKod, szZ_Palety, fPocet, szTypEAN, szParametry,
				szInfo, szZ_ObjCislo, szZ_ObjNazev, szZ_Type, fZ_Mnozstvi, szEAN, szPozice, lIDCisBaleni, nError });
			// Index 0 holds the DataSet and indices 1 to 9 hold the ref values, ending with nError
			// at 9.
			szInfo = (string)results[1];
			szZ_ObjCislo = (string)results[2];
			szZ_ObjNazev = (string)results[3];
			szZ_Type = (string)results[4];
			fZ_Mnozstvi = (double)results[5];
			szEAN = (string)results[6];
			szPozice = (string)results[7];
			lIDCisBaleni = (int)results[8];
			nError = (int)results[9];
			return (DataSet)results[0];
		}

		/// <summary>Plánovaný přesun zboží; vrací číslo chyby (0 = v pořádku).</summary>
		[SoapDocumentMethod(WebServiceKlient.SOAP_NAMESPACE + "BHT_Presun_Zbozi_EAN_V2", RequestNamespace = WebServiceKlient.SOAP_NAMESPACE, ResponseNamespace = WebServiceKlient.SOAP_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public int BHT_Presun_Zbozi_EAN_V2(int nIDUser, int nIDBht, int nIDTask, int nVolba, string szEAN, string szCisloZbozi,
			int nPocet, int lIDPresun, string szNaPaletu,
			out string szKod, out string szPozice, out string szZPalety, out string szCislo, out string szNazev,
			out double fPocet, out string szNaPaletuVystup, out string szNaPozici, out int lIDPresunVystup, out int nEAN,
			out string szJednotka, out int nStavPalety)
		{
			// Out parameters carry nothing to the server, so only the 9 inputs are sent; the 12
			// out values come back at indices 1 to 12, after the error number at 0.
			object[] results = this.Invoke("BHT_Presun_Zbozi_EAN_V2", new object[] {
				nIDUser, nIDBht, nIDTask, nVolba, szEAN, szCisloZbozi, nPocet, lIDPresun, szNaPaletu });
			szKod = (string)results[1];
			szPozice = (string)results[2];
			szZPalety = (string)results[3];
			szCislo = (string)results[4];
			szNazev = (string)results[5];
			fPocet = (double)results[6];
			szNaPaletuVystup = (string)results[7];
			szNaPozici = (string)results[8];
			lIDPresunVystup = (int)results[9];
			nEAN = (int)results[10];
			szJednotka = (string)results[11];
			nStavPalety = (int)results[12];
			return (int)results[0];
		}
	}
}
