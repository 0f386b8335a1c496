/*
 * Drives a scanner-terminal form that steps through rows served by the EANKusWebService call
 * BHT_Presun_Zbozi_EAN_V2, where an integer mode argument selects the action. Load checks the
 * assembly version, fetches the first row with mode 1 and fills the read-only boxes. It also keeps
 * the row ID (m_lIDPresunLoto) and the m_lEAN flag in fields, because every later call needs them.
 * Scans arrive through the scanner's Done event and go to SendKod, which routes each one by the
 * focused text box, so focus decides the next step: tbxZPalety, then tbxEanZbozi (only when m_lEAN
 * is 1), then tbxNaPaletu. Buttons and the '0'/'1' keys send modes 4, 5, 6 or 7 for the stored row
 * ID; Storno, Nenalezeno and Jiný reg. then show the next row, and Konec closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using CallWebServicesProject;
using DevTerminal.Library;
using ELLEMEX.WindowsCE.Interop;

using System.Text.RegularExpressions;

namespace DevPreskladZboziEAN
{
    /// <summary>
    /// The scanner event handlers are registered in the constructor and unregistered in Closed, so
    /// each instance holds the scanner hook for as long as it is open.
    /// </summary>
    public class FrmPrZboziEAN : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Label lblPozice;
        private System.Windows.Forms.Label lblZPalety;
        private System.Windows.Forms.TextBox tbxZPalety;
        private System.Windows.Forms.TextBox tbxNazevZb;
        private System.Windows.Forms.TextBox tbxCisloZb;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lblPocet;
        private System.Windows.Forms.TextBox tbxPocet;
        private System.Windows.Forms.Label lblJedn;
        private System.Windows.Forms.Label lblNaPaletu;
        private System.Windows.Forms.TextBox tbxNaPaletu;
        private System.Windows.Forms.Button btnStorno;
        private System.Windows.Forms.TextBox tbxPozice;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnNenalezeno;
        private System.Windows.Forms.TextBox tbxPoziceDo;
        private System.Windows.Forms.TextBox tbxEanZbozi;
        private System.Windows.Forms.Button btnKonec;
        private Button btnNotEAN;
        private Button btnJinyRegal;

        #region Deklarace proměnných
        string m_szHeslo;
        string m_szUser;
        int m_nIDUser;
        int m_nIDBht;
        int m_nIDTask;
        int m_nTyp;
        string m_szSluzba;
        string m_szIPAdresa;

        /// <summary>
        /// Row ID returned by the service with each row. It is passed back in modes 2 to 7, so it
        /// must always belong to the row on screen.
        /// </summary>
        int m_lIDPresunLoto;
        /// <summary>
        /// Flag returned with each row. When it is 1, ReadPaleta sends focus to tbxEanZbozi so the
        /// goods code must be scanned; any other value skips straight to tbxNaPaletu.
        /// </summary>
        int m_lEAN;
        /// <summary>
        /// Text before the last '|' of the service's cislo output. It is also shown in tbxEanZbozi.
        /// </summary>
        string m_szCarKodZbozi;
        #endregion

        #region Deklarace tříd z Library
        /// <summary>
        /// Turns the service's numeric error codes into message text for MessageBox.
        /// </summary>
        CisChyba m_cisChyba;
        ValidVersion m_ValidVersion;
        #endregion

        #region Deklarace WebServices
        /// <summary>
        /// Both services are created in Load from szIPAdresa and szSluzba, so those properties must
        /// be set before the form loads.
        /// </summary>
        EANKusWebService eanKusWS;
        TerminalWebService terminalWS ;
        #endregion

        #region Deklarace scanner
        /// <summary>
        /// Created in the constructor; DisableBar/EnableBar around each scan stop a second code
        /// from arriving while one is being handled.
        /// </summary>
        private Scanner.InterfaceDevice.IScanner _scanner;
        #endregion

        /// <summary>
        /// Settings the caller fills before showing the form. nIDUser and nIDBht go into every
        /// service call, and nIDTask goes into every call after Load.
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
        /// Set to 0 by the constructor. Load passes a literal 0 rather than this value, and the
        /// later calls pass it through.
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

        public CisChyba cisChyba
        {
            get
            {
                return m_cisChyba;
            }
        }

        private CultureInfo m_cultureInfo;

        public CultureInfo CultureInfo
        {
            get { return m_cultureInfo; }
            set { m_cultureInfo = value; }
        }

        /// <summary>
        /// Order matters here. The controls must exist before the scanner is hooked, and
        /// RegisterEventScanner only attaches _scanner_Done after the device-level
        /// RegisteredEventScanner call.
        /// </summary>
        public FrmPrZboziEAN()
        {
            m_nIDTask = 0;
            m_cisChyba = new CisChyba();

            InitializeComponent();
            // Create Scanner Instance
            _scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
            _scanner.RegisteredEventScanner();

            RegisterEventScanner();
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Besides layout, this wires but_KeyPress to the editable boxes and to the Storno and
        /// Nenalezeno buttons, and wires the form's Load, Closed and KeyPress events. All input
        /// boxes are ReadOnly, so their text comes from the service or from scans, not from typing.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblInfo = new System.Windows.Forms.Label();
            this.lblPozice = new System.Windows.Forms.Label();
            this.tbxPozice = new System.Windows.Forms.TextBox();
            this.lblZPalety = new System.Windows.Forms.Label();
            this.tbxZPalety = new System.Windows.Forms.TextBox();
            this.tbxEanZbozi = new System.Windows.Forms.TextBox();
            this.tbxNazevZb = new System.Windows.Forms.TextBox();
            this.tbxCisloZb = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.lblPocet = new System.Windows.Forms.Label();
            this.tbxPocet = new System.Windows.Forms.TextBox();
            this.lblJedn = new System.Windows.Forms.Label();
            this.lblNaPaletu = new System.Windows.Forms.Label();
            this.tbxNaPaletu = new System.Windows.Forms.TextBox();
            this.btnStorno = new System.Windows.Forms.Button();
            this.btnNenalezeno = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.tbxPoziceDo = new System.Windows.Forms.TextBox();
            this.btnKonec = new System.Windows.Forms.Button();
            this.btnNotEAN = new System.Windows.Forms.Button();
            this.btnJinyRegal = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(4, 3);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(228, 17);
            // 
            // lblPozice
            // 
            this.lblPozice.Location = new System.Drawing.Point(4, 28);
            this.lblPozice.Name = "lblPozice";
            this.lblPozice.Size = new System.Drawing.Size(52, 14);
            this.lblPozice.Text = "Pozice";
            // 
            // tbxPozice
            // 
            this.tbxPozice.Location = new System.Drawing.Point(64, 28);
            this.tbxPozice.Name = "tbxPozice";
            this.tbxPozice.ReadOnly = true;
            this.tbxPozice.Size = new System.Drawing.Size(132, 23);
            this.tbxPozice.TabIndex = 18;
            this.tbxPozice.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // lblZPalety
            // 
            this.lblZPalety.Location = new System.Drawing.Point(4, 52);
            this.lblZPalety.Name = "lblZPalety";
            this.lblZPalety.Size = new System.Drawing.Size(56, 23);
            this.lblZPalety.Text = "Z palety";
            // 
            // tbxZPalety
            // 
            this.tbxZPalety.Location = new System.Drawing.Point(64, 52);
            this.tbxZPalety.Name = "tbxZPalety";
            this.tbxZPalety.ReadOnly = true;
            this.tbxZPalety.Size = new System.Drawing.Size(132, 23);
            this.tbxZPalety.TabIndex = 16;
            this.tbxZPalety.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // tbxEanZbozi
            // 
            this.tbxEanZbozi.Location = new System.Drawing.Point(64, 76);
            this.tbxEanZbozi.Name = "tbxEanZbozi";
            this.tbxEanZbozi.ReadOnly = true;
            this.tbxEanZbozi.Size = new System.Drawing.Size(132, 23);
            this.tbxEanZbozi.TabIndex = 12;
            this.tbxEanZbozi.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // tbxNazevZb
            // 
            this.tbxNazevZb.Enabled = false;
            this.tbxNazevZb.Location = new System.Drawing.Point(64, 124);
            this.tbxNazevZb.Name = "tbxNazevZb";
            this.tbxNazevZb.ReadOnly = true;
            this.tbxNazevZb.Size = new System.Drawing.Size(162, 23);
            this.tbxNazevZb.TabIndex = 13;
            // 
            // tbxCisloZb
            // 
            this.tbxCisloZb.AcceptsTab = true;
            this.tbxCisloZb.Enabled = false;
            this.tbxCisloZb.Location = new System.Drawing.Point(64, 100);
            this.tbxCisloZb.Name = "tbxCisloZb";
            this.tbxCisloZb.ReadOnly = true;
            this.tbxCisloZb.Size = new System.Drawing.Size(162, 23);
            this.tbxCisloZb.TabIndex = 14;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(4, 80);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(52, 17);
            this.label6.Text = "Zboží";
            // 
            // lblPocet
            // 
            this.lblPocet.Location = new System.Drawing.Point(4, 152);
            this.lblPocet.Name = "lblPocet";
            this.lblPocet.Size = new System.Drawing.Size(40, 16);
            this.lblPocet.Text = "Počet";
            // 
            // tbxPocet
            // 
            this.tbxPocet.Location = new System.Drawing.Point(64, 148);
            this.tbxPocet.Name = "tbxPocet";
            this.tbxPocet.ReadOnly = true;
            this.tbxPocet.Size = new System.Drawing.Size(132, 23);
            this.tbxPocet.TabIndex = 10;
            this.tbxPocet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // lblJedn
            // 
            this.lblJedn.Location = new System.Drawing.Point(208, 152);
            this.lblJedn.Name = "lblJedn";
            this.lblJedn.Size = new System.Drawing.Size(24, 16);
            // 
            // lblNaPaletu
            // 
            this.lblNaPaletu.Location = new System.Drawing.Point(4, 176);
            this.lblNaPaletu.Name = "lblNaPaletu";
            this.lblNaPaletu.Size = new System.Drawing.Size(68, 19);
            this.lblNaPaletu.Text = "Na paletu";
            // 
            // tbxNaPaletu
            // 
            this.tbxNaPaletu.Location = new System.Drawing.Point(64, 172);
            this.tbxNaPaletu.Name = "tbxNaPaletu";
            this.tbxNaPaletu.ReadOnly = true;
            this.tbxNaPaletu.Size = new System.Drawing.Size(104, 23);
            this.tbxNaPaletu.TabIndex = 7;
            this.tbxNaPaletu.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // btnStorno
            // 
            this.btnStorno.Location = new System.Drawing.Point(8, 232);
            this.btnStorno.Name = "btnStorno";
            this.btnStorno.Size = new System.Drawing.Size(64, 24);
            this.btnStorno.TabIndex = 6;
            this.btnStorno.Text = "&0 Storno";
            this.btnStorno.Click += new System.EventHandler(this.btnStorno_Click);
            this.btnStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // btnNenalezeno
            // 
            this.btnNenalezeno.Location = new System.Drawing.Point(80, 232);
            this.btnNenalezeno.Name = "btnNenalezeno";
            this.btnNenalezeno.Size = new System.Drawing.Size(92, 24);
            this.btnNenalezeno.TabIndex = 5;
            this.btnNenalezeno.Text = "&1 Nenalezeno";
            this.btnNenalezeno.Click += new System.EventHandler(this.btnNenalezeno_Click);
            this.btnNenalezeno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(4, 204);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 19);
            this.label1.Text = "Pozice do";
            // 
            // tbxPoziceDo
            // 
            this.tbxPoziceDo.Location = new System.Drawing.Point(64, 200);
            this.tbxPoziceDo.Name = "tbxPoziceDo";
            this.tbxPoziceDo.ReadOnly = true;
            this.tbxPoziceDo.Size = new System.Drawing.Size(104, 23);
            this.tbxPoziceDo.TabIndex = 3;
            // 
            // btnKonec
            // 
            this.btnKonec.Location = new System.Drawing.Point(180, 232);
            this.btnKonec.Name = "btnKonec";
            this.btnKonec.Size = new System.Drawing.Size(48, 24);
            this.btnKonec.TabIndex = 2;
            this.btnKonec.Text = "Konec";
            this.btnKonec.Click += new System.EventHandler(this.btnKonec_Click);
            // 
            // btnNotEAN
            // 
            this.btnNotEAN.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular);
            this.btnNotEAN.Location = new System.Drawing.Point(4, 100);
            this.btnNotEAN.Name = "btnNotEAN";
            this.btnNotEAN.Size = new System.Drawing.Size(52, 40);
            this.btnNotEAN.TabIndex = 1;
            this.btnNotEAN.Text = "EAN";
            this.btnNotEAN.Click += new System.EventHandler(this.btnNotEAN_Click);
            // 
            // btnJinyRegal
            // 
            this.btnJinyRegal.Location = new System.Drawing.Point(172, 172);
            this.btnJinyRegal.Name = "btnJinyRegal";
            this.btnJinyRegal.Size = new System.Drawing.Size(56, 48);
            this.btnJinyRegal.TabIndex = 0;
            this.btnJinyRegal.Text = "Jiný reg.";
            this.btnJinyRegal.Click += new System.EventHandler(this.btnJinyRegal_Click);
            // 
            // FrmPrZboziEAN
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(234, 263);
            this.ControlBox = false;
            this.Controls.Add(this.btnJinyRegal);
            this.Controls.Add(this.btnNotEAN);
            this.Controls.Add(this.btnKonec);
            this.Controls.Add(this.tbxPoziceDo);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnNenalezeno);
            this.Controls.Add(this.btnStorno);
            this.Controls.Add(this.tbxNaPaletu);
            this.Controls.Add(this.lblNaPaletu);
            this.Controls.Add(this.lblJedn);
            this.Controls.Add(this.tbxPocet);
            this.Controls.Add(this.lblPocet);
            this.Controls.Add(this.tbxEanZbozi);
            this.Controls.Add(this.tbxNazevZb);
            this.Controls.Add(this.tbxCisloZb);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.tbxZPalety);
            this.Controls.Add(this.lblZPalety);
            this.Controls.Add(this.tbxPozice);
            this.Controls.Add(this.lblPozice);
            this.Controls.Add(this.lblInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmPrZboziEAN";
            this.Text = "Přeskladnění zboží EAN";
            this.Load += new System.EventHandler(this.FrmPreskladZboziEAN_Load);
            this.Closed += new System.EventHandler(this.FrmPrZboziEAN_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmPrZboziEAN_KeyPress);
            this.ResumeLayout(false);

        }
        #endregion

        #region Události formuláře
        /// <summary>
        /// Sets up both web services, validates the version, then loads the first row with mode 1.
        /// Any exception shows the message plus a connection warning and closes the form.
        /// </summary>
        private void FrmPreskladZboziEAN_Load(object sender, System.EventArgs e)
        {
            try
            {
                NastavVelikostFormulare();

                //vytvoření web service pro práci s terminálem
                terminalWS = new TerminalWebService();
                terminalWS.IPAdress = m_szIPAdresa;
                terminalWS.ServiceName = m_szSluzba;
                terminalWS.InitializeWebService();

                //Inicializace Eanweb sluzby
                eanKusWS = new EANKusWebService();
                eanKusWS.IPAdress = m_szIPAdresa;
                eanKusWS.ServiceName = m_szSluzba;
                eanKusWS.InitializeWebService();

                //vytvoření validace verzí dll
                m_ValidVersion = new ValidVersion(terminalWS);

                //Načtení aktuálního assembly
                System.Reflection.Assembly mSestava = System.Reflection.Assembly.GetExecutingAssembly();

                //Provedení validace verzí
                int nKontrola = m_ValidVersion.CheckVersion(mSestava);

                // Only RET_VERSION_OK and RET_SHOULD_UPDATE let the form continue. Any other
                // result closes it with DialogResult.Cancel before the service is called.
                if (nKontrola != (int)ValidVersion.Errors.RET_VERSION_OK && nKontrola != (int)ValidVersion.Errors.RET_SHOULD_UPDATE)
                {
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                    return;
                }

                string paleta = "";
                string pozice = "";
                string zbozi = "";
                string nazev = "";

                int n1 = 0;

                double pocet = 0;

                string naPaletu = "";
                string cislo = "";
                string info = "";
                string m_szPoziceDo = "";
                // These locals shadow the fields of the same names. The out values land here and
                // are copied into the fields further down with an explicit this. prefix.
                int m_lIDPresunLoto = 0;
                int m_lEAN = 0;


                //Inicializace ->přebrání informací o scanu
                int chyba = eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_V2(nIDUser, nIDBht, 0, 1, "", "", 0,0,"", out cislo, out pozice, out paleta, out zbozi, out nazev, out pocet, out naPaletu, out m_szPoziceDo, out m_lIDPresunLoto, out m_lEAN, out info, out n1);

                // A non-zero chyba is an error code. The form stays open with empty boxes and the
                // scanner bar is not enabled.
                if (chyba != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(chyba));
                }
                else
                {
                    string m_szCarKodZbozi = String.Empty;
                    string cislo2 = String.Empty;

                    //ROZSEKÁ eanový kód na číslo a textový kód
                    if (!string.IsNullOrEmpty(cislo))
                    {
                        // Splits on the last '|'. For example, "123456|Info" gives m_szCarKodZbozi
                        // "123456" and cislo2 "Info". If there is no '|', LastIndexOf returns -1,
                        // Substring(0, -1) throws, and the catch below handles it.
                        int najdi = cislo.LastIndexOf("|");
                        m_szCarKodZbozi = cislo.Substring(0, najdi);
                        cislo2 = cislo.Substring(najdi + 1, cislo.Length - (najdi + 1));
                    }

                    // pracovnik posle na pozici Pozice = 5659 se zbozim = 248 pocet 20 ks pracovnik td je povinny najit zbozi a pozici... 
                    // pocet vam nesedi pocet neco jineho nez je ve skladu nebo jiny regal muze se udalat po dohode nebo pristci tak se udalat nesklada, proste skonci stisknutim tl. nenalezeno..a vrati se na zacatek

                    //Vyplnění proměnných formuláře
                    lblInfo.Text = cislo2;
                    tbxPozice.Text = pozice;
                    tbxZPalety.Text = paleta;
                    tbxCisloZb.Text = zbozi;
                    tbxNazevZb.Text = nazev;
                    tbxPocet.Text = pocet.ToString();
                    tbxNaPaletu.Text = naPaletu;
                    tbxPoziceDo.Text = m_szPoziceDo;

                    // this. is needed because the locals above hide the fields, and later calls
                    // rely on these stored values.
                    this.m_lIDPresunLoto = m_lIDPresunLoto;
                    this.m_szCarKodZbozi = m_szCarKodZbozi;
                    tbxEanZbozi.Text = m_szCarKodZbozi;
                    this.m_lEAN = m_lEAN;
                    
                    // Focus on tbxZPalety makes the next scan go to ReadPaleta via SendKod.
                    tbxZPalety.Focus();

                    _scanner.EnableBar();
                    
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBoxButtons but = MessageBoxButtons.OK;
                DialogResult dlgRes = MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", but, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                this.Close();
            }
        }

        #endregion

        #region Definice pomocných metod
        /// <summary>
        /// Goes full screen, then takes 20 pixels off the height. For example, a 320-pixel-high
        /// form ends up 300 pixels high.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            //Pro Zebru
            FullScreen.StartFullScreen(this);
            Size sz = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = sz;
        }

        /// <summary>
        /// Zjištění zda vstupní řetězec je číslo
        /// </summary>
        /// <param name="numberString">Vstupní řetězec</param>
        internal static bool IsNumeric(string numberString)
        {
            // An empty string returns true because the loop never runs. Char.IsNumber also accepts
            // Unicode numeric characters beyond '0'-'9'.
            char[] characters = numberString.ToCharArray();
            for (int i = 0; i < characters.Length; i++)
                if (!Char.IsNumber(characters[i]))
                    return false;

            return true;
        }

        /// <summary>
        /// Zjištění zda vstupní řetězec obsahuje pouze znaky
        /// </summary>
        /// <param name="numberString">Vstupní řetězec</param>
        internal static bool IsAlpha(string numberString)
        {
            // As with IsNumeric, an empty string returns true. Char.IsLetter accepts any Unicode
            // letter.
            char[] characters = numberString.ToCharArray();
            for (int i = 0; i < characters.Length; i++)
                if (!Char.IsLetter(characters[i]))
                    return false;

            return true;
        }
        #endregion

        /// <summary>
        /// Only the displayed text is cleared. m_lIDPresunLoto, m_lEAN and m_szCarKodZbozi keep
        /// their values, which the callers still need.
        /// </summary>
        private void ClearForm()
        {
            lblInfo.Text = "";
            tbxPozice.Text = "";
            tbxZPalety.Text = "";
            tbxEanZbozi.Text = "";
            tbxNazevZb.Text = "";
            tbxCisloZb.Text = "";
            tbxPocet.Text = "";
            tbxNaPaletu.Text = "";
            tbxPoziceDo.Text = "";
        }

        private void btnStorno_Click(object sender, System.EventArgs e)
        {
            // Clearing first does not lose the row, because the service call below reads
            // this.m_lIDPresunLoto, not the boxes.
            ClearForm();
           
            //Načtení nového řádku
            string cislo = "";
            string pozice = "";
            string paleta = "";
            string zbozi  = "";
            string nazev  = "";
            
            double pocet =0;
            
            string naPaletu   = "";
            string info   = "";
            string m_szPoziceDo = "";
            
            int m_lEAN = 0;
            int m_lIDPresunLoto = 0;
            int n1 = 0;


            try
            {
                // Mode 4 is sent for the current row ID. Only if it succeeds is mode 1 called to
                // fetch the next row.
                int chyba =eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_V2(nIDUser, nIDBht, m_nIDTask, 4, "", "", 0, this.m_lIDPresunLoto, ""
					, out cislo, out pozice, out paleta, out zbozi, out nazev, out pocet, out naPaletu, out m_szPoziceDo
					, out m_lIDPresunLoto, out m_lEAN, out info, out n1);
                if (chyba == 0)
                {
					chyba = eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_V2(nIDUser, nIDBht, nIDTask, 1, "", "", 0, 0, "", out cislo, out pozice, out paleta, out zbozi, out nazev, out pocet, out naPaletu, out m_szPoziceDo, out m_lIDPresunLoto, out m_lEAN, out info, out n1);
                    if (chyba != 0)
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(cisChyba.GetErrText(chyba));
                        // If the next row cannot be loaded, DialogResult is set to OK, which ends
                        // a modal form. _scanner_Done then leaves the bar disabled because
                        // DialogResult is no longer None.
                        DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        string m_szCarKodZbozi = String.Empty;
                        string cislo2 = String.Empty;

                        //ROZSEKÁ eanový kód na číslo a textový kód
                        if (!string.IsNullOrEmpty(cislo))
                        {
                            // Same split as in Load: text before the last '|' goes to tbxEanZbozi,
                            // text after it goes to lblInfo.
                            int najdi = cislo.LastIndexOf("|");
                            m_szCarKodZbozi = cislo.Substring(0, najdi);
                            cislo2 = cislo.Substring(najdi + 1, cislo.Length - (najdi + 1));
                        }

                        //Načtení nového řádku
                        lblInfo.Text = cislo2;
                        tbxPozice.Text = pozice;
                        tbxZPalety.Text = paleta;
                        tbxCisloZb.Text = zbozi;
                        tbxNazevZb.Text = nazev;
                        tbxPocet.Text = pocet.ToString();
                        tbxNaPaletu.Text = naPaletu;
                        tbxPoziceDo.Text = m_szPoziceDo;
                        this.m_lIDPresunLoto = m_lIDPresunLoto;
                        this.m_szCarKodZbozi = m_szCarKodZbozi;
                        tbxEanZbozi.Text = m_szCarKodZbozi;
                        this.m_lEAN = m_lEAN;

                        tbxZPalety.Focus();
                    }
                }
                else
                {
                    // When mode 4 itself fails, the boxes stay cleared and the stored row ID is
                    // unchanged, so Storno can be tried again.
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(chyba));
                    tbxEanZbozi.Focus();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBoxButtons but = MessageBoxButtons.OK;
                DialogResult dlgRes = MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", but, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
            
        }



        /// <summary>
        /// Runs for each scanned code. The bar is disabled while SendKod works, and errors are
        /// caught here so the event source does not see them.
        /// </summary>
        private void _scanner_Done(object sender, Scanner.InterfaceDevice.ActionReadScannerCodeEventArgs e)
        {
            try
            {
                _scanner.DisableBar();
                SendKod(e.ScannerCode);
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show("Zachycena chyba: " + ex.Message, "!!! Chyba !!!");
            }
            finally
            {
                // The bar is re-enabled only while the form is still running. Once a handler has
                // set DialogResult (for example OK when no next row loads), scanning stays off.
                if (DialogResult == DialogResult.None)
                    _scanner.EnableBar();
            }
        }

        /// <summary>
        /// The scan must equal the text of tbxZPalety exactly. On a match, focus moves to the next
        /// step chosen by m_lEAN; on a mismatch, focus stays so the next scan retries the same
        /// step.
        /// </summary>
        private void ReadPaleta(string szPaleta)
        {
            if (szPaleta == tbxZPalety.Text)
            {
                if (m_lEAN == 1)
                {
                    tbxEanZbozi.Focus();
                }
                else
                {
                    tbxNaPaletu.Focus();
                }
            }
            else
            {
                _scanner.ErrorBeep();
                MessageBox.Show("Špatné číslo palety.");
                tbxZPalety.Focus();
            }
        }

        /// <summary>
        /// Validates a scanned goods code with mode 2. On success, focus moves to tbxNaPaletu so
        /// the following scan is handled by ReadNaPaletu.
        /// </summary>
        private void ReadZbozi(string szCarKodZbozi)
        {
            string cislo = "";
            string pozice = "";
            string paleta = "";
            string zbozi  = "";
            string nazev  = "";

            double pocet =0;

            string naPaletu   = "";
            string info   = "";
            string m_szPoziceDo = "";

            int m_lIDPresunLoto =0;
            int m_lEAN =0;
            int n1 = 0;

			string  car_kod = szCarKodZbozi;
			string  normal_code = String.Empty;

            // Keeps only the characters that JeCislo accepts (letters, digits, _, \, +, -, space,
            // ., /, %, parentheses, comma). For example, "AB-12#*" becomes "AB-12".
            for (int i = 0; (i < car_kod.Length); i = (i + 1))
            {
                if (JeCislo(car_kod.Substring(i, 1)))
                    normal_code = (normal_code
                                + car_kod.Substring(i, 1));
            }


            try
            {
                // Sends the filtered code, tbxCisloZb.Text and tbxNaPaletu.Text together with the
                // stored row ID. The out values go into locals, so the fields and the boxes are
                // not changed.
                int chyba = eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_V2(nIDUser, nIDBht, m_nIDTask, 2, normal_code, tbxCisloZb.Text, 0, this.m_lIDPresunLoto, tbxNaPaletu.Text
					, out cislo, out pozice, out paleta, out zbozi, out nazev, out pocet, out naPaletu, out m_szPoziceDo
					, out m_lIDPresunLoto, out m_lEAN, out info, out n1);
                if (chyba == 0)
                {
                    tbxNaPaletu.Focus();
                }
                else
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(chyba));
                    tbxEanZbozi.Focus();
                    return;
                }

                // A second check after the service accepts the code: tbxEanZbozi.Text must equal
                // the nazev returned. Otherwise the text for error code 77 is shown and focus goes
                // back to tbxEanZbozi.
                if (tbxEanZbozi.Text == nazev)
                {
                    tbxNaPaletu.Focus();
                }
                else
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(77));
                    tbxEanZbozi.Focus();
                }



            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBoxButtons but = MessageBoxButtons.OK;
                DialogResult dlgRes = MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", but, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }

        }

        /// <summary>
        /// Final step for a row. The scanned code must equal tbxNaPaletu.Text; then mode 3 is sent,
        /// and on success mode 1 loads the next row.
        /// </summary>
        private void ReadNaPaletu(string szKodNaPaletu)
        {
            string cislo = "";
            string pozice = "";
            string paleta = "";
            string zbozi = "";
            string nazev = "";

            double pocet = 0;

            string naPaletu = "";
            string info = "";
            string m_szPoziceDo = "";

            int m_lIDPresunLoto = 0;
            int m_lEAN = 0;
            int n1 = 0;

            try
            {
                //zkontroluje se
                if (tbxNaPaletu.Text == szKodNaPaletu)
                {
					// Mode 3 sends the current tbxEanZbozi and tbxCisloZb text and the stored row
					// ID. It must run before ClearForm or the refill below, because those replace
					// the text it reads.
					int chyba = eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_V2(nIDUser, nIDBht, m_nIDTask, 3, tbxEanZbozi.Text, tbxCisloZb.Text, 0, this.m_lIDPresunLoto, tbxNaPaletu.Text, out cislo, out pozice, out paleta, out zbozi, out nazev, out pocet, out naPaletu, out m_szPoziceDo, out m_lIDPresunLoto, out m_lEAN, out info, out n1);
                    if (chyba == 0)
                    {
						// Loads the next row the same way Storno and Nenalezeno do. If this fails,
						// DialogResult OK ends the form.
						chyba = eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_V2(nIDUser, nIDBht, nIDTask, 1, "", "", 0, 0, "", out cislo, out pozice, out paleta, out zbozi, out nazev, out pocet, out naPaletu, out m_szPoziceDo, out m_lIDPresunLoto, out m_lEAN, out info, out n1);
                        if (chyba != 0)
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(cisChyba.GetErrText(chyba));
                            DialogResult = DialogResult.OK;
                        }
                        else
                        {
                            string m_szCarKodZbozi = String.Empty;
                            string cislo2 = String.Empty;

                            //ROZSEKÁ eanový kód na číslo a textový kód
                            if (!string.IsNullOrEmpty(cislo))
                            {
                                int najdi = cislo.LastIndexOf("|");
                                m_szCarKodZbozi = cislo.Substring(0, najdi);
                                cislo2 = cislo.Substring(najdi + 1, cislo.Length - (najdi + 1));
                            }

                            //Načtení nového řádku
                            lblInfo.Text = cislo2;
                            tbxPozice.Text = pozice;
                            tbxZPalety.Text = paleta;
                            tbxCisloZb.Text = zbozi;
                            tbxNazevZb.Text = nazev;
                            tbxPocet.Text = pocet.ToString();
                            tbxNaPaletu.Text = naPaletu;
                            tbxPoziceDo.Text = m_szPoziceDo;
                            this.m_lIDPresunLoto = m_lIDPresunLoto;
                            this.m_szCarKodZbozi = m_szCarKodZbozi;
                            tbxEanZbozi.Text = m_szCarKodZbozi;
                            this.m_lEAN = m_lEAN;

                            tbxZPalety.Focus();
                        }
                    }
                    else
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(cisChyba.GetErrText(chyba));
                        tbxNaPaletu.Focus();
                    }
                }
                else
                {
                    // A wrong code only beeps and keeps focus on tbxNaPaletu. No service call is
                    // made.
                    _scanner.ErrorBeep();
                    MessageBox.Show("Špatné číslo palety.");
                    tbxNaPaletu.Focus();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBoxButtons but = MessageBoxButtons.OK;
                DialogResult dlgRes = MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", but, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Shared KeyPress handler for the input boxes and the two numbered buttons. Enter on
        /// Storno or Nenalezeno is turned into '0' or '1' so that SetKey runs the same action as
        /// the shortcut digit.
        /// </summary>
        private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char cKey = e.KeyChar;

            // Backspace is passed through untouched and never reaches SetKey.
            if ((cKey == (char)8)) // Backspace
                return;

            if (cKey == (char)13 && sender.GetType() == typeof(Button))
            {
                Button but = (Button)sender;
                if (but == btnStorno)
                    cKey = '0';
                else
                    if (but == btnNenalezeno)
                    cKey = '1';
            }

            else if (sender.GetType() == typeof(TextBox))
            {
                // Enter moves focus down the chain tbxPozice → tbxZPalety → tbxEanZbozi → tbxPocet
                // → tbxNaPaletu → btnNenalezeno. tbxPoziceDo has no KeyPress hook, so it is not
                // part of the chain.
                if (cKey == (char)13)
                {
                    TextBox tb = (TextBox)sender;
                    if (tb == tbxPozice)
                    {
                        e.Handled = true;
                        tbxZPalety.Focus();
                        tbxZPalety.SelectAll();
                    }
                    else
                        if (tb == tbxZPalety)
                    {
                        e.Handled = true;
                        tbxEanZbozi.Focus();
                    }
                    else
                        if (tb == tbxEanZbozi)
                    {
                        e.Handled = true;
                        tbxPocet.Focus();
                        tbxPocet.SelectAll();
                    }
                    else
                        if (tb == tbxPocet)
                    {
                        // e.KeyChar is Enter (13) here, and Char.IsDigit is false for it, so this
                        // branch always moves focus on.
                        if (!Char.IsDigit(e.KeyChar))
                        {
                            tbxNaPaletu.Focus();
                            e.Handled = true;
                        }
                    }
                    else
                        if (tb == tbxNaPaletu)
                    {
                        btnNenalezeno.Focus();
                        e.Handled = true;
                    }
                }
                else
                {
                    TextBox tb = (TextBox)sender;
                    if (tb == tbxPocet)
                    {
                        // In tbxPocet, any key other than a digit or '.' (code 46) is swallowed.
                        if (!(Char.IsDigit(e.KeyChar) || (e.KeyChar == (char)46)))
                        {
                            e.Handled = true;
                        }
                    }
                }
                // Text boxes return here, so a '0' or '1' typed in a box never triggers Storno or
                // Nenalezeno. Only buttons fall through to SetKey.
                return;
            }

            SetKey(cKey, e);
        }

        /// <summary>
        /// For Enter with tbxEanZbozi as sender, its text goes through SendKod as if it had been
        /// scanned.
        /// </summary>
        private void FrmPrZboziEAN_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char cKey = e.KeyChar;

            if (sender.GetType() == typeof(TextBox))
            {
                if (cKey == (char)13)
                {
                    TextBox tb = (TextBox)sender;
                    if (tb == tbxEanZbozi)
                    {
                        e.Handled = true;
                        SendKod(tbxEanZbozi.Text);
                    }
                }
            }
        }

        /// <summary>
        /// Předá načtený kód ke zpracování podle textboxu, který má právě focus
        /// </summary>
        /// <param name="kod"></param>
        private void SendKod(string kod)
        {
            //z palety textbox
            if (tbxZPalety.Focused == true)
            {
                // Only one of these three routes runs per code. If none of the boxes has focus,
                // the code is ignored.
                ReadPaleta(kod);
            }
            //textbox zboží
				else
					if (tbxEanZbozi.Focused == true)
				 {
					 ReadZbozi(kod);
				 }
					else
						//textbox na paletu
						if (tbxNaPaletu.Focused == true)
				{
					ReadNaPaletu(kod);
				}
        }

        /// <summary>
        /// Metoda na metodu KeyPress
        /// </summary>
        /// <param name="cText"></param>
        public void SetKey(char cText, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Any other character leaves e unhandled.
            switch (cText)
            {
                //enter pro button storno
                case '0':
                    btnStorno.Focus();
                    // The click handler is called directly rather than through the button, so
                    // Storno runs on the same thread within this key event.
                    btnStorno_Click(btnStorno, e);
                    e.Handled = true;
                    break;

                //enter pro nenalezeno
                case '1':
                    btnNenalezeno.Focus();
                    btnNenalezeno_Click(btnNenalezeno, e);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Sends mode 5 for the current row ID, then mode 1 to load the next row. It does not clear
        /// the form first, so the old values stay on screen if either call fails.
        /// </summary>
        private void btnNenalezeno_Click(object sender, System.EventArgs e)
        {
            //Načtení nového řádku
            string cislo = "";
            string pozice = "";
            string paleta = "";
            string zbozi = "";
            string nazev = "";

            double pocet = 0;

            string naPaletu = "";
            string info = "";
            string m_szPoziceDo = "";

            int m_lEAN = 0;
            int m_lIDPresunLoto = 0;
            int n1 = 0;

            try
            {
                int chyba = eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_V2(nIDUser, nIDBht, m_nIDTask, 5, "", "", 0, this.m_lIDPresunLoto, "", out cislo, out pozice, out paleta, out zbozi, out nazev, out pocet, out naPaletu, out m_szPoziceDo, out m_lIDPresunLoto, out m_lEAN, out info, out n1);
                if (chyba == 0)
                {
					chyba = eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_V2(nIDUser, nIDBht, nIDTask, 1, "", "", 0, 0, "", out cislo, out pozice, out paleta, out zbozi, out nazev, out pocet, out naPaletu, out m_szPoziceDo, out m_lIDPresunLoto, out m_lEAN, out info, out n1);
					if (chyba != 0)
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(cisChyba.GetErrText(chyba));
                        DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        //info
                        string cisloText = cislo;
                        // Unlike the other refills, there is no empty check here. A cislo without
                        // '|' makes Substring(0, -1) throw, and the catch below shows the
                        // connection warning.
                        int najdi = cisloText.LastIndexOf("|");
                        string vytah = cisloText.Substring(0, najdi);
                        string vytah2 = cisloText.Substring(najdi + 1, cisloText.Length - (najdi + 1));

                        lblInfo.Text = vytah2;
                        tbxPozice.Text = pozice;
                        tbxZPalety.Text = paleta;
                        tbxCisloZb.Text = zbozi;
                        tbxNazevZb.Text = nazev;
                        tbxPocet.Text = pocet.ToString();
                        tbxNaPaletu.Text = naPaletu;
                        tbxPoziceDo.Text = m_szPoziceDo;
                        this.m_lIDPresunLoto = m_lIDPresunLoto;
                        // No local of this name exists here, so this assignment writes the field
                        // directly.
                        m_szCarKodZbozi = vytah;
                        tbxEanZbozi.Text = m_szCarKodZbozi;
                        this.m_lEAN = m_lEAN;

                        tbxZPalety.Focus();
                    }
                }
                else
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(chyba));
                    tbxEanZbozi.Focus();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBoxButtons but = MessageBoxButtons.OK;
                DialogResult dlgRes = MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", but, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Sends mode 4 for the current row and closes the form only if the service accepts it. On
        /// failure the form stays open with the boxes cleared and focus on Konec.
        /// </summary>
        private void btnKonec_Click(object sender, System.EventArgs e)
        {
            ClearForm();
            try
            {
                string cislo = "";
                string pozice = "";
                string paleta = "";
                string zbozi = "";
                string nazev = "";

                double pocet = 0;

                string naPaletu = "";
                string info = "";
                string m_szPoziceDo = "";

                int m_lIDPresunLoto = 0;
                int m_lEAN = 0;
                int n1 = 0;

                int chyba = eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_V2(nIDUser, nIDBht, m_nIDTask, 4, "", "", 0, this.m_lIDPresunLoto, "", out cislo, out pozice, out paleta, out zbozi, out nazev, out pocet, out naPaletu, out m_szPoziceDo, out m_lIDPresunLoto, out m_lEAN, out info, out n1);
                if (chyba == 0)
                {
                    // Close() raises Closed, which turns the scanner bar off and removes the
                    // scanner event hooks.
                    Close();
                }
                else
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(chyba));
                    btnKonec.Focus();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBoxButtons but = MessageBoxButtons.OK;
                DialogResult dlgRes = MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", but, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Returns true if the string contains at least one matching character anywhere, so
        /// multi-character input passes when any single character matches. ReadZbozi always passes
        /// one character at a time.
        /// </summary>
        public static bool JeCislo(string szRetezec)
        {
            // The character class allows ASCII letters, digits, underscore, backslash, plus,
            // minus, space, dot, slash, percent, both parentheses and comma.
            Regex regKod = new Regex("[a-zA-Z_0-9\\\\+\\-\\ \\.\\/\\%\\(\\)\\,]");
            return regKod.IsMatch(szRetezec);
        }

        /// <summary>
        /// Sends mode 6 for the current row ID. All outputs are discarded, so the row on screen and
        /// the stored fields stay as they are.
        /// </summary>
        private void btnNotEAN_Click(object sender, EventArgs e)
        {
            try
            {
                string cislo = "";
                string pozice = "";
                string paleta = "";
                string zbozi = "";
                string nazev = "";

                double pocet = 0;

                string naPaletu = "";
                string info = "";
                string m_szPoziceDo = "";

                int m_lIDPresunLoto = 0;
                int m_lEAN = 0;
                int n1 = 0;

                int chyba = eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_V2(nIDUser, nIDBht, m_nIDTask, 6, "", "", 0, this.m_lIDPresunLoto, "", out cislo, out pozice, out paleta, out zbozi, out nazev, out pocet, out naPaletu, out m_szPoziceDo, out m_lIDPresunLoto, out m_lEAN, out info, out n1);
                if (chyba == 0)
                {
                    // On success, focus jumps to tbxNaPaletu, so the next scan goes to
                    // ReadNaPaletu and the goods scan is skipped.
                    tbxNaPaletu.Focus();
                }
                else
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(chyba));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBoxButtons but = MessageBoxButtons.OK;
                DialogResult dlgRes = MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", but, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Sends mode 7 for the current row ID. Unlike Storno and Nenalezeno, the reply itself is
        /// used as the new row, with no separate mode 1 call.
        /// </summary>
        private void btnJinyRegal_Click(object sender, EventArgs e)
        {
            //Načtení nového řádku
            string cislo = "";
            string pozice = "";
            string paleta = "";
            string zbozi = "";
            string nazev = "";

            double pocet = 0;

            string naPaletu = "";
            string info = "";
            string m_szPoziceDo = "";

            int m_lIDPresunLoto = 0;
            int m_lEAN = 0;
            int n1 = 0;

            try
            {
                // The out values land in locals that shadow the fields; they are copied to the
                // fields with this. only on success.
                int chyba = eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_V2(nIDUser, nIDBht, m_nIDTask, 7, "", "", 0, this.m_lIDPresunLoto, "", out cislo, out pozice, out paleta, out zbozi, out nazev, out pocet, out naPaletu, out m_szPoziceDo, out m_lIDPresunLoto, out m_lEAN, out info, out n1);
                if (chyba == 0)
                {
                    //info

                    string cislo2 = String.Empty;
                    string m_szCarKodZbozi = String.Empty;


                    //ROZSEKÁ eanový kód na číslo a textový kód
                    if (!string.IsNullOrEmpty(cislo))
                    {
                        int najdi = cislo.LastIndexOf("|");
                        m_szCarKodZbozi = cislo.Substring(0, najdi);
                        cislo2 = cislo.Substring(najdi + 1, cislo.Length - (najdi + 1));
                    }

                    lblInfo.Text = cislo2;
                    tbxPozice.Text = pozice;
                    tbxZPalety.Text = paleta;
                    tbxCisloZb.Text = zbozi;
                    tbxNazevZb.Text = nazev;
                    tbxPocet.Text = pocet.ToString();
                    tbxNaPaletu.Text = naPaletu;
                    tbxPoziceDo.Text = m_szPoziceDo;
                    this.m_lIDPresunLoto = m_lIDPresunLoto;
                    this.m_szCarKodZbozi = m_szCarKodZbozi;
                    tbxEanZbozi.Text = m_szCarKodZbozi;
                    this.m_lEAN = m_lEAN;

                    tbxZPalety.Focus();
                }
                else
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(chyba));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBoxButtons but = MessageBoxButtons.OK;
                DialogResult dlgRes = MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", but, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        #region Button scanner
        /// <summary>
        /// Must run after _scanner exists. It is paired with UnRegisterEventScanner in Closed so
        /// that a closed form no longer receives scans.
        /// </summary>
        private void RegisterEventScanner()
        {
            _scanner.Done += new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void UnRegisterEventScanner()
        {
            _scanner.Done -= new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
        }
        #endregion

        /// <summary>
        /// Runs the reverse of the constructor's setup: the bar is disabled first, then the
        /// device-level registration and this form's Done handler are removed.
        /// </summary>
        private void FrmPrZboziEAN_Closed(object sender, EventArgs e)
        {
            _scanner.DisableBar();
            _scanner.UnRegisteredEventScanner();
            UnRegisterEventScanner();
        }


        
    }
}
