/*
 * Runs an unplanned stock-move screen on a handheld scanner terminal: the user scans a source
 * pallet, then a goods barcode, confirms a quantity, and scans a target. Every workflow step calls
 * the same web-service method, BHT_Presun_Zbozi_EAN_Neplan_V2, and an integer action code tells
 * the steps apart. Scans arrive through the scanner's Done event and typed codes through Enter key
 * handlers. Both feed SendKod, which picks the step by which text box has focus, so focus moves
 * act as the workflow's state. Results of earlier steps are kept in fields and text boxes and
 * reused by later calls: the pallet text, goods number, parameter string, maximum quantity and the
 * new-pallet flag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using DevTerminal.Library;
using CallWebServicesProject;
using Scanner.InterfaceDevice;
using System.Reflection;
using System.Globalization;

namespace DevPreskladZboziEAN
{
	/// <summary>
	/// Form holding the whole workflow. The caller sets its public properties before it loads,
	/// because Load builds both service clients from szIPAdresa and szSluzba, and every later call
	/// passes nIDUser and nIDBht.
	/// </summary>
	public class FrmPrZb_Neplan : System.Windows.Forms.Form
	{
        //Parametry
        string m_szCodeScanner;         //načtená čárový kód
        string m_szHeslo;               //Heslo
        string m_szUser;                //user
        int m_nIDUser;                  //idUser       
        int m_nIDBht;                   //ID BHT
        /// <summary>
        /// Passed only to FrmParametrDataSet, as is m_nTyp; the service calls in this form use
        /// neither.
        /// </summary>
        int m_nIDTask;                  //ID tasku (úkol)
        int m_nTyp;                     //Typ úlohy //0-příjem, 1-vydej
        string m_szSluzba;              //jméno webové služby
        string m_szIPAdresa;            // IPadr
        /// <summary>
        /// Goods parameter string returned by FrmParametrDataSet. It is sent with actions 3, 5, 7
        /// and 8, and ClearForm resets it to empty.
        /// </summary>
        string _ParametrZbozi = "";
        /// <summary>
        /// Passed by ref to every service call, so it holds whatever the last call left in it;
        /// szInfo exposes it.
        /// </summary>
        string m_szInfo;
        /// <summary>
        /// Upper limit for the count typed into tbxPocet, taken from the quantity returned by
        /// action 2 or 8. Example: a returned 10 lets 10 pass and rejects 12. ClearForm sets it to
        /// 0.
        /// </summary>
        double m_fMaxPocet;
        /// <summary>
        /// Set by the Nová paleta button. It switches the target step from action 3 to actions 6
        /// and 7, and it is cleared by Storno and after a successful action 7.
        /// </summary>
        bool m_bNovaPaleta = false;

        CisChyba m_cisChyba;        //třída pro chybové zprávy
        ValidVersion m_ValidVersion;	// Kontrola verze programu

        //komponenty
        private System.Windows.Forms.Label lblInfo;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbxZPalety;
		private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbxZb_CarKod;
		private System.Windows.Forms.TextBox tbxZb_Cislo;
		private System.Windows.Forms.TextBox tbxZb_Nazev;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox tbxPocet;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox tbxNaPaletu;
		private System.Windows.Forms.Button btnStorno;
		private System.Windows.Forms.Button btnUkoncit;
		private System.Windows.Forms.Button btnSeznam;
		private System.Windows.Forms.Label lblPozice;
		private System.Windows.Forms.TextBox txtPozice;
        private System.Windows.Forms.Button btnNovaPaleta;
		/// <summary>
		/// Created in Load; every workflow step goes through its WebServicesEAN member.
		/// </summary>
		private EANKusWebService eanKusWS;				//webová služba pro práci s tabulkou narzízenky
        private TerminalWebService terminalWS;
        /// <summary>
        /// Created and subscribed to in the constructor, and unsubscribed in the Closed handler.
        /// </summary>
        IScanner _scanner;
        private ComboBox cbBaleni;
        /// <summary>
        /// Result of action 2. Rows in its first table mean the goods need parameters entered in
        /// FrmParametrDataSet.
        /// </summary>
        DataSet _dsParametry;
        /// <summary>
        /// Packaging options from action 4, bound to cbBaleni. Its first table has to provide the
        /// szNazev and lIDCisBaleni columns used by the binding.
        /// </summary>
        DataSet _dsBaleni;
        /// <summary>
        /// Only stored for callers; quantity parsing and formatting in this form use
        /// CultureInfo.InvariantCulture instead.
        /// </summary>
        CultureInfo m_CultureInfo;

        public FrmPrZb_Neplan()
        {
            m_nIDTask = 0;
            m_szCodeScanner = "";
            m_cisChyba = new CisChyba();
            m_bNovaPaleta = false;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // The scanner and the Done handler are set up at construction rather than in Load; the
            // Closed handler undoes both.
            _scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
            _scanner.RegisteredEventScanner();
            RegisterEventScanner();

		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{            
			base.Dispose( disposing );
        }

        /// <summary>
        /// Same field as _ParametrZbozi; btnSeznam_Click reads it through this property.
        /// </summary>
        public string szParametrZbozi
        {
            set { _ParametrZbozi = value; }
            get { return _ParametrZbozi; }
        }

        public string szInfo
        {
            set { m_szInfo = value; }
            get { return m_szInfo; }
        }
        public string szSluzba
        {
            set { m_szSluzba = value; }
            get { return m_szSluzba; }
        }

        //User login
        public string szUser
        {
            set { m_szUser = value; }
            get { return m_szUser; }
        }

        //IDUser
        public int nIDUser
        {
            set { m_nIDUser = value; }
            get { return m_nIDUser; }
        }

        //IDBht
        public int nIDBht
        {
            set { m_nIDBht = value; }
            get { return m_nIDBht; }
        }

        //IDTask
        public int nIDTask
        {
            set { m_nIDTask = value; }
            get { return m_nIDTask; }
        }

        //Typ
        public int nTyp
        {
            set { m_nTyp = value; }
            get { return m_nTyp; }
        }

        // IP address
        public string szIPAdresa
        {
            set { m_szIPAdresa = value; }
            get { return m_szIPAdresa; }
        }

        //Heslo
        public string szHeslo
        {
            set { m_szHeslo = value; }
            get { return m_szHeslo; }
        }

        /// <summary>
        /// Read-only. SendKod reads the error table through this property and the other handlers
        /// read the field, so both use the same CisChyba instance.
        /// </summary>
        public CisChyba cisChyba
        {
            get { return m_cisChyba; }
        }

        public CultureInfo CultureInfo
        {
            set { m_CultureInfo = value; }
            get { return m_CultureInfo; }
        }
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblInfo = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.tbxZPalety = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbxZb_CarKod = new System.Windows.Forms.TextBox();
            this.tbxZb_Cislo = new System.Windows.Forms.TextBox();
            this.tbxZb_Nazev = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbxPocet = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbxNaPaletu = new System.Windows.Forms.TextBox();
            this.btnStorno = new System.Windows.Forms.Button();
            this.btnUkoncit = new System.Windows.Forms.Button();
            this.btnSeznam = new System.Windows.Forms.Button();
            this.lblPozice = new System.Windows.Forms.Label();
            this.txtPozice = new System.Windows.Forms.TextBox();
            this.btnNovaPaleta = new System.Windows.Forms.Button();
            this.cbBaleni = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(0, 0);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(236, 20);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(4, 24);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 20);
            this.label1.Text = "Z palety";
            // 
            // tbxZPalety
            // 
            this.tbxZPalety.Location = new System.Drawing.Point(66, 24);
            this.tbxZPalety.Name = "tbxZPalety";
            this.tbxZPalety.Size = new System.Drawing.Size(156, 23);
            this.tbxZPalety.TabIndex = 14;
            this.tbxZPalety.ReadOnly = true;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(4, 50);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 20);
            this.label2.Text = "Zboží";
            // 
            // tbxZb_CarKod
            // 
            this.tbxZb_CarKod.Location = new System.Drawing.Point(66, 50);
            this.tbxZb_CarKod.Name = "tbxZb_CarKod";
            this.tbxZb_CarKod.Size = new System.Drawing.Size(156, 23);
            this.tbxZb_CarKod.TabIndex = 12;
            this.tbxZb_CarKod.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxZb_CarKod_KeyPress);
            // 
            // tbxZb_Cislo
            // 
            this.tbxZb_Cislo.Location = new System.Drawing.Point(66, 76);
            this.tbxZb_Cislo.Name = "tbxZb_Cislo";
            this.tbxZb_Cislo.ReadOnly = true;
            this.tbxZb_Cislo.Size = new System.Drawing.Size(156, 23);
            this.tbxZb_Cislo.TabIndex = 11;
            // 
            // tbxZb_Nazev
            // 
            this.tbxZb_Nazev.Location = new System.Drawing.Point(66, 102);
            this.tbxZb_Nazev.Name = "tbxZb_Nazev";
            this.tbxZb_Nazev.ReadOnly = true;
            this.tbxZb_Nazev.Size = new System.Drawing.Size(156, 23);
            this.tbxZb_Nazev.TabIndex = 10;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(4, 130);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(58, 20);
            this.label3.Text = "Počet";
            // 
            // tbxPocet
            // 
            this.tbxPocet.Location = new System.Drawing.Point(66, 128);
            this.tbxPocet.Name = "tbxPocet";
            this.tbxPocet.Size = new System.Drawing.Size(88, 23);
            this.tbxPocet.TabIndex = 8;
            this.tbxPocet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(4, 189);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(70, 23);
            this.label4.Text = "Na paletu";
            // 
            // tbxNaPaletu
            // 
            this.tbxNaPaletu.Location = new System.Drawing.Point(66, 186);
            this.tbxNaPaletu.Name = "tbxNaPaletu";
            this.tbxNaPaletu.Size = new System.Drawing.Size(88, 23);
            this.tbxNaPaletu.TabIndex = 6;
            this.tbxNaPaletu.ReadOnly = true;
            // 
            // btnStorno
            // 
            this.btnStorno.Location = new System.Drawing.Point(0, 216);
            this.btnStorno.Name = "btnStorno";
            this.btnStorno.Size = new System.Drawing.Size(66, 38);
            this.btnStorno.TabIndex = 5;
            this.btnStorno.Text = "Storno";
            this.btnStorno.Click += new System.EventHandler(this.btnStorno_Click);
            // 
            // btnUkoncit
            // 
            this.btnUkoncit.Location = new System.Drawing.Point(160, 216);
            this.btnUkoncit.Name = "btnUkoncit";
            this.btnUkoncit.Size = new System.Drawing.Size(74, 38);
            this.btnUkoncit.TabIndex = 4;
            this.btnUkoncit.Text = "Ukončit";
            this.btnUkoncit.Click += new System.EventHandler(this.btnUkoncit_Click);
            // 
            // btnSeznam
            // 
            this.btnSeznam.Location = new System.Drawing.Point(72, 216);
            this.btnSeznam.Name = "btnSeznam";
            this.btnSeznam.Size = new System.Drawing.Size(82, 38);
            this.btnSeznam.TabIndex = 3;
            this.btnSeznam.Text = "Seznam";
            this.btnSeznam.Click += new System.EventHandler(this.btnSeznam_Click);
            // 
            // lblPozice
            // 
            this.lblPozice.Location = new System.Drawing.Point(4, 161);
            this.lblPozice.Name = "lblPozice";
            this.lblPozice.Size = new System.Drawing.Size(56, 20);
            this.lblPozice.Text = "Pozice";
            // 
            // txtPozice
            // 
            this.txtPozice.Location = new System.Drawing.Point(66, 158);
            this.txtPozice.Name = "txtPozice";
            this.txtPozice.Size = new System.Drawing.Size(88, 23);
            this.txtPozice.TabIndex = 1;
            this.txtPozice.ReadOnly = true;
            // 
            // btnNovaPaleta
            // 
            this.btnNovaPaleta.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular);
            this.btnNovaPaleta.Location = new System.Drawing.Point(160, 128);
            this.btnNovaPaleta.Name = "btnNovaPaleta";
            this.btnNovaPaleta.Size = new System.Drawing.Size(74, 48);
            this.btnNovaPaleta.TabIndex = 0;
            this.btnNovaPaleta.Text = "Nová paleta";
            this.btnNovaPaleta.Click += new System.EventHandler(this.btnNovaPaleta_Click);
            // 
            // cbBaleni
            // 
            this.cbBaleni.Location = new System.Drawing.Point(160, 186);
            this.cbBaleni.Name = "cbBaleni";
            this.cbBaleni.Size = new System.Drawing.Size(73, 23);
            this.cbBaleni.TabIndex = 17;
            // 
            // FrmPrZb_Neplan
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(236, 257);
            this.ControlBox = false;
            this.Controls.Add(this.cbBaleni);
            this.Controls.Add(this.btnNovaPaleta);
            this.Controls.Add(this.txtPozice);
            this.Controls.Add(this.lblPozice);
            this.Controls.Add(this.btnSeznam);
            this.Controls.Add(this.btnUkoncit);
            this.Controls.Add(this.btnStorno);
            this.Controls.Add(this.tbxNaPaletu);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbxPocet);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbxZb_Nazev);
            this.Controls.Add(this.tbxZb_Cislo);
            this.Controls.Add(this.tbxZb_CarKod);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbxZPalety);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblInfo);
            this.Name = "FrmPrZb_Neplan";
            this.Text = "Neplánované přeskladnění";
            this.Load += new System.EventHandler(this.FrmPresklZbEAN_Neplan_Load);
            this.Closed += new System.EventHandler(this.FrmPrZb_Neplan_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmPrZb_Neplan_KeyPress);
            this.ResumeLayout(false);

		}
		#endregion

        #region event metody
        #region vykreslování formu
        /// <summary>
		/// Při načtení formu.
		/// </summary>
		private void FrmPresklZbEAN_Neplan_Load(object sender, System.EventArgs e)
		{
            try
            {
                NastavVelikostFormulare();
                // The terminal client and the EAN client get the same address and service name
                // before InitializeWebService is called on each.
                terminalWS = new TerminalWebService();
                terminalWS.IPAdress = m_szIPAdresa;
                terminalWS.ServiceName = m_szSluzba;
                terminalWS.InitializeWebService();
                eanKusWS = new EANKusWebService();
                eanKusWS.IPAdress = m_szIPAdresa;
                eanKusWS.ServiceName = m_szSluzba;
                eanKusWS.InitializeWebService();
                // The version check runs through the terminal client. Only RET_VERSION_OK and
                // RET_SHOULD_UPDATE let the form continue; any other return cancels and closes it
                // before the scanner bar is enabled.
                m_ValidVersion = new ValidVersion(terminalWS);
                Assembly assembly = Assembly.GetExecutingAssembly();
                int Ret = m_ValidVersion.CheckVersion(assembly);
                if ((Ret != (int)ValidVersion.Errors.RET_VERSION_OK) && (Ret != (int)ValidVersion.Errors.RET_SHOULD_UPDATE))
                {
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                    return;
                }
                // Scanning is switched on only after both clients exist and the version check has
                // passed.
                _scanner.EnableBar();

                this.tbxZPalety.Focus();
                // Seznam stays disabled until SendKod has accepted a goods code.
                this.btnSeznam.Enabled = false;
            }
            catch (Exception ex)
            {
                // An exception anywhere in setup, including service initialisation, shows its
                // message, then the connection warning, and closes the form.
                MessageBox.Show(ex.Message);
                DialogResult Result = MessageBox.Show("Nelze otevřít dialog, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                this.Close();
            }
		}

        //nastav velikst obrazovky
        private void NastavVelikostFormulare()
        {
            // Switches the form to full screen, then trims 20 pixels off its height; for example,
            // a 240x320 form becomes 240x300.
            ELLEMEX.WindowsCE.Interop.FullScreen.StartFullScreen(this);
            Size size = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = size;
        }
		#endregion
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            
            // The bar is off while SendKod runs. The finally block turns it back on whether the
            // call succeeds, returns early or throws.
            _scanner.DisableBar();
            try
            {
                // Which step is handled depends on the text box that has focus when the scan
                // arrives.
                SendKod(e.ScannerCode);
            }
            catch(Exception ex)
            {
                MessageBox.Show(ex.Message);
                DialogResult Result = MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

        /// <summary>
        /// Resets the workflow to its first step. All fields, the parameter string and the quantity
        /// limit are cleared, and focus returns to the source pallet box. m_bNovaPaleta and the
        /// cbBaleni binding are left as they are.
        /// </summary>
        private void ClearForm()
        {
            tbxZPalety.Text = "";
            tbxZb_CarKod.Text = "";
            tbxZb_Cislo.Text = "";
            tbxZb_Nazev.Text = "";
            tbxPocet.Text = "";
            tbxNaPaletu.Text = "";
            _ParametrZbozi = "";
            m_fMaxPocet = 0;
            txtPozice.Text = "";
            btnSeznam.Enabled = false;
            tbxZPalety.Focus();
                        
        }

        /// <summary>
        /// tbxPocet is the only control wired to this handler. Enter there checks the count against
        /// m_fMaxPocet, loads the packaging choices with action 4 and moves focus to tbxNaPaletu.
        /// </summary>
        private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char t = e.KeyChar;
            // Backspace (8) is let through untouched.
            if (t == 8)
                return;

            if (t == 13 && sender.GetType() == typeof(System.Windows.Forms.Button))
            {
                Button btnT_2;
                btnT_2 = (Button)sender;
            }
            else if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
            {
                if (t == 13)
                {
                    System.Windows.Forms.TextBox tbxT;
                    tbxT = (System.Windows.Forms.TextBox)sender;
                    if (tbxT == tbxPocet)
                    {
                        if (!char.IsDigit(e.KeyChar))
                        {
                            // If the quantity box is read-only, Enter just reselects its text.
                            if (tbxPocet.ReadOnly)
                            {
                                tbxPocet.Focus();
                                tbxPocet.SelectAll();
                            }
                            else
                            {
                                double pocet = 0;
                                try
                                {
                                    // IsDouble accepts only digits and dots, so "12.5" parses as
                                    // 12.5 while "12,5" is refused. An empty box passes IsDouble,
                                    // but double.Parse then throws, and the catch shows the same
                                    // message.
                                    if (IsDouble(tbxPocet.Text))
                                    {
                                        pocet = double.Parse(tbxPocet.Text, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                                    }
                                    else
                                    {
                                        MessageBox.Show("Musíte zadat správně počet.");
                                        return;
                                    }


                                }
                                    catch (Exception ex)
                                {
                                    MessageBox.Show("Musíte zadat správně počet.");
                                    return;
                                }

                                // Example: with m_fMaxPocet at 10, a count of 10 passes, while 12
                                // is refused and focus goes back to the box.
                                if (pocet > m_fMaxPocet)
                                {
                                    MessageBox.Show("Špatný počet kusů");
                                    tbxPocet.Focus();
                                    tbxPocet.SelectAll();
                                    return;
                                }

                                try
                                {
                                    int nIDError = 0;
                                    string szZdroj = "", szCislo = "", szNazev = "" ;
                                    double fMnozstvi = 0;
                                    string szIDPoloha = "";
                                    string szEAN = "";
                                    int nIDBaleni = 0;
                                    // Action 4 with the goods barcode returns the packaging list
                                    // and, through nIDBaleni, the packaging to preselect. The
                                    // other out values are discarded.
                                    _dsBaleni = eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_Neplan_V2(m_nIDUser, m_nIDBht, 4,
                                                                                                   tbxZb_CarKod.Text, "", 0, "", "",
                                                                                                   ref m_szInfo, ref szZdroj, ref szCislo,
                                                                                                   ref szNazev, ref fMnozstvi, ref szIDPoloha,
                                                                                                   ref szEAN, ref nIDBaleni, ref nIDError);
                                    if (nIDError != 0)
                                    {

                                        _scanner.ErrorBeep();
                                        MessageBox.Show(m_cisChyba.GetErrText(nIDError));
                                        tbxZb_CarKod.Focus();
                                        return;
                                    }
                                    else if (_dsBaleni != null)
                                    {
                                        // The binding shows szNazev and stores lIDCisBaleni as the
                                        // value. SendKod later reads the chosen packaging id from
                                        // SelectedValue.
                                        cbBaleni.DataSource = _dsBaleni.Tables[0].DefaultView;
                                        cbBaleni.DisplayMember = "szNazev";
                                        cbBaleni.ValueMember = "lIDCisBaleni";
                                        cbBaleni.SelectedValue = nIDBaleni;
                                    }
                                    



                                }
                                catch (Exception ex)
                                {
                                    MessageBox.Show(ex.Message);
                                    return;
                                }

                                // With focus on tbxNaPaletu, the next scan runs the target step in
                                // SendKod.
                                tbxNaPaletu.Focus();

                            }

                        }
                    }
                    else
                    {
                        tbxT = (System.Windows.Forms.TextBox)sender;
                        if (!(char.IsDigit(e.KeyChar) || ((char.IsDigit(e.KeyChar)) || e.KeyChar == '.')))
                        {
                            if (!char.IsDigit(e.KeyChar))
                            {
                                e.Handled = true;
                            }
                        }


                    }
                    return;
                }
            }
            SetKey(t, e);
        }

        public void SetKey(Char cText, System.Windows.Forms.KeyPressEventArgs e)
        {
        }

        //obsluha pro klávesnici
        private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            Char cText = e.KeyChar;
            SetKey(cText, e);
        }


        #region tlačítka
        //Storno beru jako resetování.
        private void btnStorno_Click(object sender, System.EventArgs e)
        {
            ClearForm();
            // ClearForm leaves the new-pallet flag untouched, so Storno clears it here.
            m_bNovaPaleta = false;
        }
		private void btnUkoncit_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult on a form shown with ShowDialog closes it; the Closed handler
            // then releases the scanner.
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
        }

        /// <summary>
        /// Action 5, called with the goods barcode, source pallet and parameter string, returns a
        /// list dataset that is shown in FrmSeznam. Its out values are not used.
        /// </summary>
        private void btnSeznam_Click(object sender, System.EventArgs e)
        {
            int nIDError = 0;
            string szPozice = "", szC_Sarze = "", szC_SklKarty = "";
            double fMnozstvi = 0;
            string szCislo = ""; string szEAN = "";
            int nIDBaleni = 0;
            DataSet dsParametry;
            try
            {
                dsParametry = eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_Neplan_V2(m_nIDUser, m_nIDBht, 5,
                                                                                  tbxZb_CarKod.Text, tbxZPalety.Text, 0, "", szParametrZbozi,
                                                    
                                                                                  ref m_szInfo, ref szC_SklKarty,ref szCislo,
                                                                                  ref szC_Sarze, ref fMnozstvi, ref szPozice,
                                                                                  ref szEAN, ref nIDBaleni,ref nIDError);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                return;
            }


            if (nIDError != 0)
            {

                _scanner.ErrorBeep();
                MessageBox.Show(m_cisChyba.GetErrText(nIDError));
                tbxZb_CarKod.Focus();
            }
            else
            {
                // The bar is disabled while the modal list is open and re-enabled once the list
                // form is disposed.
                _scanner.DisableBar();
                FrmSeznam frmSeznam = new FrmSeznam();
                frmSeznam.dsDataSet = dsParametry;
                frmSeznam.ShowDialog();
                frmSeznam.Dispose();
                _scanner.EnableBar();
            }
            // Focus returns to the quantity box whether the call succeeded or reported an error.
            tbxPocet.Focus();
            tbxPocet.SelectAll();

        }

        private void btnNovaPaleta_Click(object sender, System.EventArgs e)
        {
            // The next scan into txtPozice runs action 6 in SendKod, and the following target scan
            // uses action 7 instead of action 3.
            m_bNovaPaleta = true;
            MessageBox.Show("Naskenujte pozici pro novou paletu.");
            txtPozice.Text = "";
            txtPozice.Focus();
        }

        #endregion
        //Vlastní metoda pro rozlišení písmen a čísel.
        public static bool JeCislo(string szRetezec)
        {
            // IsMatch succeeds if any character of the input is in the class: ASCII letters,
            // digits, underscore, backslash, plus, minus, space, dot, slash, percent, parentheses
            // and comma. SendKod passes one character at a time, so the regex acts as a
            // per-character filter.
            System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex(@"[a-zA-Z_0-9\\+\-\ \.\/\%\(\)\,]");
            return regEx.IsMatch(szRetezec);
        }
        

        //event načetení kódu
        private void RegisterEventScanner()
        {
            // Subscribing a second time without removing first would run _scanner_Done twice per
            // scan.
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void UnRegisterEventScanner()
        {
            // Removal matches by target and method, so a new delegate instance still removes the
            // one added earlier.
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }
        private void FrmPrZb_Neplan_Closed(object sender, EventArgs e)
        {
          // Turns the bar off and drops both the library registration and this form's handler, the
          // reverse of the constructor.
          _scanner.DisableBar();
          _scanner.UnRegisteredEventScanner();
          UnRegisterEventScanner();
        }

        #endregion

        /// <summary>
        /// Acts only when the sender is the TextBox tbxZb_CarKod. Enter is then marked handled, and
        /// SendKod receives the source pallet text.
        /// </summary>
        private void FrmPrZb_Neplan_KeyPress(object sender, KeyPressEventArgs e)
        {
            Char cText = e.KeyChar;
            if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
            {
                if (cText == '\r')
                {
                    System.Windows.Forms.TextBox tbxT;
                    tbxT = (System.Windows.Forms.TextBox)sender;
                    if (tbxT == tbxZb_CarKod)
                    {
                        e.Handled = true;
                        SendKod(tbxZPalety.Text);
                    }
                }
            }
        }

        /// <summary>
        /// Step dispatcher chosen by the focused box: source pallet, goods, target, or new
        /// position. Each branch makes one or more action calls and moves focus to the next step. A
        /// non-zero nIDError beeps, shows the CisChyba text and keeps focus on the step so it can
        /// be repeated.
        /// </summary>
        private void SendKod(string kod)
        {
            int nIDError = 0;
            string szPoloha=  "", szC_SklKarty = "";
            double fMnozstvi = 0;
            string szCislo = "", szEAN = "", szSarze = "";
            int nIDBaleni = 0;
            try
            {
                // Stored first so the later branches, and actions 3 and 7, see the latest code.
                // The goods branch overwrites it with the filtered code.
                m_szCodeScanner = kod;

                if (tbxZPalety.Focused)
                {
                    // Action 1 checks the scanned code as the source pallet. The code is written
                    // into tbxZPalety only after that check succeeds.
                    eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_Neplan_V2(m_nIDUser, m_nIDBht, 1, "", m_szCodeScanner, 0, "", "",
                                                                           ref m_szInfo, ref szC_SklKarty, 
                                                                           ref szCislo, ref szSarze,
                                                                           ref fMnozstvi, ref szPoloha,
                                                                           ref szEAN, ref nIDBaleni, ref nIDError);
                           
                    if (nIDError != 0)
                    {

                        _scanner.ErrorBeep();
                        MessageBox.Show(cisChyba.GetErrText(nIDError));
                        tbxZPalety.Focus();
                        return;
                    }

                    tbxZPalety.Text = m_szCodeScanner;
                    tbxZb_CarKod.Focus();

                }

                
                else if (tbxZb_CarKod.Focused)
                {
                   

                    string szCisloZbozi = "";

                    szCisloZbozi = "";
                    // Keeps only characters that JeCislo accepts; example: "AB-12*X" becomes
                    // "AB-12X".
                    for (int i = 0; i < m_szCodeScanner.Length; i++)
                    {
                        if (JeCislo(m_szCodeScanner.Substring(i, 1)))
                            szCisloZbozi += m_szCodeScanner.Substring(i, 1);
                    }
                    // Action 2 receives the filtered code, and tbxZb_CarKod shows it.
                    m_szCodeScanner = szCisloZbozi;
                    //Otestování karty zboží
                    _dsParametry = eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_Neplan_V2(m_nIDUser, m_nIDBht, 2, m_szCodeScanner, tbxZPalety.Text, 0, "", "",
                                                                           ref m_szInfo, ref szC_SklKarty,
                                                                           ref szCislo, ref szSarze,
                                                                            ref fMnozstvi, ref szPoloha,
                                                                           ref szEAN, ref nIDBaleni, ref nIDError);


                    if (nIDError != 0)
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(cisChyba.GetErrText(nIDError));
                        tbxZb_CarKod.Focus();
                        return;
                    }

                    //Vypsání hodnot použitých parametrů
                    tbxZb_CarKod.Text = m_szCodeScanner;
                    // tbxZb_Cislo gets the first out value and tbxZb_Nazev the second. tbxZb_Cislo
                    // is what actions 3, 6, 7 and 8 later send.
                    tbxZb_Cislo.Text = szC_SklKarty;


                    tbxZb_Nazev.Text = szCislo;

                    //Vyplnění parametru pro zboží
                    if ((_dsParametry != null) && (_dsParametry.Tables.Count != 0) &&
                        (_dsParametry.Tables[0].Rows.Count > 0))
                    {
                        // The handler is removed while the parameter dialog, which gets the same
                        // scanner, is open, so scans during the dialog do not start another
                        // SendKod. It is added back after the dialog closes, and the catch block
                        // re-registers it as well.
                        UnRegisterEventScanner();
                        FrmParametrDataSet frmParam = new FrmParametrDataSet(_scanner, eanKusWS, null);
                        frmParam.nIDUser = m_nIDUser;
                        frmParam.nTyp = m_nTyp;
                        frmParam.nIDBht = m_nIDBht;
                        frmParam.nIDTask = m_nIDTask;
                        frmParam.ParametrDataset = _dsParametry;
                        DialogResult dlgResult = frmParam.ShowDialog();
                        frmParam.Dispose();
                        if (dlgResult == DialogResult.OK)
                        {
                            // A null result becomes an empty string, so action 8 and the later
                            // steps always send a string.
                            _ParametrZbozi = frmParam.ReturnParametry;
                            if ((null == _ParametrZbozi))
                                _ParametrZbozi = string.Empty;

                            // Action 8 sends the chosen parameters with the source pallet and
                            // goods number. The quantity it returns in fMnozstvi becomes both the
                            // proposed count and the limit.
                            eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_Neplan_V2(m_nIDUser, m_nIDBht, 8, _ParametrZbozi, tbxZPalety.Text, 0, "",
                                                                           tbxZb_Cislo.Text, ref m_szInfo,
                                                                           ref szC_SklKarty, ref szCislo, ref szSarze,
                                                                           ref fMnozstvi, ref szPoloha,
                                                                           ref szEAN, ref nIDBaleni, ref nIDError);
                            if (nIDError != 0)
                            {
                                _scanner.ErrorBeep();
                                MessageBox.Show(cisChyba.GetErrText(nIDError));
                                tbxZb_CarKod.Focus();
                            }
                            else
                            {
                                tbxPocet.Text = fMnozstvi.ToString(CultureInfo.InvariantCulture);
                                m_fMaxPocet = fMnozstvi;
                                tbxPocet.Focus();
                                tbxPocet.SelectAll();
                            }
                        }
                        else
                        {
                            // Cancelling the dialog clears the goods fields and stays on the goods
                            // step.
                            tbxZb_CarKod.Text = string.Empty;
                            tbxZb_Cislo.Text = string.Empty;
                            tbxZb_Nazev.Text = string.Empty;
                            tbxZb_CarKod.Focus();
                        } 
                        RegisterEventScanner();
                    }
                    else
                    {

                        // Without parameter rows, the quantity from action 2 is used directly;
                        // example: an fMnozstvi of 7.5 shows as "7.5" whatever the device culture.
                        tbxPocet.Text = fMnozstvi.ToString(CultureInfo.InvariantCulture);
                        m_fMaxPocet = fMnozstvi;
                        tbxPocet.Focus();
                        tbxPocet.SelectAll();
                    }
                    // Reached whenever action 2 succeeded, including after a failed action 8 or a
                    // cancelled dialog.
                    btnSeznam.Enabled = true;
                }
                else if (tbxNaPaletu.Focused)
                {
                    // The count is parsed again from tbxPocet, using the same rules as in
                    // but_KeyPress.
                    double Pocet = 0;
                    try
                    {
                        if (IsDouble(tbxPocet.Text))
                        {
                            Pocet = double.Parse(tbxPocet.Text, NumberStyles.Any, CultureInfo.InvariantCulture.NumberFormat);
                        }
                        else
                        {
                            MessageBox.Show("Musíte zadat správně počet.");
                            return;
                        }

                        
                    }
                        catch (Exception ex)
                        {
                            MessageBox.Show("Musíte zadat správně počet.");
                            return;
                        }

                    if (!m_bNovaPaleta)
                    {
                        // Action 3 sends the goods number, source pallet, count, the scanned
                        // target code and the parameter string.
                        eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_Neplan_V2(m_nIDUser, m_nIDBht, 3, tbxZb_Cislo.Text, tbxZPalety.Text, Pocet,
                                                                           m_szCodeScanner, _ParametrZbozi,
                                                                          ref m_szInfo, ref szC_SklKarty, ref szCislo, ref szSarze,
                                                                           ref fMnozstvi, ref szPoloha,
                                                                           ref szEAN, ref nIDBaleni, ref nIDError);

                        if (nIDError != 0)
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(cisChyba.GetErrText(nIDError));
                            tbxNaPaletu.Focus();
                            return;
                        }

                        // On success the form is reset for the next move.
                        ClearForm();
                        tbxZPalety.Focus();
                        return;
                    }
                    if (m_bNovaPaleta)
                    {
                        // Convert.ToInt32 returns 0 when SelectedValue is null, that is, when
                        // nothing is selected.
                        int nIDCisBaleni = Convert.ToInt32(cbBaleni.SelectedValue);
                        // Packs three values into one string separated by asterisks; for example,
                        // target "P100", position "A-01" and packaging 5 give "P100*A-01*5".
                        string szKarty = m_szCodeScanner + "*" + txtPozice.Text + "*" + nIDCisBaleni;
                        eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_Neplan_V2(m_nIDUser, m_nIDBht, 7, tbxZb_Cislo.Text, tbxZPalety.Text, Pocet,
                                                                           szKarty, _ParametrZbozi,
                                                                          ref m_szInfo, ref szC_SklKarty, ref szCislo, ref szSarze,
                                                                           ref fMnozstvi, ref szPoloha,
                                                                           ref szEAN, ref nIDBaleni, ref nIDError);

                        if (nIDError != 0)
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(cisChyba.GetErrText(nIDError));
                            tbxNaPaletu.Focus();
                            return;
                        }

                        ClearForm();
                        tbxZPalety.Focus();
                        // The flag is cleared only after the move succeeds, so a failed action 7
                        // keeps the new-pallet mode for a retry.
                        m_bNovaPaleta = false;
                        return;
                    }
                }
                else if (txtPozice.Focused)
                {
                    if (m_bNovaPaleta)
                    {
                        // Action 6 checks the scanned position together with the source pallet and
                        // goods number. On an error the position is cleared and focus stays so it
                        // can be rescanned.
                        txtPozice.Text = m_szCodeScanner;
                        eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_Neplan_V2(m_nIDUser, m_nIDBht, 6, m_szCodeScanner, tbxZPalety.Text, 0, tbxZb_Cislo.Text, "",
                                                                          ref m_szInfo, ref szC_SklKarty, ref szCislo, ref szSarze,
                                                                           ref fMnozstvi, ref szPoloha,
                                                                           ref szEAN, ref nIDBaleni, ref nIDError);

                        if (nIDError != 0)
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(cisChyba.GetErrText(nIDError));
                            txtPozice.Focus();
                            txtPozice.Text = "";
                            return;
                        }
                        tbxNaPaletu.Focus();
                        return;

                    }
                    // Without the new-pallet flag a position scan is dropped: the box is cleared
                    // and focus moves to the target step.
                    if (!m_bNovaPaleta)
                    {
                        txtPozice.Text = "";
                        tbxNaPaletu.Focus();
                        return;
                    }
                }

        }
        catch (Exception ex)
            {
                // the parameter dialog may have failed with the handler off: registered once again
                UnRegisterEventScanner();
                RegisterEventScanner();
                // Exceptions from any branch end here. Focus is not changed, so the same step can
                // be retried.
                MessageBox.Show(ex.Message);
                DialogResult Result = MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Manual entry path: Enter in the goods box with non-empty text calls SendKod with the
        /// typed text. Because this box has focus, the goods branch runs.
        /// </summary>
        private void tbxZb_CarKod_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                //Pokud stisknuta enter
                if ((e.KeyChar == 13) && (!String.IsNullOrEmpty(((TextBox)sender).Text)))
                {
                    if(!String.IsNullOrEmpty(((TextBox)sender).Text))
                        SendKod(((TextBox)sender).Text);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                DialogResult Result = MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }
        #region SomeMethods

    

        /// <summary>
        /// Testet, ob der übergebene string nur aus Ziffern und Punkten besteht.
        /// </summary>
        /// <param name="numberString">string</param>
        /// <returns>bool</returns>
        internal static bool IsDouble(string numberString)
        {
            // Returns false at the first character that is neither a Unicode number nor a dot. An
            // empty string returns true and so does "1.2.3", so callers still depend on
            // double.Parse and its catch.
            char[] characters = numberString.ToCharArray();
            for (int i = 0; i < characters.Length; i++)
            {
                if (!char.IsNumber(characters[i]) && characters[i] != '.')
                    return false;
            }
            return true;
        }
        #endregion

	}
}
