using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using CallWebServicesProject;
using DeviceDialogs;
using SkladServer;
using Xunit;

namespace CidMenu.Tests
{
	/// <summary>Cross-dock tasks (DeviceDialogs) opened from the task tree, and their dialogs, against the server stand-in.</summary>
	[Collection("terminal")]
	public class CrosDokTests
	{
		/// <summary>
		/// This is the CrosDok section of the state last loaded by Sklad.Nacti, including what the
		/// server's calls have changed in memory since then.
		/// </summary>
		private static XElement Data
		{
			get { return Sklad.Sekce("CrosDok"); }
		}

		private static string[] Rows(Form form, string list)
		{
			return Modal.Rows(Modal.Find<ListView>(form, list));
		}

		[Fact]
		public void PresunyMovesTwoShipmentsToTheScannedPositionAndListsThem()
		{
			TaskTree.Run<FrmCrosDokPresuny>("Přesuny", (form, modal) =>
			{
				Label info = Modal.Find<Label>(form, "InfoLabel");
				// The position must come first. The info label then names it, and each shipment
				// scan below is confirmed by its own text in the label.
				Terminal.ScanAndWait("A-01-01", () => info.Text.StartsWith("Pozice A-01-01"));
				Terminal.ScanAndWait("Z1002", () => info.Text.Contains("Z1002 (3 ks) přesunuta na pozici A-01-01"));
				Terminal.ScanAndWait("Z1003", () => info.Text.Contains("Z1003 (1 ks) přesunuta na pozici A-01-01"));

				string[] rows = null;
				modal.On<FrmPresunyPrirazeneKusy>(d =>
				{
					rows = Rows(d, "lstZasilka");
					Modal.Click(d, "btnKonec");
				});
				Modal.Click(form, "btnPrirazeneKusy");
				// Z1001 was not scanned in this test, so the assigned list also shows shipments
				// already placed in the loaded data.
				Assert.Equal(new[] { "Z1001 2 2", "Z1002 3 3", "Z1003 1 1" }, rows);

				// An unknown code raises one message and keeps the scanned position: the label
				// returns to the prompt for A-01-01.
				Terminal.ScanAndWait("X999", () => modal.Messages.Count == 1);
				Assert.Equal("Neznámý kód.", modal.Messages[0]);
				Assert.Equal("Pozice A-01-01. Naskenujte zásilku.", info.Text);
			});
		}

		[Fact]
		public void InventuraRecordsShipmentsListsThemAndGoesOnWhenTheMissingOneIsNotAccepted()
		{
			TaskTree.Run<FrmCrosDokInv>("Inventura", (form, modal) =>
			{
				Assert.StartsWith("Inventura č. 2,", Modal.Find<Label>(form, "lblInfo").Text);
				TextBox zasilka = Modal.Find<TextBox>(form, "txtZasilka");
				Terminal.ScanAndWait("Z1004", () => zasilka.Text == "Z1004");
				Terminal.ScanAndWait("Z1005", () => zasilka.Text == "Z1005");

				string[] rows = null;
				// The handler is kept in a variable so the same handler can be registered again
				// for the second opening of the list.
				Action<FrmZasilkaInvList> seznam = l =>
				{
					rows = Rows(l, "lstZasilka");
					Modal.Click(l, "btnKonec");
				};
				modal.On(seznam);
				Modal.Click(form, "btnSeznam");
				Assert.Equal(new[] { "Z1004", "Z1005" }, rows);

				// No: the list, then the missing Z1006 goes into the same inventory, which then ends cleanly
				rows = null;
				// The No is queued before btnStop so it answers the question the click raises. The
				// list then opens and the inventory stays open for more scans.
				modal.Answers.Enqueue(DialogResult.No);
				modal.On(seznam);
				Modal.Click(form, "btnStop");
				Assert.Equal(new[] { "Z1004", "Z1005" }, rows);
				Terminal.ScanAndWait("Z1006", () => zasilka.Text == "Z1006");
				// After Z1006 the second stop raises no further question, as the single message
				// below shows, and the form closes with OK.
				Modal.Click(form, "btnStop");
				Assert.Equal(new[] { "Na inventovaných pozicích nebyly načteny všechny zásilky. Ukončit inventuru?" }, modal.Messages);
				Assert.Equal(DialogResult.OK, form.DialogResult);
			});
		}

