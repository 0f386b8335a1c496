/*
 * Exercises the main menu form end to end. Each test writes settings through ConfigFile, builds
 * the form on a newly created scanner through Start, and reads its named controls with Modal.Find.
 * Device readings come from the environment variables given to Terminal.WithEnvironment, and
 * changing them mid-test shows whether the form reads them again. Dialogs the form opens are
 * answered by a Modal created before the click, so its timer is already running when the dialog's
 * own message loop starts. The "terminal" collection makes xUnit run these tests one after another
 * with the other terminal test classes.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using SmartDeviceTree;
using Xunit;

namespace CidMenu.Tests
{
	[Collection("terminal")]
	public class FormCidMenuTests
	{
		/// <summary>
		/// Show plus one DoEvents lets the form load and paint before the test reads its controls;
		/// the caller owns the returned form and must dispose it.
		/// </summary>
		private static FormCidMenu Start()
		{
			var form = new FormCidMenu(Scanner.InterfaceDevice.Scanner.CreateScanner());
			form.Show();
			Application.DoEvents();
			return form;
		}

		[Fact]
		public void TheMainWindowCoversTheScreenAndShowsSignalAndBatteryFromTheDevice()
		{
			// The trailing name and value pairs set the radio link and both battery levels before
			// any form starts; the first block expects them as "Sig:80%" and "Bat:100%|15%".
			Terminal.WithEnvironment(() =>
			{
				using (new ConfigFile("ZobrazImage", "0"))
				using (FormCidMenu form = Start())
				{
					Label signal = Modal.Find<Label>(form, "lblSignal");
					Label battery = Modal.Find<Label>(form, "lblBattery");
					Assert.Equal(Screen.FromControl(form).Bounds, form.Bounds);
					Assert.Equal("Sig:80%", signal.Text);
					Assert.Equal("Bat:100%|15%", battery.Text);

					// The variables change while the form is open, so the labels only update if
					// the form keeps reading the device; PumpUntil runs the message loop for up to
					// 8000 ms while waiting.
					Environment.SetEnvironmentVariable("BHT_RF_LINK", "1");
					Environment.SetEnvironmentVariable("BHT_BATTERY1_LEVEL", "2");
					Assert.True(Terminal.PumpUntil(() => signal.Text == "Sig:5%" && battery.Text == "Bat:35%|15%", 8000));
				}
				// With ZobrazImage at 1 the text labels are hidden and each of the three picture
				// boxes must hold an image.
				using (new ConfigFile("ZobrazImage", "1"))
				using (FormCidMenu form = Start())
				{
					Assert.False(Modal.Find<Label>(form, "lblSignal").Visible);
					Assert.False(Modal.Find<Label>(form, "lblBattery").Visible);
					foreach (string picture in new[] { "pictureSignalStrength", "pictureBattery", "pictureBattery2" })
						Assert.NotNull(Modal.Find<PictureBox>(form, picture).Image);
				}
			}, "BHT_RF_LINK", "3", "BHT_BATTERY1_LEVEL", "0", "BHT_BATTERY2_LEVEL", "3");
		}

		[Fact]
		public void EnglishCultureTranslatesTheButtonsAndOthersKeepCzech()
		{
			using (new ConfigFile("culture", "en-US"))
			{
				// a comment among the settings is no setting
				XDocument config = XDocument.Load(ConfigFile.FilePath);
				// The file is saved before Start, so the form reads an appSettings section whose
				// first node is a comment and must still find culture.
				config.Descendants("appSettings").Single().AddFirst(new XComment(" terminál "));
				config.Save(ConfigFile.FilePath);
				using (FormCidMenu form = Start())
				{
					Assert.Equal("Start", Modal.Find<Button>(form, "btnStart").Text);
					Assert.Equal("Exit", Modal.Find<Button>(form, "btnKonec").Text);
				}
			}
			// A culture other than en-US, here de-DE, keeps the text "Konec".
			using (new ConfigFile("culture", "de-DE"))
			using (FormCidMenu form = Start())
			{
				Assert.Equal("Konec", Modal.Find<Button>(form, "btnKonec").Text);
			}
		}

		/// <summary>
		/// BigScanner selects the tree: 0 gives FormDeviceTree, 1 FormDeviceTree_Big; the handler
		/// is registered for FormDeviceTree, so it only catches the Big form if that derives from
		/// it.
		/// </summary>
		[Theory]
		[InlineData("0", typeof(FormDeviceTree))]
		[InlineData("1", typeof(FormDeviceTree_Big))]
		public void StartOpensTheTaskTreeAndTheMenuComesBackWhenItCloses(string bigScanner, System.Type tree)
		{
			using (new ConfigFile("BigScanner", bigScanner, "culture", "en-US"))
			using (FormCidMenu form = Start())
			using (var modal = new Modal())
			{
				Button start = Modal.Find<Button>(form, "btnStart");
				Button konec = Modal.Find<Button>(form, "btnKonec");
				System.Type opened = null;
				bool menuDisabled = false;
				string zpet = null;
				// The handler runs while the tree is shown modally, the only moment to see both
				// menu buttons disabled; clicking btnZpet closes the tree and lets PerformClick
				// return.
				modal.On<FormDeviceTree>(t =>
				{
					opened = t.GetType();
					menuDisabled = !start.Enabled && !konec.Enabled;
					zpet = Modal.Find<Button>(t, "btnZpet").Text;
					Modal.Click(t, "btnZpet");
				});
				start.PerformClick();
				Assert.Equal(tree, opened);
				Assert.Equal("Exit", zpet);
				Assert.True(menuDisabled);
				Assert.True(start.Enabled && konec.Enabled);
			}
		}

		[Fact]
		public void KonecEndsTheProgramOnlyWithTheRightPassword()
		{
			using (new ConfigFile("Heslo", "4711"))
			using (FormCidMenu form = Start())
			using (var modal = new Modal())
			{
				// Two OK clicks with the wrong value each wait for their message box, which Modal
				// closes and records; the second click checks that the dialog still works after a
				// refusal, and then the configured 4711 is accepted.
				modal.On<FormPassword>(p =>
				{
					Modal.Find<TextBox>(p, "txtHeslo").Text = "1234";
					Modal.Click(p, "btnOK");
					Terminal.PumpUntil(() => modal.Messages.Count == 1);
					Modal.Click(p, "btnOK");
					Terminal.PumpUntil(() => modal.Messages.Count == 2);
					Modal.Find<TextBox>(p, "txtHeslo").Text = "4711";
					Modal.Click(p, "btnOK");
				});
				Modal.Click(form, "btnKonec");
				Assert.Equal(new[] { "Chybné heslo", "Chybné heslo" }, modal.Messages);
				// Either a closed or a hidden menu counts as ended.
				Assert.True(form.IsDisposed || !form.Visible);

				// This form is outside any using, so the test disposes it itself; btnStorno in its
				// password dialog must leave it visible.
				FormCidMenu second = Start();
				modal.On<FormPassword>(p => Modal.Click(p, "btnStorno"));
				Modal.Click(second, "btnKonec");
				Assert.True(second.Visible);
				second.Dispose();
			}
		}

		[Fact]
		public void AMissingConfigFileIsReported()
		{
			using (var config = new ConfigFile())
			using (var modal = new Modal())
			{
				// The file is removed after ConfigFile exists but before the form is built, so
				// showing the form reports it and Modal records the text instead of blocking.
				config.Remove();
				var form = new FormCidMenu(Scanner.InterfaceDevice.Scanner.CreateScanner());
				form.Show();
				Assert.Equal(new[] { "Config file does not exist" }, modal.Messages);
				form.Dispose();
			}
		}
	}
}
