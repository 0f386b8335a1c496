/*
 * Drives the document completion task through TaskTree.Run and then checks the records that Sklad
 * holds. Kompletace is the common path: the document scan opens FrmPaleta for pallet and packaging
 * kind, and FrmKompletace is then handed to the test's delegate. The Modal is returned so message
 * texts can be asserted after the task has ended. Each handler must be registered with On before
 * the scan or click that opens its form, because it is taken by the next shown form of that type.
 * Doklad, Zaznamy and PaletaVDatech read the results back as plain strings so whole sequences
 * compare in one assertion.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using SkladServer;
using SolveLio;
using Xunit;

namespace CidMenu.Tests
{
	[Collection("terminal")]
	public class KompletaceTests
	{
		private const string Uloha = "Hromadný doklad";

		/// <summary>Opens the task, scans the document and the pallet (with a packaging kind) and drives FrmKompletace.</summary>
		private static Modal Kompletace(string doklad, string paleta, Action<FrmKompletace, Modal> drive, int baleni = 1)
		{
			// It is set inside the callback so the caller still has the Modal after TaskTree.Run
			// returns.
			Modal result = null;
			TaskTree.Run<FrmHrDokladKompletace>(Uloha, (form, modal) =>
			{
				result = modal;
				// Both handlers are registered before the document scan that leads to these forms;
				// FrmPaleta is passed to Paleta, which takes FrmJinaPaleta, so it must derive from
				// that form.
				modal.On<FrmPaleta>(p => Paleta(p, paleta, baleni));
				modal.On<FrmKompletace>(k => drive(k, modal));
				Terminal.Scan(doklad);
				// DialogResult leaves None only when the task form closes, so this waits for the
				// whole FrmKompletace session, up to 15000 ms.
				Assert.True(Terminal.PumpUntil(() => form.DialogResult != DialogResult.None, 15000));
			});
			return result;
		}

		/// <summary>Chooses the packaging kind and scans the pallet in FrmPaleta / FrmJinaPaleta.</summary>
		private static void Paleta(FrmJinaPaleta form, string paleta, int baleni)
		{
			// The packaging kind is chosen before the scan, so it is already set when the pallet
			// code is handled.
			Modal.Find<ComboBox>(form, "cbCisBaleni").SelectedValue = baleni;
			// Focus goes to txtPaleta before the scan, so the scanned code lands in the pallet
			// box.
			Modal.Find<TextBox>(form, "txtPaleta").Focus();
			Terminal.Scan(paleta);
		}

		/// <summary>Scans a goods code in FrmKompletace and waits for its answer (name shown or a message).</summary>
		private static void Zbozi(FrmKompletace form, Modal modal, string code)
		{
			TextBox nazev = Modal.Find<TextBox>(form, "txtNazev");
			// The count is taken before the scan, so only a new message ends the wait, never an
			// older one; a filled name ends it as well.
			int messages = modal.Messages.Count;
			Modal.Find<TextBox>(form, "txtZbozi").Focus();
			Terminal.Scan(code);
			Assert.True(Terminal.PumpUntil(() => nazev.Text != "" || modal.Messages.Count > messages), "no answer to " + code);
		}

		/// <summary>Types a count and Enter.</summary>
		private static void Pocet(FrmKompletace form, string count)
		{
			TextBox pocet = Modal.Find<TextBox>(form, "txtPocet");
			pocet.Text = count;
			// Enter goes through Modal.Key, which raises the box's key-press handling the way the
			// keyboard would.
			Modal.Key(pocet, '\r');
		}

		private static XElement Doklad(string cislo)
		{
			// Single throws when the document is missing or listed twice, so bad test data fails
			// the test at once.
			return Sklad.Sekce("Kompletace").Elements("Doklad").Single(d => (string)d.Attribute("cislo") == cislo);
		}

		/// <summary>What was recorded on pallets for the document: "pallet count serial" each.</summary>
		private static string[] Zaznamy(string doklad)
		{
			// Each Zaznam yields its parent's cislo, the pallet, the count and the serial; a
			// missing sn gives an empty string, so a record without a serial ends with a space, as
			// in "100200 PAL0001 3 ".
			return Doklad(doklad).Descendants("Zaznam").Select(z => (string)z.Parent.Attribute("cislo") + " "
				+ (string)z.Attribute("paleta") + " " + (string)z.Attribute("pocet") + " " + (string)z.Attribute("sn")).ToArray();
		}

		private static string PaletaVDatech(string kod)
		{
			XElement paleta = Sklad.Sekce("Kompletace").Elements("Paleta").Single(p => (string)p.Attribute("kod") == kod);
			// A pallet with neither attribute comes out as a single space, which the refusal test
			// uses to show PAL0001 stayed unassigned.
			return (string)paleta.Attribute("doklad") + " " + (string)paleta.Attribute("baleni");
		}

		[Fact]
		public void AScannedDocumentIsCompletedOnAPalletAndUlozClosesIt()
		{
			// The packaging kind 2 passed to Kompletace must come back as the form's BaleniTypId
			// and as the last field of PaletaVDatech("PAL0001"), "1 2".
			int baleni = 0;
			Modal modal = Kompletace("HD0001", "PAL0001", (k, m) =>
			{
				baleni = k.BaleniTypId;
				Assert.Equal("Paleta: PAL0001", Modal.Find<Label>(k, "lblInfo2").Text);
				Zbozi(k, m, "8594001234561");
				Assert.Equal("Šroubovák PH2", Modal.Find<TextBox>(k, "txtNazev").Text);
				// The EAN scan prefills the count with 3, and Zaznamy later shows the item under
				// number 100200.
				Assert.Equal("3", Modal.Find<TextBox>(k, "txtPocet").Text);
				Pocet(k, "3");
				Zbozi(k, m, "100310");
				Pocet(k, "1");
				// Confirming 1 piece of 100310 moves focus to the serial box, so this item is only
				// recorded after SN-0001 is scanned; the cleared name marks that the record went
				// through.
				Assert.True(Modal.Find<TextBox>(k, "tbxSN").Focused);
				Terminal.Scan("SN-0001");
				Assert.True(Terminal.PumpUntil(() => Modal.Find<TextBox>(k, "txtNazev").Text == ""));
				Modal.Click(k, "butUlozit");
			}, 2);
			Assert.Empty(modal.Messages);
			Assert.Equal(2, baleni);
			Assert.Equal("1", (string)Doklad("HD0001").Attribute("uzavren"));
			Assert.Equal(new[] { "100200 PAL0001 3 ", "100310 PAL0001 1 SN-0001" }, Zaznamy("HD0001"));
			Assert.Equal("1 2", PaletaVDatech("PAL0001"));

			// the task left the scanner free for the next one
			var scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
			scanner.EnableBar();
			scanner.DisableBar();
		}

		[Fact]
		public void SeznamDokladuChoosesOneOfTheOpenDocuments()
		{
			string[] doklady = null;
			string hrDoklad = null;
			TaskTree.Run<FrmHrDokladKompletace>(Uloha, (form, modal) =>
			{
				modal.On<FrmSeznamHD>(s =>
				{
					ListView seznam = Modal.Find<ListView>(s, "lstDoklady");
					doklady = seznam.Items.Cast<ListViewItem>().Select(i => i.Text + " " + i.SubItems[1].Text).ToArray();
					// Index 1 selects the second listed row, HD0002, which FrmKompletace must then
					// report as HrDoklad.
					seznam.Items[1].Selected = true;
					Modal.Click(s, "btnOK");
				});
				modal.On<FrmPaleta>(p => Paleta(p, "PAL0009", 1));
				modal.On<FrmKompletace>(k =>
				{
					hrDoklad = k.HrDoklad;
					// butPrerusit closes FrmKompletace, which ends the task.
					Modal.Click(k, "butPrerusit");
				});
				Modal.Click(form, "btnSeznamHD");
				Assert.Empty(modal.Messages);
			});
			Assert.Equal(new[] { "HD0001 2", "HD0002 2" }, doklady);
			Assert.Equal("HD0002", hrDoklad);
		}

		[Fact]
		public void NovyObalSeznamStornoAndPrerusitMidWay()
		{
			string[] zbyva = null;
			Modal modal = Kompletace("HD0002", "PAL0009", (k, m) =>
			{
				Label paleta = Modal.Find<Label>(k, "lblInfo2");
				Zbozi(k, m, "200200");
				Pocet(k, "4");

				// A handler is used only once, so one is queued before each click: the first moves
				// to PAL0002 with packaging 3, the second cancels, and the label must still show
				// PAL0002.
				m.On<FrmJinaPaleta>(j => Paleta(j, "PAL0002", 3));
				Modal.Click(k, "btnJinaPaleta");
				Assert.Equal("Paleta: PAL0002", paleta.Text);
				m.On<FrmJinaPaleta>(j => Modal.Click(j, "btnPrerusit"));
				Modal.Click(k, "btnJinaPaleta");
				Assert.Equal("Paleta: PAL0002", paleta.Text);
				Zbozi(k, m, "200200");
				Pocet(k, "6");

				// FormInfo's list and button are found through Controls by type and text rather
				// than by name; its rows list what remains before Storno closes it.
				m.On<FormInfo>(i =>
				{
					zbyva = Modal.Rows(i.Controls.OfType<ListView>().Single());
					i.Controls.OfType<Button>().Single(b => b.Text == "&0 Storno").PerformClick();
				});
				Modal.Click(k, "butZbyva");

				Zbozi(k, m, "200100");
				// butNeni clears the scanned goods without recording it; 200100 is then scanned
				// again and left by butPrerusit, and afterwards no Zbozi may still carry
				// rozpracovano.
				Modal.Click(k, "butNeni");
				Assert.Equal("", Modal.Find<TextBox>(k, "txtNazev").Text);
				Zbozi(k, m, "200100");
				Modal.Click(k, "butPrerusit");
			});
			Assert.Empty(modal.Messages);
			Assert.Equal(new[] { "200100 Kabel CYKY 3x2,5 30" }, zbyva);
			// Records come in entry order: 4 on the first pallet, then 6 on PAL0002 after the
			// switch.
			Assert.Equal(new[] { "200200 PAL0009 4 ", "200200 PAL0002 6 " }, Zaznamy("HD0002"));
			Assert.Equal("2 3", PaletaVDatech("PAL0002"));
			Assert.Null(Doklad("HD0002").Attribute("uzavren"));
			Assert.Empty(Doklad("HD0002").Elements("Zbozi").Where(z => z.Attribute("rozpracovano") != null));
		}

		[Fact]
		public void AnUnknownGoodsCodeAWrongCountAndALostSignalShowTheirErrors()
		{
			Modal modal = Kompletace("HD0001", "PAL0001", (k, m) =>
			{
				Zbozi(k, m, "8590000000000");
				Zbozi(k, m, "100200");
				TextBox pocet = Modal.Find<TextBox>(k, "txtPocet");
				// Key returns Handled, so false means the count box accepts Backspace.
				Assert.False(Modal.Key(pocet, '\b'));
				Pocet(k, "4");

				// OK in the new-packaging dialog without the server: the dialog says so and stays open
				m.On<FrmJinaPaleta>(j =>
				{
					Modal.Find<TextBox>(j, "txtPaleta").Text = "PAL0002";
					// Only the OK click runs without signal; the dialog must stay open with
					// DialogResult None before btnPrerusit closes it.
					using (TaskTree.WithoutSignal())
						Modal.Click(j, "btnOK");
					Assert.Equal(DialogResult.None, j.DialogResult);
					Modal.Click(j, "btnPrerusit");
				});
				Modal.Click(k, "btnJinaPaleta");
				Modal.Click(k, "butPrerusit");
			});
			// Four messages in all: the unknown code, the bad count, one at index 2 that is not
			// checked, and the lost signal at index 3.
			Assert.Equal(4, modal.Messages.Count);
			Assert.Equal(new[] { "Zboží není v hromadném dokladu.", "Špatný počet kusů" }, modal.Messages.Take(2));
			Assert.Equal("Není signál. Nelze zpracovat požadavek.", modal.Messages[3]);
			Assert.Empty(Zaznamy("HD0001"));
		}

		[Fact]
		public void UnknownOrClosedDocumentsAndForeignOrUnknownPalletsAreRefused()
		{
			bool kompletace = false;
			TaskTree.Run<FrmHrDokladKompletace>(Uloha, (form, modal) =>
			{
				TextBox doklad = Modal.Find<TextBox>(form, "txtDoklad");
				// Each code must give a message and clear txtDoklad: HD9999 as unknown, HD0003 as
				// already closed.
				foreach (string kod in new[] { "HD9999", "HD0003" })
				{
					Terminal.Scan(kod);
					Assert.True(Terminal.PumpUntil(() => modal.Messages.Count > 0 && doklad.Text == ""));
				}
				modal.On<FrmPaleta>(p =>
				{
					// Both pallets are refused, so the combo must still show 1, and btnPrerusit
					// ends the task before FrmKompletace ever opens.
					foreach (string kod in new[] { "PAL7777", "PAL0009" })
					{
						int messages = modal.Messages.Count;
						Paleta(p, kod, 1);
						Assert.True(Terminal.PumpUntil(() => modal.Messages.Count > messages));
					}
					Assert.Equal(1, Modal.Find<ComboBox>(p, "cbCisBaleni").SelectedValue);
					Modal.Click(p, "btnPrerusit");
				});
				modal.On<FrmKompletace>(k => kompletace = true);
				Terminal.Scan("HD0001");
				Assert.True(Terminal.PumpUntil(() => form.DialogResult != DialogResult.None));
				Assert.Equal(new[] { "Neznámý hromadný doklad.", "Hromadný doklad je již uzavřen.",
					"Neznámá paleta.", "Paleta patří k jinému dokladu." }, modal.Messages);
			});
			Assert.False(kompletace);
			Assert.Equal(" ", PaletaVDatech("PAL0001"));
		}

		[Fact]
		public void UlozAsksBeforeClosingADocumentWithItemsLeft()
		{
			bool otevrenaPoNe = false;
			Modal modal = Kompletace("HD0002", "PAL0009", (k, m) =>
			{
				// Answers are queued right before each click, so the confirm box gets No and then
				// Yes; after No the form must stay and the document must have no uzavren.
				m.Answers.Enqueue(DialogResult.No);
				Modal.Click(k, "butUlozit");
				otevrenaPoNe = k.Visible && Doklad("HD0002").Attribute("uzavren") == null;
				m.Answers.Enqueue(DialogResult.Yes);
				Modal.Click(k, "butUlozit");
			});
			Assert.True(otevrenaPoNe);
			Assert.Equal(2, modal.Messages.Count(t => t == "Doklad má nezkompletované položky. Uzavřít i tak?"));
			Assert.Equal("1", (string)Doklad("HD0002").Attribute("uzavren"));
		}

		[Fact]
		public void TheServerRefusesACountOverWhatRemainsAndADoneItem()
		{
			Modal modal = Kompletace("HD0001", "PAL0001", (k, m) =>
			{
				TextBox pocet = Modal.Find<TextBox>(k, "txtPocet");
				Zbozi(k, m, "100310");
				Pocet(k, "1");
				// The count is changed to 2 after 1 was accepted, and the serial scan submits it;
				// it is refused as more than remains, and with 1 the record goes through and the
				// count box clears.
				pocet.Text = "2";
				Terminal.Scan("SN-0009");
				Assert.True(Terminal.PumpUntil(() => m.Messages.Count == 1));
				pocet.Text = "1";
				Terminal.Scan("SN-0009");
				Assert.True(Terminal.PumpUntil(() => pocet.Text == ""));
				// Scanning 100310 again after its one piece is recorded gives the
				// already-completed message.
				Zbozi(k, m, "100310");
				Modal.Click(k, "butPrerusit");
			});
			Assert.Equal(new[] { "Počet je větší, než zbývá zkompletovat.", "Zboží je již zkompletováno." }, modal.Messages);
			Assert.Equal(new[] { "100310 PAL0001 1 SN-0009" }, Zaznamy("HD0001"));
		}
	}
}
