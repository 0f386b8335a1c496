// Příklad (README): dialogy FrmRozmery, FrmZasilkaSlozitPend a FrmDispSeznamZasilek, které žádný formulář
// programu neotevírá, proti serveru stand-in pro zásilku Z3001 jeho dat (pendl P12). Z kořene repozitáře:
//   csharp -r:src/CidMenu/bin/Debug/net48/CidMenu.exe -r:stubs/Server/bin/Debug/net48/Server.exe \
//     -r:System.Windows.Forms -r:System.Web.Services src/DeviceDialogs/priklad/Dialogy.csx
using System.Windows.Forms;
using CallWebServicesProject;
using DeviceDialogs;

SkladServer.Server.Start(8047, SkladServer.Server.VychoziData);
var ws = new CrosDokWebService { IPAdress = "127.0.0.1:8047", ServiceName = "DevTerminal" };
ws.InitializeWebService();
var scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
scanner.RegisteredEventScanner();

// balení a rozměry zásilky: vyberte balení, upravte rozměry, Uložit
var rozmery = new FrmRozmery(ws) { szZasilka = "Z3001", IDBaleniINT = 2, szInfo = "Zásilka Z3001",
	szDelkaConst = "0", szSirkaConst = "0", szVyskaConst = "0", szHmotnostConst = "0" };
rozmery.ShowDialog();

// složit zásilku: echo Z3001 >> scan.txt
var slozit = new FrmZasilkaSlozitPend(scanner, ws) { szInfo = "Naskenujte zásilku Z3001." };
slozit.ShowDialog();
scanner.DisableBar();

// zásilky pendlu s rozměry a datem složení
if (slozit.DialogResult == DialogResult.OK)
	new FrmDispSeznamZasilek { DsZasilky = slozit.dsZasilkaPozice }.ShowDialog();
SkladServer.Server.Stop();
