/*
 * Drives a handheld scanner form that confirms, one item at a time, a move of goods between a
 * source and a target pallet shown on screen. Every step is a call to BHT_Presun_Zbozi_EAN_V2 with
 * a different action number. Calls with action 1 return the next item, whose outputs are copied
 * into the text boxes and into m_lIDPresunLoto, m_szCarKodZbozi and m_lEAN. Scanned or typed codes
 * go through SendKod, which routes them by which text box has focus: source pallet first, then
 * goods code when m_lEAN is 1, then target pallet. The buttons send actions 4 to 7 with the stored
 * move id and then reload, close or move focus.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Resources;
using Microsoft.WindowsCE.Forms;
using CallWebServicesProject;
using DevTerminal.Library;
using ELLEMEX.WindowsCE.Interop;
using Scanner.InterfaceDevice;

namespace DevPreskladZboziEAN
{
	/// <summary>
	/// The properties below only copy values into the private fields; the caller must set them
	/// before the form loads, because Load builds the web service clients from them.
	/// </summary>
	public class FrmPrZboziEAN_Big : System.Windows.Forms.Form
	{
		private string m_szHeslo;
		private string m_szUser;
		private int m_nIDUser;
		private int m_nIDBht;
		/// <summary>
		/// Task value passed as the third argument of most calls; the constructor sets it to 0, and
		/// Load passes a literal 0 here instead.
		/// </summary>
		private int m_nIDTask;
		private int m_nTyp;
		private string m_szSluzba;
		private string m_szIPAdresa;
		/// <summary>
		/// Move id returned by the last action 1 or 7 call; it is sent back as the eighth argument
		/// of actions 2 to 7 so the service knows which move they refer to.
		/// </summary>
		private int m_lIDPresunLoto;
		/// <summary>
		/// EAN flag from the last loaded item; ReadPaleta sends focus to the goods code box only
		/// when it equals 1, otherwise straight to the target pallet box.
		/// </summary>
		private int m_lEAN;
		/// <summary>
		/// Code part of the combined "code|info" output, kept after the split; tbxEanZbozi shows
		/// the same value.
		/// </summary>
		private string m_szCarKodZbozi;
		/// <summary>
		/// Turns service return codes into message text for every failed call on this form.
		/// </summary>
		private CisChyba m_cisChyba;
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
        /// <summary>
        /// Created in Load and used once there to check the running assembly's version before any
        /// data is fetched.
        /// </summary>
        private ValidVersion m_ValidVersion;

		/// <summary>
		/// Client for the goods move calls; every action on this form goes through its
		/// WebServicesEAN member.
		/// </summary>
		private EANKusWebService eanKusWS;
        /// <summary>
        /// Client used only to build m_ValidVersion; it shares the address and service name with
        /// eanKusWS.
        /// </summary>
        private TerminalWebService terminalWS;
        /// <summary>
        /// Barcode reader; its Done event feeds SendKod, and the bar is enabled only after Load has
        /// filled the form.
        /// </summary>
        private Scanner.InterfaceDevice.IScanner _scanner;

      
		/// <summary>
		/// Read once in Load and given to both web service clients as their service name.
		/// </summary>
		public String szSluzba
		{
			get{return m_szSluzba;}
			set{m_szSluzba = value;}
		}
		
		public String szUser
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

		public int nTyp
		{
			get{return m_nTyp;}
			set{m_nTyp = value;}
		}
		
		/// <summary>
		/// Read once in Load as the address for both web service clients.
		/// </summary>
		public String szIPAdresa
		{
			get{return m_szIPAdresa;}
			set{m_szIPAdresa = value;}
		}

		public String szHeslo
		{
			get{return m_szHeslo;}
			set{m_szHeslo = value;}
		}

		public int nIDTask
		{
			get{return m_nIDTask;}
			set{m_nIDTask = value;}
		}

		/// <summary>
		/// Read-only; the instance is created in the constructor and never replaced.
		/// </summary>
		public CisChyba cisChyba
		{
			get{return m_cisChyba;}
		}

        private System.Globalization.CultureInfo m_CultureInfo;
        public System.Globalization.CultureInfo CultureInfo
        {
            get { return m_CultureInfo; }
            set { m_CultureInfo = value; }
        }
		
		/// <summary>
		/// InitializeComponent runs before the scanner is hooked up, because _scanner_Done reads
		/// the Focused state of the text boxes and they must already exist.
		/// </summary>
		public FrmPrZboziEAN_Big()
		{
           
			m_nIDTask = 0;
            m_cisChyba = new CisChyba();
			InitializeComponent();         

           
                // The scanner bar is not enabled here; Load enables it only after the first item
                // has been shown.
                _scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
                _scanner.RegisteredEventScanner();
                // Subscribes _scanner_Done; FrmPrZboziEAN_Closed removes the same handler again.
                RegisterEventScanner();
           
            
		}



		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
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
            this.lblInfo.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblInfo.Location = new System.Drawing.Point(4, 3);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(631, 63);
            // 
            // lblPozice
            // 
            this.lblPozice.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblPozice.Location = new System.Drawing.Point(57, 73);
            this.lblPozice.Name = "lblPozice";
            this.lblPozice.Size = new System.Drawing.Size(79, 31);
            this.lblPozice.Text = "Pozice";
            // 
            // tbxPozice
            // 
            this.tbxPozice.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.tbxPozice.Location = new System.Drawing.Point(174, 73);
            this.tbxPozice.Name = "tbxPozice";
            this.tbxPozice.ReadOnly = true;
            this.tbxPozice.Size = new System.Drawing.Size(397, 31);
            this.tbxPozice.TabIndex = 18;
            this.tbxPozice.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // lblZPalety
            // 
            this.lblZPalety.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblZPalety.Location = new System.Drawing.Point(57, 110);
            this.lblZPalety.Name = "lblZPalety";
            this.lblZPalety.Size = new System.Drawing.Size(88, 31);
            this.lblZPalety.Text = "Z palety";
            // 
            // tbxZPalety
            // 
            this.tbxZPalety.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.tbxZPalety.Location = new System.Drawing.Point(174, 110);
            this.tbxZPalety.Name = "tbxZPalety";
            this.tbxZPalety.ReadOnly = true;
            this.tbxZPalety.Size = new System.Drawing.Size(397, 31);
            this.tbxZPalety.TabIndex = 16;
            this.tbxZPalety.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // tbxEanZbozi
            // 
            this.tbxEanZbozi.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.tbxEanZbozi.Location = new System.Drawing.Point(174, 147);
            this.tbxEanZbozi.Name = "tbxEanZbozi";
            this.tbxEanZbozi.ReadOnly = true;
            this.tbxEanZbozi.Size = new System.Drawing.Size(397, 31);
            this.tbxEanZbozi.TabIndex = 12;
            this.tbxEanZbozi.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // tbxNazevZb
            // 
            this.tbxNazevZb.Enabled = false;
            this.tbxNazevZb.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.tbxNazevZb.Location = new System.Drawing.Point(174, 221);
            this.tbxNazevZb.Name = "tbxNazevZb";
            this.tbxNazevZb.ReadOnly = true;
            this.tbxNazevZb.Size = new System.Drawing.Size(397, 31);
            this.tbxNazevZb.TabIndex = 13;
            // 
            // tbxCisloZb
            // 
            this.tbxCisloZb.AcceptsTab = true;
            this.tbxCisloZb.Enabled = false;
            this.tbxCisloZb.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.tbxCisloZb.Location = new System.Drawing.Point(174, 184);
            this.tbxCisloZb.Name = "tbxCisloZb";
            this.tbxCisloZb.ReadOnly = true;
            this.tbxCisloZb.Size = new System.Drawing.Size(397, 31);
            this.tbxCisloZb.TabIndex = 14;
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label6.Location = new System.Drawing.Point(57, 147);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(79, 31);
            this.label6.Text = "Zboží";
            // 
            // lblPocet
            // 
            this.lblPocet.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblPocet.Location = new System.Drawing.Point(57, 258);
            this.lblPocet.Name = "lblPocet";
            this.lblPocet.Size = new System.Drawing.Size(61, 31);
            this.lblPocet.Text = "Počet";
            // 
            // tbxPocet
            // 
            this.tbxPocet.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.tbxPocet.Location = new System.Drawing.Point(174, 258);
            this.tbxPocet.Name = "tbxPocet";
            this.tbxPocet.ReadOnly = true;
            this.tbxPocet.Size = new System.Drawing.Size(306, 31);
            this.tbxPocet.TabIndex = 10;
            this.tbxPocet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // lblJedn
            // 
            this.lblJedn.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblJedn.Location = new System.Drawing.Point(486, 258);
            this.lblJedn.Name = "lblJedn";
            this.lblJedn.Size = new System.Drawing.Size(50, 31);
            // 
            // lblNaPaletu
            // 
            this.lblNaPaletu.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblNaPaletu.Location = new System.Drawing.Point(57, 295);
            this.lblNaPaletu.Name = "lblNaPaletu";
            this.lblNaPaletu.Size = new System.Drawing.Size(94, 31);
            this.lblNaPaletu.Text = "Na paletu";
            // 
            // tbxNaPaletu
            // 
            this.tbxNaPaletu.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.tbxNaPaletu.Location = new System.Drawing.Point(174, 295);
            this.tbxNaPaletu.Name = "tbxNaPaletu";
            this.tbxNaPaletu.ReadOnly = true;
            this.tbxNaPaletu.Size = new System.Drawing.Size(306, 31);
            this.tbxNaPaletu.TabIndex = 7;
            this.tbxNaPaletu.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // btnStorno
            // 
            this.btnStorno.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnStorno.Location = new System.Drawing.Point(3, 380);
            this.btnStorno.Name = "btnStorno";
            this.btnStorno.Size = new System.Drawing.Size(149, 42);
            this.btnStorno.TabIndex = 6;
            this.btnStorno.Text = "&0 Storno";
            this.btnStorno.Click += new System.EventHandler(this.btnStorno_Click);
            this.btnStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // btnNenalezeno
            // 
            this.btnNenalezeno.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnNenalezeno.Location = new System.Drawing.Point(248, 380);
            this.btnNenalezeno.Name = "btnNenalezeno";
            this.btnNenalezeno.Size = new System.Drawing.Size(149, 42);
            this.btnNenalezeno.TabIndex = 5;
            this.btnNenalezeno.Text = "&1 Nenalezeno";
            this.btnNenalezeno.Click += new System.EventHandler(this.btnNenalezeno_Click);
            this.btnNenalezeno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(57, 332);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(96, 31);
            this.label1.Text = "Pozice do";
            // 
            // tbxPoziceDo
            // 
            this.tbxPoziceDo.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.tbxPoziceDo.Location = new System.Drawing.Point(174, 332);
            this.tbxPoziceDo.Name = "tbxPoziceDo";
            this.tbxPoziceDo.ReadOnly = true;
            this.tbxPoziceDo.Size = new System.Drawing.Size(306, 31);
            this.tbxPoziceDo.TabIndex = 3;
            // 
            // btnKonec
            // 
            this.btnKonec.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnKonec.Location = new System.Drawing.Point(486, 380);
            this.btnKonec.Name = "btnKonec";
            this.btnKonec.Size = new System.Drawing.Size(149, 42);
            this.btnKonec.TabIndex = 2;
            this.btnKonec.Text = "Konec";
            this.btnKonec.Click += new System.EventHandler(this.btnKonec_Click);
            // 
            // btnNotEAN
            // 
            this.btnNotEAN.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnNotEAN.Location = new System.Drawing.Point(57, 184);
            this.btnNotEAN.Name = "btnNotEAN";
            this.btnNotEAN.Size = new System.Drawing.Size(108, 68);
            this.btnNotEAN.TabIndex = 1;
            this.btnNotEAN.Text = "EAN";
            this.btnNotEAN.Click += new System.EventHandler(this.btnNotEAN_Click);
            // 
            // btnJinyRegal
            // 
            this.btnJinyRegal.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnJinyRegal.Location = new System.Drawing.Point(486, 292);
            this.btnJinyRegal.Name = "btnJinyRegal";
            this.btnJinyRegal.Size = new System.Drawing.Size(149, 71);
            this.btnJinyRegal.TabIndex = 0;
            this.btnJinyRegal.Text = "Jiný reg.";
            this.btnJinyRegal.Click += new System.EventHandler(this.btnJinyRegal_Click);
            // 
            // FrmPrZboziEAN_Big
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(638, 425);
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
            this.Name = "FrmPrZboziEAN_Big";
            this.Text = "Přeskladnění zboží EAN";
            this.Load += new System.EventHandler(this.FrmPreskladZboziEAN_Load);
            this.Closed += new System.EventHandler(this.FrmPrZboziEAN_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmPrZboziEAN_KeyPress);
            this.ResumeLayout(false);

        }		
        #endregion


		/// <summary>
		/// Sets up the screen and services, checks the version, then fetches and shows the first
		/// item with action 1. On any exception it shows the message plus a connection warning and
		/// closes the form.
		/// </summary>
		private void FrmPreskladZboziEAN_Load(object sender, System.EventArgs e)
		{
            try
            {
                NastavVelikostFormulare();
                terminalWS = new TerminalWebService();
                terminalWS.IPAdress = m_szIPAdresa;
                terminalWS.ServiceName = m_szSluzba;
                terminalWS.InitializeWebService();
                eanKusWS = new EANKusWebService();
                eanKusWS.IPAdress = m_szIPAdresa;
                eanKusWS.ServiceName = m_szSluzba;
                eanKusWS.InitializeWebService();
				// The version check needs terminalWS to be initialised first, which is why both
				// clients are set up before this line.
				m_ValidVersion = new ValidVersion(this.terminalWS);
				System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
				int ret = m_ValidVersion.CheckVersion(assembly);
				// Only RET_VERSION_OK and RET_SHOULD_UPDATE let the form open; any other result
				// cancels with DialogResult.Cancel and closes before data is fetched.
				if ((ret != (int)ValidVersion.Errors.RET_VERSION_OK) && (ret != (int)ValidVersion.Errors.RET_SHOULD_UPDATE))
				{
					this.DialogResult = DialogResult.Cancel;		
					this.Close();				
					return;
				}

                int rc = 0;
                string CarKodZbozi;
                string szInfo;
                string pozice;
                string zPalety;
                string CisloZb;
                string NazevZb;
                double pocet;
                string naPalety;
                string Poziceto;
                int IDLoto;
                int EAN;
                string nazevJednotky;
                int Paleta_VStavu;                            
                // Passed as the task argument in the first call, so Load always asks with task 0
                // whatever nIDTask holds.
                int d = 0;

                // Action 1 with empty codes and a zero move id; the out values are the item to
                // show.
                rc = eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_V2(
                                        m_nIDUser,
                                        m_nIDBht,
                                        d,
                                        1,
                                        "",
                                        "",
                                        0,
                                        0,
                                        "",
                                        out CarKodZbozi,
                                        out pozice,
                                        out zPalety,
                                        out CisloZb,
                                        out NazevZb,
                                        out pocet,
                                        out naPalety,
                                        out Poziceto,
                                        out IDLoto,
                                        out EAN,
                                        out nazevJednotky,
                                        out Paleta_VStavu);


                // On a nonzero code the method returns before EnableBar, so the scanner stays off
                // and the form shows empty fields.
                if (rc != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(rc));
                    return;
                }                        
                

                string szInfo1;
                string szCarKodZbozi;

                szInfo1=CarKodZbozi;
                szInfo = String.Empty;
                szCarKodZbozi = String.Empty;

                // CarKodZbozi packs the goods code and an info line, split at the last '|'. For
                // "ABC123|Take 5 pcs", i is 6, the code is "ABC123" and the info is "Take 5 pcs".
                // A non-empty value with no '|' gives i = -1, and Substring throws into the catch
                // below.
                if (!string.IsNullOrEmpty(szInfo1))
                {
                    int i = szInfo1.LastIndexOf("|");
                    szCarKodZbozi = szInfo1.Substring(0, i);
                    szInfo = szInfo1.Substring(i + 1, szInfo1.Length - (i + 1));
                   
                }

                lblInfo.Text = szInfo;
                tbxPozice.Text = pozice; 
                tbxZPalety.Text = zPalety;
                tbxCisloZb.Text = CisloZb;
                tbxNazevZb.Text = NazevZb;
                tbxPocet.Text = pocet.ToString();
                tbxNaPaletu.Text = naPalety; 
                tbxPoziceDo.Text = Poziceto;
                // Stored so later actions 2 to 7 refer to the same move.
                m_lIDPresunLoto = IDLoto;
                m_szCarKodZbozi = szCarKodZbozi;
                tbxEanZbozi.Text = m_szCarKodZbozi;
                m_lEAN = EAN;
                // The source pallet box gets focus first, so the first scan is treated as the
                // source pallet by SendKod.
                tbxZPalety.Focus();


                // Turned on only after the form is filled, so scans cannot reach SendKod before
                // the fields they are compared with exist.
                _scanner.EnableBar();

                
            }
            catch (Exception ex)
            {
                // Any failure here, including a web service exception or a throwing Substring,
                // ends with the connection warning and closes the form.
                MessageBox.Show(ex.Message);
                DialogResult result;
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                result = MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);



                Close();
            }
        }

        /// <summary>
        /// Height is reduced by 20 pixels from the size the form has after
        /// FullScreen.StartFullScreen.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            FullScreen.StartFullScreen(this);
            System.Drawing.Size velikost = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = velikost;
        }

        /// <summary>
        /// Returns true when every character satisfies Char.IsNumber, which also accepts Unicode
        /// numerals beyond 0 to 9. An empty string returns true, and a null argument throws.
        /// </summary>
        internal static bool IsNumeric(string numberString)
			{
				char[] testCharArray = numberString.ToCharArray();
				for (int i = 0; i < testCharArray.Length; i++)
				{
					if ( !Char.IsNumber(testCharArray[i]))
						return false; // Is NOT a numeric string
				}//end loop

				return true; // IS a numeric string
			}
			/// <summary>
			/// Same loop as IsNumeric but with Char.IsLetter; an empty string also returns true.
			/// </summary>
			internal static bool IsAlpha(string numberString)
			{
				char[] testCharArray = numberString.ToCharArray();
				for (int i = 0; i < testCharArray.Length; i++)
				{
					if (!Char.IsLetter(testCharArray[i]))
						return false; // Is NOT an alphabetic string
				}//end loop

				return true; // IS an alphabetic string
			}

		/// <summary>
		/// Blanks only the visible boxes and the info label; m_lIDPresunLoto, m_lEAN and lblJedn
		/// keep their values.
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


        /// <summary>
        /// Sends action 4 for the current move and, if that succeeds, loads the next item with
        /// action 1. The form is cleared first, so the boxes stay empty when either call fails.
        /// </summary>
        private void btnStorno_Click(object sender, System.EventArgs e)
        {
            ClearForm();
            try
            {
                string CarKodZbozi = "";
                string pozice="";
                string zPalety = "";
                string CisloZb = "";
                string NazevZb = "";
                double pocet = 0;
                string naPalety = "";
                string Poziceto = "";
                int IDLoto = 0;
                int EAN = 0;
                string nazevJednotky = "";
                int Paleta_VStavu = 0;


                int d;

            // Action 4 carries only m_lIDPresunLoto; all code arguments are empty.
            int rc = eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_V2(
                                        m_nIDUser,
                                        m_nIDBht,
                                        m_nIDTask,
                                        4,
                                        "",
                                        "",
                                        0,
                                        m_lIDPresunLoto,
                                        "",
                                        out CarKodZbozi,
                                        out pozice,
                                        out zPalety,
                                        out CisloZb,
                                        out NazevZb,
                                        out pocet,
                                        out naPalety,
                                        out Poziceto,
                                        out IDLoto,
                                        out EAN,
                                        out nazevJednotky,
                                        out Paleta_VStavu);
			// If this action succeeds, the form is refilled by a fresh action 1 call; if it fails,
			// the error is shown and focus goes to the goods code box.
			if (rc == 0)
			{
				d = eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_V2(
					            nIDUser,
					            nIDBht,
					            nIDTask,
					            1,
					            "",
					            "",
					            0,
					            0,
					            "",
                                        out CarKodZbozi,
                                        out pozice,
                                        out zPalety,
                                        out CisloZb,
                                        out NazevZb,
                                        out pocet,
                                        out naPalety,
                                        out Poziceto,
                                        out IDLoto,
                                        out EAN,
                                        out nazevJednotky,
                                        out Paleta_VStavu);


				// A failed reload sets DialogResult to OK, which ends a modal form; this also
				// stops _scanner_Done from re-enabling the bar.
				if (d != 0)
				{
                    _scanner.ErrorBeep();
					MessageBox.Show(cisChyba.GetErrText(d));
					this.DialogResult = DialogResult.OK;	
				}
				else
				{
                    string szInfo1;
                    string szInfo = String.Empty;
                    string szCarKodZbozi = String.Empty;

                    szInfo1=CarKodZbozi;
                    // Same "code|info" split as in Load, guarded against an empty string.
                    if (!string.IsNullOrEmpty(szInfo1))
                    {
                        int i = szInfo1.LastIndexOf("|");
                        szCarKodZbozi = szInfo1.Substring(0, i);
                        szInfo = szInfo1.Substring(i + 1, szInfo1.Length - (i + 1));

                    }

                    lblInfo.Text = szInfo;
                    tbxPozice.Text = pozice;
                    tbxZPalety.Text = zPalety;
                    tbxCisloZb.Text = CisloZb;
                    tbxNazevZb.Text = NazevZb;
                    tbxPocet.Text = pocet.ToString();
                    tbxNaPaletu.Text = naPalety;
                    tbxPoziceDo.Text = Poziceto;
                    m_lIDPresunLoto = IDLoto;
                    m_szCarKodZbozi = szCarKodZbozi;
                    tbxEanZbozi.Text = m_szCarKodZbozi;
                    m_lEAN = EAN;
                    tbxZPalety.Focus();
				}
			}
			else
			{
                // The cleared fields are not refilled in this case, and m_lIDPresunLoto still
                // holds the old move id.
                _scanner.ErrorBeep();
                MessageBox.Show(cisChyba.GetErrText(rc));
				tbxEanZbozi.Focus();
			}			
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                DialogResult result;
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                result = MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Handler for every barcode read, which the scanner raises through Done.
        /// </summary>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            try
            {
               
                    // The bar is off while the code is processed, so a second scan cannot start
                    // another web call meanwhile.
                    _scanner.DisableBar();
                    SendKod(e.ScannerCode);
               
            }
            catch (Exception ex)
            {
                MessageBox.Show("Zachycena chyba: " + ex.Message, "!!! Chyba !!!");
            }
            finally
            {
                // Re-enabled only while DialogResult is still None; once a step has set OK or
                // Cancel, the scanner stays off.
                if (DialogResult == DialogResult.None)
                    _scanner.EnableBar();
            }
        }

        

        /// <summary>
        /// The scan must equal the text in tbxZPalety exactly, with case and spaces significant. No
        /// web call is made here; only focus moves.
        /// </summary>
        private void ReadPaleta(string szPaleta)
        {
            if (szPaleta != tbxZPalety.Text)
            {
                _scanner.ErrorBeep();
                MessageBox.Show("Špatné číslo palety.");
                tbxZPalety.Focus();
            }
            else
            {
                // With EAN flag 1 the goods code must be scanned next; any other value skips
                // straight to the target pallet.
                if (m_lEAN == 1)
                {
                    tbxEanZbozi.Focus();
                }
                else
                {
                    tbxNaPaletu.Focus();
                }
            }
            
           
        }

        /// <summary>
        /// Filters the scanned goods code, sends it with action 2, then compares tbxEanZbozi with
        /// the returned NazevZb. Focus ends on the target pallet box only if both checks pass;
        /// otherwise it stays on the goods code box.
        /// </summary>
        private void ReadZbozi(string szCarKodZbozi)
        {
            try
            {
                string CarKodZbozi = "";
                string pozice="";
                string zPalety = "";
                string CisloZb = "";
                string NazevZb = "";
                double pocet = 0;
                string naPalety = "";
                string Poziceto = "";
                int IDLoto = 0;
                int EAN = 0;
                string nazevJednotky = "";
                int Paleta_VStavu = 0;         

                string szKod = szCarKodZbozi;

                int d;
                string c="";
                // Keeps only characters JeCislo accepts. For "AB#12 3" the '#' is dropped and c
                // becomes "AB12 3", because letters, digits and space are in the accepted set.
                for (d = 0; d < szKod.Length; d++)
                {
                    if (JeCislo(szKod.Substring(d, 1)))
                        c = c + szKod.Substring(d, 1);
                }
                // Action 2 sends the filtered code, the item number shown in tbxCisloZb and the
                // target pallet text with the current move id.
                d = eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_V2(
                                        nIDUser,
                                        nIDBht,
                                        m_nIDTask,
                                        2,
                                        c,
                                        tbxCisloZb.Text,
                                        0,
                                        m_lIDPresunLoto,
                                        tbxNaPaletu.Text,
                                        out CarKodZbozi,
                                        out pozice,
                                        out zPalety,
                                        out CisloZb,
                                        out NazevZb,
                                        out pocet,
                                        out naPalety,
                                        out Poziceto,
                                        out IDLoto,
                                        out EAN,
                                        out nazevJednotky,
                                        out Paleta_VStavu);
                // A nonzero code shows its text and returns, so the second comparison below runs
                // only after the service accepted the code.
                if (d == 0)
                {
                    tbxNaPaletu.Focus();
                }
                else
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(d));
                    tbxEanZbozi.Focus();
                    return;
                }

                // Compares the box text with the NazevZb output of the action 2 call, not with
                // tbxNazevZb.
                if (tbxEanZbozi.Text == NazevZb)
                {
                    tbxNaPaletu.Focus();
                }
                else
                {
                    _scanner.ErrorBeep();
                    // Shows the text that m_cisChyba returns for code 77 when the comparison above
                    // does not match.
                    MessageBox.Show(cisChyba.GetErrText(77));
                    tbxEanZbozi.Focus();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                DialogResult result;
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                result = MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }



        /// <summary>
        /// Confirms the target pallet with action 3 and, on success, loads the next item with
        /// action 1. If the scan does not match tbxNaPaletu, no call is made and focus stays on
        /// that box.
        /// </summary>
        private void ReadNaPaletu(string szKodNaPaletu)
        {
            try
            {
                string CarKodZbozi = "";
                string pozice="";
                string zPalety = "";
                string CisloZb = "";
                string NazevZb = "";
                double pocet = 0;
                string naPalety = "";
                string Poziceto = "";
                int IDLoto = 0;
                int EAN = 0;
                string nazevJednotky = "";
                int Paleta_VStavu = 0;

                // Exact string comparison, as in ReadPaleta.
                if (tbxNaPaletu.Text == szKodNaPaletu)
                {

                    // Action 3 sends the goods code currently shown, the item number, the target
                    // pallet and the move id.
                    int d = eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_V2(
                                        nIDUser,
                                        nIDBht,
                                        m_nIDTask,
                                        3,
                                        tbxEanZbozi.Text,
                                        tbxCisloZb.Text,
                                        0,
                                        m_lIDPresunLoto,
                                        tbxNaPaletu.Text,
                                        out CarKodZbozi,
                                        out pozice,
                                        out zPalety,
                                        out CisloZb,
                                        out NazevZb,
                                        out pocet,
                                        out naPalety,
                                        out Poziceto,
                                        out IDLoto,
                                        out EAN,
                                        out nazevJednotky,
                                        out Paleta_VStavu);
                    if (d == 0)
                    {
                        // Same reload as in Load but with nIDTask as the task argument.
                        d = eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_V2(
                                        nIDUser,
                                        nIDBht,
                                        nIDTask,
                                        1,
                                        "",
                                        "",
                                        0,
                                        0,
                                        "",
                                        out CarKodZbozi,
                                        out pozice,
                                        out zPalety,
                                        out CisloZb,
                                        out NazevZb,
                                        out pocet,
                                        out naPalety,
                                        out Poziceto,
                                        out IDLoto,
                                        out EAN,
                                        out nazevJednotky,
                                        out Paleta_VStavu);


                        if (d != 0)
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(cisChyba.GetErrText(d));
                            // DialogResult OK closes the modal form after a failed reload, and
                            // _scanner_Done then leaves the bar off.
                            this.DialogResult = DialogResult.OK;
                        }
                        else
                        {
                            string szInfo1;
                            string szInfo = String.Empty;                            
                            string szCarKodZbozi = String.Empty;

                            szInfo1 = CarKodZbozi;

                            // Guarded "code|info" split, as in Load.
                            if (!string.IsNullOrEmpty(szInfo1))
                            {
                                int i = szInfo1.LastIndexOf("|");
                                szCarKodZbozi = szInfo1.Substring(0, i);
                                szInfo = szInfo1.Substring(i + 1, szInfo1.Length - (i + 1));                                

                            }

                            lblInfo.Text = szInfo;
                            tbxPozice.Text = pozice;
                            tbxZPalety.Text = zPalety;
                            tbxCisloZb.Text = CisloZb;
                            tbxNazevZb.Text = NazevZb;
                            tbxPocet.Text = pocet.ToString();
                            tbxNaPaletu.Text = naPalety;
                            tbxPoziceDo.Text = Poziceto;
                            m_lIDPresunLoto = IDLoto;
                            m_szCarKodZbozi = szCarKodZbozi;
                            tbxEanZbozi.Text = m_szCarKodZbozi;
                            m_lEAN = EAN;
                            tbxZPalety.Focus();

                           
                        }
                    }
                    else
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(cisChyba.GetErrText(d));
                        tbxNaPaletu.Focus();
                    }
                }
                else
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show("Špatné číslo palety.");
                    tbxNaPaletu.Focus();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                DialogResult result;
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                result = MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

		/// <summary>
		/// Key handler shared by the read-only text boxes and the Storno and Nenalezeno buttons.
		/// Enter moves focus along the fields, digit keys on buttons trigger actions through
		/// SetKey, and text boxes never reach SetKey.
		/// </summary>
		private void but_KeyPress(object sender, KeyPressEventArgs e)
		{
			char cText = e.KeyChar;

			// Backspace is left to the control unchanged.
			if (cText == (char)8)
				return;

			// Enter on Storno becomes '0' and on Nenalezeno '1', so SetKey fires the same action
			// as typing that digit.
			if ((cText == (char)13) && ((sender.GetType()) == typeof(System.Windows.Forms.Button)))
			{
				System.Windows.Forms.Button btn = (System.Windows.Forms.Button)sender;
				if (btn == btnStorno) cText = '0';
				else if (btn == btnNenalezeno) cText = '1';	
			}
			else if (((sender.GetType()) == typeof(System.Windows.Forms.TextBox))) 
			{
				// Enter steps focus Pozice → ZPalety → EanZbozi → Pocet → NaPaletu → Nenalezeno
				// button.
				if (cText == (char)13)
				{
					System.Windows.Forms.TextBox tbx = (System.Windows.Forms.TextBox)sender;
					if (tbx == tbxPozice)
					{
						e.Handled = true;
						tbxZPalety.Focus();
						tbxZPalety.SelectAll();
					}
					else if (tbx == tbxZPalety)
					{
						e.Handled = true;
						tbxEanZbozi.Focus();

					}
					else if (tbx == this.tbxEanZbozi)
					{
						e.Handled = true;
						tbxPocet.Focus();
						tbxPocet.SelectAll();
					}
					else if (tbx == tbxPocet)
					{
						// Char 13 is never a digit, so Enter in tbxPocet always moves focus on.
						if (!Char.IsDigit(e.KeyChar))
						{
							this.tbxNaPaletu.Focus();
							e.Handled = true;
						}
					}
					else if (tbx == tbxNaPaletu)
					{
						// Enter on the target pallet box moves focus to the Nenalezeno button,
						// where a further Enter maps to '1' and calls btnNenalezeno_Click.
						btnNenalezeno.Focus();
						e.Handled = true;
					}
					
				}
				else
				{
					// Non-Enter keys in tbxPocet are kept only if they are digits or '.', so
					// "12.5" can be typed but "12,5" cannot; other boxes are not filtered.
					TextBox tbx = (TextBox)sender;
					if (tbx == this.tbxPocet)
					{
						if (!Char.IsDigit(e.KeyChar) && e.KeyChar !='.')
						{						
							e.Handled = true;
						}
					}		
			}			   
            // Every text box key ends here, so only button key presses go on to SetKey.
            return;				
            }
			// For a button, any non-Enter key is passed as typed; pressing '0' or '1' on either
			// button runs that action.
			SetKey(cText,e);
		}

					
		/// <summary>
		/// Handles Enter on tbxEanZbozi by sending its current text to SendKod, the keyboard route
		/// to ReadZbozi. It acts only when the sender is a TextBox.
		/// </summary>
		private void FrmPrZboziEAN_KeyPress(object sender, KeyPressEventArgs e)
		{
			char cText = e.KeyChar;
			if ((sender.GetType()) == typeof(System.Windows.Forms.TextBox)) 
			{
				
				if(cText == (char)13)
				{		
					System.Windows.Forms.TextBox tbx = (TextBox)sender;
					if (tbx == this.tbxEanZbozi)
					{
						e.Handled = true;
						SendKod(this.tbxEanZbozi.Text);						
					}					
				}
			}
		}
		/// <summary>
		/// Routes a code by focus: source pallet box → ReadPaleta, goods code box → ReadZbozi,
		/// target pallet box → ReadNaPaletu. When none of these has focus, the code is dropped
		/// without any message.
		/// </summary>
		private void SendKod(string kod)
		{
			if (tbxZPalety.Focused)
			{
				ReadPaleta(kod);
			}
			else if (tbxEanZbozi.Focused)
			{
				ReadZbozi(kod);	
			}
			else if (tbxNaPaletu.Focused)
			{
				ReadNaPaletu(kod);
			}
		}
	
		/// <summary>
		/// '0' runs Storno and '1' runs Nenalezeno, setting e.Handled afterwards; any other
		/// character does nothing.
		/// </summary>
		public void SetKey(char cText, KeyPressEventArgs e)
		{
			switch (cText)
			{                
				case '0':
					this.btnStorno.Focus();
					// Calls the click handler directly, so the action runs in the same key event;
					// focus is moved first so the button looks pressed.
					this.btnStorno_Click(this.btnStorno, e);                  
					e.Handled = true;
					break;
				case '1':
					this.btnNenalezeno.Focus();
					this.btnNenalezeno_Click(this.btnNenalezeno, e);
					e.Handled = true;
					break;
			}
		}
		
     
        /// <summary>
        /// Sends action 5 for the current move and then reloads with action 1, following the same
        /// pattern as btnStorno_Click but without clearing the form first.
        /// </summary>
        private void btnNenalezeno_Click(object sender, System.EventArgs e)
        {
            try
            {
                string CarKodZbozi = "";
                string pozice="";
                string zPalety = "";
                string CisloZb = "";
                string NazevZb = "";
                double pocet = 0;
                string naPalety = "";
                string Poziceto = "";
                int IDLoto = 0;
                int EAN = 0;
                string nazevJednotky = "";
                int Paleta_VStavu = 0;

                // Action 5 carries only the move id; the code arguments are empty.
                int rc = eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_V2(
                                        nIDUser,
                                        nIDBht,
                                        m_nIDTask,
                                        5,
                                        "",
                                        "",
                                        0,
                                        m_lIDPresunLoto,
                                        "",
                                        out CarKodZbozi,
                                        out pozice,
                                        out zPalety,
                                        out CisloZb,
                                        out NazevZb,
                                        out pocet,
                                        out naPalety,
                                        out Poziceto,
                                        out IDLoto,
                                        out EAN,
                                        out nazevJednotky,
                                        out Paleta_VStavu);
			if (rc == 0)
			{
                int d = eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_V2(
					            nIDUser,
					            nIDBht,
					            nIDTask,
					            1,
					            "",
					            "",
					            0,
					            0,
					            "",
                        out CarKodZbozi,
                        out pozice,
                        out zPalety,
                        out CisloZb,
                        out NazevZb,
                        out pocet,
                        out naPalety,
                        out Poziceto,
                        out IDLoto,
                        out EAN,
                        out nazevJednotky,
                        out Paleta_VStavu);
				// A failed reload sets DialogResult OK and ends the modal form.
				if (d != 0)
				{
					_scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(d));
					this.DialogResult = DialogResult.OK;	
				}
				else
				{
                    // This split has no empty-string check, so an empty or '|'-less CarKodZbozi
                    // makes Substring throw and the catch shows the connection warning. With
                    // "X9|Next" the code is "X9" and the info is "Next".
                    string szInfo = CarKodZbozi;
                    int i = szInfo.LastIndexOf("|");
                    string szCarKodZbozi = szInfo.Substring(0, i);
                    string szInfo1 = szInfo.Substring(i + 1, szInfo.Length - (i + 1));
					
                    lblInfo.Text = szInfo1;
                    tbxPozice.Text = pozice;
                    tbxZPalety.Text = zPalety;
                    tbxCisloZb.Text = CisloZb;
                    tbxNazevZb.Text = NazevZb;
                    tbxPocet.Text = pocet.ToString();
                    tbxNaPaletu.Text = naPalety;
                    tbxPoziceDo.Text = Poziceto;
                    m_lIDPresunLoto = IDLoto;
                    m_szCarKodZbozi = szCarKodZbozi;
                    tbxEanZbozi.Text = m_szCarKodZbozi;
                    m_lEAN = EAN;
                    tbxZPalety.Focus();
				}
			}
			else
			{
				_scanner.ErrorBeep();
                MessageBox.Show(cisChyba.GetErrText(rc));
				tbxEanZbozi.Focus();
			}
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                DialogResult result;
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                result = MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Sends action 4 for the current move and closes the form only when it returns 0;
        /// otherwise it shows the error and keeps focus on this button.
        /// </summary>
        private void btnKonec_Click(object sender, System.EventArgs e)
        {
            // The form is cleared before the call, so after a failure the user sees empty fields
            // with the old move id still stored.
            ClearForm();
            try
            {                
                string CarKodZbozi = "";
                string pozice="";
                string zPalety = "";
                string CisloZb = "";
                string NazevZb = "";
                double pocet = 0;
                string naPalety = "";
                string Poziceto = "";
                int IDLoto = 0;
                int EAN = 0;
                string nazevJednotky = "";
                int Paleta_VStavu = 0;


                int rc = eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_V2(
                                        nIDUser,
                                        nIDBht,
                                        m_nIDTask,
                                        4,
                                        "",
                                        "",
                                        0,
                                        m_lIDPresunLoto,
                                        "",
                                        out CarKodZbozi,
                                        out pozice,
                                        out zPalety,
                                        out CisloZb,
                                        out NazevZb,
                                        out pocet,
                                        out naPalety,
                                        out Poziceto,
                                        out IDLoto,
                                        out EAN,
                                        out nazevJednotky,
                                        out Paleta_VStavu);
                if (rc == 0)
                {
                    // Close does not set a DialogResult here; FrmPrZboziEAN_Closed still turns off
                    // the scanner.
                    Close();
                }
                else
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(rc));
                    this.btnKonec.Focus();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                DialogResult result;
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                result = MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Returns true when the string contains at least one character from the set: letters A–Z
        /// and a–z, digits, underscore, backslash, '+', '-', space, '.', '/', '%', '(', ')' and
        /// ','. ReadZbozi calls it one character at a time, so it acts as a per-character filter.
        /// </summary>
        public static bool JeCislo(string szRetezec)
        {
            // In this verbatim string "\\" is a regex escape for a literal backslash, and the
            // other escaped symbols are literal too; a new Regex is built on every call.
            System.Text.RegularExpressions.Regex oReg = new System.Text.RegularExpressions.Regex(@"[a-zA-Z_0-9\\+\-\ \.\/\%\(\)\,]");
            return oReg.IsMatch(szRetezec);
        }

        /// <summary>
        /// Sends action 6 for the current move. On success, focus jumps to the target pallet box,
        /// so the next scan goes to ReadNaPaletu without a goods code scan.
        /// </summary>
        private void btnNotEAN_Click(object sender, EventArgs e)
        {
            try
            {
                string CarKodZbozi = "";
                string pozice="";
                string zPalety = "";
                string CisloZb = "";
                string NazevZb = "";
                double pocet = 0;
                string naPalety = "";
                string Poziceto = "";
                int IDLoto = 0;
                int EAN = 0;
                string nazevJednotky = "";
                int Paleta_VStavu = 0;


                // Only the move id is sent; the out values are ignored and the form keeps its
                // current data.
                int rc = eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_V2(
                                        nIDUser,
                                        nIDBht,
                                        m_nIDTask,
                                        6,
                                        "",
                                        "",
                                        0,
                                        m_lIDPresunLoto,
                                        "",
                                        out CarKodZbozi,
                                        out pozice,
                                        out zPalety,
                                        out CisloZb,
                                        out NazevZb,
                                        out pocet,
                                        out naPalety,
                                        out Poziceto,
                                        out IDLoto,
                                        out EAN,
                                        out nazevJednotky,
                                        out Paleta_VStavu);
                if (rc == 0)
                {
                    tbxNaPaletu.Focus();
                }
                else
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(rc));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                DialogResult result;
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                result = MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Sends action 7 and, on success, shows the item returned by that same call, with no
        /// separate action 1 reload.
        /// </summary>
        private void btnJinyRegal_Click(object sender, EventArgs e)
        {
            try
            {
                string CarKodZbozi = "";
                string pozice="";
                string zPalety = "";
                string CisloZb = "";
                string NazevZb = "";
                double pocet = 0;
                string naPalety = "";
                string Poziceto = "";
                int IDLoto = 0;
                int EAN = 0;
                string nazevJednotky = "";
                int Paleta_VStavu = 0;


                // Its outputs replace the displayed item and m_lIDPresunLoto, just as an action 1
                // call does.
                int rc = eanKusWS.WebServicesEAN.BHT_Presun_Zbozi_EAN_V2(
                                        nIDUser,
                                        nIDBht,
                                        m_nIDTask,
                                        7,
                                        "",
                                        "",
                                        0,
                                        m_lIDPresunLoto,
                                        "",
                                        out CarKodZbozi,
                                        out pozice,
                                        out zPalety,
                                        out CisloZb,
                                        out NazevZb,
                                        out pocet,
                                        out naPalety,
                                        out Poziceto,
                                        out IDLoto,
                                        out EAN,
                                        out nazevJednotky,
                                        out Paleta_VStavu);
                // On failure the form keeps its previous data and focus is not moved.
                if (rc == 0)
                {
                    string szInfo1;
                    string szInfo = String.Empty;
                    string szCarKodZbozi = String.Empty;

                    szInfo1 = CarKodZbozi;
                    if (!string.IsNullOrEmpty(szInfo1))
                    {
                        int i = szInfo1.LastIndexOf("|");
                        szCarKodZbozi = szInfo1.Substring(0, i);
                        szInfo = szInfo1.Substring(i + 1, szInfo1.Length - (i + 1));

                    }

                    lblInfo.Text = szInfo;
                    tbxPozice.Text = pozice;
                    tbxZPalety.Text = zPalety;
                    tbxCisloZb.Text = CisloZb;
                    tbxNazevZb.Text = NazevZb;
                    tbxPocet.Text = pocet.ToString();
                    tbxNaPaletu.Text = naPalety;
                    tbxPoziceDo.Text = Poziceto;
                    m_lIDPresunLoto = IDLoto;
                    m_szCarKodZbozi = szCarKodZbozi;
                    tbxEanZbozi.Text = m_szCarKodZbozi;
                    m_lEAN = EAN;
                    tbxZPalety.Focus();
                }
                else
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(rc));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                DialogResult result;
                MessageBoxButtons buttons = MessageBoxButtons.OK;
                result = MessageBox.Show("Nelze otevřít dialog složit zásilku, protože není signál!!", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        #region Zachytavani udalosti Scaneru
        /// <summary>
        /// Adds _scanner_Done to Done; it is called once from the constructor, so each scan reaches
        /// the handler once.
        /// </summary>
        private void RegisterEventScanner()
        {
            _scanner.Done += new
                Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
           

        }

        private void UnRegisterEventScanner()
        {
            // Removing a freshly created delegate works because delegates for the same method and
            // target compare equal.
            _scanner.Done -= new
                  Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
          

        }
        #endregion

        /// <summary>
        /// Turns off the scanner and detaches both the device-level and the form-level event
        /// handlers when the form closes, so later scans do not reach this form.
        /// </summary>
        private void FrmPrZboziEAN_Closed(object sender, EventArgs e)
        {
            // The bar is disabled before the handlers are removed, so no scan can arrive in
            // between.
            _scanner.DisableBar();
            _scanner.UnRegisteredEventScanner();
            this.UnRegisterEventScanner();
        }
	}

}
