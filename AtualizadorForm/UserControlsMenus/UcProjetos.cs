/*
 * Shows the server's client projects in a multi-select checkbox grid, with ribbon actions to
 * install, add, edit, remove, reinstall and update projects, renew SSL certificates and clear the
 * IIS cache. InitiateControllerInstance must run before RefreshData or any handler, because they
 * all use the controller, the progress controls and the view-model controller it stores. Most
 * handlers catch exceptions, show the message in a dialog and call RefreshData in a finally block,
 * which rebinds the grid and resets the buttons. Selection and focus events then turn the buttons
 * back on through AtualizaSelecaoItem, based on how many rows are checked. Long operations use the
 * host's progress bar, driven either by callbacks or by timerProgresso, and their task
 * continuations return to the UI thread through BeginInvoke.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AtualizadorForm.ProjectsComponent;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using System.IO;
using System.Diagnostics;
using Inside.Windows.Forms;
using PelsaRel;
using PelsaRel.Handlers;
using PelsaRel.Models.ClientProjects;
using DevExpress.XtraEditors;
using AtualizadorForm.Controllers;
using PelsaRel.Models;
using PelsaRel.Exceptions;
using AtualizadorForm.ProjectsComponent.DevExp;
using AtualizadorForm.ViewModels;
using System.Threading.Tasks;
using PelsaRel.Enums;
using PelsaRel.Constantes;
using DevExpress.Data;
using DevExpress.Utils.Behaviors;

namespace AtualizadorForm.UserControlsMenus
{
    public partial class UcProjetos : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Backing field for Instance. It is created on the first read, but the public constructor
        /// still allows other instances to be built.
        /// </summary>
        private static UcProjetos _instance;
        /// <summary>
        /// This field and the three below are set only by InitiateControllerInstance. They stay
        /// null until then. The progress bar and label belong to the host, not to this control's
        /// layout.
        /// </summary>
        private PelsaRel.ApplicationController _controller;
        private DevExpress.XtraEditors.ProgressBarControl progressBar;
        private DevExpress.XtraEditors.LabelControl labelProgressBar;
        private AtualizadorForm.Controllers.ModelViewController _modelViewController;
        /// <summary>
        /// The view-model list last bound to the grid. RefreshData replaces it on every reload.
        /// </summary>
        private List<ProjectViewModel> _view;

        /// <summary>
        /// Lazily created shared instance. Reads after the first one return the same control.
        /// </summary>
        public static UcProjetos Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UcProjetos();
                }
                return _instance;
            }
        }

        public UcProjetos()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The parameter named _controller hides the field of the same name, so the assignment
        /// needs this. to reach the field.
        /// </summary>
        public void InitiateControllerInstance(PelsaRel.ApplicationController _controller, DevExpress.XtraEditors.ProgressBarControl progressBar, 
                            DevExpress.XtraEditors.LabelControl labelProgressBar, AtualizadorForm.Controllers.ModelViewController modelViewController)
        {
            this._controller = _controller;
            this.progressBar = progressBar;
            this.labelProgressBar = labelProgressBar;
            _modelViewController = modelViewController;
        }

        /// <summary>
        /// Reloads the view models only when the controller reports that the server is not new. It
        /// remembers the first checked row handle (0 when nothing is checked), rebinds the grid,
        /// resets the buttons and moves focus back to that handle. For example, with rows 3 and 7
        /// checked, focus returns to row 3 after the rebind.
        /// </summary>
        public void RefreshData()
        {
            if (!_controller.IsNewServer())
            {
                _modelViewController.RefreshProjects();

                gridViewProjects.BeginUpdate();
                try
                {
                    int currentlySelectedRow = gridViewProjects.SelectedRowsCount > 0 ? gridViewProjects.GetSelectedRows().First() : 0;
                    _view = _modelViewController.ProjectView;
                    gridCtrlProjects.DataSource = _view;
                    RefreshButtons();

                    // On an empty grid there is no row to focus, so the remembered handle is
                    // skipped.
                    if (gridViewProjects.RowCount > 0)
                    {
                        gridViewProjects.FocusedRowHandle = currentlySelectedRow;
                    }
                }
                finally
                {
                    gridViewProjects.EndUpdate();
                }
            }
            // Runs even when the reload is skipped. It undoes the grid disabling done by the batch
            // update and reinstall handlers.
            gridCtrlProjects.Enabled = true;
        }

        /// <summary>
        /// Puts the ribbon in its no-selection state, with only Install enabled among the buttons
        /// it touches. btnAtualizarSelecionados and btnAtualizarProjeto are left as they are.
        /// </summary>
        public void RefreshButtons()
        {
            btnAtualizarCertificado.Enabled = false;
            btnUpdateProject.Enabled = false;
            btnEditProject.Enabled = false;
            btnRemoveProject.Enabled = false;
            btnInstallProject.Enabled = true;
            btnAbrirLocalInstalacao.Enabled = false;
            btnReinstalar.Enabled = false;
        }

        /// <summary>
        /// Works on every checked row. The outcome reported by each certificate update goes only to
        /// the console, so this method shows no per-project dialog.
        /// </summary>
        private void BtnAtualizarCertificado_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                var projects = GetSelectedProjects();
                // GetSelectedProjects is a lazy iterator. Any() and the foreach below each run it,
                // so every checked row is looked up on the server twice.
                if(!projects.Any())
                {
                    CustomDialog.ShowInformation(this, "Não há certificados expirados para serem atualizados.");
                    return;
                }

                foreach(var project in projects)
                {
                    CertificateController.UpdateCertificate(project as APIClientProject, (res) => 
                    {
                        Console.WriteLine($"RESULT: {res.ToString()}");
                    });
                }
                
            }
            catch (Exception ex)
            {
                CustomDialog.ShowInformation(this, "Descrição do erro: \n" + ex.Message);
            }
            finally
            {
                // Refreshes even after a failure, so the ribbon matches the grid again.
                RefreshData();
            }
        }

        /// <summary>
        /// GetSelectedProject throws unless exactly one row is checked, so the removal form only
        /// opens for a single project. Otherwise the thrown message is shown instead.
        /// </summary>
        private void btnRemoveProject_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                RemoveProjectFormDev f = new RemoveProjectFormDev(GetSelectedProject());
                f.ShowDialog(this);
            }
            catch (Exception ex)
            {
                CustomDialog.ShowInformation(this, "Descrição do erro: \n" + ex.Message);
            }
            finally
            {
                RefreshData();
            }
        }

        /// <summary>
        /// Moving focus re-evaluates the buttons in the same way a selection change does.
        /// </summary>
        private void gridViewProjects_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            try
            {
                AtualizaSelecaoItem();
            }
            catch (Exception ex)
            {
                CustomDialog.ShowInformation(this, "Descrição do erro: \n" + ex.Message);
            }
        }

        /// <summary>
        /// Same form as Install New, opened with the install flag false to register a project that
        /// is already installed.
        /// </summary>
        private void btnAddInstalledProject_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                AddNewProject(false);
            }
            catch (Exception ex)
            {
                CustomDialog.ShowInformation(this, "Descrição do erro: \n" + ex.Message);
            }
            finally
            {
                RefreshData();
            }
        }

        /// <summary>
        /// Opens the form modally and ignores its dialog result. The caller's RefreshData picks up
        /// whatever the form changed.
        /// </summary>
        private void AddNewProject(bool install)
        {
            NewProjectFormDev f = new NewProjectFormDev(install);
            f.ShowDialog(this);
        }

        private void btnInstallProject_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                AddNewProject(true);
            }
            catch (Exception ex)
            {
                CustomDialog.ShowInformation(this, "Descrição do erro: \n" + ex.Message);
            }
            finally
            {
                RefreshData();
            }
        }
        /// <summary>
        /// Handles a single checked project. It shows a notice for deprecated types, records the
        /// version when the project is already current, and otherwise runs the handler's update
        /// with completion and progress callbacks. The finally block runs on every exit, including
        /// the deprecated early return.
        /// </summary>
        private void btnUpdateProject_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                btnAtualizarProjeto.Enabled = false;
                var project = GetSelectedProject();
                // An unknown project type yields null here, and ?? false treats it as not
                // deprecated.
                if (ClientProjectsTypes.GetType(project.ProjectID)?.Deprecated ?? false)
                {
                    CustomDialog.ShowInformation(this, "Não existe atualização disponível para este projeto.");
                    return;
                }

                var _handler = new ProjectHandlerFactory(_controller.Server, project);

                // Already at the latest version: the stored version is aligned with the installed
                // one and pushed to MongoDb anyway. For IXVEREN_SERVICE the DLL is registered
                // again.
                if (_handler.IsUpdated())
                {
                    if (!project.CurrentVersion.Equals(_handler.GetInstalledVersion()))
                    {
                        project.SetCurrentVersion(_handler.GetInstalledVersion());
                    }

                    // Atualizar no MongoDb
                    string cnpj = _controller.GetApplicationID();
                    // Payload for the MongoDb version record, keyed by ClientProjectID and stamped
                    // with the local time.
                    UpdateVersionProjectMongoDb data = new UpdateVersionProjectMongoDb()
                    {
                        ClientProjectId = project.ClientProjectID,
                        CurrentVersion = project.CurrentVersion,
                        LastUpdate = DateTime.Now
                    };
                    new ClientProjectHandler().UpdateProjectVersionMongoDb(cnpj, data);

                    // The ID is compared ignoring case, so any casing of the IXVEREN_SERVICE id
                    // triggers the DLL registration.
                    if (project.ProjectID.Equals(ClientProjectsTypes.IXVEREN_SERVICE.Id, StringComparison.OrdinalIgnoreCase))
                    {
                        AppCmd.RegistraDll(Path.Combine(project.DirectoryPath, @"DllFuncoes\DLLFuncoesService.dll"));
                    }

                    CustomDialog.ShowInformation(this, $"Projeto está atualizado\n Versão atual: {project.CurrentVersion}");
                }
                else
                {
                    // Update takes a completion callback (success flag and result text) and a
                    // progress callback (text and value). The finally block's RefreshData runs as
                    // soon as Update returns, and the completion callback refreshes again on its
                    // own.
                    _handler.Update((success, result) =>
                    {
                        progressBar.Visible = false;
                        labelProgressBar.Visible = false;
                        RefreshData();
                        // A failed update ends with its failure, shown as the install shows it.
                        if (!success)
                        {
                            CustomDialog.ShowInformation(this, result + "\nPara mais informações, acesse o arquivo de LOG.");
                            return;
                        }
                        // Success is reported only when CurrentVersion already differs from
                        // OriginalState.CurrentVersion once the update completes. When they are
                        // equal, the callback ends without a dialog and without a MongoDb write.
                        if (!project.CurrentVersion.Equals(project.OriginalState.CurrentVersion))
                        {
                            project.SetCurrentVersion(_handler.GetInstalledVersion());

                            string cnpj = _controller.GetApplicationID();
                            UpdateVersionProjectMongoDb data = new UpdateVersionProjectMongoDb()
                            {
                                ClientProjectId = project.ClientProjectID,
                                CurrentVersion = project.CurrentVersion,
                                LastUpdate = DateTime.Now
                            };
                            new ClientProjectHandler().UpdateProjectVersionMongoDb(cnpj, data);

                            if (project.ProjectID.Equals(ClientProjectsTypes.IXVEREN_SERVICE.Id, StringComparison.OrdinalIgnoreCase))
                            {
                                AppCmd.RegistraDll(Path.Combine(project.DirectoryPath, @"DllFuncoes\DLLFuncoesService.dll"));
                            }
                            
                            CustomDialog.ShowInformation(this, $"O Projeto foi atualizado com sucesso!\n Versão atual: {project.CurrentVersion}");
                        }
                    }, (text, value) =>
                    {
                        progressBar.Visible = true;
                        labelProgressBar.Visible = true;

                        // Calls this class's Update(int, string), not Control.Update(). The
                        // arguments are reordered from the callback's (text, value) pair.
                        Update(value, text);
                    });                    
                }

                // Reached in both branches, but skipped after the deprecated early return and
                // after an exception.
                _controller.UpdateLastCheck();
            }
            catch (Exception ex)
            {
                CustomDialog.ShowInformation(this, "Descrição do erro: \n" + ex.Message);
            }
            finally
            {
                // btnAtualizarProjeto stays disabled while this handler runs, which blocks repeated
                // clicks.
                btnAtualizarProjeto.Enabled = true;
                RefreshData();
            }
        }

        /// <summary>
        /// Requires exactly one checked row. With none or with several it throws with a message
        /// meant for the user, and it also throws when the server has no project with the row's
        /// ClientProjectID.
        /// </summary>
        private ClientProject GetSelectedProject()
        {
            int[] selectedRows = gridViewProjects.GetSelectedRows();
            if (selectedRows.Length == 0)
            {
                throw new Exception("Não há projeto selecionado");
            }
            if (selectedRows.Length > 1)
            {
                throw new Exception("Atualize apenas 1 projeto por vez.");
            }
            int selRow = selectedRows[0];
            var row = gridViewProjects.GetRow(selRow) as ProjectViewModel;
            var SelectedProject = _controller.Server.GetProjectByClientProjectId(row.ClientProjectID);

            if (SelectedProject is null)
            {
                throw new Exception("Ocorreu um erro ao buscar os dados do projeto selecionado");
            }

            return SelectedProject;
        }

        /// <summary>
        /// Deferred iterator: the checked rows are read only when the sequence is enumerated, and
        /// each enumeration repeats the server lookups. Unlike GetSelectedProject, a lookup that
        /// finds nothing is yielded as null rather than throwing.
        /// </summary>
        private IEnumerable<ClientProject> GetSelectedProjects()
        {
            int[] selectedRows = gridViewProjects.GetSelectedRows();
            foreach (var selRow in selectedRows)
            {
                var row = gridViewProjects.GetRow(selRow) as ProjectViewModel;
                var SelectedProject = _controller.Server.GetProjectByClientProjectId(row.ClientProjectID);
                yield return SelectedProject;
            }
        }

        /// <summary>
        /// Sets the label first and the value second on the host's controls. It serves as the
        /// progress callback for a single-project update.
        /// </summary>
        public void Update(int progress, string labelText)
        {
            UpdateText(labelText);
            UpdateValue(progress);
        }

        public void UpdateValue(int progress)
        {
            this.progressBar.EditValue = progress;
        }

        public void UpdateText(string labelText)
        {
            this.labelProgressBar.Text = labelText;
        }

        /// <summary>
        /// Opens the edit form for the single checked project. Selection errors propagate to the
        /// button handler.
        /// </summary>
        private void EditProject()
        {
            EditProjectForm f = new EditProjectForm(GetSelectedProject());
            f.ShowDialog(this);
        }

        private void btnEditProject_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                EditProject();
            }
            catch (Exception ex)
            {
                CustomDialog.ShowInformation(this, "Descrição do erro: \n" + ex.Message);
            }
            finally
            {
                RefreshData();
            }
        }

        /// <summary>
        /// Maps the number of checked rows to button states. With 0 rows everything here is
        /// disabled; with 1 row all of them are enabled; with 3 rows Remove, Edit and Open Location
        /// are off while Certificate, Update Selected and Reinstall are on. btnUpdateProject is not
        /// changed here.
        /// </summary>
        public void AtualizaSelecaoItem()
        {
            int numSelecionado = gridViewProjects.GetSelectedRows().Length;

            EnableButtonsSingleProject(numSelecionado == 1);
            btnAtualizarCertificado.Enabled = numSelecionado > 0;
            btnAtualizarSelecionados.Enabled = numSelecionado > 0;
            btnReinstalar.Enabled = numSelecionado > 0;
        }

        /// <summary>
        /// After a Yes confirmation, it disables the whole control and starts the asynchronous IIS
        /// cache clear. The continuation runs on a thread-pool thread, so every UI step inside it
        /// is posted back with BeginInvoke.
        /// </summary>
        private void BntLimparCacheIIS_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (CustomDialog.ShowQuestion(this, $@"Este processo causará a indisponibilidade de todos os sites registrado no IIS.
O tempo da indisponibilidade dependerá da quantidade de sites cadastrados no serviço.

Deseja realmente executar este processo?") != DialogResult.Yes) return;
                IniciarTimerProgresso("Aguarde, limpando cache do IIS");
                Enabled = false;

                AppCmd.ClearIISCashAsync().ContinueWith(task =>
                {
                    if (task.Exception != null)
                    {
                        // Handle visits each inner exception, so a multi-exception failure shows
                        // one dialog and one refresh per exception. Returning true marks each one
                        // as observed.
                        task.Exception.Flatten().Handle(ex =>
                        {
                            this.BeginInvoke(new Action((delegate ()
                            {
                                CustomDialog.ShowInformation(this, ex.Message ?? "");
                                RefreshData();

                                PararTimerProgresso();
                            })));

                            return true;
                        });
                        return;
                    }

                    this.BeginInvoke(new Action((delegate ()
                    {
                        PararTimerProgresso();
                        CustomDialog.ShowInformation(this, "Processo finalizado");
                        RefreshData();

                    })));
                }, TaskScheduler.Default);
            }
            catch (Exception ex)
            {
                CustomDialog.ShowInformation(this, "Descrição do erro: \n" + ex.Message);
            }
            finally
            {
                // Runs right after the task starts, not when it finishes. The control stays
                // disabled until PararTimerProgresso runs in the continuation.
                RefreshData();
            }
        }

        /// <summary>
        /// async void, so exceptions have to be caught here because no caller can observe them. The
        /// grid is disabled while the selected projects are updated.
        /// </summary>
        private async void BtnAtualizarSelecionados_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                IniciarTimerProgresso("Aguarde, atualizando os projetos...");

                gridCtrlProjects.Enabled = false;

                // The filter is lazy and builds a ProjectHandlerFactory per project. It is
                // evaluated while AtualizarProjetosAsync enumerates the sequence, skipping
                // deprecated and already current projects.
                var projects = GetSelectedProjects()
                              .Where(x => !x.IsDepracated() && !new ProjectHandlerFactory(_controller.Server, x).IsUpdated());

                await _controller.AtualizarProjetosAsync(projects);

                CustomDialog.ShowInformation(this, "Processo concluído. Para mais informações, verifique os logs.");
            }
            catch (ValidationException ex)
            {
                // Validation failures show their bare message, without the generic error prefix.
                CustomDialog.ShowInformation(this, ex.Message);
            }
            catch (Exception ex)
            {
                CustomDialog.ShowInformation(this, "Descrição do erro: \n" + ex.Message);
            }
            finally
            {
                // Posted through BeginInvoke, so the stop and refresh are queued after the current
                // message handling.
                this.BeginInvoke(new Action(() =>
                {
                    PararTimerProgresso();
                    RefreshData();
                }));
            }
        }

        /// <summary>
        /// Shows the host's bar and label, then starts the 1500 ms cycling timer. Update and
        /// Refresh on Parent repaint at once so the message appears before the work starts, and
        /// this needs the control to have a parent.
        /// </summary>
        private void IniciarTimerProgresso(string mensagem)
        {
            this.progressBar.Visible = true;
            this.labelProgressBar.Visible = true;
            this.labelProgressBar.Text = mensagem;
            timerProgresso.Start();

            this.Parent.Update();
            this.Parent.Refresh();
        }

        /// <summary>
        /// Re-enables the whole control, which the IIS cache clear disabled. It hides the bar but
        /// leaves the label visible with empty text.
        /// </summary>
        private void PararTimerProgresso()
        {
            this.Enabled = true;
            this.progressBar.Visible = false;
            this.labelProgressBar.Visible = true;
            this.labelProgressBar.Text = string.Empty;
            timerProgresso.Stop();

            this.Parent.Update();
            this.Parent.Refresh();
        }

        /// <summary>
        /// Wraps the bar back to 0 when it reaches Maximum, so it keeps looping as a busy indicator
        /// instead of sticking at full.
        /// </summary>
        private void TimerProgresso_Tick(object sender, EventArgs e)
        {
            if (progressBar.Position >= progressBar.Properties.Maximum)
            {
                progressBar.Position = 0;
            }
            progressBar.PerformStep();
        }

        private void BtnAbrirLocalInstalacao_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                AbrirLocalInstalacao();
            }
            catch (Exception ex)
            {
                CustomDialog.ShowInformation(this, "Descrição do erro: \n" + ex.Message);
            }
            finally
            {
                RefreshData();
            }
        }

        /// <summary>
        /// Does nothing with no checked row. With several checked rows, GetSelectedProject throws
        /// and the caller shows the message.
        /// </summary>
        private void AbrirLocalInstalacao()
        {
            if (this.gridViewProjects.SelectedRowsCount == 0) { return; }
            // Replaces a leading %TEMP%\ marker with the real temp folder. GetTempPath ends with a
            // separator, so "%TEMP%\Proj" becomes "<temp>\Proj" with a single backslash. The
            // resulting path is then handed to Process.Start to open.
            Process.Start(this.GetSelectedProject().DirectoryPath.Replace(@"%TEMP%\", Path.GetTempPath()));
        }

        /// <summary>
        /// A double-click anywhere on the grid opens the checked project's folder, following the
        /// same rules as the ribbon button.
        /// </summary>
        private void gridCtrlProjects_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                AbrirLocalInstalacao();
            }
            catch (Exception ex)
            {
                CustomDialog.ShowInformation(this, "Descrição do erro: \n" + ex.Message);
            }
            finally
            {
                RefreshData();
            }
        }

        

        private void gridViewProjects_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            try
            {
                AtualizaSelecaoItem();
            }
            catch (Exception ex)
            {
                CustomDialog.ShowInformation(this, "Descrição do erro: \n" + ex.Message);
            }
        }

        /// <summary>
        /// These three actions need exactly one project, so they share one switch.
        /// </summary>
        private void EnableButtonsSingleProject(bool enable)
        {
            btnRemoveProject.Enabled = enable;
            btnEditProject.Enabled = enable;
            btnAbrirLocalInstalacao.Enabled = enable;
        }

        /// <summary>
        /// Errors from the click handling are shown instead of being left to propagate out of the
        /// mouse event.
        /// </summary>
        private void gridViewProjects_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                SelectProjectOnRowClick(sender, e);
            }
            catch (Exception ex)
            {
                CustomDialog.ShowInformation(this, "Descrição do erro: \n" + ex.Message);
            }
        }
        /// <summary>
        /// A left click on a data cell clears the other checks and checks only that row, so a plain
        /// click acts as a single selection. The Columns.Contains test limits this to the grid's
        /// own columns, so clicks elsewhere, such as on the selection checkboxes, keep a
        /// multi-selection. Right clicks are marked handled so the grid ignores them.
        /// </summary>
        private static void SelectProjectOnRowClick(object sender, MouseEventArgs e)
        {
            GridView view = sender as GridView;
            GridHitInfo hitInfo = view.CalcHitInfo(e.Location);
            if (e.Button == MouseButtons.Left && hitInfo.HitTest == GridHitTest.RowCell &&
                view.Columns.Contains(hitInfo.Column))
            {
                view.ClearSelection();
                view.SelectRow(hitInfo.RowHandle);
            }
            if (e.Button == MouseButtons.Right)
            {
                ((DevExpress.Utils.DXMouseEventArgs)e).Handled = true;
            }
        }

        /// <summary>
        /// Reinstalls all checked projects in sorted order and keeps the grid disabled until the
        /// continuation posts the stop and refresh back to the UI thread. Only exceptions thrown
        /// before the task starts reach the catch, which rethrows them.
        /// </summary>
        private void btnReinstalar_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                IniciarTimerProgresso("Aguarde, reinstalando os projetos...");

                gridCtrlProjects.Enabled = false;

                // SortProjects enumerates the lazy selection once and returns a list.
                var projects = SortProjects(GetSelectedProjects());

                _controller.ReinstalarSelecionadosAsync(projects).ContinueWith(task =>
                {
                    if (task.Exception != null)
                    {
                        task.Exception.Flatten().Handle(ex =>
                        {
                            this.BeginInvoke(new Action((delegate ()
                            {
                                CustomDialog.ShowInformation(this, ex.Message ?? "");
                                RefreshData();

                                PararTimerProgresso();
                            })));

                            return true;
                        });

                        return;
                    }

                    this.BeginInvoke(new Action((delegate ()
                    {
                        PararTimerProgresso();

                        CustomDialog.ShowInformation(this, "Processo concluído. Para mais informações, verifique os logs.");

                        RefreshData();

                    })));
                }); 
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Stable partition: OrderedUpdate projects move to the end and both groups keep their
        /// relative order. For example, [A ordered, B, C ordered, D] becomes [B, D, A, C].
        /// </summary>
        private IEnumerable<ClientProject> SortProjects(IEnumerable<ClientProject> projects)
        {
            List<ClientProject> toFirst = new List<ClientProject>();
            List<ClientProject> toLast = new List<ClientProject>();

            foreach(var project in projects)
            {
                if (ClientProjectsTypes.GetType(project.ProjectID).Type == ProjectTypes.OrderedUpdate)
                    toLast.Add(project);
                else
                    toFirst.Add(project);
            }

            toFirst.AddRange(toLast);
            return toFirst;
        }

        /// <summary>
        /// Shares btnUpdateProject's handler, which disables this button while it runs and enables
        /// it again in its finally block.
        /// </summary>
        private void btnAtualizarProjeto_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            btnUpdateProject_ItemClick(sender, e);
        }
    }
}
