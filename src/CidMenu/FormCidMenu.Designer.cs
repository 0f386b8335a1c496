namespace CidMenu
{
    partial class FormCidMenu
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCidMenu));
            this.panelStatus = new System.Windows.Forms.Panel();
            this.lblSignal = new System.Windows.Forms.Label();
            this.lblBattery = new System.Windows.Forms.Label();
            this.pictureBattery2 = new System.Windows.Forms.PictureBox();
            this.pictureBattery = new System.Windows.Forms.PictureBox();
            this.pictureSignalStrength = new System.Windows.Forms.PictureBox();
            this.btnKonec = new System.Windows.Forms.Button();
            this.btnStart = new System.Windows.Forms.Button();
            this.timerSignal = new System.Windows.Forms.Timer();
            this.timerBattery = new System.Windows.Forms.Timer();
            this.inputPanel1 = new Microsoft.WindowsCE.Forms.InputPanel();
            this.panelStatus.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelStatus
            // 
            this.panelStatus.Controls.Add(this.lblSignal);
            this.panelStatus.Controls.Add(this.lblBattery);
            this.panelStatus.Controls.Add(this.pictureBattery2);
            this.panelStatus.Controls.Add(this.pictureBattery);
            this.panelStatus.Controls.Add(this.pictureSignalStrength);
            resources.ApplyResources(this.panelStatus, "panelStatus");
            this.panelStatus.Name = "panelStatus";
            // 
            // lblSignal
            // 
            resources.ApplyResources(this.lblSignal, "lblSignal");
            this.lblSignal.Name = "lblSignal";
            // 
            // lblBattery
            // 
            resources.ApplyResources(this.lblBattery, "lblBattery");
            this.lblBattery.Name = "lblBattery";
            // 
            // pictureBattery2
            // 
            resources.ApplyResources(this.pictureBattery2, "pictureBattery2");
            this.pictureBattery2.Name = "pictureBattery2";
            // 
            // pictureBattery
            // 
            resources.ApplyResources(this.pictureBattery, "pictureBattery");
            this.pictureBattery.Name = "pictureBattery";
            // 
            // pictureSignalStrength
            // 
            resources.ApplyResources(this.pictureSignalStrength, "pictureSignalStrength");
            this.pictureSignalStrength.Name = "pictureSignalStrength";
            // 
            // btnKonec
            // 
            resources.ApplyResources(this.btnKonec, "btnKonec");
            this.btnKonec.Name = "btnKonec";
            this.btnKonec.Click += new System.EventHandler(this.btnKonec_Click);
            // 
            // btnStart
            // 
            resources.ApplyResources(this.btnStart, "btnStart");
            this.btnStart.Name = "btnStart";
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            // 
            // timerSignal
            // 
            this.timerSignal.Interval = 2000;
            this.timerSignal.Tick += new System.EventHandler(this.timerSignal_Tick);
            // 
            // timerBattery
            // 
            this.timerBattery.Interval = 3000;
            this.timerBattery.Tick += new System.EventHandler(this.timerBattery_Tick);
            // 
            // FormCidMenu
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            resources.ApplyResources(this, "$this");
            this.ControlBox = false;
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.btnKonec);
            this.Controls.Add(this.panelStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormCidMenu";
            this.Load += new System.EventHandler(this.FormCidMenu_Load);
            this.Closed += new System.EventHandler(this.FormCidMenu_Closed);
            this.panelStatus.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelStatus;
        private System.Windows.Forms.Button btnKonec;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.PictureBox pictureSignalStrength;
        private System.Windows.Forms.PictureBox pictureBattery;
        private System.Windows.Forms.PictureBox pictureBattery2;
        private System.Windows.Forms.Timer timerBattery;
        private System.Windows.Forms.Timer timerSignal;
        private Microsoft.WindowsCE.Forms.InputPanel inputPanel1;
        private System.Windows.Forms.Label lblSignal;
        private System.Windows.Forms.Label lblBattery;
    }
}
