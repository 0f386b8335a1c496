/*
 * Shows the first table of a DataSet as a detail list, with columns and rows built from the data
 * at Load. Set dsDataSet before the form is shown. OK only closes the dialog with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Globalization;

namespace DevPreskladZboziEAN
{
    /// <summary>
    /// Seznam zboží na paletě (DataSet volby 5 neplánovaného přeskladnění); OK zavře.
    /// </summary>
    public class FrmSeznam : System.Windows.Forms.Form
    {
        DataSet m_dsDataSet;
        CultureInfo m_CultureInfo;

        //komponenty (FrmSeznam_Big je rozmístí po svém)
        protected System.Windows.Forms.ListView lstSeznam;
        protected System.Windows.Forms.Button btnOk;

        public FrmSeznam()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        public DataSet dsDataSet
        {
            set { m_dsDataSet = value; }
            get { return m_dsDataSet; }
        }

        public CultureInfo CultureInfo
        {
            set { m_CultureInfo = value; }
            get { return m_CultureInfo; }
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.lstSeznam = new System.Windows.Forms.ListView();
            this.btnOk = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lstSeznam
            // 
            this.lstSeznam.FullRowSelect = true;
            this.lstSeznam.Location = new System.Drawing.Point(0, 0);
            this.lstSeznam.Name = "lstSeznam";
            this.lstSeznam.Size = new System.Drawing.Size(236, 210);
            this.lstSeznam.TabIndex = 1;
            this.lstSeznam.View = System.Windows.Forms.View.Details;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(72, 216);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(82, 38);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // FrmSeznam
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(236, 257);
            this.ControlBox = false;
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lstSeznam);
            this.Name = "FrmSeznam";
            this.Text = "Seznam";
            this.Load += new System.EventHandler(this.FrmSeznam_Load);
            this.ResumeLayout(false);
        }
        #endregion

        private void FrmSeznam_Load(object sender, EventArgs e)
        {
            NastavVelikostFormulare();
            NaplnSeznam();
            btnOk.Focus();
        }

        //nastav velikost obrazovky
        private void NastavVelikostFormulare()
        {
            ELLEMEX.WindowsCE.Interop.FullScreen.StartFullScreen(this);
            Size size = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = size;
        }

        //sloupce a řádky první tabulky DataSetu
        private void NaplnSeznam()
        {
            lstSeznam.Columns.Clear();
            lstSeznam.Items.Clear();
            // A null DataSet or one without tables leaves the list empty, with no columns.
            if ((m_dsDataSet == null) || (m_dsDataSet.Tables.Count == 0))
                return;

            DataTable tabulka = m_dsDataSet.Tables[0];
            foreach (DataColumn sloupec in tabulka.Columns)
                lstSeznam.Columns.Add(sloupec.ColumnName, lstSeznam.Width / tabulka.Columns.Count, HorizontalAlignment.Left);
            foreach (DataRow radek in tabulka.Rows)
            {
                // Column 0 becomes the item text and the remaining columns become subitems, so
                // each row lines up with the headers added above.
                ListViewItem polozka = new ListViewItem(radek[0].ToString());
                for (int i = 1; i < tabulka.Columns.Count; i++)
                    polozka.SubItems.Add(radek[i].ToString());
                lstSeznam.Items.Add(polozka);
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }
    }
}
