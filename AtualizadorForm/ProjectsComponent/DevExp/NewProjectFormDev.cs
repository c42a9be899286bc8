/*
 * Lets the user pick a project type and a database, shows a settings component built for that
 * type, and on confirm either installs the project or adds one already on disk. Load fills both
 * lookups. Changing the project lookup resets the screen and places a new IProjectComponent in
 * panelProject. Confirm takes the install or add path by the constructor flag. Both paths read the
 * component's values, attach the chosen database id, refuse a project already linked to that
 * database, then work through ProjectHandlerFactory. The control field, the two buttons' enabled
 * state and the progress panel's visibility are shared by these steps.
 */
using AtualizadorForm.Interfaces;
using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Inside.Windows.Forms;
using PelsaRel.Constantes;
using PelsaRel.Models;
using PelsaRel;
using PelsaRel.Handlers;
using PelsaRel.Functions;
using System.IO;
using System.Diagnostics;
using PelsaRel.Models.ClientProjects;

namespace AtualizadorForm.ProjectsComponent.DevExp
{
    public partial class NewProjectFormDev : XtraForm
    {
        #region Atributos
        /// <summary>
        /// Set once in the constructor. It picks the confirm path and the window titles, and it is
        /// passed on to the API component.
        /// </summary>
        private readonly bool NewInstalation;
        /// <summary>
        /// Taken from ApplicationController.Instancia. Its Server supplies the database list, the
        /// existing projects and the argument for ProjectHandlerFactory.
        /// </summary>
        private readonly ApplicationController controller;
        #endregion
        #region Controles
        /// <summary>
        /// The settings component for the selected type, also held as a Control inside
        /// panelProject. It is null after ResetScreen and for the types that get no component.
        /// </summary>
        private IProjectComponent control;
        #endregion
        public NewProjectFormDev(bool newInstallation)
        {
            InitializeComponent();

            NewInstalation = newInstallation;
            controller = ApplicationController.Instancia;
        }
        #region Metodos
        /// <summary>
        /// Shrinks panelProject back to 10 px and drops the old component. It disables both buttons
        /// and hides progress without resizing the form, which is why it passes true.
        /// </summary>
        private void ResetScreen() //Volta a tela para estado inical
        {
            panelProject.Height = 10;
            panelProject.Controls.Clear();
            control = null;

            btnCancel.Enabled = false;
            btnConfirm.Enabled = false;            

            RemoveProgressBar(true);
        }
        /// <summary>
        /// With reset true it only hides and flattens the panel. With false it also takes back the
        /// 60 px that AddProgressBar added and enables both buttons again, so a failed install can
        /// be retried.
        /// </summary>
        private void RemoveProgressBar(bool reset)
        {
            panelProgressBar.Visible = false;
            panelProgressBar.Height = 0;

            if (!reset)
            {
                this.Height -= 60;
                btnConfirm.Enabled = true;
                btnCancel.Enabled = true;
            }
        }
        /// <summary>
        /// Cancel is tied to Confirm: both are enabled only when both lookups hold a value. The
        /// loaded component plays no part here.
        /// </summary>
        private void VerifyButons()
        {
            if (cbxDataBase.EditValue != null && cbxProject.EditValue != null)
            {
                btnConfirm.Enabled = true;
                btnCancel.Enabled = true;
            }
            else
            {
                btnConfirm.Enabled = false;
                btnCancel.Enabled = false;
            }
        }
        /// <summary>
        /// Grows the form by 60 px, puts the bar at 0 and disables both buttons. Every call needs a
        /// later RemoveProgressBar(false) or Close, or the form keeps the extra height and dead
        /// buttons.
        /// </summary>
        private void AddProgressBar()
        {
            panelProgressBar.Visible = true;
            panelProgressBar.Height = 70;
            this.progressBarComponentDev.Update(0, "Iniciando Instalação");
            this.Height += 60;
            this.btnConfirm.Enabled = false;
            this.btnCancel.Enabled = false;
        }
        #endregion
        #region Eventos
        private void NewProjectFormDev_Load(object sender, EventArgs e)
        {
            var projects = new Dictionary<ClientProjectsTypes, String>();
            var databases = new Dictionary<string, String>();

            if (NewInstalation)
            {
                // The titles are changed before the lists load, so the install form is labelled
                // from the start.
                this.Text = "Instalar Novo Projeto";
                lblTituloTela.Text = "Instalar Projeto";
            }

            // The designer leaves Confirm enabled, so this call is what first disables it.
            ResetScreen();

            //Busca e carrega lista de tipos de projetos que podem ser adicionados
            foreach (ClientProjectsTypes t in ClientProjectsTypes.GetTypes().Where(p => p.Installable && !p.Deprecated).OrderBy(x => x.Name))
            {
                // The key is the type object itself, so EditValue later is a ClientProjectsTypes.
                // Only installable, non-deprecated types are listed, sorted by Name.
                projects.Add(t, t.Name);
            }

            // Key and Value are the KeyValuePair properties. PopulateColumns must run before
            // Columns["Value"] is used, because it builds the columns from the data source.
            cbxProject.Properties.ValueMember = "Key";
            cbxProject.Properties.DisplayMember = "Value";
            cbxProject.Properties.DataSource = projects;
            cbxProject.Properties.PopulateColumns();
            cbxProject.Properties.Columns["Value"].Caption = "Name";
            // Setting the row count to the item count shows every entry without scrolling. For
            // example, 5 types give 5 rows.
            cbxProject.Properties.DropDownRows = projects.Count;

            //Busca lista de Bancos de Dados
            foreach (DataBase db in this.controller.Server.DataBases)
            {
                // Keyed by db.Id, so EditValue is the id string that the confirm paths cast and
                // pass to SetDataBase. A repeated Id makes Dictionary.Add throw.
                databases.Add(db.Id, db.ToShow().Name);
            }

            cbxDataBase.Properties.ValueMember = "Key";
            cbxDataBase.Properties.DisplayMember = "Value";
            cbxDataBase.Properties.DataSource = databases;
            cbxDataBase.Properties.PopulateColumns();
            cbxDataBase.Properties.Columns["Value"].Caption = "Name";
            cbxDataBase.Properties.DropDownRows = databases.Count;
        }
        private void cbxProject_EditValueChanged(object sender, EventArgs e)
        {
            // Runs first on every change, so the previous component is removed even when the new
            // choice gets none.
            ResetScreen();

            var projectType = cbxProject.EditValue as ClientProjectsTypes;
            // A cleared combo (null) leaves the screen reset, as do NONE, SERVICE and
            // ADMINISTRATOR, which leave control null, so no panel is added and the buttons stay
            // disabled from ResetScreen.
            if (projectType == null)
            {
                return;
            }

            switch (projectType.Type)
            {
                case PelsaRel.Enums.ProjectTypes.API:
                    // Only the API component is told whether this is a new install.
                    this.control = new NewApiProjectComponentDev(projectType.Id, NewInstalation);
                    break;
                case PelsaRel.Enums.ProjectTypes.IXVEREN_CHILD:
                    this.control = new NewIxverenChildComponentDev(projectType.Id);
                    break;
                case PelsaRel.Enums.ProjectTypes.SETUPEXE:
                    this.control = new NewSetupExeProjectComponentDev(projectType.Id);
                    break;
                case PelsaRel.Enums.ProjectTypes.DESKTOP_APPLICATION:
                    this.control = new NewDesktopApplicationComponentDev(projectType.Id);
                    break;
                case PelsaRel.Enums.ProjectTypes.NONE:
                    break;
                case PelsaRel.Enums.ProjectTypes.SERVICE:
                    break;
                case PelsaRel.Enums.ProjectTypes.ADMINISTRATOR:
                    break;
                default:
                    // Any type not named above gets the generic component.
                    this.control = new NewDefaultProjectComponentDev(projectType.Id);
                    break;
            }

            //Adicionar Componente da escolha na tela
            if (control != null)
            {
                // Buttons enable only if a database is also chosen. The panel grows from 10 px by
                // the component's height, for example 10 + 200 = 210.
                VerifyButons();
                panelProject.Height += ((Control)control).Height;
                panelProject.Controls.Add((Control)control);
            }
        }
        private void btnConfirm_Click(object sender, EventArgs e)
        {
            try
            {
                if (NewInstalation)
                {
                    InstallNewProject();
                }
                else
                {
                    // Exceptions from AddInstalledProject reach the catch below. InstallNewProject
                    // catches its own.
                    AddInstalledProject();
                }
            }
            catch (Exception ex)
            {
                CustomDialog.ShowInformation(this, "Descrição do Problema:\n" + ex.Message);
            }
            finally
            {
                // Runs after every confirm. It enables both buttons again whenever both combos
                // still hold a value, but not while install progress is showing: the install's
                // end re-enables them (RemoveProgressBar) or closes the form.
                if (!panelProgressBar.Visible)
                {
                    VerifyButons();
                }
            }
        }
        private void InstallNewProject()
        {
            var tempo = new Stopwatch();
            try
            {
                tempo.Start();

                // The component builds the ClientProject. The checks below all read this object.
                ClientProject project = control.GetValues();
                //Se não for configurado local para instalação do projeto
                if (project.GetProjectType(project.ProjectID).Type == PelsaRel.Enums.ProjectTypes.DESKTOP_APPLICATION && string.IsNullOrEmpty(project.DirectoryPath))
                {
                    // A desktop application needs a target folder. This return still runs the
                    // finally block, so a timing entry is logged anyway.
                    CustomDialog.ShowInformation(this, "Informe o destino de instalação do projeto!");
                    return;
                }

                //Prosseguir com instalação caso tudo esteja preenchido corretamente
                if (control.ValidateToInstall(project))
                {
                    // The database is set before ValidateProjectDatabase, which compares
                    // project.DataBase.
                    project.SetDataBase((string)cbxDataBase.EditValue);

                    // True means a duplicate was found and the message was already shown.
                    if (ValidateProjectDatabase(project))
                    {
                        return;
                    }
                    
                    if (Directory.Exists(project.DirectoryPath))
                    {
                        // Only an existing folder with files or subfolders asks first. A missing
                        // or empty folder goes straight on, and any answer but Yes stops the
                        // install.
                        if (Directory.GetFiles(project.DirectoryPath).Length > 0 || Directory.GetDirectories(project.DirectoryPath).Length > 0)
                        {
                            StringBuilder sb = new StringBuilder("Existem arquivos na pasta onde o projeto será instalado.\n\n");
                            sb.AppendFormat(@"Caso prossiga com a instalação, os arquivos serão eliminados e as configurações perdidas." + "\n\n");
                            sb.AppendFormat(@"Este processo é irreversível. " + "\n\n" + @"Tem certeza que deseja continuar?");

                            if (MessageBox.Show(this, sb.ToString(), "Arquivos no Caminho da Instalação", MessageBoxButtons.YesNo) != DialogResult.Yes)
                            {
                                return;
                            }
                        }
                    }

                    // From here the buttons stay disabled until the Install callback ends in
                    // success or failure.
                    AddProgressBar();

                    var handler = new ProjectHandlerFactory(controller.Server, project);

                    // The first callback gets the success flag and a message. The second gets a
                    // progress text and value for the bar.
                    handler.Install((sucess, result) =>
                    {
                        try
                        {
                            if (sucess)
                            {
                                // On success the DLL is registered, then the form is closed, and
                                // the message is shown with the closed form as owner.
                                RegistrarDllFuncoes(project);
                                this.Close();
                                CustomDialog.ShowInformation(this, "Projeto instalado com sucesso!");
                            }
                            else
                            {
                                CustomDialog.ShowInformation(this, result + "\nPara mais informações, acesse o arquivo de LOG.");
                                // On failure the message is shown, the form shrinks back and both
                                // buttons come back.
                                RemoveProgressBar(false);
                            }
                        }
                        catch (Exception ex)
                        {
                            CustomDialog.ShowInformation(this, "Descrição do Problema:\n" + ex.Message);
                        }


                    }, (text, value) =>
                    {
                        this.progressBarComponentDev.Update(value, text);
                    });
                }
                //Listar Erros do Formulario iniciais
                else
                {
                    // Reached when ValidateToInstall returns false. It lists each field error the
                    // component recorded.
                    StringBuilder sb = new StringBuilder(@"Verifique os erros abaixo para continuar:" + "\n\n");

                    foreach (ClientProjectError er in control.ErrorList)
                    {
                        sb.AppendFormat(@"(" + er.FieldDescription + ") " + er.ErrorDescription + "\n");
                    }

                    CustomDialog.ShowInformation(this, sb.ToString());
                }
            }
            catch (Exception ex)
            {
                CustomDialog.ShowError(this, "Descrição do erro:\n" + ex.Message);
            }
            finally
            {
                //Log do tempo da execução
                tempo.Stop();
                // Logged on every exit, including early returns and failed checks, so the value is
                // not only install time.
                LogsCyviRel.Write(LogLevels.Information, "Atualizador", LogTypes.Information,
                                                String.Format("Projeto instalado em (ms): {0}", tempo.Elapsed.TotalMilliseconds));
            }
        }

