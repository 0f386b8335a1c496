/*
 * Wraps a BHT handheld's scanner, beeper, radio and battery APIs behind the IScanner interface.
 * Opening the scanner port and subscribing to its completion event are separate steps: EnableBar
 * opens the port, RegisteredEventScanner hooks the device event, and each completed read then
 * flows through m_scanner_OnDone into the public Done event as text. Battery levels and radio link
 * quality are translated into the interface's own numbers and enums. Dispose does nothing, so
 * callers release the port with DisableBar or EndScanner and the radio with RF_Close.
 */
using System;
using Scanner.InterfaceDevice;
using DNWA.BHTCL;
using OpenNETCF.Net;

namespace BHTScannerDevice
{
    public class BHTProxy : IScanner, IDisposable
    {

        /// <summary>
        /// Static, so every instance sounds the same beeper device.
        /// </summary>
        static readonly Beep beep = new Beep();

        private  readonly DNWA.BHTCL.Scanner m_scanner;
        private  readonly RF radioFrequency;

        public BHTProxy()
        {

            this.radioFrequency = new RF();
            this.m_scanner = new DNWA.BHTCL.Scanner();




        }

        /// <summary>
        /// Runs on the device's completion event and drains the whole input buffer in one call, so
        /// several queued reads arrive as one string.
        /// </summary>
        private void m_scanner_OnDone(object sender, EventArgs e)
        {
            try
            {
                string BarCodeData = string.Empty;

                // Input is only called when the buffer holds data; otherwise the text stays empty
                // and no event is raised.
                if (m_scanner.InBufferCount > 0)
                    BarCodeData = m_scanner.Input(DNWA.BHTCL.Scanner.ALL_BUFFER);

                if (!string.IsNullOrEmpty(BarCodeData))
                {
                    this.OnDone(BarCodeData);
                }
            }
            catch (Exception ex)
            {
                // Only the message is carried into the new exception, so the original exception
                // type is not passed on.
                throw new Exception(ex.Message);
            }
        }

        #region IScanner 메시지

        public void Dispose()
        {
        }



        private void OnDone(string scannerCode)     // 스캔을 읽어 들이기
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot cause a null invocation.
            ActionReadScannerCodeHandler handler = this.Done;
            if (handler != null)
            {
                handler(this, new ActionReadScannerCodeEventArgs(scannerCode));
            }
        }

        public event ActionReadScannerCodeHandler Done;

        /// <summary>
        /// Checking first makes repeated calls harmless; the port is set only when it is closed.
        /// </summary>
        public void EnableBar()
        {
            if (!m_scanner.PortOpen)
                this.m_scanner.PortOpen = true;
        }

        public void DisableBar()
        {
            if (m_scanner.PortOpen)
                this.m_scanner.PortOpen = false;
        }

        public void ErrorBeep()
        {
            // Both device flags are OR-ed into one index, so buzzer and vibrator turn on together
            // in a single assignment.
            BHTProxy.beep[DNWA.BHTCL.Beep.Settings.EN_DEVICE.BUZZER | DNWA.BHTCL.Beep.Settings.EN_DEVICE.VIBRATOR] = DNWA.BHTCL.Beep.EN_CTRL.ON;
        }

        public void EndScanner()
        {
            // Unlike DisableBar, this closes the port without checking its state.
            m_scanner.PortOpen = false;
        }

        public void RF_Open()
        {
            // The mode is set before Open, so the radio opens in continuous mode.
            radioFrequency.OpenMode = RF.EN_OPEN_MODE.CONTINUOUSLY;
            radioFrequency.Open = true;
        }



        public void RF_Close()
        {
            radioFrequency.Open = false;
        }

