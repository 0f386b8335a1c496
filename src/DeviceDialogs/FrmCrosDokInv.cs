/*
 * Runs a handheld scanning dialog for a cross-dock inventory: on load it fills the screen, points
 * two web service clients at the configured address and service, checks the program version and
 * asks the server for the current inventory header. Each scanned or entered consignment code is
 * then sent to the server under that inventory ID, and the buttons ask the server for the
 * consignment list or to finish the inventory. The scanner is created and hooked in the
 * constructor, enabled only once loading succeeds, and unhooked when the form closes. The caller
 * must set the user, terminal, address and service properties before Load reads them.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using DevTerminal.Library;


namespace DeviceDialogs
{

	/// <summary>
	/// Summary description for FrmCrosDokInv.
	/// </summary>
	public class FrmCrosDokInv:System.Windows.Forms.Form {

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtZasilka;
		private System.Windows.Forms.Button btnStop;
		private System.Windows.Forms.Label lblInfo;
		private System.Windows.Forms.Button btnStorno;
		private System.Windows.Forms.Button btnSeznam;

		/// <summary>
		/// Used only for the version check in Load; wsCrosDok carries every inventory call, and
		/// both are configured in Load.
		/// </summary>
		private CallWebServicesProject.TerminalWebService wsTerminal = new CallWebServicesProject.TerminalWebService();
		private CallWebServicesProject.CrosDokWebService wsCrosDok = new CallWebServicesProject.CrosDokWebService();

		#region Properties
		/// <summary>
		/// The code most recently sent by SendKod, or empty if none has been sent yet.
		/// </summary>
		public string szZasilka { get { return m_szZasilka; } }

		public string szSluzba {
			get { return m_szSluzba; }
			set { m_szSluzba = value; }
		}
		public string szUser {
			get { return m_szUser; }
			set { m_szUser = value; }
		}
		public int nIDUser {
			get { return m_nIDUser; }
			set { m_nIDUser = value; }
		}
		public int nIDBht {
			get { return m_nIDBht; }
			set { m_nIDBht = value; }
		}
		public int nIDTask {
			get { return m_nIDTask; }
			set { m_nIDTask = value; }
		}
		public int nTyp 
		{
			get { return m_nTyp; }
			set { m_nTyp = value; }
		}
		public string szIPAdresa {
			get { return m_szIPAdresa; }
			set { m_szIPAdresa = value; }
		}
		public string szHeslo {
			get { return m_szHeslo; }
			set { m_szHeslo = value; }
		}
		public DevTerminal.Library.CisChyba cisChyba { 
			get { return m_cisChyba; } 
		}

		private string m_szHeslo; 
		private string m_szUser; 
		private int m_nIDUser;
		private int m_nIDBht; 
		private int m_nIDTask;
		private int m_nTyp; 
		private string m_szSluzba; 
		private string m_szIPAdresa;
		private string m_szZasilka;

		/// <summary>
		/// Header ID from GetInventura, passed to every later server call; 0 means no inventory was
		/// obtained, which makes Load cancel the dialog.
		/// </summary>
		private int m_lIDInventura;
		private DevTerminal.Library.CisChyba m_cisChyba;

		private System.Globalization.CultureInfo _cultureInfo;
		public System.Globalization.CultureInfo CultureInfo
		{
			get { return _cultureInfo; }
			set { _cultureInfo = value; }
		}
		#endregion

		private Scanner.InterfaceDevice.IScanner _scanner = null;
		private DevTerminal.Library.ValidVersion m_ValidVersion;

		private bool m_bGetNewVersion = false;


		#region WindowsCode

		/// <summary>
		/// Hooks the scanner before Load, so FrmCrosDokInv_Closed must undo both registrations; the
		/// bar stays disabled until Load finishes without setting a DialogResult.
		/// </summary>
		public FrmCrosDokInv()
		{
			m_nIDTask = 0;
			m_bGetNewVersion = false;
			m_szZasilka = "";
			m_cisChyba = new DevTerminal.Library.CisChyba();

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			_scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
			_scanner.RegisteredEventScanner();
			RegisterEventScanner();

		}


		protected override void Dispose( bool disposing ) {
			base.Dispose( disposing );
		}

		private void InitializeComponent() {
			this.label1 = new System.Windows.Forms.Label();
			this.txtZasilka = new System.Windows.Forms.TextBox();
			this.btnStop = new System.Windows.Forms.Button();
			this.lblInfo = new System.Windows.Forms.Label();
			this.btnStorno = new System.Windows.Forms.Button();
			this.btnSeznam = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 80);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(216, 20);
			this.label1.Text = "Zásilka";
			// 
			// txtZasilka
			// 
			this.txtZasilka.Location = new System.Drawing.Point(8, 112);
			this.txtZasilka.Name = "txtZasilka";
			this.txtZasilka.ReadOnly = true;
			this.txtZasilka.Size = new System.Drawing.Size(216, 23);
			this.txtZasilka.TabIndex = 4;
			this.txtZasilka.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
			// 
			// btnStop
			// 
			this.btnStop.Location = new System.Drawing.Point(128, 216);
			this.btnStop.Name = "btnStop";
			this.btnStop.Size = new System.Drawing.Size(96, 32);
			this.btnStop.TabIndex = 3;
			this.btnStop.Text = "Ukončit práci";
			this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
			// 
			// lblInfo
			// 
			this.lblInfo.Location = new System.Drawing.Point(8, 8);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(224, 64);
			// 
			// btnStorno
			// 
			this.btnStorno.Location = new System.Drawing.Point(8, 216);
			this.btnStorno.Name = "btnStorno";
			this.btnStorno.Size = new System.Drawing.Size(96, 32);
			this.btnStorno.TabIndex = 1;
			this.btnStorno.Text = "Přerušit práci";
			this.btnStorno.Click += new System.EventHandler(this.btnStorno_Click);
			// 
			// btnSeznam
			// 
			this.btnSeznam.Location = new System.Drawing.Point(128, 168);
			this.btnSeznam.Name = "btnSeznam";
			this.btnSeznam.Size = new System.Drawing.Size(96, 32);
			this.btnSeznam.TabIndex = 0;
			this.btnSeznam.Text = "Seznam";
			this.btnSeznam.Click += new System.EventHandler(this.btnSeznam_Click);
			// 
			// FrmCrosDokInv
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(236, 257);
			this.ControlBox = false;
			this.Controls.Add(this.btnSeznam);
			this.Controls.Add(this.btnStorno);
			this.Controls.Add(this.lblInfo);
			this.Controls.Add(this.btnStop);
			this.Controls.Add(this.txtZasilka);
			this.Controls.Add(this.label1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmCrosDokInv";
			this.Text = "CrosDok Inventura";
			this.Load += new System.EventHandler(this.FrmCrosDokInv_Load);
			this.Closed += new System.EventHandler(this.FrmCrosDokInv_Closed);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FrmCrosDokInv_KeyPress);
			this.ResumeLayout(false);

		}

		#endregion

		#region Methods
		
		/// <summary>
		/// The clients need address and service name before InitializeWebService, and the version
		/// check needs the initialized terminal client. Any result other than RET_VERSION_OK or
		/// RET_SHOULD_UPDATE closes the form before an inventory is requested.
		/// </summary>
		private void FrmCrosDokInv_Load(object sender, System.EventArgs e)
		{
            try
            {
                NastavVelikostFormulare();

                wsTerminal.IPAdress = m_szIPAdresa;
                wsTerminal.ServiceName = m_szSluzba;
                wsTerminal.InitializeWebService();
                wsCrosDok.IPAdress = m_szIPAdresa;
                wsCrosDok.ServiceName = m_szSluzba;
                wsCrosDok.InitializeWebService();

                m_ValidVersion = new ValidVersion(wsTerminal);

                System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();

                int nReturn = m_ValidVersion.CheckVersion(assembly);

                if (nReturn == (int)ValidVersion.Errors.RET_GET_NEW_VERSION)
                    m_bGetNewVersion = true;

                if (nReturn != (int)ValidVersion.Errors.RET_VERSION_OK && nReturn != (int)ValidVersion.Errors.RET_SHOULD_UPDATE)
                {
                    DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    this.Close();
                    return;
                }


                // A 0 ID sets Cancel here, and the check below then keeps the scanner off, so it
                // is enabled only when the dialog stays open.
                GetInventura();
                if (m_lIDInventura != 0)
                    txtZasilka.Focus();
                else DialogResult = System.Windows.Forms.DialogResult.Cancel;

                // enable sken v BHT terminalu
                if (DialogResult == System.Windows.Forms.DialogResult.None)
                    _scanner.EnableBar();

            }
            catch (Exception ex)
            {
                // Any setup exception, including a failed web service call, is reported twice (raw
                // message, then a no-signal warning) and the form closes.
                MessageBox.Show(ex.Message);
                System.Windows.Forms.DialogResult result;
                System.Windows.Forms.MessageBoxButtons buttons = MessageBoxButtons.OK;

                result = MessageBox.Show("Nelze otevřít dialog, protože není signál!!", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                this.Close();
            }

		}
        /// <summary>
        /// Goes full screen through the interop call, then takes 20 pixels off the height, so a
        /// full-screen height of 320 becomes 300 while the width is kept.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            //Primo se nastavi pres api sirka a vyska displaye, at je jedno jestli je to predimenzovany provoz
            ELLEMEX.WindowsCE.Interop.FullScreen.StartFullScreen(this);

            //odecteme velikost menu a taskbaru a zbude nam velikost pro obrazovku koresponditic k velikosti z virtualni klavesnice//
            System.Drawing.Size velikostFormu = new System.Drawing.Size(this.Size.Width, this.Size.Height - 20);
            this.Size = velikostFormu;
        }

		/// <summary>
		/// The bar is disabled while the code is processed, and the finally block re-enables it
		/// even when SendKod or a message box throws.
		/// </summary>
		private void _scanner_Done(object sender, Scanner.InterfaceDevice.ActionReadScannerCodeEventArgs e)
		{
			_scanner.DisableBar();
			try
			{
				this.txtZasilka.Text = e.ScannerCode;

				SendKod();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				System.Windows.Forms.DialogResult result;

				System.Windows.Forms.MessageBoxButtons buttons = MessageBoxButtons.OK;
				result = MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
			}
            finally
            {
                _scanner.EnableBar();
            }
		}

		/// <summary>
		/// Requests the header with GETINVENTURA, ID 0 and an empty code; info text, header ID and
		/// error number come back through the ref parameters. On a nonzero error the ID is reset to
		/// 0 and the list and finish buttons are disabled, leaving only Přerušit práci. If the call
		/// throws, m_lIDInventura keeps its earlier value, 0 on first load.
		/// </summary>
		private void GetInventura()
		{
			try{
				string szInfo = "";
				int nError = 0;
				int lID = 0;

                //Vrati hlavička inventura cros dok
				wsCrosDok.WebServicesCrosDok.BHTCrosDokInvent(nIDUser, nIDBht, (int)CallWebServicesProject.CrosDokWebService.CrosDok.GETINVENTURA, 0, "", ref szInfo, ref lID, ref nError);

				m_lIDInventura = lID;
				lblInfo.Text = szInfo;

				if (nError != 0)
				{
					_scanner.ErrorBeep();
					MessageBox.Show(cisChyba.GetErrText(nError));

					btnSeznam.Enabled = false;
					btnStop.Enabled = false;

					btnStorno.Focus();

					m_lIDInventura = 0;

				}
				else	txtZasilka.Focus();

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				System.Windows.Forms.DialogResult result;

				System.Windows.Forms.MessageBoxButtons buttons = MessageBoxButtons.OK;
				result = MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
			}
		}

		/// <summary>
		/// Sends the text box code with CROSINVENT under m_lIDInventura; a nonzero status beeps and
		/// shows its text. m_szZasilka is set before the call, so it holds the code even when the
		/// server rejects it.
		/// </summary>
		private void SendKod()
		{
			try
			{
				string szChyba = "";
				int nStatus = 0;
				int nPocet = 0;
				m_szZasilka = this.txtZasilka.Text;

                // vlozi zasilku do cross doku podle hlavicky
				wsCrosDok.WebServicesCrosDok.BHTCrosDokInvent(nIDUser, nIDBht, (int)CallWebServicesProject.CrosDokWebService.CrosDok.CROSINVENT, m_lIDInventura, this.txtZasilka.Text, ref szChyba, ref nPocet, ref nStatus);

				if (nStatus != 0)
				{
					_scanner.ErrorBeep();
					MessageBox.Show(cisChyba.GetErrText(nStatus));
				}

				txtZasilka.Focus();
			}
			catch(Exception ex)
			{
				MessageBox.Show(ex.Message);
				System.Windows.Forms.DialogResult result;

				System.Windows.Forms.MessageBoxButtons buttons = MessageBoxButtons.OK;
				result = MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
			}
		}
		
		private void ClearForm() 
		{
			m_szZasilka = "";
			txtZasilka.Text = "";
			txtZasilka.Focus();
		}

        
        /// <summary>
        /// Metoda RegisterEventScanner
        /// </summary>
        private void RegisterEventScanner()
        {
            // Paired with UnRegisterEventScanner; removing a new delegate for the same method and
            // instance detaches this one.
            _scanner.Done += new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(this._scanner_Done);
        }

        /// <summary>
        /// Metoda UnRegisterEventScanner
        /// </summary>
        private void UnRegisterEventScanner()
        {
            _scanner.Done -= new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(this._scanner_Done);
        }

		/// <summary>
		/// Wired to txtZasilka: backspace is ignored and the digits 0, 1 and 2 trigger Přerušit
		/// práci, Ukončit práci and Seznam through SetKey. Enter becomes a digit only when the
		/// sender is one of those buttons; otherwise it matches no case in SetKey.
		/// </summary>
		private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) 
		{
			char cText = e.KeyChar;

			if (e.KeyChar == 0x08) return; 

			if (e.KeyChar == 0x0d)
				if (sender.GetType() == typeof(System.Windows.Forms.Button)) 
				{
					System.Windows.Forms.Button button = (System.Windows.Forms.Button)sender; 
					if (button == btnStorno) 
						cText = '0'; 
					if (button == btnStop) 
						cText = '1';
					if (button == btnSeznam) 
						cText = '2';
				} 

			SetKey(cText,e); 
		}

		/// <summary>
		/// Focuses and clicks the matching button and marks the key handled; any other character is
		/// left untouched.
		/// </summary>
		public void SetKey(char cText, System.Windows.Forms.KeyPressEventArgs e) 
		{
			switch (cText) 
			{
				case '0':
					btnStorno.Focus();
					btnStorno_Click(btnStorno, e);
					e.Handled = true;
					break;
					
				case '1':
					btnStop.Focus();
					btnStop_Click(btnStop, e);
					e.Handled = true;
					break;
												
				case '2':
					btnSeznam.Focus();
					btnSeznam_Click(btnSeznam, e);
					e.Handled = true;
					break;
			}
		}


		private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e) 
		{
			char cText = e.KeyChar;
			
			SetKey(cText,e);
		}

		#endregion

		#region Events

		/// <summary>
		/// Asks the server to finish with action 3; error 0 closes with OK. For error 1017 a Yes/No
		/// question defaulting to No is shown: Yes closes with OK anyway, No fetches and shows the
		/// list as btnSeznam_Click does and keeps the dialog open. Other errors beep and show their
		/// text.
		/// </summary>
		private void btnStop_Click(object sender, System.EventArgs e) 
		{
			try 
			{
				string szInfo = "";
				int nError = 0;
				int nPocet = 0;
				System.Windows.Forms.DialogResult result;
				System.Windows.Forms.MessageBoxButtons buttonsYesNo = MessageBoxButtons.YesNo;

				wsCrosDok.WebServicesCrosDok.BHTCrosDokInvent(nIDUser, nIDBht, 3, m_lIDInventura, this.txtZasilka.Text, ref szInfo, ref nPocet, ref nError);

				if (nError == 0)
				{
					DialogResult = System.Windows.Forms.DialogResult.OK;
				}
				else if (nError == 1017)
				{
					result = MessageBox.Show(cisChyba.GetErrText(nError), "Zásilka", buttonsYesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);

					if (result == System.Windows.Forms.DialogResult.Yes)
					{
						DialogResult = System.Windows.Forms.DialogResult.OK;
					}
					else
					{
						System.Data.DataSet dsTmp = null;

						dsTmp = wsCrosDok.WebServicesCrosDok.BHTCrosDokInvent(nIDUser, nIDBht, (int)CallWebServicesProject.CrosDokWebService.CrosDok.FLUSHINVENTURA, m_lIDInventura, this.txtZasilka.Text, ref szInfo, ref nPocet, ref nError);

						lblInfo.Text = szInfo;

						if (nError == 0)
						{
							FrmZasilkaInvList frmZasilkaInvList = new FrmZasilkaInvList();
							frmZasilkaInvList.szInfo = lblInfo.Text;
							frmZasilkaInvList.dsZasilka = dsTmp;

							frmZasilkaInvList.ShowDialog();
							frmZasilkaInvList.Dispose();

							txtZasilka.Focus();
						}
						else
						{
							_scanner.ErrorBeep();
							MessageBox.Show(cisChyba.GetErrText(nError));
						}
					}
				}
				else
				{
					_scanner.ErrorBeep();
					MessageBox.Show(cisChyba.GetErrText(nError));
				}
			}
			catch(Exception ex) 
			{
				MessageBox.Show(ex.Message);
				System.Windows.Forms.DialogResult result;

				System.Windows.Forms.MessageBoxButtons buttons = MessageBoxButtons.OK;
				result = MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
			}
		}

		/// <summary>
		/// Setting DialogResult closes a modally shown form, which runs FrmCrosDokInv_Closed.
		/// </summary>
		private void btnStorno_Click(object sender, System.EventArgs e) 
		{
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}
		
		/// <summary>
		/// Fetches the list with FLUSHINVENTURA and shows the returned DataSet in a modal
		/// FrmZasilkaInvList, disposed once it closes. The info label is updated even when an error
		/// is reported.
		/// </summary>
		private void btnSeznam_Click(object sender, System.EventArgs e)
		{
			try 
			{
				string szInfo = "";
				int nError = 0;
				int nPocet = 0;
				System.Data.DataSet dsTmp = null;

				dsTmp = wsCrosDok.WebServicesCrosDok.BHTCrosDokInvent(nIDUser, nIDBht, (int)CallWebServicesProject.CrosDokWebService.CrosDok.FLUSHINVENTURA, m_lIDInventura, this.txtZasilka.Text, ref szInfo, ref nPocet, ref nError);

				lblInfo.Text = szInfo;

				if (nError == 0) 
				{
					FrmZasilkaInvList frmZasilkaInvList = new FrmZasilkaInvList();
					frmZasilkaInvList.szInfo = lblInfo.Text;
					frmZasilkaInvList.dsZasilka = dsTmp;

					frmZasilkaInvList.ShowDialog();
					frmZasilkaInvList.Dispose();

					txtZasilka.Focus();

				} 
				else
				{
					_scanner.ErrorBeep();
					MessageBox.Show(cisChyba.GetErrText(nError));
					
				}
			}
			catch(Exception ex) 
			{
				MessageBox.Show(ex.Message);
				System.Windows.Forms.DialogResult result;

				System.Windows.Forms.MessageBoxButtons buttons = MessageBoxButtons.OK;
				result = MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
			}
		}
		
		/// <summary>
		/// Acts only when the sender is txtZasilka and the key is Enter, then sends the code with
		/// SendKod.
		/// </summary>
		private void FrmCrosDokInv_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char cText = e.KeyChar;

			if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
			{

				// Enter?
				if (cText == 0x0d)
				{
					System.Windows.Forms.TextBox cti = (System.Windows.Forms.TextBox)sender; 
					if (cti == txtZasilka) 
					{
						SendKod();
					} 
				} 
			}
		}

		/// <summary>
		/// Reverses the constructor: disables the bar, then removes the scanner's own registration
		/// and this form's Done handler.
		/// </summary>
		private void FrmCrosDokInv_Closed(object sender, System.EventArgs e)
		{
			_scanner.DisableBar();

			_scanner.UnRegisteredEventScanner();
			UnRegisterEventScanner();

		}
		#endregion

	}
}
