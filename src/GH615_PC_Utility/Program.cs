using System;
using System.Windows.Forms;

namespace GH615_PC_Utility
{
    static class Program
    {
        /// <summary>
        /// The program's start: the login screen, which opens the main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new LoginForm());
        }
    }
}
