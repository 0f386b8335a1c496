/*
 * Lists the rows of the DataSet passed in through SeznamHD. On OK it stores the selected row's ID
 * and number for HromadnyDokladID and CisloFromHD and closes with OK; Storno closes with Cancel.
 * SeznamHD must be set before the form loads, because Load fills the list.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ELLEMEX.WindowsCE.Interop;

namespace SolveLio
{
    /// <summary>
    /// Seznam otevřených hromadných dokladů (režim 2); vrací ID a číslo zvoleného dokladu.
    /// </summary>
    public class FrmSeznamHD : System.Windows.Forms.Form
    {
        #region Controls
        private System.Windows.Forms.ListView lstDoklady;
        private System.Windows.Forms.ColumnHeader Cislo;
        private System.Windows.Forms.ColumnHeader Zbyva;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button butStorno;
        #endregion

        #region Internal variables
        /// <summary>
        /// This list runs parallel to lstDoklady: index i holds the document ID of list item i.
        /// </summary>
        private System.Collections.ArrayList _lstIDDoklady = new System.Collections.ArrayList();
        private DataSet _dsSeznamHD;
        /// <summary>
        /// These keep 0 and "" unless OK is pressed with a row selected.
        /// </summary>
        private int m_nHromadnyDokladID = 0;
        private string m_szCisloFromHD = "";
        #endregion

        #region Init Form
        public FrmSeznamHD()
        {
            InitializeComponent();
        }
        #endregion

        #region External variables
        public DataSet SeznamHD
        {
            get { return _dsSeznamHD; }
            set { _dsSeznamHD = value; }
        }

        public int HromadnyDokladID
        {
            get { return m_nHromadnyDokladID; }
        }

        public string CisloFromHD
        {
            get { return m_szCisloFromHD; }
        }
        #endregion

        #region Method
        /// <summary>
        /// Enters full screen, then takes 20 px off the form height.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            FullScreen.StartFullScreen(this);
            Size newsize = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = newsize;
        }

        /// <summary>
        /// Naplní seznam: sloupec 0 je ID dokladu, 1 číslo, další se zobrazí za ním.
        /// </summary>
        private void ReadDoklady()
        {
            // Both lists are cleared together so their indices stay aligned.
            lstDoklady.Items.Clear();
            _lstIDDoklady.Clear();
            // A missing DataSet or one without tables leaves the list empty.
            if (_dsSeznamHD == null || _dsSeznamHD.Tables.Count == 0)
                return;

            foreach (DataRow row in _dsSeznamHD.Tables[0].Rows)
            {
                // For example, the row {17, "A-5", 3} becomes item "A-5" with subitem "3" under
                // Zbývá, and 17 goes into _lstIDDoklady. Convert.ToInt32 throws on a DBNull ID.
                ListViewItem item = new ListViewItem(row[1].ToString());
                _lstIDDoklady.Add(Convert.ToInt32(row[0]));
                for (int i = 2; i < row.ItemArray.Length; i++)
                    item.SubItems.Add(row[i].ToString());
                lstDoklady.Items.Add(item);
            }
            // The first item is preselected, so OK works without touching the list.
            if (lstDoklady.Items.Count > 0)
            {
                lstDoklady.Focus();
                lstDoklady.Items[0].Selected = true;
                lstDoklady.Items[0].Focused = true;
            }
        }
        #endregion

        #region Controll Event Method
        private void FrmSeznamHD_Load(object sender, EventArgs e)
        {
            NastavVelikostFormulare();
            ReadDoklady();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // With no selection the dialog stays open and focus returns to the list.
            if (lstDoklady.SelectedIndices.Count == 0)
            {
                lstDoklady.Focus();
                return;
            }
            // MultiSelect is off, so there is at most one index, and it also indexes
            // _lstIDDoklady.
            int nIndex = lstDoklady.SelectedIndices[0];
            m_nHromadnyDokladID = (int)_lstIDDoklady[nIndex];
            m_szCisloFromHD = lstDoklady.Items[nIndex].Text;
            // Setting DialogResult closes the modal dialog.
            DialogResult = DialogResult.OK;
        }

        private void butStorno_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }
        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.lstDoklady = new System.Windows.Forms.ListView();
            this.Cislo = new System.Windows.Forms.ColumnHeader();
            this.Zbyva = new System.Windows.Forms.ColumnHeader();
            this.btnOK = new System.Windows.Forms.Button();
            this.butStorno = new System.Windows.Forms.Button();
            this.SuspendLayout();
            //
            // lstDoklady
            //
            this.lstDoklady.Columns.Add(this.Cislo);
            this.lstDoklady.Columns.Add(this.Zbyva);
            this.lstDoklady.FullRowSelect = true;
            this.lstDoklady.MultiSelect = false;
            this.lstDoklady.Location = new System.Drawing.Point(4, 0);
            this.lstDoklady.Name = "lstDoklady";
            this.lstDoklady.Size = new System.Drawing.Size(228, 200);
            this.lstDoklady.TabIndex = 5;
            this.lstDoklady.View = System.Windows.Forms.View.Details;
            //
            // Cislo
            //
            this.Cislo.Text = "Číslo dokladu";
            this.Cislo.Width = 150;
            //
            // Zbyva
            //
            this.Zbyva.Text = "Zbývá";
            this.Zbyva.Width = 70;
            //
            // btnOK
            //
            this.btnOK.Location = new System.Drawing.Point(4, 215);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(84, 28);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            //
            // butStorno
            //
            this.butStorno.Location = new System.Drawing.Point(148, 215);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(84, 28);
            this.butStorno.TabIndex = 7;
            this.butStorno.Text = "Storno";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            //
            // FrmSeznamHD
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(238, 296);
            this.ControlBox = false;
            this.Controls.Add(this.lstDoklady);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.butStorno);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSeznamHD";
            this.Text = "Hromadné doklady";
            this.Load += new System.EventHandler(this.FrmSeznamHD_Load);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
