/*
 * Home screen for two Windows services, "CyviRel_Service" and "CyviRel_Guardian", plus the API
 * status, the DLL version and the server's editable settings. InitiateControllerInstance must run
 * before RefreshData or any button click, because every status read goes through
 * _controller.Server. RefreshData fills the fields and ends in RefreshServiceScreen, which asks
 * the controller to revalidate and then redraws through RefreshServicesComponents. Install runs
 * inside a loading dialog and sets _emAlteracao so redraws stay quiet until it finishes. The
 * start/stop button acts on the statuses the controller holds at click time.
 */
using AtualizadorForm.Components;
using AtualizadorForm.Components.DevExp;
using PelsaRel;
using PelsaRel.Constantes;
using PelsaRel.Enums;
using PelsaRel.Models;
using DevExpress.XtraEditors;
using Inside.Windows.Forms;
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using AtualizadorForm.Controllers;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.Controls;

namespace AtualizadorForm.UserControlsMenus
{
    public partial class UcHome : DevExpress.XtraEditors.XtraUserControl
    {
        #region Atributos 
        /// <summary>
        /// Supplies the server record and service statuses; it stays null until
        /// InitiateControllerInstance, so an earlier refresh or click throws
        /// NullReferenceException.
        /// </summary>
        private ApplicationController _controller;
        private ModelViewController _modelViewController;
        /// <summary>
        /// True only while InstallServices runs; RefreshServicesComponents returns early meanwhile
        /// so its redraw cannot overwrite the "INSTALANDO" button state.
        /// </summary>
        private bool _emAlteracao;
        private static UcHome _instance;
        #endregion Atributos

