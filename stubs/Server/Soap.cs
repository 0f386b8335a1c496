// Stand-in for the ASP.NET web service runtime (.asmx) of the warehouse server: a SOAP 1.1
// document/literal dispatcher. The .asmx file name picks the class (Terminal, CrosDok, EANKus),
// the body element the method; each parameter is read with XmlSerializer from the element of its
// name (missing: default value), and the response carries <MethodResult> and the by-ref parameters.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace SkladServer
{
	internal static class Soap
	{
		private const string SOAP_ENV = "http://schemas.xmlsoap.org/soap/envelope/";
		private const string SOAP_NAMESPACE = "http://tempuri.org/";
		private static readonly Dictionary<string, XmlSerializer> m_Serializery = new Dictionary<string, XmlSerializer>();

		public static void Zpracuj(HttpListenerContext kontext)
		{
			byte[] odpoved;
			try
			{
				odpoved = Zavolej(kontext.Request);
				kontext.Response.StatusCode = 200;
			}
			catch (Exception ex)
			{
				if (ex is TargetInvocationException)
					ex = ex.InnerException;
				Console.Error.WriteLine(kontext.Request.Url + ": " + ex);
				odpoved = Obalka(w =>
				{
					w.WriteStartElement("soap", "Fault", SOAP_ENV);
					w.WriteElementString("faultcode", "soap:Server");
					w.WriteElementString("faultstring", ex.Message);
					w.WriteEndElement();
				});
				kontext.Response.StatusCode = 500;
			}
			kontext.Response.ContentType = "text/xml; charset=utf-8";
			kontext.Response.ContentLength64 = odpoved.Length;
			kontext.Response.OutputStream.Write(odpoved, 0, odpoved.Length);
			kontext.Response.Close();
		}

		private static byte[] Zavolej(HttpListenerRequest pozadavek)
		{
			string szSluzba = Path.GetFileNameWithoutExtension(pozadavek.Url.AbsolutePath);
			Type sluzba = typeof(Soap).Assembly.GetType(typeof(Soap).Namespace + "." + szSluzba);
			if (sluzba == null)
				throw new InvalidOperationException("Neznámá služba " + pozadavek.Url.AbsolutePath);

			XElement telo;
			using (Stream vstup = pozadavek.InputStream)
				telo = XDocument.Load(vstup).Root.Element(XName.Get("Body", SOAP_ENV)).Elements().First();
			// The method is chosen by the name of the first body element and the SOAPAction header
			// is ignored, whereas ASP.NET by default routes on SOAPAction. Any public instance
			// method declared on the class can be called, while ASP.NET exposes only methods
			// marked WebMethod.
			MethodInfo metoda = sluzba.GetMethod(telo.Name.LocalName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
			if (metoda == null)
				throw new InvalidOperationException("Služba " + szSluzba + " nemá metodu " + telo.Name.LocalName);

			ParameterInfo[] parametry = metoda.GetParameters();
			object[] hodnoty = new object[parametry.Length];
			for (int i = 0; i < parametry.Length; i++)
			{
				Type typ = TypParametru(parametry[i]);
				XElement prvek = telo.Elements().FirstOrDefault(e => e.Name.LocalName == parametry[i].Name);
				if (prvek != null)
					hodnoty[i] = Serializer(typ, parametry[i].Name).Deserialize(prvek.CreateReader());
				else if (typ.IsValueType)
					hodnoty[i] = Activator.CreateInstance(typ);
			}

			object vysledek = metoda.Invoke(Activator.CreateInstance(sluzba), hodnoty);

			return Obalka(w =>
			{
				w.WriteStartElement(metoda.Name + "Response", SOAP_NAMESPACE);
				if (metoda.ReturnType != typeof(void))
					Zapis(w, metoda.ReturnType, metoda.Name + "Result", vysledek);
				for (int i = 0; i < parametry.Length; i++)
					if (parametry[i].ParameterType.IsByRef)
						Zapis(w, TypParametru(parametry[i]), parametry[i].Name, hodnoty[i]);
				w.WriteEndElement();
			});
		}

		private static Type TypParametru(ParameterInfo parametr)
		{
			Type typ = parametr.ParameterType;
			return typ.IsByRef ? typ.GetElementType() : typ;
		}

		// null (řetězec, DataSet) se nezapíše: klient pak čte null
		private static void Zapis(XmlWriter w, Type typ, string szNazev, object hodnota)
		{
			if (hodnota == null)
				return;
			XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
			ns.Add("", SOAP_NAMESPACE);
			Serializer(typ, szNazev).Serialize(w, hodnota, ns);
		}

		private static XmlSerializer Serializer(Type typ, string szNazev)
		{
			string szKlic = typ.FullName + " " + szNazev;
			XmlSerializer serializer;
			if (!m_Serializery.TryGetValue(szKlic, out serializer))
			{
				serializer = new XmlSerializer(typ, new XmlRootAttribute(szNazev) { Namespace = SOAP_NAMESPACE });
				m_Serializery.Add(szKlic, serializer);
			}
			return serializer;
		}

		private static byte[] Obalka(Action<XmlWriter> obsah)
		{
			MemoryStream buffer = new MemoryStream();
			using (XmlWriter w = XmlWriter.Create(buffer, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
			{
				w.WriteStartDocument();
				w.WriteStartElement("soap", "Envelope", SOAP_ENV);
				w.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
				w.WriteAttributeString("xmlns", "xsd", null, "http://www.w3.org/2001/XMLSchema");
				w.WriteStartElement("soap", "Body", SOAP_ENV);
				obsah(w);
				w.WriteEndElement();
				w.WriteEndElement();
				w.WriteEndDocument();
			}
			return buffer.ToArray();
		}
	}
}
