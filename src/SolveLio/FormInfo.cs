/*
 * Shows a modal list built from the first table of a DataSet handed in through dsCteckaVydej, and
 * lets the user pick a row, choose the "Není loto" button or cancel. The int given to the
 * constructor fixes the column layout and which buttons show, and FormInfo_Load then sizes the
 * form and fills the list through ReadZbozi. ReadZbozi keeps each row's first column in a private
 * list parallel to the ListView items, so btnSelLoto_Click can map the selected index back to that
 * value. The result leaves through DialogResult plus nIDLotoReturn, szPoziceReturn or bIsNotLoto,
 * which the caller reads after the dialog has closed.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ELLEMEX.WindowsCE.Interop;

namespace SolveLio
{
    public class FormInfo : System.Windows.Forms.Form
    {
        #region Control Cons
        private System.Windows.Forms.ColumnHeader Cislo;
        private System.Windows.Forms.ColumnHeader Nazev;
        private System.Windows.Forms.ColumnHeader Nacteno;
        private System.Windows.Forms.ColumnHeader lIDCteckaVydej;
        private System.Windows.Forms.ColumnHeader PoziceCtecka;
        private System.Windows.Forms.ColumnHeader Obal;
        private System.Windows.Forms.ColumnHeader ZboziCtecka;
        private System.Windows.Forms.ColumnHeader Kusu;
        private System.Windows.Forms.TextBox txtInfo;
        private System.Windows.Forms.ListView lstZbyva;
        private System.Windows.Forms.Button butStorno;
        private System.Windows.Forms.ColumnHeader Paleta;
        private System.Windows.Forms.ColumnHeader Pozice;
        private System.Windows.Forms.ColumnHeader Zbozi;
        private System.Windows.Forms.ColumnHeader Pocet;
        private System.Windows.Forms.ColumnHeader CisloZb;
        private Button btnSelLoto;
        private Button btnNeniLoto;


        #endregion


        #region Init Form

        /// <summary>
        /// Layout selector from the constructor. Types 31 and 33 use three columns, and 36 uses
        /// four columns plus the position-picking mode of btnSelLoto. Type 35 and any other value
        /// keep the five designer columns.
        /// </summary>
        private int m_nTyp = 0;
        private int m_nIDLotoReturn = 0;
        private string m_szPoziceReturn = "";
        /// <summary>
        /// Holds column 0 of each loaded row as an int, in the same order as lstZbyva.Items, so
        /// entry n here belongs to list item n; ReadZbozi clears and refills both together.
        /// </summary>
        private System.Collections.ArrayList _lstZbyva = new System.Collections.ArrayList();
        /// <summary>
        /// Source data read by FormInfo_Load. Set it through dsCteckaVydej before the form is
        /// shown, because the list is filled at Load time, not when the property is assigned.
        /// </summary>
        private System.Data.DataSet _dsZbozi;
        /// <summary>
        /// Set to true only by btnNeniLoto_Click. The constructor and FormInfo_Load both reset it
        /// to false, so a value written through bIsNotLoto before showing is discarded.
        /// </summary>
        private bool m_bIsNotLoto = false;
        /// <summary>
        /// 31 zbyvá
        /// 33 načteno 
        /// 35 halda duplicit
        /// </summary>
        /// <param name="lTyp"></param>
        public FormInfo(int lTyp)
        {
            // The designer builds the five default columns first, and the branches below replace
            // them for types 31, 33 and 36. Between 31 and 33 the only difference is the header
            // text of the third column.
            InitializeComponent();

            m_nTyp = lTyp;

            if (m_nTyp == 31)
            {
                this.Cislo = new ColumnHeader(); 
                this.Nazev = new ColumnHeader();
                this.Nacteno = new ColumnHeader();

                this.Cislo.Text = "Číslo";
                this.Cislo.Width = 80;

                this.Nazev.Text = "Název";
                this.Nazev.Width = 100;

                this.Nacteno.Text = "Počet ks.";
                this.Nacteno.Width = 50;

                lstZbyva.Columns.Clear();

                lstZbyva.Columns.Add(this.Cislo);
                lstZbyva.Columns.Add(this.Nazev);
                lstZbyva.Columns.Add(this.Nacteno);
                this.btnSelLoto.Visible = false;
                this.btnNeniLoto.Visible = false;

            }

            else if (m_nTyp == 33)
            {
                this.Cislo = new ColumnHeader();
                this.Nazev = new ColumnHeader();
                this.Nacteno = new ColumnHeader();

                this.Cislo.Text = "Číslo";
                this.Cislo.Width = 80;

                this.Nazev.Text = "Název";
                this.Nazev.Width = 100;

                this.Nacteno.Text = "Načteno";
                this.Nacteno.Width = 50;

                lstZbyva.Columns.Clear();

                lstZbyva.Columns.Add(this.Cislo);
                lstZbyva.Columns.Add(this.Nazev);
                lstZbyva.Columns.Add(this.Nacteno);
                this.btnSelLoto.Visible = false;
                this.btnNeniLoto.Visible = false;
            }

            else if (m_nTyp == 35)
            {
                this.btnSelLoto.Visible = false;
                this.btnNeniLoto.Visible = false;
            }
            else if (m_nTyp == 36)
            {
                // Type 36 reuses btnSelLoto to return a position string instead of an id.
                // ReadZbozi puts row column 1 into the item text, which sits under the Pozice
                // header here.
                this.Text = "Výběr pozice";

                btnSelLoto.Text = "Vyber pozici";
                btnNeniLoto.Visible = false;
                this.lIDCteckaVydej = new ColumnHeader();
                this.PoziceCtecka = new ColumnHeader();
                this.Obal = new ColumnHeader();
                this.ZboziCtecka = new ColumnHeader();
                this.Kusu = new ColumnHeader();

                this.lIDCteckaVydej.Text = "lID";
                this.lIDCteckaVydej.Width = 10;
                
                this.PoziceCtecka.Text = "Pozice";
                this.PoziceCtecka.Width = 50;

                this.Obal.Text = "Obal";
                this.Obal.Width = 100;

                this.ZboziCtecka.Text = "Zboží";
                this.ZboziCtecka.Width = 100;

                this.Kusu.Text = "Kusů";
                this.Kusu.Width = 50;

                lstZbyva.Columns.Clear();

                lstZbyva.Columns.Add(this.PoziceCtecka);
                lstZbyva.Columns.Add(this.Obal);
                lstZbyva.Columns.Add(this.ZboziCtecka);
                lstZbyva.Columns.Add(this.Kusu);
            }
            m_bIsNotLoto = false;
        
        }

        #endregion
        #region Init Form Externí proměnné

        /// <summary>
        /// Row id chosen in btnSelLoto_Click, taken from row column 0, which is kept in _lstZbyva
        /// and not displayed. It is 0 when nothing was selected.
        /// </summary>
        public int nIDLotoReturn
        {
            get{return m_nIDLotoReturn;}
            set{m_nIDLotoReturn = value;}
        }

        /// <summary>
        /// Filled only for type 36, with the text of the selected item, or an empty string when
        /// nothing was selected.
        /// </summary>
        public string szPoziceReturn
        {
            get { return m_szPoziceReturn; }
            set { m_szPoziceReturn = value; }
        }

        /// <summary>
        /// Reads and writes the text box directly. The box is created hidden, so the text is stored
        /// but not displayed unless the box is made visible.
        /// </summary>
        public string szInfo
        {
            get { return txtInfo.Text; }
            set { txtInfo.Text = value; }
        }

        public DataSet dsCteckaVydej
        {
            get { return _dsZbozi; }
            set { _dsZbozi = value; }
        }

        public bool bIsNotLoto 
        {
            get { return m_bIsNotLoto; }
            set { m_bIsNotLoto = value; }
        }
        #endregion


        #region
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            base.Dispose( disposing );
        }
        #endregion

        #region Controll Event Method

        private void butStorno_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Key handler of the Storno button. Backspace is dropped, and Enter on Storno is turned
        /// into '0' so that SetKey cancels the dialog. A '0' typed into txtInfo is marked handled
        /// before SetKey acts on it, and any other character reaches SetKey unchanged, where it is
        /// ignored.
        /// </summary>
        private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char text = e.KeyChar;
            if (text == '\b')
                return; //Ignorovani klavesy vymaz 
            if (text == '\r' && sender.GetType() == typeof(System.Windows.Forms.Button))
            {
                // Zjisteni odkud bylo stiknuto enter. 
                System.Windows.Forms.Button but = (System.Windows.Forms.Button)sender;
                if (but == this.butStorno) text = '0';
            }
            else
            {
                if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
                    if (text == '0')
                    {
                        System.Windows.Forms.TextBox txt = (System.Windows.Forms.TextBox)sender;
                        if (txt == this.txtInfo) e.Handled = true; //Zruseni volani TextBoxu 
                    }
            }
            SetKey(text, e);
        }

        /// <summary>
        /// Key dispatcher shared by the form, txtInfo and the Storno button. Only '0' acts: it
        /// focuses Storno and closes the dialog with Cancel, matching the "&amp;0" in the Storno
        /// caption.
        /// </summary>
        public void SetKey(char cText, System.Windows.Forms.KeyPressEventArgs e)
        {
            switch (cText)
            {
                case '0':
                    this.butStorno.Focus();
                    butStorno_Click(this.butStorno, e);
                    e.Handled = true;
                    break;
            }
        }

        #endregion

        private void FormInfo_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char text = e.KeyChar;
            SetKey(text, e);
        }

        private void txtInfo_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char text = e.KeyChar;
            SetKey(text, e);
        }

        /// <summary>
        /// Builds the controls and wires the key, click and Load handlers. txtInfo is created
        /// read-only and hidden, and the title set here is overridden later for types 33 and 36.
        /// </summary>
        private void InitializeComponent()
        {
            this.butStorno = new System.Windows.Forms.Button();
            this.txtInfo = new System.Windows.Forms.TextBox();
            this.lstZbyva = new System.Windows.Forms.ListView();
            this.Paleta = new System.Windows.Forms.ColumnHeader();
            this.Pozice = new System.Windows.Forms.ColumnHeader();
            this.CisloZb = new System.Windows.Forms.ColumnHeader();
            this.Zbozi = new System.Windows.Forms.ColumnHeader();
            this.Pocet = new System.Windows.Forms.ColumnHeader();
            this.btnSelLoto = new System.Windows.Forms.Button();
            this.btnNeniLoto = new System.Windows.Forms.Button();
            //
            // butStorno
            // 
            this.butStorno.Location = new System.Drawing.Point(160, 224);
            this.butStorno.Size = new System.Drawing.Size(72, 32);
            this.butStorno.Text = "&0 Storno";
            this.butStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            // 
            // txtInfo
            // 
            this.txtInfo.Location = new System.Drawing.Point(104, 200);
            this.txtInfo.Multiline = true;
            this.txtInfo.ReadOnly = true;
            this.txtInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtInfo.Size = new System.Drawing.Size(48, 12);
            this.txtInfo.Text = "";
            this.txtInfo.Visible = false;
            this.txtInfo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtInfo_KeyPress);
            // 
            // lstZbyva
            // 
            this.lstZbyva.Columns.Add(this.Paleta);
            this.lstZbyva.Columns.Add(this.Pozice);
            this.lstZbyva.Columns.Add(this.CisloZb);
            this.lstZbyva.Columns.Add(this.Zbozi);
            this.lstZbyva.Columns.Add(this.Pocet);
            this.lstZbyva.FullRowSelect = true;
            this.lstZbyva.Location = new System.Drawing.Point(4, 0);
            this.lstZbyva.Size = new System.Drawing.Size(228, 176);
            this.lstZbyva.View = System.Windows.Forms.View.Details;
            // 
            // Paleta
            // 
            this.Paleta.Text = "Paleta";
            this.Paleta.Width = 100;
            // 
            // Pozice
            // 
            this.Pozice.Text = "Pozice";
            this.Pozice.Width = 60;
            // 
            // CisloZb
            // 
            this.CisloZb.Text = "Číslo zb.";
            this.CisloZb.Width = 80;
            // 
            // Zbozi
            // 
            this.Zbozi.Text = "Zboží";
            this.Zbozi.Width = 90;
            // 
            // Pocet
            // 
            this.Pocet.Text = "Počet";
            this.Pocet.Width = 50;
            // 
            // btnSelLoto
            // 
            this.btnSelLoto.Location = new System.Drawing.Point(4, 184);
            this.btnSelLoto.Size = new System.Drawing.Size(92, 32);
            this.btnSelLoto.Text = "Vyber loto";
            this.btnSelLoto.Click += new System.EventHandler(this.btnSelLoto_Click);
            // 
            // btnNeniLoto
            // 
            this.btnNeniLoto.Location = new System.Drawing.Point(4, 224);
            this.btnNeniLoto.Size = new System.Drawing.Size(92, 32);
            this.btnNeniLoto.Text = "Není loto";
            this.btnNeniLoto.Click += new System.EventHandler(this.btnNeniLoto_Click);
            // 
            // FormInfo
            // 
            this.ClientSize = new System.Drawing.Size(236, 257);
            this.ControlBox = false;
            this.Controls.Add(this.btnNeniLoto);
            this.Controls.Add(this.btnSelLoto);
            this.Controls.Add(this.lstZbyva);
            this.Controls.Add(this.txtInfo);
            this.Controls.Add(this.butStorno);
            this.MaximizeBox = false;
            this.Text = "Zbývá";
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.FormInfo_KeyPress);
            this.Load += new System.EventHandler(this.FormInfo_Load);
        }
        /// <summary>
        /// Sizes the form, fills the list from dsCteckaVydej, then sets the type 33 title and
        /// clears the not-loto flag so that each showing starts from false.
        /// </summary>
        private void FormInfo_Load(object sender, System.EventArgs e)
        {
            NastavVelikostFormulare();
            ReadZbozi(this.dsCteckaVydej);
            
            if (m_nTyp == 33)
                this.Text = "Neúplné zboží";

            m_bIsNotLoto = false;
        }

        /// <summary>
        /// Switches the form to full screen through the interop helper, then takes 20 pixels off
        /// the resulting height; a 240 x 320 form, for example, ends at 240 x 300.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            FullScreen.StartFullScreen(this);
            Size newsize = new Size(this.Size.Width, this.Size.Height - 20);
            this.Size = newsize;
        }

        /// <summary>
        /// Rebuilds the list from the first table only; a DataSet with no tables leaves the list
        /// empty and still returns true. For each row, column 0 goes to _lstZbyva as an int, column
        /// 1 becomes the item text and later columns become subitems. A row (7, "A1", "box",
        /// "item", 3) gives id 7 and the displayed cells A1, box, item, 3. Any exception is shown
        /// in a message box and the method returns false, with rows added before it left in place.
        /// The cursor is restored in every case.
        /// </summary>
        private bool ReadZbozi(DataSet dsZbozi)
        {
            try
            {
                
                lstZbyva.Items.Clear();
                _lstZbyva.Clear();
                Cursor.Current = Cursors.WaitCursor;
                if (dsZbozi.Tables.Count != 0)
                {
                    DataTable dtLS = dsZbozi.Tables[0];
                    foreach (DataRow row in dtLS.Rows)
                    {
                        int values = row.ItemArray.Length;
                        ListViewItem item = new System.Windows.Forms.ListViewItem();
                        for (int i = 0; i < values; i++)
                        {
                            object o = row[i];


                            if (i == 0)
                                _lstZbyva.Add(System.Convert.ToInt32(o));
                            else if (i == 1)
                            {
                                // A DBNull cell passes this check, and its ToString gives an empty
                                // string, so empty database cells show as blank cells.
                                if (o != null)
                                    item.Text = o.ToString();
                                else
                                    item.Text = "";
                            }
                            else
                            {
                                if (o != null)
                                    item.SubItems.Add(o.ToString());
                                else
                                    item.SubItems.Add("");
                            }
                        }
                        lstZbyva.Items.Add(item);
                    }
                    // Selecting and focusing the first item lets btnSelLoto_Click work at once,
                    // since it requires an item that is both focused and selected.
                    if (lstZbyva.Items.Count > 0)
                    {
                        lstZbyva.Focus();
                        lstZbyva.Items[0].Selected = true;
                        lstZbyva.Items[0].Focused = true;
                    }
                }
                return true;

            }
            catch (Exception e)
            {
                MessageBox.Show("Chybný parametr. " + e.Message, "!!! Chyba !!!");
            }

            finally
            {

                Cursor.Current = Cursors.Default;
            }
            return false;
        }

        /// <summary>
        /// Both branches close with OK even when nothing is selected, and the caller tells the
        /// cases apart by the returned value: an empty position or id 0. Outside type 36, the
        /// selected index picks the matching _lstZbyva entry, so the two lists must stay aligned.
        /// </summary>
        private void btnSelLoto_Click(object sender, EventArgs e)
        {
            int nIndex;
            object oKODLoto;

            //jedna se o výběr pozice, nikoliv loto
            if(m_nTyp == 36) 
            {
                if (lstZbyva.Items.Count > 0 && lstZbyva.FocusedItem.Focused == true && lstZbyva.FocusedItem.Selected == true)
                {
                    nIndex = lstZbyva.SelectedIndices[0];
                    m_szPoziceReturn = lstZbyva.Items[nIndex].Text;
                }
                else
                {
                    m_szPoziceReturn = "";
                }
                DialogResult = DialogResult.OK;
                return;
            }

            if (lstZbyva.Items.Count > 0 && lstZbyva.FocusedItem.Focused == true && lstZbyva.FocusedItem.Selected == true)
            {
                nIndex = lstZbyva.SelectedIndices[0];
                oKODLoto = _lstZbyva[nIndex];
                m_nIDLotoReturn = System.Convert.ToInt32(oKODLoto);
            }
            else
            {               
                m_nIDLotoReturn = 0;                
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Closes with OK just as a selection does, so the caller must test bIsNotLoto to tell the
        /// two apart. nIDLotoReturn keeps whatever value it already had.
        /// </summary>
        private void btnNeniLoto_Click(object sender, EventArgs e)
        {
            m_bIsNotLoto = true;
            DialogResult = DialogResult.OK;            
        }

    }
}
