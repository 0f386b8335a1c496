/*
 * A full-screen modal dialog that lists the rows of the first table of the DataSet given through
 * DsZasilky. On load it sizes itself and fills the list view. Column 0 of each row becomes the
 * item text in a zero-width column and is also stored as an int in _mLstZasilky. The remaining
 * columns become subitems. Because ControlBox is false, the button that sets DialogResult is the
 * way out.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Data;
using ELLEMEX.WindowsCE.Interop;

namespace DeviceDialogs
{
	public class FrmDetailZasilky : System.Windows.Forms.Form
	{
        private System.Data.DataSet m_dsZasilky;
        private System.Windows.Forms.ListView lstZasilky;
        private System.Windows.Forms.Button btnStorno;
        private ColumnHeader lIDRozmer;
        private ColumnHeader Balik;
        /// <summary>
        /// Holds the column 0 values as ints in row order, alongside the list items, and is cleared
        /// on each fill.
        /// </summary>
        private ArrayList _mLstZasilky = new ArrayList();

 
		public FrmDetailZasilky()
		{
			InitializeComponent();
		}

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
                if (components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose( disposing );
		}

        #region FullScreen

        /// <summary>
        /// This code is required for the Windows Form Designer.
        /// </summary>
        private void InitializeComponent()
        {
            this.lstZasilky = new System.Windows.Forms.ListView();
            this.btnStorno = new System.Windows.Forms.Button();
            this.lIDRozmer = new System.Windows.Forms.ColumnHeader();
            this.Balik = new System.Windows.Forms.ColumnHeader();
            this.SuspendLayout();
            // 
            // lstZasilky
            // 
            this.lstZasilky.Columns.Add(this.lIDRozmer);
            this.lstZasilky.Columns.Add(this.Balik);
            this.lstZasilky.Location = new System.Drawing.Point(0, 0);
            this.lstZasilky.Name = "lstZasilky";
            this.lstZasilky.Size = new System.Drawing.Size(234, 214);
            this.lstZasilky.TabIndex = 8;
            this.lstZasilky.View = System.Windows.Forms.View.Details;
            // 
            // btnStorno
            // 
            this.btnStorno.Location = new System.Drawing.Point(152, 223);
            this.btnStorno.Name = "btnStorno";
            this.btnStorno.Size = new System.Drawing.Size(81, 39);
            this.btnStorno.TabIndex = 7;
            this.btnStorno.Text = "Zavřít";
            this.btnStorno.Click += new System.EventHandler(this.btnStorno_Click);
            // 
            // lIDRozmer
            // 
            this.lIDRozmer.Text = "lIDRozmer";
            this.lIDRozmer.Width = 0;
            // 
            // Balik
            // 
            this.Balik.Text = "č. štítku";
            this.Balik.Width = 230;
            // 
            // FrmDetailZasilky
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(234, 263);
            this.ControlBox = false;
            this.Controls.Add(this.lstZasilky);
            this.Controls.Add(this.btnStorno);
            this.Name = "FrmDetailZasilky";
            this.Text = "Detail zásilky";
            this.Load += new System.EventHandler(this.FrmDetailZasilky_Load);
            this.ResumeLayout(false);
        }

        #endregion
       
        #region Manipulace daty

        /// <summary>
        /// Must be set before the dialog is shown, because Load reads it; if it is null,
        /// ReadZasilky catches the exception, shows a message and leaves the list empty.
        /// </summary>
        public DataSet DsZasilky
        {
            get { return m_dsZasilky; }
            set { m_dsZasilky = value; }
        }

        #endregion

        private void FrmDetailZasilky_Load(object sender, System.EventArgs e)
        {
            NastavVelikostFormulare();
            ReadZasilky();
        }

        #region Metody

        private void NastavVelikostFormulare()
        {
            FullScreen.StartFullScreen(this);

            Size size = new System.Drawing.Size(this.Size.Width, this.Size.Height - 20);
            this.Size = size;
        }

        /// <summary>
        /// Returns true after filling the list, including when the DataSet has no tables. It
        /// returns false after showing an error message, and Load ignores the result.
        /// </summary>
        private Boolean ReadZasilky()
        {
            try
            {
               lstZasilky.Items.Clear();
               _mLstZasilky.Clear();
               Cursor.Current = Cursors.WaitCursor;

               if (DsZasilky.Tables.Count > 0)
               {
                  DataTable tb = DsZasilky.Tables[0];

                  foreach (DataRow Row in tb.Rows)
                  {
                      int _nCount = Row.ItemArray.Length;

                      ListViewItem item = new ListViewItem();
                      for (int i = 0; i < _nCount; i++)
                      {
                          object _obj = Row[i];
                          if (i == 0)
                          {
                              // Convert.ToInt32 throws on DBNull or non-numeric text; the row
                              // being read is then not added, but earlier rows stay in the list.
                              _mLstZasilky.Add(System.Convert.ToInt32(_obj));
                              if (_obj != null) item.Text = _obj.ToString(); else item.Text = "";
                          }
                          else
                          {
                              // Row[i] returns DBNull.Value rather than null for missing values,
                              // and its ToString is empty, so such cells show as blank.
                              if (_obj != null) item.SubItems.Add(_obj.ToString()); else item.SubItems.Add("");
                          }
                      }
                      lstZasilky.Items.Add(item);
                  }

                  // The first item is selected and focused so keyboard navigation starts at the
                  // top.
                  if (lstZasilky.Items.Count > 0)
                  {
                     lstZasilky.Focus();
                     lstZasilky.Items[0].Selected = true;
                     lstZasilky.Items[0].Focused = true;
                  }
               }

               Cursor.Current = Cursors.Default;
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

        private void btnStorno_Click(object sender, System.EventArgs e)
        {
            // Setting DialogResult on a form shown modally closes it.
            DialogResult = DialogResult.OK;
        }
    }
}