        public Scanner.InterfaceDevice.BatteryInfo GetBatteryInfo()
        {
            Scanner.InterfaceDevice.BatteryInfo bInfo = new Scanner.InterfaceDevice.BatteryInfo();

            bInfo.Battery_Count = BatteryCollection.COUNT;

            // With any count other than 2, only Battery_Count is filled and the other fields keep
            // their defaults.
            if (bInfo.Battery_Count == 2)
            {
                BatteryCollection.Battery battery1 = new BatteryCollection.Battery(0);
                BatteryCollection.Battery battery2 = new BatteryCollection.Battery(1);
                // Levels map to 5 down to 1 with a matching percentage; for example, MID gives
                // Battery1_Status 4 and "Bat 1 = 80%". A level that matches none of the five
                // branches leaves the status unset.
                if (battery1.Level == BatteryCollection.Battery.EN_LEVEL.HIGH)
                {
                    bInfo.Battery1_Status = 5;
                    bInfo.Battery_StatusString = "Bat 1 = 100%";
                }
                else if (battery1.Level == BatteryCollection.Battery.EN_LEVEL.MID)
                {
                    bInfo.Battery1_Status = 4;
                    bInfo.Battery_StatusString = "Bat 1 = 80%";
                }
                else if (battery1.Level == BatteryCollection.Battery.EN_LEVEL.LOW)
                {
                    bInfo.Battery1_Status = 3;
                    bInfo.Battery_StatusString = "Bat 1 = 60%";
                }
                else if (battery1.Level == BatteryCollection.Battery.EN_LEVEL.WARNING)
                {
                    bInfo.Battery1_Status = 2;
                    bInfo.Battery_StatusString = "Bat 1 = 40%";
                }
                else if (battery1.Level == BatteryCollection.Battery.EN_LEVEL.CRITICAL)
                {
                    bInfo.Battery1_Status = 1;
                    bInfo.Battery_StatusString = "Bat 1 = 20%";
                }

                if (battery2.Level == BatteryCollection.Battery.EN_LEVEL.HIGH)
                {
                    bInfo.Battery2_Status = 5;
                    // Appended after battery 1's text, giving for example "Bat 1 = 100%,Bat 2 =
                    // 60%".
                    bInfo.Battery_StatusString += ",Bat 2 = 100%";
                }
                else if (battery2.Level == BatteryCollection.Battery.EN_LEVEL.MID)
                {
                    bInfo.Battery2_Status = 4;
                    bInfo.Battery_StatusString += ",Bat 2 = 80%";
                }
                else if (battery2.Level == BatteryCollection.Battery.EN_LEVEL.LOW)
                {
                    bInfo.Battery2_Status = 3;
                    bInfo.Battery_StatusString += ",Bat 2 = 60%";
                }
                else if (battery2.Level == BatteryCollection.Battery.EN_LEVEL.WARNING)
                {
                    bInfo.Battery2_Status = 2;
                    bInfo.Battery_StatusString += ",Bat 2 = 40%";
                }
                else if (battery2.Level == BatteryCollection.Battery.EN_LEVEL.CRITICAL)
                {
                    bInfo.Battery2_Status = 1;
                    bInfo.Battery_StatusString += ",Bat 2 = 20%";
                }
            }
            return bInfo;
        }

        public bool IsOpenBar()
        {
            return m_scanner.PortOpen;
        }

        /// <summary>
        /// Each call adds another subscription, so registering twice raises Done twice per scan.
        /// </summary>
        public void RegisteredEventScanner()
        {
            m_scanner.OnDone += new EventHandler(m_scanner_OnDone);

        }

        public void UnRegisteredEventScanner()
        {
            // A newly built delegate still removes the earlier one, because delegate equality
            // compares target and method.
            m_scanner.OnDone -= new EventHandler(m_scanner_OnDone);
        }

        public StrengthType GetSignalStrength(string NetworkName)
        {
            // Reads the current link quality from the radio's site survey.
            RF.SiteSurvey.EN_LINE_QUALITY quality = RF.SiteSurvey.Link;

            switch (quality)
            {
                case RF.SiteSurvey.EN_LINE_QUALITY.UNSYNC:
                    return StrengthType.NoSignal;
                case RF.SiteSurvey.EN_LINE_QUALITY.POOR:
                    return StrengthType.VeryWeak;
                case RF.SiteSurvey.EN_LINE_QUALITY.FAIR:
                    return StrengthType.Weak;
                case RF.SiteSurvey.EN_LINE_QUALITY.GOOD:
                    return StrengthType.Strong;
                case RF.SiteSurvey.EN_LINE_QUALITY.EXCELLENT:
                    return StrengthType.VeryStrong;

            }


            // Returned for any link quality outside the five mapped values.
            return StrengthType.NoAdapter;
        }

        #endregion
    }
}
