/*
 * Starts the message loop with FormMain as the main window; STAThread is required by Windows
 * Forms.
 */
using System;
using System.Windows.Forms;

namespace SuperDownloader
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new FormMain());
        }
    }
}
