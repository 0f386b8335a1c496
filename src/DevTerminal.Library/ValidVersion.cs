using System;
using System.Reflection;
using CallWebServicesProject;

namespace DevTerminal.Library
{
	/// <summary>
	/// Kontrola verze programu: porovná verzi sestavy s nejnovější a nejnižší přijatou verzí,
	/// které pro program (jméno sestavy) vrátí server. Selhání volání serveru vyhodí výjimku.
	/// </summary>
	public class ValidVersion
	{
		public enum Errors
		{
			RET_VERSION_OK = 0,		// verze je aktuální
			RET_MUST_UPDATE = 1,	// verze je starší než nejnižší přijatá: program se nesmí spustit
			RET_UNKNOWN_PROGRAM = 2,	// server program nezná
			RET_SHOULD_UPDATE = 3	// existuje novější verze, tato je ještě přijatá
		}

		#region Members
		private TerminalWebService m_wsTerminal;
		#endregion

		public ValidVersion(TerminalWebService wsTerminal)
		{
			m_wsTerminal = wsTerminal;
		}

		public int CheckVersion(Assembly assembly)
		{
			AssemblyName jmeno = assembly.GetName();
			string szVerze, szMinVerze;
			int nError = m_wsTerminal.WebServicesTerminal.BHTVerzeProgramu(jmeno.Name, out szVerze, out szMinVerze);
			if (nError != 0)
				return (int)Errors.RET_UNKNOWN_PROGRAM;
			if (jmeno.Version < new Version(szMinVerze))
				return (int)Errors.RET_MUST_UPDATE;
			if (jmeno.Version < new Version(szVerze))
				return (int)Errors.RET_SHOULD_UPDATE;
			return (int)Errors.RET_VERSION_OK;
		}
	}
}
