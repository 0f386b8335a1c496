/*
 * Exercises the DNWA.BHTCL device classes as this build provides them. Settings are written and
 * read back, output from actions is captured with Terminal.Printed, and device reports are fed in
 * through environment variables passed to Terminal.WithEnvironment. Out-of-range or missing inputs
 * are checked to throw the library's own exceptions. The settings are static, so tests that change
 * a mode restore it in finally blocks. The terminal collection keeps these tests from overlapping
 * others that share that state.
 */
using System.IO;
using System.Linq;
using DNWA.BHTCL;
using Xunit;
using ArgumentException = DNWA.Exception.ArgumentException;
using DeviceLoadException = DNWA.Exception.DeviceLoadException;

namespace CidMenu.Tests
{
	[Collection("terminal")]
	public class DeviceTests
	{
		[Fact]
		public void BuzzerAndVibratorSoundAsSetAndOnlyWhenTheyAreAlarmDevices()
		{
			// OnTime and OffTime are printed in steps of 100 ms: 3 prints on 300 ms and 2 prints
			// off 200 ms, and Count 2 prints 2 times.
			var beep = new Beep { OnTime = 3, OffTime = 2, Count = 2, Frequency = 1000 };
			Beep.Settings.Volume = Beep.Settings.EN_VOLUME.LEVEL5;
			Assert.Equal(Beep.Settings.EN_VOLUME.LEVEL5, Beep.Settings.Volume);
			try
			{
				// Both devices must be enabled in Settings.Device for one indexer call to sound
				// both.
				Beep.Settings.Device = Beep.Settings.EN_DEVICE.BUZZER | Beep.Settings.EN_DEVICE.VIBRATOR;
				string both = Terminal.Printed(() => beep[Beep.Settings.EN_DEVICE.BUZZER | Beep.Settings.EN_DEVICE.VIBRATOR] = Beep.EN_CTRL.ON);
				Assert.Contains("buzzer 1000 Hz, on 300 ms, off 200 ms, 2 times", both);
				Assert.Contains("vibrator on 300 ms, off 200 ms, 2 times", both);
				Assert.Contains("buzzer off", Terminal.Printed(() => beep[Beep.Settings.EN_DEVICE.BUZZER] = Beep.EN_CTRL.OFF));

				// With only the vibrator enabled, a buzzer request prints nothing about the
				// buzzer, while the vibrator still sounds.
				Beep.Settings.Device = Beep.Settings.EN_DEVICE.VIBRATOR;
				Assert.Equal(Beep.Settings.EN_DEVICE.VIBRATOR, Beep.Settings.Device);
				Assert.DoesNotContain("buzzer", Terminal.Printed(() => beep[Beep.Settings.EN_DEVICE.BUZZER] = Beep.EN_CTRL.ON));
				Assert.Contains("vibrator", Terminal.Printed(() => beep[Beep.Settings.EN_DEVICE.VIBRATOR] = Beep.EN_CTRL.ON));
			}
			finally
			{
				// Restores both alarm devices for the tests that follow.
				Beep.Settings.Device = Beep.Settings.EN_DEVICE.BUZZER | Beep.Settings.EN_DEVICE.VIBRATOR;
			}
		}

		[Fact]
		public void BacklightStatusAndSettingsReadBack()
		{
			Backlight.Status = Backlight.EN_STATUS.ENABLE_OFF;
			Assert.Equal(Backlight.EN_STATUS.ENABLE_OFF, Backlight.Status);
			Backlight.Status = Backlight.EN_STATUS.ENABLE_ON;
			Assert.Equal(Backlight.EN_STATUS.ENABLE_ON, Backlight.Status);
			Backlight.Settings.OnTimeBattery = 10;
			Backlight.Settings.Brightness = 4;
			Assert.Equal(10, Backlight.Settings.OnTimeBattery);
			Assert.Equal(4, Backlight.Settings.Brightness);
		}

