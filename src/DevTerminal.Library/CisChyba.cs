/*
 * Maps the error numbers returned by the warehouse server to Czech message texts through one
 * static table shared by all instances. GetErrText therefore gives the same result on any new
 * CisChyba and never fails: a number not in the table gets a generic text that carries the number.
 */
using System;
using System.Collections.Generic;

namespace DevTerminal.Library
{
	/// <summary>
	/// Číselník chyb: text ke každému číslu chyby, které vrací skladový server a testují formuláře.
	/// Řady: 10xx křížový sklad (a obecné), 20xx kompletace, 30xx přeskladnění, 40xx verze programu.
	/// </summary>
	public class CisChyba
	{
		#region Members
		/// <summary>
		/// Built once, when the class is first used. The keys must stay unique, because a repeated
		/// key in this initializer makes Add throw and the type fail to initialize. The same text
		/// under different keys, as with 2003 and 3007, is allowed.
		/// </summary>
		private static readonly Dictionary<int, string> m_Texty = new Dictionary<int, string>
		{
			{ 0, "Bez chyby." },
			{ 77, "Naskenovaný EAN neodpovídá přesouvanému zboží." },
			{ 999, "Server nevrátil výsledek operace." },
			{ 1000, "Server tuto funkci zatím nepodporuje." },
			{ 1001, "Neznámý kód." },
			{ 1002, "Neznámá zásilka." },
			{ 1003, "Zásilka nepatří k této vratce." },
			{ 1004, "Neznámá pozice." },
			{ 1005, "Nejdříve naskenujte pozici." },
			{ 1006, "Neznámý kamion." },
			{ 1007, "Kamion má otevřenou vratku. Pokračovat v ní?" },
			{ 1008, "Zásilka již byla načtena." },
			{ 1009, "Není otevřená vratka." },
			{ 1010, "Není otevřená inventura." },
			{ 1011, "Neznámý druh poškození." },
			{ 1012, "Zásilka již byla vrácena." },
			{ 1013, "Zásilka nebyla na kamionu." },
			{ 1014, "Nebyly vráceny všechny zásilky. Zobrazit nesoulad?" },
			{ 1015, "Neznámý obal." },
			{ 1016, "Neplatné rozměry nebo hmotnost." },
			{ 1017, "Na inventovaných pozicích nebyly načteny všechny zásilky. Ukončit inventuru?" },
			{ 1018, "Zásilka již byla složena." },
			{ 1019, "Zásilka nemá nenaskladněné kusy." },
			{ 2001, "Neznámý hromadný doklad." },
			{ 2002, "Hromadný doklad je již uzavřen." },
			{ 2003, "Neznámá paleta." },
			{ 2004, "Paleta patří k jinému dokladu." },
			{ 2005, "Zboží není v hromadném dokladu." },
			{ 2006, "Počet je větší, než zbývá zkompletovat." },
			{ 2007, "Zadejte sériové číslo." },
			{ 2008, "Doklad má nezkompletované položky. Uzavřít i tak?" },
			{ 2009, "Není rozpracovaná položka." },
			{ 2010, "Zboží je již zkompletováno." },
			{ 2011, "Neplatný počet." },
			{ 3001, "Zboží není na paletě." },
			{ 3002, "Počet je větší než množství na paletě." },
			{ 3003, "Neplatná hodnota parametru." },
			{ 3004, "Cílová paleta je stejná jako zdrojová." },
			{ 3005, "Žádný další přesun." },
			{ 3006, "Neplatný počet." },
			{ 3007, "Neznámá paleta." },
			{ 3008, "Neznámý kód zboží." },
			{ 3009, "Neznámá pozice." },
			{ 3010, "Paleta s tímto kódem již existuje." },
			{ 3011, "Neznámý druh balení." },
			{ 3012, "Přesun není rozpracován." },
			{ 4001, "Server nezná tento program." }
		};
		#endregion

		/// <summary>Text chyby; u neznámého čísla text s tímto číslem.</summary>
		public string GetErrText(int nChyba)
		{
			string szText;
			// For example, 2003 gives "Neznámá paleta.", while 5000, which is not in the table,
			// falls through and gives "Neznámá chyba č. 5000.".
			if (m_Texty.TryGetValue(nChyba, out szText))
				return szText;
			return "Neznámá chyba č. " + nChyba.ToString() + ".";
		}
	}
}
