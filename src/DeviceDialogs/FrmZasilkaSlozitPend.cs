/*
 * A Windows Forms dialog on a handheld scanner that takes a scanned code as a consignment number,
 * sends it to a web service in two steps, and closes with OK only when both steps report success.
 * The constructor hooks the scanner's Done event, Load sizes the form, localizes it and enables
 * the scan bar, and Closed unhooks the event again. Callers fill the public properties (user,
 * device, task and consignment ids) before showing the form, because the scan handler passes them
 * straight to the service, and they read dsZasilkaPozice afterwards.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using DevTerminal.Library;
using CallWebServicesProject;
using Scanner.InterfaceDevice;
using System.Globalization;
using ResourcesLib;
using ELLEMEX.WindowsCE.Interop;
using CrosPlanDatabase35;

namespace DeviceDialogs
{
    public class FrmZasilkaSlozitPend : System.Windows.Forms.Form
    {
        private string m_szHeslo;
        private string m_szUser;
        private int m_nIDUser;
        private int m_nIDBht;
        private int m_nIDTask;
        private int m_nTyp;
        private string m_szSluzba;
        private string m_szIPAdresa;
        private CisChyba m_cisChyba;
        private string m_szZasilka;
        /// <summary>
        /// Holds the DataSet returned by the second service call; stays null until a scan gets past
        /// the first call.
        /// </summary>
        private DataSet m_dsZasilkaPozice;
        /// <summary>
        /// Sent as the consignment id in both service calls; it can only be set from outside and
        /// defaults to 0.
        /// </summary>
        private int m_nIDZasilka;
        private IScanner _scanner;
        
        public FrmZasilkaSlozitPend(Scanner.InterfaceDevice.IScanner scanner, CrosDokWebService wsCrosDokService)
        {           
            _scanner = scanner;
            RegisterEventScanner();          

            wsCrosDok = wsCrosDokService;                      

            m_cisChyba = new CisChyba();
         
            
            InitializeComponent();

            m_nIDZasilka = 0;
            m_dsZasilkaPozice = null;

            // Czech is the default; Load switches to English whenever a CultureInfo has been
            // supplied.
            _language = (int)LanguageKeyPendCrosDok.czech;
        }        
                 
       
        #region DISPOSE
        /// <summary> 

        /// Uvolněte všechny používané prostředky.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only calls the base; the scanner event is detached in the Closed handler instead.
            base.Dispose(disposing);
        }

        #endregion
               
        #region Web Form Designer generated code
        /// <summary>
        /// Metoda vyžadovaná pro podporu Návrháře - neupravovat
        /// pomocí editoru kódu.
        /// </summary>
        private void InitializeComponent()
        {
            this.butStorno = new System.Windows.Forms.Button();
            this.labelZasilka = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.txtZasilka = new System.Windows.Forms.TextBox();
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
            this.butStorno.TabIndex = 3;
            this.butStorno.Text = "&0 Konec";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            this.butStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // labelZasilka
            // 
            this.labelZasilka.Location = new System.Drawing.Point(4, 144);
            this.labelZasilka.Name = "labelZasilka";
            this.labelZasilka.Size = new System.Drawing.Size(224, 21);
            this.labelZasilka.Text = "Zásilka";
            // 
            // txtZasilka
            // 
            this.txtZasilka.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular);
            this.txtZasilka.Location = new System.Drawing.Point(4, 168);
            this.txtZasilka.Name = "txtZasilka";
            this.txtZasilka.Size = new System.Drawing.Size(224, 28);
            this.txtZasilka.TabIndex = 2;
            // 
            // FrmZasilkaSlozitPend
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(234, 263);
            this.ControlBox = false;
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.labelZasilka);
            this.Controls.Add(this.txtZasilka);
            this.Controls.Add(this.butStorno);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FrmZasilkaSlozitPend";
            this.Text = "Složit zásilku";
            this.Load += new System.EventHandler(this.FrmZasilkaSlozitPend_Load);
            this.Closed += new System.EventHandler(this.FrmZasilkaSlozitPend_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
            this.ResumeLayout(false);
        }

        #endregion
       
        /// <summary>
        /// The handler stays attached for the form's lifetime, until FrmZasilkaSlozitPend_Closed
        /// removes it.
        /// </summary>
        private void RegisterEventScanner()
        {
            _scanner.Done += _scanner_Done;
        }

        private void UnRegisterEventScanner()
        {
            _scanner.Done -= _scanner_Done;
        }

        #region KeyPress
        /// <summary>
        /// Backspace is ignored, and Enter on butStorno is turned into '0' so it cancels the same
        /// way as the digit key; the exact type check means Button subclasses are not mapped.
        /// </summary>
        private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char c = e.KeyChar;

            if ('\b' == c)
                return;

            if ('\r' == c && typeof(System.Windows.Forms.Button) == sender.GetType())
            {
                Button but = (Button)sender;
                if (but == butStorno)
                    c = '0';
            }
            SetKey(c, e);
        }
        /// <summary>
        /// Only '0' is acted on; every other key is left unhandled and goes on to the control as
        /// usual.
        /// </summary>
        public void SetKey(char cText, System.Windows.Forms.KeyPressEventArgs e)
        {
            switch (cText)
            {
                case '0': //STORNO
                    butStorno.Focus();
                    butStorno_Click(butStorno, e);
                    // Marking the key handled keeps the '0' from also being typed into the text
                    // box.
                    e.Handled = true;
                    break;
            }
        }
        /// <summary>
        /// Forwards every character to SetKey, so pressing '0' anywhere on the form cancels it.
        /// </summary>
        private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) 
        {
            char c = e.KeyChar;
            SetKey(c, e);
        }
        #endregion   
          
        #region DECLARATION
        private Label lblInfo;
        private Button butStorno;
        private TextBox txtZasilka;
        private Label labelZasilka;
        /// <summary>
        /// Read by the caller after the dialog returns OK; null if no scan succeeded.
        /// </summary>
        public DataSet dsZasilkaPozice
        {
            get { return m_dsZasilkaPozice; }
            set { m_dsZasilkaPozice = value; }
        }
        /// <summary>
        /// Text set here is replaced by the service's info text after each scan.
        /// </summary>
        public string szInfo
        {
            get { return lblInfo.Text; }
            set { lblInfo.Text = value; }
        }
        public int nIDZasilka
        {
            set { m_nIDZasilka = value; }
        }
        /// <summary>
        /// Mirrors txtZasilka, which the scan handler overwrites with each scanned code.
        /// </summary>
        public string szPozice
        {
            get { return txtZasilka.Text; }
            set { txtZasilka.Text = value; }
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
        public int nIDTask
        {
            get { return m_nIDTask; }
            set { m_nIDTask = value; }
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
        public string szZasilka
        {
            get { return m_szZasilka; }
            set { m_szZasilka = value; }
        }
        private CrosDokWebService wsCrosDok;
        private int _language;
        /// <summary>
        /// When set before Load, the title, label and button take localized strings and the service
        /// language becomes English, whatever culture it is.
        /// </summary>
        public CultureInfo CultureInfo { get; set; }
        #endregion
           
        #region Private Functions
        
        private void FrmZasilkaSlozitPend_Load(object sender, System.EventArgs e)
        {
            NastavVelikostFormulare();

            if (CultureInfo != null)
            {
                _language = (int)LanguageKeyPendCrosDok.english;

                this.Text = ResourceManagerCf.GetLocalizedString("PopisDialoguSlozitPendl", CultureInfo);                
                labelZasilka.Text = ResourceManagerCf.GetLocalizedString("slozitPendlZasilka", CultureInfo);                
                butStorno.Text = ResourceManagerCf.GetLocalizedString("btnKonec", CultureInfo);
            }

            // The bar is only enabled once the form has loaded, so scans are not taken before
            // then.
            _scanner.EnableBar();
        }     
        /// <summary>
        /// Goes full screen and then takes 20 pixels off the height, for example 320 becomes 300.
        /// </summary>
        private void NastavVelikostFormulare()
        {
          
                FullScreen.StartFullScreen(this);
                Size size = new Size(this.Size.Width, this.Size.Height - 20);
                this.Size = size;         
          
        }

        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            string text = e.ScannerCode;

            // Disabling the bar during the service calls keeps a second scan from starting another
            // round; the finally block re-enables it even after an exception.
            _scanner.DisableBar();
            try
            {           
               
                int ret = 0;
                string sInfo = "";
                int nIDOrg = 0;
                int nIDPracSm = 0;
                int nIDPraVykaz = 0;
                int nIDAbraVykaz = 0;
                double nPocetMJ = 0;
                int nTyp = 0;
                string szCasOdectyRozpisu = "";

                try
                {
                    // The scanned code goes into the text box first, because both service calls
                    // read it back from txtZasilka.Text.
                    txtZasilka.Text = text;
                    // First step, operation code 17; results come back through the ref variables,
                    // and a non-zero ret is an error code that CisChyba turns into a message.
                    wsCrosDok.WebServicesCrosDok.BHTCrosDokPend(m_nIDUser, m_nIDBht, m_nIDTask, "", 17, 1,
                                                        txtZasilka.Text, 0, "", m_nIDZasilka, 0, 0, 0, 0, 0, 0, 0, 0,
                                                        _language, 
                                                        ref sInfo, ref nTyp, ref nIDOrg, ref nIDPracSm, ref nIDPraVykaz,
                                                        ref nIDAbraVykaz, ref nPocetMJ, ref szCasOdectyRozpisu,
                                                        ref ret);
                    // The service's info text is shown whether the call succeeded or not.
                    lblInfo.Text = sInfo;
                                       
                    if(ret != 0)
                    {
                        _scanner.ErrorBeep();                      
                        MessageBox.Show(m_cisChyba.GetErrText(ret));                       
                        // On error the dialog stays open with focus on the field, waiting for
                        // another scan.
                        txtZasilka.Focus();
                    }
                    else
                    {
                        // Runs only after the first call returned 0, with code 18 and the same ref
                        // variables, so sInfo and ret now reflect this second call; its return
                        // value is the DataSet the caller reads.
                        m_dsZasilkaPozice = wsCrosDok.WebServicesCrosDok.BHTCrosDokPend(m_nIDUser, m_nIDBht, m_nIDTask, "", 18, 1,
                                                        txtZasilka.Text, 0, "", m_nIDZasilka, 0, 0, 0, 0, 0, 0, 0, 0,
                                                        _language, 
                                                        ref sInfo, ref nTyp, ref nIDOrg, ref nIDPracSm, ref nIDPraVykaz,
                                                        ref nIDAbraVykaz, ref nPocetMJ, ref szCasOdectyRozpisu,
                                                        ref ret);
                        lblInfo.Text = sInfo;
                       
                        if(ret != 0)
                        {
                            _scanner.ErrorBeep();                           
                            MessageBox.Show(m_cisChyba.GetErrText(ret));                           
                            txtZasilka.Focus();
                        }
                        else
                        {    
                            // Setting DialogResult closes the modal dialog with OK.
                            DialogResult = System.Windows.Forms.DialogResult.OK;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception from the calls shows its message and then a fixed
                    // connection-error box; DialogResult is not set, so the form stays open.
                    MessageBox.Show(ex.Message);

                    MessageBoxButtons messageBoxButtons = MessageBoxButtons.OK;
                    DialogResult result;
                    // Displays the MessageBox.
                    result = MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", messageBoxButtons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                }
            }
            finally
            {
                // Runs on success, service error and exception alike, so the scanner is always
                // ready for the next scan.
                _scanner.EnableBar();
            }
        }
        #endregion             
   
        #region Events
        /// <summary>
        /// Closes the dialog with Cancel, leaving dsZasilkaPozice as it was.
        /// </summary>
        private void butStorno_Click(object sender, System.EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }
        private void FrmZasilkaSlozitPend_Closed(object sender, System.EventArgs e)
        {
            // Detaching here stops later scans from reaching a form that has already closed.
            UnRegisterEventScanner();
        }
        #endregion 
    }
}
