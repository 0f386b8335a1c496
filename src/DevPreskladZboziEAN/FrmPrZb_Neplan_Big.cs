/*
 * Drives an unplanned move of goods between pallets on a handheld terminal. Each step goes to the
 * EAN web service through BHT_Presun_Zbozi_EAN_Neplan_V2, and an integer option selects the step.
 * Scans and Enter keys both end in SendKod, which picks the step from whichever text box has
 * focus: source pallet (option 1), goods code (option 2, then option 8 after an optional parameter
 * dialog), target pallet (option 3, or 7 for a new pallet) and new-pallet position (option 6).
 * Enter in the quantity box checks the amount and loads packaging choices (option 4). The fields
 * m_szCodeScanner, m_fMaxPocet, _ParametrZbozi and m_bNovaPaleta carry state between steps, and
 * ClearForm resets it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using Microsoft.WindowsCE.Forms;
using DevTerminal.Library;
using ELLEMEX.WindowsCE.Interop;


namespace DevPreskladZboziEAN
{
	/// <summary>
	/// Modal form. The caller sets the public properties before ShowDialog, because Load reads the
	/// IP address and service name to build the web service clients. The Ukončit button ends the
	/// dialog with OK.
	/// </summary>
	public class FrmPrZb_Neplan_Big : System.Windows.Forms.Form
	{
        // Promenne predavane mezi formulare
        private string m_szCodeScanner;
        private string m_szHeslo;
        private string m_szUser;
        private int m_nIDUser;
        private int m_nIDBht;
        private int m_nIDTask;
        private int m_nTyp;
        private string m_szSluzba;
        private string m_szIPAdresa;
        /// <summary>
        /// Passed by ref to every service call, so whatever the service returns replaces the value
        /// the caller set through szInfo.
        /// </summary>
        private string m_szInfo;
        /// <summary>
        /// Parameter string returned by the parameter dialog. It goes to the list, move and
        /// new-pallet calls, and ClearForm resets it to empty.
        /// </summary>
        private string _ParametrZbozi = "";
        /// <summary>
        /// Upper bound for the quantity typed in tbxPocet. It is taken from the service at the
        /// goods step and reset to 0 by ClearForm, so until a goods code succeeds any quantity
        /// above 0 is rejected.
        /// </summary>
        private double m_fMaxPocet;
        private DevTerminal.Library.CisChyba m_cisChyba;
		private DevTerminal.Library.ValidVersion m_ValidVersion;
        /// <summary>
        /// Set by the Nová paleta button. When true, the target step sends option 7 with a position
        /// and packaging instead of option 3. It is cleared by Storno and by a successful
        /// new-pallet move.
        /// </summary>
        private bool m_bNovaPaleta = false;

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
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ComboBox cbBaleni;

        /// <summary>
        /// Client used for every move step. It is created in Load, so no scan may be processed
        /// before Load has run.
        /// </summary>
        private CallWebServicesProject.EANKusWebService eanKusWS;
        private CallWebServicesProject.TerminalWebService terminalWS;
        private Scanner.InterfaceDevice.IScanner _scanner;
        /// <summary>
        /// Result of option 2. A first table with at least one row means the goods need parameters
        /// chosen in a separate dialog.
        /// </summary>
        private DataSet _dsParametry;
        /// <summary>
        /// Result of option 4. Its first table is bound to cbBaleni as the packaging choices.
        /// </summary>
        private DataSet _dsBaleni;



        public FrmPrZb_Neplan_Big()
        {
            // The task id is only forwarded to the parameter dialog, and it stays 0 unless the
            // caller sets nIDTask.
            m_nIDTask = 0;
            m_szCodeScanner = "";		    //ulozeni cteneho kodu z laser scanner
            m_cisChyba = new DevTerminal.Library.CisChyba();
            m_bNovaPaleta = false;	
            
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            // The scanner handler is attached here, once for the life of the form, and
            // FrmPrZb_Neplan_Closed detaches it. Scans only reach the handler after Load enables
            // the bar.
            _scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
            _scanner.RegisteredEventScanner();         
            RegisterEventScanner();
        }

        protected override void Dispose(bool disposing)
        {
            // Only the base disposal runs. The scanner is released in the Closed handler, not
            // here.
            base.Dispose(disposing);
        }

        /// <summary>
        /// Exposes the parameter string chosen for the current goods. It is empty until the
        /// parameter dialog returns OK and after ClearForm.
        /// </summary>
        public string szParametrZbozi
        {
            get { return _ParametrZbozi; }
            set { _ParametrZbozi = value; }
        }
        public string szInfo
        {
            get {return m_szInfo;}
            set {m_szInfo = value;}
        }
        public string szSluzba
        {
            get {return m_szSluzba;}
            set {m_szSluzba = value;}
        }
        public string szUser
        {
            get {return m_szUser;}
            set {m_szUser = value;}
        }
        public int nIDUser
        {
            get {return m_nIDUser;}
            set {m_nIDUser = value;}
        }
        public int nIDBht
        {
            get {return m_nIDBht;}
            set {m_nIDBht = value;}
        }

        public int nIDTask
        {
            get {return m_nIDTask;}
            set {m_nIDTask = value;}
        }
        public int nTyp
        {
            get {return m_nTyp;}
            set {m_nTyp = value;}
        }
        public string szIPAdresa
        {
            get {return m_szIPAdresa;}
            set {m_szIPAdresa = value;}
        }
        public string szHeslo
        {
            get {return m_szHeslo;}
            set {m_szHeslo = value;}
        }
        /// <summary>
        /// Read-only. It turns the nErr codes returned by the service into message text through
        /// GetErrText.
        /// </summary>
        public DevTerminal.Library.CisChyba cisChyba
        {
            get {return m_cisChyba;}
        }

  
        System.Globalization.CultureInfo m_CultureInfo;
        public System.Globalization.CultureInfo CultureInfo
        {
            get { return  m_CultureInfo; }
            set {  m_CultureInfo= value; }
        }


        /// <summary>
        /// Besides the layout, this wires the events. tbxPocet uses but_KeyPress for digit
        /// filtering and the Enter check, tbxZb_CarKod has its own Enter handler for typed codes,
        /// and the form has its own KeyPress handler. The read-only boxes are filled only by scans
        /// or by the service.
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
            this.button1 = new System.Windows.Forms.Button();
            this.cbBaleni = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblInfo.Location = new System.Drawing.Point(0, 0);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(635, 75);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(27, 79);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(83, 31);
            this.label1.Text = "Z palety";
            // 
            // tbxZPalety
            // 
            this.tbxZPalety.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.tbxZPalety.Location = new System.Drawing.Point(127, 82);
            this.tbxZPalety.Name = "tbxZPalety";
            this.tbxZPalety.ReadOnly = true;
            this.tbxZPalety.Size = new System.Drawing.Size(477, 31);
            this.tbxZPalety.TabIndex = 14;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(27, 119);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 31);
            this.label2.Text = "Zboží";
            // 
            // tbxZb_CarKod
            // 
            this.tbxZb_CarKod.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.tbxZb_CarKod.Location = new System.Drawing.Point(127, 119);
            this.tbxZb_CarKod.Name = "tbxZb_CarKod";
            this.tbxZb_CarKod.Size = new System.Drawing.Size(477, 31);
            this.tbxZb_CarKod.TabIndex = 12;
            this.tbxZb_CarKod.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxZb_CarKod_KeyPress);
            // 
            // tbxZb_Cislo
            // 
            this.tbxZb_Cislo.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.tbxZb_Cislo.Location = new System.Drawing.Point(127, 156);
            this.tbxZb_Cislo.Name = "tbxZb_Cislo";
            this.tbxZb_Cislo.ReadOnly = true;
            this.tbxZb_Cislo.Size = new System.Drawing.Size(477, 31);
            this.tbxZb_Cislo.TabIndex = 11;
            // 
            // tbxZb_Nazev
            // 
            this.tbxZb_Nazev.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.tbxZb_Nazev.Location = new System.Drawing.Point(127, 193);
            this.tbxZb_Nazev.Name = "tbxZb_Nazev";
            this.tbxZb_Nazev.ReadOnly = true;
            this.tbxZb_Nazev.Size = new System.Drawing.Size(477, 31);
            this.tbxZb_Nazev.TabIndex = 10;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label3.Location = new System.Drawing.Point(27, 233);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(58, 31);
            this.label3.Text = "Počet";
            // 
            // tbxPocet
            // 
            this.tbxPocet.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.tbxPocet.Location = new System.Drawing.Point(127, 233);
            this.tbxPocet.Name = "tbxPocet";
            this.tbxPocet.Size = new System.Drawing.Size(375, 31);
            this.tbxPocet.TabIndex = 8;
            this.tbxPocet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label4.Location = new System.Drawing.Point(27, 307);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(94, 31);
            this.label4.Text = "Na paletu";
            // 
            // tbxNaPaletu
            // 
            this.tbxNaPaletu.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.tbxNaPaletu.Location = new System.Drawing.Point(127, 307);
            this.tbxNaPaletu.Name = "tbxNaPaletu";
            this.tbxNaPaletu.ReadOnly = true;
            this.tbxNaPaletu.Size = new System.Drawing.Size(375, 31);
            this.tbxNaPaletu.TabIndex = 6;
            // 
            // btnStorno
            // 
            this.btnStorno.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnStorno.Location = new System.Drawing.Point(3, 367);
            this.btnStorno.Name = "btnStorno";
            this.btnStorno.Size = new System.Drawing.Size(149, 55);
            this.btnStorno.TabIndex = 5;
            this.btnStorno.Text = "Storno";
            this.btnStorno.Click += new System.EventHandler(this.btnStorno_Click);
            // 
            // btnUkoncit
            // 
            this.btnUkoncit.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnUkoncit.Location = new System.Drawing.Point(486, 367);
            this.btnUkoncit.Name = "btnUkoncit";
            this.btnUkoncit.Size = new System.Drawing.Size(149, 55);
            this.btnUkoncit.TabIndex = 4;
            this.btnUkoncit.Text = "Ukončit";
            this.btnUkoncit.Click += new System.EventHandler(this.btnUkoncit_Click);
            // 
            // btnSeznam
            // 
            this.btnSeznam.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnSeznam.Location = new System.Drawing.Point(256, 367);
            this.btnSeznam.Name = "btnSeznam";
            this.btnSeznam.Size = new System.Drawing.Size(149, 55);
            this.btnSeznam.TabIndex = 3;
            this.btnSeznam.Text = "Seznam";
            this.btnSeznam.Click += new System.EventHandler(this.btnSeznam_Click);
            // 
            // lblPozice
            // 
            this.lblPozice.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblPozice.Location = new System.Drawing.Point(27, 270);
            this.lblPozice.Name = "lblPozice";
            this.lblPozice.Size = new System.Drawing.Size(56, 31);
            this.lblPozice.Text = "Pozice";
            // 
            // txtPozice
            // 
            this.txtPozice.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtPozice.Location = new System.Drawing.Point(127, 270);
            this.txtPozice.Name = "txtPozice";
            this.txtPozice.ReadOnly = true;
            this.txtPozice.Size = new System.Drawing.Size(375, 31);
            this.txtPozice.TabIndex = 1;
            // 
            // button1
            // 
            this.button1.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.button1.Location = new System.Drawing.Point(508, 233);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(127, 68);
            this.button1.TabIndex = 0;
            this.button1.Text = "Nová paleta";
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // cbBaleni
            // 
            this.cbBaleni.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.cbBaleni.Location = new System.Drawing.Point(508, 307);
            this.cbBaleni.Name = "cbBaleni";
            this.cbBaleni.Size = new System.Drawing.Size(127, 31);
            this.cbBaleni.TabIndex = 18;
            // 
            // FrmPrZb_Neplan_Big
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(638, 425);
            this.ControlBox = false;
            this.Controls.Add(this.cbBaleni);
            this.Controls.Add(this.button1);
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
            this.Name = "FrmPrZb_Neplan_Big";
            this.Text = "Neplánované přeskladnění";
            this.Load += new System.EventHandler(this.FrmPresklZbEAN_Neplan_Load);
            this.Closed += new System.EventHandler(this.FrmPrZb_Neplan_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmPrZb_Neplan_KeyPress);
            this.ResumeLayout(false);
        }


        //Nacteni dat do formulare
        private void FrmPresklZbEAN_Neplan_Load(object sender, System.EventArgs e)
        {
            // Both service clients must exist before the scanner bar is enabled, because every
            // SendKod step calls eanKusWS.
            try
            {
                //------------------------------------------------------------
                NastavVelikostFormulare();
            
                //------------------------------------------------------------
                terminalWS = new CallWebServicesProject.TerminalWebService();    
                terminalWS.IPAdress = m_szIPAdresa;
                terminalWS.ServiceName = m_szSluzba;
                // Both clients point to the same IP address and service name taken from the
                // properties. Only terminalWS is used for the version check.
                terminalWS.InitializeWebService();
                eanKusWS = new CallWebServicesProject.EANKusWebService();   
                eanKusWS.IPAdress = m_szIPAdresa;
                eanKusWS.ServiceName = m_szSluzba;
                eanKusWS.InitializeWebService();
                m_ValidVersion = new ValidVersion(terminalWS);
                System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
                int nRes = m_ValidVersion.CheckVersion(assembly);          
                // Only RET_VERSION_OK and RET_SHOULD_UPDATE let the form open. Any other result
                // closes it with Cancel before the scanner is enabled.
                if (nRes != (int)ValidVersion.Errors.RET_VERSION_OK && nRes != (int)ValidVersion.Errors.RET_SHOULD_UPDATE)        
                {                    
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                    return;
                }         

                // After a successful start, focus is on the source-pallet box, so the first scan
                // is handled as the source pallet. The list button stays disabled until a goods
                // code has been accepted.
                _scanner.EnableBar();
                tbxZPalety.Focus();
                btnSeznam.Enabled = false;
            }
            catch (Exception err)
            {
                // Any failure during setup shows the exception text and then a connection warning,
                // and the form closes without DialogResult being set to Cancel here.
                MessageBox.Show(err.Message);
                DialogResult dr = MessageBox.Show("Nelze otevřít dialog, protože není signál!!","CHYBA SPOJENÍ",MessageBoxButtons.OK,MessageBoxIcon.Warning,MessageBoxDefaultButton.Button2);
                this.Close();
            }
        }
   
        /// <summary>
        /// Nastavit velikost formuláře a nastavit pozici formuláře
        /// </summary>
        private void NastavVelikostFormulare()
        {
            // After switching to full screen, the form is made 20 pixels shorter. For example, a
            // form 480 pixels high becomes 460, which keeps the bottom row of buttons reachable.
            FullScreen.StartFullScreen(this);

            //------------------------------------------------------------
            Size size = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = size;
        }
	       

        //Hlaseni laser scanneru
        private void _scanner_Done(object sender, Scanner.InterfaceDevice.ActionReadScannerCodeEventArgs e)
        {
            // The bar is disabled while one scan is processed so that no second scan starts during
            // the service calls. The finally block enables it again even if SendKod or a message
            // box throws.
            _scanner.DisableBar();
           
            try
            {
               // The step is chosen inside SendKod by the focused text box, not by the content of
               // the code.
               SendKod(e.ScannerCode);
            }
            catch (Exception exs)
            {
                MessageBox.Show(exs.Message);
                DialogResult dr = MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
            finally
            {
                _scanner.EnableBar();
               
            }
        }

        //Vyprázdní formulář
        private void ClearForm()
        {			
            // Clears every input box together with the remembered parameters and the quantity
            // limit. Focus returns to the source pallet, so the next scan starts a new move.
            tbxZPalety.Text = "";
            tbxZb_CarKod.Text = "";
            tbxZb_Cislo.Text = "";
            tbxZb_Nazev.Text = "";		
            tbxPocet.Text = "";
            tbxNaPaletu.Text = "";
            _ParametrZbozi = "";
            m_fMaxPocet = 0;
            txtPozice.Text = "";

            // The list depends on a goods code, so the button is disabled again until the goods
            // step succeeds.
            btnSeznam.Enabled = false;
            tbxZPalety.Focus();
        }

        //Zachyceni KeyPressu u Buttonu nebo TextBoxu
        private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Only tbxPocet is wired to this handler, so the TextBox branch below handles quantity
            // entry.
            char cText = e.KeyChar; //ulozeni stisknute klavesy		
 
            double fMnozstvi = 0;

            //Smazání stisknutí dálkové HID klávesnice na Buttonech
            if (cText == 8) return;

            //Stiknuti enter na Buttonu
            if (cText == (char)13 && sender.GetType() == typeof(System.Windows.Forms.Button))
            {
                Button but = (Button)sender;								
            }

            //Stiknuti klavesy v TextBoxu
            if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
            {
                // Enter in the quantity box validates the amount and, if it passes, fetches the
                // packaging list before moving focus to the target pallet.
                if (cText == (char)13)
                {
                    TextBox tbx = (TextBox)sender;

                    //Stisknuti ENTER v Prenaseni
                    if (tbx == tbxPocet)
                    {
                        //Testovani zda se jedná o číslo
                        if (!char.IsDigit(e.KeyChar))
                        {
                            //Pokud je TextBox jen pro cteni, pouze oznacit text
                            if (tbxPocet.ReadOnly)
                            {
                                tbxPocet.Focus();
                                tbxPocet.SelectAll();
                                return;
                            }

                            //Testování zdali se jedná o číslo
                            fMnozstvi = 0;
                            try
                            {
                                // IsDouble accepts only digits and '.', so "12.5" is parsed as
                                // 12.5 while "12,5" shows the error. An empty box or text like
                                // "1.2.3" passes IsDouble, but Parse then throws, and the catch
                                // shows the same message.
                                if (IsDouble(tbxPocet.Text))
                                {
                                    fMnozstvi = double.Parse(tbxPocet.Text, System.Globalization.NumberStyles.Any, 
                                        System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                                }
                                else
                                {
                                    MessageBox.Show("Musíte zadat správně počet.");
                                    return;
                                }
                            }
                            catch (Exception err)
                            {
                                MessageBox.Show("Musíte zadat správně počet.");
                                return;
                            }

                            //Test na max mnozstvi ke komisi
                            if (fMnozstvi > m_fMaxPocet)
                            {
                                MessageBox.Show("Špatný počet kusů");
                                tbxPocet.Focus();
                                tbxPocet.SelectAll();
                                return;   
                            }

                            try
                            {
                                int nErr = 0;
                                string szZ_ObjCislo = "", szZ_ObjNazev = "", szZType = "";
                                double fZ_Mnozstvi = 0;
                                string szEAN = "", szPozice = "";
                                int nCisBaleni = 0;
                                // Option 4 with the goods code in tbxZb_CarKod. It returns the
                                // packaging list, and nCisBaleni returns the packaging to
                                // preselect.
                                _dsBaleni = eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_Neplan_V2(m_nIDUser,
                                    m_nIDBht,
                                    4,
                                     tbxZb_CarKod.Text,
                                     "",
                                    0,
                                    "",
                                    "",
                                    ref m_szInfo,
                                    ref szZ_ObjCislo, ref szZ_ObjNazev, ref szZType, ref fZ_Mnozstvi, ref szEAN, ref szPozice, ref nCisBaleni, ref nErr);

                                if (nErr != 0)
                                {
                                    _scanner.ErrorBeep();
                                    MessageBox.Show(cisChyba.GetErrText(nErr));
                                    tbxZb_CarKod.Focus();
                                    return;
                                }
                                else
                                {
                                    // With a null dataset the combo keeps its previous binding.
                                    // Otherwise the first table is shown by szNazev, and its
                                    // lIDCisBaleni values are used as the item values.
                                    if (_dsBaleni != null)
                                    {
                                        cbBaleni.DataSource = _dsBaleni.Tables[0].DefaultView;
                                        cbBaleni.DisplayMember = "szNazev";
                                        cbBaleni.ValueMember = "lIDCisBaleni";
                                        // Preselects the packaging whose lIDCisBaleni equals the
                                        // id returned by the service.
                                        cbBaleni.SelectedValue = nCisBaleni;
                                    }
                                    
                                }
                            }
                            catch (Exception err)
                            {
                                MessageBox.Show(err.Message);
                                return;
                            }
                           
                            tbxNaPaletu.Focus();         
                        }
                    }
                }
                else //zpracovani textboxu klavesec na numeric
                {
                    // Any key other than a digit or '.' is marked handled, so it never reaches the
                    // box. Together with the Backspace rule, only digits, dots, Backspace and
                    // Enter edit the quantity.
                    TextBox tbx = (TextBox)sender;
                    if (!(char.IsDigit(e.KeyChar) || e.KeyChar == '.'))
                    {
                        //Testovani zda se jedná o číslo
                        if (!char.IsDigit(e.KeyChar))
                        {
                            //Zruseni obsahu klavesy - neobsahuje se v TextBoxu
                            e.Handled = true;
                        }
                    }
                }			

                //Klavesy v TextBoxu se dale nepredavaji
                return;
            }

            //Zpracování stištění klávesy předání dál pro formulářové klávesy
            SetKey(cText, e);         
        }


        public void SetKey(char cText, System.Windows.Forms.KeyPressEventArgs e)
        {
        }

        //zachytávání klaves na formu
        private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char cText = e.KeyChar;
            SetKey(cText, e);
        }
   

        /// <summary>
        /// Clears the form and also leaves new-pallet mode, so the next target scan uses the
        /// ordinary move.
        /// </summary>
        private void btnStorno_Click(object sender, System.EventArgs e)
        {
            ClearForm();
            m_bNovaPaleta = false;
        }

        private void btnUkoncit_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult closes the modal form, and the Closed handler then releases the
            // scanner.
            DialogResult = DialogResult.OK;
        }

        private void btnSeznam_Click(object sender, EventArgs e)
        {
            int nErr = 0;
            string szZ_ObjCislo = "", szZ_ObjNazev = "", szZType = "";
            double fZ_Mnozstvi = 0;
            string szEAN = "", szPozice = "";
            int nCisBaleni = 0;
            DataSet ds;
            try
            {
                // Option 5 with the goods code, the source pallet and the chosen parameters. The
                // returned dataset is what the list form shows.
                ds = eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_Neplan_V2(m_nIDUser,     // user kod
                         m_nIDBht,					    // bht kod	
                        5,							    // volba 	
                        tbxZb_CarKod.Text,    // Z_CarKod
                        tbxZPalety.Text,    // z palety 
                        0,							    // Pocet
                        "",						    // typ ean - sdílet 2 typ volby
                        _ParametrZbozi,							    // Parametry
                        ref m_szInfo,				    // Info
                        ref szZ_ObjCislo,			    // Z_ObjCislo
                        ref szZ_ObjNazev,			    // Z_ObjNazev
                        ref szZType,				    // Z_type
                        ref fZ_Mnozstvi,			    // Z_Mnozstvi
                        ref szEAN,					    // EAN
                        ref szPozice,				// Pozice
                        ref nCisBaleni,             // LIDCisBalni (Faktura, Objednávka, Kusovník)
                        ref nErr);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                return;
            }

            if (nErr != 0)
            {
                _scanner.ErrorBeep();
                MessageBox.Show(cisChyba.GetErrText(nErr));
                tbxZb_CarKod.Focus();
            }
            else
            {
                // The scanner bar stays off while the list is open, so no scan reaches this form's
                // handler in that time. It is enabled again after the list closes.
                _scanner.DisableBar();
                FrmSeznam_Big seznam = new FrmSeznam_Big();
                seznam.dsDataSet = ds;
                seznam.ShowDialog();
                seznam.Dispose();
                _scanner.EnableBar();
            }

            // Whether or not the call succeeded, focus ends in the quantity box with its text
            // selected, ready for Enter.
            tbxPocet.Focus();
            tbxPocet.SelectAll();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Nastavím bool u nové palety na true, a tím pomocu toho zjistím, že se jedná o novou paletu a nebudu přesouvat na paletu,
            // ze které je přemísťované zbozi
            m_bNovaPaleta = true;
            MessageBox.Show("Naskenujte pozici pro novou paletu.");
            txtPozice.Text = "";
            txtPozice.Focus();
            
        }



        public static bool JeCislo(string szRetezec)
        {
            // Matches a single character that is a letter, digit, underscore, backslash, plus,
            // minus, space, dot, slash, percent, parenthesis or comma. SendKod calls it per
            // character to drop everything else; for example, "@12345" keeps "12345".
            System.Text.RegularExpressions.Regex RegularCislo = new System.Text.RegularExpressions.Regex(@"[a-zA-Z_0-9\\+\-\ \.\/\%\(\)\,]");
            return RegularCislo.IsMatch(szRetezec);
        }

        #region Scanner

        private void RegisterEventScanner()
        {
            // Subscribing twice would run SendKod twice per scan, so this is paired with
            // UnRegisterEventScanner around the parameter dialog.
            _scanner.Done += _scanner_Done;
        }

        private void UnRegisterEventScanner()
        {
            _scanner.Done -= _scanner_Done;
        }

        #endregion


        //Uzavreni formulare
        private void FrmPrZb_Neplan_Closed(object sender, EventArgs e)
        {
            // The bar is disabled, the scanner's own event registration is released, and this
            // form's handler is detached, so later scans no longer reach a closed form.
            _scanner.DisableBar();
            _scanner.UnRegisteredEventScanner();
            UnRegisterEventScanner();
        }

        private void FrmPrZb_Neplan_KeyPress(object sender, KeyPressEventArgs e)
        {
            //Zjisteni KeyPressu - zdali je ENTER
            char cText = e.KeyChar; //ulozeni stisknute klavesy

            if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
            {
                if (cText == (char)13)
                {
                    TextBox tbx = (TextBox)sender;

                    // Enter is marked handled and the source-pallet text is passed to SendKod.
                    // SendKod picks its branch from the focused box, not from the text passed in.
                    if (tbx == tbxZb_CarKod)  //zpracovani stisknuti klavesy u konecneho sken.cisla
                    {
                        e.Handled = true;
                        SendKod(tbxZPalety.Text);
                    }
                }
            }
    
        }

        private void SendKod(string kod)
        {
            try
            {

                // Pokud se jedná o kod zdrojove palety
                m_szCodeScanner = kod;

                //Pokud focus na TextBox Z PALETY - testování zda se jedná o vychozi paletu
                if (tbxZPalety.Focused)
                {
                    int nErr = 0;
                    double fZ_Mnozstvi = 0;
                    string szZ_ObjCislo = "", szZ_ObjNazev = "", szZType = "";
                    string szEAN = "", szPozice = "";
                    int nCisBaleni = 0;
                    // Option 1 with the scanned code as the source pallet. Only nErr is checked,
                    // and the other outputs are not used.
                    eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_Neplan_V2(m_nIDUser,     // user kod
                        m_nIDBht,					    // typ bht	
                        1,							    // volba 	
                        "",							    // Z_CarKod 
                        m_szCodeScanner,					    // z palety 
                        0,							    // Pocet
                        "",						    // Typ ean - 2 typ volby	
                        "",							    // Parametry
                        ref m_szInfo,				    // Info
                        ref szZ_ObjCislo,			    // Z_ObjCislo
                        ref szZ_ObjNazev,			    // Z_ObjNazev
                        ref szZType,				    // Z_type
                        ref fZ_Mnozstvi,			    // Z_Mnozstvi
                        ref szEAN,			    // EAN
                        ref szPozice,				// Pozice
                        ref nCisBaleni,             // LIDCisBalni
                        ref nErr);

                    if (nErr != 0)
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(cisChyba.GetErrText(nErr));
                        tbxZPalety.Focus();
                    }
                    else
                    {                        
                        // The code is written into the read-only box only after the service
                        // accepts it, so a rejected pallet never appears there.
                        tbxZPalety.Text = m_szCodeScanner;
                        tbxZb_CarKod.Focus();	
                    }	
                }//Pokud focus je na tbxZbozi - naskenovani stavu - testování obsahu nactene hodnoty zda se jedná o cislo a pak zobrazeni
                else if (tbxZb_CarKod.Focused)
                {
                    // Je potřeba tady vytřídit pouze platná čísla, protože když budu skenovat baleni, tak v prvním indexu je znak @
                    // Tak zajistím, že z kodu bude pouze zbožové číslo
                    string strValidator = "";
                    string szCodeScanner = m_szCodeScanner;
                    // Keeps only the characters JeCislo accepts. The cleaned code replaces
                    // m_szCodeScanner and is what option 2 receives and what tbxZb_CarKod shows.
                    for (int i = 0; i < szCodeScanner.Length; i++)
                    {
                        if (JeCislo(szCodeScanner.Substring(i, 1)))
                            strValidator = strValidator + szCodeScanner.Substring(i, 1);
                    }
                    m_szCodeScanner = strValidator;

                    int nErr = 0;
                    double f = 0;
                    string szZ_ObjCislo = "", szZ_ObjNazev = "", szZType = "";
                    string szEAN = "", szPozice = "";
                    int nCisBaleni = 0;

                    // Kontrola jestli názov paletu je na paletach o odeslání Cislo zbotí na server
                    _dsParametry = eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_Neplan_V2(m_nIDUser,					// user kod
                        m_nIDBht,										// bht kod	
                        2,												// volba 	
                        m_szCodeScanner,										// Z_CarKod 
                        tbxZPalety.Text,										// z palety 
                        0,												// Pocet
                        "",												// Typ ean 2 typ parametry	
                        "",												// Parametry
                        ref m_szInfo,									// Info
                        ref szZ_ObjCislo,								// Z_ObjCislo
                        ref szZ_ObjNazev,								// Z_ObjNazev
                        ref szZType,									// Z_type
                        ref f,											// Z_Mnozstvi
                        ref szEAN,								// EAN
                        ref szPozice,								// Pozice
                        ref nCisBaleni,								// LIDCisBalni
                        ref nErr);										// nErr
                        
                    if (nErr != 0)
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(cisChyba.GetErrText(nErr));
                        tbxZb_CarKod.Focus();
                    }
                    else
                    {

                        tbxZb_CarKod.Text = m_szCodeScanner;
                        tbxZb_Cislo.Text = szZ_ObjCislo;
                        tbxZb_Nazev.Text = szZ_ObjNazev;

                        //test zda je zbozi definovano s parametry
                        if (_dsParametry != null && _dsParametry.Tables.Count > 0 && _dsParametry.Tables[0].Rows.Count > 0)
                        {
                            // The parameter dialog receives the same scanner. This form's handler
                            // is detached first so that scans made in the dialog do not also run
                            // SendKod here, and it is attached again after either dialog result.
                            UnRegisterEventScanner();

                            FrmParametrDataSet_Big parametr = new FrmParametrDataSet_Big(_scanner, eanKusWS, null);
                            parametr.nIDUser = m_nIDUser;
                            parametr.nTyp = m_nTyp;
                            parametr.nIDBht = m_nIDBht;
                            parametr.nIDTask = m_nIDTask;
                            parametr.ParametrDataset = _dsParametry;

                            DialogResult nDr = parametr.ShowDialog();
                            parametr.Dispose();
                            if (nDr == DialogResult.OK)
                            {
                                // vyplnim globalní promennou szParametrZbozi parametr, které jsem vratil z formu FrmParametrDataSet_Big
                                _ParametrZbozi = parametr.ReturnParametry;

                                // A null result from the dialog becomes empty, so later calls pass
                                // "" rather than null.
                                if (_ParametrZbozi == null)
                                    _ParametrZbozi = string.Empty;

                                // Option 8 gets the quantity for the chosen parameters. Here the
                                // slot labelled Z_CarKod carries the parameter string, and the
                                // slot labelled Parametry carries the goods number. Its f replaces
                                // the quantity from option 2.
                                eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_Neplan_V2(m_nIDUser,					// user kod
                                    m_nIDBht,										// typ bht	
                                    8,												// volba 	
                                    _ParametrZbozi,										// Z_CarKod
                                    tbxZPalety.Text,										// z palety 
                                    0,												// Pocet
                                    "",												// Typ ean 2 typ parametry	
                                    tbxZb_Cislo.Text,												// Parametry
                                    ref m_szInfo,									// Info
                                    ref szZ_ObjCislo,								// Z_ObjCislo
                                    ref szZ_ObjNazev,								// Z_ObjNazev
                                    ref szZType,									// Z_type
                                    ref f,											// Z_Mnozstvi
                                    ref szEAN,								// EAN
                                    ref szPozice,								// Pozice
                                    ref nCisBaleni,								// LIDCisBalni
                                    ref nErr);										// nErr


                                if (nErr != 0)
                                {
                                    _scanner.ErrorBeep();
                                    MessageBox.Show(cisChyba.GetErrText(nErr));
                                    tbxZb_CarKod.Focus();
                                }
                                else
                                {
                                    // The invariant culture writes the decimal point as '.', which
                                    // is the only separator IsDouble and the later parse accept.
                                    // For example, 12.5 shows as "12.5" and not "12,5". The same
                                    // value becomes the upper limit for the typed quantity.
                                    tbxPocet.Text = f.ToString(System.Globalization.CultureInfo.InvariantCulture);
                                    m_fMaxPocet = f;
                                    tbxPocet.Focus();
                                    tbxPocet.SelectAll();
                                }
                            }                            
                            else
                            {
                                // If the parameter dialog is cancelled, the goods fields are
                                // cleared so the goods code has to be scanned again.
                                tbxZb_CarKod.Text = string.Empty;
                                tbxZb_Cislo.Text = string.Empty;
                                tbxZb_Nazev.Text = string.Empty;

                                tbxZb_CarKod.Focus();
                            }
                            RegisterEventScanner();
                        }
                        else
                        {
                            tbxPocet.Text = f.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            m_fMaxPocet = f;
                            tbxPocet.Focus();
                            tbxPocet.SelectAll();
                        }

                        // Enabled once option 2 succeeds, whatever the outcome of the parameter
                        // dialog.
                        btnSeznam.Enabled = true;
                    }
                }
                else if (tbxNaPaletu.Focused)//Foucas v  TextBoxu "Na paletu"	   
                {
                    double fMnozstvi = 0;
                    try
                    {
                        // The quantity is read again from tbxPocet here, so a target scan works
                        // even if Enter was never pressed in the quantity box. In that case the
                        // limit check and the packaging load are skipped.
                        if (IsDouble(tbxPocet.Text))
                        {
                            fMnozstvi = double.Parse(tbxPocet.Text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                        }
                        else
                        {
                            MessageBox.Show("Musíte zadat správně počet.");
                            return;
                        }
                    }
                    catch (Exception err)
                    {
                        MessageBox.Show("Musíte zadat správně počet.");
                        return;
                    }

                    // Zda jde o novou paletu 
                    if (!m_bNovaPaleta)
                    {
                        int nErr = 0;
                        double fZ_Mnozstvi = 0;
                        string szZ_ObjCislo = "", szZ_ObjNazev = "", szZType = "";
                        string szEAN = "", szPozice = "";
                        int nCisBaleni = 0;
                        // Option 3. The goods number goes in the Z_CarKod slot, the typed quantity
                        // is sent, and the scanned target pallet goes in the slot labelled Typ
                        // ean.
                        eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_Neplan_V2(m_nIDUser,    // user kod
                            m_nIDBht,					    // typ bht	
                            3,							    // volba 	
                            tbxZb_Cislo.Text,    // Z_CarKod
                            tbxZPalety.Text,    // z palety 
                            fMnozstvi,							    // Pocet
                            m_szCodeScanner,						    // Typ ean 2 typ parametry	
                            _ParametrZbozi,							    // Parametry
                            ref m_szInfo,				    // Info
                            ref szZ_ObjCislo,			    // Z_ObjCislo
                            ref szZ_ObjNazev,			    // Z_ObjNazev
                            ref szZType,				    // Z_type
                            ref fZ_Mnozstvi,			    // Z_Mnozstvi
                            ref szEAN,			    // EAN
                            ref szPozice,				// Pozice
                            ref nCisBaleni,             // LIDCisBalni
                            ref nErr);


                        if (nErr != 0)
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(cisChyba.GetErrText(nErr));
                            tbxNaPaletu.Focus();
                        }
                        else
                        {
                            // A successful move resets the whole form, ready for the next source
                            // pallet.
                            ClearForm();
                            tbxZPalety.Focus();

                        }
                    }
                    // Pokud se jedna o novou paletu - presun na naskenovanou pozici
                    else if (m_bNovaPaleta)
                    {
                        // Convert.ToInt32 turns a null SelectedValue into 0, so with no packaging
                        // list loaded the id sent is 0.
                        int nIDCisBaleni = Convert.ToInt32(cbBaleni.SelectedValue);
                        // Packs pallet code, position and packaging id into one string separated
                        // by asterisks. For example, pallet "P100", position "A-01" and packaging
                        // 3 give "P100*A-01*3".
                        string szBaleni = m_szCodeScanner + "*" + txtPozice.Text + "*" + nIDCisBaleni;

                        int nErr = 0;
                        double fZ_Mnozstvi = 0;
                        string szZ_ObjCislo = "", szZ_ObjNazev = "", szZType = "";
                        string szEAN = "", szPozice = "";
                        int nCisBaleni = 0;
                        // Option 7 sends the packed string in the Typ ean slot. All other
                        // arguments match option 3.
                        eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_Neplan_V2(m_nIDUser,    // user kod
                            m_nIDBht,					    // typ bht	
                            7,							    // volba 	
                            tbxZb_Cislo.Text,    // Z_CarKod
                            tbxZPalety.Text,    // z palety 
                            fMnozstvi,							    // Pocet
                            szBaleni,						    // Typ ean 2 typ parametry	
                            _ParametrZbozi,							    // Parametry
                            ref m_szInfo,				    // Info
                            ref szZ_ObjCislo,			    // Z_ObjCislo
                            ref szZ_ObjNazev,			    // Z_ObjNazev
                            ref szZType,				    // Z_type
                            ref fZ_Mnozstvi,			    // Z_Mnozstvi
                            ref szEAN,			    // EAN
                            ref szPozice,				// Pozice
                            ref nCisBaleni,             // LIDCisBalni
                            ref nErr);


                        if (nErr != 0)
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(cisChyba.GetErrText(nErr));
                            tbxNaPaletu.Focus();
                        }
                        else
                        {
                            ClearForm();
                            tbxZPalety.Focus();
                            // New-pallet mode ends only after a successful move, so after an error
                            // the next target scan still uses option 7.
                            m_bNovaPaleta = false;
                        }
                    }                 
                }
                else if (txtPozice.Focused)
                {
                    if (m_bNovaPaleta)
                    {
                        // The position is shown before the service checks it, and an error clears
                        // it again below.
                        txtPozice.Text = m_szCodeScanner;

                        int nErr = 0;
                        double fMnozstvi = 0;
                        string szZ_ObjCislo = "", szZ_ObjNazev = "", szZType = "";
                        string szEAN = "", szPozice = "";
                        int nCisBaleni = 0;
                        // Option 6 sends the scanned position in the Z_CarKod slot and the goods
                        // number in the Typ ean slot. Only nErr is used from the result.
                        eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_Neplan_V2(m_nIDUser,    // user kod
                            m_nIDBht,					    // typ bht	
                            6,							    // volba 	
                            m_szCodeScanner,    // Z_CarKod
                            tbxZPalety.Text,    // z palety 
                            0,							    // Pocet
                            tbxZb_Cislo.Text,						    // Typ ean 2 typ parametry	
                            "",							    // Parametry
                            ref m_szInfo,				    // Info
                            ref szZ_ObjCislo,			    // Z_ObjCislo
                            ref szZ_ObjNazev,			    // Z_ObjNazev
                            ref szZType,				    // Z_type
                            ref fMnozstvi,			    // Z_Mnozstvi
                            ref szEAN,			    // EAN
                            ref szPozice,				// Pozice
                            ref nCisBaleni,             // LIDCisBalni
                            ref nErr);

                        if (nErr != 0)
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(cisChyba.GetErrText(nErr));
                            txtPozice.Focus();
                            txtPozice.Text = "";
                        }
                        else
                            tbxNaPaletu.Focus();
                    }
                    else 
                    {
                        // Outside new-pallet mode a position scan is ignored: the box is emptied
                        // and focus moves on to the target pallet.
                        txtPozice.Text = "";
                        tbxNaPaletu.Focus();
                    }                  
                }
            }
            catch (System.Exception exc)
            {
                // the parameter dialog may have failed with the handler off: registered once again
                UnRegisterEventScanner();
                RegisterEventScanner();
                MessageBox.Show(exc.Message);
                DialogResult dr = MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        private void tbxZb_CarKod_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                // Lets a goods code be typed and sent with Enter instead of scanned. Because this
                // box has focus, SendKod takes the goods branch. An empty box does nothing.
                if (e.KeyChar == (char)13 && !string.IsNullOrEmpty(((TextBox)sender).Text))
                {
                    if (!string.IsNullOrEmpty(((TextBox)sender).Text))
                    {
                        SendKod(((TextBox)sender).Text);    
                    }
                }
            }
            catch (System.Exception exc)
            {
                MessageBox.Show(exc.Message);
                DialogResult dr = MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }


        /// <summary>
        /// Returns true when every character is numeric or '.'. Char.IsNumber also counts other
        /// Unicode numerals, and an empty string returns true because the loop never runs.
        /// </summary>
        internal static bool IsDouble(string numberString)
        {
            char[] characters = numberString.ToCharArray();

            for (int i = 0; i < characters.Length; i++)
            {
                if (!(Char.IsNumber(characters[i]) || (characters[i] == '.')))
                {
                    return false;
                }
            }

            return true;
        } 
	}
}
