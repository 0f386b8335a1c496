/*
 * Asks for the password needed to end the program. OK closes the dialog only when the entered text
 * matches FormCidMenu.AppSettings["Heslo"]. Any other entry shows a message, clears the box and
 * leaves the dialog open. Storno closes it with Cancel through the button's DialogResult. Captions
 * are localized on Load only when CultureInfo has been set.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using ResourcesLib;

namespace CidMenu
{
    /// <summary>
    /// Heslo pro ukončení programu; OK jen se správným heslem z konfigurace.
    /// </summary>
    public class FormPassword : Form
    {
        private Label labelHeslo;
        private TextBox txtHeslo;
        private Button btnOK;
        private Button btnStorno;

        public FormPassword()
        {
            InitializeComponent();
        }

        public CultureInfo CultureInfo { get; set; }

        private void InitializeComponent()
        {
            this.labelHeslo = new Label();
            this.txtHeslo = new TextBox();
            this.btnOK = new Button();
            this.btnStorno = new Button();
            this.SuspendLayout();
            // 
            // labelHeslo
            // 
            this.labelHeslo.Location = new System.Drawing.Point(10, 15);
            this.labelHeslo.Size = new System.Drawing.Size(220, 20);
            this.labelHeslo.Text = "Heslo:";
            // 
            // txtHeslo
            // 
            this.txtHeslo.Location = new System.Drawing.Point(10, 40);
            this.txtHeslo.Size = new System.Drawing.Size(220, 24);
            this.txtHeslo.PasswordChar = '*';
            this.txtHeslo.Name = "txtHeslo";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(10, 80);
            this.btnOK.Size = new System.Drawing.Size(105, 40);
            this.btnOK.Text = "OK";
            this.btnOK.Name = "btnOK";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnStorno
            // 
            this.btnStorno.Location = new System.Drawing.Point(125, 80);
            this.btnStorno.Size = new System.Drawing.Size(105, 40);
            this.btnStorno.Text = "Storno";
            this.btnStorno.Name = "btnStorno";
            this.btnStorno.DialogResult = DialogResult.Cancel;
            // 
            // FormPassword
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnStorno;
            this.ClientSize = new System.Drawing.Size(240, 135);
            this.Controls.Add(this.labelHeslo);
            this.Controls.Add(this.txtHeslo);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnStorno);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ControlBox = false;
            this.Name = "FormPassword";
            this.Text = "Heslo";
            this.Load += new EventHandler(this.FormPassword_Load);
            this.ResumeLayout(false);
        }

        private void FormPassword_Load(object sender, EventArgs e)
        {
            if (CultureInfo != null)
            {
                this.Text = ResourceManagerCf.GetLocalizedString("PopisDialoguHeslo", CultureInfo);
                labelHeslo.Text = ResourceManagerCf.GetLocalizedString("labelHeslo", CultureInfo);
                btnOK.Text = ResourceManagerCf.GetLocalizedString("OK", CultureInfo);
                btnStorno.Text = ResourceManagerCf.GetLocalizedString("Storno", CultureInfo);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // An empty entry is rejected before the comparison, so leaving the box blank can never
            // pass, even if the configured value is empty.
            if (txtHeslo.Text.Length > 0 && txtHeslo.Text == FormCidMenu.AppSettings["Heslo"])
            {
                this.DialogResult = DialogResult.OK;
                return;
            }

            MessageBox.Show(CultureInfo != null ? ResourceManagerCf.GetLocalizedString("chybneHeslo", CultureInfo) : "Chybné heslo");
            txtHeslo.Text = string.Empty;
            txtHeslo.Focus();
        }
    }
}
