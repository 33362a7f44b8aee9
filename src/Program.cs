using System;
using System.IO;
using System.Windows.Forms;

namespace Direcscape
{
    static class Program
    {
        /// <summary>
        /// Opens the main window on the folder given as the first argument, else the current one.
        /// </summary>
        [STAThread]
        static void Main(String[] args)
        {
            Application.EnableVisualStyles();
            Application.Run(new MainForm(args.Length > 0 ? args[0] : Directory.GetCurrentDirectory()));
        }
    }
}
