/*
 * A full-screen modal dialog that FrmCrosDokPresuny opens to show the DataSet returned by the mode
 * 2 service call. On load it sizes itself and fills the list from the first table. Column 0 of
 * each row is stored as an int in m_lstZasilka only, column 1 becomes the item text, and the
 * remaining columns become subitems under the other two headers. szInfo reads and writes the label
 * text directly. The Zpět button closes the dialog with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Data;
using ELLEMEX.WindowsCE.Interop;

namespace DeviceDialogs
{
    public class FrmPresunyPrirazeneKusy : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button btnKonec;
        private System.Windows.Forms.ListView lstZasilka;
        private ColumnHeader Zasilka;
        private System.Windows.Forms.Label InfoLabel;
        private System.Data.DataSet m_dsZasilka;
        private ColumnHeader KsNaPozici;
        private ColumnHeader KsCelkem;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Holds the column 0 values as ints in row order; they are never displayed and are cleared
        /// on each fill.
        /// </summary>
        private ArrayList m_lstZasilka = new ArrayList();

 
        public FrmPresunyPrirazeneKusy()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// This code is required for the Windows Form Designer.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnKonec = new System.Windows.Forms.Button();
            this.lstZasilka = new System.Windows.Forms.ListView();
            this.Zasilka = new System.Windows.Forms.ColumnHeader();
            this.KsNaPozici = new System.Windows.Forms.ColumnHeader();
            this.KsCelkem = new System.Windows.Forms.ColumnHeader();
            this.InfoLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnKonec
            // 
            this.btnKonec.Location = new System.Drawing.Point(131, 212);
            this.btnKonec.Name = "btnKonec";
            this.btnKonec.Size = new System.Drawing.Size(100, 40);
            this.btnKonec.TabIndex = 3;
            this.btnKonec.Text = "Zpět";
            this.btnKonec.Click += new System.EventHandler(this.btnKonec_Click);
            // 
            // lstZasilka
            // 
            this.lstZasilka.Columns.Add(this.Zasilka);
            this.lstZasilka.Columns.Add(this.KsNaPozici);
            this.lstZasilka.Columns.Add(this.KsCelkem);
            this.lstZasilka.Dock = System.Windows.Forms.DockStyle.Top;
            this.lstZasilka.FullRowSelect = true;
            this.lstZasilka.Location = new System.Drawing.Point(0, 40);
            this.lstZasilka.Name = "lstZasilka";
            this.lstZasilka.Size = new System.Drawing.Size(234, 166);
            this.lstZasilka.TabIndex = 4;
            this.lstZasilka.View = System.Windows.Forms.View.Details;
            // 
            // Zasilka
            // 
            this.Zasilka.Text = "Zásilka";
            this.Zasilka.Width = 86;
            // 
            // KsNaPozici
            // 
            this.KsNaPozici.Text = "Ks. na pozici";
            this.KsNaPozici.Width = 85;
            // 
            // KsCelkem
            // 
            this.KsCelkem.Text = "Ks. celk.";
            this.KsCelkem.Width = 60;
            // 
            // InfoLabel
            // 
            this.InfoLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this.InfoLabel.Location = new System.Drawing.Point(0, 0);
            this.InfoLabel.Name = "InfoLabel";
            this.InfoLabel.Size = new System.Drawing.Size(234, 40);
            // 
            // FrmPresunyPrirazeneKusy
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(234, 255);
            this.ControlBox = false;
            this.Controls.Add(this.btnKonec);
            this.Controls.Add(this.lstZasilka);
            this.Controls.Add(this.InfoLabel);
            this.Name = "FrmPresunyPrirazeneKusy";
            this.Text = "Přiřazené kusy";
            this.Load += new System.EventHandler(this.FrmPresunyPrirazeneKusy_Load);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Must be set before ShowDialog, because Load passes it to ReadZasilka.
        /// </summary>
        public DataSet dsZasilka
        {
            get { return m_dsZasilka; }
            set { m_dsZasilka = value; }
        }

        /// <summary>
        /// Reads and writes the label directly, so it works any time after construction, since the
        /// constructor creates the controls.
        /// </summary>
        public string szInfo
        {
            get { return InfoLabel.Text; }
            set { InfoLabel.Text = value; }
        }

        private void btnKonec_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void FrmPresunyPrirazeneKusy_Load(object sender, System.EventArgs e)
        {
            NastavVelikostFormulare();
            ReadZasilka(dsZasilka);
        }

        #region Metody

        private void NastavVelikostFormulare()
        {
            FullScreen.StartFullScreen(this);

            Size size = new System.Drawing.Size(this.Size.Width, this.Size.Height - 20);
            this.Size = size;
        }

        /// <summary>
        /// The parameter hides the property of the same name; Load passes the property in. A null
        /// DataSet throws inside the try, so the method shows a message and returns false.
        /// </summary>
        private Boolean ReadZasilka(DataSet dsZasilka)
        {
            try
            {
               lstZasilka.Items.Clear();
               m_lstZasilka.Clear();
               Cursor.Current = Cursors.WaitCursor;

               if (dsZasilka.Tables.Count > 0)
               {
                  DataTable tb = dsZasilka.Tables[0];

                  foreach (DataRow Row in tb.Rows)
                  {
                      int _nCount = Row.ItemArray.Length;

                      ListViewItem item = new ListViewItem();
                      // Example: the row (17, "A1", 3, 10) adds 17 to m_lstZasilka and shows "A1"
                      // with subitems "3" and "10". A row with only one column gives an item with
                      // empty text.
                      for (int i = 0; i < _nCount; i++)
                      {
                          object _obj = Row[i];
                          if (i == 0)
                          {
                              // Convert.ToInt32 throws on DBNull or non-numeric text, which ends
                              // the fill and leaves earlier rows in the list.
                              m_lstZasilka.Add(System.Convert.ToInt32(_obj));
                          }
                          else
                          {
                             if (i == 1)
                             {
                                 if (_obj != null) item.Text = _obj.ToString(); else item.Text = "";
                             }
                             else
                             {
                                 // Missing values come back as DBNull.Value, whose ToString is
                                 // empty, so they show as blank cells.
                                 if (_obj != null) item.SubItems.Add(_obj.ToString()); else item.SubItems.Add("");
                             }
                          }
                      }
                      lstZasilka.Items.Add(item);
                  }

                  if (lstZasilka.Items.Count > 0)
                  {
                     lstZasilka.Focus();
                     lstZasilka.Items[0].Selected = true;
                     lstZasilka.Items[0].Focused = true;
                  }
               }

               Cursor.Current = Cursors.Default;
               // Returns true even when the DataSet has no tables; Load ignores the result.
               return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Chybný parametr. " + ex.Message, "!!! Chyba !!!");
                Cursor.Current = Cursors.Default;
                return false;
            }
        }

        #endregion
    }
}
