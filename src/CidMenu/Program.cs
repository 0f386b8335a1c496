using System;
using System.Windows.Forms;
using Scanner.InterfaceDevice;

namespace CidMenu
{
    static class Program
    {
        /// <summary>
        /// Start programu: čtečka terminálu a hlavní menu.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The scanner is created first and handed to the main form; Run returns when that form
            // closes.
            IScanner scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
            Application.Run(new FormCidMenu(scanner));
        }
    }
}
