/*
 * Checks moves between pallets in the unplanned and the EAN-planned task, each in its regular and
 * its Big form, against the warehouse data behind the server calls. Neplan and Planovane pick the
 * task form by the big flag and pass BigScanner 1 to TaskTree.Run for the Big forms; Parametr
 * picks the parameter dialog that matches. Input arrives as the terminal gives it:
 * Terminal.ScanAndWait scans and pumps messages until a condition holds, and Enter raises a key
 * press. Handlers for parameter dialogs are registered inside the FrmParametrDataSet handler, so
 * they are queued only once that dialog is shown and are taken in order.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevPreskladZboziEAN;
using Xunit;

namespace CidMenu.Tests
{
	/// <summary>Přeskladnění (DevPreskladZboziEAN): moves between pallets against the server stand-in's data (stubs/Server/Sklad.xml).</summary>
	[Collection("terminal")]
	public class PreskladneniTests
	{
		private const string NEPLAN = "Neplánované přeskladnění";
		private const string EAN = "Přeskladnění EAN";

		// Neplánované přeskladnění in the normal ("0") or the Big ("1") task tree; the new-pallet button's name differs
		private static void Neplan(string big, Action<Form, Modal> drive)
		{
			// The Big form is only opened with the BigScanner setting set to 1, passed to
			// TaskTree.Run as a name and value pair.
			if (big == "1")
				TaskTree.Run<FrmPrZb_Neplan_Big>(NEPLAN, drive, "BigScanner", "1");
			else
				TaskTree.Run<FrmPrZb_Neplan>(NEPLAN, drive);
		}

		private static void Planovane(string big, Action<Form, Modal> drive)
		{
			if (big == "1")
				TaskTree.Run<FrmPrZboziEAN_Big>(EAN, drive, "BigScanner", "1");
			else
				TaskTree.Run<FrmPrZboziEAN>(EAN, drive);
		}

		// the next FrmParametr (Big: FrmParametr_Big) the parameter dialog opens
		private static void Parametr(Modal modal, string big, Action<Form> handler)
		{
			// Handlers match by type, so the dialog type must follow the big flag, or the handler
			// would wait for a form that never opens.
			if (big == "1")
				modal.On<FrmParametr_Big>(handler);
			else
				modal.On<FrmParametr>(handler);
		}

		private static TextBox Box(Form form, string name)
		{
			return Modal.Find<TextBox>(form, name);
		}

		// the key Enter in a text box, as the terminal's keyboard gives it
		private static void Enter(TextBox box)
		{
			Modal.Key(box, '\r');
		}

		// pallet and goods scanned: the count offered
		private static void PaletaZbozi(Form form, string paleta, string zbozi, string pocet)
		{
			// Each scan waits for its own effect: the pallet fills tbxZPalety, and the goods puts
			// the offered count into tbxPocet.
			Terminal.ScanAndWait(paleta, () => Box(form, "tbxZPalety").Text == paleta);
			Terminal.ScanAndWait(zbozi, () => Box(form, "tbxPocet").Text == pocet);
		}

		// the planned row the form shows: from pallet, position, goods number, name, count, to pallet, to position, EAN
		private static string[] Radek(Form form)
		{
			return new[] { "tbxZPalety", "tbxPozice", "tbxCisloZb", "tbxNazevZb", "tbxPocet", "tbxNaPaletu", "tbxPoziceDo", "tbxEanZbozi" }
				.Select(name => Box(form, name).Text).ToArray();
		}

		[Theory]
		[InlineData("0", "btnNovaPaleta")]
		[InlineData("1", "button1")]
		public void UnplannedMoveTakesGoodsWithAndWithoutParametersToAPalletAndToANewOne(string big, string novaPaleta)
		{
			Neplan(big, (form, modal) =>
			{
				TextBox pocet = Box(form, "tbxPocet");
				ComboBox baleni = Modal.Find<ComboBox>(form, "cbBaleni");

				// EAN 8594001002481 shows as goods 248 with 40 offered on P1001; after 10 is
				// confirmed the packaging combo shows 1, and scanning the target P1002 clears the
				// form.
				PaletaZbozi(form, "P1001", "8594001002481", "40");
				Assert.Equal("248", Box(form, "tbxZb_Cislo").Text);
				Assert.Equal("Šroub M6x40", Box(form, "tbxZb_Nazev").Text);
				pocet.Text = "10";
				Enter(pocet);
				Assert.Equal(1, baleni.SelectedValue);
				Terminal.ScanAndWait("P1002", () => Box(form, "tbxZPalety").Text == "");

				// Goods can also be scanned by number, here 248, which offers 15 on P1002.
				PaletaZbozi(form, "P1002", "248", "15");
				// The first btnSeznam click runs without signal and must open no FrmSeznam, so the
				// handler is registered only after it; the list then shows one row for 248.
				using (TaskTree.WithoutSignal())
					Modal.Click(form, "btnSeznam");
				string[] seznam = null;
				modal.On<FrmSeznam>(s =>
				{
					seznam = Modal.Rows(Modal.Find<ListView>(s, "lstSeznam"));
					Modal.Click(s, "btnOk");
				});
				Modal.Click(form, "btnSeznam");
				Assert.Equal(new[] { "248 Šroub M6x40 15 " }, seznam);
				Modal.Click(form, "btnStorno");

				// the expiry typed as no number, confirmed without the signal, scanned as no date; then the
				// signal is lost after the parameters: the form says so and goes on reading the scanner
				Terminal.ScanAndWait("P1001", () => Box(form, "tbxZPalety").Text == "P1001");
				// It is declared outside the handlers, so the signal loss started in the second
				// parameter dialog lasts until the goods scan has given its messages and is then
				// ended by Dispose.
				IDisposable bezSignalu = null;
				modal.On<FrmParametrDataSet>(d =>
				{
					Parametr(modal, big, p =>
					{
						// One dialog gets three expiry inputs: a value that is no number, a valid
						// value confirmed without signal, and a scanned 251399 that must raise the
						// sixth message before the valid 251231 is scanned.
						Box(p, "tbxParametr").Text = "25ab31";
						Modal.Click(p, "btnOk");
						Box(p, "tbxParametr").Text = "251231";
						using (TaskTree.WithoutSignal())
							Modal.Click(p, "btnOk");
						Box(p, "tbxParametr").Focus();		// the terminal gives it back after a message; Mono without a window manager does not
						Terminal.ScanAndWait("251399", () => modal.Messages.Count == 6);
						Terminal.Scan("251231");
					});
					Parametr(modal, big, p =>
					{
						Box(p, "tbxParametr").Text = "S17";
						Modal.Click(p, "btnOk");
						bezSignalu = TaskTree.WithoutSignal();
					});
					// If a parameter dialog failed, the data-set dialog stays open with
					// DialogResult None and is cancelled, so the goods scan can finish.
					Modal.Click(d, "btnOk");
					if (d.DialogResult == DialogResult.None)
						Modal.Click(d, "btnStorno");		// a parameter dialog failed
				});
				// The goods scan opens the data-set dialog, and the wait ends at eight messages,
				// the last caused by the signal lost after the parameters.
				Terminal.ScanAndWait("8594001003112", () => modal.Messages.Count == 8);
				bezSignalu.Dispose();
				Modal.Click(form, "btnStorno");
				Terminal.ScanAndWait("P1001", () => Box(form, "tbxZPalety").Text == "P1001");
				// The second attempt has the signal: the expiry is scanned, the series is typed,
				// and 12 is offered.
				modal.On<FrmParametrDataSet>(d =>
				{
					Parametr(modal, big, p => Terminal.Scan("251231"));
					Parametr(modal, big, p =>
					{
						Box(p, "tbxParametr").Text = "S17";
						Modal.Click(p, "btnOk");
					});
					Modal.Click(d, "btnOk");
				});
				Terminal.ScanAndWait("8594001003112", () => pocet.Text == "12");
				pocet.Text = "5";
				Enter(pocet);
				// After 5 is confirmed the combo shows packaging 3; the new-pallet button, named
				// by the big flag, takes position C-03-01, the first P2001 scan clears the form
				// and the second starts a move from P2001.
				Assert.Equal(3, baleni.SelectedValue);
				Modal.Click(form, novaPaleta);
				Terminal.ScanAndWait("C-03-01", () => Box(form, "txtPozice").Text == "C-03-01");
				Terminal.ScanAndWait("P2001", () => Box(form, "tbxZPalety").Text == "");
				Terminal.ScanAndWait("P2001", () => Box(form, "tbxZPalety").Text == "P2001");
				string chyba = "Špatný fotmát datumu expirace. Zadejte znovu.", spojeni = "Nelze otevřít dialog složit zásilku, protože není signál!!";
				// Nine messages; only indexes 1, 2, 4, 5, 7 and 8 are checked.
				Assert.Equal(9, modal.Messages.Count);
				Assert.Equal(new[] { spojeni, chyba, spojeni, chyba, spojeni, "Naskenujte pozici pro novou paletu." },
					new[] { 1, 2, 4, 5, 7, 8 }.Select(i => modal.Messages[i]));
			});
		}

		[Theory]
		[InlineData("0")]
		[InlineData("1")]
		public void PlannedMoveIsConfirmedByPalletEanAndTargetTheNextRowComesAndTheLastEndsTheTask(string big)
		{
			Planovane(big, (form, modal) =>
			{
				Label info = Modal.Find<Label>(form, "lblInfo");
				// The first planned row and the counter show at once; each move is confirmed by
				// pallet, EAN and target, and focus passes from box to box.
				Assert.Equal(new[] { "P1001", "A-01-01", "248", "Šroub M6x40", "10", "P1002", "A-01-02", "8594001002481" }, Radek(form));
				Assert.Equal("Přesun 1, zbývá 3", info.Text);
				Terminal.ScanAndWait("P1001", () => Box(form, "tbxEanZbozi").Focused);
				Terminal.ScanAndWait("8594001002481", () => Box(form, "tbxNaPaletu").Focused);
				Terminal.ScanAndWait("P1002", () => Box(form, "tbxCisloZb").Text == "502");
				Assert.Equal(new[] { "P1003", "B-02-01", "502", "Paletová fólie", "2", "P1002", "A-01-02", "" }, Radek(form));
				Assert.Equal("Přesun 2, zbývá 2", info.Text);

				// btnNenalezeno skips to row 311; btnStorno then shows 311 from P1001 to P1004,
				// and confirming it ends the task with OK and one message.
				Modal.Click(form, "btnNenalezeno");
				Assert.Equal("311", Box(form, "tbxCisloZb").Text);
				Assert.Equal("Přesun 3, zbývá 1", info.Text);
				Modal.Click(form, "btnStorno");
				Assert.Equal(new[] { "P1001", "A-01-01", "311", "Lepidlo Herkules 250 g", "5", "P1004", "B-02-02", "8594001003112" }, Radek(form));
				Terminal.ScanAndWait("P1001", () => Box(form, "tbxEanZbozi").Focused);
				Terminal.ScanAndWait("8594001003112", () => Box(form, "tbxNaPaletu").Focused);
				Terminal.ScanAndWait("P1004", () => form.DialogResult == DialogResult.OK);
				Assert.Equal(new[] { "Žádný další přesun." }, modal.Messages);
			});
			// the scanner is free for the next task
			TaskTree.Run<DeviceDialogs.FrmCrosDokPresuny>("Přesuny", (form, modal) =>
			{
				// A position answered in FrmCrosDokPresuny, with the same BigScanner value, shows
				// that the scanner works in the next task.
				Terminal.ScanAndWait("A-01-01", () => Modal.Find<Label>(form, "InfoLabel").Text.StartsWith("Pozice A-01-01"));
				Assert.Empty(modal.Messages);
			}, "BigScanner", big);
		}

		[Fact]
		public void AWrongPalletAndACountAboveTheStockShowTheirErrors()
		{
			Neplan("0", (form, modal) =>
			{
				// P9999 is refused and the pallet box stays empty; a count of 41 against the 40
				// offered then keeps focus on tbxPocet.
				Terminal.ScanAndWait("P9999", () => modal.Messages.Count == 1);
				Assert.Equal("", Box(form, "tbxZPalety").Text);
				PaletaZbozi(form, "P1001", "248", "40");
				TextBox pocet = Box(form, "tbxPocet");
				pocet.Text = "41";
				Enter(pocet);
				Assert.True(pocet.Focused);
				Assert.Equal(new[] { "Neznámá paleta.", "Špatný počet kusů" }, modal.Messages);
			});
			Planovane("0", (form, modal) =>
			{
				// The first planned row starts from P1001, so P1003 is refused and focus stays on
				// tbxZPalety.
				Terminal.ScanAndWait("P1003", () => modal.Messages.Count == 1);
				Assert.Equal(new[] { "Špatné číslo palety." }, modal.Messages);
				Assert.True(Box(form, "tbxZPalety").Focused);
			});
		}

		[Fact]
		public void UnplannedMoveRefusesWhatThePalletsDoNotHold()
		{
			Neplan("0", (form, modal) =>
			{
				Terminal.ScanAndWait("P1001", () => Box(form, "tbxZPalety").Text == "P1001");
				// An unknown EAN, then goods 502, which P1001 does not hold, each give one
				// message.
				Terminal.ScanAndWait("9999999999999", () => modal.Messages.Count == 1);
				Terminal.ScanAndWait("502", () => modal.Messages.Count == 2);

				// Goods 311 opens the parameter dialogs; expiry 991231 is refused and the
				// parameter dialog is cancelled, so the data-set dialog's OK must leave it open.
				modal.On<FrmParametrDataSet>(d =>
				{
					modal.On<FrmParametr>(p =>
					{
						Box(p, "tbxParametr").Text = "991231";
						Modal.Click(p, "btnOk");
						Assert.True(Terminal.PumpUntil(() => modal.Messages.Count == 3));
						Modal.Click(p, "btnStorno");
					});
					Modal.Click(d, "btnOk");
					Assert.True(d.Visible);
					Modal.Click(d, "btnStorno");
				});
				// After the refusal the goods number stays empty and focus returns to
				// tbxZb_CarKod.
				Terminal.ScanAndWait("311", () => modal.Messages.Count == 3 && Box(form, "tbxZb_CarKod").Focused);
				Assert.Equal("", Box(form, "tbxZb_Cislo").Text);

				Terminal.ScanAndWait("248", () => Box(form, "tbxPocet").Text == "40");
				Enter(Box(form, "tbxPocet"));
				// P1001 as the target of its own goods is refused; the new-pallet button asks for
				// a position, X-99 is unknown, C-03-01 is accepted, and P1003 is refused as an
				// existing code.
				Terminal.ScanAndWait("P1001", () => modal.Messages.Count == 4);
				Modal.Click(form, "btnNovaPaleta");
				Terminal.ScanAndWait("X-99", () => modal.Messages.Count == 6);
				Terminal.ScanAndWait("C-03-01", () => Box(form, "tbxNaPaletu").Focused);
				Terminal.ScanAndWait("P1003", () => modal.Messages.Count == 7);
				Assert.Equal(new[] { "Neznámý kód zboží.", "Zboží není na paletě.", "Neplatná hodnota parametru.",
					"Cílová paleta je stejná jako zdrojová.", "Naskenujte pozici pro novou paletu.", "Neznámá pozice.",
					"Paleta s tímto kódem již existuje." }, modal.Messages);
			});
		}

		[Fact]
		public void PlannedMoveRefusesOtherGoodsGivesAnotherRackAndEndsWhenNoMoveIsLeft()
		{
			Planovane("0", (form, modal) =>
			{
				Terminal.ScanAndWait("P1001", () => Box(form, "tbxEanZbozi").Focused);
				// This EAN does not match the current row, so a message comes and focus stays on
				// tbxEanZbozi.
				Terminal.ScanAndWait("8594001003112", () => modal.Messages.Count == 1);
				Assert.True(Box(form, "tbxEanZbozi").Focused);

				// btnJinyRegal brings the row from P1003 at B-02-01; the wrong target P1004 is
				// refused, and P1002 completes the row and brings up goods 248.
				Modal.Click(form, "btnJinyRegal");
				Assert.Equal(new[] { "P1003", "B-02-01" }, Radek(form).Take(2));
				Terminal.ScanAndWait("P1003", () => Box(form, "tbxNaPaletu").Focused);
				Terminal.ScanAndWait("P1004", () => modal.Messages.Count == 2);
				Terminal.ScanAndWait("P1002", () => Box(form, "tbxCisloZb").Text == "248");

				// Two btnNenalezeno clicks use up the remaining rows, so the task ends with OK and
				// the no-more-moves message.
				Modal.Click(form, "btnNenalezeno");
				Modal.Click(form, "btnNenalezeno");
				Assert.Equal(DialogResult.OK, form.DialogResult);
				Assert.Equal(new[] { "Naskenovaný EAN neodpovídá přesouvanému zboží.", "Špatné číslo palety.", "Žádný další přesun." }, modal.Messages);
			});
		}
	}
}
