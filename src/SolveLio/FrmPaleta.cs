/*
 * Extends FrmJinaPaleta, which takes over the pallet and its packaging. When that dialog closes
 * with OK, it opens FrmKompletace with the same scanner and web service. The session values, the
 * pallet and the chosen packaging are copied over.
 */
using System;
using System.Windows.Forms;
using CallWebServicesProject;
using Scanner.InterfaceDevice;

namespace SolveLio
{
    /// <summary>
    /// První paleta přijatého hromadného dokladu: paleta a obal se převezmou jako ve FrmJinaPaleta,
    /// pak se pro převzatou paletu otevře kompletace (FrmKompletace).
    /// </summary>
    public class FrmPaleta : FrmJinaPaleta
    {
        #region Internal variables
        /// <summary>
        /// These copies of the constructor arguments are used only to build FrmKompletace.
        /// </summary>
        private IScanner _scanner;
        private EANKusWebService _eanKusWs;
        #endregion

        #region Init Form
        public FrmPaleta(IScanner scanner, EANKusWebService eanKusWebService) : base(scanner, eanKusWebService)
        {
            _scanner = scanner;
            _eanKusWs = eanKusWebService;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.Name = "FrmPaleta";
            this.Text = "Paleta";
        }
        #endregion

        #region Method
        /// <summary>
        /// Kompletace opens only for a DialogResult of OK, so a cancelled pallet ends here.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            //FrmJinaPaleta_Closed odregistruje scanner
            base.OnClosed(e);
            if (DialogResult == DialogResult.OK)
                CallKompletace();
        }

        /// <summary>
        /// BaleniTypId is taken from the combo box named cbCisBaleni among this form's controls. A
        /// null SelectedValue converts to 0.
        /// </summary>
        private void CallKompletace()
        {
            using (FrmKompletace frmKompletace = new FrmKompletace(_scanner, _eanKusWs))
            {
                frmKompletace.User = User;
                frmKompletace.Sluzba = Sluzba;
                frmKompletace.Heslo = Heslo;
                frmKompletace.IpAdresa = IpAdresa;
                frmKompletace.IdUser = IdUser;
                frmKompletace.Typ = Typ;
                frmKompletace.IdBht = IdBht;
                frmKompletace.IdTask = IdTask;
                frmKompletace.HrDoklad = HrDoklad;
                frmKompletace.Paleta = Paleta;
                //obal zvolený k paletě
                frmKompletace.BaleniTypId = Convert.ToInt32(((ComboBox)Controls["cbCisBaleni"]).SelectedValue);
                frmKompletace.ShowDialog();
            }
        }
        #endregion
    }
}
