using System;
using BHTScannerDevice;

namespace Scanner.InterfaceDevice
{
    /// <summary>
    /// Čtečka čárových kódů terminálu, jak ji používají formuláře.
    /// </summary>
    public interface IScanner
    {
        /// <summary>
        /// Přečtený kód.
        /// </summary>
        event ActionReadScannerCodeHandler Done;

        /// <summary>
        /// Forms call DisableBar while a scan is processed and EnableBar afterwards.
        /// </summary>
        void EnableBar();

        void DisableBar();

        void ErrorBeep();

        bool IsOpenBar();

        void RegisteredEventScanner();

        void UnRegisteredEventScanner();

        BatteryInfo GetBatteryInfo();

        OpenNETCF.Net.StrengthType GetSignalStrength(string NetworkName);
    }

    /// <summary>
    /// Vytváří čtečku terminálu.
    /// </summary>
    public static class Scanner
    {
        public static IScanner CreateScanner()
        {
            // Each call creates a new proxy instance.
            return new BHTProxy();
        }
    }

    public delegate void ActionReadScannerCodeHandler(object sender, ActionReadScannerCodeEventArgs e);

    public class ActionReadScannerCodeEventArgs : EventArgs
    {
        public ActionReadScannerCodeEventArgs(string scannerCode)
        {
            ScannerCode = scannerCode;
        }

        /// <summary>
        /// Set once in the constructor and read-only to handlers.
        /// </summary>
        public string ScannerCode { get; private set; }
    }

    /// <summary>
    /// Stav baterií: úroveň 1 (20 %) až 5 (100 %), 0 = neznámá nebo chybí.
    /// </summary>
    public class BatteryInfo
    {
        public int Battery_Count;
        public int Battery1_Status;
        public int Battery2_Status;
        public string Battery_StatusString;
    }
}
