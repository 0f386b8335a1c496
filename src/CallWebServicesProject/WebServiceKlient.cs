using System;

namespace CallWebServicesProject
{
	/// <summary>
	/// Společný základ klientů webových služeb skladového serveru. Adresa serveru (IPAdress, host:port
	/// z konfigurace, např. 127.0.0.1:8047) a jméno služby (ServiceName) skládají URL
	/// http://IPAdress/ServiceName/Soubor.asmx, které InitializeWebService předá proxy.
	/// </summary>
	public abstract class WebServiceKlient
	{
		/// <summary>Jmenný prostor SOAP zpráv všech služeb.</summary>
		public const string SOAP_NAMESPACE = "http://tempuri.org/";

		#region Members
		private string m_szIPAdress = "";
		private string m_szServiceName = "";
		#endregion

		#region Properties
		public string IPAdress
		{
			get { return m_szIPAdress; }
			set { m_szIPAdress = value; }
		}

		public string ServiceName
		{
			get { return m_szServiceName; }
			set { m_szServiceName = value; }
		}
		#endregion

		/// <summary>Vytvoří proxy služby s URL podle IPAdress a ServiceName.</summary>
		public abstract void InitializeWebService();

		protected string GetUrl(string szAsmx)
		{
			return "http://" + m_szIPAdress + "/" + m_szServiceName + "/" + szAsmx;
		}
	}
}
