/*
 * Enlarges the inherited FrmSeznam list and OK button and sets a 15-point Tahoma font for a
 * 640x480 client area.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace DevPreskladZboziEAN
{
	/// <summary>
	/// Seznam zboží na paletě pro velký terminál (640x480): FrmSeznam ve větším rozvržení.
	/// </summary>
	public class FrmSeznam_Big : FrmSeznam
	{
		public FrmSeznam_Big()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// lstSeznam
			// 
			this.lstSeznam.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.lstSeznam.Size = new System.Drawing.Size(638, 360);
			// 
			// btnOk
			// 
			this.btnOk.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.btnOk.Location = new System.Drawing.Point(256, 367);
			this.btnOk.Size = new System.Drawing.Size(149, 55);
			// 
			// FrmSeznam_Big
			// 
			this.ClientSize = new System.Drawing.Size(638, 425);
			this.Name = "FrmSeznam_Big";
			this.ResumeLayout(false);
		}
	}
}
