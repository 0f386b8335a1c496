/*
 * Shows the program's tasks as a tree grouped by section. Each task node's Tag holds a factory
 * that builds the task form with connection settings from FormCidMenu.AppSettings and the chosen
 * culture. The Start button, or Enter in the tree, runs the selected node's factory and shows the
 * form modally, then disposes it. The big flag, fixed at construction, picks fonts, sizes and the
 * _Big forms for two tasks. Load localizes the buttons and enters full screen, and Closed leaves
 * it.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using CidMenu;
using ELLEMEX.WindowsCE.Interop;
using ResourcesLib;

namespace SmartDeviceTree
{
    /// <summary>
    /// Strom úloh programu; zvolená úloha se otevře modálně s nastavením z konfigurace a kulturou.
    /// </summary>
    public class FormDeviceTree : Form
    {
        protected readonly CultureInfo m_cultureInfo;
        /// <summary>
        /// Read by InitializeComponent and the task factories, so it must be set before either
        /// runs.
        /// </summary>
        protected readonly bool m_big;
        protected TreeView treeUlohy;
        protected Button btnSpustit;
        protected Button btnZpet;
        private Panel panelTlacitka;

        public FormDeviceTree(CultureInfo cultureInfo) : this(cultureInfo, false)
        {
        }

        /// <summary>
        /// The order matters: m_big is stored first because InitializeComponent sizes controls from
        /// it, and NaplnStrom needs treeUlohy to exist before it adds nodes.
        /// </summary>
        protected FormDeviceTree(CultureInfo cultureInfo, bool big)
        {
            m_cultureInfo = cultureInfo;
            m_big = big;
            InitializeComponent();
            NaplnStrom();
            treeUlohy.ExpandAll();
        }

        #region Nastavení z konfigurace

        /// <summary>
        /// The settings are read whenever a factory runs, not when the tree is filled, so each
        /// started task gets the values current at that moment.
        /// </summary>
        protected static string IPAdresa { get { return FormCidMenu.AppSettings["IPAdresa"]; } }
        protected static string Sluzba { get { return FormCidMenu.AppSettings["Sluzba"]; } }
        protected static string User { get { return FormCidMenu.AppSettings["User"]; } }
        /// <summary>
        /// Convert.ToInt32 turns a null value into 0 and throws on text that is not an integer.
        /// </summary>
        protected static int IDUser { get { return Convert.ToInt32(FormCidMenu.AppSettings["IDUser"]); } }
        protected static int IDBht { get { return Convert.ToInt32(FormCidMenu.AppSettings["IDBht"]); } }

        #endregion

        /// <summary>
        /// Úlohy programu, po skupinách; velký strom otevírá varianty _Big, kde existují.
        /// </summary>
        private void NaplnStrom()
        {
            // Křížový sklad (DeviceDialogs)
            PridejUlohu("Křížový sklad", "Přesuny", () => new DeviceDialogs.FrmCrosDokPresuny { szIPAdresa = IPAdresa, szSluzba = Sluzba, szUser = User, nIDUser = IDUser, nIDBht = IDBht, CultureInfo = m_cultureInfo });
            PridejUlohu("Křížový sklad", "Inventura", () => new DeviceDialogs.FrmCrosDokInv { szIPAdresa = IPAdresa, szSluzba = Sluzba, szUser = User, nIDUser = IDUser, nIDBht = IDBht, CultureInfo = m_cultureInfo });
            PridejUlohu("Křížový sklad", "Vratka", () => new DeviceDialogs.FrmCrosDokVratka { szIPAdresa = IPAdresa, szSluzba = Sluzba, szUser = User, nIDUser = IDUser, nIDBht = IDBht, CultureInfo = m_cultureInfo });

            // Kompletace (SolveLio)
            PridejUlohu("Kompletace", "Hromadný doklad", () => new SolveLio.FrmHrDokladKompletace { szIPAdresa = IPAdresa, szSluzba = Sluzba, szUser = User, nIDUser = IDUser, nIDBht = IDBht, CultureInfo = m_cultureInfo });

            // Přeskladnění (DevPreskladZboziEAN)
            PridejUlohu("Přeskladnění", "Neplánované přeskladnění", () => m_big
                ? (Form)new DevPreskladZboziEAN.FrmPrZb_Neplan_Big { szIPAdresa = IPAdresa, szSluzba = Sluzba, szUser = User, nIDUser = IDUser, nIDBht = IDBht, CultureInfo = m_cultureInfo }
                : new DevPreskladZboziEAN.FrmPrZb_Neplan { szIPAdresa = IPAdresa, szSluzba = Sluzba, szUser = User, nIDUser = IDUser, nIDBht = IDBht, CultureInfo = m_cultureInfo });
            // The (Form) cast gives both branches of the conditional a common type.
            PridejUlohu("Přeskladnění", "Přeskladnění EAN", () => m_big
                ? (Form)new DevPreskladZboziEAN.FrmPrZboziEAN_Big { szIPAdresa = IPAdresa, szSluzba = Sluzba, szUser = User, nIDUser = IDUser, nIDBht = IDBht, CultureInfo = m_cultureInfo }
                : new DevPreskladZboziEAN.FrmPrZboziEAN { szIPAdresa = IPAdresa, szSluzba = Sluzba, szUser = User, nIDUser = IDUser, nIDBht = IDBht, CultureInfo = m_cultureInfo });
        }

        /// <summary>
        /// Přidá úlohu do skupiny stromu; vytvor vrací formulář úlohy s předaným nastavením.
        /// </summary>
        protected void PridejUlohu(string skupina, string nazev, Func<Form> vytvor)
        {
            // Groups are found by node key among top-level nodes only, and the key equals the
            // group text. A second task in "Přeskladnění" reuses that node, while a new group name
            // adds a node.
            TreeNode[] nalezene = treeUlohy.Nodes.Find(skupina, false);
            TreeNode uzelSkupiny = nalezene.Length > 0 ? nalezene[0] : treeUlohy.Nodes.Add(skupina, skupina);
            TreeNode uloha = uzelSkupiny.Nodes.Add(nazev, nazev);
            // SpustUlohu reads this delegate back; group nodes keep a null Tag.
            uloha.Tag = vytvor;
        }

        private void SpustUlohu()
        {
            TreeNode uzel = treeUlohy.SelectedNode;
            // A null selection or a group node gives null here, so Start does nothing.
            Func<Form> vytvor = uzel != null ? uzel.Tag as Func<Form> : null;
            if (vytvor == null)
                return;

            // A new form is built on every start and disposed when its dialog closes.
            using (Form uloha = vytvor())
            {
                uloha.ShowDialog(this);
            }
        }

        /// <summary>
        /// Big sets 16-point text, a 70 px button panel, 300 px buttons and 640x480; otherwise
        /// 10-point, 44 px, 115 px and 240x320. The panel is added after the tree, so it docks
        /// first at the bottom and the Fill tree takes the space above it.
        /// </summary>
        private void InitializeComponent()
        {
            float pismo = m_big ? 16F : 10F;
            this.treeUlohy = new TreeView();
            this.panelTlacitka = new Panel();
            this.btnSpustit = new Button();
            this.btnZpet = new Button();
            this.panelTlacitka.SuspendLayout();
            this.SuspendLayout();
            // 
            // treeUlohy
            // 
            this.treeUlohy.Dock = DockStyle.Fill;
            this.treeUlohy.Font = new Font("Tahoma", pismo);
            this.treeUlohy.Name = "treeUlohy";
            this.treeUlohy.KeyDown += new KeyEventHandler(this.treeUlohy_KeyDown);
            // 
            // panelTlacitka
            // 
            this.panelTlacitka.Controls.Add(this.btnSpustit);
            this.panelTlacitka.Controls.Add(this.btnZpet);
            this.panelTlacitka.Dock = DockStyle.Bottom;
            this.panelTlacitka.Height = m_big ? 70 : 44;
            // 
            // btnSpustit
            // 
            this.btnSpustit.Dock = DockStyle.Left;
            this.btnSpustit.Font = new Font("Tahoma", pismo, FontStyle.Bold);
            this.btnSpustit.Name = "btnSpustit";
            this.btnSpustit.Text = "Start";
            this.btnSpustit.Width = m_big ? 300 : 115;
            this.btnSpustit.Click += new EventHandler(this.btnSpustit_Click);
            // 
            // btnZpet
            // 
            this.btnZpet.Dock = DockStyle.Right;
            this.btnZpet.Font = new Font("Tahoma", pismo, FontStyle.Bold);
            this.btnZpet.Name = "btnZpet";
            this.btnZpet.Text = "Konec";
            this.btnZpet.Width = m_big ? 300 : 115;
            this.btnZpet.Click += new EventHandler(this.btnZpet_Click);
            // 
            // FormDeviceTree
            // 
            this.ClientSize = m_big ? new Size(640, 480) : new Size(240, 320);
            this.Controls.Add(this.treeUlohy);
            this.Controls.Add(this.panelTlacitka);
            this.ControlBox = false;
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FormDeviceTree";
            this.Text = "Úlohy";
            this.Load += new EventHandler(this.FormDeviceTree_Load);
            this.Closed += new EventHandler(this.FormDeviceTree_Closed);
            this.panelTlacitka.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Without a culture, the designer texts "Start" and "Konec" stay. A key missing from the
        /// resources comes back unchanged and is shown as is.
        /// </summary>
        private void FormDeviceTree_Load(object sender, EventArgs e)
        {
            if (m_cultureInfo != null)
            {
                btnSpustit.Text = ResourceManagerCf.GetLocalizedString("btnStart", m_cultureInfo);
                btnZpet.Text = ResourceManagerCf.GetLocalizedString("btnKonec", m_cultureInfo);
            }
            FullScreen.StartFullScreen(this);
        }

        private void FormDeviceTree_Closed(object sender, EventArgs e)
        {
            FullScreen.StopFullScreen(this);
        }

        private void btnSpustit_Click(object sender, EventArgs e)
        {
            SpustUlohu();
        }

        /// <summary>
        /// Enter behaves the same as the Start button.
        /// </summary>
        private void treeUlohy_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                SpustUlohu();
        }

        private void btnZpet_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }

    /// <summary>
    /// Strom úloh pro velké terminály (BigScanner=1, obrazovka 640x480).
    /// </summary>
    public class FormDeviceTree_Big : FormDeviceTree
    {
        /// <summary>
        /// Passes big = true, which switches the layout and the two _Big task forms.
        /// </summary>
        public FormDeviceTree_Big(CultureInfo cultureInfo) : base(cultureInfo, true)
        {
        }
    }
}
