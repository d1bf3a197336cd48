/*
 * Runs the library as a standalone Windows Forms program, opening the transfer progress window
 * with empty arguments and the same two flags that the upload calls pass.
 */
using System;
using System.Windows.Forms;
using ALS;

namespace ALDOTNet2Dll
{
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
            Application.Run(new FTPUploader.ProgressForm("", "", "", "", false, true));
        }
    }
}
