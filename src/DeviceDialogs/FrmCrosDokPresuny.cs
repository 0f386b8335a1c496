/*
 * A full-screen form that connects a scanner to the cross-dock web service through
 * BHTCrosDokPresuny. On load it configures both web service clients from the szIPAdresa and
 * szSluzba properties and checks the assembly version, closing with Cancel unless the check
 * passes. It then resets the session state and enables the scanner. Each scan goes through
 * _scanner_Done into SendKod, which makes a mode 1 call and, depending on the reply, stores either
 * m_szPozice or m_szZasilka with _IDZasilka; later calls send these values back. The button makes
 * a mode 2 call with the same state and shows the returned DataSet in FrmPresunyPrirazeneKusy.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CallWebServicesProject;
using System.Globalization;
using DevTerminal.Library;
using System.Data;
using ELLEMEX.WindowsCE.Interop;
using System.Reflection;
using Scanner.InterfaceDevice;

namespace DeviceDialogs
{
    /// <summary>
    /// Callers set the connection and user properties before showing the form, because Load reads
    /// m_szIPAdresa and m_szSluzba and every service call sends nIDUser and nIDBht.
    /// </summary>
    public class FrmCrosDokPresuny : System.Windows.Forms.Form
    {
      private System.Windows.Forms.Label InfoLabel;
      private System.Windows.Forms.TextBox tbxCarKod;
      private System.Windows.Forms.Button btnPrirazeneKusy;
      private System.Windows.Forms.Button btnKonec;
       /// <summary> 
       /// Required designer variable.
       /// </summary>
       private System.ComponentModel.IContainer components = null;
      private CultureInfo _cultureInfo;
      /// <summary>
      /// m_szPozice, m_szZasilka and _IDZasilka carry state from one scan to the next: SendKod
      /// fills them from the service reply, every later call sends them back, and Load resets them
      /// to empty or zero.
      /// </summary>
      private string m_szPozice;
      private string m_szZasilka;
      private int    _IDZasilka;
      private string m_szHeslo = null;
      private string m_szUser = null;
      private int m_nIDUser = 0;
      private int m_nIDBht = 0;
      private int m_nIDTask = 0;
      private int m_nTyp = 0;
      private string m_szSluzba = null;
      private string m_szIPAdresa = null;
      /// <summary>
      /// Holds the most recent scan; the button call sends it as well, and it is empty until the
      /// first scan after Load.
      /// </summary>
      private string _ScannerCodeString;
      private CisChyba m_cisChyba = null;
      private TerminalWebService wsTerminal = new TerminalWebService();
      private DevTerminal.Library.ValidVersion m_ValidVersion = null;
      private bool m_bGetNewVersion = false;
      private CallWebServicesProject.CrosDokWebService wsCrosDok = new CallWebServicesProject.CrosDokWebService();

      IScanner _scanner;

      public FrmCrosDokPresuny()
      {
          m_cisChyba = new CisChyba();
         //
         // Required for Windows Form Designer support
         //
         InitializeComponent();

         #region Inicializace snimace

         // The scanner is created and its Done handler attached here, before Load, but Load calls
         // EnableBar only after the version check passes.
         _scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
         _scanner.RegisteredEventScanner();

         RegisterEventScanner();

         #endregion
      }

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         base.Dispose( disposing );
      }

      #region PropertyCultureInfo

      public string szHeslo
      {
          get { return m_szHeslo; }
          set { m_szHeslo = value; }
      }

      public string szUser
      {
          get { return m_szUser; }
          set { m_szUser = value; }
      }

      public int nIDUser
      {
          get { return m_nIDUser; }
          set { m_nIDUser = value; }
      }

      public int nIDBht
      {
          get { return m_nIDBht; }
          set { m_nIDBht = value; }
      }

      public int nIDTask
      {
          get { return m_nIDTask; }
          set { m_nIDTask = value; }
      }

      public int nTyp
      {
          get { return m_nTyp; }
          set { m_nTyp = value; }
      }

      public string szSluzba
      {
          get { return m_szSluzba; }
          set { m_szSluzba = value; }
      }

      public string szIPAdresa
      {
          get { return m_szIPAdresa; }
          set { m_szIPAdresa = value; }
      }

      public System.Globalization.CultureInfo CultureInfo
      {
          get { return _cultureInfo; }
          set { _cultureInfo = value; }
      }

      #endregion

      #region EventHandlerScanner

      private void RegisterEventScanner()
      {
          _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
      }

      private void UnRegisterEventScanner()
      {
          // Removing a new delegate instance still detaches the handler added in
          // RegisterEventScanner, because delegates compare equal when their target and method
          // match.
          _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
      }

      #endregion
      
       #region This code is required for the Windows Form Designer
      /// <summary>
      /// This code is required for the Windows Form Designer.
      /// </summary>
      private void InitializeComponent()
    {
        this.InfoLabel = new System.Windows.Forms.Label();
        this.tbxCarKod = new System.Windows.Forms.TextBox();
        this.btnPrirazeneKusy = new System.Windows.Forms.Button();
        this.btnKonec = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // InfoLabel
        // 
        this.InfoLabel.Location = new System.Drawing.Point(0, 0);
        this.InfoLabel.Name = "InfoLabel";
        this.InfoLabel.Size = new System.Drawing.Size(234, 80);
        // 
        // tbxCarKod
        //  
        this.tbxCarKod.Location = new System.Drawing.Point(3, 92);
        this.tbxCarKod.Name = "tbxCarKod";
        this.tbxCarKod.Size = new System.Drawing.Size(228, 23);
        this.tbxCarKod.TabIndex = 1;
        // 
        // btnPrirazeneKusy
        // 
        this.btnPrirazeneKusy.Location = new System.Drawing.Point(3, 210);
        this.btnPrirazeneKusy.Name = "btnPrirazeneKusy";
        this.btnPrirazeneKusy.Size = new System.Drawing.Size(98, 50);
        this.btnPrirazeneKusy.TabIndex = 2;
        this.btnPrirazeneKusy.Text = "Přiřazené kusy";
        this.btnPrirazeneKusy.Click += new System.EventHandler(this.btnPrirazeneKusy_Click);
        // 
        // btnKonec
        // 
        this.btnKonec.Location = new System.Drawing.Point(133, 210);
        this.btnKonec.Name = "btnKonec";
        this.btnKonec.Size = new System.Drawing.Size(98, 50);
        this.btnKonec.TabIndex = 4;
        this.btnKonec.Text = "Konec";
        this.btnKonec.Click += new System.EventHandler(this.btnKonec_Click);
        // 
        // FrmCrosDokPresuny
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.AutoScroll = true;
        this.ClientSize = new System.Drawing.Size(234, 263);
        this.Controls.Add(this.btnKonec);
        this.Controls.Add(this.btnPrirazeneKusy);
        this.Controls.Add(this.tbxCarKod);
        this.Controls.Add(this.InfoLabel);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "FrmCrosDokPresuny";
        this.Text = "Přesuny";
        this.Load += new System.EventHandler(this.FrmCrosDokPresuny_Load);
        this.Closed += new System.EventHandler(this.FrmCrosDokPresuny_Closed);
        this.ResumeLayout(false);
    }
     #endregion

      private void FrmCrosDokPresuny_Load(object sender, System.EventArgs e)
      {
          try
          {
              #region Nastaveni formulare
              NastavVelikostFormulare();
              #endregion

              #region InicializaceWebSlužby
              // Both clients get the same address and service name, and wsTerminal must be
              // initialized before the ValidVersion created from it runs CheckVersion.
              wsTerminal.IPAdress = m_szIPAdresa;
              wsTerminal.ServiceName = m_szSluzba;
              wsTerminal.InitializeWebService();
              wsCrosDok.IPAdress = m_szIPAdresa;
              wsCrosDok.ServiceName = m_szSluzba;
              wsCrosDok.InitializeWebService();

              m_ValidVersion = new ValidVersion(wsTerminal);
              Assembly assembly = Assembly.GetExecutingAssembly();
              int nRet = m_ValidVersion.CheckVersion(assembly);
              // m_bGetNewVersion is set before the next check, so it records RET_GET_NEW_VERSION
              // even if that result then closes the form.
              if (nRet == (int)ValidVersion.Errors.RET_GET_NEW_VERSION) m_bGetNewVersion = true;
              // Any result other than RET_VERSION_OK or RET_SHOULD_UPDATE closes the form with
              // Cancel before the scanner bar is enabled.
              if (!(nRet == (int)ValidVersion.Errors.RET_VERSION_OK || nRet == (int)ValidVersion.Errors.RET_SHOULD_UPDATE)) { this.DialogResult = DialogResult.Cancel; Close(); return; }
              #endregion

              // This overwrites any value given through nIDTask before the form was shown, so the
              // calls after Load send 0 unless the property is set again.
              m_nIDTask = 0;
              m_szZasilka = string.Empty;
              m_szPozice = string.Empty;
              _IDZasilka = 0;

              _ScannerCodeString = string.Empty;

              tbxCarKod.Focus();

              InfoLabel.Text = "Naskenujte pozici";

              // Enabled last, so a scan can only arrive once the services are initialized and the
              // state has been reset.
              _scanner.EnableBar();
          }
          catch (Exception ex)
          {
              // Any failure during load shows the exception text, then a fixed connection warning,
              // and closes the form without setting DialogResult.
              MessageBox.Show(ex.Message);

              MessageBoxButtons buttons = MessageBoxButtons.OK;
              DialogResult result = MessageBox.Show("Nelze otevřít dialog, protože není signál!!", "CHYBA SPOJENÍ",
              buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);

              this.Close();
          }
      }

      #region Metody

      /// <summary>
      /// The form goes full screen and is then made 20 pixels shorter; for example, a height of 320
      /// becomes 300.
      /// </summary>
      private void NastavVelikostFormulare()
      {
          FullScreen.StartFullScreen(this);

          Size size = new System.Drawing.Size(this.Size.Width, this.Size.Height - 20);
          this.Size = size;
      }

      #endregion

      /// <summary>
      /// The bar is disabled while the code is processed and re-enabled in finally, so scanning
      /// resumes even after a failed call.
      /// </summary>
      private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
      {
          _scanner.DisableBar();

          try
          {
              _ScannerCodeString = e.ScannerCode;

              tbxCarKod.Text = _ScannerCodeString;
              // SendKod catches its own exceptions, so this catch covers only the steps before it.
              SendKod();
          }
          catch (Exception ex)
          {
              MessageBox.Show(ex.Message);

              DialogResult result;
              MessageBoxButtons buttons = MessageBoxButtons.OK;
              result = MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
          }
          finally
          {
              _scanner.EnableBar();
          }
      }

      /// <summary>
      /// Makes a mode 1 call. A non-zero error code leaves the stored state unchanged. With no
      /// error, a non-empty returned position means the scan was taken as a position. Otherwise the
      /// scanned code becomes m_szZasilka and _nVraceno becomes _IDZasilka. For example, if a scan
      /// returns position "P1", m_szPozice becomes "P1". If the next scan "123" returns no position
      /// and _nVraceno 45, then m_szZasilka becomes "123" and _IDZasilka becomes 45.
      /// </summary>
      private void SendKod()
      {
          string _szReturnText;  
          string _szPozice;
          int _nVraceno = 0;
          int _nErrorCode = 0;

          try
          {
              _szReturnText = string.Empty;
              _szPozice = string.Empty;
              _nVraceno = 0;
              _nErrorCode = 0;

              // The fifth argument is 1 here and 2 in the button call; the other inputs are the
              // same stored state.
              wsCrosDok.WebServicesCrosDok.BHTCrosDokPresuny(nIDUser, nIDBht, nIDTask, _ScannerCodeString, 1, 0, m_szZasilka, m_szPozice, 
                                                              0, _IDZasilka, 
                                                              out _szReturnText, out _nVraceno, out _szPozice, out _nErrorCode);

              if (_nErrorCode != 0)
              {
                  InfoLabel.Text = _szReturnText;
                  _scanner.ErrorBeep();
                  // The label shows the service's own text, while the message box shows CisChyba's
                  // text for the error code.
                  MessageBox.Show(m_cisChyba.GetErrText(_nErrorCode));
              }
              else
              {
                  if (!string.IsNullOrEmpty(_szPozice))
                  {
                     InfoLabel.Text = _szReturnText; 
                     m_szPozice = _szPozice;
                  }
                  else
                  {
                      InfoLabel.Text = _szReturnText;
                      m_szZasilka = _ScannerCodeString;
                      _IDZasilka = _nVraceno;
                  }
              }
  
          }
          catch (Exception ex)
          {
              _scanner.ErrorBeep();
              MessageBox.Show(ex.Message);

              DialogResult result;
              MessageBoxButtons buttons = MessageBoxButtons.OK;
              result = MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
          }
      }

      /// <summary>
      /// Makes a mode 2 call with the current state and uses the DataSet it returns. If the error
      /// code is non-zero, the dialog is not opened.
      /// </summary>
      private void btnPrirazeneKusy_Click(object sender, System.EventArgs e)
      {
          try
          {
              string _szReturnText;
              string _szReturnPozice;
              int _nVraceno = 0;
              int _nErrorCode = 0;
              DataSet _DsZasilka = null;

              _szReturnText = string.Empty;
              _szReturnPozice = string.Empty;
              _nVraceno = 0;
              _nErrorCode = 0;

              _DsZasilka = wsCrosDok.WebServicesCrosDok.BHTCrosDokPresuny(nIDUser, nIDBht, nIDTask, _ScannerCodeString, 2, 0, m_szZasilka, m_szPozice, 0, _IDZasilka,
                                                                           out _szReturnText, out _nVraceno, out _szReturnPozice, out _nErrorCode);

              if (_nErrorCode != 0)
              {
                  _scanner.ErrorBeep();
                  MessageBox.Show(m_cisChyba.GetErrText(_nErrorCode));
              }
              else
              {
                  FrmPresunyPrirazeneKusy FrmDialog = new FrmPresunyPrirazeneKusy();
                  FrmDialog.dsZasilka = _DsZasilka;
                  FrmDialog.ShowDialog();
                  // A form shown with ShowDialog is not disposed when it closes, so it is disposed
                  // explicitly here.
                  FrmDialog.Dispose();
              }
          }
          catch (Exception ex)
          {
              _scanner.ErrorBeep();
              MessageBox.Show(ex.Message);

              DialogResult result;
              MessageBoxButtons buttons = MessageBoxButtons.OK;
              result = MessageBox.Show("Není signál. Nelze zpracovat naskenovaný kód.", "CHYBA SPOJENÍ", buttons, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
              return;
          }
      }

      private void btnKonec_Click(object sender, System.EventArgs e)
      {
          this.DialogResult = DialogResult.OK;
          Close();
      }

      /// <summary>
      /// Disables the bar, unregisters the scanner's own events and detaches _scanner_Done, so no
      /// scan reaches a closed form.
      /// </summary>
      private void FrmCrosDokPresuny_Closed(object sender, System.EventArgs e)
      {
          _scanner.DisableBar();
          _scanner.UnRegisteredEventScanner();
          UnRegisterEventScanner();
      }
 
    }
}
