/*
 * Confirmation dialog for removing one client project. The prompt names the project by its
 * registered type name, or by its ID when no type matches, and shows the folder whose files go.
 * Confirming runs Uninstall through ProjectHandlerFactory against the current server, then closes
 * with DialogResult.OK. Cancel or Esc closes with DialogResult.Cancel.
 */
using DevExpress.XtraEditors;
using Inside.Windows.Forms;
using PelsaRel;
using PelsaRel.Constantes;
using PelsaRel.Handlers;
using PelsaRel.Models;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AtualizadorForm.ProjectsComponent.DevExp
{
    /// <summary>
    /// Asks before uninstalling the project: its files are deleted and it leaves the server.
    /// </summary>
    public class RemoveProjectFormDev : XtraForm
    {
        private readonly ClientProject project;
        private readonly LabelControl lblPergunta;
        private readonly SimpleButton btnConfirm;
        private readonly SimpleButton btnCancel;

        public RemoveProjectFormDev(ClientProject project)
        {
            this.project = project;
            // GetType can return null for an unregistered ID, and the raw ID is then shown
            // instead.
            var nome = ClientProjectsTypes.GetType(project.ProjectID)?.Name ?? project.ProjectID;
            lblPergunta = new LabelControl
            {
                Text = $"Deseja remover e desinstalar o projeto {nome}?\nOs arquivos em {project.DirectoryPath} serão eliminados.",
                Location = new Point(12, 12),
                Size = new Size(420, 50)
            };
            btnConfirm = new SimpleButton { Text = "DESINSTALAR", Location = new Point(210, 70), Size = new Size(106, 31) };
            btnConfirm.Click += BtnConfirm_Click;
            // Setting DialogResult on the button closes the modal form with Cancel without a click
            // handler.
            btnCancel = new SimpleButton { Text = "CANCELAR", Location = new Point(326, 70), Size = new Size(106, 31), DialogResult = DialogResult.Cancel };
            Controls.AddRange(new Control[] { lblPergunta, btnConfirm, btnCancel });
            // Binds the Esc key to the same cancel button.
            CancelButton = btnCancel;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(444, 113);
            Text = "Remover/Desinstalar Projeto";
        }

        private void BtnConfirm_Click(object sender, EventArgs e)
        {
            try
            {
                new ProjectHandlerFactory(ApplicationController.Instancia.Server, project).Uninstall();
                CustomDialog.ShowInformation(this, "Projeto removido com sucesso!");
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // On failure the dialog stays open, so the user can retry or cancel.
                CustomDialog.ShowInformation(this, "Descrição do Problema:\n" + ex.Message);
            }
        }
    }
}
