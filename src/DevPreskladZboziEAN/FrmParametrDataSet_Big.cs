/*
 * Large-screen variant of the parameter dialog. It only restyles the controls the base class
 * created, and it overrides ZadejParametr so that each parameter is asked for with
 * FrmParametr_Big.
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
	/// Parametry zboží pro velký terminál (640x480): FrmParametrDataSet ve větším rozvržení, na parametry se ptá FrmParametr_Big.
	/// </summary>
	public class FrmParametrDataSet_Big : FrmParametrDataSet
	{
		public FrmParametrDataSet_Big(IScanner scanner, EANKusWebService eanKusWebService, CultureInfo cultureInfo)
			: base(scanner, eanKusWebService, cultureInfo)
		{
			// The base constructor has already run its own InitializeComponent, so the controls
			// and both list columns exist. This private method only changes their fonts, sizes and
			// positions.
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// lblInfo
			// 
			this.lblInfo.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.lblInfo.Size = new System.Drawing.Size(633, 31);
			// 
			// lstParametry
			// 
			this.lstParametry.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.lstParametry.Location = new System.Drawing.Point(0, 36);
			this.lstParametry.Size = new System.Drawing.Size(638, 320);
			this.lstParametry.Columns[0].Width = 250;
			this.lstParametry.Columns[1].Width = 380;
			// 
			// btnOk
			// 
			this.btnOk.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.btnOk.Location = new System.Drawing.Point(3, 367);
			this.btnOk.Size = new System.Drawing.Size(149, 55);
			// 
			// btnStorno
			// 
			this.btnStorno.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.btnStorno.Location = new System.Drawing.Point(486, 367);
			this.btnStorno.Size = new System.Drawing.Size(149, 55);
			// 
			// FrmParametrDataSet_Big
			// 
			this.ClientSize = new System.Drawing.Size(638, 425);
			this.Name = "FrmParametrDataSet_Big";
			this.ResumeLayout(false);
		}

		protected override string ZadejParametr(DataRow radek)
		{
			FrmParametr_Big frmParametr = new FrmParametr_Big(_scanner, eanKusWS) { nIDUser = nIDUser, nIDBht = nIDBht, nIDTask = nIDTask, CultureInfo = CultureInfo,
				nTyp = Convert.ToInt32(radek["nTyp"]), szCarKodZb = radek["szCarKodZb"].ToString(), szPaletaIn = radek["szPaletaIn"].ToString() };
			using (frmParametr)
				return frmParametr.ShowDialog() == DialogResult.OK ? frmParametr.szParametr : null;
		}
	}
}
