/*
 * Collects an install folder and an instance name for a setup-exe project and checks them. The
 * host form calls SetValues to preload and lock an existing project. It calls GetValues to build a
 * new SetupExeProject from the inputs, and calls the Validate methods before installing, adding or
 * editing. After install or add validation, ErrorList holds the problems from the latest run.
 */
using AtualizadorForm.Components.DevExp;
using AtualizadorForm.Interfaces;
using DevExpress.XtraEditors;
using PelsaRel.Models;
using PelsaRel.Models.ClientProjects;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace AtualizadorForm.ProjectsComponent.DevExp
{
    /// <summary>
    /// Panel for setup-exe products: the install folder and the instance name.
    /// </summary>
    public class NewSetupExeProjectComponentDev : XtraUserControl, IProjectComponent
    {
        private readonly string ProjectId;
        private readonly SelectFolderComponentDev selectFolderComponentDev;
        private readonly TextEdit txtInstanceName;

        public NewSetupExeProjectComponentDev(string projectId)
        {
            ProjectId = projectId;
            // Starts empty, so a host that reads the errors before any validation gets an empty
            // list instead of null.
            ErrorList = new List<ClientProjectError>();

            selectFolderComponentDev = new SelectFolderComponentDev { Location = new Point(3, 3), Size = new Size(400, 56) };
            txtInstanceName = new TextEdit { Location = new Point(3, 65), Size = new Size(400, 34) };
            txtInstanceName.Properties.AdvancedModeOptions.Label = "Nome da Instância";
            txtInstanceName.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            Controls.Add(selectFolderComponentDev);
            Controls.Add(txtInstanceName);
            Name = "NewSetupExeProjectComponentDev";
            Size = new Size(406, 105);
        }

        public List<ClientProjectError> ErrorList { get; private set; }

        public ClientProject GetValues()
            => new SetupExeProject(ProjectId, selectFolderComponentDev.SelectedPath).SetInstanceName(txtInstanceName.Text);

        /// <summary>
        /// Folder and instance name are shown read-only when editing, so nothing changes here.
        /// </summary>
        public void EditValues(ClientProject clientProject)
        {
        }

        public void SetValues(ClientProject project)
        {
            selectFolderComponentDev.SetSelectedPath(project.DirectoryPath);
            selectFolderComponentDev.Enabled = false;
            // The cast gives null for a project that is not a SetupExeProject, and the box is then
            // left empty.
            txtInstanceName.Text = (project as SetupExeProject)?.InstanceName;
            txtInstanceName.Properties.ReadOnly = true;
        }

        public bool ValidateToInstall(ClientProject project) => ValidateProcess();

        public bool ValidateToAdd(ClientProject project) => ValidateProcess();

        /// <summary>
        /// Editing always passes here, so ErrorList keeps whatever the last install or add
        /// validation left in it.
        /// </summary>
        public bool ValidateToEdit(ClientProject project) => true;

        /// <summary>
        /// Only the database and the folder are compared with OriginalState, and the instance name
        /// plays no part in the result.
        /// </summary>
        public bool IsModified(ClientProject project)
            => project.DataBase != project.OriginalState.DataBase || project.DirectoryPath != project.OriginalState.DirectoryPath;

        private bool ValidateProcess()
        {
            // A fresh list on each run keeps errors from an earlier attempt from piling up.
            ErrorList = new List<ClientProjectError>();
            if (string.IsNullOrEmpty(selectFolderComponentDev.SelectedPath))
            {
                ErrorList.Add(new ClientProjectError("Pasta", "O caminho de instalação é obrigatório."));
            }
            // The name is checked for whitespace, but the path only for empty. A path of spaces
            // therefore passes, while a name of spaces fails.
            if (string.IsNullOrWhiteSpace(txtInstanceName.Text))
            {
                ErrorList.Add(new ClientProjectError("Nome da Instância", "Campo obrigatório."));
            }
            // True only with no errors. For example, an empty folder and a blank name add two
            // entries and return false.
            return !ErrorList.Any();
        }
    }
}
