/*
 * Entry point that runs the main form on a single-threaded apartment thread until it closes.
 */
using System;
using System.Windows.Forms;

namespace AtualizadorForm
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.Run(new FrmPrincipal());
        }
    }
}
