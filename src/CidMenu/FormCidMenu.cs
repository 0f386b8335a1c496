/*
 * Runs the start-up menu form of a handheld scanner program. On load it reads key/value settings
 * from CidMenu.exe.config beside the executable, localizes the two buttons, switches to full
 * screen and shows signal and battery state read from the injected scanner. Two form timers then
 * refresh the signal every 2 seconds and the battery first after 3 seconds and then every 500
 * seconds, drawing either an image or a percentage label as the ZobrazImage setting selects. The
 * start button opens one of two device tree dialogs chosen by the BigScanner setting, and the exit
 * button closes the form only after a password dialog returns OK. A small event args class loads a
 * bitmap from a file and owns both the bitmap and its stream.
 */
using System;
using System.Windows.Forms;
using Scanner.InterfaceDevice;
using System.Globalization;
using System.Collections.Specialized;
using System.Xml;
using System.IO;
using System.Reflection;
using ResourcesLib;
using ELLEMEX.WindowsCE.Interop;

namespace CidMenu
{
    public partial class FormCidMenu : Form
    {
        /// <summary>
        /// Static, so the scanner handed to the last constructed form is the one every instance
        /// queries for signal and battery.
        /// </summary>
        private static IScanner scanner;
        private string NetworkName;
        private System.Threading.Timer _timerSignal;
        /// <summary>
        /// Filled by ReadConfigFromXml during Load and read by the signal, battery and start-button
        /// code; it is internal static, so other classes in the assembly can read the same
        /// settings.
        /// </summary>
        internal static NameValueCollection AppSettings;
        /// <summary>
        /// Stays null unless the culture setting is exactly "en-US"; it is passed as is to the
        /// device tree and password dialogs.
        /// </summary>
        private CultureInfo _cultureInfo;

        public FormCidMenu(IScanner scannerConst)
        {          
            // Stored before InitializeComponent, so the scanner is already set when the Load
            // handler wired there calls the status methods.
            scanner = scannerConst;
            InitializeComponent();
        }

        private void FormCidMenu_Load(object sender, EventArgs e)
        {
            // Must run first, because every later step reads AppSettings; when the config file is
            // missing it leaves AppSettings null and the early return skips the rest of start-up.
            ReadConfigFromXml();
            if (AppSettings == null)
                return;

            // Localization happens before full screen and the first status reads, so the buttons
            // show their final text when the form appears.
            NastavDialogPodleKultury();

            FullScreen.StartFullScreen(this);

            // Both status methods are called once directly so the panel is filled at once, without
            // waiting for the first timer tick.
            CheckBaterryState();

            SignalStrength();

            // The timers are started only after the first reads, so the tick handlers never run on
            // a form whose settings have not been loaded.
            timerSignal.Enabled = true;
            timerBattery.Enabled = true;
        }

        /// <summary>
        /// Picks the culture from the "culture" setting and, only for a recognised culture,
        /// replaces the button texts with strings looked up by each button's control name.
        /// </summary>
        private void NastavDialogPodleKultury()
        {
            Boolean nakonfigurovano = false;
            string kultura = AppSettings["culture"].ToString();
            switch (kultura)
            {
                // "en-US" is the only value that yields a culture object; for any other value the
                // texts set by the designer resources stay.
                case "en-US":
                    _cultureInfo = new System.Globalization.CultureInfo("en-US");
                    break;
                default:                  
                    _cultureInfo = null;
                    nakonfigurovano = true;
                    break;
            }

            if (_cultureInfo != null)
            {
                btnStart.Text = ResourceManagerCf.GetLocalizedString(btnStart.Name, _cultureInfo);
                btnKonec.Text = ResourceManagerCf.GetLocalizedString(btnKonec.Name, _cultureInfo);
            }
        }

