/*
 * Runs a two-phase return ("Vratka") dialog on a scanning terminal, sending each barcode through
 * SendKod to BHTCrosDokVratka on the CrosDok web service, whether the code was scanned or typed
 * and confirmed with Enter. While m_bKamionOK is false, the next code is treated as the vehicle
 * and only butStorno is visible. Once the server accepts a vehicle, the form stores the returned
 * task ID, retitles itself and shows the other three buttons; later codes are then checked as
 * consignments. Callers must set the IP address and service name before showing the form, because
 * Load configures both web service clients from them and may close the form after the version
 * check. The caller learns the outcome through DialogResult: OK when finishing succeeds, Cancel
 * when the work is cancelled or the vehicle step fails.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Reflection;
using Microsoft.WindowsCE.Forms;
using ResourcesLib;
using ELLEMEX.WindowsCE.Interop;
using CallWebServicesProject;
using DevTerminal.Library;
using Scanner.InterfaceDevice;
using System.Globalization;

namespace DeviceDialogs
{
    public class FrmCrosDokVratka : System.Windows.Forms.Form
    {
        /// <summary>
        /// Vehicle code, taken from the first code handled by SendKod in phase one. The cancel and
        /// position calls send it again, and callers can read it through szAuto.
        /// </summary>
        private string m_szAuto;
        /// <summary>
        /// Holds the raw scanned code during phase one and is cleared when the vehicle is accepted.
        /// In phase two it holds a consignment only after both server checks pass, and
        /// butSkoda_Click refuses to open damage entry while it is empty.
        /// </summary>
        private string m_szZasilka;
        private string m_szHeslo;
        private string m_szUser;
        private int m_nIDUser;
        private int m_nIDBht;
        /// <summary>
        /// Task ID passed to every web call. It starts at 0 unless the caller sets nIDTask, and is
        /// replaced by the nIDHlaseni returned when the vehicle is accepted, so all later calls
        /// refer to that task.
        /// </summary>
        private int m_nIDTask;
        private int m_nTyp;
        /// <summary>
        /// Phase flag read by SendKod: false sends the next code as a vehicle, true sends it as a
        /// consignment. Load resets it, and it becomes true only after the server accepts a
        /// vehicle.
        /// </summary>
        private bool m_bKamionOK;
        private string m_szSluzba;
        private string m_szIPAdresa;
        /// <summary>
        /// Position returned by the first phase-two check and passed back as an argument to the
        /// second check.
        /// </summary>
        private string m_szPozice;
        private System.Windows.Forms.Button butSkoda;
        private System.Windows.Forms.Button butPozice;
        private System.Windows.Forms.Button butUkoncit;
        private System.Windows.Forms.Button butStorno;
        private Label lblInfo;

        /// <summary>
        /// wsTerminal is used only for the version check in Load. wsCrosDok carries every
        /// BHTCrosDokVratka call and is handed to the child dialogs. Neither client is usable until
        /// Load sets its address and service name and calls InitializeWebService.
        /// </summary>
        private TerminalWebService wsTerminal = new TerminalWebService();
        private CrosDokWebService wsCrosDok = new CrosDokWebService();
        private System.Windows.Forms.TextBox txtKod;
        /// <summary>
        /// Turns the numeric nError values returned by the web service into the text shown in
        /// message boxes; callers can read it through cisChyba.
        /// </summary>
        private CisChyba m_cisChyba;

        private ValidVersion m_ValidVersion;
        /// <summary>
        /// Set in Load when the version check returns RET_GET_NEW_VERSION.
        /// </summary>
        private bool m_bGetNewVersion;

        /// <summary>
        /// Created in the constructor. Its Done event feeds SendKod; the bar is switched on in
        /// Load, off during each scan, and off again on close. The same instance is passed to the
        /// position and mismatch child dialogs.
        /// </summary>
        private Scanner.InterfaceDevice.IScanner _scanner;
        private CultureInfo m_cultureInfo;

        /// <summary>
        /// The scanner is created and its Done handler attached only after InitializeComponent,
        /// because _scanner_Done writes into txtKod and would fail if a scan arrived before that
        /// control exists.
        /// </summary>
        public FrmCrosDokVratka()
        {
            m_nIDTask = 0;
            m_bKamionOK = false;
            m_bGetNewVersion = false;
            m_szAuto = "";
            m_szZasilka = "";
            m_cisChyba = new CisChyba();
            
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            _scanner = Scanner.InterfaceDevice.Scanner.CreateScanner(); // The scanner
            _scanner.RegisteredEventScanner();// registered scanner events
            RegisterEventScanner();// Assign scanner events to methods
        }

        /// <summary>
        /// Only delegates to the base class; scanner shutdown and handler removal happen in
        /// FrmCrosDokVratka_Closed instead.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region "Nespolečné properties"

        public string szAuto
        {
            get
            {
                return m_szAuto;
            }
        }

        public string szZasilka
        {
            get
            {
                return m_szZasilka;
            }
        }

        /// <summary>
        /// Must be set before the form loads, since Load copies it into both web service clients.
        /// </summary>
        public string szSluzba
        {
            get
            {
                return m_szSluzba;
            }
            set
            {
                m_szSluzba = value;
            }
        }

        public string szUser
        {
            get
            {
                return m_szUser;
            }
            set
            {
                m_szUser = value;
            }
        }

        public int nIDUser
        {
            get
            {
                return m_nIDUser;
            }
            set
            {
                m_nIDUser = value;
            }
        }

        public int nIDBht
        {
            get
            {
                return m_nIDBht;
            }
            set
            {
                m_nIDBht = value;
            }
        }

        /// <summary>
        /// Callers may preset it before showing the form; after a vehicle is accepted it holds the
        /// server's task ID, so it can be read back once the dialog closes.
        /// </summary>
        public int nIDTask
        {
            get
            {
                return m_nIDTask;
            }
            set
            {
                m_nIDTask = value;
            }
        }

        public int nTyp
        {
            get
            {
                return m_nTyp;
            }
            set
            {
                m_nTyp = value;
            }
        }

        /// <summary>
        /// Must be set before the form loads, since Load copies it into both web service clients as
        /// their address.
        /// </summary>
        public string szIPAdresa
        {
            get
            {
                return m_szIPAdresa;
            }
            set
            {
                m_szIPAdresa = value;
            }
        }

        public string szHeslo
        {
            get
            {
                return m_szHeslo;
            }
            set
            {
                m_szHeslo = value;
            }
        }

        public CisChyba cisChyba
        {
            get
            {
                return m_cisChyba;
            }
        }

        public CultureInfo CultureInfo
        {
            get { return m_cultureInfo; }
            set { m_cultureInfo = value; }
        }
        #endregion "Nespolečné properties"

        #region Scanner
        /// <summary>
        /// Attaches this form's Done handler. It is paired with UnRegisterEventScanner around every
        /// child dialog, so this form does not react to scans while the child is open.
        /// </summary>
        private void RegisterEventScanner()
        {
            _scanner.Done += new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void UnRegisterEventScanner()
        {
            // Removal works with a new delegate instance because delegates compare equal by target
            // and method.
            _scanner.Done -= new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
        }
        #endregion "Scanner"

        #region Web Designer generated code
        /// <summary>
        /// Only butStorno starts visible; SendKod reveals the other three buttons after a vehicle
        /// is accepted. The "&amp;0" to "&amp;3" prefixes in the button texts match the digits
        /// dispatched by SetKey. The only key handler wired is txtKod.KeyPress, which goes to
        /// FrmCrosDokVratka_KeyPress.
        /// </summary>
        private void InitializeComponent()
        {
            this.butSkoda = new System.Windows.Forms.Button();
            this.butPozice = new System.Windows.Forms.Button();
            this.butUkoncit = new System.Windows.Forms.Button();
            this.butStorno = new System.Windows.Forms.Button();
            this.lblInfo = new System.Windows.Forms.Label();
            this.txtKod = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // butSkoda
            // 
            this.butSkoda.Location = new System.Drawing.Point(6, 188);
            this.butSkoda.Name = "butSkoda";
            this.butSkoda.Size = new System.Drawing.Size(105, 32);
            this.butSkoda.TabIndex = 0;
            this.butSkoda.Text = "&3 Škoda";
            this.butSkoda.Visible = false;
            this.butSkoda.Click += new System.EventHandler(this.butSkoda_Click);
            // 
            // butPozice
            // 
            this.butPozice.Location = new System.Drawing.Point(127, 188);
            this.butPozice.Name = "butPozice";
            this.butPozice.Size = new System.Drawing.Size(106, 32);
            this.butPozice.TabIndex = 1;
            this.butPozice.Text = "&2 Pozice";
            this.butPozice.Visible = false;
            this.butPozice.Click += new System.EventHandler(this.butPozice_Click);
            // 
            // butUkoncit
            // 
            this.butUkoncit.Location = new System.Drawing.Point(6, 225);
            this.butUkoncit.Name = "butUkoncit";
            this.butUkoncit.Size = new System.Drawing.Size(104, 32);
            this.butUkoncit.TabIndex = 2;
            this.butUkoncit.Text = "&1 Ukončit práci";
            this.butUkoncit.Visible = false;
            this.butUkoncit.Click += new System.EventHandler(this.butUkoncit_Click);
            // 
            // butStorno
            // 
            this.butStorno.Location = new System.Drawing.Point(127, 225);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(106, 32);
            this.butStorno.TabIndex = 3;
            this.butStorno.Text = "&0 Přerušit práci";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(6, -1);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(228, 56);
            // 
            // txtKod
            // 
            this.txtKod.AcceptsTab = true;
            this.txtKod.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular);
            this.txtKod.Location = new System.Drawing.Point(2, 63);
            this.txtKod.Name = "txtKod";
            this.txtKod.Size = new System.Drawing.Size(232, 28);
            this.txtKod.TabIndex = 5;
            // 
            // FrmCrosDokVratka
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(236, 262);
            this.ControlBox = false;
            this.Controls.Add(this.butSkoda);
            this.Controls.Add(this.butPozice);
            this.Controls.Add(this.butUkoncit);
            this.Controls.Add(this.butStorno);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.txtKod);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmCrosDokVratka";
            this.Text = "Vratka";
            this.Load += new System.EventHandler(this.FrmCrosDokVratka_Load);
            this.Closed += new System.EventHandler(this.FrmCrosDokVratka_Closed);
            this.txtKod.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmCrosDokVratka_KeyPress);
            this.ResumeLayout(false);
        }
        #endregion
        #region keypress

        /// <summary>
        /// Turns a key press on a button into that button's digit. Backspace is ignored. Enter on
        /// butStorno, butUkoncit, butPozice or butSkoda becomes '0', '1', '2' or '3', and any other
        /// character passes to SetKey unchanged. For example, Enter while butPozice has focus
        /// becomes '2', which runs butPozice_Click.
        /// </summary>
        private void but_KeyPress(object sender, KeyPressEventArgs e)
        {
            char cText = e.KeyChar;

            if (cText == (char)Keys.Back) return;

            // The exact type comparison means a control derived from Button would not get the
            // Enter mapping.
            if ((cText == (char)Keys.Enter) && (sender.GetType() == typeof(System.Windows.Forms.Button)))
            {
                System.Windows.Forms.Button but = (System.Windows.Forms.Button)sender;

                if (but == butStorno)
                    cText = '0';
                else
                    if (but == butUkoncit)
                        cText = '1';
                    else
                        if (but == butPozice)
                            cText = '2';
                        else
                            if (but == butSkoda)
                                cText = '3';
            }
            SetKey(cText, e);
        }

        /// <summary>
        /// For '0' to '3', focuses the matching button, calls its click handler directly with this
        /// key event, and marks the key handled so the focused control does not also receive it.
        /// Any other character is left unhandled.
        /// </summary>
        public void SetKey(Char cText, KeyPressEventArgs e)
        {
            switch (cText)
            {
                case '0':
                    butStorno.Focus();
                    butStorno_Click(butStorno, e);
                    e.Handled = true;
                    break;

                case '1':
                    butUkoncit.Focus();
                    butUkoncit_Click(butUkoncit, e);
                    e.Handled = true;
                    break;

                case '2':
                    butPozice.Focus();
                    butPozice_Click(butPozice, e);
                    e.Handled = true;
                    break;

                case '3':
                    butSkoda.Focus();
                    butSkoda_Click(butSkoda, e);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Passes every key straight to SetKey, without the Enter-to-digit mapping that
        /// but_KeyPress applies.
        /// </summary>
        private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char cText = e.KeyChar;

            SetKey(cText, e);
        }

        #endregion


        /// <summary>
        /// Opens FrmSkodaPend for the current consignment, but only when m_szZasilka is set;
        /// otherwise it beeps and shows a message. The Done handler is detached for the lifetime of
        /// the modal dialog and reattached after Dispose, so scans during the dialog never reach
        /// SendKod.
        /// </summary>
        private void butSkoda_Click(object sender, EventArgs e)
        {
            try
            {
                if (m_szZasilka.Length != 0)
                {
                    UnRegisterEventScanner();
                    FrmSkodaPend skoda = new FrmSkodaPend(wsCrosDok);

                    skoda.szIPAdresa = m_szIPAdresa;
                    skoda.szZasilka = m_szZasilka;
                    skoda.szSluzba = m_szSluzba;
                    skoda.nIDBht = m_nIDBht;
                    skoda.nIDUser = m_nIDUser;
                    skoda.nIDTask = m_nIDTask;
                    skoda.szInfo = "Zásilka: " + m_szZasilka;
                    skoda.Vratka = true;

                    skoda.ShowDialog();
                    skoda.Dispose();
                    RegisterEventScanner();
                    txtKod.Focus();
                }
                else
                {
                    _scanner.ErrorBeep();// scanner error beep
                    MessageBox.Show("Není zadána zásilka!");
                }
            }
            catch (Exception exp)
            {
                // Any exception, including one thrown from the child dialog, is shown with its own
                // message and then with a fixed connection warning; the form stays open.
                MessageBox.Show(exp.Message);
                DialogResult Result;
                MessageBoxButtons buttons = MessageBoxButtons.OK;

                Result = MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Sends the vehicle and current consignment with arguments 15 and 1 and receives a
        /// DataSet. On nError 0, that DataSet, the returned info text and the shared scanner go to
        /// FrmPozicePend; otherwise it beeps and shows the m_cisChyba text. m_szZasilka is sent
        /// even when it is empty.
        /// </summary>
        private void butPozice_Click(object sender, EventArgs e)
        {
            try
            {
                string szInfo = "";
                int nIDHlaseni = 0;
                int nError = 0;
                string szPozice = "";
                DataSet dsZasilkaPozice = null;

                dsZasilkaPozice = wsCrosDok.WebServicesCrosDok.BHTCrosDokVratka(nIDUser, nIDBht, m_nIDTask, m_szAuto, 15, 1, m_szZasilka, "", 0, 0, 0, ref szInfo, ref nIDHlaseni, ref szPozice, ref nError);
                // The label is updated with the server's info text whether or not the call
                // succeeded.
                lblInfo.Text = szInfo;
                if (nError == 0)
                {
                    UnRegisterEventScanner();
                    FrmPozicePend pozice = new FrmPozicePend(_scanner, wsCrosDok);
                    pozice.szIPAdresa = m_szIPAdresa;
                    pozice.CisloZasilky = m_szZasilka;
                    pozice.szSluzba = m_szSluzba;
                    pozice.nIDBht = m_nIDBht;
                    pozice.nIDUser = m_nIDUser;
                    pozice.nIDTask = m_nIDTask;
                    pozice.szInfo = lblInfo.Text;
                    pozice.dsZasilkaPozice = dsZasilkaPozice;
                    pozice.Vratka = true;

                    pozice.ShowDialog();
                    pozice.Dispose();
                    RegisterEventScanner();
                    txtKod.Focus();
                }
                else
                {
                    _scanner.ErrorBeep();// scanner error beep
                    MessageBox.Show(m_cisChyba.GetErrText(nError));
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
                DialogResult Result;
                MessageBoxButtons buttons = MessageBoxButtons.OK;

                Result = MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Finishes the work in two steps. The call with 6 and 3 is a check; on 0, the call with 7
        /// and 3 sends the consignment, and success sets DialogResult OK, which closes the modal
        /// form. A check result of 1014 asks a yes/no question and, on Yes, fetches a DataSet with
        /// 8 and 1 and opens FrmNesouladPend. The form stays open after that dialog, so finishing
        /// needs another press.
        /// </summary>
        private void butUkoncit_Click(object sender, EventArgs e)
        {
            string szInfo;
            int nIDHlaseni;
            int nError;
            string szPozice;
            MessageBoxButtons buttons;
            DialogResult Result;
            try
            {
                szInfo = "";
                nIDHlaseni = 0;
                nError = 0;
                szPozice = "";
                buttons = MessageBoxButtons.YesNo;

                //Kontrola poztky
                wsCrosDok.WebServicesCrosDok.BHTCrosDokVratka(nIDUser, nIDBht, m_nIDTask, "", 6, 3, "", "", 0, 0,
                                                    0, ref szInfo, ref nIDHlaseni, ref szPozice, ref nError);
                lblInfo.Text = szInfo;
                if (nError == 0)
                {
                    //Ukončení
                    wsCrosDok.WebServicesCrosDok.BHTCrosDokVratka(nIDUser, nIDBht, m_nIDTask, "", 7, 3, m_szZasilka, "", 0, 0,
                                                    0, ref szInfo, ref nIDHlaseni, ref szPozice, ref nError);
                    lblInfo.Text = szInfo;
                    // nError is a ref argument overwritten by each call, so this test sees the
                    // result of the second call, not the check.
                    if (nError == 0)
                    {
                        DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        _scanner.ErrorBeep();// scanner error beep
                        MessageBox.Show(m_cisChyba.GetErrText(nError));
                    }
                }
                else
                    if (nError == 1014)
                    {
                        buttons = MessageBoxButtons.YesNo;
                        // MessageBoxDefaultButton.Button2 makes No the default answer, so an
                        // accidental Enter does not open the mismatch dialog.
                        Result = MessageBox.Show(m_cisChyba.GetErrText(nError), "Zásilka", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);

                        if (Result == DialogResult.Yes)
                        {
                            DataSet dsZasilka = null;

                            dsZasilka = wsCrosDok.WebServicesCrosDok.BHTCrosDokVratka(nIDUser, nIDBht, m_nIDTask, "", 8, 1, "", "", 0, 0,
                                                                0, ref szInfo, ref nIDHlaseni, ref szPozice, ref nError);
                            lblInfo.Text = szInfo;
                            if (nError == 0)
                            {
                                UnRegisterEventScanner();
                                FrmNesouladPend nesoulad = new FrmNesouladPend(_scanner, wsCrosDok);
                                nesoulad.szIPAdresa = m_szIPAdresa;
                                nesoulad.szZasilka = m_szZasilka;
                                nesoulad.szSluzba = m_szSluzba;
                                nesoulad.nIDBht = m_nIDBht;
                                nesoulad.nIDUser = m_nIDUser;
                                nesoulad.nIDTask = m_nIDTask;
                                nesoulad.dsZasilka = dsZasilka;
                                nesoulad.Vratka = true;
                                nesoulad.szInfo = lblInfo.Text;
                                nesoulad.ShowDialog();
                                nesoulad.Dispose();
                                txtKod.Focus();
                                RegisterEventScanner();
                            }
                            else
                            {
                                _scanner.ErrorBeep();// scanner error beep
                                MessageBox.Show(m_cisChyba.GetErrText(nError));
                            }
                        }
                    }
                    else
                    {
                        _scanner.ErrorBeep();// scanner error beep
                        MessageBox.Show(m_cisChyba.GetErrText(nError));
                    }
                // Returns focus to txtKod on every path that does not throw.
                txtKod.Focus();
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
                buttons = MessageBoxButtons.OK;

                Result = MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Sends the vehicle with 5 and 2, and on nError 0 sets DialogResult Cancel, which closes
        /// the form. The button is visible from the start, so this can run before any vehicle is
        /// accepted, while m_nIDTask still holds its initial value.
        /// </summary>
        private void butStorno_Click(object sender, EventArgs e)
        {
            try
            {
                string szInfo = "";
                int nIDHlaseni = 0;
                int nError = 0;
                string szPozice = "";

                wsCrosDok.WebServicesCrosDok.BHTCrosDokVratka(nIDUser, nIDBht, m_nIDTask, m_szAuto, 5, 2, "", "", 0, 0, 0, ref szInfo, ref nIDHlaseni, ref szPozice, ref nError);
                lblInfo.Text = szInfo;
                if (nError == 0)
                {
                    DialogResult = DialogResult.Cancel;
                }
                else
                {
                    _scanner.ErrorBeep();// scanner error beep
                    MessageBox.Show(m_cisChyba.GetErrText(nError));
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
                DialogResult Result;
                MessageBoxButtons buttons = MessageBoxButtons.OK;

                Result = MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Order matters here. The form goes full screen, then both clients are configured and
        /// initialised, and only then can the version of the executing assembly be checked through
        /// wsTerminal. Any result other than RET_VERSION_OK or RET_SHOULD_UPDATE closes the form
        /// with Cancel before the scanner bar is switched on. RET_GET_NEW_VERSION additionally sets
        /// m_bGetNewVersion before that test.
        /// </summary>
        private void FrmCrosDokVratka_Load(object sender, EventArgs e)
        {
            System.Reflection.Assembly assembly;
            int nKontrola;
            DialogResult Result;
            MessageBoxButtons buttons;
            try
            {
                NastavVelikostFormulare();

                //nastavi IP adresu a název služby
                wsTerminal.IPAdress = m_szIPAdresa;
                wsTerminal.ServiceName = m_szSluzba;
                wsTerminal.InitializeWebService();

                wsCrosDok.IPAdress = m_szIPAdresa;
                wsCrosDok.ServiceName = m_szSluzba;
                wsCrosDok.InitializeWebService();

                m_ValidVersion = new ValidVersion(wsTerminal);

                assembly = Assembly.GetExecutingAssembly();
                nKontrola = m_ValidVersion.CheckVersion(assembly);//Ověří verzi aplikace

                if (nKontrola == (int)ValidVersion.Errors.RET_GET_NEW_VERSION)//pokud je nalezena novější verze, nastaví parametr pro stažení nové verze
                    m_bGetNewVersion = true;

                if (nKontrola != (int)ValidVersion.Errors.RET_VERSION_OK && nKontrola != (int)ValidVersion.Errors.RET_SHOULD_UPDATE)//verze není aktuální a uživatel nechtěl stáhnout novou verzi.
                {
                    DialogResult = DialogResult.Cancel;
                    this.Close();
                    return;
                }

                txtKod.Focus();
                // Reset so the first code after loading is always sent as a vehicle.
                m_bKamionOK = false;
                _scanner.EnableBar();// scanner on
            }
            catch (Exception exp)
            {
                // Any failure while loading, such as a web service that cannot be reached, shows
                // the message and a warning, then closes the form without enabling the scanner.
                MessageBox.Show(exp.Message);
                buttons = MessageBoxButtons.OK;
                Result = MessageBox.Show("Nelze otevřít dialog, protože není signál!!", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                this.Close();
            }
        }

        /// <summary>
        /// Switches the form to full screen, then shrinks it by 20 pixels in height with the width
        /// unchanged; for example, a 240 by 320 full-screen size becomes 240 by 300.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            //celá obrazovka
            FullScreen.StartFullScreen(this);
            Size size = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = size;
        }

        /// <summary>
        /// The bar is switched off first so no second scan arrives while the web calls run. The
        /// code is written into txtKod before SendKod runs because SendKod reads txtKod.Text rather
        /// than its parameter for the vehicle and for both phase-two calls. The finally block
        /// re-enables the bar only while DialogResult is still None, so once SendKod has set Cancel
        /// the bar stays off while the form closes.
        /// </summary>
        private void _scanner_Done(object sender, Scanner.InterfaceDevice.ActionReadScannerCodeEventArgs e)
        {
            _scanner.DisableBar();// scanner off
            try
            {                
                //přečte načtený čárový kód
                txtKod.Text = e.ScannerCode;
                SendKod(e.ScannerCode);
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
                DialogResult Result;
                MessageBoxButtons buttons = MessageBoxButtons.OK;

                Result = MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
            finally
            {
                if (DialogResult == DialogResult.None) _scanner.EnableBar();// scanner on
            }
        }
        /// <summary>
        /// Handles one code according to m_bKamionOK. In phase one the code is the vehicle: a first
        /// call with 1 and 0, then a confirming call with 2, and any failure closes the dialog with
        /// Cancel. In phase two the code is a consignment: a call with 3 and 1 returns a position,
        /// then a call with 4 and 1 sends code and position, and a failure only clears the input.
        /// Exceptions show a connection warning and leave the state as it was at the throw.
        /// </summary>
        private void SendKod(string kod)
        {
            string szInfo;
            int nIDHlaseni, nError;
            string szPozice;            
            DialogResult Result;
            MessageBoxButtons buttons;
            try
            {
                // The raw code is stored first. Phase one passes it to the server, while phase two
                // clears it at once and sets it again only after both checks succeed.
                m_szZasilka = kod;
                szInfo = "";
                nIDHlaseni = 0;
                nError = 0;
                szPozice = "";

                if (!m_bKamionOK)
                {                    
                    m_szAuto = txtKod.Text;
                    wsCrosDok.WebServicesCrosDok.BHTCrosDokVratka(nIDUser, nIDBht, m_nIDTask, m_szAuto, 1, 0,
                                                        m_szZasilka, "", 0, 0, 0, ref szInfo, ref nIDHlaseni, ref szPozice, ref nError);
                    lblInfo.Text = szInfo;
                    // Result 1007 asks the user to decide, with No as the default. No closes the
                    // dialog with Cancel without any further call, while Yes confirms with 2 and
                    // 0. The direct success path below confirms with 2 and 1 instead.
                    if (nError == 1007)
                    {
                        buttons = MessageBoxButtons.YesNo;
                        Result = MessageBox.Show(m_cisChyba.GetErrText(nError), "Kamion", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                        if (Result == DialogResult.No)
                        {
                            DialogResult = DialogResult.Cancel;
                        }
                        else
                        {
                            wsCrosDok.WebServicesCrosDok.BHTCrosDokVratka(nIDUser, nIDBht, m_nIDTask, m_szAuto, 2, 0,
                                                                m_szZasilka, "", 0, 0, 0, ref szInfo, ref nIDHlaseni, ref szPozice, ref nError);
                            lblInfo.Text = szInfo;
                            if (nError != 0)
                            {
                                _scanner.ErrorBeep();// scanner error beep
                                MessageBox.Show(m_cisChyba.GetErrText(nError));
                                DialogResult = DialogResult.Cancel;
                            }
                            else
                            {
                                // Accepting the vehicle clears the input, adopts nIDHlaseni as the
                                // task ID, retitles the form, sets the phase flag and shows all
                                // four buttons. For example, if the confirming call returns nError
                                // 0 and nIDHlaseni 42, m_nIDTask becomes 42 and every later call
                                // sends 42.
                                m_szZasilka = "";
                                txtKod.Text = "";
                                m_nIDTask = nIDHlaseni;
                                this.Text = "Zásilka";
                                m_bKamionOK = true;
                                butSkoda.Visible = true;
                                butPozice.Visible = true;
                                butUkoncit.Visible = true;
                                butStorno.Visible = true;
                            }
                        }
                    }
                    else
                        if (nError != 0)
                        {
                            _scanner.ErrorBeep();// scanner error beep
                            MessageBox.Show(m_cisChyba.GetErrText(nError));
                            // Any error from the first phase-one call other than 1007 ends the
                            // dialog with Cancel.
                            DialogResult = DialogResult.Cancel;
                        }
                        else
                        {
                            wsCrosDok.WebServicesCrosDok.BHTCrosDokVratka(nIDUser, nIDBht, m_nIDTask, m_szAuto, 2, 1,
                                                                m_szZasilka, "", 0, 0, 0, ref szInfo, ref nIDHlaseni, ref szPozice, ref nError);
                            lblInfo.Text = szInfo;
                            if (nError != 0)
                            {
                                _scanner.ErrorBeep();// scanner error beep
                                MessageBox.Show(m_cisChyba.GetErrText(nError));
                                DialogResult = DialogResult.Cancel;
                            }
                            else
                            {
                                // Same acceptance steps as the 1007 Yes path, reached when the
                                // first call returned 0.
                                m_szZasilka = "";
                                txtKod.Text = "";
                                m_nIDTask = nIDHlaseni;
                                this.Text = "Zásilka";
                                m_bKamionOK = true;
                                butSkoda.Visible = true;
                                butPozice.Visible = true;
                                butUkoncit.Visible = true;
                                butStorno.Visible = true;
                            }
                        }
                }
                else
                {
                    // Cleared before the check so that a failing consignment leaves none selected
                    // for butSkoda.
                    m_szZasilka = "";
                    wsCrosDok.WebServicesCrosDok.BHTCrosDokVratka(nIDUser, nIDBht, m_nIDTask, "", 3, 1,
                                                        txtKod.Text, "", 0, 0, 0, ref szInfo, ref nIDHlaseni, ref szPozice, ref nError);
                    lblInfo.Text = szInfo;

                    // These four results also empty the input box; any other error leaves the code
                    // in txtKod so it can be edited and sent again. The error message is still
                    // shown below.
                    if (nError == 1003 || nError == 1002 ||
                            nError == 1012 || nError == 1013)
                        txtKod.Text = "";

                    if (nError != 0)
                    {
                        _scanner.ErrorBeep();// scanner error beep
                        MessageBox.Show(m_cisChyba.GetErrText(nError));
                    }
                    else
                    {
                        // The position from the first check is kept and sent with the code in the
                        // second call, which may overwrite szPozice again through its ref
                        // argument.
                        m_szPozice = szPozice;
                        wsCrosDok.WebServicesCrosDok.BHTCrosDokVratka(nIDUser, nIDBht, m_nIDTask, "", 4, 1,
                                                            txtKod.Text, m_szPozice, 0, 0, 0, ref szInfo, ref nIDHlaseni, ref szPozice, ref nError);
                        lblInfo.Text = szInfo;

                        if (nError == 0)
                        {
                            // This is the only place where phase two selects a consignment, which
                            // is what butSkoda_Click requires.
                            this.m_szZasilka = txtKod.Text;
                        }
                        else
                        {
                            _scanner.ErrorBeep();// scanner error beep
                            MessageBox.Show(m_cisChyba.GetErrText(nError));
                            // A failed second check clears both the selection and the input, so
                            // the next code starts fresh.
                            this.m_szZasilka = "";
                            txtKod.Text = "";
                        }
                    }
                }
                txtKod.Focus();
            }
            catch (Exception exp)
            {
                MessageBox.Show(exp.Message);
                buttons = MessageBoxButtons.OK;

                Result = MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }
        /// <summary>
        /// Enter in txtKod sends the typed text through SendKod exactly as a scan would, except
        /// that the scanner bar is not switched off meanwhile.
        /// </summary>
        private void FrmCrosDokVratka_KeyPress(object sender, KeyPressEventArgs e)
        {
            char cText = e.KeyChar;

            // e.Handled is never set here, so every key, Enter included, still reaches the text
            // box.
            if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
            {
                if (cText == (char)Keys.Enter)
                {
                    System.Windows.Forms.TextBox txt = (System.Windows.Forms.TextBox)sender;
                    if (txt == txtKod)
                    {
                        SendKod(txtKod.Text);
                    }
                }
            }
        }
        /// <summary>
        /// Runs on every close, including the one from Load. It switches the bar off, unregisters
        /// the device-level scanner events, and then detaches this form's Done handler.
        /// </summary>
        private void FrmCrosDokVratka_Closed(object sender, EventArgs e)
        {
            _scanner.DisableBar();// scanner off
            _scanner.UnRegisteredEventScanner();
            UnRegisterEventScanner();
        }

    }

    /// <summary>
    /// Value pair of an ID and a text; the constructor sets both fields, and both properties can be
    /// changed afterwards.
    /// </summary>
    public struct struCisSkoda
    {
        private int m_nIDSkoda;
        private string m_szText;

        public struCisSkoda(int nID, string szText)
        {
            m_nIDSkoda = nID;
            m_szText = szText;
        }

        public int nIDSkoda
        {
            get { return m_nIDSkoda; }
            set { m_nIDSkoda = value; }
        }

        public string szText
        {
            get { return m_szText; }
            set { m_szText = value; }
        }
    }//end of struCisSkoda

    /// <summary>
    /// Value type with three settable properties and no constructor, so new struCisBaleni() starts
    /// with nIDBaleni 0 and both strings null.
    /// </summary>
    public struct struCisBaleni
    {
        private int m_nIDBaleni;
        private string m_szText;
        private string m_szRozmery;

        public int nIDBaleni
        {
            get { return m_nIDBaleni; }
            set { m_nIDBaleni = value; }
        }

        public string szText
        {
            get { return m_szText; }
            set { m_szText = value; }
        }

        public string szRozmery
        {
            get { return m_szRozmery; }
            set { m_szRozmery = value; }
        }
    }//end of struCisBaleni
}
