/*
 * Starts the Windows Forms application with visual styles and GDI text rendering, running frmMain
 * as main window until it closes.
 */
using System;
using System.Windows.Forms;

namespace QuavaRo
{
    static class Program
    {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmMain());
        }
    }
}
