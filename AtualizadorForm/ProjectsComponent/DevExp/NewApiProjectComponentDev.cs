/*
 * Edits an API-type client project. It builds an APIClientProject from the site name, the http
 * port, the folder and the optional subdomain fields, and it loads those fields back from an
 * existing project. It also validates them before a project is added, installed or edited. Each
 * Validate method rebuilds ErrorList and returns true only when the list stays empty, so callers
 * should read ErrorList after the call. Add and install share ValidateProcess: for add, IIS must
 * already hold the site and port, and for install it must not. Edit checks the fields against the
 * project's OriginalState.
 */
using PelsaRel.Models;
using PelsaRel.Models.ClientProjects;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace AtualizadorForm.ProjectsComponent.DevExp
{
    public partial class NewApiProjectComponentDev : DevExpress.XtraEditors.XtraUserControl, Interfaces.IProjectComponent
    {
        /// <summary>
        /// Identifier given at construction and stamped on every project that GetValues builds; no
        /// control on the form changes it.
        /// </summary>
        private readonly string ProjectId;

        public NewApiProjectComponentDev(string projectId, bool newInstalation)
        {
            InitializeComponent();
            ProjectId = projectId;

            // Starts empty so ErrorList is not null before the first validation runs.
            ErrorList = new List<ClientProjectError>();
        }

        public List<ClientProjectError> ErrorList { get; private set; }

        public PelsaRel.Models.ClientProject GetValues()
        {
            // An empty http port box becomes 0 instead of reaching Convert.ToInt32 with an empty
            // string. When the checkbox is off, the subdomain name is stored as empty and the port
            // as 0, whatever the boxes hold; for example, unchecked with 8443 typed gives
            // SubdomainPort 0.
            return new APIClientProject(ProjectId, txtSiteName.Text, Convert.ToInt32(string.IsNullOrEmpty(txtUPort.Text) ? "0" : txtUPort.Text), selectFolderComponentDev.SelectedPath)
                .SetUseSubdomain(cbxUseSubdomain.Checked)
                .SetSubdomainName(cbxUseSubdomain.Checked ? txtSubdomainName.Text : string.Empty)
                .SetSubdomainPort((cbxUseSubdomain.Checked && !string.IsNullOrEmpty(txtSubdomainPort.Text)) ? Convert.ToInt32(txtSubdomainPort.Text) : 0);
        }

        /// <summary>
        /// Mutates the passed project in place and assumes it is an APIClientProject; as in
        /// GetValues, an empty port box becomes 0.
        /// </summary>
        public void EditValues(ClientProject clientProject)
        {
            (clientProject as APIClientProject).
                SetSiteName(txtSiteName.Text)
                .SetPort(Convert.ToInt32(string.IsNullOrEmpty(txtUPort.Text) ? "0" : txtUPort.Text))
                .SetUseSubdomain(cbxUseSubdomain.Checked)
                .SetSubdomainName(cbxUseSubdomain.Checked ? txtSubdomainName.Text : string.Empty)
                .SetSubdomainPort((cbxUseSubdomain.Checked && !string.IsNullOrEmpty(txtSubdomainPort.Text)) ? Convert.ToInt32(txtSubdomainPort.Text) : 0);
        }

        public void SetValues(ClientProject project)
        {
            // Hard cast, so a project that is not an APIClientProject throws InvalidCastException
            // here.
            var proj = (APIClientProject)project;

            selectFolderComponentDev.SetSelectedPath(proj.DirectoryPath);
            // The folder cannot be changed once an existing project is loaded.
            selectFolderComponentDev.Enabled = false;
            txtSiteName.Text = proj.SiteName;
            txtUPort.Text = proj.Port.ToString();
            txtSubdomainName.Text = proj.SubdomainName;
            txtSubdomainPort.Text = proj.SubdomainPort.ToString();
            // Set last. When the value changes, CheckedChanged enables or disables the subdomain
            // boxes to match. The boxes start disabled, so a project with UseSubdomain false
            // leaves them disabled even though no event fires.
            cbxUseSubdomain.Checked = proj.UseSubdomain;
        }

        public bool ValidateToAdd(ClientProject project)
        {
            // Adding registers an already installed product, so the site name and port must
            // already exist in IIS.
            return ValidateProcess(false);
        }

        public bool ValidateToInstall(ClientProject project)
        {
            // Installing creates the site, so the name and ports must be free.
            return ValidateProcess(true);
        }
        public bool ValidateToEdit(ClientProject project)
        {
            return ValidateEditProcess(project);
        }

        private bool ValidateEditProcess(ClientProject project)
        {
            // Values are compared with the state before editing, so a name or port left unchanged
            // is not reported as taken by the project's own site.
            var originalProject = (APIClientProject)project.OriginalState;

            ErrorList = new List<ClientProjectError>();
            // The trimmed name must be at least 3 characters. The IIS lookup runs only when that
            // check passes and the name differs from the original, so at most one site-name error
            // is added.
            if (string.IsNullOrEmpty(txtSiteName.Text.Trim()) || txtSiteName.Text.Trim().Length < 3)
            {
                ErrorList.Add(new ClientProjectError("Nome do Site", "Campo obrigatório. Tamanho mínimo 3 caracteres."));
            }
            else if (txtSiteName.Text != originalProject.SiteName && AppCmd.SiteIsAvailable(txtSiteName.Text) == false)
            {
                ErrorList.Add(new ClientProjectError("Nome do Site", "O nome do site informado já está em uso no IIS."));
            }

            // The http port is checked only when no subdomain is used. The empty test comes first,
            // so Convert.ToInt32 is not reached for an empty box; 442 fails and 443 passes.
            if (!cbxUseSubdomain.Checked && (string.IsNullOrEmpty(txtUPort.Text.Trim()) || Convert.ToInt32(txtUPort.Text) < 443))
            {
                ErrorList.Add(new ClientProjectError("Porta", "Campo obrigatório. Porta deve ser maior do que 442."));
            }
            else if (!cbxUseSubdomain.Checked && Convert.ToInt32(txtUPort.Text) != originalProject.Port && AppCmd.PortIsAvailable(Convert.ToInt32(txtUPort.Text)) == false)
            {
                ErrorList.Add(new ClientProjectError("Porta", "A porta informada já está em uso por outro processo."));
            }

            // With a subdomain the http port box is not checked. The subdomain name needs 3
            // trimmed characters, and the subdomain port must be at least 443, must differ from a
            // typed http port and, if changed, must be free.
            if (cbxUseSubdomain.Checked)
            {
                if (string.IsNullOrEmpty(txtSubdomainName.Text.Trim()) || txtSubdomainName.Text.Trim().Length < 3)
                {
                    ErrorList.Add(new ClientProjectError("Nome do Dominio", "Campo obrigatório. Tamanho mínimo 3 caracteres."));
                }

                // The chained checks report one error per port; for example, 8443 for both ports
                // reports identical ports and skips the availability lookup.
                if (string.IsNullOrEmpty(txtSubdomainPort.Text.Trim()) || Convert.ToInt32(txtSubdomainPort.Text) < 443)
                {
                    ErrorList.Add(new ClientProjectError("Porta Dominio", "Campo obrigatório. Porta do dominio deve ser maior do que 442."));
                }
                else if (!string.IsNullOrEmpty(txtUPort.Text) && Convert.ToInt32(txtSubdomainPort.Text) == Convert.ToInt32(txtUPort.Text))
                {
                    ErrorList.Add(new ClientProjectError("Portas Identicas", "As portas do site e do domínio não podem ser iguais."));
                }
                else if (Convert.ToInt32(txtSubdomainPort.Text) != originalProject.SubdomainPort && AppCmd.PortIsAvailable(Convert.ToInt32(txtSubdomainPort.Text)) == false)
                {
                    ErrorList.Add(new ClientProjectError("Porta", "A porta informada já está em uso por outro processo."));
                }
            }

            return !ErrorList.Any();
        }

        /// <summary>
        /// Compares the edited project with OriginalState field by field and returns true at the
        /// first difference. DataBase is compared too, although no control on this component sets
        /// it.
        /// </summary>
        public bool IsModified(ClientProject project)
        {
            var newProject = (APIClientProject)project;
            var originalProject = (APIClientProject)project.OriginalState;

            if (newProject.DataBase != originalProject.DataBase)
            {
                return true;
            }

            if (newProject.DirectoryPath != originalProject.DirectoryPath)
            {
                return true;
            }

            if (newProject.SiteName != originalProject.SiteName)
            {
                return true;
            }

            if (newProject.Port != originalProject.Port)
            {
                return true;
            }

            if (newProject.SubdomainName != originalProject.SubdomainName)
            {
                return true;
            }

            if (newProject.SubdomainPort != originalProject.SubdomainPort)
            {
                return true;
            }

            if (newProject.UseSubdomain != originalProject.UseSubdomain)
            {
                return true;
            }

            return false;
        }

        private bool ValidateProcess(bool isNewInstall)
        {
            ErrorList = new List<ClientProjectError>();
            // Site-name rule: at least 3 trimmed characters; then, for install, the name must not
            // exist in IIS, and for add it must exist. Only the first failing branch is reported.
            if (string.IsNullOrEmpty(txtSiteName.Text.Trim()) || txtSiteName.Text.Trim().Length < 3)
            {
                ErrorList.Add(new ClientProjectError("Nome do Site", "Campo obrigatório. Tamanho mínimo 3 caracteres."));
            }
            else if (isNewInstall && AppCmd.SiteIsAvailable(txtSiteName.Text) == false)
            {
                ErrorList.Add(new ClientProjectError("Nome do Site", "O nome do site informado já está em uso no IIS."));
            }
            else if (!isNewInstall && AppCmd.SiteIsAvailable(txtSiteName.Text))
            {
                ErrorList.Add(new ClientProjectError("Nome do Site", "O nome do site informado não está em uso no IIS.\n Para adicionar um produto já instalado, o mesmo deve estar configurado no seu IIS."));
            }

            // Without a subdomain, the port rule mirrors the name rule: for install the port must
            // be free, and for add it must not be. For example, adding with a port that
            // PortIsAvailable reports as free is rejected.
            if (!cbxUseSubdomain.Checked && (string.IsNullOrEmpty(txtUPort.Text.Trim()) || Convert.ToInt32(txtUPort.Text) < 443))
            {
                ErrorList.Add(new ClientProjectError("Porta", "Campo obrigatório. Porta deve ser maior do que 442."));
            }
            else if (!cbxUseSubdomain.Checked && isNewInstall && AppCmd.PortIsAvailable(Convert.ToInt32(txtUPort.Text)) == false)
            {
                ErrorList.Add(new ClientProjectError("Porta", "A porta informada já está em uso por outro processo."));
            }
            else if (!cbxUseSubdomain.Checked && !isNewInstall && AppCmd.PortIsAvailable(Convert.ToInt32(txtUPort.Text)))
            {
                ErrorList.Add(new ClientProjectError("Porta", "A porta informada não está sendo utilizado em um site no IIS.\n Para adicionar um produto já instalado, o mesmo deve estar configurado no seu IIS."));
            }

            // Add and install both require a folder; the edit validation does not check it.
            if (string.IsNullOrEmpty(selectFolderComponentDev.SelectedPath))
            {
                ErrorList.Add(new ClientProjectError("Pasta", "O caminho de instalação é obrigatório."));
            }

            // For install the subdomain port must be free; for add, no availability check is made
            // on it.
            if (cbxUseSubdomain.Checked)
            {
                if (string.IsNullOrEmpty(txtSubdomainName.Text.Trim()) || txtSubdomainName.Text.Trim().Length < 3)
                {
                    ErrorList.Add(new ClientProjectError("Nome do Dominio", "Campo obrigatório. Tamanho mínimo 3 caracteres."));
                }

                if (string.IsNullOrEmpty(txtSubdomainPort.Text.Trim()) || Convert.ToInt32(txtSubdomainPort.Text) < 443)
                {
                    ErrorList.Add(new ClientProjectError("Porta Dominio", "Campo obrigatório. Porta do dominio deve ser maior do que 442."));
                }
                else if(!string.IsNullOrEmpty(txtUPort.Text) && Convert.ToInt32(txtSubdomainPort.Text) == Convert.ToInt32(txtUPort.Text))
                {
                    ErrorList.Add(new ClientProjectError("Portas Identicas", "As portas do site e do domínio não podem ser iguais."));
                }
                else if (isNewInstall && AppCmd.PortIsAvailable(Convert.ToInt32(txtSubdomainPort.Text)) == false)
                {
                    ErrorList.Add(new ClientProjectError("Porta", "A porta informada já está em uso por outro processo."));
                }
            }

            return !ErrorList.Any();
        }

        /// <summary>
        /// Keeps the subdomain boxes editable only while the checkbox is ticked; when it is
        /// unticked, GetValues ignores their contents.
        /// </summary>
        private void cbxUseSubdomain_CheckedChanged(object sender, EventArgs e)
        {
            if (cbxUseSubdomain.Checked)
            {
                txtSubdomainName.Enabled = true;
                txtSubdomainPort.Enabled = true;
            }
            else
            {
                txtSubdomainName.Enabled = false;
                txtSubdomainPort.Enabled = false;
            }
        }

        private void txtSubdomainName_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (char.IsLetter(e.KeyChar) == false)
            {
                e.Handled = true;
            }
        }
    }
}
