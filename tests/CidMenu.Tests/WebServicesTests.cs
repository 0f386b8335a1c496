/*
 * Checks the version gate against the local Server started on a free port, using dynamic
 * assemblies to pose as other program names and versions, and checks the lookup of error texts by
 * number. Dialogs are answered through the Modal helper's queue, and their texts are compared
 * afterwards.
 */
using System;
using System.Net;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Forms;
using CallWebServicesProject;
using DevTerminal.Library;
using SkladServer;
using Xunit;

namespace CidMenu.Tests
{
	[Collection("terminal")]
	public class WebServicesTests
	{
		[Fact]
		public void VersionGateComparesTheProgramWithTheServersVersionsAndAsksForANewOne()
		{
			int port = TaskTree.FreePort();
			Server.Start(port, Server.VychoziData);
			var terminal = new TerminalWebService { IPAdress = "127.0.0.1:" + port, ServiceName = "Sluzba" };
			terminal.InitializeWebService();
			var gate = new ValidVersion(terminal);
			const string otazka = "Je k dispozici nová verze programu 1.0.0.0. Chcete ji stáhnout?";
			try
			{
				using (var modal = new Modal())
				{
					Assert.Equal((int)ValidVersion.Errors.RET_VERSION_OK, gate.CheckVersion(typeof(ValidVersion).Assembly));
					Assert.Empty(modal.Messages);

					modal.Answers.Enqueue(DialogResult.Yes);
					Assert.Equal((int)ValidVersion.Errors.RET_GET_NEW_VERSION, gate.CheckVersion(Program("CidMenu", "0.9.5.0")));
					modal.Answers.Enqueue(DialogResult.No);
					Assert.Equal((int)ValidVersion.Errors.RET_SHOULD_UPDATE, gate.CheckVersion(Program("CidMenu", "0.9.5.0")));
					modal.Answers.Enqueue(DialogResult.No);
					Assert.Equal((int)ValidVersion.Errors.RET_NOT_VALID, gate.CheckVersion(Program("CidMenu", "0.8.0.0")));
					Assert.Equal((int)ValidVersion.Errors.RET_NOT_VALID, gate.CheckVersion(Program("Neznamy", "1.0.0.0")));
					Assert.Equal(new[] { otazka, otazka, otazka,
						"Verze programu 0.8.0.0 již není podporována. Nejnižší podporovaná verze je 0.9.0.0.",
						"Server nezná tento program." }, modal.Messages);
				}
			}
			finally
			{
				Server.Stop();
			}
			// With the server stopped, the check throws a WebException instead of returning a
			// code.
			Assert.ThrowsAny<WebException>(() => gate.CheckVersion(typeof(ValidVersion).Assembly));
		}

		[Fact]
		public void ErrorTextsNameKnownNumbersAndShowUnknownOnes()
		{
			var cisChyba = new CisChyba();
			Assert.Equal("Kamion má otevřenou vratku. Pokračovat v ní?", cisChyba.GetErrText(1007));
			Assert.Contains("4242", cisChyba.GetErrText(4242));
		}

		private static Assembly Program(string program, string version)
		{
			// Only the name and version are needed; the assembly is empty and runs in memory.
			var name = new AssemblyName(program) { Version = new Version(version) };
			return AssemblyBuilder.DefineDynamicAssembly(name, AssemblyBuilderAccess.Run);
		}
	}
}
