using System;
using System.Net;
using System.Reflection;
using System.Reflection.Emit;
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
		public void VersionGateComparesTheProgramWithTheServersVersions()
		{
			int port = TaskTree.FreePort();
			Server.Start(port, Server.VychoziData);
			var terminal = new TerminalWebService { IPAdress = "127.0.0.1:" + port, ServiceName = "Sluzba" };
			terminal.InitializeWebService();
			var gate = new ValidVersion(terminal);
			try
			{
				Assert.Equal((int)ValidVersion.Errors.RET_VERSION_OK, gate.CheckVersion(typeof(ValidVersion).Assembly));
				Assert.Equal(1, gate.CheckVersion(Program("0.8.0.0")));
				Assert.Equal((int)ValidVersion.Errors.RET_SHOULD_UPDATE, gate.CheckVersion(Program("0.9.5.0")));
			}
			finally
			{
				Server.Stop();
			}
			Assert.ThrowsAny<WebException>(() => gate.CheckVersion(typeof(ValidVersion).Assembly));
		}

		[Fact]
		public void ErrorTextsNameKnownNumbersAndShowUnknownOnes()
		{
			var cisChyba = new CisChyba();
			Assert.Equal("Kamion má otevřenou vratku. Pokračovat v ní?", cisChyba.GetErrText(1007));
			Assert.Contains("4242", cisChyba.GetErrText(4242));
		}

		private static Assembly Program(string version)
		{
			var name = new AssemblyName("CidMenu") { Version = new Version(version) };
			return AssemblyBuilder.DefineDynamicAssembly(name, AssemblyBuilderAccess.Run);
		}
	}
}
