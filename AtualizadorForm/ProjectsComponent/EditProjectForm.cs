/*
 * Dialog that edits one installed project in place. It combines a database lookup with the panel
 * for the project's type, which is preloaded through SetValues. The progress bar and buttons are
 * placed beneath the panel. Confirm writes the chosen database onto the project, asks the panel to
 * validate and apply its fields, and stops when nothing differs from OriginalState. Otherwise it
 * runs the handler's Edit, which reports progress and then a success flag with a message. The
 * project object is changed before validation, so the chosen database remains on it even when the
 * save is refused.
 */
using AtualizadorForm.Components.DevExp;
using AtualizadorForm.Interfaces;
using AtualizadorForm.ProjectsComponent.DevExp;
using DevExpress.XtraEditors;
using Inside.Windows.Forms;
using PelsaRel;
using PelsaRel.Constantes;
using PelsaRel.Enums;
using PelsaRel.Handlers;
using PelsaRel.Models;
using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace AtualizadorForm.ProjectsComponent
{
    /// <summary>
    /// Edits an installed project: its database and the fields of its type's panel. Only a
    /// modified project is saved, through its handler's Edit.
    /// </summary>
    public class EditProjectForm : XtraForm
    {
        private readonly ClientProject project;
        private readonly ApplicationController controller;
        private readonly IProjectComponent control;
        private readonly LookUpEdit cbxDataBase;
        private readonly ProgressBarComponentDev progressBarComponentDev;
        private readonly SimpleButton btnConfirm;
        private readonly SimpleButton btnCancel;

        public EditProjectForm(ClientProject project)
        {
            this.project = project;
            controller = ApplicationController.Instancia;
            // May be null for an ID with no registered type. The switch then falls to the default
            // panel and the title uses the raw ID.
            var projectType = ClientProjectsTypes.GetType(project.ProjectID);

            // The panel is chosen the way NewProjectFormDev chooses it for a new project.
            switch (projectType?.Type)
            {
                case ProjectTypes.API:
                    control = new NewApiProjectComponentDev(project.ProjectID, false);
                    break;
                case ProjectTypes.IXVEREN_CHILD:
                    control = new NewIxverenChildComponentDev(project.ProjectID);
                    break;
                case ProjectTypes.SETUPEXE:
                    control = new NewSetupExeProjectComponentDev(project.ProjectID);
                    break;
                case ProjectTypes.DESKTOP_APPLICATION:
                    control = new NewDesktopApplicationComponentDev(project.ProjectID);
                    break;
                // Covers unregistered IDs as well as any type not listed above.
                default:
                    control = new NewDefaultProjectComponentDev(project.ProjectID);
                    break;
            }
            // Loads the project's current values into the panel before the panel is placed on the
            // form.
            control.SetValues(project);

            var titulo = new LabelControl { Text = "Editar " + (projectType?.Name ?? project.ProjectID), Location = new Point(12, 12), AutoSize = true };
            titulo.Appearance.Font = new Font("Segoe UI Semibold", 12F, FontStyle.Bold);
            cbxDataBase = new LookUpEdit { Location = new Point(12, 44), Size = new Size(406, 22) };
            cbxDataBase.Properties.ValueMember = "Key";
            cbxDataBase.Properties.DisplayMember = "Value";
            // Keyed by database Id, with ToShow().Name displayed. ToDictionary throws if two
            // databases share an Id.
            cbxDataBase.Properties.DataSource = controller.Server.DataBases.ToDictionary(db => db.Id, db => db.ToShow().Name);
            cbxDataBase.Properties.PopulateColumns();
            cbxDataBase.Properties.Columns["Value"].Caption = "Name";
            // Preselects the database the project is linked to by its Id.
            cbxDataBase.EditValue = project.DataBase;

            var painel = (Control)control;
            painel.Location = new Point(12, 76);
            // Everything below is placed relative to the panel's bottom, so the panel's height
            // sets the form's height. For example, a setup-exe panel of height 105 at y 76 ends at
            // 181, giving y 189, buttons at 245 and a client height of 288.
            var y = painel.Bottom + 8;
            // Hidden until a save starts.
            progressBarComponentDev = new ProgressBarComponentDev { Location = new Point(12, y), Visible = false };
            btnConfirm = new SimpleButton { Text = "CONFIRMAR", Location = new Point(196, y + 56), Size = new Size(106, 31) };
            btnConfirm.Click += BtnConfirm_Click;
            btnCancel = new SimpleButton { Text = "CANCELAR", Location = new Point(312, y + 56), Size = new Size(106, 31) };
            btnCancel.Click += (s, e) => Close();

            Controls.AddRange(new Control[] { titulo, cbxDataBase, painel, progressBarComponentDev, btnConfirm, btnCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(430, y + 99);
            // Scaled with the font like the designer-made panels it hosts.
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Text = "Editar Projeto";
        }

        private void BtnConfirm_Click(object sender, EventArgs e)
        {
            try
            {
                // The lookup's value is the database Id, or null when nothing is selected.
                project.SetDataBase((string)cbxDataBase.EditValue);
                // Errors come from the panel's ErrorList, which its ValidateToEdit is expected to
                // fill.
                if (!control.ValidateToEdit(project))
                {
                    var sb = new StringBuilder(@"Verifique os erros abaixo para continuar:" + "\n\n");
                    foreach (ClientProjectError er in control.ErrorList)
                    {
                        sb.AppendFormat(@"(" + er.FieldDescription + ") " + er.ErrorDescription + "\n");
                    }
                    CustomDialog.ShowInformation(this, sb.ToString());
                    return;
                }

                // Applies the panel's fields to the project, so IsModified can compare them with
                // OriginalState.
                control.EditValues(project);
                if (!control.IsModified(project))
                {
                    CustomDialog.ShowInformation(this, "Nenhuma alteração foi feita no projeto.");
                    return;
                }

                // Both buttons stay off while Edit runs. They come back only on failure, because
                // success closes the form.
                btnConfirm.Enabled = false;
                btnCancel.Enabled = false;
                progressBarComponentDev.Visible = true;
                // The first callback gets the outcome and a message, and the second gets a caption
                // and a value for the progress bar.
                new ProjectHandlerFactory(controller.Server, project).Edit((sucesso, resultado) =>
                {
                    if (sucesso)
                    {
                        CustomDialog.ShowInformation(this, "Projeto alterado com sucesso!");
                        Close();
                        return;
                    }
                    CustomDialog.ShowInformation(this, resultado + "\nPara mais informações, acesse o arquivo de LOG.");
                    btnConfirm.Enabled = true;
                    btnCancel.Enabled = true;
                }, (texto, valor) => progressBarComponentDev.Update(valor, texto));
            }
            catch (Exception ex)
            {
                // Reached when something throws before or while Edit starts, so the buttons are
                // re-enabled for another try.
                CustomDialog.ShowInformation(this, "Descrição do Problema:\n" + ex.Message);
                btnConfirm.Enabled = true;
                btnCancel.Enabled = true;
            }
        }
    }
}
