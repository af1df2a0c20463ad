using System;
using System.Windows.Forms;

namespace PriviNo
{
    /// <summary>
    /// Main is STAThread because Windows Forms and COM objects need a single-threaded apartment.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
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
