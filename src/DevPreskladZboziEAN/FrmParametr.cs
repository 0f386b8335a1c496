/*
 * Prompts a handheld-terminal user for one extra value for an EAN stock move, either typed into a
 * text box or read by the barcode scanner, and submits it to the EAN web service. The caller sets
 * the move inputs (user and terminal ids, item barcode, incoming pallet, nTyp) through properties,
 * shows the form, and reads szParametr, fPocetOut and szInfo back once DialogResult is OK. Typed
 * input goes through btnOk_Click (OK button or Enter) and scanned input through _scanner_Done.
 * Both call BHT_Presun_Zbozi_EAN_Neplan_V2, and when nTyp is 200 they first check the value with
 * IsExpiraceDate. The scanner Done event is subscribed in the constructor and the bar enabled on
 * Load; both are undone in FrmParametr_Closed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevPreskladZboziEAN
{
    /// <summary>
    /// Summary description for FrmParametr.
    /// </summary>
    public class FrmParametr : System.Windows.Forms.Form
    {
        /// <summary>
        /// Last code received from the scanner. It is overwritten on every Done event and copied
        /// into m_szParametr when the service accepts it.
        /// </summary>
        private string m_szCodeScanner;
        private string m_szHeslo;
        private string m_szUser;
        private int m_nIDUser;
        private int m_nIDBht;
        private int m_nIDTask;
        /// <summary>
        /// Mode switch. With 200, every input must pass the expiry-date check and the box is
        /// labelled "Expirace"; 300 only changes the label. Any other value sends input unchecked
        /// and leaves the label empty.
        /// </summary>
        private int m_nTyp;
        private string m_szSluzba;
        private string m_szIPAdresa;
        /// <summary>
        /// Passed by ref to the service on every call, so the service can replace it even when the
        /// call reports an error.
        /// </summary>
        private string m_szInfo;
        /// <summary>
        /// Quantity returned by the service on success. It keeps its previous value when the move
        /// fails.
        /// </summary>
        private double m_fPocetOut;
        private string m_szCarKodZb;
        private string m_szPaletaIn;
        /// <summary>
        /// Result text. IsExpiraceDate sets it to the six extracted digits on a valid date and to
        /// an empty string on any rejection; after the service accepts input, it holds the whole
        /// typed or scanned string.
        /// </summary>
        private string m_szParametr;
        /// <summary>
        /// Created once in the constructor and used to turn service error numbers into message
        /// text.
        /// </summary>
        private DevTerminal.Library.CisChyba m_cisChyba;

        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Label lblPopis;
        private System.Windows.Forms.TextBox tbxParametr;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnStorno;
        private CallWebServicesProject.EANKusWebService eanKusWS;
        /// <summary>
        /// Scanner device passed in by the caller. This form subscribes to its Done event and
        /// enables the bar only while open.
        /// </summary>
        private Scanner.InterfaceDevice.IScanner _scanner;

        /// <summary>
        /// konstruktor třídy FrmParametr
        /// </summary>
        public FrmParametr(Scanner.InterfaceDevice.IScanner scanner, CallWebServicesProject.EANKusWebService eanKusWebService)
        {
            // The Done handler is attached here and stays attached until FrmParametr_Closed
            // removes it, so the caller's scanner holds a reference to this form for as long as it
            // has not been closed.
            _scanner = scanner;
            RegisterEventScanner();

            eanKusWS = eanKusWebService;

            m_nIDTask = 0;
            m_szCodeScanner = "";
            m_cisChyba = new DevTerminal.Library.CisChyba();
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

        }
        #region Uvolnění prostředků

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            base.Dispose( disposing );
        }

        #endregion
        #region Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblInfo = new System.Windows.Forms.Label();
            this.lblPopis = new System.Windows.Forms.Label();
            this.tbxParametr = new System.Windows.Forms.TextBox();
            this.btnStorno = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(2, 2);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(232, 60);
            // 
            // lblPopis
            // 
            this.lblPopis.Location = new System.Drawing.Point(8, 76);
            this.lblPopis.Name = "lblPopis";
            this.lblPopis.Size = new System.Drawing.Size(100, 20);
            // 
            // tbxParametr
            // 
            this.tbxParametr.Location = new System.Drawing.Point(8, 104);
            this.tbxParametr.Name = "tbxParametr";
            this.tbxParametr.Size = new System.Drawing.Size(216, 23);
            this.tbxParametr.TabIndex = 2;
            this.tbxParametr.KeyPress += new System.Windows.Forms.KeyPressEventHandler(but_KeyPress);
            // 
            // btnStorno
            // 
            this.btnStorno.Location = new System.Drawing.Point(126, 208);
            this.btnStorno.Name = "btnStorno";
            this.btnStorno.Size = new System.Drawing.Size(98, 38);
            this.btnStorno.TabIndex = 1;
            this.btnStorno.Text = "Storno";
            this.btnStorno.Click += new System.EventHandler(this.btnStorno_Click);
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(8, 208);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(98, 38);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // FrmParametr
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(236, 257);
            this.ControlBox = false;
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnStorno);
            this.Controls.Add(this.tbxParametr);
            this.Controls.Add(this.lblPopis);
            this.Controls.Add(this.lblInfo);
            this.Name = "FrmParametr";
            this.Text = "Parametr";
            this.Load += new System.EventHandler(this.FrmParametr_Load);
            this.Closed += new System.EventHandler(this.FrmParametr_Closed);
            this.ResumeLayout(false);
        }
        #endregion
        #region protected/private metody formuláře
        /// <summary>
        /// Při Key up eventu
        /// Volá se při stisknutí tlačítka na BHT
        /// </summary>
        private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char chPressChar = e.KeyChar;
            // Backspace returns without setting Handled, so the text box still performs its normal
            // delete.
            if (chPressChar == (char)8)
            {
                return;
            }

            if (chPressChar == '\r' && // zda byl stisknutý ENTER 
                sender.GetType() == typeof(Button)) // Zda je volající tlačítko
            {
                Button but = (Button)sender;
            }
            else
            {
                // For a text box, every key returns here unhandled so typed characters land in the
                // box. Only Enter in tbxParametr is consumed and turned into an OK press, passing
                // the KeyPressEventArgs as the EventArgs.
                if (sender.GetType() == typeof(TextBox))  // Zda je volající textbox
                {
                    if (chPressChar == '\r')
                    {
                        TextBox box = (TextBox)sender;
                        if (box == tbxParametr)
                        {
                            // Marking the key handled stops the Enter character from being
                            // processed by the text box itself.
                            e.Handled = true;
                            btnOk_Click(this.btnOk, e);
                        }
                    }
                    return;
                }
            }
            // nastaví vstup z klávesnice
            SetKey(chPressChar, e);
        }
        /// <summary>
        /// Nastaví vstup z klávesnice zařízení vstup signálem z čtečky
        /// </summary>
        public void SetKey(char cText, KeyPressEventArgs e)
        {
        }
        /// <summary>
        /// obsluhuje stisk klávesy v čtečce
        /// </summary>
        private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char chPressChar = e.KeyChar;
            SetKey(chPressChar, e);
        }
        /// <summary>
        /// obsluha načtení formuláře
        /// </summary>
        private void FrmParametr_Load(object sender, System.EventArgs e)
        {
            // Runs after the caller has set the properties, so m_nTyp decides the label text here
            // and not in the constructor.
            NastavVelikostFormulare();

            if (m_nTyp == 200)
            {
                lblPopis.Text = "Expirace";
            }
            if (m_nTyp == 300)
            {
                lblPopis.Text = "Šarže";
            }

            // Focus goes to tbxParametr, the only state in which _scanner_Done acts on a scan, and
            // the bar is then switched on. DisableBar in FrmParametr_Closed pairs with this call.
            tbxParametr.Focus();
            _scanner.EnableBar();
        }
        //*******************************  Zformátování FrmParametr *************************//
        /// <summary>
        /// Nastaveni velikosti a umisteni formulare na display
        /// </summary>
        private void NastavVelikostFormulare()
        {

            ELLEMEX.WindowsCE.Interop.FullScreen.StartFullScreen(this);
            // After the full-screen call, the height is reduced by 20 pixels and the width kept;
            // for example, a 240 x 320 size becomes 240 x 300.
            Size oSize = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = oSize;

        }
        #endregion
        #region události ICR čtečky
        /// <summary>
        /// obsluha načtení kódu čtečkou
        /// </summary>
        private void _scanner_Done(object sender, Scanner.InterfaceDevice.ActionReadScannerCodeEventArgs e)
        {
            try
            {
                int errNum = 999;
                string szPaleta = "";
                string szIP = "";
                string szIDEan = "";
                double fPocet = 0;
                string szMJK = "";
                string szKodZbExt = "";
                int nIDKodZbExt = 0;


                // Stored before the focus test, so even a scan that is then ignored overwrites
                // m_szCodeScanner.
                m_szCodeScanner = e.ScannerCode;
                // Scans are acted on only while the text box has focus. Otherwise the handler does
                // nothing further.
                if (tbxParametr.Focused == true)
                {
                    if (m_nTyp == 200)
                    {
                        // A rejected date has already shown its message and cleared the box inside
                        // IsExpiraceDate, so the handler only refocuses and returns without
                        // calling the service.
                        if (IsExpiraceDate(m_szCodeScanner) == false)
                        {
                            tbxParametr.Focus();
                            return;
                        }
                    }

                    // The raw scanned code is sent as the parameter, not the six digits
                    // IsExpiraceDate extracted. errNum starts at 999, so only 0 written back by
                    // the service counts as success.
                    eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_Neplan_V2(m_nIDUser, m_nIDBht, 4,
                        m_szCarKodZb, m_szPaletaIn,
                        0, "", m_szCodeScanner,
                        ref m_szInfo,
                        ref szPaleta, ref szIP, ref szIDEan,
                        ref fPocet, ref szMJK, ref szKodZbExt, ref nIDKodZbExt, ref errNum);

                    if (errNum != 0)
                    {
                        // On failure the form stays open with focus back in the box, so the user
                        // can scan or type again.
                        _scanner.ErrorBeep();
                        System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(errNum));
                        tbxParametr.Focus();
                    }
                    else
                    {
                        m_fPocetOut = fPocet;
                        m_szParametr = m_szCodeScanner;
                        // Setting DialogResult on a modal form closes it, which in turn runs
                        // FrmParametr_Closed.
                        this.DialogResult = DialogResult.OK;
                    }

                }
            }

            catch (Exception ex)
            {    //Unexpected exit
                // Any exception in this handler ends here, whether it comes from validation or
                // from the service call. The exception text is shown first, then a fixed
                // connection-error box with an exclamation icon, and the form stays open.
                System.Windows.Forms.MessageBox.Show(ex.Message);
                System.Windows.Forms.MessageBoxButtons buttons = System.Windows.Forms.MessageBoxButtons.OK;
                DialogResult result;

                result = System.Windows.Forms.MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", buttons, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
            }


        }
        #endregion
        /// <summary>
        /// Kontrola zadaného datuma expirace
        /// (nečíselný rok, měsíc nebo den se čte jako 0, takže datum neprojde)
        /// </summary>
        private bool IsExpiraceDate(string szText)
        {
            // Strings longer than 8 characters are read as tagged codes. Prefix 15 takes the six
            // characters after it, prefix 02 takes characters 18 to 23 and needs at least 24
            // characters, and any other prefix is rejected. Shorter input is accepted only when it
            // is exactly six characters long.
            if (szText != null && szText.Length > 8)
            {
                if (szText.Substring(0, 2) == "15" || szText.Substring(0, 2) == "02")
                {
                    if (szText.Substring(0, 2) == "15")
                    {
                        // Example: "1526043012" yields "260430", which is read as year 2026, month
                        // 04, day 30.
                        string szParametr = szText.Substring(2, 6);
                        if (szParametr.Length != 6)
                        {
                            // Every rejection path shows the same message, clears m_szParametr and
                            // the text box, and refocuses the box, so callers only need to check
                            // the return value.
                            System.Windows.Forms.MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                            m_szParametr = "";
                            tbxParametr.Text = "";
                            tbxParametr.Focus();
                            return false;
                        }
                        else
                        {
                            // The two-digit year is always placed in 2000-2099 by prefixing "20".
                            string sRok = szParametr.Substring(0, 2);
                            sRok = "20" + sRok;
                            int.TryParse(sRok, out int iRok);

                            string sMesic = szParametr.Substring(2, 2);
                            string sDen = szParametr.Substring(4, 2);

                            int.TryParse(sMesic, out int iMesic);
                            int.TryParse(sDen, out int iDen);

                            // Month is checked for 1 to 12 before construction. The day is left to
                            // the DateTime constructor, which throws for 0 or for a day past the
                            // end of the month; for example, "260230" fails because February 2026
                            // has no 30th.
                            if (iMesic > 0 && iMesic < 13)
                            {
                                try
                                {
                                    DateTime dtDatum = new DateTime(iRok, iMesic, iDen);
                                    // On success only the six date digits are stored. btnOk_Click
                                    // and _scanner_Done later replace m_szParametr with the full
                                    // input if the service accepts it.
                                    m_szParametr = szParametr;
                                    return true;
                                }
                                catch
                                {
                                    System.Windows.Forms.MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                                    m_szParametr = "";
                                    tbxParametr.Text = "";
                                    tbxParametr.Focus();
                                    return false;
                                }
                            }
                            else
                            {
                                System.Windows.Forms.MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                                m_szParametr = "";
                                tbxParametr.Text = "";
                                tbxParametr.Focus();
                                return false;
                            }
                        }
                    }
                    else
                    {
                        if (szText.Substring(0, 2) == "02")
                        {
                            // Input shorter than 24 characters yields an empty string, which then
                            // fails the length check. A 30-character code starting with 02 uses
                            // its characters 18 to 23 as YYMMDD.
                            string szParametr = szText.Length >= 24 ? szText.Substring(18, 6) : "";
                            if (szParametr.Length != 6)
                            {
                                System.Windows.Forms.MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                                m_szParametr = "";
                                tbxParametr.Text = "";
                                tbxParametr.Focus();
                                return false;
                            }
                            else
                            {
                                // Same YYMMDD rules as in the prefix-15 branch: 20YY year, month 1
                                // to 12, and day validated by DateTime.
                                string sRok = szParametr.Substring(0, 2);
                                sRok = "20" + sRok;
                                int.TryParse(sRok, out int iRok);

                                string sMesic = szParametr.Substring(2, 2);
                                string sDen = szParametr.Substring(4, 2);

                                int.TryParse(sMesic, out int iMesic);
                                int.TryParse(sDen, out int iDen);

                                if (iMesic > 0 && iMesic < 13)
                                {
                                    try
                                    {
                                        DateTime dtDatum = new DateTime(iRok, iMesic, iDen);
                                        m_szParametr = szParametr;
                                        return true;
                                    }
                                    catch
                                    {
                                        System.Windows.Forms.MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                                        m_szParametr = "";
                                        tbxParametr.Text = "";
                                        tbxParametr.Focus();
                                        return false;
                                    }
                                }
                                else
                                {
                                    System.Windows.Forms.MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                                    m_szParametr = "";
                                    tbxParametr.Text = "";
                                    tbxParametr.Focus();
                                    return false;
                                }
                            }
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                            m_szParametr = "";
                            tbxParametr.Text = "";
                            tbxParametr.Focus();
                            return false;
                        }
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                    m_szParametr = "";
                    tbxParametr.Text = "";
                    tbxParametr.Focus();
                    return false;
                }
            }
            else
            {
                // Input of 8 characters or fewer is accepted only as a bare YYMMDD value such as
                // "261231" (31 December 2026); lengths 7 and 8 are rejected.
                if (szText.Length == 6)
                {
                    string szParametr = szText;
                    string sRok = szParametr.Substring(0, 2);
                    sRok = "20" + sRok;
                    int.TryParse(sRok, out int iRok);

                    string sMesic = szParametr.Substring(2, 2);
                    string sDen = szParametr.Substring(4, 2);

                    int.TryParse(sMesic, out int iMesic);
                    int.TryParse(sDen, out int iDen);

                    if (iMesic > 0 && iMesic < 13)
                    {
                        try
                        {
                            DateTime dtDatum = new DateTime(iRok, iMesic, iDen);
                            m_szParametr = szParametr;
                            return true;
                        }
                        catch
                        {
                            System.Windows.Forms.MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                            m_szParametr = "";
                            tbxParametr.Text = "";
                            tbxParametr.Focus();
                            return false;
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                        m_szParametr = "";
                        tbxParametr.Text = "";
                        tbxParametr.Focus();
                        return false;
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Špatný fotmát datumu expirace. Zadejte znovu.");
                    m_szParametr = "";
                    tbxParametr.Text = "";
                    tbxParametr.Focus();
                    return false;
                }
            }
        }
        /// <summary>
        /// Provedení příkazu Ok
        /// </summary>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // Same 999 starting value as in the scanner path, so an error code other than 0 keeps
            // the form open.
            int errNum = 999;
            string szPaleta = "";
            string szIP = "";
            string szIDEan = "";
            double fPocet = 0;
            string szMJK = "";
            string szKodZbExt = "";
            int nIDKodZbExt = 0;

            // In expiry mode an invalid date stops here without a further message, since
            // IsExpiraceDate has already shown one. The service receives the raw text-box content,
            // not the extracted digits.
            if (m_nTyp == 200)
            {
                if (IsExpiraceDate(tbxParametr.Text) == true)
                {
                    // Only the service call is guarded. A thrown exception shows the two messages
                    // and returns with the form still open.
                    try
                    {
                        eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_Neplan_V2(m_nIDUser, m_nIDBht, 4,
                            m_szCarKodZb, m_szPaletaIn,
                            0, "", tbxParametr.Text,
                            ref m_szInfo,
                            ref szPaleta, ref szIP, ref szIDEan,
                            ref fPocet, ref szMJK, ref szKodZbExt, ref nIDKodZbExt, ref errNum);
                    }
                    catch (Exception ex)
                    {
                        System.Windows.Forms.MessageBox.Show(ex.Message);
                        System.Windows.Forms.MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
                        return;
                    }

                    // On an error code, the beep and message leave the form open for another try.
                    // On success, fPocetOut and szParametr are filled before DialogResult closes
                    // the form.
                    if (errNum != 0)
                    {
                        _scanner.ErrorBeep();
                        System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(errNum));
                        tbxParametr.Focus();
                    }
                    else
                    {
                        m_fPocetOut = fPocet;
                        m_szParametr = tbxParametr.Text;
                        this.DialogResult = DialogResult.OK;
                    }
                }
            }
            else
            {
                // Any other nTyp, including 300, sends whatever is in the box without checking,
                // even an empty string.
                try
                {
                    eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_Neplan_V2(m_nIDUser, m_nIDBht, 4,
                         m_szCarKodZb, m_szPaletaIn,
                         0, "", tbxParametr.Text,
                         ref m_szInfo,
                         ref szPaleta, ref szIP, ref szIDEan,
                         ref fPocet, ref szMJK, ref szKodZbExt, ref nIDKodZbExt, ref errNum);
                }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show(ex.Message);
                    System.Windows.Forms.MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
                    return;
                }

                if (errNum != 0)
                {
                    _scanner.ErrorBeep();
                    System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(errNum));
                    tbxParametr.Focus();
                }
                else
                {
                    m_fPocetOut = fPocet;
                    m_szParametr = tbxParametr.Text;
                    this.DialogResult = DialogResult.OK;
                }
            }


        }

        private void btnStorno_Click(object sender, System.EventArgs e)
        {
            // Cancel closes the modal form without calling the service. szParametr and fPocetOut
            // keep whatever they held before.
            this.DialogResult = DialogResult.Cancel;
        }

        #region Registrace a zrušení událostí pro čtečku
        /// <summary>
        /// Registrace události pro scanner
        /// </summary>
        private void RegisterEventScanner()
        {
            // Adds a handler to the caller's scanner. It must be paired with
            // UnRegisterEventScanner, or the scanner keeps delivering scans to this form.
            _scanner.Done += new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
        }
        /// <summary>
        /// Zrušení validace události pro scanner
        /// </summary>
        private void UnRegisterEventScanner()
        {
            // Removing with a new delegate instance works because delegate equality compares
            // target and method, so it matches the one added in RegisterEventScanner.
            _scanner.Done -= new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
        }
        #endregion

        private void FrmParametr_Closed(object sender, System.EventArgs e)
        {
            // Runs on every close, whether through OK, Storno or an accepted scan, so the bar is
            // switched off and the handler detached each time the form goes away.
            _scanner.DisableBar();
            UnRegisterEventScanner();
        }

        #region get, set

        /// <summary>
        /// Incoming pallet sent to the service. Set it before showing the form.
        /// </summary>
        public string szPaletaIn
        {
            get
            {
                return m_szPaletaIn;
            }
            set
            {
                m_szPaletaIn = value;
            }
        }

        /// <summary>
        /// Read after DialogResult.OK to get the accepted input; it is an empty string after a
        /// rejected expiry date.
        /// </summary>
        public string szParametr
        {
            get
            {
                return m_szParametr;
            }
            set
            {
                m_szParametr = value;
            }
        }

        /// <summary>
        /// Item barcode sent with every service call.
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
        /// Can be set before the form is shown and read afterwards, since the service receives the
        /// backing field by ref.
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

        /// <summary>
        /// Passed as the first service argument on each call.
        /// </summary>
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

        /// <summary>
        /// Passed as the second service argument on each call.
        /// </summary>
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
        /// Must be set before the form is shown. Load reads it for the label, and the OK and scan
        /// handlers read it on each input.
        /// </summary>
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
        /// Quantity from the last accepted service call.
        /// </summary>
        public double fPocetOut
        {
            get
            {
                return m_fPocetOut;
            }
            set
            {
                m_fPocetOut = value;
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

        /// <summary>
        /// Read-only; returns the instance built in the constructor.
        /// </summary>
        public DevTerminal.Library.CisChyba cisChyba
        {
            get
            {
                return m_cisChyba;
            }
        }

        #endregion


        System.Globalization.CultureInfo _CultureInfo;
        /// <summary>
        /// Plain stored value. The parsing in IsExpiraceDate calls int.TryParse without a culture
        /// argument and so uses the current thread culture.
        /// </summary>
        public System.Globalization.CultureInfo CultureInfo
        {
            get => _CultureInfo;
            set => _CultureInfo = value;
        }
    }
}
