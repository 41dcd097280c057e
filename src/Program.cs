using System;
using System.Windows.Forms;

namespace RemitoDeZalretia
{
    static class Program
    {
        /// <summary>
        /// Opens the main window, which holds the delivery-note report.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
