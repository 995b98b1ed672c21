/*
 * Enables visual styles, turns off compatible text rendering by default, then runs MainForm on an
 * STA thread until it closes.
 */
using System;
using System.Windows.Forms;
using PDFFunctionsITXTSharp;
using Microsoft.Win32;

namespace PDFFilter
{
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
