/*
 * Shows a full-screen form where the user picks up to three entries from a code list for the
 * shipment in szZasilka and sends them to a web service. On load it resizes itself, localizes its
 * captions when CultureInfo is set, and binds one array built from an XML file to all three combo
 * boxes. The caller must set the user, device, task and shipment properties before showing it,
 * because the save handler passes them to the service. Vratka chooses which of two service calls
 * is made. Keys '1' and '0', or Enter on a button, go through SetKey to save or cancel; a
 * successful save sets DialogResult to OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.IO;
using CrosPlanDatabase35;
using DevTerminal.Library;
using ResourcesLib;
using System.Globalization;
using ELLEMEX.WindowsCE.Interop;
using CallWebServicesProject;

namespace DeviceDialogs
{
	public class FrmSkodaPend : System.Windows.Forms.Form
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
		private System.Windows.Forms.Button butUlozit;
		private System.Windows.Forms.Button butStorno;
		private System.Windows.Forms.Label lblInfo;
		private System.Windows.Forms.ComboBox cboSkoda;
		/// <summary>
		/// Holds one entry per row of the XML table and is the shared data source of all three
		/// combo boxes; it is rebuilt on every FillComboSkoda call.
		/// </summary>
		public struCisSkoda[] dataStoreCisSkoda;
		private System.Windows.Forms.Label labelTypS2;
		private System.Windows.Forms.ComboBox cboSkoda2;
		private System.Windows.Forms.Label labelTypS3;
		private System.Windows.Forms.ComboBox cboSkoda3;
		private System.Windows.Forms.Label labelTypS1;
		/// <summary>
		/// Created anew in the Load handler before FillComboSkoda reads the XML into it, so its
		/// first table is the code list.
		/// </summary>
		public DataSet m_dsCisSkoda;
		CrosDokWebService wsCrosDok;
		int _language;
		/// <summary>
		/// Chooses the service call in butUlozit_Click: BHTCrosDokPend when false (the default),
		/// BHTCrosDokVratka when true.
		/// </summary>
		private bool m_bVratka=false;
		/// <summary>
		/// The language passed to BHTCrosDokPend is fixed to the Czech key here and is never
		/// changed later.
		/// </summary>
		public FrmSkodaPend(CrosDokWebService wsCrosDokService)
		{
			wsCrosDok = wsCrosDokService;
			m_cisChyba = new CisChyba();
			_language = (int)LanguageKeyPendCrosDok.czech;
			InitializeComponent();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.butUlozit = new System.Windows.Forms.Button();
			this.lblInfo = new System.Windows.Forms.Label();
			this.butStorno = new System.Windows.Forms.Button();
			this.cboSkoda = new System.Windows.Forms.ComboBox();
			this.labelTypS2 = new System.Windows.Forms.Label();
			this.cboSkoda2 = new System.Windows.Forms.ComboBox();
			this.labelTypS3 = new System.Windows.Forms.Label();
			this.cboSkoda3 = new System.Windows.Forms.ComboBox();
			this.labelTypS1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// butUlozit
			// 
			this.butUlozit.Location = new System.Drawing.Point(8, 228);
			this.butUlozit.Name = "butUlozit";
			this.butUlozit.Size = new System.Drawing.Size(64, 32);
			this.butUlozit.TabIndex = 6;
			this.butUlozit.Text = "&1 OK";
			this.butUlozit.Click += new System.EventHandler(this.butUlozit_Click);
			this.butUlozit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
			// 
			// lblInfo
			// 
			this.lblInfo.Location = new System.Drawing.Point(4, 0);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(228, 80);
			// 
			// butStorno
			// 
			this.butStorno.Location = new System.Drawing.Point(157, 228);
			this.butStorno.Name = "butStorno";
			this.butStorno.Size = new System.Drawing.Size(64, 32);
			this.butStorno.TabIndex = 7;
			this.butStorno.Text = "&0 Konec";
			this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
			this.butStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
			// 
			// cboSkoda
			// 
			this.cboSkoda.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular);
			this.cboSkoda.Location = new System.Drawing.Point(9, 104);
			this.cboSkoda.Name = "cboSkoda";
			this.cboSkoda.Size = new System.Drawing.Size(216, 21);
			this.cboSkoda.TabIndex = 5;
			this.cboSkoda.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
			// 
			// labelTypS2
			// 
			this.labelTypS2.Location = new System.Drawing.Point(9, 133);
			this.labelTypS2.Name = "labelTypS2";
			this.labelTypS2.Size = new System.Drawing.Size(216, 17);
			this.labelTypS2.Text = "Typ škody 2";
			// 
			// cboSkoda2
			// 
			this.cboSkoda2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular);
			this.cboSkoda2.Location = new System.Drawing.Point(9, 152);
			this.cboSkoda2.Name = "cboSkoda2";
			this.cboSkoda2.Size = new System.Drawing.Size(216, 21);
			this.cboSkoda2.TabIndex = 3;
			// 
			// labelTypS3
			// 
			this.labelTypS3.Location = new System.Drawing.Point(9, 180);
			this.labelTypS3.Name = "labelTypS3";
			this.labelTypS3.Size = new System.Drawing.Size(216, 18);
			this.labelTypS3.Text = "Typ škody 3";
			// 
			// cboSkoda3
			// 
			this.cboSkoda3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular);
			this.cboSkoda3.Location = new System.Drawing.Point(9, 200);
			this.cboSkoda3.Name = "cboSkoda3";
			this.cboSkoda3.Size = new System.Drawing.Size(216, 21);
			this.cboSkoda3.TabIndex = 1;
			// 
			// labelTypS1
			// 
			this.labelTypS1.Location = new System.Drawing.Point(8, 85);
			this.labelTypS1.Name = "labelTypS1";
			this.labelTypS1.Size = new System.Drawing.Size(216, 16);
			this.labelTypS1.Text = "Typ škody 1";
			// 
			// FrmSkodaPend
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(234, 263);
			this.ControlBox = false;
			this.Controls.Add(this.labelTypS3);
			this.Controls.Add(this.cboSkoda3);
			this.Controls.Add(this.labelTypS2);
			this.Controls.Add(this.cboSkoda2);
			this.Controls.Add(this.lblInfo);
			this.Controls.Add(this.cboSkoda);
			this.Controls.Add(this.butUlozit);
			this.Controls.Add(this.butStorno);
			this.Controls.Add(this.labelTypS1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "FrmSkodaPend";
			this.Text = "Kód škody ";
			this.Load += new System.EventHandler(this.FrmSkodaPend_Load);
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
			this.ResumeLayout(false);

		}
		#endregion
		/// <summary>
		/// Backspace passes through untouched. Enter on a button becomes that button's digit. Every
		/// key on a combo box stops here without reaching SetKey, and Enter on cboSkoda only moves
		/// focus to OK. All other keys reach SetKey. Only cboSkoda and the two buttons have this
		/// handler wired.
		/// </summary>
		private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char cText;
			System.Windows.Forms.Button b;
			System.Windows.Forms.ComboBox c;

			cText = e.KeyChar;
			if(cText == 8)
				return;
			if(cText == 13 && sender.GetType() == typeof(System.Windows.Forms.Button))
			{
				b = (System.Windows.Forms.Button)sender;
				if(b == butUlozit) cText = '1';
				else if(b == butStorno) cText ='0';
			}
			else if(sender.GetType() == typeof(System.Windows.Forms.ComboBox))
			{
				if(cText == 13)
				{
					c = (System.Windows.Forms.ComboBox)sender;
					if(c == cboSkoda)
					{
						butUlozit.Focus();
						e.Handled=true;
					}
				}
				return;
			}
			SetKey(cText, e);

		}
		/// <summary>
		/// Marks the key handled after running the click handler, so the digit is not processed
		/// again. The target button is focused before its handler runs.
		/// </summary>
		public void SetKey(char cText, System.Windows.Forms.KeyPressEventArgs e)
		{
			switch(cText)
			{
				case '0': 
					butStorno.Focus();
					butStorno_Click(butStorno, e);
					e.Handled=true;
					break;
				case '1':
					butUlozit.Focus();
					butUlozit_Click(butUlozit, e);
					e.Handled=true;
					break;
			}
		
		}
		/// <summary>
		/// Passes the raw key to SetKey, so only '0' and '1' have any effect here.
		/// </summary>
		private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char cText;
			cText = e.KeyChar;
			SetKey(cText, e);		
		}
		/// <summary>
		/// Backed by the label text. The save handler writes the service's error string here after
		/// each call.
		/// </summary>
		public string szInfo
		{set{lblInfo.Text = value;}
			get{return lblInfo.Text;}
		}
		public bool Vratka
		{
			set { m_bVratka = value; }
			get { return m_bVratka; }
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

		private System.Globalization.CultureInfo m_cultureInfo;

		public System.Globalization.CultureInfo CultureInfo
		{
			get
			{
				return m_cultureInfo;
			}
			set
			{
				m_cultureInfo = value;
			}
		}


		/// <summary>
		/// Resizing comes first, then localization. Localization runs only when CultureInfo is set;
		/// otherwise the designer's Czech captions stay.
		/// </summary>
		private void FrmSkodaPend_Load(object sender, System.EventArgs e)
		{
			NastavVelikostFormulare();

			if (CultureInfo != null)
			{
				this.Text = ResourceManagerCf.GetLocalizedString("PopisDialoguTypSkody", CultureInfo);
				this.labelTypS1.Text = ResourceManagerCf.GetLocalizedString("skodaTypSkody1", CultureInfo);
				this.labelTypS2.Text = ResourceManagerCf.GetLocalizedString("skodaTypSkody2", CultureInfo);
				this.labelTypS3.Text = ResourceManagerCf.GetLocalizedString("skodaTypSkody3", CultureInfo);
				this.butUlozit.Text = ResourceManagerCf.GetLocalizedString("OK", CultureInfo);
				this.butStorno.Text = ResourceManagerCf.GetLocalizedString("btnKonec", CultureInfo);
			}
			m_dsCisSkoda = new DataSet();
			FillComboSkoda();
			cboSkoda.Focus();
		}
		private void NastavVelikostFormulare()
		{
			FullScreen.StartFullScreen (this);
			// Sets the height to 20 pixels less than the height left after the full-screen call,
			// keeping the width.
			System.Drawing.Size maxSize = new System.Drawing.Size(this.Size.Width, this.Size.Height-20);
			this.Size = maxSize;
		}
		/// <summary>
		/// Returns true once all three combos are bound. Any exception, such as a missing or
		/// malformed file, is shown in a message box and the method returns false.
		/// </summary>
		public bool FillComboSkoda()
		{
			int i;
			try
			{
				i = 0;
				string XMLcesta;
				// Builds the folder of the running assembly from its CodeBase URI, so the XML file
				// is read from beside the executable.
				XMLcesta = Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);

				m_dsCisSkoda.ReadXml(Path.Combine(XMLcesta, "BHTCisSkodaCrosDok.xml"));
				DataTable tabSkoda = m_dsCisSkoda.Tables[0];
				if (tabSkoda != null)
				{
					i = tabSkoda.Rows.Count;
					dataStoreCisSkoda = new struCisSkoda[i];
				}
				else
				{
					System.Windows.Forms.MessageBox.Show("Chybi " +
						"soubor BHTCisSkodaCrosDok.xml");
					return false;
				}
				i = 0;
				foreach (DataRow row in m_dsCisSkoda.Tables[0].Rows)
				{
					object val;
					val = row[0];
					// Column 0 is converted only when it is a string or an int; otherwise nIDSkoda
					// stays 0.
					if (val != null && (val.GetType() == typeof(string) || val.GetType() == typeof(int))) dataStoreCisSkoda[i].nIDSkoda = Convert.ToInt32(val);
					val = row[1];
					if (val.GetType() == typeof(string) || val.GetType() == typeof(int))
					{
						// Display text is the id, a space, then column 1. For example, id 12 with
						// text "X" gives "12 X". Id 9999 gives four spaces plus the text, so that
						// row shows no number.
						if (dataStoreCisSkoda[i].nIDSkoda != 9999) dataStoreCisSkoda[i].szText = dataStoreCisSkoda[i].nIDSkoda.ToString() + " " + val.ToString();
						else dataStoreCisSkoda[i].szText = "    " + val.ToString();
					}
					i++;
				}
				cboSkoda.DataSource = dataStoreCisSkoda;
				cboSkoda.ValueMember = "nIDSkoda";
				cboSkoda.DisplayMember = "szText";
				// Preselects the row whose id is 9999.
				cboSkoda.SelectedValue = 9999;
				cboSkoda.Refresh();

				cboSkoda2.DataSource = dataStoreCisSkoda;
				// A separate BindingContext gives this combo its own currency manager over the
				// shared array; without it, choosing a row in one combo would move the others too.
				cboSkoda2.BindingContext = new BindingContext();
				cboSkoda2.ValueMember = "nIDSkoda";
				cboSkoda2.DisplayMember = "szText";
				cboSkoda2.SelectedValue = 9999;
				cboSkoda2.Refresh();

				cboSkoda3.DataSource = dataStoreCisSkoda;
				cboSkoda3.BindingContext = new BindingContext();
				cboSkoda3.ValueMember = "nIDSkoda";
				cboSkoda3.DisplayMember = "szText";
				cboSkoda3.SelectedValue = 9999;
				cboSkoda3.Refresh();

				return true;
			}
			catch (Exception e1)
			{
				string szTemp;
				szTemp = "FillComboSkoda zachycena chyba:" + e1.Message;
				MessageBox.Show(szTemp, " FillComboSkoda");
			}
			finally
			{
				;
			}
			return false;
		}
		/// <summary>
		/// Reads the three selections, sends them with the caller-set properties to the chosen
		/// service method, and closes with OK only when the service reports no error.
		/// </summary>
		private void butUlozit_Click(object sender, System.EventArgs e)
		{
			string szError;
			int nError;

			int nCisSkoda;
			int nCisSkoda2;
			int nCisSkoda3;
			int nPocet;
			int nVaha;
			int nKodPohybu;
			double dblVaha;
			int nKodPohybu2;
			int nKodPohybu3;
			string szSkladZPrep;

			try
			{
				if (!m_bVratka)
				{
					szError = "";
					nPocet = 0;
					nVaha = 0;
					nKodPohybu = 0;
					nKodPohybu2 = 0;
					nKodPohybu3 = 0;
					dblVaha = 0;
					nError = 0;
					szSkladZPrep = "";

					// When all three combo texts are empty, no service call is made and the dialog
					// closes with OK.
					if (cboSkoda.Text.Length > 0 || cboSkoda2.Text.Length > 0 || cboSkoda3.Text.Length > 0)
					{
						nCisSkoda = 0;
						nCisSkoda2 = 0;
						nCisSkoda3 = 0;
						if (cboSkoda.Text.Length > 0)
						{
							// 9999 becomes 0. For example, selections 9999, 7 and 9999 are sent as
							// 0, 7 and 0.
							nCisSkoda = Convert.ToInt32(cboSkoda.SelectedValue);
							if (nCisSkoda == 9999) nCisSkoda = 0;
						}
						if (cboSkoda2.Text.Length > 0)
						{
							nCisSkoda2 = Convert.ToInt32(cboSkoda2.SelectedValue);
							if (nCisSkoda2 == 9999) nCisSkoda2 = 0;
						}
						if (cboSkoda3.Text.Length > 0)
						{
							nCisSkoda3 = Convert.ToInt32(cboSkoda3.SelectedValue);
							if (nCisSkoda3 == 9999) nCisSkoda3 = 0;
						}
						// Sent with transaction type tcdKosPodani and a count of 1. Of the ref
						// outputs, only szError and nError are used afterwards.
						wsCrosDok.WebServicesCrosDok.BHTCrosDokPend(nIDUser, nIDBht, nIDTask, "", (int)TypTrCrosDok.tcdKosPodani,
							1, szZasilka, nCisSkoda, "", 0, nCisSkoda2, nCisSkoda3, 0, 0, 0, 0, 0, 0, _language, ref szError, ref nPocet,
							ref nVaha, ref nKodPohybu, ref nKodPohybu2, ref nKodPohybu3, ref dblVaha, ref szSkladZPrep, ref nError);
						szInfo = szError;
						// A nonzero code is turned into a message by CisChyba. DialogResult stays
						// unset, so the dialog remains open for another try.
						if (nError != 0)
						{
							System.Windows.Forms.MessageBox.Show(m_cisChyba.GetErrText(nError));
							cboSkoda.Focus();
						}
						else
						{
							this.DialogResult = DialogResult.OK;

						}
					}
					else
					{
						this.DialogResult = DialogResult.OK;
					}

				}
				else if (m_bVratka)
				{
					szError = "";
					nPocet = 0;
					nError = 0;
					szSkladZPrep = "";

					if (cboSkoda.Text.Length > 0 || cboSkoda2.Text.Length > 0 || cboSkoda3.Text.Length > 0)
					{
						nCisSkoda = 0;
						nCisSkoda2 = 0;
						nCisSkoda3 = 0;
						if (cboSkoda.Text.Length > 0)
						{
							nCisSkoda = Convert.ToInt32(cboSkoda.SelectedValue);
							if (nCisSkoda == 9999) nCisSkoda = 0;
						}
						if (cboSkoda2.Text.Length > 0)
						{
							nCisSkoda2 = Convert.ToInt32(cboSkoda2.SelectedValue);
							if (nCisSkoda2 == 9999) nCisSkoda2 = 0;
						}
						if (cboSkoda3.Text.Length > 0)
						{
							nCisSkoda3 = Convert.ToInt32(cboSkoda3.SelectedValue);
							if (nCisSkoda3 == 9999) nCisSkoda3 = 0;
						}
						// Sends the same three values with transaction type tcdVratka; this call
						// takes no language argument.
						wsCrosDok.WebServicesCrosDok.BHTCrosDokVratka(nIDUser, nIDBht, nIDTask, "", (int)TypTrCrosDok.tcdVratka,
							1, szZasilka, "", nCisSkoda, nCisSkoda2, nCisSkoda3,  
							ref szError, ref nPocet, ref szSkladZPrep, ref nError);
						szInfo = szError;
						if (nError != 0)
						{
							System.Windows.Forms.MessageBox.Show(m_cisChyba.GetErrText(nError));
							cboSkoda.Focus();
						}
						else
						{
							this.DialogResult = DialogResult.OK;

						}
					}
					else
					{
						this.DialogResult = DialogResult.OK;
					}

				}
				cboSkoda.Focus();
			}
			catch (Exception e1)
			{
				// Every exception, including a failed connection, shows its message and then a
				// fixed notice. DialogResult is not set, so the user stays in the dialog and can
				// leave with the cancel button.
				MessageBox.Show(e1.Message);
				System.Windows.Forms.MessageBoxButtons msgButton = System.Windows.Forms.MessageBoxButtons.OK;
				System.Windows.Forms.DialogResult result = System.Windows.Forms.MessageBox.Show("Nelze uložit dialog škod, protože není signál!! Odejít můžete tlačítkem Konec",
					"CHYBA SPOJENÍ", msgButton, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
			}
		}
		/// <summary>
		/// Closes the modal dialog with Cancel and sends nothing.
		/// </summary>
		private void butStorno_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.Cancel;
		}
	}
}
