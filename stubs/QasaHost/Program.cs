// Plain stand-in for the QASA host application: the program's start.
using System;
using System.Threading;
using System.Windows.Forms;

namespace QasaHost
{
    static class Program
    {
        /// <summary>
        /// Shows the host window; an error raised in a plug-in's form is shown in a message box.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.ThreadException += Application_ThreadException;
            Application.Run(new MainForm());
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            MessageBox.Show(e.Exception.Message, "QASA", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