		[Fact]
		public void VratkaReturnsShipmentsRecordsDamageAndPositionShowsTheDiscrepancyAndCancels()
		{
			TaskTree.Run<FrmCrosDokVratka>("Vratka", (form, modal) =>
			{
				Label info = Modal.Find<Label>(form, "lblInfo");
				// The truck code opens the return, and the damage button becoming visible is the
				// condition waited on.
				Terminal.ScanAndWait("1AB2345", () => Modal.Find<Button>(form, "butSkoda").Visible);
				Terminal.ScanAndWait("Z2001", () => info.Text.StartsWith("Zásilka Z2001 vrácena na pozici V-01"));
				Terminal.ScanAndWait("Z2002", () => info.Text.StartsWith("Zásilka Z2002 vrácena na pozici V-01"));

				// The damage chosen here lands on Z2002, the last returned shipment, as the state
				// checks below confirm.
				modal.On<FrmSkodaPend>(s =>
				{
					Modal.Find<ComboBox>(s, "cboSkoda").SelectedValue = 2;
					Modal.Click(s, "butUlozit");
				});
				Modal.Click(form, "butSkoda");

				bool stored = false;
				// The flag proves the handler ran. Scanning V-02 closes the position dialog with
				// OK and moves Z2002 there.
				modal.On<FrmPozicePend>(p =>
				{
					Assert.Equal("Zásilka Z2002, pozice V-01.", p.szInfo);
					Terminal.ScanAndWait("V-02", () => p.DialogResult == DialogResult.OK);
					stored = true;
				});
				Modal.Click(form, "butPozice");
				Assert.True(stored);

				string[] rows = null, pieces = null;
				// Yes answers the question about unreturned shipments and opens the discrepancy
				// dialog. Its detail dialog is opened and closed inside the same handler.
				modal.Answers.Enqueue(DialogResult.Yes);
				modal.On<FrmNesouladPend>(n =>
				{
					rows = Rows(n, "lstZasilka");
					modal.On<FrmDetailZasilky>(d =>
					{
						pieces = Rows(d, "lstZasilky");
						Modal.Click(d, "btnStorno");
					});
					Modal.Click(n, "btnDetail");
					Modal.Click(n, "butStorno");
				});
				Modal.Click(form, "butUkoncit");
				Assert.Equal(new[] { "Nebyly vráceny všechny zásilky. Zobrazit nesoulad?" }, modal.Messages);
				Assert.Equal(new[] { "Z2003 1 0 V-02 CZ" }, rows);
				Assert.Equal(new[] { "14 Z2003-1" }, pieces);

				// These checks read the server's state directly, so they show what the calls wrote
				// rather than what the form displays.
				XElement vratka = Data.Elements("Vratka").Single(v => (string)v.Attribute("kamion") == "1AB2345");
				XElement z2002 = vratka.Elements("Vracena").Single(v => (string)v.Attribute("zasilka") == "Z2002");
				Assert.Equal(new[] { "2" }, z2002.Elements("Skoda").Select(s => (string)s.Attribute("kod")));
				Assert.Equal("V-02", (string)z2002.Attribute("pozice"));

				// Cancelling after the discrepancy marks the whole return as cancelled in the
				// server state.
				Modal.Click(form, "butStorno");
				Assert.Equal(DialogResult.Cancel, form.DialogResult);
				Assert.Equal("zrusena", (string)vratka.Attribute("stav"));
			});
		}

