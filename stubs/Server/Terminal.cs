// Stand-in for the warehouse server's terminal service (Terminal.asmx): the newest and the lowest
// accepted version of each program, from the section <Verze> of the data.
using System;
using System.Linq;
using System.Xml.Linq;

namespace SkladServer
{
	public class Terminal
	{
		public int BHTVerzeProgramu(string szProgram, ref string szVerze, ref string szMinVerze)
		{
			XElement program = Sklad.Sekce("Verze").Elements("Program")
				.FirstOrDefault(p => (string)p.Attribute("nazev") == szProgram);
			if (program == null)
				return Chyby.NEZNAMY_PROGRAM;
			szVerze = (string)program.Attribute("verze");
			szMinVerze = (string)program.Attribute("minVerze");
			return 0;
		}
	}
}
