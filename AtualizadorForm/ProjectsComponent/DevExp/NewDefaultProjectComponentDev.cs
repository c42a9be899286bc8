/*
 * Handles a project described only by an install folder. It builds or updates a plain
 * ClientProject with the given id and the selected path, loads a project's path into a folder
 * selector that it then locks, and validates that a folder has been chosen.
 */
using PelsaRel.Models;
using System.Collections.Generic;
using System.Linq;

namespace AtualizadorForm.ProjectsComponent.DevExp
{
    public partial class NewDefaultProjectComponentDev : DevExpress.XtraEditors.XtraUserControl, Interfaces.IProjectComponent
    {
        private readonly string ProjectId;

        public NewDefaultProjectComponentDev(string projectId)
        {
            InitializeComponent();
            ProjectId = projectId;

            ErrorList = new List<ClientProjectError>();
        }

        public List<ClientProjectError> ErrorList { get; private set; }

        public void EditValues(ClientProject clientProject)
        {
            // Changes the given project in place rather than returning a new one, and sets the id
            // as well as the path.
            clientProject
                .SetProjectID(ProjectId)
                .SetDirectoryPath(selectFolderComponent.SelectedPath);
        }

        public ClientProject GetValues()
        {
            return new ClientProject().SetProjectID(ProjectId).SetDirectoryPath(selectFolderComponent.SelectedPath);
        }

        public void SetValues(ClientProject project)
        {

            selectFolderComponent.SetSelectedPath(project.DirectoryPath);
            // The folder cannot be changed once a project is loaded.
            selectFolderComponent.Enabled = false;
        }

        public bool ValidateToAdd(ClientProject project)
        {
            return ValidateProcess();
        }

        public bool ValidateToInstall(ClientProject project)
        {
            return ValidateProcess();
        }

        public bool IsModified(ClientProject project)
        {
            // Only the directory path counts as a change.
            if (project.DirectoryPath != project.OriginalState.DirectoryPath)
            {
                return true;
            }

            return false;
        }

        public bool ValidateToEdit(ClientProject project)
        {
            // Editing never fails here and leaves ErrorList as it was.
            return true;
        }

        private bool ValidateProcess()
        {
            // Add and install share this single rule; the list is rebuilt on each call.
            ErrorList = new List<ClientProjectError>();
            if (string.IsNullOrEmpty(selectFolderComponent.SelectedPath))
            {
                ErrorList.Add(new ClientProjectError("Pasta", "O caminho de instalação é obrigatório."));
            }

            return !ErrorList.Any();
        }
    }
}