		[Fact]
		public void BatteriesReportWhatTheDeviceSays()
		{
			// The variable pairs after the action are set while it runs. BHT_BATTERY1 values
			// describe batteries[0], and BHT_BATTERY2 values describe batteries[1].
			Terminal.WithEnvironment(() =>
			{
				var batteries = BatteryCollection.ExistingBatteries;
				Assert.Equal(BatteryCollection.COUNT, batteries.Length);
				Assert.Equal(BatteryCollection.Battery.EN_CHARGE.ONLINE, batteries[0].OnCU);
				Assert.Equal(BatteryCollection.Battery.EN_LEVEL.LOW, batteries[0].Level);
				Assert.Equal(3650, batteries[0].Voltage);
				Assert.Equal(BatteryCollection.Battery.EN_CHEMISTRY.NIMH, batteries[0].Chemistry);
				Assert.Equal(BatteryCollection.Battery.EN_LEVEL.NO_BATTERY, batteries[1].Level);
				Assert.Equal(0, batteries[1].Voltage);
				Assert.Equal(BatteryCollection.Battery.EN_CHEMISTRY.UNKNOWN, batteries[1].Chemistry);

				// A variable changed inside the action is seen by a newly built Battery(1).
				System.Environment.SetEnvironmentVariable("BHT_BATTERY2_LEVEL", "4");
				Assert.Equal(BatteryCollection.Battery.EN_LEVEL.CRITICAL, new BatteryCollection.Battery(1).Level);
				Assert.Equal(BatteryCollection.Battery.EN_CHEMISTRY.LION, new BatteryCollection.Battery(1).Chemistry);
			}, "BHT_AC_ONLINE", "1", "BHT_BATTERY1_LEVEL", "2", "BHT_BATTERY1_VOLTAGE", "3650",
				"BHT_BATTERY1_CHEMISTRY", "3", "BHT_BATTERY2_LEVEL", "128");
		}

		[Fact]
		public void LedsLightPerDeviceAndColour()
		{
			// Each device and colour pair keeps its own state: turning red off leaves yellow on,
			// and nothing set on BAR shows on RF.
			var led = new LED();
			led[LED.EN_DEVICE.BAR, LED.EN_COLOR.RED] = LED.EN_CTRL.ON;
			led[LED.EN_DEVICE.BAR, LED.EN_COLOR.YELLOW] = LED.EN_CTRL.ON;
			led[LED.EN_DEVICE.BAR, LED.EN_COLOR.RED] = LED.EN_CTRL.OFF;
			Assert.Equal(LED.EN_CTRL.OFF, led[LED.EN_DEVICE.BAR, LED.EN_COLOR.RED]);
			Assert.Equal(LED.EN_CTRL.ON, led[LED.EN_DEVICE.BAR, LED.EN_COLOR.YELLOW]);
			Assert.Equal(LED.EN_CTRL.OFF, led[LED.EN_DEVICE.RF, LED.EN_COLOR.YELLOW]);
			led[LED.EN_DEVICE.BAR, LED.EN_COLOR.YELLOW] = LED.EN_CTRL.OFF;

			// green and blue are separate LEDs
			led[LED.EN_DEVICE.BAR, LED.EN_COLOR.GREEN] = LED.EN_CTRL.ON;
			// Green being on does not turn blue on, and switching green off afterwards leaves blue
			// on.
			Assert.Equal(LED.EN_CTRL.OFF, led[LED.EN_DEVICE.BAR, LED.EN_COLOR.BLUE]);
			led[LED.EN_DEVICE.BAR, LED.EN_COLOR.BLUE] = LED.EN_CTRL.ON;
			led[LED.EN_DEVICE.BAR, LED.EN_COLOR.GREEN] = LED.EN_CTRL.OFF;
			Assert.Equal(LED.EN_CTRL.ON, led[LED.EN_DEVICE.BAR, LED.EN_COLOR.BLUE]);
			led[LED.EN_DEVICE.BAR, LED.EN_COLOR.BLUE] = LED.EN_CTRL.OFF;

			// Usage is per device: RF takes the combined flags while BAR keeps APL. RF is set back
			// to RF alone at the end.
			led.Usage[LED.EN_DEVICE.RF] = LED.EN_USAGE.RF | LED.EN_USAGE.APL;
			Assert.Equal(LED.EN_USAGE.RF | LED.EN_USAGE.APL, led.Usage[LED.EN_DEVICE.RF]);
			Assert.Equal(LED.EN_USAGE.APL, led.Usage[LED.EN_DEVICE.BAR]);
			led.Usage[LED.EN_DEVICE.RF] = LED.EN_USAGE.RF;
		}

