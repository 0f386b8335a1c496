/*
 * Lets the user pick a document by scanning a code, pressing Enter in the code box, or choosing
 * from a list, and then opens FrmPaleta for it. On Load the form wires the scanner, points both
 * web service wrappers at szIPAdresa and szSluzba, and checks the running assembly's version,
 * closing with Cancel if the check rejects it. Each path calls BHT_Komplet_EAN, and when the
 * returned error code equals RET_OK, the resulting DataSet and the returned nIDVyrobnaLinka go to
 * FrmPaleta along with the user, service and device settings copied from this form's properties.
 * The scan handler is detached while FrmPaleta runs, and this form closes with OK once that dialog
 * ends with OK or Cancel.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using CallWebServicesProject;
using SolveLio.Library;
using DevTerminal.Library;
using ELLEMEX.WindowsCE.Interop;
using Scanner.InterfaceDevice;

namespace SolveLio
{
    public class FrmHrDokladKompletace : Form
    {
        #region Init Form
        /// <summary>
        /// Creates the web service wrappers and the scanner before the designer code; the wrappers
        /// get their address and service name only in FrmHrDokladKompletace_Load. A failure here is
        /// reported and the result is marked Cancel.
        /// </summary>
        public FrmHrDokladKompletace()
        {
            try
            {
                IdTask = 0;
                CarKod = "";

                _terminalWs = new TerminalWebService();
                _eanKusWs = new EANKusWebService();

                _cisChyba = new CisChyba();

                _scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
                InitializeComponent();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
                DialogResult = DialogResult.Cancel;
            }
        }
        #endregion

        #region Controls
        private System.Windows.Forms.Button btnSeznamHD;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtDoklad;
        private System.Windows.Forms.Button butStorno;
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Internal variables
        /// <summary>
        /// Turns a numeric error code from the web service into the text shown to the user.
        /// </summary>
        private CisChyba _cisChyba;
        /// <summary>
        /// Created in FrmHrDokladKompletace_Load around the already initialised _terminalWs.
        /// </summary>
        private ValidVersion m_ValidVersion;
        private TerminalWebService _terminalWs;
        private EANKusWebService _eanKusWs;
        /// <summary>
        /// The same instance is handed to FrmPaleta in CallKompletacePaleta, so both forms drive
        /// one scanner.
        /// </summary>
        private IScanner _scanner;
        /// <summary>
        /// DataSet from the last selection call made with tenth argument 1; it is passed to
        /// FrmPaleta as DsBaleni.
        /// </summary>
        private System.Data.DataSet _dsBaleni;
        private string carKod;
        private string m_szHeslo;
        private string m_szUser;
        private int m_nIDUser;
        private int m_nIDBht;
        /// <summary>
        /// Task id sent to every BHT_Komplet_EAN call. It starts at 0 and is replaced by the id
        /// picked in FrmSeznamHD.
        /// </summary>
        private int nIDTask;
        private int m_nTyp;
        private string m_szSluzba;
        private string m_szIPAdresa;
        private CultureInfo cultureInfo;
        #endregion

        #region External variables
        public string CarKod
        {
            get { return carKod; }
            set { carKod = value; }
        }
        public string szHeslo
        {
            get { return m_szHeslo; }
            set { m_szHeslo = value; }
        }
        public string szUser
        {
            get { return m_szUser; }
            set { m_szUser = value; }
        }
        public int nIDUser
        {
            get { return m_nIDUser; }
            set { m_nIDUser = value; }
        }
        public int nIDBht
        {
            get { return m_nIDBht; }
            set { m_nIDBht = value; }
        }
        public int IdTask
        {
            get { return nIDTask; }
            set { nIDTask = value; }
        }
        public int nTyp
        {
            get { return m_nTyp; }
            set { m_nTyp = value; }
        }
        public string szSluzba
        {
            get { return m_szSluzba; }
            set { m_szSluzba = value; }
        }
        public string szIPAdresa
        {
            get { return m_szIPAdresa; }
            set { m_szIPAdresa = value; }
        }
        public CultureInfo CultureInfo
        {
            get { return cultureInfo; }
            set { cultureInfo = value; }
        }
        #endregion

        #region Method
        /// <summary>
        /// Switches to full screen through the interop helper, then takes 20 pixels off the height;
        /// a 240 x 320 form, for example, becomes 240 x 300.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            FullScreen.StartFullScreen(this);
            Size newsize = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = newsize;
        }

        #region Rucni skenovani
        /// <summary>
        /// Attaching and detaching use separate delegate instances. Removal still works because
        /// delegates to the same method on the same target compare equal.
        /// </summary>
        private void RegisterEventScanner()
        {
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void UnRegisterEventScanner()
        {
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Turns the bar off while SendKod runs, then back on in finally only if DialogResult is
        /// still None. Once a finished FrmPaleta has set OK, the form is closing and the bar stays
        /// off.
        /// </summary>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            try
            {
                

                _scanner.DisableBar();
           
                //Otevreni dalsiho formulare
                SendKod(e.ScannerCode);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Zachycena chyba: " + ex.Message, "!!! tmrRead_Tick !!!");
            }
            finally
            {
                if (DialogResult == DialogResult.None)
                    _scanner.EnableBar();
            }
        }
        #endregion

        #region Call web Services
        /// <summary>
        /// Zadani kodu v textboxu
        /// </summary>
        /// <param name="kod"></param>
        private void SendKod(string kod)
        {
            // Shows the scanned code, stores it in CarKod and sends it to the service with tenth
            // argument 1, the same value the Enter path and the second list call use.
            try
            {
                txtDoklad.Text = kod;
                CarKod = kod;


                // Starts at 999, so unless the call writes RET_OK back into it, the result counts
                // as an error.
                int nError = 999;
                string szError = "";
                string szObal = "";
                string szKusovnik = "";
                int lIDKusovnik = 0;
                string szLogo = "";
                string szDodavatelVSCH = "";
                double fObsah = 0.0;
                double fPOC = 0.0;
                int nIDZboziNakup = 0;
                int nIDVyrobnaLinka = 0;
                int nIDObjem = 0;
                int lIDSarze = 0;
                string szSarzeCislo = "";
                string szIdLS = "";
                
                //function web sluzby
                _dsBaleni = _eanKusWs.WebServicesEAN.BHT_Komplet_EAN(nIDUser, nIDBht, IdTask, CarKod, string.Empty,
                                                                    string.Empty, 0, 0, string.Empty, 1, 1, 0, 0,
                                                                    string.Empty, 0, 0, ref szIdLS, ref szObal,
                                                                    ref szKusovnik, ref szLogo, ref lIDKusovnik, ref szDodavatelVSCH, ref szError,
                                                                    ref fObsah, ref fPOC, ref nIDVyrobnaLinka, ref nIDZboziNakup,
                                                                    ref nIDObjem, ref lIDSarze, ref szSarzeCislo, ref nError);

                // On an error the text from CisChyba is shown and the box is cleared, while CarKod
                // still holds the rejected code.
                if ( nError != (int)Errors.RET_OK)
                {
                    MessageBox.Show(_cisChyba.GetErrText(nError));
                    txtDoklad.Text = string.Empty;                    
                    txtDoklad.Focus();
                    return;
                }
                txtDoklad.Text = CarKod;                
                txtDoklad.Focus();
                // The value returned in nIDVyrobnaLinka is passed on as the child's IdTask, not
                // this form's IdTask.
                CallKompletacePaleta(nIDVyrobnaLinka);
            }
            catch (Exception e)
            {
                // Any exception shows its own message and then a fixed no-signal message, whatever
                // the cause.
                MessageBox.Show(e.Message);
                DialogResult res = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ",
                                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Detaches this form's scan handler before passing the shared scanner to FrmPaleta, so
        /// scans during that dialog reach only the child; the session settings and the last DataSet
        /// are copied in too. On OK or Cancel the handler is attached again and this form closes
        /// with OK. For any other result the handler stays detached and this form remains open. If
        /// anything throws, the handler is attached again before the error is shown.
        /// </summary>
        private void CallKompletacePaleta(int nIdTaskOut)
        {
            FrmPaleta frmPaleta;
            DialogResult dlgResult;
            try
            {
                //odregistrace na scanner
                UnRegisterEventScanner();

                frmPaleta = new FrmPaleta(_scanner, _eanKusWs);
                frmPaleta.User = szUser;
                frmPaleta.Sluzba = szSluzba;
                frmPaleta.Heslo = szHeslo;
                frmPaleta.IpAdresa = szIPAdresa;
                frmPaleta.IdUser = nIDUser;
                frmPaleta.Typ = nTyp;
                frmPaleta.IdBht = nIDBht;
                frmPaleta.IdTask = nIdTaskOut;
                frmPaleta.HrDoklad = txtDoklad.Text;
                frmPaleta.DsBaleni = _dsBaleni;
                dlgResult = frmPaleta.ShowDialog();
                frmPaleta.Dispose();
                if (dlgResult == System.Windows.Forms.DialogResult.OK || dlgResult == System.Windows.Forms.DialogResult.Cancel)
                {
                    RegisterEventScanner();
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                }
            }
            catch (Exception e)
            {
                RegisterEventScanner();
                MessageBox.Show(e.Message);
                dlgResult = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ",
                                            MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }

        #endregion






        #endregion

        #region Controll Event Method
        /// <summary>
        /// The bar is enabled only at the end, after the web services are configured, so scans
        /// cannot arrive earlier. The version check needs _terminalWs initialised first. Only
        /// RET_SHOULD_UPDATE and RET_VERSION_OK let the form continue; any other code closes it
        /// with Cancel.
        /// </summary>
        private void FrmHrDokladKompletace_Load(object sender, EventArgs e)
        {
            try
            {
                //Scanner
                _scanner.RegisteredEventScanner();
                RegisterEventScanner();

                //velikost formulare
                NastavVelikostFormulare();

                //Nastaveni web sluzby
                _terminalWs.IPAdress = szIPAdresa;
                _terminalWs.ServiceName = szSluzba;
                _terminalWs.InitializeWebService();

                _eanKusWs.IPAdress = szIPAdresa;
                _eanKusWs.ServiceName = szSluzba;
                _eanKusWs.InitializeWebService();

                m_ValidVersion = new ValidVersion(_terminalWs);

                Assembly a;
                a = Assembly.GetExecutingAssembly();
                                
                int nKontrola = m_ValidVersion.CheckVersion(a);
                if (!(nKontrola == (int)ValidVersion.Errors.RET_SHOULD_UPDATE || nKontrola == (int)ValidVersion.Errors.RET_VERSION_OK))
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                    return;
                }

                txtDoklad.Focus();
                //Povoleni ovladani SCANNER
                _scanner.EnableBar();
            }
            catch (Exception ex)
            {
                // Any exception during setup is reported, and the form closes without the scanner
                // bar being enabled.
                MessageBox.Show(ex.Message);
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                DialogResult res = MessageBox.Show("Nelze otevřít dialog, protože není signál!!", "CHYBA SPOJENÍ",
                                                          buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                this.Close();
            }

        }

        /// <summary>
        /// Unregisters the device events, turns the bar off and detaches the scan handler.
        /// Detaching again after CallKompletacePaleta already removed it has no effect, since
        /// removing an absent delegate is a no-op.
        /// </summary>
        private void FrmHrDokladKompletace_Closed(object sender, EventArgs e)
        {
            _scanner.UnRegisteredEventScanner();
            //Zastaveni tmrRead_Tick
            _scanner.DisableBar();

            //Odregistrace udalosti scanneru
            UnRegisterEventScanner();
        }

        /// <summary>
        /// Handles Enter in the code box and repeats the lookup of SendKod using the box text,
        /// without first copying it back into the box. Any other key, or Enter on an empty box,
        /// does nothing. A change to the service call or its error handling has to be made here and
        /// in SendKod alike.
        /// </summary>
        private void txtDoklad_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (!(e.KeyChar == (char)13) || string.IsNullOrEmpty(((TextBox)sender).Text))
                    return;

                CarKod = ((TextBox)sender).Text;

                int nError = 999;
                string szError = "";
                string szObal = "";
                string szKusovnik = "";
                int lIDKusovnik = 0;
                string szLogo = "";
                string szDodavatelVSCH = "";
                double fObsah = 0.0;
                double fPOC = 0.0;
                int nIDZboziNakup = 0;
                int nIDVyrobnaLinka = 0;
                int nIDObjem = 0;
                int lIDSarze = 0;
                string szSarzeCislo = "";
                string szIdLS = "";

                _dsBaleni = _eanKusWs.WebServicesEAN.BHT_Komplet_EAN(nIDUser, nIDBht, IdTask, CarKod, string.Empty,
                                                                    string.Empty, 0, 0, string.Empty, 1, 1, 0, 0,
                                                                    string.Empty, 0, 0, ref szIdLS, ref szObal,
                                                                    ref szKusovnik, ref szLogo, ref lIDKusovnik, ref szDodavatelVSCH, ref szError,
                                                                    ref fObsah, ref fPOC, ref nIDVyrobnaLinka, ref nIDZboziNakup,
                                                                    ref nIDObjem, ref lIDSarze, ref szSarzeCislo, ref nError);

                if (nError != (int)Errors.RET_OK)
                {
                    MessageBox.Show(_cisChyba.GetErrText(nError));
                    txtDoklad.Text = string.Empty;
                    txtDoklad.Focus();
                    return;
                }

                txtDoklad.Text = CarKod;                
                txtDoklad.Focus();
                CallKompletacePaleta(nIDVyrobnaLinka);

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }

       /// <summary>
       /// Makes two service calls. The first uses tenth argument 2 with the current IdTask and
       /// CarKod, and its DataSet, kept locally, is listed in FrmSeznamHD. The second runs only if
       /// that dialog returns OK; it uses the chosen IdTask and CisloFromHD with tenth argument 1
       /// and fills _dsBaleni before FrmPaleta opens.
       /// </summary>
       private void btnSeznamHD_Click(object sender, EventArgs e)
       {
           DataSet dsBaleni;
            int nIDHDOut;
            int nError;
            
            string szObal;
            string szObalBarCode;
            string szKusovnik;
            string szLogo;
            int lIDKusovnik;
            string szDodavatelVSCH;
            double fObsah;
            double fPOC;
            int nIDZboziNakup;
            string szIdLS;
            int nIDVyrobnaLinka;
            int nIDObjem;
            int lIDSarze;
            string szSarzeCislo;
            
           try
           {
               // Ref arguments must be definitely assigned before the call, so every output
               // variable starts from a known value.
               dsBaleni = null;
               nIDHDOut = 0;
               nError = 0;

               szObal = "";
               szObalBarCode = "";
               szKusovnik = "";
               szLogo = "";
               lIDKusovnik = 0;
               szDodavatelVSCH = "";
               fObsah = 0;
               fPOC = 0;
               nIDZboziNakup = 0;
               szIdLS = "";
               nIDVyrobnaLinka = 0;
               nIDObjem = 0;
               lIDSarze = 0;
               szSarzeCislo = "";

               dsBaleni = _eanKusWs.WebServicesEAN.BHT_Komplet_EAN(nIDUser, nIDBht, IdTask, CarKod, string.Empty, string.Empty, 0, 0, string.Empty, 2, 1, 0, 0, string.Empty, 0, 0, ref szIdLS, ref szObal, ref szKusovnik, ref szLogo, ref lIDKusovnik, ref szDodavatelVSCH, ref szObalBarCode, ref fObsah, ref fPOC, ref nIDVyrobnaLinka, ref nIDZboziNakup, ref nIDObjem, ref lIDSarze, ref szSarzeCislo, ref nError);
               
               if (nError != (int)Errors.RET_OK)
               {
                   MessageBox.Show(_cisChyba.GetErrText(nError));
                   txtDoklad.Text = string.Empty;
                   txtDoklad.Focus();
                   return;
               }

               FrmSeznamHD frmSeznamHD = new FrmSeznamHD();
               frmSeznamHD.SeznamHD = dsBaleni;
               DialogResult vysledek = frmSeznamHD.ShowDialog();
               frmSeznamHD.Dispose();
               if (vysledek == DialogResult.OK)
               {
                   // IdTask is replaced before the second call and stays replaced even if that
                   // call fails.
                   IdTask = frmSeznamHD.HromadnyDokladID;

                   // Resets the ref arguments for the second call. Here nError restarts at 999,
                   // while the first call started it at 0.
                   nError = 999;
                   szObal = "";
                   szObalBarCode = "";
                   szKusovnik = "";
                   szLogo = "";
                   lIDKusovnik = 0;
                   szDodavatelVSCH = "";
                   fObsah = 0;
                   fPOC = 0;
                   nIDZboziNakup = 0;
                   szIdLS = "";
                   nIDVyrobnaLinka = 0;
                   nIDObjem = 0;
                   lIDSarze = 0;
                   szSarzeCislo = "";

                   _dsBaleni = _eanKusWs.WebServicesEAN.BHT_Komplet_EAN(nIDUser, nIDBht, IdTask, frmSeznamHD.CisloFromHD, string.Empty, string.Empty, 0, 0, string.Empty, 1, 1, 0, 0, string.Empty, 0, 0, ref szIdLS, ref szObal, ref szKusovnik, ref szLogo, ref lIDKusovnik, ref szDodavatelVSCH, ref szObalBarCode, ref fObsah, ref fPOC, ref nIDVyrobnaLinka, ref nIDZboziNakup, ref nIDObjem, ref lIDSarze, ref szSarzeCislo, ref nError);

                   if (nError != (int)Errors.RET_OK)
                   {
                       MessageBox.Show(_cisChyba.GetErrText(nError));
                       txtDoklad.Text = string.Empty;
                       txtDoklad.Focus();
                       return;
                   }
                   txtDoklad.Text = frmSeznamHD.CisloFromHD;
                   txtDoklad.Focus();
                   CallKompletacePaleta(nIDVyrobnaLinka);
               }
               else
                   txtDoklad.Focus();
           }
           catch (Exception ex)
           {
               MessageBox.Show(ex.Message);
               MessageBoxButtons buttons = MessageBoxButtons.OK;
               DialogResult res = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ",
                                                          buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);                              
           }
       }

       /// <summary>
       /// The Konec button closes with OK, the same result as after a finished FrmPaleta session.
       /// </summary>
       private void butStorno_Click(object sender, EventArgs e)
       {
           DialogResult = DialogResult.OK;
       }


        #endregion

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. txtDoklad is read-only and shows the codes set by SendKod or
        /// btnSeznamHD_Click, and the Load and Closed handlers wired here set up and tear down the
        /// scanner.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnSeznamHD = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtDoklad = new System.Windows.Forms.TextBox();
            this.butStorno = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnSeznamHD
            // 
            this.btnSeznamHD.Location = new System.Drawing.Point(5, 215);
            this.btnSeznamHD.Name = "btnSeznamHD";
            this.btnSeznamHD.Size = new System.Drawing.Size(111, 28);
            this.btnSeznamHD.TabIndex = 8;
            this.btnSeznamHD.Text = "Seznam dokladů";
            this.btnSeznamHD.Click += new System.EventHandler(this.btnSeznamHD_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(6, 54);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(99, 16);
            this.label1.Text = "Číslo dokladu";
            // 
            // txtDoklad
            // 
            this.txtDoklad.AcceptsTab = true;
            this.txtDoklad.Location = new System.Drawing.Point(6, 73);
            this.txtDoklad.Name = "txtDoklad";
            this.txtDoklad.ReadOnly = true;
            this.txtDoklad.Size = new System.Drawing.Size(228, 23);
            this.txtDoklad.TabIndex = 6;
            this.txtDoklad.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtDoklad_KeyPress);
            // 
            // butStorno
            // 
            this.butStorno.Location = new System.Drawing.Point(150, 215);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(84, 28);
            this.butStorno.TabIndex = 7;
            this.butStorno.Text = "Konec";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            // 
            // FrmHrDokladKompletace
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(238, 296);
            this.ControlBox = false;
            this.Controls.Add(this.btnSeznamHD);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtDoklad);
            this.Controls.Add(this.butStorno);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmHrDokladKompletace";
            this.Text = "Hromadný doklad";
            this.Load += new System.EventHandler(this.FrmHrDokladKompletace_Load);
            this.Closed += new System.EventHandler(this.FrmHrDokladKompletace_Closed);
            this.ResumeLayout(false);
        }
        #endregion

   }
}