        /// <summary>
        /// Returns true, after telling the user, when the same project type is already linked to
        /// the chosen database. False lets the caller go on.
        /// </summary>
        private bool ValidateProjectDatabase(ClientProject project)
        {
            var projectType = ClientProjectsTypes.GetType(project.ProjectID);

            // The project type named "Ixveren Service" skips the duplicate check, so any number of
            // them may be linked to the same database. The match is exact and case-sensitive.
            if (projectType.Name.Equals("Ixveren Service"))
            {
                return false;
            }

            // A duplicate needs the same ProjectID and the same DataBase value among the server's
            // projects.
            if (controller.Server.Projects.Any(cp => cp.ProjectID == project.ProjectID && cp.DataBase == project.DataBase))
            {
                CustomDialog.ShowInformation(this, $"Já existe um {projectType.Name} vinculado ao banco de dados selecionado.");
                return true;
            }            

            return false;
        }

        private void AddInstalledProject()
        {
            // Unlike the install path there is no progress bar and no catch here. Errors go to
            // btnConfirm_Click.
            ClientProject project = control.GetValues();
            if (control.ValidateToAdd(project))
            {
                project.SetDataBase((string)cbxDataBase.EditValue);

                if (ValidateProjectDatabase(project)) return;

                //Verificar versão atual do projeto no caminho fornecido pelo usuário
                var handler = new ProjectHandlerFactory(this.controller.Server, project);

                // An empty or null version is taken to mean the chosen folder does not hold this
                // project.
                var currentVersion = handler.GetInstalledVersion();
                if (String.IsNullOrEmpty(currentVersion))
                {
                    CustomDialog.ShowInformation(this, "A pasta selecionada não contem o projeto selecionado. Por favor verifique!");
                    return;
                }
                project.SetCurrentVersion(currentVersion);

                // This is an exact type match, so a class derived from APIClientProject would not
                // get a certificate here.
                if (project.GetType() == typeof(APIClientProject))
                {
                    APIClientProject apiProject = (APIClientProject)project;
                    if (apiProject.UseSubdomain)
                    {
                        // The callback is empty, so the certificate result is ignored and adding
                        // goes on.
                        CertificateController.InstallCertificate(apiProject, (res) => { });
                    }
                }

                //Adicionar Projeto a lista
                var tempo = new Stopwatch();
                try
                {
                    tempo.Start();
                    // The form closes only when AddProject returns true. Otherwise it stays open
                    // for another try.
                    if (controller.AddProject(project))
                    {
                        CustomDialog.ShowInformation(this, "Projeto adicionado com sucesso!");
                        this.Close();
                    }
                    else
                    {
                        CustomDialog.ShowInformation(this, "Não foi possível adicionar este projeto");
                    }
                }
                finally
                {
                    //Log do tempo da execução
                    tempo.Stop();
                    // This time covers only the AddProject call, not the version lookup or the
                    // certificate step.
                    LogsCyviRel.Write(LogLevels.Information, "Atualizador", LogTypes.Information,
                                                    String.Format("Projeto adicionado em (ms): {0}", tempo.Elapsed.TotalMilliseconds));
                }
            }
            else
            {
                StringBuilder sb = new StringBuilder(@"Verifique os erros abaixo para continuar:" + "\n\n");

                foreach (ClientProjectError er in control.ErrorList)
                {
                    sb.AppendFormat(@"(" + er.FieldDescription + ") " + er.ErrorDescription + "\n");
                }

                CustomDialog.ShowInformation(this, sb.ToString());
            }
        }
        private void cbxDataBase_EditValueChanged(object sender, EventArgs e)
        {
            // Choosing or clearing a database only changes the button state and never rebuilds the
            // component.
            VerifyButons();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closes without saving. The button is only enabled once both lookups are filled.
            this.Close();
        }
        #endregion


        /// <summary>
        /// Called only after a successful install, before the form closes.
        /// </summary>
        private void RegistrarDllFuncoes(ClientProject project)
        {
            // The service DLL path is relative to the install folder. Only the IXVEREN_SERVICE
            // type registers it, compared ignoring case.
            if (project.ProjectID.Equals(ClientProjectsTypes.IXVEREN_SERVICE.Id, StringComparison.OrdinalIgnoreCase))
            {
                AppCmd.RegistraDll(Path.Combine(project.DirectoryPath, "DllFuncoes\\DLLFuncoesService.dll"));
            }
        }
    }
}