		[Fact]
		public void KeySettingsReadBackIncludingThoseNumberedByTheOsVersion()
		{
			Keys.Settings.ShiftMode = Keys.Settings.EN_SHIFT_MODE.ONE_TIME;
			Keys.Settings.M1Mode = Keys.Settings.EN_MX_MODE.TRG;
			Keys.Settings.InputMethod = Keys.Settings.EN_INPUT_METHOD.ALPHABET;
			Keys.Settings.AllowChangeIM = Keys.Settings.EN_CHANGE_IM.DISABLE;
			Assert.Equal(Keys.Settings.EN_SHIFT_MODE.ONE_TIME, Keys.Settings.ShiftMode);
			Assert.Equal(Keys.Settings.EN_MX_MODE.TRG, Keys.Settings.M1Mode);
			Assert.Equal(Keys.Settings.EN_INPUT_METHOD.ALPHABET, Keys.Settings.InputMethod);
			Assert.Equal(Keys.Settings.EN_CHANGE_IM.DISABLE, Keys.Settings.AllowChangeIM);
			// KeyboardType and HandleStatus are only read here, never set.
			Assert.Equal(Keys.Settings.EN_KEYBOARD_TYPE.KEY30P, Keys.Settings.KeyboardType);
			Assert.Equal(Keys.Settings.EN_HANDLE_STATUS.NONE, Keys.Settings.HandleStatus);
		}

		[Fact]
		public void StatusIconsReadBack()
		{
			Icon.Settings.Wireless = Icon.Settings.EN_STATUS.DISABLE;
			Assert.Equal(Icon.Settings.EN_STATUS.DISABLE, Icon.Settings.Wireless);
			Assert.Equal(Icon.Settings.EN_STATUS.ENABLE, Icon.Settings.Battery);
			Icon.Settings.Wireless = Icon.Settings.EN_STATUS.ENABLE;
		}

		[Fact]
		public void ShutDownTellsTheModeAndPowerSettingsReadBack()
		{
			// The shutdown mode appears in the printed output.
			Assert.Contains("shutdown: suspend", Terminal.Printed(() => PwrMng.ShutDown(PwrMng.EN_SHUTDOWN_MODE.SUSPEND)));
			PwrMng.Settings.CPUClock = PwrMng.Settings.EN_CPU_CLOCK.FAST;
			PwrMng.Settings.AutoPowerOffBattery = 300;
			Assert.Equal(PwrMng.Settings.EN_CPU_CLOCK.FAST, PwrMng.Settings.CPUClock);
			Assert.Equal(300, PwrMng.Settings.AutoPowerOffBattery);
		}

		[Fact]
		public void RadioOpensInBothModesSynchronizesAndReportsTheLink()
		{
			// Synchronize needs an open radio. While open it answers 1 for SYNC_CHECK and 0 with
			// BHT_RF_LINK at 0; once closed it throws DeviceLoadException.
			var rf = new RF();
			rf.Open = true;
			Assert.True(rf.Open);
			Assert.Equal(1, RF.Synchronize(RF.SYNC_CHECK));
			Terminal.WithEnvironment(() => Assert.Equal(0, RF.Synchronize(100)), "BHT_RF_LINK", "0");
			rf.Open = false;
			Assert.False(rf.Open);
			Assert.Throws<DeviceLoadException>(() => RF.Synchronize(RF.SYNC_CHECK));
			// CONTINUOUSLY also opens the radio and accepts SYNC_INFINITE.
			rf.OpenMode = RF.EN_OPEN_MODE.CONTINUOUSLY;
			rf.Open = true;
			Assert.Equal(1, RF.Synchronize(RF.SYNC_INFINITE));
			rf.Open = false;
			Assert.False(rf.Open);

			Terminal.WithEnvironment(() =>
			{
				Assert.Equal(35, RF.SiteSurvey.Strength);
				Assert.Equal(80, RF.SiteSurvey.Beacon);
				Assert.Equal(RF.SiteSurvey.EN_LINE_QUALITY.FAIR, RF.SiteSurvey.Link);
				Assert.Equal(RF.Info.EN_RATE.MBPS5_5, RF.Info.Rate);
				// RateKbps agrees with Rate: 5.5 Mbps is 5500 kbps.
				Assert.Equal(5500, RF.Info.RateKbps);
				Assert.Equal(6, RF.Info.Channel);
				Assert.Equal("00:0B:86:AA:BB:CC", RF.Info.APMAC);
				// Dropping the link inside the action turns Link, Rate and the access point
				// address to their unlinked values together.
				System.Environment.SetEnvironmentVariable("BHT_RF_LINK", "0");
				Assert.Equal(RF.SiteSurvey.EN_LINE_QUALITY.UNSYNC, RF.SiteSurvey.Link);
				Assert.Equal(RF.Info.EN_RATE.NOT_LINK, RF.Info.Rate);
				Assert.Equal("", RF.Info.APMAC);
			}, "BHT_RF_LINK", "2", "BHT_RF_STRENGTH", "35", "BHT_RF_BEACON", "80", "BHT_RF_CHANNEL", "6",
				"BHT_RF_AP_MAC", "00:0B:86:AA:BB:CC");
		}

