/*
 * Shows a full-screen dialog for choosing a packaging type and entering whole-number width, length
 * and height plus a weight, then sends them to the CrosDok web service. On Load it localizes the
 * texts if a CultureInfo was set, fills the packaging combo from BHTCisBaleni.xml in the executing
 * assembly's folder, and copies the caller's preset strings into the fields. Choosing a packaging
 * prefills the four fields from a pipe-separated column of that XML. The keys '1' and '0', and
 * Enter on the two buttons, go through SetKey to Save and Cancel. Save closes the dialog with OK
 * only when the service reports error code zero.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Data;

using System.IO; //knihovna pro praci se soubory

using CallWebServicesProject; 
using CrosPlanDatabase35;

namespace DeviceDialogs
{
	public class FrmRozmery : System.Windows.Forms.Form
	{
		/// <summary>
		/// Passed to BHTCrosDokPend as the password argument when saving.
		/// </summary>
		string	m_szHeslo;		// heslo uzivatele	- vysila se na server
		string	m_szUser;		// prijme se ze serveru pri overeni identity
		int		m_nIDUser;
		int		m_nIDBht;
		int		m_nIDTask;
		int		m_nTyp;			// Typ uzivatele. Rozhoduje o dostupnosti funkci MBHT

		string	m_szSluzba;
		string	m_szIPAdresa;
		DevTerminal.Library.CisChyba	m_cisChyba;

		/// <summary>
		/// Initial packaging ID set through IDBaleniINT; FillComboBaleni selects it as its last
		/// step.
		/// </summary>
		int		m_IDBaleni;

		string m_szZasilka;
		
		// Prenesene paramety
		public string szDelkaConst;
		/// <summary>
		/// These, together with szDelkaConst, are copied into the matching text boxes on Load
		/// unless they equal "0". They are applied after the combo is filled, so they override any
		/// values prefilled from the packaging row.
		/// </summary>
		public string szSirkaConst;
		public string szVyskaConst;
		public string szHmotnostConst;
		
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label labelVyska;
		private System.Windows.Forms.Button butStorno;
		private System.Windows.Forms.Label lblInfo;

		
		/// <summary>
		/// One entry per XML row, bound as the combo's DataSource: nIDBaleni is the value and
		/// szText is the display text.
		/// </summary>
		public  struCisBaleni[]	dataStoreCisBaleni;
		/// <summary>
		/// Created on Load before FillComboBaleni reads into it; cboBaleni_SelectedIndexChanged
		/// searches its first table again to find a row's dimensions.
		/// </summary>
		public System.Data.DataSet m_dsCisBaleni;

		private System.Windows.Forms.TextBox txtZbozi;
		private System.Windows.Forms.TextBox txtCislo;
		private System.Windows.Forms.TextBox txtNazev;
		private System.Windows.Forms.Label labelHmotnost;
		private System.Windows.Forms.Button butUkoncit;
		private System.Windows.Forms.Label lblJedn;
		private System.Windows.Forms.Label lblHmJedn;
		private System.Windows.Forms.TextBox txtHmotnost;
		private System.Windows.Forms.Label lblJednDelka;
		private System.Windows.Forms.Label labelDelka;
		private System.Windows.Forms.Label labelSirka;
		private System.Windows.Forms.Label lblJednSirka;
		private System.Windows.Forms.TextBox txtSirka;
		private System.Windows.Forms.Label labelBaleni;
		private System.Windows.Forms.ComboBox cboBaleni;
		private System.Windows.Forms.TextBox txtDelka;
		private System.Windows.Forms.TextBox txtVyska;
		private System.Windows.Forms.Label label7;

        CallWebServicesProject.CrosDokWebService wsCrosDok; 


		public FrmRozmery(CallWebServicesProject.CrosDokWebService wsCrosDokService)
		{
            wsCrosDok = wsCrosDokService;

			m_nIDTask = 0;

			m_cisChyba = new DevTerminal.Library.CisChyba();

			//
			// Required for Windows Form Designer support
			//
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
            this.labelVyska = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.butStorno = new System.Windows.Forms.Button();
            this.txtDelka = new System.Windows.Forms.TextBox();
            this.lblJedn = new System.Windows.Forms.Label();
            this.lblHmJedn = new System.Windows.Forms.Label();
            this.labelHmotnost = new System.Windows.Forms.Label();
            this.txtHmotnost = new System.Windows.Forms.TextBox();
            this.butUkoncit = new System.Windows.Forms.Button();
            this.txtVyska = new System.Windows.Forms.TextBox();
            this.lblJednDelka = new System.Windows.Forms.Label();
            this.labelDelka = new System.Windows.Forms.Label();
            this.labelSirka = new System.Windows.Forms.Label();
            this.lblJednSirka = new System.Windows.Forms.Label();
            this.txtSirka = new System.Windows.Forms.TextBox();
            this.labelBaleni = new System.Windows.Forms.Label();
            this.cboBaleni = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // labelVyska
            // 
            this.labelVyska.Location = new System.Drawing.Point(4, 157);
            this.labelVyska.Name = "labelVyska";
            this.labelVyska.Size = new System.Drawing.Size(44, 16);
            this.labelVyska.Text = "Výška";
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(4, 3);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(228, 17);
            // 
            // butStorno
            // 
            this.butStorno.Location = new System.Drawing.Point(156, 224);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(72, 32);
            this.butStorno.TabIndex = 16;
            this.butStorno.Text = "&0 Storno";
            this.butStorno.Click += new System.EventHandler(this.butPrerusit_Click);
            this.butStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // txtDelka
            // 
            this.txtDelka.Location = new System.Drawing.Point(68, 96);
            this.txtDelka.Name = "txtDelka";
            this.txtDelka.Size = new System.Drawing.Size(132, 23);
            this.txtDelka.TabIndex = 3;
            this.txtDelka.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // lblJedn
            // 
            this.lblJedn.Location = new System.Drawing.Point(203, 160);
            this.lblJedn.Name = "lblJedn";
            this.lblJedn.Size = new System.Drawing.Size(24, 16);
            this.lblJedn.Text = "cm";
            // 
            // lblHmJedn
            // 
            this.lblHmJedn.Location = new System.Drawing.Point(203, 188);
            this.lblHmJedn.Name = "lblHmJedn";
            this.lblHmJedn.Size = new System.Drawing.Size(24, 16);
            this.lblHmJedn.Text = "kg";
            // 
            // labelHmotnost
            // 
            this.labelHmotnost.Location = new System.Drawing.Point(4, 188);
            this.labelHmotnost.Name = "labelHmotnost";
            this.labelHmotnost.Size = new System.Drawing.Size(64, 16);
            this.labelHmotnost.Text = "Hmotnost";
            // 
            // txtHmotnost
            // 
            this.txtHmotnost.Location = new System.Drawing.Point(68, 184);
            this.txtHmotnost.Name = "txtHmotnost";
            this.txtHmotnost.Size = new System.Drawing.Size(132, 23);
            this.txtHmotnost.TabIndex = 5;
            this.txtHmotnost.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // butUkoncit
            // 
            this.butUkoncit.Location = new System.Drawing.Point(80, 224);
            this.butUkoncit.Name = "butUkoncit";
            this.butUkoncit.Size = new System.Drawing.Size(72, 32);
            this.butUkoncit.TabIndex = 15;
            this.butUkoncit.Text = "&1 Uložit";
            this.butUkoncit.Click += new System.EventHandler(this.butUkoncit_Click);
            this.butUkoncit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // txtVyska
            // 
            this.txtVyska.Location = new System.Drawing.Point(68, 152);
            this.txtVyska.Name = "txtVyska";
            this.txtVyska.Size = new System.Drawing.Size(132, 23);
            this.txtVyska.TabIndex = 4;
            this.txtVyska.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // lblJednDelka
            // 
            this.lblJednDelka.Location = new System.Drawing.Point(203, 132);
            this.lblJednDelka.Name = "lblJednDelka";
            this.lblJednDelka.Size = new System.Drawing.Size(24, 16);
            this.lblJednDelka.Text = "cm";
            // 
            // labelDelka
            // 
            this.labelDelka.Location = new System.Drawing.Point(5, 101);
            this.labelDelka.Name = "labelDelka";
            this.labelDelka.Size = new System.Drawing.Size(44, 16);
            this.labelDelka.Text = "Délka";
            // 
            // labelSirka
            // 
            this.labelSirka.Location = new System.Drawing.Point(5, 129);
            this.labelSirka.Name = "labelSirka";
            this.labelSirka.Size = new System.Drawing.Size(44, 16);
            this.labelSirka.Text = "Šířka";
            // 
            // lblJednSirka
            // 
            this.lblJednSirka.Location = new System.Drawing.Point(203, 100);
            this.lblJednSirka.Name = "lblJednSirka";
            this.lblJednSirka.Size = new System.Drawing.Size(24, 16);
            this.lblJednSirka.Text = "cm";
            // 
            // txtSirka
            // 
            this.txtSirka.Location = new System.Drawing.Point(68, 124);
            this.txtSirka.Name = "txtSirka";
            this.txtSirka.Size = new System.Drawing.Size(132, 23);
            this.txtSirka.TabIndex = 2;
            this.txtSirka.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // labelBaleni
            // 
            this.labelBaleni.Location = new System.Drawing.Point(4, 67);
            this.labelBaleni.Name = "labelBaleni";
            this.labelBaleni.Size = new System.Drawing.Size(47, 21);
            this.labelBaleni.Text = "Balení";
            // 
            // cboBaleni
            // 
            this.cboBaleni.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular);
            this.cboBaleni.Location = new System.Drawing.Point(68, 64);
            this.cboBaleni.Name = "cboBaleni";
            this.cboBaleni.Size = new System.Drawing.Size(160, 21);
            this.cboBaleni.TabIndex = 1;
            this.cboBaleni.SelectedIndexChanged += new System.EventHandler(this.cboBaleni_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(12, 72);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(47, 16);
            this.label7.Text = "Balení";
            // 
            // FrmRozmery
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(234, 263);
            this.ControlBox = false;
            this.Controls.Add(this.labelBaleni);
            this.Controls.Add(this.cboBaleni);
            this.Controls.Add(this.txtSirka);
            this.Controls.Add(this.txtDelka);
            this.Controls.Add(this.txtVyska);
            this.Controls.Add(this.txtHmotnost);
            this.Controls.Add(this.labelSirka);
            this.Controls.Add(this.lblJednSirka);
            this.Controls.Add(this.labelDelka);
            this.Controls.Add(this.lblJednDelka);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.lblJedn);
            this.Controls.Add(this.labelHmotnost);
            this.Controls.Add(this.lblHmJedn);
            this.Controls.Add(this.labelVyska);
            this.Controls.Add(this.butUkoncit);
            this.Controls.Add(this.butStorno);
            this.Controls.Add(this.label7);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmRozmery";
            this.Text = "Balení - rozměry";
            this.Load += new System.EventHandler(this.FrmRozmery_Load);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shared key handler for the buttons and the four text boxes. It converts Enter on a
		/// button into the matching digit shortcut, moves focus on Enter in a field, and filters
		/// characters typed into the fields.
		/// </summary>
		private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			
			char cText = e.KeyChar;
			System.Windows.Forms.Button but;
			System.Windows.Forms.TextBox txt;
			System.Windows.Forms.ComboBox cb;
	
			// Backspace skips all filtering and goes straight to SetKey, which ignores it, so the
			// text boxes still delete normally.
			if( cText != (char)System.Windows.Forms.Keys.Back )			// jestlize se jedna o klavesu BackSpace, nic s tim nedelame
			{
				// Enter on Save becomes '1' and Enter on Cancel becomes '0', so SetKey runs the
				// same action as the digit shortcut.
				if((cText == (char)System.Windows.Forms.Keys.Return) && (sender.GetType() == typeof(System.Windows.Forms.Button)))
				{
					but = (System.Windows.Forms.Button)sender;
					if(but == butUkoncit)
						cText = (char)System.Windows.Forms.Keys.D1;
					else if(but == butStorno)
						cText = (char)System.Windows.Forms.Keys.D0;
				}
				else if(sender.GetType() == typeof(System.Windows.Forms.TextBox))
				{
					// Enter moves focus from length to width to height to weight, then to the Save
					// button. Setting Handled keeps the Enter out of the text box.
					if(cText == (char)System.Windows.Forms.Keys.Return)
					{
						txt = (System.Windows.Forms.TextBox)sender;
						if(txt == txtSirka)
						{
							if(!Char.IsDigit(e.KeyChar))
							{
								e.Handled = true;
								txtVyska.Focus();
								txtVyska.SelectAll();
							}
						}
						else if(txt == txtDelka)
						{
							if(!Char.IsDigit(e.KeyChar))
							{
								e.Handled = true;
								txtSirka.Focus();
								txtSirka.SelectAll();
							}
						}
						else if(txt == txtVyska)
						{
							if(!Char.IsDigit(e.KeyChar))
							{
								e.Handled = true;
								txtHmotnost.Focus();
								txtHmotnost.SelectAll();
							}
						}
						else if(txt == txtHmotnost)
						{	// Enter for th last field
							if(!Char.IsDigit(e.KeyChar))
							{
								butUkoncit.Focus();
								e.Handled = true;
							}
						}
					}
					else
					{
						// For any other key, the three dimension fields accept only digits. The
						// weight field also accepts the current culture's decimal separator; for
						// example, with a comma separator "," is accepted and "." is rejected.
						txt = (System.Windows.Forms.TextBox)sender;
						if( txt == txtSirka )
						{
							if(!Char.IsDigit(e.KeyChar))
							{
								e.Handled = true;
							}
						}
						else if(txt == txtDelka)
						{
							if(!Char.IsDigit(e.KeyChar))
							{
								e.Handled = true;
							}
						}
						else if(txt == txtVyska)
						{
							if(!Char.IsDigit(e.KeyChar))
							{
								e.Handled = true;
							}
						}
						else if(txt == txtHmotnost)
						{
							if(!Char.IsDigit(e.KeyChar) && e.KeyChar.ToString() != System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator)
							{
								e.Handled = true;
							}
						}
					}
					// Returning here keeps keys typed into a text box from reaching SetKey, so '1'
					// or '0' in a field is entered as a digit rather than saving or cancelling.
					return;
				}
				else if(sender.GetType() == typeof(System.Windows.Forms.ComboBox ))
				{
					// Enter in the packaging combo moves focus to the width field.
					if(cText == (char)System.Windows.Forms.Keys.Return)
					{
						cb = (System.Windows.Forms.ComboBox)sender;
						if( cb == cboBaleni)
						{
							e.Handled = true;
							txtSirka.Focus();
							txtSirka.SelectAll();
						}
					}
				}
			}
			SetKey(cText,e);
		}
		/// <summary>
		/// Maps '0' to Cancel and '1' to Save by calling the click handlers directly, so the dialog
		/// result is set exactly as a click would set it. Other characters leave e untouched.
		/// </summary>
		public void SetKey(char cText,System.Windows.Forms.KeyPressEventArgs e)
		{
			switch(cText)
			{
				case (char)System.Windows.Forms.Keys.D0:
					butStorno.Focus();
					butPrerusit_Click(butStorno,e);
					e.Handled = true;
					break;
				case (char)System.Windows.Forms.Keys.D1:
					butUkoncit.Focus();
					butUkoncit_Click(butUkoncit,e);
					e.Handled = true;
					break;
			}
		}

		/// <summary>
		/// Form-level key presses use the same two shortcuts.
		/// </summary>
		private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char cText = e.KeyChar;
			SetKey(cText,e);
		}

		/// <summary>
		/// Only stores the initial selection for FillComboBaleni; the IDBaleni getter does not read
		/// it.
		/// </summary>
		public int IDBaleniINT
		{
			set{m_IDBaleni = value;}
		}
		/// <summary>
		/// Converts the combo's SelectedValue; with nothing selected, Convert.ToInt32(null) gives
		/// 0.
		/// </summary>
		public int IDBaleni
		{
			get{return Convert.ToInt32(cboBaleni.SelectedValue);}
			set{cboBaleni.SelectedValue = value;}
		}
		/// <summary>
		/// Empty text reads as 0, for example "" → 0 and "12" → 12. Convert.ToInt32 throws on text
		/// that is not an integer or is outside the int range. Digit filtering only covers typed
		/// keys, not text assigned by code.
		/// </summary>
		public int nSirka
		{
			get{return Convert.ToInt32(txtSirka.Text.Length > 0 ? txtSirka.Text : "0");}
			set{txtSirka.Text = value.ToString();}
		}
		public int nDelka
		{
			get{return Convert.ToInt32(txtDelka.Text.Length > 0 ? txtDelka.Text : "0");}
			set{txtDelka.Text = value.ToString();}
		}
		public int nVyska
		{
			get{return Convert.ToInt32(txtVyska.Text.Length > 0 ? txtVyska.Text : "0");}
			set{txtVyska.Text = value.ToString();}
		}
		/// <summary>
		/// Parses with the current culture, so "1,5" means 1.5 only where the comma is the decimal
		/// separator.
		/// </summary>
		public double fHmotnost
		{
			get{return Convert.ToDouble(txtHmotnost.Text.Length > 0 ? txtHmotnost.Text : "0");}
			set{txtHmotnost.Text = value.ToString();}
		}
		
		public int nIDBht
		{
			get{ return m_nIDBht;}
			set{ m_nIDBht = value;}
		}
		public int nTyp
		{
			get{ return m_nTyp;}
			set{ m_nTyp = value;}
		}
		public string szIPAdresa
		{
			get{return m_szIPAdresa;}
			set{m_szIPAdresa = value;}
		}
		public string szHeslo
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
		/// Turns the error code returned by the service into the message shown by butUkoncit_Click.
		/// </summary>
		public DevTerminal.Library.CisChyba cisChyba
		{
			get{return m_cisChyba;}
		}
		public string szInfo
		{
			get{return lblInfo.Text;}
			set{lblInfo.Text = value;}
		}

		public string szZasilka
		{
			get {return m_szZasilka;}
			set	{m_szZasilka = value;}
		}

		public string szSluzba
		{
			get{return m_szSluzba;}
			set{m_szSluzba = value;}
		}
		public int nIDUser
		{
			get{ return m_nIDUser;}
			set{ m_nIDUser = value;}
		}

        /// <summary>
        /// When null, the Czech designer texts stay and _language remains czech.
        /// </summary>
        private System.Globalization.CultureInfo m_cultureInfo;
        public System.Globalization.CultureInfo CultureInfo
        {
            get
            {
                return m_cultureInfo;
            }
            set
            {
                this.m_cultureInfo = value;
            }
        } 
        /// <summary>
        /// Language code sent to the service. Load switches it to english whenever any CultureInfo
        /// is set, whichever culture that is.
        /// </summary>
        private int _language = (int)LanguageKeyPendCrosDok.czech;

		/// <summary>
		/// The order matters here: sizing, localization, creating the DataSet, filling the combo,
		/// and only then the presets, so that the presets win over values prefilled by the
		/// selection.
		/// </summary>
		private void FrmRozmery_Load(object sender, System.EventArgs e)
		{
			NastavVelikostFormulare();

			if(CultureInfo != null)
			{
				_language = (int)LanguageKeyPendCrosDok.english;

				this.Text = ResourcesLib.ResourceManagerCf.GetLocalizedString("PopisDialoguRozmery", this.CultureInfo);
				this.labelBaleni.Text = ResourcesLib.ResourceManagerCf.GetLocalizedString("rozmeryBaleni", this.CultureInfo);
				this.labelDelka.Text = ResourcesLib.ResourceManagerCf.GetLocalizedString("rozmeryDelka", this.CultureInfo);
				this.labelSirka.Text = ResourcesLib.ResourceManagerCf.GetLocalizedString("rozmerySirka", this.CultureInfo);
				this.labelVyska.Text = ResourcesLib.ResourceManagerCf.GetLocalizedString("rozmeryVyska", this.CultureInfo);
				this.labelHmotnost.Text = ResourcesLib.ResourceManagerCf.GetLocalizedString("rozmeryHmotnost", this.CultureInfo);
				this.butUkoncit.Text = ResourcesLib.ResourceManagerCf.GetLocalizedString("Ulozit", this.CultureInfo);
				this.butStorno.Text = ResourcesLib.ResourceManagerCf.GetLocalizedString("Storno", this.CultureInfo);
			}

			


			m_dsCisBaleni = new DataSet();
			FillComboBaleni();
			// Reassigns the combo's current value to itself.
			cboBaleni.SelectedValue = IDBaleni;
			cboBaleni.Focus();

			if(szSirkaConst != "0")
			{
				txtSirka.Text = szSirkaConst;
			}
			if(szDelkaConst != "0")
			{
				txtDelka.Text = szDelkaConst;
			}
			if(szVyskaConst != "0")
			{
				txtVyska.Text = szVyskaConst; 
			}
			if(szHmotnostConst != "0")
			{
				txtHmotnost.Text = szHmotnostConst; 
			}


		}
		private void NastavVelikostFormulare()
		{
            // Goes full screen and then shrinks the form's height by 20 pixels.
            ELLEMEX.WindowsCE.Interop.FullScreen.StartFullScreen(this);
			Size tmpSize = new Size(this.Size.Width,this.Size.Height-20);
			this.Size = tmpSize;
		}

		/// <summary>
		/// Reads the packaging XML into m_dsCisBaleni. Column 0 is the ID, column 1 the name and
		/// column 2 the dimension string. Returns true after binding the combo; any exception is
		/// shown in a message box and gives false.
		/// </summary>
		public bool FillComboBaleni()
		{
			try
			{
				int nPocZaz = 0;
				string szCesta = "";
				szCesta = System.IO.Path.GetDirectoryName(new Uri(System.Reflection.Assembly.GetExecutingAssembly().GetName().CodeBase).LocalPath);

                // Drop down box
                m_dsCisBaleni.ReadXml(System.IO.Path.Combine(szCesta, "BHTCisBaleni.xml"));
                // With no table in the DataSet, Tables[0] throws and the exception lands in the
                // catch block below.
                DataTable dataTable = m_dsCisBaleni.Tables[0];
                if (dataTable != null)
                {
                    nPocZaz = dataTable.Rows.Count;
                    dataStoreCisBaleni = new struCisBaleni[nPocZaz];
                }
                else
                {
                    MessageBox.Show("Chybi soubor BHTCisBaleni.xml");
                    return false;
                }
                nPocZaz = 0;
                while (nPocZaz < dataTable.Rows.Count)
                {

                    DataRow tmpRow = m_dsCisBaleni.Tables[0].Rows[nPocZaz];
                    {
                        object inTemp = tmpRow[0];
                        // Only string or int cells are converted. The display text is the ID and
                        // the name, for example (5, "Box") → "5 Box". ID 9999 shows only the name,
                        // indented by four spaces.
                        if (inTemp != null && (inTemp.GetType() == typeof(string) || inTemp.GetType() == typeof(int)))
                            dataStoreCisBaleni[nPocZaz].nIDBaleni = Convert.ToInt32(inTemp);

                        inTemp = tmpRow[1];
                        if (inTemp.GetType() == typeof(string) || inTemp.GetType() == typeof(int))
                        {
                            if (dataStoreCisBaleni[nPocZaz].nIDBaleni != 9999)
                                dataStoreCisBaleni[nPocZaz].szText = dataStoreCisBaleni[nPocZaz].nIDBaleni.ToString() + " " + inTemp.ToString();
                            else
                                dataStoreCisBaleni[nPocZaz].szText = "    " + inTemp.ToString();
                        }

                        inTemp = tmpRow[2];
                        if (inTemp.GetType() == typeof(string))
                        {
                            // Stored with a four-space prefix; the combo shows only szText.
                            dataStoreCisBaleni[nPocZaz].szRozmery= "    " + inTemp.ToString();
                        }
                    }

                    nPocZaz++;
                }
                        // Binding, then selecting 9999 and then m_IDBaleni, can raise
                        // SelectedIndexChanged, which prefills the fields from the selected row.
                        cboBaleni.DataSource = dataStoreCisBaleni;
                        cboBaleni.ValueMember = "nIDBaleni";
                        cboBaleni.DisplayMember = "szText";
                        cboBaleni.SelectedValue = 9999;
                        cboBaleni.Refresh();
                        cboBaleni.SelectedValue = m_IDBaleni;
			
				return true;
			}

			catch(Exception ex)
			{
				String szLogTEXT;

				szLogTEXT = "FillComboBaleni zachycena chyba:" + ex.Message;
                MessageBox.Show(szLogTEXT, " FillComboBaleni");
			}
			finally
			{
			}

			return false;
		}


		private void ClearForm()
		{
			// Value 0 deselects unless a packaging has ID 0.
			cboBaleni.SelectedValue = 0;
			txtSirka.Text = "";
			txtVyska.Text = "";
			txtDelka.Text = "";
			txtHmotnost.Text = "";

		}
		private bool TestFldIsEmpty()
		{
			return true;
		}
		private void butPrerusit_Click(object sender, System.EventArgs e)
		{
			// Setting DialogResult closes the modal dialog with Cancel.
			DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Sends the packaging ID, width, length, height, weight and language as the BHTXBalik
		/// command with the BHTBaleniIBaleni flag. Of the ref outputs, only nError is used.
		/// </summary>
		private void butUkoncit_Click(object sender, System.EventArgs e)
		{

			string szErrText  = "";
			int nCisObdobi = 0;
			int nCisDokladu = 0;
			int nPocetZaznamu = 0;
			int nPocetZaznamunZ = 0;
			int nIDZaznam = 0;
			double fMnozstvi = 0;
			int nError = 0;
			string szCtenyKod="";

			wsCrosDok.WebServicesCrosDok.BHTCrosDokPend(
				nIDUser, nIDBht, nIDTask, m_szHeslo,
				(int)WS_Commands.BHTXBalik, (int)WS_FCEPriznaky.BHTBaleniIBaleni,
				m_szZasilka, 0, "", 0, 0, 0, IDBaleni,
				nSirka, nDelka, nVyska, fHmotnost, 0, _language,
				ref szErrText, ref nCisObdobi, ref nCisDokladu,
				ref nPocetZaznamu, ref nPocetZaznamunZ,
				ref nIDZaznam, ref fMnozstvi, ref szCtenyKod, ref nError);

			// On a nonzero code the message is shown and the dialog stays open for correction.
			if(nError != 0)
			{
				MessageBox.Show(cisChyba.GetErrText(nError));
			}
			else
			{
				DialogResult = DialogResult.OK;
			}
		}

		/// <summary>
		/// Prefills the fields when the user picks a packaging. Values starting with "B" and the
		/// 9999 entry are skipped.
		/// </summary>
		private void cboBaleni_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			string szPrefix = "";
			string szIDBal;
		
			if(cboBaleni.SelectedValue != null)
			{
				szIDBal = cboBaleni.SelectedValue.ToString();
				szPrefix = szIDBal.Substring(0,1);

				if(( szPrefix != "B" ) && ( szIDBal != "9999" ))
				{
					szIDBal = cboBaleni.SelectedValue.ToString();
					if( dataStoreCisBaleni != null)
					{
						DataTable dataTable = m_dsCisBaleni.Tables[0];
						int nPocZaz = 0;
						while(nPocZaz < dataTable.Rows.Count)
						{

							DataRow tmpRow = m_dsCisBaleni.Tables[0].Rows[nPocZaz];
							{
								object inTemp = tmpRow[0];
								// Matches on the text of the ID column. An empty dimension string
								// clears all four fields.
								if(szIDBal == inTemp.ToString())
								{
									inTemp = tmpRow[2];
									String szRozmery = inTemp.ToString();

									if(szRozmery.Length > 0)
										PredvyplnRozmery(szRozmery);
									else
									{
										txtDelka.Text = "";
										txtSirka.Text = "";
										txtVyska.Text = "";
										txtHmotnost.Text = "";
									}
								}
							}
							nPocZaz++;
						}
					}
				}
			}
		}


		/// <summary>
		/// Splits "length|width|height|weight" into the four fields in that order. For example,
		/// "40|30|20|5.5" gives length 40, width 30, height 20 and weight "5.5".
		/// </summary>
		private void PredvyplnRozmery(string szRozmery)
		{
			string szDelka = "";
			string szSirka = "";
			string szVyska = "";
			string szHmotnost = "";
			int nPocZaz = 0;

			// With fewer than three pipes, IndexOf returns -1 and the following Substring throws
			// ArgumentOutOfRangeException.
			int nPozice = szRozmery.IndexOf("|",0);
			szDelka = szRozmery.Substring(0,nPozice);
			txtDelka.Text = szDelka; 
			nPocZaz = nPozice;
			nPocZaz++;

			nPozice = szRozmery.IndexOf("|",nPocZaz);
			szSirka = szRozmery.Substring(nPocZaz,nPozice-nPocZaz);
			txtSirka.Text = szSirka; 
			nPocZaz = nPozice;
			nPocZaz++;

			nPozice = szRozmery.IndexOf("|",nPocZaz);
			szVyska = szRozmery.Substring(nPocZaz,nPozice-nPocZaz);
			txtVyska.Text = szVyska; 
			nPocZaz = nPozice;
			nPocZaz++;

			// The weight is everything after the third pipe up to the end of the string. Text
			// assigned here bypasses the key filter.
			nPozice = szRozmery.Length;
			szHmotnost = szRozmery.Substring(nPocZaz,nPozice-nPocZaz);
			txtHmotnost.Text = szHmotnost; 
		}
	}
}
