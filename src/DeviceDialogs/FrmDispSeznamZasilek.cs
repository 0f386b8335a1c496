/*
 * Shows the rows of a supplied DataSet as a consignment list and closes with OK or Cancel. The
 * caller sets DsZasilky, and optionally CultureInfo, before showing the form; Load then localizes
 * the texts when a culture is given, sizes the form and fills the list from the first table with
 * ReadZasilky. First-column values are kept as integers in _mLstZasilky in list order, while the
 * view hides that column behind a zero-width header.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

using System.Collections;

namespace DeviceDialogs
{
	/// <summary>
	/// Summary description for FrmDispSeznamZasilek.
	/// </summary>
	public class FrmDispSeznamZasilek : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListView lstZasilky;
		private System.Windows.Forms.Button btnStorno;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.ColumnHeader lIDZasil;
		private System.Windows.Forms.ColumnHeader Cislo;
		private System.Windows.Forms.ColumnHeader Hmotnost;
		private System.Windows.Forms.ColumnHeader Objem;
		private System.Windows.Forms.ColumnHeader PendlZ;
		private System.Windows.Forms.ColumnHeader DatumVykladky;
		private System.Windows.Forms.ColumnHeader PocetKs;
		private System.Windows.Forms.ColumnHeader Baleni;

		private System.Globalization.CultureInfo _cultureInfo;
		public System.Globalization.CultureInfo CultureInfo
		{
			get { return _cultureInfo; }
			set { _cultureInfo = value; }
		}

		/// <summary>
		/// Column 0 value of each row as Int32, in the same order as the list items; cleared and
		/// refilled by ReadZasilky.
		/// </summary>
		private ArrayList _mLstZasilky = new ArrayList();

		private System.Data.DataSet _dsZasilky;
		public System.Data.DataSet DsZasilky
		{
			get { return _dsZasilky; }
			set { _dsZasilky = value; }
		}


		#region WindowsCode
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public FrmDispSeznamZasilek()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary>
		/// Without CultureInfo the designer captions stay; with it, columns 1 to 7 get resource
		/// strings while the zero-width column 0 keeps its text.
		/// </summary>
		private void FrmDispSeznamZasilek_Load(object sender, System.EventArgs e)
		{
			

			if (CultureInfo != null)
			{
				this.Text = ResourcesLib.ResourceManagerCf.GetLocalizedString("PopisDialoguDispSeznamZ",this.CultureInfo);
				this.btnOK.Text = ResourcesLib.ResourceManagerCf.GetLocalizedString("OK",this.CultureInfo);
				this.btnStorno.Text = ResourcesLib.ResourceManagerCf.GetLocalizedString("Storno",this.CultureInfo);


				if (lstZasilky.Columns != null)
				{
					if (lstZasilky.Columns.Count > 0)
					{
						this.lstZasilky.Columns[1].Text = ResourcesLib.ResourceManagerCf.GetLocalizedString("seznamZasCislo", this.CultureInfo);
						this.lstZasilky.Columns[2].Text = ResourcesLib.ResourceManagerCf.GetLocalizedString("seznamZasPKusu", this.CultureInfo);
						this.lstZasilky.Columns[3].Text = ResourcesLib.ResourceManagerCf.GetLocalizedString("seznamZasBaleni", this.CultureInfo);
						this.lstZasilky.Columns[4].Text = ResourcesLib.ResourceManagerCf.GetLocalizedString("seznamZasHm", this.CultureInfo);
						this.lstZasilky.Columns[5].Text = ResourcesLib.ResourceManagerCf.GetLocalizedString("seznamZasObjem", this.CultureInfo);
						this.lstZasilky.Columns[6].Text = ResourcesLib.ResourceManagerCf.GetLocalizedString("seznamZasPendlZ", this.CultureInfo);
						this.lstZasilky.Columns[7].Text = ResourcesLib.ResourceManagerCf.GetLocalizedString("seznamZasDatumV", this.CultureInfo);
					}
				}
			}

            /* Drive byl problem se zobrazovanim uplného nebo neuplného formulare
            * k osetreni tohoto problemu jsem pouzil tento zpusob                 */
            NastavVelikostFormulare();
			ReadZasilky();

		}
        /// <summary>
        /// Goes full screen through the interop call, then takes 20 pixels off the height, so 320
        /// becomes 300.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            //Primo se nastavi pres api sirka a vyska displaye, at je jedno jestli je to predimenzovany provoz
            ELLEMEX.WindowsCE.Interop.FullScreen.StartFullScreen(this);

            //odecteme velikost menu a taskbaru a zbude nam velikost pro obrazovku koresponditic k velikosti z virtualni klavesnice//
            System.Drawing.Size velikostFormu = new System.Drawing.Size(this.Size.Width, this.Size.Height - 20);
            this.Size = velikostFormu;
        }

		/// <summary>
		/// Funkce nacte data k zasilkam z datasetu
		/// </summary>
		private bool ReadZasilky()
		{
			// Rebuilds the list from the first table, one item per row and one cell per column in
			// column order; with no tables the list stays empty and true is returned. Any
			// exception, such as an unset DataSet, shows a message and returns false, and the
			// cursor is reset on both paths.
			string szDatum;

			try 
			{
				DateTime date;
				System.Data.DataTable tbTmp = null; 
				int nPocetSloupcu = 0;

                lstZasilky.Items.Clear();
				this._mLstZasilky.Clear();

				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

				if (_dsZasilky.Tables.Count != 0) 
				{
					tbTmp = _dsZasilky.Tables[0];
               		
					foreach( System.Data.DataRow rTmp in tbTmp.Rows ) 
					{
						nPocetSloupcu= rTmp.ItemArray.Length;

						System.Windows.Forms.ListViewItem lviTmp = new System.Windows.Forms.ListViewItem();

						for (int i = 0; i != nPocetSloupcu; i++) 
						{
							object oTmp = rTmp[i];

							if (i == 0) 
							{
								// The value must convert to Int32; one that cannot, such as
								// DBNull, throws here and ends the fill in the catch block with
								// the rows added so far.
								this._mLstZasilky.Add(System.Convert.ToInt32(oTmp));
								if (oTmp != null) 
									lviTmp.Text = oTmp.ToString(); 
								else 
									lviTmp.Text = "";
							} 
							else if (i == 1) 
							{
								if (oTmp != null) 
									lviTmp.SubItems.Add(oTmp.ToString());
								else 
									lviTmp.SubItems.Add("");
							}
							else if (i==7)
							{
								// Column 7 must hold a DateTime and is shown as day.month.year
								// without padding, so day 5 of month 3 gives 5.3. then the year;
								// DBNull has an empty ToString and yields an empty cell.
								if (oTmp != null)
								{
									szDatum = oTmp.ToString();
									if (!string.IsNullOrEmpty(szDatum))
									{
										date = (DateTime)oTmp;
										string szTmpDat = string.Format("{0}.{1}.{2}", date.Day,date.Month, date.Year);
										lviTmp.SubItems.Add(szTmpDat);
									}
									else 
									{
										lviTmp.SubItems.Add("");
									}
								}
								else 
									lviTmp.SubItems.Add("");
								
							}
							else 
							{
								if (oTmp != null) 
									lviTmp.SubItems.Add(oTmp.ToString());
								else 
									lviTmp.SubItems.Add("");
							}
						}
						lstZasilky.Items.Add(lviTmp);
					}

					// Gives the list focus and selects the first row only when at least one row
					// was added.
					if (lstZasilky.Items.Count > 0)
					{
						lstZasilky.Focus();
						lstZasilky.Items[0].Selected = true;
						lstZasilky.Items[0].Focused = true;
					}
				}

				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				return true;
			}
			catch (Exception ex) 
			{
				System.Windows.Forms.MessageBox.Show("Chybný parametr. "+ ex.Message, "!!! Chyba !!!");
			}

			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

			return false;
		}

		#endregion
		

		#region WindowsCode

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer container only when called through Dispose, not from
			// finalization.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		///  Required method for Forms Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.lstZasilky = new System.Windows.Forms.ListView();
			this.lIDZasil = new System.Windows.Forms.ColumnHeader();
			this.Cislo = new System.Windows.Forms.ColumnHeader();
			this.PocetKs = new System.Windows.Forms.ColumnHeader();
			this.Baleni = new System.Windows.Forms.ColumnHeader();
			this.Hmotnost = new System.Windows.Forms.ColumnHeader();
			this.Objem = new System.Windows.Forms.ColumnHeader();
			this.PendlZ = new System.Windows.Forms.ColumnHeader();
			this.DatumVykladky = new System.Windows.Forms.ColumnHeader();
			this.btnStorno = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lstZasilky
			// 
			this.lstZasilky.Columns.Add(this.lIDZasil);
			this.lstZasilky.Columns.Add(this.Cislo);
			this.lstZasilky.Columns.Add(this.PocetKs);
			this.lstZasilky.Columns.Add(this.Baleni);
			this.lstZasilky.Columns.Add(this.Hmotnost);
			this.lstZasilky.Columns.Add(this.Objem);
			this.lstZasilky.Columns.Add(this.PendlZ);
			this.lstZasilky.Columns.Add(this.DatumVykladky);
			this.lstZasilky.Location = new System.Drawing.Point(0, 0);
			this.lstZasilky.Name = "lstZasilky";
			this.lstZasilky.Size = new System.Drawing.Size(234, 214);
			this.lstZasilky.TabIndex = 5;
			this.lstZasilky.View = System.Windows.Forms.View.Details;
			// 
			// lIDZasil
			// 
			this.lIDZasil.Text = "lIDZasil";
			this.lIDZasil.Width = 0;
			// 
			// Cislo
			// 
			this.Cislo.Text = "Číslo";
			this.Cislo.Width = 80;
			// 
			// PocetKs
			// 
			this.PocetKs.Text = "P.ks.";
			this.PocetKs.Width = 60;
			// 
			// Baleni
			// 
			this.Baleni.Text = "Balení";
			this.Baleni.Width = 60;
			// 
			// Hmotnost
			// 
			this.Hmotnost.Text = "Hm.";
			this.Hmotnost.Width = 40;
			// 
			// Objem
			// 
			this.Objem.Text = "Objem";
			this.Objem.Width = 40;
			// 
			// PendlZ
			// 
			this.PendlZ.Text = "Pendl Z";
			this.PendlZ.Width = 40;
			// 
			// DatumVykladky
			// 
			this.DatumVykladky.Text = "Dt. vykl.";
			this.DatumVykladky.Width = 100;
			// 
			// btnStorno
			// 
			this.btnStorno.Location = new System.Drawing.Point(152, 223);
			this.btnStorno.Name = "btnStorno";
			this.btnStorno.Size = new System.Drawing.Size(81, 39);
			this.btnStorno.TabIndex = 4;
			this.btnStorno.Text = "Storno";
			this.btnStorno.Click += new System.EventHandler(this.btnStorno_Click);
			// 
			// btnOK
			// 
			this.btnOK.Location = new System.Drawing.Point(3, 223);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(81, 39);
			this.btnOK.TabIndex = 3;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// FrmDispSeznamZasilek
			//
			this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(234, 263);
			this.ControlBox = false;
			this.Controls.Add(this.lstZasilky);
			this.Controls.Add(this.btnStorno);
			this.Controls.Add(this.btnOK);
			this.Name = "FrmDispSeznamZasilek";
			this.Text = "Seznam zásilek";
			this.Load += new System.EventHandler(this.FrmDispSeznamZasilek_Load);
			this.Closed += new System.EventHandler(this.FrmDispSeznamZasilek_Closed);
			this.ResumeLayout(false);
		}
		#endregion
		#endregion

		#region Events

		/// <summary>
		/// Setting DialogResult closes a modally shown form and returns this value to the caller.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.OK;
			
		}

		private void btnStorno_Click(object sender, System.EventArgs e)
		{
			DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}
		#endregion

		private void FrmDispSeznamZasilek_Closed(object sender, System.EventArgs e)
		{
			
		}
	}
}
