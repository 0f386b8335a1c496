using System;
using System.Reflection;
using System.Windows.Forms;
using CallWebServicesProject;

namespace DevTerminal.Library
{
	/// <summary>
	/// Kontrola verze programu: porovná verzi sestavy s nejnovější a nejnižší přijatou verzí,
	/// které pro program (jméno sestavy) vrátí server, a u starší verze se zeptá uživatele,
	/// zda stáhnout novou. Selhání volání serveru vyhodí výjimku.
	/// </summary>
	public class ValidVersion
	{
		public enum Errors
		{
			RET_VERSION_OK = 0,		// verze je aktuální
			RET_GET_NEW_VERSION = 1,	// existuje novější verze a uživatel ji chce stáhnout
			RET_NOT_VALID = 2,		// verze již není přijatá nebo ji server nezná: program se nesmí spustit
			RET_SHOULD_UPDATE = 3	// existuje novější verze, uživatel pokračuje s touto, ještě přijatou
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
			{
				MessageBox.Show(new CisChyba().GetErrText(nError));
				return (int)Errors.RET_NOT_VALID;
			}
			if (jmeno.Version >= new Version(szVerze))
				return (int)Errors.RET_VERSION_OK;

			DialogResult result = MessageBox.Show("Je k dispozici nová verze programu " + szVerze + ". Chcete ji stáhnout?",
				"Verze programu", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
			if (result == DialogResult.Yes)
				return (int)Errors.RET_GET_NEW_VERSION;
			if (jmeno.Version >= new Version(szMinVerze))
				return (int)Errors.RET_SHOULD_UPDATE;

			MessageBox.Show("Verze programu " + jmeno.Version + " již není podporována. Nejnižší podporovaná verze je " + szMinVerze + ".",
				"Verze programu", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
			return (int)Errors.RET_NOT_VALID;
		}
	}
}
