/*
 * Runs a handheld-terminal screen where a worker scans goods, enters a count and, for some items,
 * a serial number, and each step goes to one web-service method, BHT_Komplet_EAN. Scanner events
 * reach SendKod, and what a scan means depends on which box has focus: the goods box starts a
 * lookup, and the SN box saves the item through SavePolozka. The lookup stores the maximum count,
 * a serial-number flag and an id, and these decide how the count box and the save behave. The
 * buttons call the same service method with a different tenth argument to switch packaging, list,
 * interrupt or finish. The scanner's Done handler is detached while the packaging dialog owns the
 * scanner.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using SolveLio;
using DevTerminal.Library;
using SolveLio.Library;

namespace SolveLio
{
	public class FrmKompletace : Form
	{
		private string carKod;
		private string heslo;
		private string user;
		private int idUser;
		private int idBht;
		private int idTask;
		private int typ;
		private string sluzba;
		private string ipAdresa;
		private string hrDoklad;
		private string paleta;
		/// <summary>
		/// Turns service error codes into text for message boxes.
		/// </summary>
		private CisChyba _cisChyba;
		private System.Globalization.CultureInfo cultureInfo;
		private System.Windows.Forms.Label lblInfo2;
		private System.Windows.Forms.Button btnJinaPaleta;
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.Label lblInfo;
		/// <summary>
		/// Last code taken from the scanner or typed into the SN box, stored before it is sent.
		/// </summary>
		private string _codeScanner;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtNazev;
		private System.Windows.Forms.TextBox txtZbozi;
		private System.Windows.Forms.TextBox txtPocet;
		private System.Windows.Forms.Button butUlozit;
		private System.Windows.Forms.Button butZbyva;
		private System.Windows.Forms.Button butNeni;
		private System.Windows.Forms.Button butPrerusit;
		private System.Windows.Forms.TextBox txtJednotka;
		/// <summary>
		/// Service proxy; every server call in this form goes through its
		/// WebServicesEAN.BHT_Komplet_EAN.
		/// </summary>
		private CallWebServicesProject.EANKusWebService _eanKusWs;
		/// <summary>
		/// Scanner shared with FrmJinaPaleta; which form receives Done events depends on who has
		/// the handler registered.
		/// </summary>
		private Scanner.InterfaceDevice.IScanner _scanner;
		/// <summary>
		/// Holds the DataSet returned by the button calls; the one from btnJinaPaleta_Click is
		/// handed to FrmJinaPaleta.
		/// </summary>
		private DataSet _dsBaleni;
		/// <summary>
		/// Id returned by a successful goods scan and passed as the twelfth argument to the save,
		/// interrupt, list and finish calls; SavePolozka resets it to 0 after a successful save.
		/// </summary>
		private int _idCteckaVydejKomplet = 0;
		/// <summary>
		/// Upper limit for the count typed into txtPocet, taken from pocetZadany of the last
		/// successful scan.
		/// </summary>
		private double _pocetKusuMax = 0;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox tbxSN;
		/// <summary>
		/// Copy of typUlozeni from the last scan: 0 means the item is saved straight after the
		/// count, any other value means a serial number must be entered first.
		/// </summary>
		private int _serioveCislo = 0;
		private int baleniTypId;

		public string CarKod
		{
			get { return carKod; }
			set { carKod = value; }
		}
		public string Heslo
		{
			get { return heslo; }
			set { heslo = value; }
		}
		public string User
		{
			get { return user; }
			set { user = value; }
		}
		public int IdUser
		{
			get { return idUser; }
			set { idUser = value; }
		}
		public int IdBht
		{
			get { return idBht; }
			set { idBht = value; }
		}
		public int IdTask
		{
			get { return idTask; }
			set { idTask = value; }
		}
		public int Typ
		{
			get { return typ; }
			set { typ = value; }
		}
		public string Sluzba
		{
			get { return sluzba; }
			set { sluzba = value; }
		}
		public string IpAdresa
		{
			get { return ipAdresa; }
			set { ipAdresa = value; }
		}
		public string HrDoklad
		{
			get { return hrDoklad; }
			set { hrDoklad = value; }
		}
		/// <summary>
		/// Shown in lblInfo2, sent with every save, and replaced when FrmJinaPaleta returns OK.
		/// </summary>
		public string Paleta
		{
			get { return paleta; }
			set { paleta = value; }
		}
		/// <summary>
		/// Passed as the fifteenth argument of the scan and save calls; the button calls pass 0
		/// there.
		/// </summary>
		public int BaleniTypId
		{
			get { return baleniTypId; }
			set { baleniTypId = value; }
		}

		public System.Globalization.CultureInfo CultureInfo
		{
			get { return cultureInfo; }
			set { cultureInfo = value; }
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblInfo2 = new System.Windows.Forms.Label();
			this.btnJinaPaleta = new System.Windows.Forms.Button();
			this.lblInfo = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.txtNazev = new System.Windows.Forms.TextBox();
			this.txtZbozi = new System.Windows.Forms.TextBox();
			this.txtPocet = new System.Windows.Forms.TextBox();
			this.butUlozit = new System.Windows.Forms.Button();
			this.butZbyva = new System.Windows.Forms.Button();
			this.butNeni = new System.Windows.Forms.Button();
			this.butPrerusit = new System.Windows.Forms.Button();
			this.txtJednotka = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.tbxSN = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// lblInfo2
			// 
			this.lblInfo2.Location = new System.Drawing.Point(3, 44);
			this.lblInfo2.Name = "lblInfo2";
			this.lblInfo2.Size = new System.Drawing.Size(227, 20);
			// 
			// btnJinaPaleta
			// 
			this.btnJinaPaleta.Location = new System.Drawing.Point(1, 215);
			this.btnJinaPaleta.Name = "btnJinaPaleta";
			this.btnJinaPaleta.Size = new System.Drawing.Size(90, 20);
			this.btnJinaPaleta.TabIndex = 20;
			this.btnJinaPaleta.Text = "Nový obal";
			this.btnJinaPaleta.Click += new System.EventHandler(this.btnJinaPaleta_Click);
			// 
			// lblInfo
			// 
			this.lblInfo.Location = new System.Drawing.Point(3, 3);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(228, 38);
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(10, 93);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(47, 20);
			this.label6.Text = "Zboží";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(10, 141);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(38, 16);
			this.label4.Text = "Počet";
			// 
			// txtNazev
			// 
			this.txtNazev.AcceptsTab = true;
			this.txtNazev.Enabled = false;
			this.txtNazev.Location = new System.Drawing.Point(63, 113);
			this.txtNazev.Name = "txtNazev";
			this.txtNazev.ReadOnly = true;
			this.txtNazev.Size = new System.Drawing.Size(167, 23);
			this.txtNazev.TabIndex = 28;
			// 
			// txtZbozi
			// 
			this.txtZbozi.AcceptsTab = true;
			this.txtZbozi.Location = new System.Drawing.Point(63, 90);
			this.txtZbozi.Name = "txtZbozi";
			this.txtZbozi.ReadOnly = true;
			this.txtZbozi.Size = new System.Drawing.Size(167, 23);
			this.txtZbozi.TabIndex = 29;
			// 
			// txtPocet
			// 
			this.txtPocet.AcceptsTab = true;
			this.txtPocet.Location = new System.Drawing.Point(63, 141);
			this.txtPocet.Name = "txtPocet";
			this.txtPocet.Size = new System.Drawing.Size(120, 23);
			this.txtPocet.TabIndex = 30;
			this.txtPocet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPocet_KeyPress);
			// 
			// butUlozit
			// 
			this.butUlozit.Location = new System.Drawing.Point(93, 215);
			this.butUlozit.Name = "butUlozit";
			this.butUlozit.Size = new System.Drawing.Size(76, 42);
			this.butUlozit.TabIndex = 31;
			this.butUlozit.Text = "Ulož";
			this.butUlozit.Click += new System.EventHandler(this.butUlozit_Click);
			// 
			// butZbyva
			// 
			this.butZbyva.Location = new System.Drawing.Point(1, 237);
			this.butZbyva.Name = "butZbyva";
			this.butZbyva.Size = new System.Drawing.Size(90, 20);
			this.butZbyva.TabIndex = 32;
			this.butZbyva.Text = "Seznam";
			this.butZbyva.Click += new System.EventHandler(this.butZbyva_Click);
			// 
			// butNeni
			// 
			this.butNeni.Location = new System.Drawing.Point(173, 215);
			this.butNeni.Name = "butNeni";
			this.butNeni.Size = new System.Drawing.Size(58, 20);
			this.butNeni.TabIndex = 33;
			this.butNeni.Text = "Storno";
			this.butNeni.Click += new System.EventHandler(this.butNeni_Click);
			// 
			// butPrerusit
			// 
			this.butPrerusit.Location = new System.Drawing.Point(173, 237);
			this.butPrerusit.Name = "butPrerusit";
			this.butPrerusit.Size = new System.Drawing.Size(58, 20);
			this.butPrerusit.TabIndex = 34;
			this.butPrerusit.Text = "Přerušit";
			this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
			// 
			// txtJednotka
			// 
			this.txtJednotka.Enabled = false;
			this.txtJednotka.Location = new System.Drawing.Point(191, 141);
			this.txtJednotka.Name = "txtJednotka";
			this.txtJednotka.ReadOnly = true;
			this.txtJednotka.Size = new System.Drawing.Size(39, 23);
			this.txtJednotka.TabIndex = 35;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(10, 174);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(47, 20);
			this.label1.Text = "SN";
			// 
			// tbxSN
			// 
			this.tbxSN.Location = new System.Drawing.Point(63, 173);
			this.tbxSN.Name = "tbxSN";
			this.tbxSN.Size = new System.Drawing.Size(167, 23);
			this.tbxSN.TabIndex = 37;
			this.tbxSN.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tbxSN_KeyPress);
			// 
			// FrmKompletace
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(96, 96);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(234, 268);
			this.ControlBox = false;
			this.Controls.Add(this.tbxSN);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lblInfo2);
			this.Controls.Add(this.btnJinaPaleta);
			this.Controls.Add(this.lblInfo);
			this.Controls.Add(this.label6);
			this.Controls.Add(this.label4);
			this.Controls.Add(this.txtNazev);
			this.Controls.Add(this.txtZbozi);
			this.Controls.Add(this.txtPocet);
			this.Controls.Add(this.butUlozit);
			this.Controls.Add(this.butZbyva);
			this.Controls.Add(this.butNeni);
			this.Controls.Add(this.butPrerusit);
			this.Controls.Add(this.txtJednotka);
			this.Name = "FrmKompletace";
			this.Text = "Kompletace";
			this.Load += new System.EventHandler(this.FrmKompletace_Load);
			this.Closed += new System.EventHandler(this.FrmKompletace_Closed);
			this.ResumeLayout(false);

		}

		#endregion

		/// <summary>
		/// FrmKompletace_Load reads HrDoklad and Paleta, so callers must set them after
		/// construction and before the form is shown.
		/// </summary>
		public FrmKompletace(Scanner.InterfaceDevice.IScanner scanner, CallWebServicesProject.EANKusWebService eanKusWebService)
		{
			_scanner = scanner;
			_eanKusWs = eanKusWebService;
			IdTask = 0;
			HrDoklad = "";
			_cisChyba = new CisChyba();
			BaleniTypId = 0;
			InitializeComponent();
		}
		#region Control Events
		/// <summary>
		/// Subscribes to scanner events and switches the scan bar on only once the form loads, then
		/// puts focus on the goods box so the first scan is read as goods.
		/// </summary>
		private void FrmKompletace_Load(object sender, System.EventArgs e)
		{
			NastavVelikostFormulare();
			RegisterEventScanner();
			_scanner.EnableBar();
			lblInfo.Text = "Doklad: " + HrDoklad;
			lblInfo2.Text = "Paleta: " + Paleta;
			txtZbozi.Focus();
		}

		private void NastavVelikostFormulare()
		{
			// Goes full screen first, then reduces the height by 20 pixels from whatever size that
			// produced.
			ELLEMEX.WindowsCE.Interop.FullScreen.StartFullScreen(this);
			Size size = new Size(this.Size.Width, this.Size.Height - 20);
			this.Size = size;
		}

		private void RegisterEventScanner()
		{
			_scanner.Done += new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
		}

		private void UnRegisterEventScanner()
		{
			// Unsubscribing with a new delegate works because delegates with the same target and
			// method compare equal.
			_scanner.Done -= new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
		}
		/// <summary>
		/// Detaches the handler so the shared scanner stops calling into this closed form; the bar
		/// is disabled only if it is still open.
		/// </summary>
		private void FrmKompletace_Closed(object sender, System.EventArgs e)
		{
			if (_scanner.IsOpenBar())
				_scanner.DisableBar();
			UnRegisterEventScanner();
		}
		#endregion
		#region Method

		/// <param name="kod">naskenovaný kód</param>
		private void SendKod(string kod)
		{
			try
			{
				int errInt;
				string hrDoklado, skNazScm, stred, artSklad;
				int typUlozeni;
				string nazev, mj;
				double pocetZbyva;
				double pocetZadany;
				int dodavatelId;
				int zakazDodaniSasovi;
				int cteckaVydejId;
				int cteckaVyatyId;
				string OK_SN;

				// The bar stays off while the server call runs so no second scan arrives
				// mid-request; the finally block turns it back on even after an error.
				_scanner.DisableBar();

				_codeScanner = kod;
				// txtZbozi is read-only, so goods codes enter only this way; a scan while neither
				// txtZbozi nor tbxSN has focus is stored in _codeScanner and otherwise ignored.
				if (txtZbozi.Focused)
				{
					// errInt is seeded with 999 before the call, and the outcome is judged only by
					// comparing it with Errors.RET_OK afterwards.
					errInt = 999;
					hrDoklado = "";
					skNazScm = "";
					stred = "";
					typUlozeni = 0;
					nazev = "";
					mj = "";
					pocetZbyva = 0;
					pocetZadany = 0;
					dodavatelId = 0;
					zakazDodaniSasovi = 0;
					cteckaVydejId = 0;
					cteckaVyatyId = 0;
					artSklad = "";
					OK_SN = "";


					_eanKusWs.WebServicesEAN.BHT_Komplet_EAN(IdUser, IdBht, IdTask, string.Empty
	, string.Empty, _codeScanner, 0, 0, string.Empty, 4, 1, 0, 0, string.Empty, BaleniTypId, 0, ref OK_SN
	, ref hrDoklado, ref skNazScm, ref nazev, ref typUlozeni, ref mj, ref stred, ref pocetZbyva, ref pocetZadany, ref dodavatelId, ref zakazDodaniSasovi
	, ref cteckaVydejId, ref cteckaVyatyId, ref artSklad, ref errInt);

					// On failure the goods box is emptied and refocused so the worker can rescan
					// at once.
					if (errInt != (int)Errors.RET_OK)
					{
						_scanner.ErrorBeep();
						MessageBox.Show(_cisChyba.GetErrText(errInt));
						txtZbozi.Text = string.Empty;
						txtZbozi.Focus();
					}
					else
					{
						_idCteckaVydejKomplet = cteckaVydejId;
						txtZbozi.Text = _codeScanner;
						txtNazev.Text = nazev;
						txtPocet.Text = pocetZadany.ToString();
						txtJednotka.Text = mj;
						_serioveCislo = typUlozeni;
						// Both branches move focus to the count; only the no-serial case also
						// disables the SN box, which txtPocet_KeyPress re-enables when a serial is
						// needed.
						if (typUlozeni == 0)
						{
							_pocetKusuMax = pocetZadany;
							txtPocet.Focus();
							tbxSN.Enabled = false;
						}
						else
						{
							_pocetKusuMax = pocetZadany;
							txtPocet.Focus();
						}
					}
				}//if (txtZbozi.Focused)
				else if (tbxSN.Focused)
				{
					tbxSN.Text = _codeScanner;
					SavePolozka();
				}
			}
			catch (Exception Ex)
			{
				MessageBox.Show(Ex.Message);
				DialogResult result;
				MessageBoxButtons buttons = MessageBoxButtons.OK;
				result = MessageBox.Show("Není signál. Nelze zpracovat požadavek."
					, "CHYBA SPOJENÍ"
					, buttons
					, System.Windows.Forms.MessageBoxIcon.Exclamation
					, System.Windows.Forms.MessageBoxDefaultButton.Button2);
			}
			finally
			{
				_scanner.EnableBar();
			}
		}

		private void SavePolozka()
		{
			int errInt;
			string hrDoklado, skNazScm, stred, artSklad;
			int typUlozeni;
			string nazev, mj;
			double pocetZbyva;
			double pocetZadany;
			int dodavatelId;
			int zakazDodaniSasovi;
			int cteckaVydejId;
			int cteckaVyatyId;
			string OK_SN;

			try
			{
				errInt = 999;
				hrDoklado = "";
				skNazScm = "";
				stred = "";
				typUlozeni = 0;
				nazev = "";
				mj = "";
				pocetZbyva = 0;
				pocetZadany = 0;
				dodavatelId = 0;
				zakazDodaniSasovi = 0;
				cteckaVydejId = 0;
				cteckaVyatyId = 0;
				artSklad = "";
				OK_SN = "";


				_eanKusWs.WebServicesEAN.BHT_Komplet_EAN(IdUser, IdBht, IdTask, string.Empty, Paleta, string.Empty
	, Convert.ToDouble(txtPocet.Text), 0, string.Empty, 5, 1, _idCteckaVydejKomplet, 0, tbxSN.Text, BaleniTypId, 0, ref OK_SN
	, ref hrDoklado, ref skNazScm, ref nazev, ref typUlozeni, ref mj, ref stred, ref pocetZbyva, ref pocetZadany, ref dodavatelId, ref zakazDodaniSasovi
	, ref cteckaVydejId, ref cteckaVyatyId, ref artSklad, ref errInt);


				if (errInt != (int)Errors.RET_OK)
				{
					_scanner.ErrorBeep();
					MessageBox.Show(_cisChyba.GetErrText(errInt));
					// After a rejected save, focus goes back to the field the worker must correct:
					// the count for items without a serial, otherwise the SN box.
					if (_serioveCislo == 0)
						txtPocet.Focus();
					else
					{
						tbxSN.Focus();
					}
				}
				else
				{
					// A successful save ends the item: the id is dropped so later calls pass 0,
					// the fields are cleared, and the cycle restarts at the goods box.
					_idCteckaVydejKomplet = 0;
					_codeScanner = string.Empty;
					ClearDialog();
					tbxSN.Enabled = false;
					txtZbozi.Focus();
				}
			}
			catch (Exception Ex)
			{
				MessageBox.Show(Ex.Message);
				DialogResult result;
				MessageBoxButtons buttons = MessageBoxButtons.OK;
				result = MessageBox.Show("Není signál. Nelze zpracovat požadavek."
					, "CHYBA SPOJENÍ"
					, buttons
					, System.Windows.Forms.MessageBoxIcon.Exclamation
					, System.Windows.Forms.MessageBoxDefaultButton.Button2);
			}
		}

		/// <summary>
		/// Empties only the text boxes; _idCteckaVydejKomplet, _pocetKusuMax and tbxSN's enabled
		/// state are left as they are.
		/// </summary>
		private void ClearDialog()
		{
			txtZbozi.Text = string.Empty;
			txtNazev.Text = string.Empty;
			txtJednotka.Text = string.Empty;
			txtPocet.Text = string.Empty;
			tbxSN.Text = string.Empty;
		}

		#endregion
		#region scanner event
		/// <summary>
		/// Entry point for every scan; the try/catch keeps an exception from leaving the scanner's
		/// event.
		/// </summary>
		private void _scanner_Done(object sender, Scanner.InterfaceDevice.ActionReadScannerCodeEventArgs e)
		{
			try
			{
				this.SendKod(e.ScannerCode);
			}
			catch (Exception Ex)
			{
				MessageBox.Show("Zachycena chyba: " + Ex.Message, "!!! scanner_OnDone !!!");
			}
		}

		#endregion
		#region Button Events
		/// <summary>
		/// First fetches a DataSet with 9 as the tenth argument, then opens FrmJinaPaleta with it
		/// on the same scanner.
		/// </summary>
		private void btnJinaPaleta_Click(object sender, System.EventArgs e)
		{
			try
			{
				int errInt = 999;
				string skDap, dokladId, sklBak;
				int dokLet;
				string popis, mj;
				double pocetZbyva, pocetZadany;
				int dodavatelId, zakazDodaniSasovi, cteckaVydejId, cteckaVyatyId;
				string msg, artSklad;

				skDap = "";
				dokladId = "";
				sklBak = "";
				dokLet = 0;
				popis = "";
				mj = "";
				pocetZbyva = 0;
				pocetZadany = 0;
				dodavatelId = 0;
				zakazDodaniSasovi = 0;
				cteckaVydejId = 0;
				cteckaVyatyId = 0;
				msg = "";
				artSklad = "";

				_dsBaleni = _eanKusWs.WebServicesEAN.BHT_Komplet_EAN(IdUser, IdBht, IdTask, string.Empty, string.Empty, string.Empty
	, 0, 0, string.Empty, 9, 1, 0, 0, string.Empty, 0, 0, ref msg
	, ref skDap, ref dokladId, ref sklBak, ref dokLet, ref popis, ref mj, ref pocetZbyva, ref pocetZadany, ref dodavatelId
	, ref zakazDodaniSasovi, ref cteckaVydejId, ref cteckaVyatyId, ref artSklad, ref errInt);
				if (errInt != (int)Errors.RET_OK)
				{
					MessageBox.Show(_cisChyba.GetErrText(errInt));
					txtZbozi.Focus();
				}
				else
				{
					// The handler is removed before the child form opens so scans go only to
					// FrmJinaPaleta, and not to both forms.
					UnRegisterEventScanner();
					FrmJinaPaleta frmJinaPaleta = new FrmJinaPaleta(_scanner, _eanKusWs);
					frmJinaPaleta.User = this.User;
					frmJinaPaleta.Sluzba = this.Sluzba;
					frmJinaPaleta.Heslo = this.Heslo;
					frmJinaPaleta.IpAdresa = this.IpAdresa;
					frmJinaPaleta.IdUser = IdUser;
					frmJinaPaleta.Typ = this.Typ;
					frmJinaPaleta.IdBht = IdBht;
					frmJinaPaleta.IdTask = IdTask;
					frmJinaPaleta.HrDoklad = HrDoklad;
					frmJinaPaleta.DsBaleni = _dsBaleni;
					frmJinaPaleta.CallFromDialog = true;


					DialogResult result = frmJinaPaleta.ShowDialog();
					// Re-registration and the screen refresh happen only for OK or Cancel; the
					// pallet is taken from the child only on OK, while the label and fields are
					// refreshed in both cases.
					if (result == DialogResult.OK || result == DialogResult.Cancel)
					{
						RegisterEventScanner();
						if (result == DialogResult.OK)
							this.Paleta = frmJinaPaleta.Paleta;
						lblInfo2.Text = "Paleta: " + this.Paleta;
						ClearDialog();
						txtZbozi.Focus();
					}
				}
			}
			catch (Exception Ex)
			{
				MessageBox.Show(Ex.Message);
				DialogResult result;
				MessageBoxButtons buttons = MessageBoxButtons.OK;
				result = MessageBox.Show("Není signál. Nelze zpracovat požadavek."
					, "CHYBA SPOJENÍ"
					, buttons
					, System.Windows.Forms.MessageBoxIcon.Exclamation
					, System.Windows.Forms.MessageBoxDefaultButton.Button2);
			}
		}

		/// <summary>
		/// Discards the item on screen without any server call.
		/// </summary>
		private void butNeni_Click(object sender, System.EventArgs e)
		{
			ClearDialog();
			txtZbozi.Focus();
		}

		/// <summary>
		/// Sends 6 as the tenth argument with the current scan id; only a successful reply sets
		/// DialogResult to Cancel, which closes this modal form.
		/// </summary>
		private void butPrerusit_Click(object sender, System.EventArgs e)
		{
			try
			{
				int errInt = 999;
				string skDap, dokladId, sklBak;
				int dokLet, cteckaVydejId;
				string popis, mj;
				double pocetZbyva, pocetZadany;
				int dodavatelId, zakazDodaniSasovi, cteckaVyatyId;
				string msg, artSklad;

				skDap = "";
				dokladId = "";
				sklBak = "";
				dokLet = 0;
				popis = "";
				mj = "";
				pocetZbyva = 0;
				pocetZadany = 0;
				dodavatelId = 0;
				zakazDodaniSasovi = 0;
				cteckaVydejId = 0;
				cteckaVyatyId = 0;
				msg = "";
				artSklad = "";

				_dsBaleni = _eanKusWs.WebServicesEAN.BHT_Komplet_EAN(IdUser, IdBht, IdTask, string.Empty, string.Empty, string.Empty
	, 0, 0, string.Empty, 6, 1, _idCteckaVydejKomplet, 0, string.Empty, 0, 0, ref msg
	, ref skDap, ref dokladId, ref sklBak, ref dokLet, ref popis, ref mj, ref pocetZbyva, ref pocetZadany, ref dodavatelId
	, ref zakazDodaniSasovi, ref cteckaVydejId, ref cteckaVyatyId, ref artSklad, ref errInt);

				if (errInt != (int)Errors.RET_OK)
				{
					MessageBox.Show(_cisChyba.GetErrText(errInt));
					txtZbozi.Focus();
				}
				else
				{
					this.DialogResult = DialogResult.Cancel;
				}
			}
			catch (Exception Ex)
			{
				MessageBox.Show(Ex.Message);
				DialogResult result;
				MessageBoxButtons buttons = MessageBoxButtons.OK;
				result = MessageBox.Show("Není signál. Nelze zpracovat požadavek."
					, "CHYBA SPOJENÍ"
					, buttons
					, System.Windows.Forms.MessageBoxIcon.Exclamation
					, System.Windows.Forms.MessageBoxDefaultButton.Button2);
			}
		}

		/// <summary>
		/// Fetches a DataSet with 7 as the tenth argument and shows it in a FormInfo created
		/// beforehand, which is closed whether or not the call succeeded.
		/// </summary>
		private void butZbyva_Click(object sender, System.EventArgs e)
		{
			try
			{
				FormInfo frmInfo = new FormInfo(31);
				int errInt = 999;
				string skDap, dokladId, sklBak;
				int dokLet, cteckaVydejId;
				string popis, mj;
				double pocetZbyva, pocetZadany;
				int dodavatelId, zakazDodaniSasovi, cteckaVyatyId;
				string msg, artSklad;

				skDap = "";
				dokladId = "";
				sklBak = "";
				dokLet = 0;
				popis = "";
				mj = "";
				pocetZbyva = 0;
				pocetZadany = 0;
				dodavatelId = 0;
				zakazDodaniSasovi = 0;
				cteckaVydejId = 0;
				cteckaVyatyId = 0;
				msg = "";
				artSklad = "";
				DataSet ds = null;
				ds = _eanKusWs.WebServicesEAN.BHT_Komplet_EAN(IdUser, IdBht, IdTask, string.Empty, string.Empty, string.Empty
	, 0, 0, string.Empty, 7, 1, _idCteckaVydejKomplet, 0, string.Empty, 0, 0, ref msg
	, ref skDap, ref dokladId, ref sklBak, ref dokLet, ref popis, ref mj, ref pocetZbyva, ref pocetZadany, ref dodavatelId
	, ref zakazDodaniSasovi, ref cteckaVydejId, ref cteckaVyatyId, ref artSklad, ref errInt);
				if (errInt != (int)Errors.RET_OK)
				{
					_scanner.ErrorBeep();
					MessageBox.Show(_cisChyba.GetErrText(errInt));
				}
				else
				{
					frmInfo.dsCteckaVydej = ds;
					frmInfo.ShowDialog();
				}
				frmInfo.Close();
				txtZbozi.Focus();
			}
			catch (Exception Ex)
			{
				MessageBox.Show(Ex.Message);
				DialogResult result;
				MessageBoxButtons buttons = MessageBoxButtons.OK;
				result = MessageBox.Show("Není signál. Nelze zpracovat požadavek."
					, "CHYBA SPOJENÍ"
					, buttons
					, System.Windows.Forms.MessageBoxIcon.Exclamation
					, System.Windows.Forms.MessageBoxDefaultButton.Button2);
			}
		}
		#endregion

		/// <summary>
		/// Enter with text checks the count against 1.._pocetKusuMax; for example with a maximum of
		/// 5, both 0 and 6 are rejected, while 3 either saves at once or unlocks the SN box,
		/// depending on _serioveCislo.
		/// </summary>
		private void txtPocet_KeyPress(object sender, KeyPressEventArgs e)
		{
			try
			{
				if (e.KeyChar == (char)13 && !String.IsNullOrEmpty(((TextBox)sender).Text))
				{
					Double pocetZadany = Convert.ToDouble(((TextBox)sender).Text);
					if (pocetZadany > _pocetKusuMax || pocetZadany < 1)
					{
						System.Windows.Forms.MessageBox.Show("Špatný počet kusů");
						txtPocet.Focus();
					}
					else
					{
						if (_serioveCislo == 0)
							this.SavePolozka();
						else
						{
							tbxSN.Enabled = true;
							tbxSN.Focus();
						}
					}
				}
				else if (!Char.IsDigit(e.KeyChar) && e.KeyChar != '.' && e.KeyChar != (char)8)
				{
					e.Handled = true;
				}
			}
			catch (System.Exception Ex)
			{
				System.Windows.Forms.MessageBox.Show(Ex.Message);
				System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód."
					, "CHYBA SPOJENÍ"
					, System.Windows.Forms.MessageBoxButtons.OK
					, System.Windows.Forms.MessageBoxIcon.Exclamation
					, System.Windows.Forms.MessageBoxDefaultButton.Button2);
			}
		}

		/// <summary>
		/// Sends 8 as the tenth argument with 1 as the eleventh. If the server rejects it, the user
		/// is asked Yes/No, with No as the default button. Yes repeats the call with 2 as the
		/// eleventh argument, and only a successful reply sets DialogResult to OK, which closes
		/// this form.
		/// </summary>
		private void butUlozit_Click(object sender, EventArgs e)
		{
			try
			{
				int errInt = 999;
				string skDap, dokladId, sklBak;
				int dokLet, cteckaVydejId;
				string popis, mj;
				double pocetZbyva, pocetZadany;
				int dodavatelId, zakazDodaniSasovi, cteckaVyatyId;
				string msg, artSklad;

				skDap = "";
				dokladId = "";
				sklBak = "";
				dokLet = 0;
				popis = "";
				mj = "";
				pocetZbyva = 0;
				pocetZadany = 0;
				dodavatelId = 0;
				zakazDodaniSasovi = 0;
				cteckaVydejId = 0;
				cteckaVyatyId = 0;
				msg = "";
				artSklad = "";

				_dsBaleni = _eanKusWs.WebServicesEAN.BHT_Komplet_EAN(IdUser, IdBht, IdTask, string.Empty, string.Empty, string.Empty
	, 0, 0, string.Empty, 8, 1, _idCteckaVydejKomplet, 0, string.Empty, 0, 0, ref msg
	, ref skDap, ref dokladId, ref sklBak, ref dokLet, ref popis, ref mj, ref pocetZbyva, ref pocetZadany, ref dodavatelId
	, ref zakazDodaniSasovi, ref cteckaVydejId, ref cteckaVyatyId, ref artSklad, ref errInt);
				if (errInt != (int)Errors.RET_OK)
				{
					_scanner.ErrorBeep();
					MessageBoxButtons buttons = MessageBoxButtons.YesNo;
					DialogResult result;
					result = MessageBox.Show(_cisChyba.GetErrText(errInt), "Kompletace", buttons,
						 MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
					if (result == DialogResult.Yes)
					{
						_dsBaleni = _eanKusWs.WebServicesEAN.BHT_Komplet_EAN(IdUser, IdBht, IdTask, string.Empty, string.Empty, string.Empty
						, 0, 0, string.Empty, 8, 2, _idCteckaVydejKomplet, 0, string.Empty, 0, 0, ref msg
						, ref skDap, ref dokladId, ref sklBak, ref dokLet, ref popis, ref mj, ref pocetZbyva, ref pocetZadany, ref dodavatelId
						, ref zakazDodaniSasovi, ref cteckaVydejId, ref cteckaVyatyId, ref artSklad, ref errInt);
						if (errInt != (int)Errors.RET_OK)
						{
							_scanner.ErrorBeep();
							MessageBox.Show(_cisChyba.GetErrText(errInt));
							txtZbozi.Focus();
						}
						else
						{
							this.DialogResult = DialogResult.OK;
						}
					}
					else
						txtZbozi.Focus();
				}
				else
				{
					this.DialogResult = DialogResult.OK;
				}
			}
			catch (Exception Ex)
			{
				MessageBox.Show(Ex.Message);
				DialogResult result;
				MessageBoxButtons buttons = MessageBoxButtons.OK;
				result = MessageBox.Show("Není signál. Nelze zpracovat požadavek."
					, "CHYBA SPOJENÍ"
					, buttons
					, System.Windows.Forms.MessageBoxIcon.Exclamation
					, System.Windows.Forms.MessageBoxDefaultButton.Button2);
			}
		}

		/// <summary>
		/// Enter in the SN box saves with the typed text, the same path as scanning into it; no
		/// characters are filtered here.
		/// </summary>
		private void tbxSN_KeyPress(object sender, KeyPressEventArgs e)
		{
			try
			{
				if (e.KeyChar == (char)13 && !String.IsNullOrEmpty(((TextBox)sender).Text))
				{
					_codeScanner = ((TextBox)sender).Text;
					SavePolozka();
				}
			}
			catch (System.Exception Ex)
			{
				System.Windows.Forms.MessageBox.Show(Ex.Message);
				System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód."
					, "CHYBA SPOJENÍ"
					, System.Windows.Forms.MessageBoxButtons.OK
					, System.Windows.Forms.MessageBoxIcon.Exclamation
					, System.Windows.Forms.MessageBoxDefaultButton.Button2);
			}
		}
	}
}
