/*
 * Downloads and launches a newer setup of this program from a small fixed dialog, then closes it.
 * The download starts only after the form is shown. Each percentage it reports goes to the
 * progress panel. When it completes, the form either shows the error message or sets the bar to
 * 100 and calls AppCmd.UpdateAtualizadorForm. The form closes after either outcome.
 */
using DevExpress.XtraEditors;
using Inside.Windows.Forms;
using PelsaRel.Controllers;
using PelsaRel.Models;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AtualizadorForm.Components.DevExp
{
    /// <summary>
    /// Shown instead of the main window when a newer version of this program is published: it
    /// downloads the setup, starts it and closes.
    /// </summary>
    public class AtualizadorFormComponentDev : XtraForm
    {
        private readonly LabelControl lblTitulo;
        private readonly ProgressBarComponentDev progressBarComponentDev;

        public AtualizadorFormComponentDev()
        {
            lblTitulo = new LabelControl { Text = "Uma nova versão do Atualizador está disponível.", Location = new Point(12, 12), AutoSize = true };
            lblTitulo.Appearance.Font = new Font("Segoe UI Semibold", 10F, FontStyle.Bold);
            progressBarComponentDev = new ProgressBarComponentDev { Location = new Point(12, 40) };
            Controls.Add(lblTitulo);
            Controls.Add(progressBarComponentDev);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(424, 100);
            Text = "Atualizando o Atualizador Northwind";
            // Hooking Shown means the download begins after the window is first displayed, not
            // while the form is still being built.
            Shown += AtualizadorFormComponentDev_Shown;
        }

        private void AtualizadorFormComponentDev_Shown(object sender, EventArgs e)
        {
            // Sets the bar to 0 with its caption before the first progress report arrives.
            progressBarComponentDev.Update(0, "Baixando atualização");
            FilesController.DownloadForm((s, args) =>
            {
                // A non-null Error takes the failure branch, and the installer is not started.
                if (args.Error != null)
                {
                    CustomDialog.ShowError(this, "Não foi possível baixar a atualização:\n" + args.Error.Message);
                }
                else
                {
                    progressBarComponentDev.Update(100, "Iniciando a instalação");
                    AppCmd.UpdateAtualizadorForm();
                }
                // Reached on both branches, so a failed download also ends the form once the error
                // dialog is dismissed.
                Close();
            }, p => progressBarComponentDev.Update(p, $"Baixando atualização ({p}%)"));
        }
    }
}
