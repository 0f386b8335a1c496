/*
 * Builds the client for the CrosDok.asmx service and the SOAP proxy behind it. Calling
 * InitializeWebService creates the proxy, and the base class's GetUrl supplies its address. Each
 * proxy method passes the operation name and a positional argument array to Invoke. It then reads
 * the reply array back: index 0 is the returned DataSet, and the following entries fill the ref or
 * out parameters in the order they are declared. The enums hold numbers that forms pass as nFce or
 * nPriznak.
 */
using System;
using System.Data;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace CallWebServicesProject
{
	/// <summary>Klient služby křížového skladu (CrosDok.asmx): přesuny, inventura, vratky, zásilky.</summary>
	public class CrosDokWebService : WebServiceKlient
	{
		/// <summary>Režimy BHTCrosDokInvent (ukončení inventury se volá číslem 3, bez členu; FLUSHINVENTURA vypíše načtené zásilky).</summary>
		public enum CrosDok
		{
			GETINVENTURA = 1,
			CROSINVENT = 2,
			FLUSHINVENTURA = 4
		}

		/// <summary>
		/// Stays null until InitializeWebService runs, so the WebServicesCrosDok property returns
		/// null before that call.
		/// </summary>
		private WebServicesCrosDok m_wsCrosDok;

		public WebServicesCrosDok WebServicesCrosDok
		{
			get { return m_wsCrosDok; }
		}

		/// <summary>
		/// GetUrl reads IPAdress and ServiceName at this moment, so set both first. Changing them
		/// afterwards does not touch the Url of a proxy that already exists; call this method again
		/// to pick up the change.
		/// </summary>
		public override void InitializeWebService()
		{
			m_wsCrosDok = new WebServicesCrosDok();
			m_wsCrosDok.Url = GetUrl("CrosDok.asmx");
		}
	}

	/// <summary>Povely BHTCrosDokPend mimo číselné režimy, které mu formuláře předávají.</summary>
	public enum WS_Commands
	{
		BHTXBalik = 30
	}

	/// <summary>Příznaky BHTCrosDokPend (nPriznak).</summary>
	public enum WS_FCEPriznaky
	{
		BHTBaleniIBaleni = 2
	}

	/// <summary>Proxy služby CrosDok.asmx (jako z webové reference).</summary>
	[WebServiceBinding(Name = "WebServicesCrosDokSoap", Namespace = WebServiceKlient.SOAP_NAMESPACE)]
	public class WebServicesCrosDok : SoapHttpClientProtocol
	{
		[SoapDocumentMethod(WebServiceKlient.SOAP_NAMESPACE + "BHTCrosDokPend", RequestNamespace = WebServiceKlient.SOAP_NAMESPACE, ResponseNamespace = WebServiceKlient.SOAP_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public DataSet BHTCrosDokPend(int nIDUser, int nIDBht, int nIDTask, string szHeslo, int nFce, int nPriznak,
			string szZasilka, int nCisSkoda, string szPozice, int nIDZasilka, int nCisSkoda2, int nCisSkoda3,
			int nIDBaleni, int nSirka, int nDelka, int nVyska, double fHmotnost, int nVolba, int nLanguage,
			ref string szInfo, ref int nVystup1, ref int nVystup2, ref int nVystup3, ref int nVystup4, ref int nVystup5,
			ref double fVystup, ref string szVystup, ref int nError)
		{
			// Invoke serializes by position, so this array must follow the operation's parameter
			// order exactly. The ref parameters are sent as well, so whatever values the caller
			// holds in them go out with the request.
			object[] results = this.Invoke("BHTCrosDokPend", new object[] {
				nIDUser, nIDBht, nIDTask, szHeslo, nFce, nPriznak, szZasilka, nCisSkoda, szPozice, nIDZasilka, nCisSkoda2, nCisSkoda3,
				nIDBaleni, nSirka, nDelka, nVyska, fHmotnost, nVolba, nLanguage,
				szInfo, nVystup1, nVystup2, nVystup3, nVystup4, nVystup5, fVystup, szVystup, nError });
			// results[0] holds the return value. The nine ref values follow from index 1 in
			// declaration order, from szInfo through nError.
			szInfo = (string)results[1];
			nVystup1 = (int)results[2];
			nVystup2 = (int)results[3];
			nVystup3 = (int)results[4];
			nVystup4 = (int)results[5];
			nVystup5 = (int)results[6];
			fVystup = (double)results[7];
			szVystup = (string)results[8];
			nError = (int)results[9];
			return (DataSet)results[0];
		}

		[SoapDocumentMethod(WebServiceKlient.SOAP_NAMESPACE + "BHTCrosDokVratka", RequestNamespace = WebServiceKlient.SOAP_NAMESPACE, ResponseNamespace = WebServiceKlient.SOAP_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public DataSet BHTCrosDokVratka(int nIDUser, int nIDBht, int nIDTask, string szAuto, int nFce, int nPriznak,
			string szZasilka, string szPozice, int nCisSkoda, int nCisSkoda2, int nCisSkoda3,
			ref string szInfo, ref int nIDHlaseni, ref string szPoziceVystup, ref int nError)
		{
			// Same pattern as BHTCrosDokPend: eleven inputs are followed by the four ref values,
			// which are also sent.
			object[] results = this.Invoke("BHTCrosDokVratka", new object[] {
				nIDUser, nIDBht, nIDTask, szAuto, nFce, nPriznak, szZasilka, szPozice, nCisSkoda, nCisSkoda2, nCisSkoda3,
				szInfo, nIDHlaseni, szPoziceVystup, nError });
			szInfo = (string)results[1];
			nIDHlaseni = (int)results[2];
			szPoziceVystup = (string)results[3];
			nError = (int)results[4];
			return (DataSet)results[0];
		}

		[SoapDocumentMethod(WebServiceKlient.SOAP_NAMESPACE + "BHTCrosDokInvent", RequestNamespace = WebServiceKlient.SOAP_NAMESPACE, ResponseNamespace = WebServiceKlient.SOAP_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public DataSet BHTCrosDokInvent(int nIDUser, int nIDBht, int nFce, int lIDInventura, string szZasilka,
			ref string szInfo, ref int nVystup, ref int nError)
		{
			// Five inputs are followed by the three ref values, which come back at indexes 1 to 3.
			object[] results = this.Invoke("BHTCrosDokInvent", new object[] {
				nIDUser, nIDBht, nFce, lIDInventura, szZasilka, szInfo, nVystup, nError });
			szInfo = (string)results[1];
			nVystup = (int)results[2];
			nError = (int)results[3];
			return (DataSet)results[0];
		}

		[SoapDocumentMethod(WebServiceKlient.SOAP_NAMESPACE + "BHTCrosDokPresuny", RequestNamespace = WebServiceKlient.SOAP_NAMESPACE, ResponseNamespace = WebServiceKlient.SOAP_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public DataSet BHTCrosDokPresuny(int nIDUser, int nIDBht, int nIDTask, string szKod, int nFce, int nPriznak,
			string szZasilka, string szPozice, int nVolba, int nIDZasilka,
			out string szInfo, out int nVraceno, out string szPoziceVystup, out int nError)
		{
			// Only the ten inputs are sent here, because out parameters carry no value in. The
			// four outputs are still read from indexes 1 to 4.
			object[] results = this.Invoke("BHTCrosDokPresuny", new object[] {
				nIDUser, nIDBht, nIDTask, szKod, nFce, nPriznak, szZasilka, szPozice, nVolba, nIDZasilka });
			szInfo = (string)results[1];
			nVraceno = (int)results[2];
			szPoziceVystup = (string)results[3];
			nError = (int)results[4];
			return (DataSet)results[0];
		}
	}
}