		[Fact]
		public void RadioSettingsWepKeysAndProfilesAreKept()
		{
			RF.Settings.PowerSave = RF.Settings.EN_POWERSAVE.MID;
			RF.Controller = RF.EN_CONTROLLER.NIC;
			RF.Settings.Authentication = RF.Settings.EN_AUTHENTICATION.SHARED128;
			RF.Settings.SSID1 = "SKLAD";
			RF.Settings.DestMACAddress1 = "00:11:22:33:44:55";
			Assert.Equal(RF.Settings.EN_POWERSAVE.MID, RF.Settings.PowerSave);
			Assert.Equal(RF.EN_CONTROLLER.NIC, RF.Controller);
			Assert.Equal(RF.Settings.EN_AUTHENTICATION.SHARED128, RF.Settings.Authentication);
			Assert.Equal("SKLAD", RF.Settings.SSID1);
			Assert.Equal("00:11:22:33:44:55", RF.Settings.DestMACAddress1);
			RF.WepKey[2] = "ABCDE";
			RF.WepKeyCollection.TransmitKey = 2;
			Assert.Equal(2, RF.WepKeyCollection.TransmitKey);

			// Profiles are edited in ZEROCONFIG mode. The finally block clears the selection and
			// returns to NIC for later tests.
			RF.EditMode = RF.EN_EDIT_MODE.ZEROCONFIG;
			try
			{
				int kept = RF.Profile.Count;
				// Each new Profile registers itself, so the count grows by one per constructor and
				// reaches kept + 2 after the hall profile below.
				var office = new RF.Profile("KANCELAR", RF.Profile.EN_INFRA_MODE.INFRASTRUCTURE);
				// While a profile is selected, RF.Settings and the WEP keys act on it: SSID1 reads
				// the profile's name, and the shared WEP setting shows as open authentication with
				// WEP encryption.
				RF.SelectedProfile = office;
				RF.Settings.Authentication = RF.Settings.EN_AUTHENTICATION.SHARED40;
				RF.WepKey[1] = "0123456789";
				RF.WepKeyCollection.TransmitKey = 3;
				office.Priority = 2;
				Assert.Equal("KANCELAR", RF.Settings.SSID1);
				Assert.Equal(RF.Profile.EN_AUTHENTICATION.OPEN, office.Authentication);
				Assert.Equal(RF.Profile.EN_ENCRYPTION.WEP, office.Encryption);
				Assert.Equal(3, RF.WepKeyCollection.TransmitKey);
				Assert.Equal(2, office.Priority);
				// Commit keeps the office profile. The hall profile added afterwards stays
				// uncommitted.
				RF.Profile.Commit();

				var hall = new RF.Profile("HALA", RF.Profile.EN_INFRA_MODE.ADHOC);
				hall.Authentication = RF.Profile.EN_AUTHENTICATION.WPAPSK;
				hall.PreSharedKey = "tajne heslo";
				Assert.Equal(kept + 2, RF.Profile.Count);
				var last = RF.Profile.Registered.Last();
				Assert.Equal("HALA", last.SSID);
				Assert.Equal(RF.Profile.EN_INFRA_MODE.ADHOC, last.InfraMode);
				Assert.Equal(RF.Profile.EN_AUTHENTICATION.WPAPSK, hall.Authentication);

				// Update drops what was not committed, here the hall profile, which leaves kept +
				// 1. Remove then takes out the office profile, and the last Commit stores the
				// original count.
				RF.Profile.Update();
				Assert.Equal(kept + 1, RF.Profile.Count);
				Assert.Equal(RF.Profile.EN_ENCRYPTION.WEP, office.Encryption);
				RF.Profile.Remove("KANCELAR", RF.Profile.EN_INFRA_MODE.INFRASTRUCTURE);
				Assert.Equal(kept, RF.Profile.Count);
				RF.Profile.Commit();
			}
			finally
			{
				RF.SelectedProfile = null;
				RF.EditMode = RF.EN_EDIT_MODE.NIC;
			}
		}

		[Fact]
		public void SystemInformationComesFromTheDevice()
		{
			Terminal.WithEnvironment(() =>
			{
				Assert.Equal("BHT-1261", SysInfo.Settings.MachineName);
				Assert.Equal("42", SysInfo.Settings.MachineNumber);
				Assert.Equal("5.20", SysInfo.Settings.OSVersion);
				Assert.Equal(1048576, SysInfo.Settings.RAMSize);
				Assert.Equal(2097152, SysInfo.Settings.ROMSize);
				Assert.Equal("770042", SysInfo.Settings.SerialNumber);
			}, "BHT_MACHINE_NAME", "BHT-1261", "BHT_MACHINE_NUMBER", "42", "BHT_OS_VERSION", "5.20",
				"BHT_RAM_SIZE", "1048576", "BHT_ROM_SIZE", "2097152", "BHT_SERIAL_NUMBER", "770042");
			// Outside WithEnvironment, MachineName no longer gives the variable's value, so the
			// variables apply only within the action.
			Assert.Equal("BHT-1306", SysInfo.Settings.MachineName);
		}