		[Fact]
		public void TheExampleDialogsSaveDimensionsUnloadAShipmentAndListItsShuttle()
		{
			WithDialogs((ws, scanner, modal) =>
			{
				modal.On<FrmRozmery>(r =>
				{
					Assert.Equal("60", Modal.Find<TextBox>(r, "txtDelka").Text);
					Modal.Find<TextBox>(r, "txtHmotnost").Text = "6";
					Modal.Click(r, "butUkoncit");
				});
				// The length field shows 60 although szDelkaConst is 0, so the shown value does
				// not come from the Const properties. Only the weight is typed.
				using (var rozmery = new FrmRozmery(ws) { szZasilka = "Z3001", IDBaleniINT = 2, szDelkaConst = "0", szSirkaConst = "0", szVyskaConst = "0", szHmotnostConst = "0" })
					Assert.Equal(DialogResult.OK, rozmery.ShowDialog());

				modal.On<FrmZasilkaSlozitPend>(s => Terminal.ScanAndWait("Z3001", () => s.DialogResult == DialogResult.OK));
				DataSet seznam;
				// dsZasilkaPozice is read before the using disposes the dialog, and the scanner
				// bar is disabled after each scanning dialog.
				using (var slozit = new FrmZasilkaSlozitPend(scanner, ws))
				{
					slozit.ShowDialog();
					seznam = slozit.dsZasilkaPozice;
				}
				scanner.DisableBar();

				string[] rows = null;
				modal.On<FrmDispSeznamZasilek>(d =>
				{
					rows = Rows(d, "lstZasilky");
					Modal.Click(d, "btnOK");
				});
				using (var list = new FrmDispSeznamZasilek { DsZasilky = seznam })
					list.ShowDialog();
				DateTime today = DateTime.Today;
				// The doubles are concatenated into the strings so their decimal separator follows
				// the current culture. Only Z3001's row carries today's date, built without
				// leading zeros.
				Assert.Equal(new[] { "301 Z3001 2 Krabice 6 " + 0.096 + " P12 " + today.Day + "." + today.Month + "." + today.Year,
					"302 Z3002 1 Krabice 5 " + 0.096 + " P12 ", "303 Z3003 1 Europaleta 25 " + 0.96 + " P12 9.12.2026" }, rows);
			});
		}

		[Fact]
		public void PresunyAndInventuraRefuseCodesOutOfOrderUnknownOrRepeated()
		{
			TaskTree.Run<FrmCrosDokPresuny>("Přesuny", (form, modal) =>
			{
				// Without a position, both a shipment scan and the assigned-pieces button are
				// refused with the same message.
				Terminal.ScanAndWait("Z1001", () => modal.Messages.Count == 1);
				Modal.Click(form, "btnPrirazeneKusy");
				Assert.Equal(new[] { "Nejdříve naskenujte pozici.", "Nejdříve naskenujte pozici." }, modal.Messages);
			});
			TaskTree.Run<FrmCrosDokInv>("Inventura", (form, modal) =>
			{
				Terminal.ScanAndWait("Z9999", () => modal.Messages.Count == 1);
				Terminal.ScanAndWait("Z1001", () => Modal.Find<TextBox>(form, "txtZasilka").Text == "Z1001");
				// Z1001 is accepted once and refused when scanned a second time.
				Terminal.ScanAndWait("Z1001", () => modal.Messages.Count == 2);
				Assert.Equal(new[] { "Neznámá zásilka.", "Zásilka již byla načtena." }, modal.Messages);
			});
		}

		[Fact]
		public void VratkaRefusesAnUnknownTruckAndWrongShipmentsAndResumesAnOpenReturn()
		{
			TaskTree.Run<FrmCrosDokVratka>("Vratka", (form, modal) =>
			{
				// typed by hand and Enter
				TextBox kod = Modal.Find<TextBox>(form, "txtKod");
				// A hand-typed code is sent by the Enter key, so the test pumps until the message
				// appears instead of waiting on a scan.
				kod.Text = "9XX9999";
				Modal.Key(kod, '\r');
				Assert.True(Terminal.PumpUntil(() => modal.Messages.Count == 1));
				Assert.Equal("Neznámý kamion.", modal.Messages[0]);
				Assert.Equal(DialogResult.Cancel, form.DialogResult);
			});
			TaskTree.Run<FrmCrosDokVratka>("Vratka", (form, modal) =>
			{
				TextBox kod = Modal.Find<TextBox>(form, "txtKod");
				// Yes resumes the truck's open return. The label then counts the shipments
				// returned so far.
				modal.Answers.Enqueue(DialogResult.Yes);
				Terminal.ScanAndWait("2CD6789", () => Modal.Find<Button>(form, "butSkoda").Visible);
				Assert.StartsWith("Vratka č. 1, kamion 2CD6789: vráceno 1 z 2", Modal.Find<Label>(form, "lblInfo").Text);
				Terminal.ScanAndWait("Z2004", () => modal.Messages.Count == 2);
				// A refused code is cleared from the field.
				Assert.Equal("", kod.Text);
				Terminal.ScanAndWait("Z1001", () => modal.Messages.Count == 3);
				Assert.Equal(new[] { "Kamion má otevřenou vratku. Pokračovat v ní?", "Zásilka již byla vrácena.", "Zásilka nebyla na kamionu." }, modal.Messages);

				Terminal.ScanAndWait("Z2005", () => kod.Text == "Z2005");
				// Ending raises no question here: the message count stays at 3.
				Modal.Click(form, "butUkoncit");
				Assert.Equal(3, modal.Messages.Count);
				Assert.Equal(DialogResult.OK, form.DialogResult);
			});
		}