        /// <summary>
        /// Builds the settings collection from every element child of every appSettings element in
        /// the config file, using each child's key and value attributes.
        /// </summary>
        private static void ReadConfigFromXml()
        {
            try
            {
                // CodeBase is a file URI, so it is passed through Uri to get a local path before
                // the directory part is taken; GetCurrentDirectory uses the same computation.
                string fullName = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);

                string configPath = Path.Combine(fullName, "CidMenu.exe.config");

                bool configExists = File.Exists(configPath);
                if (!configExists)
                {
                    // Reports the missing file and asks the application to exit; Load then sees
                    // the null settings and returns without starting the timers.
                    MessageBox.Show("Config file does not exist");
                    AppSettings = null;
                    Application.Exit();
                    return;
                }

                var xmlDoc = new XmlDocument();
                xmlDoc.Load(configPath);
                // GetElementsByTagName matches appSettings elements at any depth, so settings from
                // several such sections all end up in one collection.
                XmlNodeList xmlNodes = xmlDoc.GetElementsByTagName("appSettings");

                AppSettings = new NameValueCollection();
                foreach (XmlNode xmlNode in xmlNodes)
                {
                    foreach (XmlNode childNode in xmlNode.ChildNodes)
                    {
                        // Skips comments, whitespace and other non-element nodes, which have no
                        // key or value attributes.
                        if (childNode.NodeType != XmlNodeType.Element)
                            continue;
                        // An element without a key or value attribute throws here, and the catch
                        // below passes the exception on to the caller; a repeated key does not
                        // replace the earlier value, because NameValueCollection.Add joins both
                        // values under one key.
                        AppSettings.Add(childNode.Attributes["key"].Value, childNode.Attributes["value"].Value);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Stops both timers so no tick calls the scanner after the form has closed, then leaves
        /// full screen.
        /// </summary>
        private void FormCidMenu_Closed(object sender, EventArgs e)
        {          
            this.timerSignal.Enabled = false;
            this.timerBattery.Enabled = false;
            FullScreen.StopFullScreen(this);
        }

        /// <summary>
        /// Disables both buttons while a modal device tree dialog is open, and enables them again
        /// once it closes.
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            btnStart.Enabled = false;
            btnKonec.Enabled = false;

            //use smartdevicetree dll
            if (AppSettings["BigScanner"] == "1")
            {
                // Chosen only when BigScanner is exactly "1"; any other value or a missing key
                // opens the standard tree. Both get the culture, which may be null.
                var form = new SmartDeviceTree.FormDeviceTree_Big(_cultureInfo);

                form.ShowDialog();
                form.Dispose();
            }
            else
            {
                var form = new SmartDeviceTree.FormDeviceTree(_cultureInfo);

                form.ShowDialog();
                form.Dispose();
            }
            
            btnStart.Enabled = true;
            btnKonec.Enabled = true;
        }

        /// <summary>
        /// Only a password dialog result of OK closes the menu; cancelling leaves the form and its
        /// timers running.
        /// </summary>
        private void btnKonec_Click(object sender, EventArgs e)
        {
            var formPassword = new FormPassword();

            // Hands over the same culture, possibly null, so the password dialog can match the
            // menu's language.
            formPassword.CultureInfo = _cultureInfo;

            // The dialog result is kept in a local before Dispose, and the decision to close is
            // made afterwards.
            var dr = formPassword.ShowDialog();
            formPassword.Dispose();

            if (dr == DialogResult.OK)
                this.Close();
        }

        #region Network & baterry

        /// <summary>
        /// Reads the signal strength for the stored network name from the scanner and shows it
        /// either as an icon or as a "Sig:" percentage label, hiding the other control.
        /// </summary>
        private void SignalStrength()
        {
            try
            {
                OpenNETCF.Net.StrengthType strength = scanner.GetSignalStrength(NetworkName);
                // Read on every tick, so a change to AppSettings at run time switches between
                // image and text at the next refresh.
                Boolean zobrazPictures = AppSettings["ZobrazImage"] == "1";
                if (zobrazPictures)
                {
                    lblSignal.Visible = false;
                    pictureSignalStrength.Visible = true;

                    // Weak and VeryWeak share the same icon; NoAdapter and any unlisted value show
                    // the no-adapter icon.
                    switch (strength)
                    {
                        case OpenNETCF.Net.StrengthType.VeryStrong:
                            pictureSignalStrength.Image = CidMenu.Properties.Resources.plny;
                            break;
                        case OpenNETCF.Net.StrengthType.Strong:
                            pictureSignalStrength.Image = Properties.Resources.triC;
                            break;
                        case OpenNETCF.Net.StrengthType.Average:
                            pictureSignalStrength.Image = Properties.Resources.polovina;
                            break;
                        case OpenNETCF.Net.StrengthType.Weak:
                            pictureSignalStrength.Image = Properties.Resources.jednaT;
                            break;
                        case OpenNETCF.Net.StrengthType.VeryWeak:
                            pictureSignalStrength.Image = Properties.Resources.jednaT;
                            break;
                        case OpenNETCF.Net.StrengthType.NoSignal:
                            pictureSignalStrength.Image = Properties.Resources.prazdny;
                            break;
                        case OpenNETCF.Net.StrengthType.NoAdapter:
                            pictureSignalStrength.Image = Properties.Resources.noAdapter;
                            break;
                        default:
                            pictureSignalStrength.Image = Properties.Resources.noAdapter;
                            break;
                    }
                }
                else
                {
                    pictureSignalStrength.Visible = false;
                    lblSignal.Visible = true;
                    // The text mode maps levels to fixed figures, e.g. Average shows "Sig:50%",
                    // and NoSignal, NoAdapter and unknown values all show "Sig:0%".
                    switch (strength)
                    {
                        case OpenNETCF.Net.StrengthType.VeryStrong:
                            lblSignal.Text = "Sig:100%";
                            break;
                        case OpenNETCF.Net.StrengthType.Strong:
                            lblSignal.Text = "Sig:80%";
                            break;
                        case OpenNETCF.Net.StrengthType.Average:
                            lblSignal.Text = "Sig:50%";
                            break;
                        case OpenNETCF.Net.StrengthType.Weak:
                            lblSignal.Text = "Sig:25%";
                            break;
                        case OpenNETCF.Net.StrengthType.VeryWeak:
                            lblSignal.Text = "Sig:5%";
                            break;
                        case OpenNETCF.Net.StrengthType.NoSignal:
                            lblSignal.Text = "Sig:0%";
                            break;
                        case OpenNETCF.Net.StrengthType.NoAdapter:
                            lblSignal.Text = "Sig:0%";
                            break;
                        default:
                            lblSignal.Text = "Sig:0%";
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // The timer is paused while the message box is open, because a modal dialog still
                // pumps messages and further ticks could otherwise stack more error boxes.
                timerSignal.Enabled = false;
                MessageBox.Show(ex.Message);
                timerSignal.Enabled = true;
                // Shown after the box is dismissed, even when text mode is active and the picture
                // box is hidden.
                pictureSignalStrength.Image = Properties.Resources.noAdapter;
            }
        }

        /// <summary>
        /// Reads the battery info from the scanner and shows one or two batteries, as images or as
        /// a "Bat:" label, depending on Battery_Count and the ZobrazImage setting.
        /// </summary>
        private void CheckBaterryState()
        {
            try
            {
                BatteryInfo batteryInfo = scanner.GetBatteryInfo();
                // A null result sets the no-battery image on the first picture box only, whatever
                // the display mode.
                if (batteryInfo != null)
                {
                    Boolean zobrazPictures = AppSettings["ZobrazImage"] == "1";

                    if (zobrazPictures)
                    {
                        lblBattery.Visible = false;
                        pictureBattery.Visible = true;
                        pictureBattery2.Visible = true;

                        // 1 battery
                        if (batteryInfo.Battery_Count == 1)
                        {
                            // 1 battery
                            if (batteryInfo.Battery1_Status != -1)
                            {
                                // Status codes 5 down to 0 map to the high, mid, low, warning,
                                // critical and no-battery images; -1 and any other code leave the
                                // previous image unchanged. A Battery_Count other than 1 or 2 also
                                // changes nothing.
                                if (batteryInfo.Battery1_Status == 5)
                                {
                                    this.pictureBattery.Image = Properties.Resources.BatHigh;
                                }
                                if (batteryInfo.Battery1_Status == 4)
                                {
                                    this.pictureBattery.Image = Properties.Resources.BatMid;
                                }
                                if (batteryInfo.Battery1_Status == 3)
                                {
                                    this.pictureBattery.Image = Properties.Resources.BatLow;
                                }
                                if (batteryInfo.Battery1_Status == 2)
                                {
                                    this.pictureBattery.Image = Properties.Resources.BatWar;
                                }
                                if (batteryInfo.Battery1_Status == 1)
                                {
                                    this.pictureBattery.Image = Properties.Resources.BatCri;
                                }
                                if (batteryInfo.Battery1_Status == 0)
                                {
                                    this.pictureBattery.Image = Properties.Resources.BatNot;
                                }
                            }
                        }

                        // 2 batterry
                        if (batteryInfo.Battery_Count == 2)
                        {
                            // 1 battery
                            if (batteryInfo.Battery1_Status != -1)
                            {
                                // With two batteries the first status drives pictureBattery
                                // exactly as in the single-battery case, and the second status
                                // below drives pictureBattery2.
                                if (batteryInfo.Battery1_Status == 5)
                                {
                                    this.pictureBattery.Image = Properties.Resources.BatHigh;
                                }
                                if (batteryInfo.Battery1_Status == 4)
                                {
                                    this.pictureBattery.Image = Properties.Resources.BatMid;
                                }
                                if (batteryInfo.Battery1_Status == 3)
                                {
                                    this.pictureBattery.Image = Properties.Resources.BatLow;
                                }
                                if (batteryInfo.Battery1_Status == 2)
                                {
                                    this.pictureBattery.Image = Properties.Resources.BatWar;
                                }
                                if (batteryInfo.Battery1_Status == 1)
                                {
                                    this.pictureBattery.Image = Properties.Resources.BatCri;
                                }
                                if (batteryInfo.Battery1_Status == 0)
                                {
                                    this.pictureBattery.Image = Properties.Resources.BatNot;
                                }
                            }
                            // 2 battery
                            if (batteryInfo.Battery2_Status != -1)
                            {

                                if (batteryInfo.Battery2_Status == 5)
                                {
                                    this.pictureBattery2.Image = Properties.Resources.BatHigh;
                                }
                                if (batteryInfo.Battery2_Status == 4)
                                {
                                    this.pictureBattery2.Image = Properties.Resources.BatMid;
                                }
                                if (batteryInfo.Battery2_Status == 3)
                                {
                                    this.pictureBattery2.Image = Properties.Resources.BatLow;
                                }
                                if (batteryInfo.Battery2_Status == 2)
                                {
                                    this.pictureBattery2.Image = Properties.Resources.BatWar;
                                }
                                if (batteryInfo.Battery2_Status == 1)
                                {
                                    this.pictureBattery2.Image = Properties.Resources.BatCri;
                                }
                                if (batteryInfo.Battery2_Status == 0)
                                {
                                    this.pictureBattery2.Image = Properties.Resources.BatNot;
                                }
                            }
                        }
                    }
                    else
                    {
                        lblBattery.Visible = true;
                        pictureBattery.Visible = false;
                        pictureBattery2.Visible = false;
                        // 1 battery
                        if (batteryInfo.Battery_Count == 1)
                        {
                            // 1 battery
                            if (batteryInfo.Battery1_Status != -1)
                            {
                                // Text mode maps codes 5, 4, 3, 2, 1 and 0 to 100, 70, 35, 15, 5
                                // and 0 percent, e.g. status 3 gives "Bat:35%".
                                if (batteryInfo.Battery1_Status == 5)
                                {
                                    this.lblBattery.Text = "Bat:100%";
                                }
                                if (batteryInfo.Battery1_Status == 4)
                                {
                                    this.lblBattery.Text = "Bat:70%";
                                }
                                if (batteryInfo.Battery1_Status == 3)
                                {
                                    this.lblBattery.Text = "Bat:35%";
                                }
                                if (batteryInfo.Battery1_Status == 2)
                                {
                                    this.lblBattery.Text = "Bat:15%";
                                }
                                if (batteryInfo.Battery1_Status == 1)
                                {
                                    this.lblBattery.Text = "Bat:5%";
                                }
                                if (batteryInfo.Battery1_Status == 0)
                                {
                                    this.lblBattery.Text = "Bat:0%";
                                }
                            }
                        }

                        // 2 battery
                        if (batteryInfo.Battery_Count == 2)
                        {
                            // 1 battery
                            if (batteryInfo.Battery1_Status != -1)
                            {
                                // For two batteries the first battery's text is written first, so
                                // the second battery's value can be appended to it below.
                                if (batteryInfo.Battery1_Status == 5)
                                {
                                    this.lblBattery.Text = "Bat:100%";
                                }
                                if (batteryInfo.Battery1_Status == 4)
                                {
                                    this.lblBattery.Text = "Bat:70%";
                                }
                                if (batteryInfo.Battery1_Status == 3)
                                {
                                    this.lblBattery.Text = "Bat:35%";
                                }
                                if (batteryInfo.Battery1_Status == 2)
                                {
                                    this.lblBattery.Text = "Bat:15%";
                                }
                                if (batteryInfo.Battery1_Status == 1)
                                {
                                    this.lblBattery.Text = "Bat:5%";
                                }
                                if (batteryInfo.Battery1_Status == 0)
                                {
                                    this.lblBattery.Text = "Bat:0%";
                                }
                            }
                            // 2 battery
                            if (batteryInfo.Battery2_Status != -1)
                            {

                                // Appends the second battery after a bar, e.g. statuses 4 and 2
                                // give "Bat:70%|15%"; if the first status is -1 or unknown, the
                                // append goes onto whatever text the label already held.
                                if (batteryInfo.Battery2_Status == 5)
                                {
                                    this.lblBattery.Text += "|100%";
                                }
                                if (batteryInfo.Battery2_Status == 4)
                                {
                                    this.lblBattery.Text += "|70%";
                                }
                                if (batteryInfo.Battery2_Status == 3)
                                {
                                    this.lblBattery.Text += "|35%";
                                }
                                if (batteryInfo.Battery2_Status == 2)
                                {
                                    this.lblBattery.Text += "|15%";
                                }
                                if (batteryInfo.Battery2_Status == 1)
                                {
                                    this.lblBattery.Text += "|5%";
                                }
                                if (batteryInfo.Battery2_Status == 0)
                                {
                                    this.lblBattery.Text += "|0%";
                                }
                            }
                        }
                    }
                }
                else
                {
                    this.pictureBattery.Image = Properties.Resources.BatNot;
                }
            }
            catch (Exception ex)
            {
                // Shows the message and stack trace, and those of any inner exception, in separate
                // boxes; the battery timer keeps running during them.
                MessageBox.Show(ex.Message);
                MessageBox.Show(ex.StackTrace);
                if (ex.InnerException != null)
                {
                    MessageBox.Show(ex.InnerException.Message);
                    MessageBox.Show(ex.InnerException.StackTrace);
                }
            }

        }

        private void timerSignal_Tick(object sender, EventArgs e)
        {
            // Runs on the UI thread because it is a Windows Forms timer, so the handler may update
            // controls directly.
            SignalStrength();
        }

        private void timerBattery_Tick(object sender, EventArgs e)
        {
            CheckBaterryState();
            // The first tick uses the designer's 3000 ms interval; after that the interval becomes
            // 500000 ms, about 8.3 minutes, and the check keeps later ticks from setting it again.
            if (timerBattery.Interval != 500000) timerBattery.Interval = 500000;
        }

        #endregion Network & baterry

        /// <summary>
        /// Returns the directory of the executing assembly, derived from CodeBase the same way
        /// ReadConfigFromXml finds the config file.
        /// </summary>
        public static string GetCurrentDirectory()
        {
            return System.IO.Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);
        }
    }

    /// <summary>
    /// Carries a bitmap loaded from a file together with the stream it was read from; the stream
    /// stays open because a bitmap built from a stream needs that stream for as long as it is used.
    /// </summary>
    internal class ImageChangedArgs : EventArgs, IDisposable
    {
        System.Drawing.Bitmap image;
        System.IO.Stream stream;

        public ImageChangedArgs(string imageFilePath)
        {
            try
            {
                // Opened for reading only; a missing or unreadable file drops into the catch,
                // leaving both Image and Stream null.
                this.stream = new System.IO.FileStream(imageFilePath,
                    System.IO.FileMode.Open,
                    System.IO.FileAccess.Read);
                this.image = new System.Drawing.Bitmap(this.stream);
            }
            catch
            {
                // On a failed decode the stream opened just before is closed, so a caller finding
                // Image null holds no open file.
                this.image = null;
                if (this.stream != null)
                {
                    this.stream.Close();
                    this.stream = null;
                }
            }
        }
        public System.Drawing.Bitmap Image
        {
            get { return this.image; }
        }
        public System.IO.Stream Stream
        {
            get { return this.stream; }
        }
        /// <summary>
        /// Disposes the bitmap before closing the stream it depends on; the fields are set to null,
        /// so a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (this.image != null)
                this.image.Dispose();
            this.image = null;
            if (this.stream != null)
                this.stream.Close();
            this.stream = null;
        }
    }
}