		[Fact]
		public void SystemModificationNeedsAnExistingFile()
		{
			// A real temporary file lets Execute succeed and print its name. After the file is
			// deleted the same object throws FileNotFoundException, and File.Delete in finally
			// does nothing once the file is gone.
			string file = Path.GetTempFileName();
			try
			{
				var modification = new SysModification { FileName = file };
				Assert.Contains("system modification from " + file, Terminal.Printed(modification.Execute));
				File.Delete(file);
				Assert.Throws<FileNotFoundException>(() => modification.Execute());
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void OutOfRangeValuesAreRefusedAsArgumentErrors()
		{
			// Each line sends one value outside the accepted range, against valid ones used above:
			// OnTime 300 against 3, TransmitKey 4 against 2 and 3, a 33-character SSID against a
			// short one.
			Assert.Throws<ArgumentException>(() => new Beep { OnTime = 300 }[Beep.Settings.EN_DEVICE.BUZZER] = Beep.EN_CTRL.ON);
			Assert.Throws<ArgumentException>(() => Beep.Settings.Device = (Beep.Settings.EN_DEVICE)4);
			Assert.Throws<ArgumentException>(() => Backlight.Status = (Backlight.EN_STATUS)3);
			var led = new LED();
			Assert.Throws<ArgumentException>(() => led[(LED.EN_DEVICE)2, LED.EN_COLOR.RED]);
			Assert.Throws<ArgumentException>(() => led.Usage[LED.EN_DEVICE.BAR] = 0);
			Assert.Throws<ArgumentException>(() => PwrMng.ShutDown((PwrMng.EN_SHUTDOWN_MODE)9));
			Assert.Throws<ArgumentException>(() => SysInfo.Settings.SerialNumber = "1234567");
			// A SysModification without FileName is an argument error, unlike the deleted file
			// above, which throws FileNotFoundException.
			Assert.Throws<ArgumentException>(() => new SysModification().Execute());
			Assert.Throws<ArgumentException>(() => new RF { OpenMode = (RF.EN_OPEN_MODE)2 }.Open = true);
			Assert.Throws<ArgumentException>(() => RF.Synchronize(-2));
			Assert.Throws<ArgumentException>(() => RF.Settings.PowerSave = (RF.Settings.EN_POWERSAVE)9);
			Assert.Throws<ArgumentException>(() => RF.Settings.SSID1 = new string('S', 33));
			Assert.Throws<ArgumentException>(() => RF.WepKey[1] = "ABC");
			Assert.Throws<ArgumentException>(() => RF.WepKeyCollection.TransmitKey = 4);
		}

		[Fact]
		public void MissingDevicesProfilesAndWrongModesAreRefused()
		{
			// COUNT is one past the last battery index, so no battery exists there.
			Assert.Throws<DNWA.Exception.DeviceNotFoundException>(() => new BatteryCollection.Battery(BatteryCollection.COUNT));
			var probe = new RF.Profile("SONDA", RF.Profile.EN_INFRA_MODE.INFRASTRUCTURE);
			try
			{
				// Priority of the probe profile throws while the edit mode is still NIC.
				Assert.Throws<DeviceLoadException>(() => probe.Priority);
				RF.EditMode = RF.EN_EDIT_MODE.ZEROCONFIG;
				// In ZEROCONFIG with no profile selected, Settings.Authentication is refused.
				Assert.Throws<ArgumentException>(() => RF.Settings.Authentication);
				Assert.Throws<ArgumentException>(() => RF.Profile.Remove("NIKDE", RF.Profile.EN_INFRA_MODE.ADHOC));
				// Fills the profile list up to 8, after which one more profile fails with
				// IOException.
				for (int i = RF.Profile.Count; i < 8; i++)
					new RF.Profile("SIT" + i, RF.Profile.EN_INFRA_MODE.ADHOC);
				Assert.Throws<IOException>(() => new RF.Profile("NAVIC", RF.Profile.EN_INFRA_MODE.ADHOC));
			}
			finally
			{
				RF.EditMode = RF.EN_EDIT_MODE.NIC;
				// Update drops the uncommitted profiles made here, as it dropped the hall profile
				// in the profile test.
				RF.Profile.Update();
			}
		}
	}
}