		[Fact]
		public void DialogsShowTheServersErrorAndStayOpen()
		{
			WithDialogs((ws, scanner, modal) =>
			{
				modal.On<FrmRozmery>(r =>
				{
					Modal.Click(r, "butUkoncit");
					Assert.Equal(DialogResult.None, r.DialogResult);
					Modal.Click(r, "butStorno");
				});
				// With packing 9999 the save is refused. The dialog stays open with None, and only
				// Storno closes it, with Cancel.
				using (var rozmery = new FrmRozmery(ws) { szZasilka = "Z3001", IDBaleniINT = 9999, szDelkaConst = "0", szSirkaConst = "0", szVyskaConst = "0", szHmotnostConst = "0" })
					Assert.Equal(DialogResult.Cancel, rozmery.ShowDialog());

				modal.On<FrmZasilkaSlozitPend>(s =>
				{
					// The count waits for 2 because the Modal already holds the message from the
					// dimensions dialog above.
					Terminal.ScanAndWait("Z3003", () => modal.Messages.Count == 2);
					Assert.Equal(DialogResult.None, s.DialogResult);
					Modal.Click(s, "butStorno");
				});
				using (var slozit = new FrmZasilkaSlozitPend(scanner, ws))
					slozit.ShowDialog();
				scanner.DisableBar();

				// OK stocks in the pieces without a position, as a scan does: Z3003 has none
				modal.On<FrmPozicePend>(p =>
				{
					Modal.Find<TextBox>(p, "txtPozice").Text = "A-01-01";
					Modal.Click(p, "btnOk");
					Assert.Equal(DialogResult.None, p.DialogResult);
					Modal.Click(p, "butStorno");
				});
				using (var pozice = new FrmPozicePend(scanner, ws) { CisloZasilky = "Z3003", bNaskladnit = true })
					pozice.ShowDialog();
				scanner.DisableBar();
				Assert.Equal(new[] { "Neplatné rozměry nebo hmotnost.", "Zásilka již byla složena.", "Zásilka nemá nenaskladněné kusy." }, modal.Messages);
				// Z3003's piece keeps its position B-01-01, so the refused OK wrote nothing.
				Assert.Equal("B-01-01", (string)Data.Elements("Zasilka").Single(z => (string)z.Attribute("kod") == "Z3003").Element("Kus").Attribute("pozice"));
			});
		}

		// the dialogs as the README's example opens them: the server stand-in, its client and the scanner
		private static void WithDialogs(Action<CrosDokWebService, Scanner.InterfaceDevice.IScanner, Modal> drive)
		{
			int port = TaskTree.FreePort();
			// The state is reloaded from Sklad.xml on each use, and loading only reads the file,
			// so every run starts from the same state whatever earlier tests changed in memory.
			Server.Start(port, Server.VychoziData);
			var scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
			scanner.RegisteredEventScanner();
			try
			{
				var ws = new CrosDokWebService { IPAdress = "127.0.0.1:" + port, ServiceName = "DevTerminal" };
				ws.InitializeWebService();
				using (var modal = new Modal())
				{
					drive(ws, scanner, modal);
					modal.ThrowIfFailed();
				}
			}
			finally
			{
				// This runs even when drive fails. Server.Stop closes the listener, which ends the
				// GetContext loop on its thread, and then joins that thread.
				scanner.DisableBar();
				scanner.UnRegisteredEventScanner();
				Server.Stop();
			}
		}
	}
}
