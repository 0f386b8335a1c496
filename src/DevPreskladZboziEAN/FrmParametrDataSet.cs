/*
 * Lists goods parameters and collects a value for each one. ParametrDataset must be set before the
 * form is shown, because Load reads Tables[0]. Load adds one list item per row, in row order, with
 * an empty value. OK walks the rows by the same index, so row i and item i must stay paired. It
 * asks for each missing value through ZadejParametr and builds ReturnParametry from the results.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Globalization;
using CallWebServicesProject;
using Scanner.InterfaceDevice;

namespace DevPreskladZboziEAN
{
    /// <summary>
    /// Parametry zboží (DataSet volby 2 neplánovaného přeskladnění, řádek na parametr). OK se na každý
    /// nezadaný parametr zeptá formulářem FrmParametr a vrátí hodnoty v ReturnParametry ("typ=hodnota;typ=hodnota"),
    /// které volající pošle volbou 8.
    /// </summary>
    public class FrmParametrDataSet : System.Windows.Forms.Form
    {
        //Parametry
        int m_nIDUser;                  //idUser
        int m_nIDBht;                   //ID BHT
        int m_nIDTask;                  //ID tasku (úkol)
        int m_nTyp;                     //Typ úlohy
        DataSet m_dsParametry;          //řádky parametrů: nTyp, szNazev, szCarKodZb, szPaletaIn
        /// <summary>
        /// Stays null until OK succeeds for every row, so it must only be read after
        /// DialogResult.OK.
        /// </summary>
        string m_szReturnParametry;
        CultureInfo m_CultureInfo;

        protected IScanner _scanner;
        protected EANKusWebService eanKusWS;

        //komponenty (FrmParametrDataSet_Big je rozmístí po svém)
        protected System.Windows.Forms.Label lblInfo;
        protected System.Windows.Forms.ListView lstParametry;
        protected System.Windows.Forms.Button btnOk;
        protected System.Windows.Forms.Button btnStorno;

        public FrmParametrDataSet(IScanner scanner, EANKusWebService eanKusWebService, CultureInfo cultureInfo)
        {
            _scanner = scanner;
            eanKusWS = eanKusWebService;
            m_CultureInfo = cultureInfo;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        public int nIDUser
        {
            set { m_nIDUser = value; }
            get { return m_nIDUser; }
        }

        public int nIDBht
        {
            set { m_nIDBht = value; }
            get { return m_nIDBht; }
        }

        public int nIDTask
        {
            set { m_nIDTask = value; }
            get { return m_nIDTask; }
        }

        public int nTyp
        {
            set { m_nTyp = value; }
            get { return m_nTyp; }
        }

        public DataSet ParametrDataset
        {
            set { m_dsParametry = value; }
            get { return m_dsParametry; }
        }

        public string ReturnParametry
        {
            get { return m_szReturnParametry; }
        }

        public CultureInfo CultureInfo
        {
            set { m_CultureInfo = value; }
            get { return m_CultureInfo; }
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.lblInfo = new System.Windows.Forms.Label();
            this.lstParametry = new System.Windows.Forms.ListView();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnStorno = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(2, 2);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(232, 20);
            this.lblInfo.Text = "Parametry zboží";
            // 
            // lstParametry
            // 
            this.lstParametry.Columns.Add("Parametr", 100, HorizontalAlignment.Left);
            this.lstParametry.Columns.Add("Hodnota", 130, HorizontalAlignment.Left);
            this.lstParametry.FullRowSelect = true;
            this.lstParametry.Location = new System.Drawing.Point(0, 24);
            this.lstParametry.Name = "lstParametry";
            this.lstParametry.Size = new System.Drawing.Size(236, 178);
            this.lstParametry.TabIndex = 2;
            this.lstParametry.View = System.Windows.Forms.View.Details;
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(8, 208);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(98, 38);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnStorno
            // 
            this.btnStorno.Location = new System.Drawing.Point(126, 208);
            this.btnStorno.Name = "btnStorno";
            this.btnStorno.Size = new System.Drawing.Size(98, 38);
            this.btnStorno.TabIndex = 1;
            this.btnStorno.Text = "Storno";
            this.btnStorno.Click += new System.EventHandler(this.btnStorno_Click);
            // 
            // FrmParametrDataSet
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(236, 257);
            this.ControlBox = false;
            this.Controls.Add(this.btnStorno);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lstParametry);
            this.Controls.Add(this.lblInfo);
            this.Name = "FrmParametrDataSet";
            this.Text = "Parametry";
            this.Load += new System.EventHandler(this.FrmParametrDataSet_Load);
            this.ResumeLayout(false);
        }
        #endregion

        private void FrmParametrDataSet_Load(object sender, EventArgs e)
        {
            // The form is switched to full screen first, and its height is then reduced by 20
            // pixels.
            ELLEMEX.WindowsCE.Interop.FullScreen.StartFullScreen(this);
            Size size = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = size;

            lstParametry.Items.Clear();
            // The value column starts empty for every row. That empty text is exactly what
            // btnOk_Click uses to decide which parameters still need a value.
            foreach (DataRow radek in m_dsParametry.Tables[0].Rows)
            {
                ListViewItem polozka = new ListViewItem(radek["szNazev"].ToString());
                polozka.SubItems.Add("");
                lstParametry.Items.Add(polozka);
            }
            btnOk.Focus();
        }

        //na nezadané parametry se zeptá, Storno u některého nechá dialog otevřený
        private void btnOk_Click(object sender, EventArgs e)
        {
            DataRowCollection radky = m_dsParametry.Tables[0].Rows;
            string[] parametry = new string[radky.Count];
            // Rows that already have a value are not asked again. If the user presses Storno
            // partway through and then OK again, only the parameters still missing are requested.
            for (int i = 0; i < radky.Count; i++)
            {
                ListViewItem.ListViewSubItem hodnota = lstParametry.Items[i].SubItems[1];
                if (hodnota.Text.Length == 0)
                {
                    string szHodnota = ZadejParametr(radky[i]);
                    // Storno in the sub-dialog returns null. The loop then stops without setting
                    // ReturnParametry or DialogResult, and values entered earlier stay visible in
                    // the list.
                    if (szHodnota == null)
                    {
                        btnOk.Focus();
                        return;
                    }
                    hodnota.Text = szHodnota;
                }
                // Each entry is nTyp, then "=", then the value. For example, rows with nTyp 200
                // and 300 and values X and Y are joined into "200=X;300=Y".
                parametry[i] = radky[i]["nTyp"].ToString() + "=" + hodnota.Text;
            }
            m_szReturnParametry = string.Join(";", parametry);
            this.DialogResult = DialogResult.OK;
        }

        private void btnStorno_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Zeptá se na jeden parametr (expirace 200, šarže 300) a vrátí jeho hodnotu, po Stornu null.
        /// </summary>
        protected virtual string ZadejParametr(DataRow radek)
        {
            // The sub-dialog gets the IDs and culture, plus the row's nTyp, szCarKodZb and
            // szPaletaIn. The using block disposes it once its result has been read.
            FrmParametr frmParametr = new FrmParametr(_scanner, eanKusWS) { nIDUser = m_nIDUser, nIDBht = m_nIDBht, nIDTask = m_nIDTask, CultureInfo = m_CultureInfo,
                nTyp = Convert.ToInt32(radek["nTyp"]), szCarKodZb = radek["szCarKodZb"].ToString(), szPaletaIn = radek["szPaletaIn"].ToString() };
            using (frmParametr)
                return frmParametr.ShowDialog() == DialogResult.OK ? frmParametr.szParametr : null;
        }
    }
}