        #region Propriedades
        /// <summary>
        /// Created on first access and kept for the process; the public constructor can still build
        /// separate instances, which do not share this one's controller.
        /// </summary>
        public static UcHome Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new UcHome();
                }
                return _instance;
            }
        }
        #endregion Propriedades

        #region Construtor
        public UcHome()
        {
            InitializeComponent();
            _emAlteracao = false;
        }
        #endregion Construtor

        #region Métodos
        /// <summary>
        /// Only stores the references; nothing is refreshed here, so call RefreshData afterwards to
        /// fill the screen.
        /// </summary>
        public void InitiateControllerInstance(ApplicationController controller, ModelViewController modelViewController)
        {
            _controller = controller;
            _modelViewController = modelViewController;
        }

        /// <summary>
        /// Any text other than ApiStatus.Online, error text included, shows as inactive. It does
        /// not touch _controller and sets the label directly, so call it on the UI thread.
        /// </summary>
        public void AtualizarStatusApi()
        {
            lblStatusMongo.Text = ApiController.Instance.GetStatus();
            statusMongoComponent.Status = lblStatusMongo.Text == ApiStatus.Online ? StatusComponentDev.StatusTypes.Active : StatusComponentDev.StatusTypes.NotOrInactive;
        }

        /// <summary>
        /// The first redraw is skipped for a new server, but RefreshServiceScreen at the end
        /// revalidates and redraws anyway.
        /// </summary>
        public void RefreshData()
        {
            if (!_controller.IsNewServer())
            {
                RefreshServicesComponents();
            }
            lblDLLVersion.Text = CyviRelVersion.DLL_CURRENT_VERSION;
            txtServerSerial.Text = _controller.GetApplicationID();
            txtServerNickname.Text = _controller.Server?.ServerNickname ?? string.Empty;
            // Falls back to "1" when Server, MaxDegreeOfParallelism or Task is null; a Task of 4
            // shows "4".
            txtTarefasSimultaneas.Text = _controller.Server?.MaxDegreeOfParallelism?.Task?.ToString() ?? "1";
            txtPorjetosSimultaneos.Text = _controller.Server?.MaxDegreeOfParallelism?.ProjectUpdate?.ToString() ?? "1";
            RefreshServiceScreen();
        }

        /// <summary>
        /// Every update is queued with BeginInvoke, so this can be called from the install worker;
        /// the queued lambdas read _controller.Server when they run on the UI thread, not when
        /// queued.
        /// </summary>
        public void RefreshServicesComponents()
        {
            if (_emAlteracao)
            {
                return;
            }
            // Status dos serviços

            lblStatusServico.BeginInvoke(new Action(() => { lblStatusServico.Text = ServicesController.GetServiceStateString(_controller.Server.UpdaterStatus); }));
            lblServiceVersion.BeginInvoke(new Action(() => { lblServiceVersion.Text = ServicesController.GetServiceVersion("CyviRel_Service"); }));
            statusServiceComponent.BeginInvoke(new Action(() => { statusServiceComponent.setColor(_controller.Server.UpdaterStatus); }));

            lblStatusGuardian.BeginInvoke(new Action(() => { lblStatusGuardian.Text = ServicesController.GetServiceStateString(_controller.Server.GuardianStatus); }));
            lblGuardianVersion.BeginInvoke(new Action(() => { lblGuardianVersion.Text = ServicesController.GetServiceVersion("CyviRel_Guardian"); }));
            statusguardianComponent.BeginInvoke(new Action(() => { statusguardianComponent.setColor(_controller.Server.GuardianStatus); }));


            // Branches are checked in order. Either service not installed wins, then either
            // running, then both paused or stopped, else everything is disabled. Example: Updater
            // RUNNING and Guardian NOT_INSTALLED takes the first branch and leaves iniciarButton
            // unchanged. The first three branches touch one button only, and the other button
            // keeps its previous text and enabled state.
            if (_controller.Server.UpdaterStatus.Equals(ServiceStates.SERVICE_NOT_INSTALLED) || _controller.Server.GuardianStatus.Equals(ServiceStates.SERVICE_NOT_INSTALLED))
            {
                btnInstallService.BeginInvoke(new Action(() =>
                {
                    btnInstallService.Text = ServicesController.GetServiceStateStringButton(ServiceStates.SERVICE_NOT_INSTALLED);
                    btnInstallService.Enabled = true;
                }));
            }
            else if (_controller.Server.UpdaterStatus.Equals(ServiceStates.SERVICE_RUNNING) || _controller.Server.GuardianStatus.Equals(ServiceStates.SERVICE_RUNNING))
            {
                iniciarButton.BeginInvoke(new Action(() =>
                {
                    iniciarButton.Text = ServicesController.GetServiceStateInicializeButton(ServiceStates.SERVICE_RUNNING);
                    iniciarButton.Enabled = true;
                }));
            }
            else if ((_controller.Server.UpdaterStatus.Equals(ServiceStates.SERVICE_PAUSED) || _controller.Server.UpdaterStatus.Equals(ServiceStates.SERVICE_STOPPED))
                && (_controller.Server.GuardianStatus.Equals(ServiceStates.SERVICE_PAUSED) || _controller.Server.GuardianStatus.Equals(ServiceStates.SERVICE_STOPPED)))
            {
                iniciarButton.BeginInvoke(new Action(() =>
                {
                    iniciarButton.Text = ServicesController.GetServiceStateInicializeButton(ServiceStates.SERVICE_PAUSED);
                    iniciarButton.Enabled = true;
                }));
            }
            else
            {
                // Pending or other states: both buttons are labelled from UpdaterStatus alone and
                // disabled until a later refresh sees a settled state.
                btnInstallService.BeginInvoke(new Action(() =>
                {
                    btnInstallService.Text = ServicesController.GetServiceStateStringButton(_controller.Server.UpdaterStatus);
                    btnInstallService.Enabled = false;
                }));

                iniciarButton.BeginInvoke(new Action(() =>
                {
                    iniciarButton.Text = ServicesController.GetServiceStateInicializeButton(_controller.Server.UpdaterStatus);
                    iniciarButton.Enabled = false;
                }));
            }
        }

        /// <summary>
        /// The controller validates before the redraw, so the redraw shows whatever statuses that
        /// call leaves on the server record.
        /// </summary>
        public void RefreshServiceScreen()
        {
            _controller.ValidaStatusServico();
            RefreshServicesComponents();
        }
        #endregion Métodos

        #region Eventos Botões
        /// <summary>
        /// InstallServices runs as the loading dialog's action; the success message appears only
        /// when the dialog returns OK, and exceptions that reach ShowDialog are reported below.
        /// </summary>
        private void btnInstallService_Click(object sender, EventArgs e)
        {
            try
            {
                using (LoadingFormComponent _loadingForm = new LoadingFormComponent(() => InstallServices(), "INSTALANDO SERVIÇOS")) 
                {
                    if (_loadingForm.ShowDialog(this) == DialogResult.OK)
                    {
                        CustomDialog.ShowInformation(this, "Serviços instalados com sucesso.");
                    }                                    
                }

            }
            catch (Exception ex)
            {
                CustomDialog.ShowInformation(this, "Descrição do erro: \n" + ex.Message);
            }
        }

        /// <summary>
        /// The flag is set first so concurrent refreshes leave the button alone while it shows
        /// "INSTALANDO".
        /// </summary>
        private void InstallServices()
        {
            try
            {
                _emAlteracao = true;
                btnInstallService.BeginInvoke(new Action(() =>
                {
                    btnInstallService.Text = "INSTALANDO";
                    btnInstallService.Enabled = false;
                }));
                // Installation happens only when at least one service reports not installed;
                // otherwise nothing is installed and the finally block just restores the button.
                if (_controller.Server.UpdaterStatus.Equals(ServiceStates.SERVICE_NOT_INSTALLED) || _controller.Server.GuardianStatus.Equals(ServiceStates.SERVICE_NOT_INSTALLED))
                {
                    if (_controller.Server.UpdaterStatus.Equals(ServiceStates.SERVICE_NOT_INSTALLED) || _controller.Server.GuardianStatus.Equals(ServiceStates.SERVICE_NOT_INSTALLED))
                    {
                        _controller.InstallNewServices();
                    }
                    else
                    {
                        btnInstallService.BeginInvoke(new Action(() =>
                        {
                            btnInstallService.Text = ServicesController.GetServiceStateStringButton(_controller.Server.UpdaterStatus);
                            btnInstallService.Enabled = true;
                        }));
                    }
                }
            }
            catch (Exception ex)
            {
                CustomDialog.ShowInformation(this, "Descrição do erro: \n" + ex.Message);
                // Rethrown so the loading form closes with Abort and no success is announced.
                throw;
            }
            finally
            {
                // Cleared before the refresh, on failure too. Otherwise RefreshServicesComponents
                // would see the flag and return without redrawing, from then on.
                _emAlteracao = false;
                // The button leaves its "INSTALANDO" state whatever the services' state; the
                // refresh below disables it again only for a pending state.
                btnInstallService.BeginInvoke(new Action(() =>
                {
                    btnInstallService.Text = ServicesController.GetServiceStateStringButton(_controller.Server.UpdaterStatus);
                    btnInstallService.Enabled = true;
                }));
                RefreshServicesComponents();
            }
        }

        /// <summary>
        /// int.Parse throws FormatException on empty or non-numeric text; the catch reports it and
        /// nothing is saved.
        /// </summary>
        private void btnUpdateNickname_Click(object sender, EventArgs e)
        {
            try
            {
                int quantidadeTarefa = int.Parse(txtTarefasSimultaneas.Text);
                int quantidadeProjetos = int.Parse(txtPorjetosSimultaneos.Text);

                // The && stops after a failed nickname update, so the parallelism values are then
                // not sent. If the nickname succeeds and the parallelism update fails, the new
                // nickname stays saved while the failure message shows. This handler uses
                // ApplicationController.Instancia rather than _controller.
                if (ApplicationController.Instancia.UpdateServerNickname(txtServerNickname.Text) && ApplicationController.Instancia.UpdateTarefasSimultaneas(quantidadeTarefa, quantidadeProjetos))
                {
                    // Reloads the server by Id so later refreshes read the saved nickname and
                    // parallelism values.
                    ApplicationController.Instancia.RefreshServer(ApplicationController.Instancia.Server.Id);
                    CustomDialog.ShowInformation(this, "Informações do servidor alteradas com sucesso.");
                }
                else
                {
                    CustomDialog.ShowInformation(this, "Houve um problema ao alterar as informações do servidor.");
                }
            }
            catch (Exception ex)
            {
                CustomDialog.ShowInformation(this, "Descrição do erro: \n" + ex.Message);
            }
        }

        private void BtnTesteProcessoAtualizacao_Click(object sender, EventArgs e)
        {
        }



        #endregion Eventos Botões

        private void txtTarefasSimultaneas_EditValueChanged(object sender, EventArgs e)
        {
            // Text such as "12a" fails TryParse, triggers the warning and puts back the previous
            // value.
            if(!int.TryParse(txtTarefasSimultaneas.Text, out int valor))
            {
                CustomDialog.ShowWarnings(this, "Este campo aceita apenas números!");
                // The editor keeps its last validated value. Restoring a numeric old value raises
                // this event again but passes the check.
                txtTarefasSimultaneas.EditValue = txtTarefasSimultaneas.OldEditValue;
            }
           
        }

        /// <summary>
        /// Any running service means stop: only the running ones are stopped. Example: Updater
        /// RUNNING and Guardian STOPPED stops the Updater and leaves the Guardian stopped. Only
        /// when both are paused or stopped are both started. The screen is not redrawn here; the
        /// button text changes on the next RefreshServicesComponents.
        /// </summary>
        private void iniciarButton_Click(object sender, EventArgs e)
        {
            if (_controller.Server.UpdaterStatus.Equals(ServiceStates.SERVICE_RUNNING) || _controller.Server.GuardianStatus.Equals(ServiceStates.SERVICE_RUNNING))
            {
                if (_controller.Server.UpdaterStatus.Equals(ServiceStates.SERVICE_RUNNING))
                {
                    ServicesController.Stop("CyviRel_Service", true);
                }
                if (_controller.Server.GuardianStatus.Equals(ServiceStates.SERVICE_RUNNING))
                {
                    ServicesController.Stop("CyviRel_Guardian", true);
                }
            }
            else if ((_controller.Server.UpdaterStatus.Equals(ServiceStates.SERVICE_PAUSED) || _controller.Server.UpdaterStatus.Equals(ServiceStates.SERVICE_STOPPED))
                && (_controller.Server.GuardianStatus.Equals(ServiceStates.SERVICE_PAUSED) || _controller.Server.GuardianStatus.Equals(ServiceStates.SERVICE_STOPPED)))
            {
                if (_controller.Server.UpdaterStatus.Equals(ServiceStates.SERVICE_PAUSED) || _controller.Server.UpdaterStatus.Equals(ServiceStates.SERVICE_STOPPED))
                {                        
                    ServicesController.Start("CyviRel_Service", true);
                }
                if (_controller.Server.GuardianStatus.Equals(ServiceStates.SERVICE_PAUSED) || _controller.Server.GuardianStatus.Equals(ServiceStates.SERVICE_STOPPED))
                {                                              
                    ServicesController.Start("CyviRel_Guardian", true);
                }
            }
            else
            {
                // Any other combination sends no start or stop; the button is relabelled from
                // UpdaterStatus and re-enabled.
                iniciarButton.BeginInvoke(new Action(() =>
                {
                    iniciarButton.Text = ServicesController.GetServiceStateInicializeButton(_controller.Server.UpdaterStatus);
                    iniciarButton.Enabled = true;
                }));
            }
        }
    }
}
