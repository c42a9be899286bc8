/*
 * A DevExpress user control that lets the user pick an Ixveren Service already configured on the
 * server and produces child projects placed in a subfolder of that service's directory. The
 * constructor fills a lookup editor with the server's Ixveren Service projects, keyed by
 * ClientProjectID. GetValues and EditValues read the selected key, find that service again in
 * Server.Projects and build the path from the service directory plus the project type's
 * DirectoryName. ValidateProcess, shared by the install, add and edit checks, resets ErrorList and
 * requires a selection. For the two portal types it also offers to uninstall the other portal type
 * already configured at that same path.
 */
using AtualizadorForm.Interfaces;
using PelsaRel;
using PelsaRel.Constantes;
using PelsaRel.Handlers;
using PelsaRel.Models;
using PelsaRel.Models.ClientProjects;
using DevExpress.XtraEditors;
using Inside.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Linq;

namespace AtualizadorForm.ProjectsComponent.DevExp {
    public class NewIxverenChildComponentDev : XtraUserControl, IProjectComponent {

        /// <summary>
        /// Replaced by a fresh list on every ValidateProcess call, so it only holds the errors from
        /// the latest validation.
        /// </summary>
        public List<ClientProjectError> ErrorList { get; private set; }

        private readonly ApplicationController controller;
        /// <summary>
        /// Resolved once from the constructor's projectId; its DirectoryName is the subfolder
        /// created under the chosen service.
        /// </summary>
        private readonly ClientProjectsTypes _projectType;

        private System.ComponentModel.IContainer components;
        private LookUpEdit cbxIxverenService;

        public NewIxverenChildComponentDev(string projectId) {

            InitializeComponent();

            controller = ApplicationController.Instancia;

            _projectType = ClientProjectsTypes.GetType(projectId);
            ErrorList = new List<ClientProjectError>();

            var projectList = new Dictionary<string, string>();
            // Only projects whose ProjectID is the Ixveren Service type are listed, each shown as
            // SiteName:Port, so a site "Main" on port 8080 appears as "Main:8080"; Dictionary.Add
            // throws if two share a ClientProjectID.
            controller.Server.Projects.Where(p => p.ProjectID == ClientProjectsTypes.IXVEREN_SERVICE.Id).ToList()
                .ForEach(i => {
                    APIClientProject project = i as APIClientProject;
                    projectList.Add(project.ClientProjectID, $"{project.SiteName}:{project.Port}");
                });

            // A bound Dictionary exposes KeyValuePair items, so Key and Value are the member
            // names, and EditValue ends up holding the selected ClientProjectID.
            cbxIxverenService.Properties.ValueMember = "Key";
            cbxIxverenService.Properties.DisplayMember = "Value";
            cbxIxverenService.Properties.DataSource = projectList;

            cbxIxverenService.Properties.PopulateColumns();
            // Overrides the designer's 4 rows so the drop-down is as tall as the number of
            // services.
            cbxIxverenService.Properties.DropDownRows = projectList.Count();
        }

        public void EditValues(ClientProject clientProject) {
            // The service is looked up again by id instead of being kept from the constructor, and
            // an id not found in Server.Projects throws with the id in the message.
            string ixverenServiceID = cbxIxverenService.EditValue.ToString();
            ClientProject ixverenService = ApplicationController.Instancia.Server.Projects.Find(p => p.ClientProjectID == ixverenServiceID);
            if (ixverenService == null)
                throw new Exception($"Não foi possível encontrar uma instância do Ixveren Service com o Id \"{ixverenServiceID}\"");

            (clientProject as IxverenChildProject).SetDirectoryPath(
                $@"{ixverenService.DirectoryPath}\{_projectType.DirectoryName}"
                );
        }

        public ClientProject GetValues() {
            string ixverenServiceID = cbxIxverenService.EditValue.ToString();
            ClientProject ixverenService = ApplicationController.Instancia.Server.Projects.Find(p => p.ClientProjectID == ixverenServiceID);
            if (ixverenService == null)
                throw new Exception($"Não foi possível encontrar uma instância do Ixveren Service com o Id \"{ixverenServiceID}\"");

            // Same derivation as EditValues, wrapped in a new IxverenChildProject of this
            // control's type.
            var dir = $@"{ixverenService.DirectoryPath}\{_projectType.DirectoryName}";
            return new IxverenChildProject(_projectType.Id, dir);
        }

        public void SetValues(ClientProject project) {
        }

        public bool ValidateToInstall(ClientProject project) => ValidateProcess(project);

        public bool ValidateToAdd(ClientProject project) => ValidateProcess(project);

