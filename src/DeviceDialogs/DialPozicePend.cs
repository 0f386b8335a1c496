/*
 * A Windows CE dialog that takes a position code, scanned or typed into txtPozice, and submits it
 * to the CrosDok web service for the shipment described by the properties the caller sets before
 * showing it. Scans arrive through the scanner's Done event, which is subscribed in the
 * constructor and removed when the form closes. Each path makes two service calls in a row,
 * BHTCrosDokPend or BHTCrosDokVratka depending on Vratka, and makes the second call only when the
 * first returns nError 0. The DataSet from the second call lands in dsZasilkaPozice, and
 * DialogResult becomes OK when both calls succeed. Pressing '0', or Enter on the Konec button,
 * cancels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using DevTerminal.Library;
using Microsoft.WindowsCE.Forms;
using ELLEMEX.WindowsCE.Interop;
using System.Globalization;
using CallWebServicesProject;
using Scanner.InterfaceDevice;
using CrosPlanDatabase35;

namespace DeviceDialogs
{
    /// <summary>
    /// Summary description for FrmPozicePend.
    /// </summary>
    public class FrmPozicePend : System.Windows.Forms.Form
    {
        #region Declaration
        private string m_szHeslo;
        private string m_szUser;
        private int    m_nIDUser;
        private int    m_nIDBht;
        private int     m_nIDTask;
        private int     m_nTyp;
		private string	m_szSluzba;
		private string	m_szIPAdresa;
        /// <summary>
        /// Turns a non-zero nError from the service into the message text shown to the user.
        /// </summary>
        private DevTerminal.Library.CisChyba m_cisChyba;
        private string m_szZasilka;
        /// <summary>
        /// Holds the DataSet from the second service call and is read through dsZasilkaPozice. It
        /// is assigned even when that call then reports an error, but a failed first call leaves it
        /// unchanged.
        /// </summary>
        private DataSet m_dsZasilkaPozice;
        /// <summary>
        /// Sent only to BHTCrosDokPend calls; BHTCrosDokVratka does not take it. The constructor
        /// sets it to 0.
        /// </summary>
        private int m_nIDZasilka;
        /// <summary>
        /// Shipment number passed to every service call on both the Pend and Vratka paths.
        /// </summary>
        private string m_szCisloZasilky;
        /// <summary>
        /// Picks the service method: false uses BHTCrosDokPend, true uses BHTCrosDokVratka, in both
        /// the scan handler and btnOk_Click.
        /// </summary>
        private bool m_bVratka = false;
        /// <summary>
        /// On the Pend path, chooses function code 15 instead of 8 for the call that sends the
        /// position.
        /// </summary>
        private bool m_bNaskladnit;

        private Scanner.InterfaceDevice.IScanner _scanner;
        private System.Windows.Forms.Button butStorno;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.TextBox txtPozice;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Label label3;
        private CallWebServicesProject.CrosDokWebService wsCrosDok;
        /// <summary>
        /// Language argument sent only to BHTCrosDokPend calls.
        /// </summary>
        private int _language;
        private CultureInfo _cultureInfo;
        #endregion Declaration

        #region Constructor
        public FrmPozicePend(Scanner.InterfaceDevice.IScanner scanner, CallWebServicesProject.CrosDokWebService wsCrosDokService)
        {
            this.wsCrosDok = wsCrosDokService;
            this._scanner = scanner;
            // Subscribes _scanner_Done; the matching removal runs in FrmPozicePend_Closed, so a
            // closed form stops reacting to scans.
            this.RegisterEventScanner();

            this.m_cisChyba = new DevTerminal.Library.CisChyba();
            //Required for Windows Form Designer support

            this.InitializeComponent();
            this.m_nIDZasilka = 0;
            this.m_dsZasilkaPozice = null;
            this.m_bNaskladnit = false;
            this._language = (int)LanguageKeyPendCrosDok.czech;
        }
        #endregion Constructor

        #region Disposed

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.lblInfo = new System.Windows.Forms.Label();
            this.butStorno = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.txtPozice = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(8, 0);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(224, 133);
            // 
            // butStorno
            // 
            this.butStorno.Location = new System.Drawing.Point(164, 228);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(64, 32);
            this.butStorno.TabIndex = 4;
            this.butStorno.Text = "&0 Konec";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            this.butStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(4, 144);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(224, 21);
            this.label3.Text = "Pozice";
            // 
            // txtPozice
            // 
            this.txtPozice.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular);
            this.txtPozice.Location = new System.Drawing.Point(4, 168);
            this.txtPozice.Name = "txtPozice";
            this.txtPozice.Size = new System.Drawing.Size(224, 28);
            this.txtPozice.TabIndex = 3;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(64, 228);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(64, 32);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "Uložit";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // FrmPozicePend
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(234, 263);
            this.ControlBox = false;
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtPozice);
            this.Controls.Add(this.butStorno);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FrmPozicePend";
            this.Text = "Zadání pozice";
            this.Load += new System.EventHandler(this.FrmPozicePend_Load);
            this.Closed += new System.EventHandler(FrmPozicePend_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
            this.ResumeLayout(false);

            #endregion
        }
        #endregion Disposed

        #region Events

        private void RegisterEventScanner()
        {
            this._scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void UnRegisterEventScanner()
        {
            // A new delegate to the same instance method compares equal to the one added in
            // RegisterEventScanner, so this -= removes that subscription.
            this._scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }



        
        /// <summary>
        /// Only butStorno uses this handler. Backspace (8) is dropped at once. Enter (13) on
        /// butStorno becomes '0', so SetKey cancels the dialog. Enter on any other button passes 13
        /// on, and SetKey ignores it.
        /// </summary>
        private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {

            char cKeyPress = e.KeyChar;

            if(cKeyPress == (char)8)
                return;

            if(cKeyPress == (char)13)
            {
                if(sender.GetType() == typeof(System.Windows.Forms.Button))
                {
                    Button but = (Button)sender;
                    if (but == butStorno)
                        cKeyPress = '0';
                }
            }
            SetKey(cKeyPress, e);
        }

        #region Code
        /// <summary>
        /// Only '0' has an effect: it focuses Konec, runs its click handler so DialogResult becomes
        /// Cancel, and marks the key handled so the character goes no further. Any other key is
        /// left untouched.
        /// </summary>
        public void SetKey(char cText, System.Windows.Forms.KeyPressEventArgs e)
        {
            switch (cText)


            {
                case '0':
                    butStorno.Focus();
                    butStorno_Click(butStorno, e);
                    e.Handled = true;
                    break;
                default:
                    break;
            }

        }


        #endregion

        /// <summary>
        /// Passes every form-level key press to SetKey, so '0' cancels from the form as well as
        /// from the button.
        /// </summary>
        private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char cData = e.KeyChar;
            SetKey(cData, e);
        }
        #endregion Events


        #region Properies

        /// <summary>
        /// The caller reads this after the dialog returns OK to get the result of the second
        /// service call.
        /// </summary>
        public DataSet dsZasilkaPozice
		{
			get{return m_dsZasilkaPozice;}
			set{m_dsZasilkaPozice = value;}
		}

		/// <summary>
		/// Reads and writes lblInfo directly; each service call overwrites the label with its
		/// returned szInfo.
		/// </summary>
		public string szInfo
		{
			get { return lblInfo.Text;	}
			set { lblInfo.Text=value;	}
		}


		/// <summary>
		/// Write-only; the value is used only as an argument to the Pend calls.
		/// </summary>
		public int nIDZasilka
		{
			set { m_nIDZasilka=value;}
		}

		public string CisloZasilky
		{
			get{return m_szCisloZasilky;}
			set{m_szCisloZasilky = value;}
		}

		/// <summary>
		/// Mirrors the text box, which a scan overwrites before the service is called.
		/// </summary>
		public string szPozice
		{
			get{return txtPozice.Text;	}
			set{   txtPozice.Text=value;}
		}

		public bool bNaskladnit
		{
			get{return m_bNaskladnit;}
			set{m_bNaskladnit = value;}
		}

		public bool Vratka
		{
			get{return m_bVratka;}
			set{m_bVratka = value;}
		}

		public string szHeslo
		{
			get{return m_szHeslo;}
			set{m_szHeslo = value;}
		}
		public string szUser
		{
			get{return m_szUser;}
			set{m_szUser = value;}
		}

		public int nIDUser
		{
			get{return m_nIDUser;}
			set{m_nIDUser = value;}
		}

		public int nIDBht
		{
			get{return m_nIDBht;}
			set{m_nIDBht = value;}
		}

		public int nIDTask
		{
			get{return m_nIDTask;}
			set{m_nIDTask = value;}
		}
		public int nTyp
		{
			get{return m_nTyp;}
			set{m_nTyp = value;}
		}
		public string szSluzba
		{
			get{return m_szSluzba;}
			set{m_szSluzba = value;}
		}

		public string szIPAdresa
		{
			get{return m_szIPAdresa;}
			set{m_szIPAdresa = value;}
		}
		public string szZasilka
		{
			get{return m_szZasilka;}
			set{m_szZasilka = value;}
		}

        public CultureInfo CultureInfo
        {
            get
            {
                return _cultureInfo;
            }
            set
            {
                _cultureInfo = value;
            }
        }
		#endregion Properies
		
		#region Form Events

		/// <summary>
		/// Sizes the form, enables the scanner and focuses the position box. Any exception shows
		/// its message, then an OK-only box. If that box returns OK, the dialog closes with Cancel.
		/// </summary>
		private void FrmPozicePend_Load(object sender, System.EventArgs e)
		{
            try
            {
                this.NastavVelikostFormulare();

                this._scanner.EnableBar();
                txtPozice.Focus();
            }
            catch (Exception ex0)
            {
                System.Windows.Forms.MessageBox.Show(ex0.Message);
                System.Windows.Forms.MessageBoxButtons MsgButtons = System.Windows.Forms.MessageBoxButtons.OK;
                System.Windows.Forms.DialogResult Result;
                Result = System.Windows.Forms.MessageBox.Show("Není signál. Ukončím práci s vybraným dialogem", "CHYBA SPOJENÍ", MsgButtons, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
                if (Result == System.Windows.Forms.DialogResult.OK)
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
            }
        }

        /// <summary>
        /// Goes full screen, then takes 20 pixels off the height. For example, a 320-pixel-tall
        /// form becomes 300.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            FullScreen.StartFullScreen(this);
            System.Drawing.Size size = new System.Drawing.Size(this.Size.Width, this.Size.Height - 20);
            this.Size = size;
        }
        #endregion

        #region OCL Events
        /// <summary>
        /// Scan handler. The scan bar stays disabled for the whole exchange so a second scan cannot
        /// arrive mid-call. The finally block turns it back on after success, a service error or an
        /// exception.
        /// </summary>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            string strPrectenyKod = e.ScannerCode;

            this._scanner.DisableBar();
            try
            {
                string szInfo;
                int nIDSklad;
                int nIDPracoviste;
                int nIDZamestnanec;
                int nStavBunky;
                int nIDMJ;
                double fMnozstvi;
                int nError;
                string szTable;

                try
                {
                    // The locals are passed by ref, so they must be definitely assigned first.
                    // Both calls share them, so the second call receives whatever the first call
                    // wrote back.
                    szInfo = "";
                    nIDSklad = 0;
                    nIDPracoviste = 0;
                    nIDZamestnanec = 0;
                    nStavBunky = 0;
                    nIDMJ = 0;
                    fMnozstvi = 0;
                    nError = 0;
                    szTable = "";

                    if (m_bVratka == false)
                    {
                        // The scanned code replaces any typed text and becomes the position sent
                        // to the service.
                        this.txtPozice.Text = strPrectenyKod;
                        // First Pend call, function code 7. Its returned DataSet is discarded;
                        // only szInfo and nError are used.
                        this.wsCrosDok.WebServicesCrosDok.BHTCrosDokPend(m_nIDUser, this.m_nIDBht, this.m_nIDTask, "", 7, 1, this.m_szCisloZasilky, 0, txtPozice.Text, this.m_nIDZasilka, 0, 0, 0, 0, 0, 0, 0, 0, _language, ref szInfo, ref nIDSklad, ref nIDPracoviste, ref nIDZamestnanec, ref nStavBunky, ref nIDMJ, ref fMnozstvi, ref szTable, ref nError);
                        lblInfo.Text = szInfo;
                        // On error the dialog stays open with focus back in the box, ready for
                        // another scan.
                        if (nError != 0)
                        {
                            this._scanner.ErrorBeep();
                            System.Windows.Forms.MessageBox.Show(m_cisChyba.GetErrText(nError));
                            this.txtPozice.Focus();
                        }
                        else
                        {
                            // Function code 8, or 15 when bNaskladnit is set; btnOk_Click chooses
                            // between the same two codes for its first call.
                            int nFce=8;
                            
                            if (m_bNaskladnit == true)
                                nFce=15;
                            
                            // Second Pend call. Its DataSet becomes the dialog's result, and OK is
                            // set only if nError stays 0.
                            m_dsZasilkaPozice= this.wsCrosDok.WebServicesCrosDok.BHTCrosDokPend(m_nIDUser, this.m_nIDBht, this.m_nIDTask, "", nFce, 1, this.m_szCisloZasilky, 0, txtPozice.Text, this.m_nIDZasilka, 0, 0, 0, 0, 0, 0, 0, 0, _language, ref szInfo, ref nIDSklad, ref nIDPracoviste, ref nIDZamestnanec, ref nStavBunky, ref nIDMJ, ref fMnozstvi, ref szTable, ref nError);
                            lblInfo.Text = szInfo;
                            if (nError != 0)
                            {
                                this._scanner.ErrorBeep();
                                System.Windows.Forms.MessageBox.Show(m_cisChyba.GetErrText(nError));
                                this.txtPozice.Focus();
                            }
                            else
                                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                        }
                    }
                    else if (m_bVratka == true)
                    {
                        this.txtPozice.Text = strPrectenyKod;

                        // Return path: function code 11, then 12 for the DataSet call. Neither
                        // call sends m_nIDZasilka or a language.
                        this.wsCrosDok.WebServicesCrosDok.BHTCrosDokVratka(m_nIDUser, this.m_nIDBht, m_nIDTask, "", 11, 1, m_szCisloZasilky, txtPozice.Text, 0, 0, 0, ref szInfo, ref nIDSklad, ref szTable, ref nError);
                        lblInfo.Text = szInfo;
                        if (nError != 0)
                        {
                            this._scanner.ErrorBeep();
                            System.Windows.Forms.MessageBox.Show(m_cisChyba.GetErrText(nError));
                            this.txtPozice.Focus();
                        }
                        else
                        {
                            m_dsZasilkaPozice = this.wsCrosDok.WebServicesCrosDok.BHTCrosDokVratka(m_nIDUser, this.m_nIDBht, m_nIDTask, "", 12, 1, m_szCisloZasilky, txtPozice.Text, 0, 0, 0, ref szInfo, ref nIDSklad, ref szTable, ref nError);
                            lblInfo.Text = szInfo;
                            if (nError != 0)
                            {
                                this._scanner.ErrorBeep();
                                System.Windows.Forms.MessageBox.Show(m_cisChyba.GetErrText(nError));
                                this.txtPozice.Focus();
                            }
                            else
                                this.DialogResult = System.Windows.Forms.DialogResult.OK;
                        }
                    }
                }
                catch (System.Exception ex0)
                {
                    System.Windows.Forms.MessageBox.Show(ex0.Message);
                    System.Windows.Forms.MessageBoxButtons MsgButtons = System.Windows.Forms.MessageBoxButtons.OK;
                    System.Windows.Forms.DialogResult Result;
                    Result = System.Windows.Forms.MessageBox.Show("Nelze zpracovat naskenovaný kód, protože není signál!! Odejít můžete tlačítkem Konec", "CHYBA SPOJENÍ", MsgButtons, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
                }
            }
            finally
            {
                this._scanner.EnableBar();
            }
        }
     
        #endregion


        /// <summary>
        /// Setting DialogResult closes the modal dialog with Cancel; dsZasilkaPozice keeps whatever
        /// it already held.
        /// </summary>
        private void butStorno_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Sends the typed position. Unlike the scan path, the scan bar stays enabled and the code
        /// sequence differs. Pend uses 8 or 15, then 6; Vratka uses 12, then 15.
        /// </summary>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            string szInfo;
            int nIDSklad;
            int nIDPracoviste;
            int nIDZamestnanec;
            int nStavBunky;
            int nIDMJ;
            double fMnozstvi;
            int nError;
            string szTable;

            try
            {
                szInfo = "";
                nIDSklad = 0;
                nIDPracoviste = 0;
                nIDZamestnanec = 0;
                nStavBunky = 0;
                nIDMJ = 0;
                fMnozstvi = 0;
                nError = 0;
                szTable = "";

                if (m_bVratka == false)
                {
                    this.wsCrosDok.WebServicesCrosDok.BHTCrosDokPend(m_nIDUser, this.m_nIDBht, this.m_nIDTask, "", m_bNaskladnit ? 15 : 8, 1, this.m_szCisloZasilky, 0, txtPozice.Text, this.m_nIDZasilka, 0, 0, 0, 0, 0, 0, 0, 0, _language, ref szInfo, ref nIDSklad, ref nIDPracoviste, ref nIDZamestnanec, ref nStavBunky, ref nIDMJ, ref fMnozstvi, ref szTable, ref nError);
                    // Only the first call's szInfo reaches lblInfo on this path; the second call's
                    // szInfo is not shown.
                    lblInfo.Text = szInfo;
                    if (nError == 0)
                    {
                        m_dsZasilkaPozice = this.wsCrosDok.WebServicesCrosDok.BHTCrosDokPend(m_nIDUser, this.m_nIDBht, this.m_nIDTask, "", 6, 1, this.m_szCisloZasilky, 0, txtPozice.Text, this.m_nIDZasilka, 0, 0, 0, 0, 0, 0, 0, 0, _language, ref szInfo, ref nIDSklad, ref nIDPracoviste, ref nIDZamestnanec, ref nStavBunky, ref nIDMJ, ref fMnozstvi, ref szTable, ref nError);
                        if (nError == 0)
                            this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    }
                    // One check covers both calls because they share nError. For example, if the
                    // first call returns 0 and the second returns 3, the user gets the message for
                    // 3.
                    if (nError != 0)
                    {
                        this._scanner.ErrorBeep();
                        System.Windows.Forms.MessageBox.Show(m_cisChyba.GetErrText(nError));
                        this.txtPozice.Focus();
                    }
                }
                else if (m_bVratka == true)
                {
                    // Both Vratka calls here pass no language argument.
                    this.wsCrosDok.WebServicesCrosDok.BHTCrosDokVratka(m_nIDUser, this.m_nIDBht, m_nIDTask, "", 12, 1, m_szCisloZasilky, txtPozice.Text, 0, 0, 0, ref szInfo, ref nIDSklad, ref szTable, ref nError);
                    lblInfo.Text = szInfo;
                    if (nError == 0)
                    {
                        // The DataSet from function code 15 becomes the result; OK is set only if
                        // its nError is 0.
                        m_dsZasilkaPozice = this.wsCrosDok.WebServicesCrosDok.BHTCrosDokVratka(m_nIDUser, this.m_nIDBht, m_nIDTask, "", 15, 1, m_szCisloZasilky, txtPozice.Text, 0, 0, 0, ref szInfo, ref nIDSklad, ref szTable, ref nError);
                        if (nError == 0)
                            this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    }
                    if (nError != 0)
                    {
                        this._scanner.ErrorBeep();
                        System.Windows.Forms.MessageBox.Show(m_cisChyba.GetErrText(nError));
                        this.txtPozice.Focus();
                    }
                }
            }
            catch (System.Exception ex0)
            {
                System.Windows.Forms.MessageBox.Show(ex0.Message);
                System.Windows.Forms.MessageBoxButtons MsgButtons = System.Windows.Forms.MessageBoxButtons.OK;
                System.Windows.Forms.DialogResult Result;
                Result = System.Windows.Forms.MessageBox.Show("Nelze uložit dialog škod, protože není signál!! Odejít můžete tlačítkem Konec", "CHYBA SPOJENÍ", MsgButtons, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
            }
        }

        private void FrmPozicePend_Closed(object sender, EventArgs e)
        {
            // Removes the scanner subscription made in the constructor.
            UnRegisterEventScanner();
        }
    }

}
