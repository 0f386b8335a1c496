/*
 * Collects one extra parameter for a goods-move operation on a scanner terminal, either typed into
 * a single text box or read by the barcode scanner, and sends it to the EAN web service. The
 * caller fills the user, device, barcode and pallet properties and nTyp before showing the form,
 * then reads fPocetOut, szParametr and szInfo once DialogResult is OK. The constructor subscribes
 * to the scanner's Done event, Load turns the scanner on, and Closed turns it off and
 * unsubscribes, so the subscription lasts exactly as long as the form is open. Scans and the OK
 * button both end in the same BHT_Presun_Zbozi_EAN_Neplan_V2 call. Type 200 input must first pass
 * the expiry-date check in IsExpiraceDate.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevTerminal.Library;
// webové služby
using CallWebServicesProject;
using Scanner.InterfaceDevice;
// prace s DateTime
using System.Globalization;
/// <summary>
/// 2019.05.20
/// </summary>
namespace DevPreskladZboziEAN
{
    public class FrmParametr_Big : System.Windows.Forms.Form 
    {
        #region Deklarace

        /// <summary>
        /// Last code delivered by the scanner Done event, kept so the handler and the web call use
        /// the same value.
        /// </summary>
        private string m_szCodeScanner;
        private string m_szHeslo;
        private string m_szUser;
        private int m_nIDUser;
        private int m_nIDBht;
        private int m_nIDTask;
        /// <summary>
        /// Selects behaviour: 200 makes scans and OK validate an expiry date first, 300 only
        /// changes the caption, and any other value sends the text box content unchecked.
        /// </summary>
        private int m_nTyp;
        private string m_szSluzba;
        private string m_szIPAdresa;
        /// <summary>
        /// Passed by ref to the web service, so after a call it holds whatever text the service
        /// wrote back.
        /// </summary>
        private string m_szInfo;
        /// <summary>
        /// Piece total returned by the web service on a successful call; the caller reads it
        /// through fPocetOut.
        /// </summary>
        private double m_fPocetOut;
        private string m_szCarKodZb;
        /// <summary>
        /// Pallet code sent as an input of every web service call; it must be set before the form
        /// is shown.
        /// </summary>
        private string m_szPaletaIn;
        /// <summary>
        /// Result handed back to the caller; IsExpiraceDate sets it to the six date digits, and a
        /// successful web call then sets it again to the whole entered or scanned text.
        /// </summary>
        private string m_szParametr;

        /// <summary>
        /// Translates the numeric status returned by the web service into the message shown to the
        /// user.
        /// </summary>
        private CisChyba m_cisChyba;
       
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Label lblPopis;
        private System.Windows.Forms.TextBox tbxParametr;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnStorno;

        // veškerá potřebná elektronika
        // vlastní webové služby
        private CallWebServicesProject.EANKusWebService eanKusWS;

        // ovladač čtečky čárových kódů        
        private Scanner.InterfaceDevice.IScanner _scanner;

        // formátování datumů
        private System.Globalization.CultureInfo m_CultureInfo;

        #endregion

        #region Konstruktor
        
        /// <summary>
        /// Konstruovací modul
        /// </summary>
        /// <param name="scanner">konstruktor převzatého ovladače čtečky</param>
        /// <param name="eanKusWebService">konstruktor pro obsluhu webových služeb</param>
        public FrmParametr_Big(Scanner.InterfaceDevice.IScanner scanner, CallWebServicesProject.EANKusWebService eanKusWebService)
        {
            // ovladač pro obsluhu čtečky
            _scanner = scanner;
            // registrace události z ovladače čtečky pro čtení čárového kódu
            RegisterEventScanner();
            
            // podchycene web sluzby
            eanKusWS = eanKusWebService;

            // Task id starts at 0 unless the caller sets nIDTask.
            m_nIDTask=0;

            // Starts empty so the field holds a string before the first scan arrives.
            m_szCodeScanner = "";

            // sluzba popisujici stavy sily
            m_cisChyba = new CisChyba();

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }
        #endregion
        #region get, set
        /// <summary>
        /// Pallet code the caller supplies before ShowDialog; it is used unchanged in every service
        /// call.
        /// </summary>
        public string szPaletaIn
        {
            get
            {
                return m_szPaletaIn;
            }
            set
            {
                m_szPaletaIn=value;
            }
        }

        /// <summary>
        /// Read by the caller after an OK result; see m_szParametr for the two values it can hold.
        /// </summary>
        public string szParametr
        {
            get
            {
                return m_szParametr;
            }
            set
            {
                m_szParametr=value;
            }
        }
        /// <summary>
        /// Goods barcode sent to the web service together with the entered parameter.
        /// </summary>
        public string szCarKodZb
        {
            get
            {
                return m_szCarKodZb;
            }
            set
            {
                m_szCarKodZb = value;
            }  
        }

        /// <summary>
        /// Can be read after a call, because the service may overwrite it through its ref argument.
        /// </summary>
        public string szInfo
        {
            get
            {
                return m_szInfo;
            }
            set
            {
                m_szInfo = value;
            }
        }

        public string szSluzba
        {
            get
            {
                return m_szSluzba;
            }
            set
            {
                m_szSluzba=value;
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
                m_nIDUser=value;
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
                m_nIDBht=value;
            }
        }
        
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
        /// <summary>
        /// Must be set before the form loads, because FrmParametr_Load picks the caption from it
        /// once.
        /// </summary>
        public int nTyp
        {
            get
            {
                return m_nTyp;
            }
            set
            {
                m_nTyp=value;
            }
        }
        /// <summary>
        /// Valid only after DialogResult is OK; on an error or Storno it keeps its previous value.
        /// </summary>
        public double fPocetOut
        {
            get
            {
                return m_fPocetOut;
            }
            set
            {
                m_fPocetOut=value;
            }
        }
        public string szIPAdresa
        {
            get
            {
                return m_szIPAdresa;
            }
            set
            {
                m_szIPAdresa=value;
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
                m_szHeslo=value;
            }
        }
        /// <summary>
        /// Read only, because the instance is created in the constructor and is never replaced.
        /// </summary>
        public CisChyba cisChyba
        {
            get
            {
                return m_cisChyba;
            }
        }
        public CultureInfo CultureInfo
        {
          get{return m_CultureInfo;}
          set{m_CultureInfo=value;}
        }
        #endregion get, set
        #region protected override void Dispose( bool disposing )
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // The scanner event is not detached here; that happens in FrmParametr_Closed.
            base.Dispose(disposing);
        }
        #endregion
        #region private void InitializeComponent()
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.lblInfo = new System.Windows.Forms.Label();
            this.lblPopis = new System.Windows.Forms.Label();
            
            this.tbxParametr = new System.Windows.Forms.TextBox();
            
            this.btnStorno = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblInfo.Location = new System.Drawing.Point(2, 2);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(633, 115);
            // 
            // lblPopis
            // 
            this.lblPopis.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblPopis.Location = new System.Drawing.Point(122, 179);
            this.lblPopis.Name = "lblPopis";
            this.lblPopis.Size = new System.Drawing.Size(100, 31);
            // 
            // tbxParametr
            // 
            this.tbxParametr.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.tbxParametr.Location = new System.Drawing.Point(122, 213);
            this.tbxParametr.Name = "tbxParametr";
            this.tbxParametr.Size = new System.Drawing.Size(401, 31);
            this.tbxParametr.TabIndex = 2;
            this.tbxParametr.KeyPress += new KeyPressEventHandler(this.but_KeyPress);
            // 
            // btnStorno
            // 
            this.btnStorno.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnStorno.Location = new System.Drawing.Point(486, 367);
            this.btnStorno.Name = "btnStorno";
            this.btnStorno.Size = new System.Drawing.Size(149, 55);
            this.btnStorno.TabIndex = 1;
            this.btnStorno.Text = "Storno";
            this.btnStorno.Click += new System.EventHandler(this.btnStorno_Click);
            // 
            // btnOk
            // 
            this.btnOk.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnOk.Location = new System.Drawing.Point(3, 367);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(149, 55);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // FrmParametr_Big
            //
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(638, 425);
            this.ControlBox = false;
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnStorno);
            this.Controls.Add(this.tbxParametr);
            this.Controls.Add(this.lblPopis);
            this.Controls.Add(this.lblInfo);
            this.Name = "FrmParametr_Big";
            this.Text = "Parametr";
            this.Load += new System.EventHandler(this.FrmParametr_Load);
            this.Closed += new System.EventHandler(this.FrmParametr_Closed);
            this.ResumeLayout(false);

        }
        #endregion
        #region private void but_KeyPress( object sender, System.Windows.Forms.KeyPressEventArgs e )
        /// <summary>
        /// Key handler for the text box: Enter behaves like pressing OK, so a keyboard user can
        /// confirm without reaching the button.
        /// </summary>
        private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) {
            char cText = e.KeyChar;

            // Backspace (character 8) is left to the control so the user can still delete
            // characters.
            if (cText == 8)
                return;

            if (cText == '\r' && sender.GetType() == typeof(System.Windows.Forms.Button))
            {
                System.Windows.Forms.Button but = (System.Windows.Forms.Button)sender;
            }
            else if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
            {
              // Only Enter in a text box is acted on; other characters in a text box return below
              // without reaching SetKey.
              if (cText == '\r')
              {
                 TextBox tbx = (TextBox)sender;

                  if (tbx == tbxParametr)
                  {
                      // Marking the key handled stops the text box from processing the Enter
                      // character after OK has run.
                      e.Handled = true;
                      //  volam stisknuti tlacitka OK
                      btnOk_Click(btnOk, e);
                  }
              
              }
              // Text box keys stop here, so only keys from other controls fall through to SetKey.
              return;
            }


            // Keys from controls that are not text boxes, and Enter from a button, are forwarded
            // to SetKey.
            SetKey(cText, e);
        }
        #endregion
        #region public void SetKey( char cText,  System.Windows.Forms.KeyPressEventArgs e )
        public void SetKey( char cText,  System.Windows.Forms.KeyPressEventArgs e )
        {
        }
        #endregion
        #region private void frm_KeyPress( object sender,  System.Windows.Forms.KeyPressEventArgs e )
        /// <summary>
        /// Form-level key handler that passes every character straight to SetKey with no filtering.
        /// </summary>
        private void frm_KeyPress( object sender,  System.Windows.Forms.KeyPressEventArgs e )
        {
            char cText = e.KeyChar;

            SetKey( cText, e );

        }
        #endregion
        #region FrmParametr_Load
        /// <summary>
        /// Nahrani formu
        /// </summary>
        private void FrmParametr_Load(object sender, System.EventArgs e)
        {
            // Resize must run before focusing the text box so the layout is final when input
            // starts.
            NastavVelikostFormulare();

            //pokud se jedna o typ udalosti 200 - tak se jedna o expiraci data
            if (m_nTyp == 200)
                lblPopis.Text="Expirace";

            // Type 300 only relabels the field; unlike 200, its value is not validated before
            // sending.
            if (m_nTyp == 300)
                lblPopis.Text="Šarže";

            // Focus matters beyond convenience: _scanner_Done ignores scans unless this box has
            // focus.
            tbxParametr.Focus();

            // Enables the scanner only once the form is loaded; FrmParametr_Closed disables it
            // again.
            _scanner.EnableBar();
        }
        #endregion

        #region NastavVelikostFormulare
        /// <summary>
        /// Nastavani velikosti a pozice formu, skovani informacni listy
        /// </summary>
        private void NastavVelikostFormulare()
        {                      
            // Switches the form to full screen, then trims 20 pixels off the height below.
            ELLEMEX.WindowsCE.Interop.FullScreen.StartFullScreen(this);
         
            // Example: a form 425 pixels tall becomes 405 pixels tall, with the width unchanged.
            System.Drawing.Size velikost = new Size(this.Size.Width, this.Size.Height-20);

            this.Size = velikost;
        }
        #endregion
        #region scanner_Done
        /// <summary>
        /// Udalost nacteni kodu pomoci skeneru
        /// </summary>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            // Scan handler: it runs only when the text box has focus and nTyp is 200. It validates
            // the code as an expiry date and sends the full scanned code to the web service.
            try
            {
              // Starts at 999 so the form stays open unless the service writes 0 back through the
              // ref argument.
              int nStav=999;

              string szPorCislo;
              string szCisSaze;
              string szCisloList;
              double fKusyCelkem;
              string szCarKodZbAcc;
              string szCisloPaletAcc;
              int nIDRadku;

              szCarKodZbAcc = "";
              szCisloPaletAcc = "";  

              szPorCislo="";
              szCisSaze="";
              szCisloList="";
              fKusyCelkem=0;
              nIDRadku=0;

                // Stored before the focus check, so even an ignored scan replaces the previous
                // code.
                m_szCodeScanner = e.ScannerCode;
                #region zpracování načtené položky
                // Scans that arrive while OK or Storno has focus are dropped without any message.
                if (tbxParametr.Focused)
                {
                    // Scans are processed only for type 200; other types take their value from the
                    // keyboard and the OK button.
                    if (m_nTyp == 200)
                    {
                        // On an invalid date, IsExpiraceDate has already shown a message and
                        // cleared the box, so this method only refocuses the box.
                        if (IsExpiraceDate(m_szCodeScanner))
                        {
                            //pokud je typ 200, tak se jedna o expiraci data - zpracovat samostatne
                            eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_Neplan_V2(m_nIDUser, m_nIDBht, 4, m_szCarKodZb, m_szPaletaIn, 0, "", m_szCodeScanner,
                                ref m_szInfo, ref szPorCislo, ref szCisSaze, ref szCisloList, ref fKusyCelkem, ref szCarKodZbAcc, ref szCisloPaletAcc, ref nIDRadku, ref nStav);

                            // Any non-zero status keeps the form open, beeps and shows the text
                            // for that status so the user can scan again.
                            if (nStav != 0)
                            {
                                // zvukova informace o chybe
                                _scanner.ErrorBeep();

                                MessageBox.Show(cisChyba.GetErrText(nStav));
                                tbxParametr.Focus();
                                return;
                            }
                            // Results are copied only after a zero status, so a failed call leaves
                            // the earlier outputs intact.
                            fPocetOut = fKusyCelkem;
                            szParametr = m_szCodeScanner;

                            // Setting DialogResult closes the modal form and returns OK to the
                            // ShowDialog caller.
                            DialogResult = DialogResult.OK;
                        }
                        else
                            tbxParametr.Focus();
                    }
                }
                #endregion zpracování načtené položky
            
            }
            catch (Exception ex)
            {
                // Any exception, including one from the service call, shows its text followed by a
                // connection-error box, and the form stays open.
                MessageBox.Show(ex.Message);

                // nemame webove sluzby
                MessageBoxButtons buttons;
                DialogResult result;
               
                buttons = MessageBoxButtons.OK;
                // The returned button choice is stored and not read further.
                result = MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);

            }
        }
        #endregion

        #region IsExpiraceDate
        // nečíselný rok, měsíc nebo den se čte jako 0, takže datum neprojde
        private bool IsExpiraceDate(string szText)
        {
            //pokud jsem zadal 6 znaku nebo mam 128
            if (szText != null && szText.Length > 8)  
            {
                // Long codes must begin with "15" or "02"; anything else longer than 8 characters
                // is rejected with the same message.
                if (szText.Substring(0, 2) == "15" || szText.Substring(0, 2) == "02")
                {
                    if (szText.Substring(0, 2) == "15")
                    {
                        // With prefix "15", the date is the six characters after the prefix.
                        // Example: "15250630ABC" gives "250630", which becomes year 2025, month 6,
                        // day 30, and the method returns true.
                        string szOrez6Znaku = szText.Substring(2, 6);

                        if (szOrez6Znaku.Length != 6)
                        {
                            MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                            m_szParametr = "";
                            tbxParametr.Text = "";
                            tbxParametr.Focus();

                            return false;
                        }


                        // A two-digit year is read as 20YY, so "99" becomes 2099 and the code
                        // cannot produce any year before 2000.
                        string ssYYYY = szOrez6Znaku.Substring(0, 2);
                        ssYYYY = "20" + ssYYYY;
                        int.TryParse(ssYYYY, out int nRok);

                        string ssMM = szOrez6Znaku.Substring(2, 2);
                        string ssDD = szOrez6Znaku.Substring(4, 2);
                        int.TryParse(ssMM, out int nMesic);
                        int.TryParse(ssDD, out int nDenMesice);

                        // Months outside 1–12 are rejected here, before DateTime is built.
                        if (nMesic > 0 && nMesic < 13)
                        {
                            try
                            {
                                // Building the DateTime checks the day against the real month
                                // length. Example: "240230" has day 30 in February, so the
                                // constructor throws and the catch rejects it; day 00 is rejected
                                // the same way.
                                DateTime newDate = new DateTime(nRok, nMesic, nDenMesice);
                                m_szParametr = szOrez6Znaku;

                                return true;
                            }
                            catch
                            {
                                MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                                m_szParametr = "";
                                tbxParametr.Text = "";
                                tbxParametr.Focus();

                                return false;
                            }
                        }
                        else
                        {
                            MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                            m_szParametr = "";
                            tbxParametr.Text = "";
                            tbxParametr.Focus();

                            return false;
                        }
                    }
                    else
                    {
                        if (szText.Substring(0, 2) == "02")
                        {
                            // With prefix "02", the date is read from positions 18–23. Texts
                            // shorter than 24 give an empty string, which the length check below
                            // rejects.
                            string szOrez6Znaku = szText.Length >= 24 ? szText.Substring(18, 6) : "";

                            if (szOrez6Znaku.Length != 6)
                            {
                                MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                                m_szParametr = "";
                                tbxParametr.Text = "";
                                tbxParametr.Focus();

                                return false;
                            }


                            string ssYYYY = szOrez6Znaku.Substring(0, 2);
                            ssYYYY = "20" + ssYYYY;
                            int.TryParse(ssYYYY, out int nRok);

                            string ssMM = szOrez6Znaku.Substring(2, 2);
                            string ssDD = szOrez6Znaku.Substring(4, 2);
                            int.TryParse(ssMM, out int nMesic);
                            int.TryParse(ssDD, out int nDenMesice);

                            if (nMesic > 0 && nMesic < 13)
                            {
                                try
                                {
                                    DateTime newDate = new DateTime(nRok, nMesic, nDenMesice);
                                    m_szParametr = szOrez6Znaku;

                                    return true;
                                }
                                catch 
                                {
                                    MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                                    m_szParametr = "";
                                    tbxParametr.Text = "";
                                    tbxParametr.Focus();

                                    return false;
                                }
                            }
                            else
                            {
                                MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                                m_szParametr = "";
                                tbxParametr.Text = "";
                                tbxParametr.Focus();

                                return false;
                            }
                        }
                        else
                        {
                            MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                            m_szParametr = "";
                            tbxParametr.Text = "";
                            tbxParametr.Focus();

                            return false;
                        }               
                    }
                }
                else
                {
                    // Every rejection path does the same four steps: show a message, clear
                    // m_szParametr, empty the text box and focus it, so the caller only needs the
                    // returned false.
                    MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                    m_szParametr = "";
                    tbxParametr.Text = "";
                    tbxParametr.Focus();

                    return false;
                }                
            }
            else
            {
                //ověřím délku kódu
                if (szText.Length == 6)
                {
                    // Texts of up to 8 characters are accepted only at exactly 6, taken whole as
                    // YYMMDD; lengths 7 and 8 fail the check above.
                    string szOrez6Znaku = szText;


                    string ssYYYY = szOrez6Znaku.Substring(0, 2);
                    ssYYYY = "20" + ssYYYY;
                    int.TryParse(ssYYYY, out int nRok);

                    string ssMM = szOrez6Znaku.Substring(2, 2);
                    string ssDD = szOrez6Znaku.Substring(4, 2);
                    int.TryParse(ssMM, out int nMesic);
                    int.TryParse(ssDD, out int nDenMesice);

                    if (nMesic > 0 && nMesic < 13)
                    {
                        try
                        {
                            DateTime newDate = new DateTime(nRok, nMesic, nDenMesice);
                            m_szParametr = szOrez6Znaku;

                            return true;
                        }
                        catch
                        {
                            MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                            m_szParametr = "";
                            tbxParametr.Text = "";
                            tbxParametr.Focus();

                            return false;
                        }
                    }
                    else
                    {
                        MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                        m_szParametr = "";
                        tbxParametr.Text = "";
                        tbxParametr.Focus();

                        return false;
                    }
                }
                else
                {
                    // Covers both short non-six-character input and the shared invalid-format
                    // message for this branch.
                    MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                    m_szParametr = "";
                    tbxParametr.Text = "";
                    tbxParametr.Focus();

                    return false;
                }

            }
        }
        #endregion
        #region ButtonHandlers

        #region btnOk_Click
        /// <summary>
        /// Stisk Tlacitka ok - potvrzeni, zpracování souboru
        /// </summary>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // Unlike the scan path, the status starts at 0, so a call that does not write the
            // status back counts as success.
            int nStav = 0;
            string szPorCislo;
            string szCisSaze;
            string szCisloList;
            double fKusyCelkem;

            szPorCislo = "";
            szCisSaze = "";
            szCisloList = "";
            fKusyCelkem = 0;
            
            

            string szCarKodZbAcc;
            string szCisloPaletAcc;
            int nIDRadku;

            szCarKodZbAcc = "";
            szCisloPaletAcc = "";
            nIDRadku = 0;
       

            // kontrola - pokud je typ 200 = expirace, zpracuji expiraci
            if (m_nTyp == 200)
            {
                // For type 200, a failed date check ends the click silently, because
                // IsExpiraceDate has already informed the user and cleared the box.
                if (IsExpiraceDate(tbxParametr.Text))
                {
                    //pokud je typ 200, tak se jedna o expiraci data - zpracovat samostatne
                    try
                    {
                        // Sends the full text box content, not the six digits isolated by
                        // IsExpiraceDate; the constant 4 and the empty or zero arguments are the
                        // same as in the scan path.
                        eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_Neplan_V2(m_nIDUser, m_nIDBht, 4, m_szCarKodZb, m_szPaletaIn, 0, "", tbxParametr.Text,
                            ref m_szInfo, ref szPorCislo, ref szCisSaze, ref szCisloList, ref fKusyCelkem, ref szCarKodZbAcc, ref szCisloPaletAcc, ref nIDRadku, ref nStav);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                        return;
                    }

                    // A service error keeps the form open with focus in the text box so the user
                    // can correct the value.
                    if (nStav != 0)
                    {
                        // zvukova informace o chybe
                        _scanner.ErrorBeep();

                        MessageBox.Show(cisChyba.GetErrText(nStav));
                        tbxParametr.Focus();
                        return;
                    }

                    // The caller gets the service's piece total and the text exactly as typed.
                    fPocetOut = fKusyCelkem;
                    szParametr = tbxParametr.Text;

                    DialogResult = DialogResult.OK;
                }
            }
            else
            {
                // Other types send whatever is typed, including an empty string, with no local
                // validation.
                try
                {
                    eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_Neplan_V2(m_nIDUser, m_nIDBht, 4, m_szCarKodZb, m_szPaletaIn, 0, "", tbxParametr.Text,
                        ref m_szInfo, ref szPorCislo, ref szCisSaze, ref szCisloList, ref fKusyCelkem, ref szCarKodZbAcc, ref szCisloPaletAcc, ref nIDRadku, ref nStav);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                    return;
                }

               // Same error handling as the type 200 branch: beep, status message, refocus, and no
               // result is stored.
               if (nStav != 0)
               {
                  // zvukova informace o chybe
                  _scanner.ErrorBeep();

                  MessageBox.Show(cisChyba.GetErrText(nStav));
                  tbxParametr.Focus();
                  return;
               }
               fPocetOut = fKusyCelkem;
               szParametr = tbxParametr.Text;

               DialogResult = DialogResult.OK;
            }
     
        }
        #endregion

        #region btnStorno_Click
        /// <summary>
        /// Stisk tlačítka storno - zrušení akce
        /// </summary>
        private void btnStorno_Click(object sender, System.EventArgs e)
        {
            // vrati hodnotu zrusit
            DialogResult = DialogResult.Cancel;
        }


        #endregion
       

        #endregion ButtonHandlers
        #region UnRegisterEvent
        /// <summary>
        /// Registrace udalosti
        /// </summary>
        private void RegisterEventScanner()
        {
            // registrace události načtení čárového kódu
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }
        /// <summary>
        /// Odregistrování udalosti
        /// </summary>
        private void UnRegisterEventScanner()
        {
            // Removal works with a new delegate instance because delegates compare equal by target
            // and method, so the handler added in RegisterEventScanner is found.
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }
        #endregion
        #region FrmParametr_Closed
        /// <summary>
        /// Closing turns the scanner off and unsubscribes, so a later scan cannot reach a closed
        /// form. This runs whether the form ended with OK or Storno.
        /// </summary>
        private void FrmParametr_Closed(object sender, System.EventArgs e)
        {
            _scanner.DisableBar();
            //Odregistrace udalosti
            UnRegisterEventScanner();
        }
        #endregion
    }
}