        private bool ValidateProcess(ClientProject project) {
            ErrorList = new List<ClientProjectError>();

            // With no selection, validation fails at once with a single error, before any lookup.
            if (cbxIxverenService.EditValue == null) {
                ErrorList.Add(new ClientProjectError("Ixveren Service", "É necessário informar em qual IxverenService o produto será instalado."));
                return false;
            }

            string ixverenServiceID = cbxIxverenService.EditValue.ToString();
            ClientProject ixverenService = ApplicationController.Instancia.Server.Projects.Find(p => p.ClientProjectID == ixverenServiceID);
            // The path this project would occupy, compared case-insensitively below to find the
            // other portal type installed at the same location.
            string dir = $@"{ixverenService.DirectoryPath}\{_projectType.DirectoryName}";

            // PORTAL and PORTAL_NEW exclude each other at one path. Declining the replacement
            // records "Processo cancelado." and fails. Accepting uninstalls the existing one
            // through ProjectHandlerFactory before validation continues.
            if (project.ProjectID.Equals(ClientProjectsTypes.PORTAL.Id)) {
                var configPortalNew = controller.Server.Projects.FirstOrDefault(p => p.ProjectID.Equals(ClientProjectsTypes.PORTAL_NEW.Id) && p.DirectoryPath.ToLower().Equals(dir.ToLower()));
                if (configPortalNew != null) {
                    var message = $"O cliente esta configurado com o '{ClientProjectsTypes.PORTAL_NEW.Name}''.\r\nDeseja substitui-lo pelo '{ClientProjectsTypes.PORTAL.Name}?";

                    if (CustomDialog.ShowQuestion(this, message) != System.Windows.Forms.DialogResult.Yes) {
                        ErrorList.Add(new ClientProjectError(ClientProjectsTypes.PORTAL.Name, "Processo cancelado."));
                        return false;
                    }

                    new ProjectHandlerFactory(controller.Server, configPortalNew)
                        .Uninstall();
                }
            }

            if (project.ProjectID.Equals(ClientProjectsTypes.PORTAL_NEW.Id)) {
                var configPortal = controller.Server.Projects.FirstOrDefault(p => p.ProjectID.Equals(ClientProjectsTypes.PORTAL.Id) && p.DirectoryPath.ToLower().Equals(dir.ToLower()));
                if (configPortal != null) {
                    var message = $"O cliente esta configurado com o '{ClientProjectsTypes.PORTAL.Name}''.\r\nDeseja substitui-lo pelo '{ClientProjectsTypes.PORTAL_NEW.Name}?";
                    
                    if (CustomDialog.ShowQuestion(this, message) != System.Windows.Forms.DialogResult.Yes) {
                        ErrorList.Add(new ClientProjectError(ClientProjectsTypes.PORTAL_NEW.Name, "Processo cancelado."));
                        return false;
                    }

                    new ProjectHandlerFactory(controller.Server, configPortal)
                        .Uninstall();
                }
            }

            // Every error above returns false at once, so the list is empty when this line is
            // reached and the result is true.
            return !ErrorList.Any();
        }

        public bool ValidateToEdit(ClientProject project) => ValidateProcess(project);

        /// <summary>
        /// Only DataBase and DirectoryPath are compared with OriginalState; changes to any other
        /// field do not count as a modification.
        /// </summary>
        public bool IsModified(ClientProject project) {
            if (project.DataBase != project.OriginalState.DataBase) return true;
            if (project.DirectoryPath != project.OriginalState.DirectoryPath) return true;
            return false;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            cbxIxverenService = new LookUpEdit();
            ((System.ComponentModel.ISupportInitialize)cbxIxverenService.Properties).BeginInit();
            SuspendLayout();

            cbxIxverenService.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbxIxverenService.Location = new System.Drawing.Point(3, 6);
            cbxIxverenService.Name = "cbxIxverenService";
            cbxIxverenService.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            cbxIxverenService.Properties.Appearance.Options.UseFont = true;
            cbxIxverenService.Properties.AutoHeight = false;
            cbxIxverenService.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
                new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
            });
            cbxIxverenService.Properties.DropDownRows = 4;
            cbxIxverenService.Properties.NullText = "Selecione um IxverenService";
            cbxIxverenService.Properties.ShowFooter = false;
            cbxIxverenService.Properties.ShowHeader = false;
            cbxIxverenService.Size = new System.Drawing.Size(400, 49);
            cbxIxverenService.TabIndex = 0;

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(cbxIxverenService);
            Name = "NewIxverenChildComponentDev";
            Size = new System.Drawing.Size(406, 60);
            ((System.ComponentModel.ISupportInitialize)cbxIxverenService.Properties).EndInit();
            ResumeLayout(false);
        }
    }
}
