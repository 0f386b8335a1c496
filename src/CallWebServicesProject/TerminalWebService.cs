using System;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace CallWebServicesProject
{
	/// <summary>Klient služby terminálu (Terminal.asmx): verze programů, které server přijímá.</summary>
	public class TerminalWebService : WebServiceKlient
	{
		private WebServicesTerminal m_wsTerminal;

		public WebServicesTerminal WebServicesTerminal
		{
			get { return m_wsTerminal; }
		}

		public override void InitializeWebService()
		{
			m_wsTerminal = new WebServicesTerminal();
			m_wsTerminal.Url = GetUrl("Terminal.asmx");
		}
	}

	/// <summary>Proxy služby Terminal.asmx (jako z webové reference).</summary>
	[WebServiceBinding(Name = "WebServicesTerminalSoap", Namespace = WebServiceKlient.SOAP_NAMESPACE)]
	public class WebServicesTerminal : SoapHttpClientProtocol
	{
		/// <summary>Nejnovější a nejnižší přijatá verze programu; vrací číslo chyby (0 = v pořádku).</summary>
		[SoapDocumentMethod(WebServiceKlient.SOAP_NAMESPACE + "BHTVerzeProgramu", RequestNamespace = WebServiceKlient.SOAP_NAMESPACE, ResponseNamespace = WebServiceKlient.SOAP_NAMESPACE, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public int BHTVerzeProgramu(string szProgram, out string szVerze, out string szMinVerze)
		{
			object[] results = this.Invoke("BHTVerzeProgramu", new object[] { szProgram });
			szVerze = (string)results[1];
			szMinVerze = (string)results[2];
			return (int)results[0];
		}
	}
}
