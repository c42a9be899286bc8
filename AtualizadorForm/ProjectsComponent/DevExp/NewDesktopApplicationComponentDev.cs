/*
 * Provides the input panel for a desktop application project, keyed by the project id given to the
 * constructor. GetValues builds a new DesktopApplicationProject from the folder picked in the
 * selector. EditValues instead points an existing project at a temp path built from the id. All
 * three validation methods accept any project, and only DataBase is checked for changes.
 */
using AtualizadorForm.Components;
using AtualizadorForm.Components.DevExp;
using AtualizadorForm.Interfaces;
using PelsaRel.Models;
using PelsaRel.Models.ClientProjects;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;


namespace AtualizadorForm.ProjectsComponent.DevExp
{
    public class NewDesktopApplicationComponentDev : XtraUserControl, IProjectComponent
    {
        public List<ClientProjectError> ErrorList { get; private set; }

        private readonly string ProjectId;

        private IContainer components;
        private TextEdit txtTempPath;
        private SelectFolderComponentDev selectFolderComponentDev;
        private Label lblCaminhoDest;

        public NewDesktopApplicationComponentDev(string projectId)
        {
            InitializeComponent();

            ProjectId = projectId;
            // For id "App1" this gives "%TEMP%\App1"; the variable is not expanded here, and the
            // box starts hidden.
            txtTempPath.Text = Path.Combine("%TEMP%", projectId);
            ErrorList = new List<ClientProjectError>();
        }

        /// <summary>
        /// Any existing directory is replaced by the temporary path; a project that is not a
        /// DesktopApplicationProject throws.
        /// </summary>
        public void EditValues(ClientProject clientProject)
        {
            (clientProject as DesktopApplicationProject).SetDirectoryPath(Path.Combine("%TEMP%", ProjectId));
        }

        public ClientProject GetValues()
        {
            // Caso o usuário não tenha selecionado nada.
            if (selectFolderComponentDev.SelectedPath == null)
                selectFolderComponentDev.SetSelectedPath(string.Empty);

            // The project takes the stored ProjectId and whatever path the selector holds after
            // the null check above.
            return new DesktopApplicationProject(ProjectId, selectFolderComponentDev.SelectedPath);
        }

        public void SetValues(ClientProject project)
        {
            // The directory goes only to the hidden temp-path box; the folder selector keeps its
            // current path.
            txtTempPath.EditValue = project.DirectoryPath;
        }

        public bool ValidateToAdd(ClientProject project)
        {
            return true;
        }

        public bool ValidateToInstall(ClientProject project)
        {
            return true;
        }

        public bool ValidateToEdit(ClientProject project)
        {
            return true;
        }

        public bool IsModified(ClientProject project)
        {
            // A changed directory path alone does not mark the project as modified.
            if (project.DataBase != project.OriginalState.DataBase)
                return true;

            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.txtTempPath = new TextEdit();
            this.selectFolderComponentDev = new SelectFolderComponentDev();
            this.lblCaminhoDest = new Label();
            ((ISupportInitialize)(this.txtTempPath.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // txtTempPath
            // 
            this.txtTempPath.Location = new Point(3, 6);
            this.txtTempPath.Name = "txtTempPath";
            this.txtTempPath.Properties.AdvancedModeOptions.Label = "Arquivos Temporários";
            this.txtTempPath.Properties.Appearance.Font = new Font("Segoe UI Semibold", 8.25F, FontStyle.Bold);
            this.txtTempPath.Properties.Appearance.Options.UseFont = true;
            this.txtTempPath.Properties.AutoHeight = false;
            this.txtTempPath.Properties.ReadOnly = true;
            this.txtTempPath.Properties.UseAdvancedMode = DefaultBoolean.True;
            this.txtTempPath.Size = new Size(400, 50);
            this.txtTempPath.TabIndex = 0;
            this.txtTempPath.Visible = false;
            // 
            // selectFolderComponentDev
            // 
            this.selectFolderComponentDev.AlertDescription = null;
            this.selectFolderComponentDev.Location = new Point(3, 100);
            this.selectFolderComponentDev.Name = "selectFolderComponentDev";
            this.selectFolderComponentDev.Size = new Size(400, 59);
            this.selectFolderComponentDev.TabIndex = 3;
            // 
            // lblCaminhoDest
            // 
            this.lblCaminhoDest.AutoSize = true;
            this.lblCaminhoDest.Location = new Point(3, 73);
            this.lblCaminhoDest.Name = "lblCaminhoDest";
            this.lblCaminhoDest.Size = new Size(173, 13);
            this.lblCaminhoDest.TabIndex = 4;
            this.lblCaminhoDest.Text = "Informe o destino de instalação:";
            // 
            // NewDesktopApplicationComponentDev
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.lblCaminhoDest);
            this.Controls.Add(this.selectFolderComponentDev);
            this.Controls.Add(this.txtTempPath);
            this.Name = "NewDesktopApplicationComponentDev";
            this.Size = new Size(406, 161);
            ((ISupportInitialize)(this.txtTempPath.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
