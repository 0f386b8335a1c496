/*
 * A dialog where the operator enters or scans a pallet code and picks a packaging type from a
 * combo box, then submits both through the EAN web service's BHT_Komplet_EAN call. Four paths
 * submit: a scanner read while the pallet box has focus, Enter in the pallet box, Enter in the
 * combo box, and the OK button. Each path makes the same call with the same fixed arguments. On
 * success the code goes into Paleta and DialogResult becomes OK. On a service error it beeps,
 * shows the error text, reselects the box and rebinds the combo to the returned DataSet. The
 * caller sets IdUser, IdBht, IdTask, HrDoklad and DsBaleni before showing the form and reads
 * Paleta afterwards.
 */
namespace SolveLio
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Data;
    using CallWebServicesProject;
    using ELLEMEX.WindowsCE.Interop;
    using SolveLio.Library;

    
    public class FrmJinaPaleta : System.Windows.Forms.Form
	{

        


        /// <summary>
        /// Holds the code being submitted, taken from the scanner event or from the pallet box;
        /// each submit path overwrites it before calling the service.
        /// </summary>
        private string _codeScanner;
        private CallWebServicesProject.EANKusWebService _eanKusWs;
        /// <summary>
        /// Supplied by the caller and shared with it; this form adds its Done handler in the
        /// constructor and removes it on Closed, so the caller's scanner stops calling into a
        /// closed form.
        /// </summary>
        private Scanner.InterfaceDevice.IScanner _scanner;

        public string CarKod { get; set; }
        public string Heslo { get; set; }
        public string User { get; set; }
        /// <summary>
        /// IdUser, IdBht and IdTask are passed as the first three arguments of every service call.
        /// </summary>
        public int IdUser { get; set; }
        public int IdBht { get; set; }
        public int IdTask { get; set; }
        public int Typ { get; set; }
        public string Sluzba { get; set; }
        public string IpAdresa { get; set; }
        /// <summary>
        /// Packaging list supplied by the caller and bound on Load; each service call replaces it
        /// with the DataSet the call returns, even when the call reports an error.
        /// </summary>
        public DataSet DsBaleni { get; set; }
        public string HrDoklad { get; set; }      
        /// <summary>
        /// Output of the dialog, written only by CloseJinaPaleta after a successful call.
        /// </summary>
        public string Paleta { get; set; }      
        public bool CallFromDialog { get; set; }
         
        /// <summary>
        /// Created in Load; the error paths use it to turn the service's error number into the text
        /// shown to the operator.
        /// </summary>
        private DevTerminal.Library.CisChyba _cisChyba;
      

	#region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The Done handler is registered after InitializeComponent because the handler reads
        /// txtPaleta and cbCisBaleni.
        /// </summary>
        public FrmJinaPaleta(Scanner.InterfaceDevice.IScanner scanner, CallWebServicesProject.EANKusWebService eanKusWebService)
        {
            _scanner = scanner;
            _eanKusWs = eanKusWebService;
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            RegisterEventScanner();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbCisBaleni;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Button btnPrerusit;
        private System.Windows.Forms.TextBox txtPaleta;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnOK;
        

        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.cbCisBaleni = new System.Windows.Forms.ComboBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.btnPrerusit = new System.Windows.Forms.Button();
            this.txtPaleta = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(4, 105);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(58, 20);
            this.label2.Text = "Typ";
            // 
            // cbCisBaleni
            // 
            this.cbCisBaleni.Location = new System.Drawing.Point(64, 102);
            this.cbCisBaleni.Name = "cbCisBaleni";
            this.cbCisBaleni.Size = new System.Drawing.Size(89, 23);
            this.cbCisBaleni.TabIndex = 32;
            this.cbCisBaleni.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cbCisBaleni_KeyPress);
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(4, 8);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(228, 48);
            // 
            // btnPrerusit
            // 
            this.btnPrerusit.Location = new System.Drawing.Point(133, 212);
            this.btnPrerusit.Name = "btnPrerusit";
            this.btnPrerusit.Size = new System.Drawing.Size(100, 36);
            this.btnPrerusit.TabIndex = 30;
            this.btnPrerusit.Text = "Přerušit";
            this.btnPrerusit.Click += new System.EventHandler(this.btnPrerusit_Click);
            // 
            // txtPaleta
            // 
            this.txtPaleta.Location = new System.Drawing.Point(64, 64);
            this.txtPaleta.Name = "txtPaleta";
            this.txtPaleta.Size = new System.Drawing.Size(152, 23);
            this.txtPaleta.TabIndex = 31;
            this.txtPaleta.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPaleta_KeyPress);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(4, 64);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 20);
            this.label1.Text = "Paleta";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(3, 212);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(91, 36);
            this.btnOK.TabIndex = 35;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // FrmJinaPaleta
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(236, 257);
            this.ControlBox = false;
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbCisBaleni);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.btnPrerusit);
            this.Controls.Add(this.txtPaleta);
            this.Controls.Add(this.label1);
            this.Name = "FrmJinaPaleta";
            this.Text = "Jiná paleta";
            this.Load += new System.EventHandler(this.FrmJinaPaleta_Load);
            this.Closed += new System.EventHandler(this.FrmJinaPaleta_Closed);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Focus is put on txtPaleta because the scanner handler ignores reads unless that box is
        /// focused.
        /// </summary>
        private void FrmJinaPaleta_Load(object sender, System.EventArgs e)
        {
            NastavVelikostFormulare();

            _scanner.EnableBar();

            _cisChyba = new DevTerminal.Library.CisChyba();
            txtPaleta.Focus();
            lblInfo.Text = "Hromadný doklad: " + HrDoklad;

            // Without a table in DsBaleni the combo stays unbound, and its SelectedValue is null.
            if (DsBaleni != null && DsBaleni.Tables != null && DsBaleni.Tables.Count > 0)
            {
                cbCisBaleni.DataSource = DsBaleni.Tables[0].DefaultView;
                cbCisBaleni.DisplayMember = "szNazev";
                // szNazev is the text shown; lIDCisBaleni is the value that every submit path
                // converts to the packaging ID.
                cbCisBaleni.ValueMember = "lIDCisBaleni";
            }
        }

        private void RegisterEventScanner()
        {
            _scanner.Done += new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void UnRegisterEventScanner()
        {
            // A new delegate instance still removes the one added earlier, because delegates
            // compare equal by target and method.
            _scanner.Done -= new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Fits the form to the screen, then takes 20 pixels off whatever height full-screen mode
        /// produced.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            FullScreen.StartFullScreen(this);
            Size size = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = size;
        }

        private void _scanner_Done(object sender, Scanner.InterfaceDevice.ActionReadScannerCodeEventArgs e)
        {
            // The bar stays disabled while the read is processed; the finally block turns it back
            // on for the success, error and exception paths.
            _scanner.DisableBar();
            try
            {
                _codeScanner = e.ScannerCode;

                // When the combo or a button has focus, the scanned code is dropped, and only the
                // bar is re-enabled.
                if (txtPaleta.Focused)
                {

                    int error_number = 999;
                    // Of the ref outputs, only error_number is read after the call; the others are
                    // filled by the service and discarded.
                    string szNazevZbozi = "", szEAN = "", szReferencniCislo = "";
                    int lnMnozstvi = 0;
                    string szJednotka = "", szDodavatel = "";
                    double lnCena = 0, lnHmotnost = 0;
                    int lnStav = 0, lnVyskladneno = 0, lnDiferenceMnoz = 0, lnDatumExpirace = 0;
                    string szSkupina = "";
                    // Convert.ToInt32 turns a null SelectedValue into 0, so an unbound combo sends
                    // packaging ID 0.
                    int lIDCisBaleni = Convert.ToInt32(cbCisBaleni.SelectedValue);
                    string szHrDoklad = "";

                    // The scanned code is the fifth argument and the packaging ID the fifteenth;
                    // the other inputs are fixed values.
                    DsBaleni = _eanKusWs.WebServicesEAN.BHT_Komplet_EAN(IdUser, IdBht, IdTask, string.Empty, _codeScanner, string.Empty, 0, 0, string.Empty, 3, 1, 0, 0, string.Empty, lIDCisBaleni, 0, ref szHrDoklad, ref szNazevZbozi, ref szEAN, ref szReferencniCislo, ref lnMnozstvi, ref szJednotka, ref szDodavatel, ref lnCena, ref lnHmotnost, ref lnStav, ref lnVyskladneno, ref lnDiferenceMnoz, ref lnDatumExpirace, ref szSkupina, ref error_number);

                    if (error_number != (int)Errors.RET_OK)
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(_cisChyba.GetErrText(error_number));
                        txtPaleta.Focus();
                        txtPaleta.SelectAll();

                        // Rebinding from the returned DataSet refreshes the combo list for the
                        // next attempt, and its selection may change.
                        if (DsBaleni != null && DsBaleni.Tables != null && DsBaleni.Tables.Count > 0)
                        {
                            cbCisBaleni.DataSource = DsBaleni.Tables[0].DefaultView;
                            cbCisBaleni.DisplayMember = "szNazev";
                            cbCisBaleni.ValueMember = "lIDCisBaleni";
                        }
                        return;
                    }
                    else
                    {
                        // The scanned code is written into the box because CloseJinaPaleta takes
                        // Paleta from txtPaleta.Text.
                        txtPaleta.Text = _codeScanner;
                        txtPaleta.Focus();


                        CloseJinaPaleta();
                    }
                }


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);

                var btns = MessageBoxButtons.OK;
                var dlgresult = MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", btns,
                   MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
             finally
            {
                _scanner.EnableBar();
            }
        }

        /// <summary>
        /// Paleta must be set before DialogResult, because setting DialogResult on a modal form
        /// closes it and the caller then reads Paleta.
        /// </summary>
        private void CloseJinaPaleta()
        {
            this.Paleta = txtPaleta.Text;
            this.DialogResult = DialogResult.OK;
        }

        private void txtPaleta_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Only Enter with non-empty text submits; Enter on an empty box does nothing.
            if (e.KeyChar == '\r' && !String.IsNullOrEmpty(((TextBox)sender).Text))
            {
                _codeScanner = ((TextBox)sender).Text;

                int error_number = 999;
                string szNazevZbozi = "", szEAN = "", szReferencniCislo = "";
                int lnMnozstvi = 0;
                string szJednotka = "", szDodavatel = "";
                double lnCena = 0, lnHmotnost = 0;
                int lnStav = 0, lnVyskladneno = 0, lnDiferenceMnoz = 0, lnDatumExpirace = 0;
                string szSkupina = "";
                int lIDCisBaleni = Convert.ToInt32(cbCisBaleni.SelectedValue);
                string szHrDoklad = "";

                // Only the service call is guarded here, and the scanner bar is not touched on
                // this path.
                try
                {
                    DsBaleni = _eanKusWs.WebServicesEAN.BHT_Komplet_EAN(IdUser, IdBht, IdTask, string.Empty, _codeScanner, string.Empty, 0, 0, string.Empty, 3, 1, 0, 0, string.Empty, lIDCisBaleni, 0, ref szHrDoklad, ref szNazevZbozi, ref szEAN, ref szReferencniCislo, ref lnMnozstvi, ref szJednotka, ref szDodavatel, ref lnCena, ref lnHmotnost, ref lnStav, ref lnVyskladneno, ref lnDiferenceMnoz, ref lnDatumExpirace, ref szSkupina, ref error_number);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK,
                       MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                    return;
                }

                // Same error handling as the scanner path: beep, message, reselect the text so the
                // next entry replaces it, rebind the combo.
                if (error_number != (int)Errors.RET_OK)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(_cisChyba.GetErrText(error_number));
                    txtPaleta.Focus();
                    txtPaleta.SelectAll();

                    if (DsBaleni != null && DsBaleni.Tables != null && DsBaleni.Tables.Count > 0)
                    {
                        cbCisBaleni.DataSource = DsBaleni.Tables[0].DefaultView;
                        cbCisBaleni.DisplayMember = "szNazev";
                        cbCisBaleni.ValueMember = "lIDCisBaleni";
                    }
                    return;
                }
                else
                {
                    // Writing the box back with its own text leaves Paleta equal to what was
                    // typed.
                    txtPaleta.Text = _codeScanner;
                    txtPaleta.Focus();

                    CloseJinaPaleta();
                }
            }
        }

        /// <summary>
        /// Detaching here is what keeps later scans from reaching this form once it has closed.
        /// </summary>
        private void FrmJinaPaleta_Closed(object sender, System.EventArgs e)
        {
            UnRegisterEventScanner();
        }

        private void btnPrerusit_Click(object sender, System.EventArgs e)
        {
            // Cancel closes a modal form without touching Paleta, so the caller sees its previous
            // value.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Enter in the combo submits the current pallet text with the newly chosen packaging, so a
        /// type can be changed after an error without retyping the code.
        /// </summary>
        private void cbCisBaleni_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == '\r')
            {
                if (!String.IsNullOrEmpty(txtPaleta.Text)) 
                {
                    _codeScanner = txtPaleta.Text;

                    int error_number = 999;
                    string szNazevZbozi = "", szEAN = "", szReferencniCislo = "";
                    int lnMnozstvi = 0;
                    string szJednotka = "", szDodavatel = "";
                    double lnCena = 0, lnHmotnost = 0;
                    int lnStav = 0, lnVyskladneno = 0, lnDiferenceMnoz = 0, lnDatumExpirace = 0;
                    string szSkupina = "";
                    int lIDCisBaleni = Convert.ToInt32(cbCisBaleni.SelectedValue);
                    string szHrDoklad = "";

                    try
                    {
                        DsBaleni = _eanKusWs.WebServicesEAN.BHT_Komplet_EAN(IdUser, IdBht, IdTask, string.Empty, _codeScanner, string.Empty, 0, 0, string.Empty, 3, 1, 0, 0, string.Empty, lIDCisBaleni, 0, ref szHrDoklad, ref szNazevZbozi, ref szEAN, ref szReferencniCislo, ref lnMnozstvi, ref szJednotka, ref szDodavatel, ref lnCena, ref lnHmotnost, ref lnStav, ref lnVyskladneno, ref lnDiferenceMnoz, ref lnDatumExpirace, ref szSkupina, ref error_number);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK,
                           MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                        return;
                    }

                    if (error_number != (int)Errors.RET_OK)
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(_cisChyba.GetErrText(error_number));
                        txtPaleta.Focus();
                        txtPaleta.SelectAll();

                        if (DsBaleni != null && DsBaleni.Tables != null && DsBaleni.Tables.Count > 0)
                        {
                            cbCisBaleni.DataSource = DsBaleni.Tables[0].DefaultView;
                            cbCisBaleni.DisplayMember = "szNazev";
                            cbCisBaleni.ValueMember = "lIDCisBaleni";
                        }
                        return;
                    }
                    else
                    {
                        txtPaleta.Text = _codeScanner;
                        txtPaleta.Focus();

                        CloseJinaPaleta();
                    }
                }
                else 
                {
                    // With no pallet text, focus goes back to the pallet box so the next scan is
                    // accepted.
                    txtPaleta.Focus();
                }
            }
        }

        /// <summary>
        /// Same submit as pressing Enter in the pallet box; empty text only moves focus back to the
        /// box.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            if (!String.IsNullOrEmpty(txtPaleta.Text))
            {
                _codeScanner = txtPaleta.Text;

                int error_number = 999;
                string szNazevZbozi = "", szEAN = "", szReferencniCislo = "";
                int lnMnozstvi = 0;
                string szJednotka = "", szDodavatel = "";
                double lnCena = 0, lnHmotnost = 0;
                int lnStav = 0, lnVyskladneno = 0, lnDiferenceMnoz = 0, lnDatumExpirace = 0;
                string szSkupina = "";
                int lIDCisBaleni = Convert.ToInt32(cbCisBaleni.SelectedValue);
                string szHrDoklad = "";

                try
                {
                    DsBaleni = _eanKusWs.WebServicesEAN.BHT_Komplet_EAN(IdUser, IdBht, IdTask, string.Empty, _codeScanner, string.Empty, 0, 0, string.Empty, 3, 1, 0, 0, string.Empty, lIDCisBaleni, 0, ref szHrDoklad, ref szNazevZbozi, ref szEAN, ref szReferencniCislo, ref lnMnozstvi, ref szJednotka, ref szDodavatel, ref lnCena, ref lnHmotnost, ref lnStav, ref lnVyskladneno, ref lnDiferenceMnoz, ref lnDatumExpirace, ref szSkupina, ref error_number);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK,
                       MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                    return;
                }

                if (error_number != (int)Errors.RET_OK)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(_cisChyba.GetErrText(error_number));
                    txtPaleta.Focus();
                    txtPaleta.SelectAll();

                    if (DsBaleni != null && DsBaleni.Tables != null && DsBaleni.Tables.Count > 0)
                    {
                        cbCisBaleni.DataSource = DsBaleni.Tables[0].DefaultView;
                        cbCisBaleni.DisplayMember = "szNazev";
                        cbCisBaleni.ValueMember = "lIDCisBaleni";
                    }
                    return;
                }
                else
                {
                    txtPaleta.Text = _codeScanner;
                    txtPaleta.Focus();

                    CloseJinaPaleta();
                }
            }
            else
            {
                txtPaleta.Focus();
            }
        }
	}
}
