using System;

namespace CrosPlanDatabase35
{
	/// <summary>
	/// Typy transakcí křížového skladu, které dialogy předávají serveru jako nFce:
	/// záznam druhů poškození zásilky (BHTCrosDokPend, resp. u vratky BHTCrosDokVratka).
	/// </summary>
	public enum TypTrCrosDok
	{
		/// <summary>
		/// These numbers go to the server as nFce, so they must not be renumbered.
		/// </summary>
		tcdKosPodani = 9,	// škody zásilky při podání (BHTCrosDokPend)
		tcdVratka = 10		// škody vrácené zásilky (BHTCrosDokVratka)
	}

	/// <summary>Jazyk textů, které server vrací (nLanguage).</summary>
	public enum LanguageKeyPendCrosDok
	{
		/// <summary>
		/// Sent to the server as nLanguage.
		/// </summary>
		czech = 0,
		english = 1
	}
}
