/*
 * Main window of an updater tool that shows one singleton menu control at a time in a Fluent
 * container, chosen through the accordion items. The constructor reads the executable's file
 * version, builds the UI and gives the shared controller singletons to each menu control. On load,
 * the home control is shown and administrator rights are required: an unelevated run relaunches
 * itself elevated and exits. An elevated run either prepares the server, starts service
 * installation on a separate thread and registers the project, or shows the update dialog and
 * exits. A 9-second timer keeps the home control's service and API status current.
 */
using AtualizadorForm.Components.DevExp;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace AtualizadorForm
{
    public class FrmPrincipal : DevExpress.XtraBars.FluentDesignSystem.FluentDesignForm
    {
        /// <summary>
        /// Filled by GetCurrentVersion before anything else in the constructor; shown in the footer
        /// and passed to the controller as the running version.
        /// </summary>
        private string formCurrentVersion;
        /// <summary>
        /// Both controllers are process-wide singletons assigned only in the constructor; every
        /// menu control receives the same two instances.
        /// </summary>
        private readonly PelsaRel.ApplicationController _controller;
        private readonly AtualizadorForm.Controllers.ModelViewController _modelViewController;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.FluentDesignSystem.FluentDesignFormContainer container;
        private DevExpress.XtraBars.Navigation.AccordionControl accordionControl1;
        private DevExpress.XtraBars.FluentDesignSystem.FluentDesignFormControl fluentDesignFormControl1;
        private DevExpress.XtraBars.Navigation.AccordionControlElement acHome;
        private DevExpress.XtraBars.FluentDesignSystem.FluentFormDefaultManager fluentFormDefaultManager1;
        private DevExpress.XtraBars.Navigation.AccordionControlElement acProjetos;
        private DevExpress.XtraBars.Navigation.AccordionControlElement acBancoDados;
        /// <summary>
        /// Interval of 9000 ms is set in InitializeComponent; started only in Load.
        /// </summary>
        private System.Windows.Forms.Timer timerVerificacaoServicos;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.ProgressBarControl progressBarControl1;
        private DevExpress.XtraEditors.LabelControl lblFooterVersao;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl lblProgressBar;
        private DevExpress.XtraBars.Navigation.AccordionControlElement acConexoes;
        private DevExpress.XtraBars.Navigation.AccordionControlElement acBackup;

        public FrmPrincipal()
        {
            try
            {
                GetCurrentVersion();
                InitializeComponent();
                _controller = PelsaRel.ApplicationController.Instancia;
                _modelViewController = AtualizadorForm.Controllers.ModelViewController.Instancia;

                // Each menu control is a singleton, so these calls wire the shared controllers
                // once for the whole process.
                AtualizadorForm.UserControlsMenus.UcHome.Instance.InitiateControllerInstance(this._controller, this._modelViewController);
                AtualizadorForm.UserControlsMenus.UcBancoDeDados.Instance.InitiateControllerInstance(this._controller, this._modelViewController);
                AtualizadorForm.UserControlsMenus.UcBackup.Instance.InitiateControllerInstance(this._controller, this._modelViewController);
                // The projects page also gets the footer progress bar and status label, which
                // start hidden, so it can report progress in this form's footer.
                AtualizadorForm.UserControlsMenus.UcProjetos.Instance.InitiateControllerInstance(this._controller, this.progressBarControl1, this.lblProgressBar, this._modelViewController);

                acBancoDados.Expanded = false;
            }
            catch (Exception ex)
            {
                // Any setup failure is shown to the user and the form is asked to close instead of
                // rethrowing.
                Inside.Windows.Forms.CustomDialog.ShowInformation(this, "Descrição do erro: \n" + ex.Message);
                Close();
            }
        }

        private void GetCurrentVersion()
        {
            FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            this.formCurrentVersion = fileVersion.FileVersion;
        }

        /// <summary>
        /// True only when the current Windows identity is in the built-in Administrators role;
        /// under UAC an unelevated process of an admin user still yields false.
        /// </summary>
        private bool IsRunAsAdministrator()
        {
            var wi = System.Security.Principal.WindowsIdentity.GetCurrent();
            var wp = new System.Security.Principal.WindowsPrincipal(wi);

            return wp.IsInRole(System.Security.Principal.WindowsBuiltInRole.Administrator);
        }

        /// <summary>
        /// If the modal dialog is not confirmed with OK while the controller still reports a new
        /// server, the form closes and no refresh happens. In every other case the current server
        /// is reloaded by its Id, including a cancel after the server stopped being new.
        /// </summary>
        private void OpenDataBaseDialog()
        {
            AtualizadorForm.DataBaseComponent.DevExp.NewDatabaseFormDev newDatabaseFormDev = new AtualizadorForm.DataBaseComponent.DevExp.NewDatabaseFormDev();
            var resultado = newDatabaseFormDev.ShowDialog(this);
            if (resultado != DialogResult.OK && _controller.IsNewServer())
            {
                this.Close();
                return;
            }

            _controller.RefreshServer(this._controller.Server.Id);
        }

        /// <summary>
        /// Reloads every menu page, used when an existing server is already configured.
        /// </summary>
        private void RefreshData()
        {
            AtualizadorForm.UserControlsMenus.UcHome.Instance.RefreshData();
            AtualizadorForm.UserControlsMenus.UcProjetos.Instance.RefreshData();
            AtualizadorForm.UserControlsMenus.UcBackup.Instance.RefreshData();
            AtualizadorForm.UserControlsMenus.UcBancoDeDados.Instance.RefreshData();
        }

        /// <summary>
        /// Hides this window, then starts a new copy of the same executable with the "runas" verb,
        /// which needs UseShellExecute and brings up the elevation prompt. This instance then
        /// exits.
        /// </summary>
        private void OpenWithAdministrator()
        {
            try
            {
                this.Visible = false;
                ProcessStartInfo proc = new ProcessStartInfo();

                proc.UseShellExecute = true;
                proc.FileName = Application.ExecutablePath;
                proc.Verb = "runas";

                Process.Start(proc);
            }
            catch (Win32Exception exp)
            {
                if (exp.NativeErrorCode == 1223) //The user cancelled the elevation prompt.
                {
                    Application.Exit();
                }
                else
                {
                    // Any other launch failure is rethrown with a fixed message. Load's handler
                    // shows it, and the Application.Exit below is skipped.
                    throw new Exception("Ops...Algo deu errado.");
                }
            }
            Application.Exit();
        }

        /// <summary>
        /// The home page is attached and refreshed before the admin check, so it is in place
        /// whichever branch runs below.
        /// </summary>
        private void FrmPrincipal_Load(object sender, EventArgs e)
        {
            timerVerificacaoServicos.Start();
            lblFooterVersao.Text = formCurrentVersion;
            // The Contains check keeps the singleton control from being added to the container
            // twice.
            if (!container.Controls.Contains(AtualizadorForm.UserControlsMenus.UcHome.Instance))
            {
                this.container.Controls.Add(AtualizadorForm.UserControlsMenus.UcHome.Instance);
                AtualizadorForm.UserControlsMenus.UcHome.Instance.Dock = DockStyle.Fill;
                AtualizadorForm.UserControlsMenus.UcHome.Instance.BringToFront();
                AtualizadorForm.UserControlsMenus.UcHome.Instance.RefreshData();
            }

            AtualizadorForm.UserControlsMenus.UcHome.Instance.BringToFront();

            PelsaRel.ApplicationController.Instancia.ValidaArquivoServicos();

            try
            {
                if (IsRunAsAdministrator())
                {

                    // When this returns false for the tool's project id and version, the else
                    // branch runs the updater dialog instead of the normal start.
                    if (_controller.ProjectIsUpdated( "CyviRelForm", this.formCurrentVersion))
                    {
                        AtualizadorForm.UserControlsMenus.UcHome.Instance.AtualizarStatusApi();
                        if (_controller.IsNewServer())
                        {
                            OpenDataBaseDialog();
                            // A cancelled first-run dialog closes the window: nothing else runs.
                            if (_controller.IsNewServer())
                            {
                                return;
                            }
                        }
                        else
                        {
                            RefreshData();
                        }
                        // The version is recorded before the background installation thread
                        // starts.
                        _controller.UpdateFormVersion(this.formCurrentVersion);
                        // The thread only runs InstallNewService up to its first incomplete await,
                        // so Load does not wait for the installation.
                        var thread = new Thread(InstallNewService);
                        thread.Start();
                        this._controller.UpdateFormVersion(this.formCurrentVersion);
                        // Registers this tool as project "CyviRelForm". The database id is null
                        // when the server has no databases. LastUpdate is UTC shifted back a fixed
                        // 3 hours, e.g. 15:00 UTC is stored as 12:00.
                        this._controller.AddProject(new PelsaRel.Models.ClientProject()
                            .SetCurrentVersion(this.formCurrentVersion)
                            .SetDataBase(this._controller.Server.DataBases?.FirstOrDefault()?.Id)
                            .SetDirectoryPath(AppDomain.CurrentDomain.BaseDirectory)
                            .SetLastUpdate(DateTime.UtcNow - TimeSpan.FromHours(3))
                            .SetProjectID("CyviRelForm")
                            .SetStatus(true)
                            );
                    }
                    else
                    {
                        // The window is hidden while the update dialog runs modally; the
                        // application exits once that dialog closes.
                        Visible = false;
                        AtualizadorFormComponentDev atualizadorForm = new AtualizadorFormComponentDev();
                        atualizadorForm.ShowDialog(this);
                        Application.Exit();
                    }
                }
                else
                {
                    OpenWithAdministrator();
                }
            }
            catch (Exception ex)
            {
                Inside.Windows.Forms.CustomDialog.ShowInformation(this, "Ops. Parece que temos um problema.\n" + ex.Message + "\n" + ex.InnerException?.Message);
            }

            // Runs on every path but a cancelled first run, including after a failure caught above.
            PelsaRel.ApplicationController.Instancia.GetLocalIpAddress();
        }
        /// <summary>
        /// Started as a plain Thread, which has no synchronization context, so the code after the
        /// await continues on the thread pool. That is why the error dialog below is marshalled
        /// back with BeginInvoke.
        /// </summary>
        private async void InstallNewService()
        {
            try
            {
                await _controller.InstallNewServicesAsync();
            }
            catch (Exception ex)
            {
                // Shown like Load's own failures; left unhandled on this thread it would end the process.
                BeginInvoke(new Action(() => Inside.Windows.Forms.CustomDialog.ShowInformation(this, "Ops. Parece que temos um problema.\n" + ex.Message + "\n" + ex.InnerException?.Message)));
            }
        }

        #region Menus
        /// <summary>
        /// Menu handlers share one pattern: attach the singleton page once, docked to fill, then
        /// bring it to the front and refresh it.
        /// </summary>
        private void acHome_Click(object sender, EventArgs e)
        {
            if (!container.Controls.Contains(AtualizadorForm.UserControlsMenus.UcHome.Instance))
            {
                this.container.Controls.Add(AtualizadorForm.UserControlsMenus.UcHome.Instance);
                AtualizadorForm.UserControlsMenus.UcHome.Instance.Dock = DockStyle.Fill;
            }
            // Leaving for a top-level page collapses the database sub-items.
            acBackupConexao_VisibleChange(false);
            AtualizadorForm.UserControlsMenus.UcHome.Instance.BringToFront();
            AtualizadorForm.UserControlsMenus.UcHome.Instance.RefreshData();
        }

        private void acProjetos_Click(object sender, EventArgs e)
        {
            if (!container.Controls.Contains(AtualizadorForm.UserControlsMenus.UcProjetos.Instance))
            {
                this.container.Controls.Add(AtualizadorForm.UserControlsMenus.UcProjetos.Instance);
                AtualizadorForm.UserControlsMenus.UcProjetos.Instance.Dock = DockStyle.Fill;
            }
            acBackupConexao_VisibleChange(false);
            AtualizadorForm.UserControlsMenus.UcProjetos.Instance.BringToFront();
            // Buttons and the selected item are refreshed before the data reload.
            AtualizadorForm.UserControlsMenus.UcProjetos.Instance.RefreshButtons();
            AtualizadorForm.UserControlsMenus.UcProjetos.Instance.AtualizaSelecaoItem();
            AtualizadorForm.UserControlsMenus.UcProjetos.Instance.RefreshData();
        }

        /// <summary>
        /// Toggles the two database sub-items. The Conexões item's visibility stands for both,
        /// since acBackupConexao_VisibleChange always sets them together.
        /// </summary>
        private void acBancoDados_Click(object sender, EventArgs e)
        {
            if (acConexoes.Visible)
            {
                acBackupConexao_VisibleChange(false);
                return;
            }
            acBackupConexao_VisibleChange(true);
        }

        /// <summary>
        /// Sub-item pages keep the sub-items visible and call RefreshButtons(false) before their
        /// data is reloaded.
        /// </summary>
        private void acConexoes_Click(object sender, EventArgs e)
        {
            if (!container.Controls.Contains(AtualizadorForm.UserControlsMenus.UcBancoDeDados.Instance))
            {
                this.container.Controls.Add(AtualizadorForm.UserControlsMenus.UcBancoDeDados.Instance);
                AtualizadorForm.UserControlsMenus.UcBancoDeDados.Instance.Dock = DockStyle.Fill;
            }
            AtualizadorForm.UserControlsMenus.UcBancoDeDados.Instance.RefreshButtons(false);
            AtualizadorForm.UserControlsMenus.UcBancoDeDados.Instance.BringToFront();
            AtualizadorForm.UserControlsMenus.UcBancoDeDados.Instance.RefreshData();
        }

        private void acBackup_Click(object sender, EventArgs e)
        {
            if (!container.Controls.Contains(AtualizadorForm.UserControlsMenus.UcBackup.Instance))
            {
                this.container.Controls.Add(AtualizadorForm.UserControlsMenus.UcBackup.Instance);
                AtualizadorForm.UserControlsMenus.UcBackup.Instance.Dock = DockStyle.Fill;
            }
            AtualizadorForm.UserControlsMenus.UcBackup.Instance.BringToFront();
            AtualizadorForm.UserControlsMenus.UcBackup.Instance.RefreshButtons(false);
            AtualizadorForm.UserControlsMenus.UcBackup.Instance.RefreshData();
        }
        #endregion

        /// <summary>
        /// The timer is stopped during the tick so a slow refresh or a modal error dialog cannot
        /// let ticks stack up. Restarting it in finally means the interval counts from the end of
        /// each tick, e.g. a 2 s refresh gives about 11 s between starts.
        /// </summary>
        private void TimerVerificacaoServicos_Tick(object sender, EventArgs e)
        {
            timerVerificacaoServicos.Stop();
            try
            {
                AtualizadorForm.UserControlsMenus.UcHome.Instance.RefreshServiceScreen();
                AtualizadorForm.UserControlsMenus.UcHome.Instance.AtualizarStatusApi();
            }
            catch (Exception ex)
            {
                Inside.Windows.Forms.CustomDialog.ShowInformation(this, "Ops. Parece que temos um problema.\n" + ex.Message + "\n" + ex.InnerException?.Message);
            }
            finally
            {
                timerVerificacaoServicos.Start();
            }
        }
        /// <summary>
        /// Wired in InitializeComponent to the VisibleChanged event of the Backup and Conexões
        /// items. Each show or hide of a sub-item pushes both database pages to the back of the
        /// container's z-order.
        /// </summary>
        private void acBancoDados_VisibleChanged(object sender, EventArgs e)
        {
            AtualizadorForm.UserControlsMenus.UcBackup.Instance.SendToBack();
            AtualizadorForm.UserControlsMenus.UcBancoDeDados.Instance.SendToBack();
        }

        /// <summary>
        /// visible is applied to both sub-items.
        /// </summary>
        private void acBackupConexao_VisibleChange(bool visible)
        {
            acConexoes.Visible = visible;
            acBackup.Visible = visible;
        }

        /// <summary>
        /// components owns the timer and the Fluent manager, so disposing it also stops the status
        /// timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the accordion is docked left at 260 px as a hamburger menu and the page
        /// container fills the rest. A bottom footer holds the version label and the initially
        /// hidden progress bar and status label. The Backup and Conexões sub-items start hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmPrincipal));
            this.container = new DevExpress.XtraBars.FluentDesignSystem.FluentDesignFormContainer();
            this.accordionControl1 = new DevExpress.XtraBars.Navigation.AccordionControl();
            this.acHome = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.acProjetos = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.acBancoDados = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.acBackup = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.acConexoes = new DevExpress.XtraBars.Navigation.AccordionControlElement();
            this.fluentDesignFormControl1 = new DevExpress.XtraBars.FluentDesignSystem.FluentDesignFormControl();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.fluentFormDefaultManager1 = new DevExpress.XtraBars.FluentDesignSystem.FluentFormDefaultManager(this.components);
            this.timerVerificacaoServicos = new System.Windows.Forms.Timer(this.components);
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.lblFooterVersao = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.lblProgressBar = new DevExpress.XtraEditors.LabelControl();
            this.progressBarControl1 = new DevExpress.XtraEditors.ProgressBarControl();
            ((System.ComponentModel.ISupportInitialize)(this.accordionControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fluentDesignFormControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fluentFormDefaultManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // container
            // 
            this.container.Dock = System.Windows.Forms.DockStyle.Fill;
            this.container.Location = new System.Drawing.Point(260, 31);
            this.container.Name = "container";
            this.container.Size = new System.Drawing.Size(606, 618);
            this.container.TabIndex = 0;
            // 
            // accordionControl1
            // 
            this.accordionControl1.Appearance.AccordionControl.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.accordionControl1.Appearance.AccordionControl.Options.UseFont = true;
            this.accordionControl1.Dock = System.Windows.Forms.DockStyle.Left;
            this.accordionControl1.Elements.AddRange(new DevExpress.XtraBars.Navigation.AccordionControlElement[] {
            this.acHome,
            this.acProjetos,
            this.acBancoDados,
            this.acBackup,
            this.acConexoes});
            this.accordionControl1.Location = new System.Drawing.Point(0, 31);
            this.accordionControl1.Name = "accordionControl1";
            this.accordionControl1.ScrollBarMode = DevExpress.XtraBars.Navigation.ScrollBarMode.Touch;
            this.accordionControl1.Size = new System.Drawing.Size(260, 618);
            this.accordionControl1.TabIndex = 1;
            this.accordionControl1.ViewType = DevExpress.XtraBars.Navigation.AccordionControlViewType.HamburgerMenu;
            // 
            // acHome
            // 
            this.acHome.Appearance.Default.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.acHome.Appearance.Default.Options.UseFont = true;
            this.acHome.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("acHome.ImageOptions.SvgImage")));
            this.acHome.Name = "acHome";
            this.acHome.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.acHome.Text = "Home";
            this.acHome.Click += new System.EventHandler(this.acHome_Click);
            // 
            // acProjetos
            // 
            this.acProjetos.Appearance.Default.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold);
            this.acProjetos.Appearance.Default.Options.UseFont = true;
            this.acProjetos.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("acProjetos.ImageOptions.SvgImage")));
            this.acProjetos.Name = "acProjetos";
            this.acProjetos.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.acProjetos.Text = "Projetos";
            this.acProjetos.Click += new System.EventHandler(this.acProjetos_Click);
            // 
            // acBancoDados
            // 
            this.acBancoDados.Appearance.Default.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold);
            this.acBancoDados.Appearance.Default.Options.UseFont = true;
            this.acBancoDados.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("acBancoDados.ImageOptions.SvgImage")));
            this.acBancoDados.Name = "acBancoDados";
            this.acBancoDados.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.acBancoDados.Text = "Banco de Dados";
            this.acBancoDados.VisibleInFooter = false;
            this.acBancoDados.Click += new System.EventHandler(this.acBancoDados_Click);
            // 
            // acBackup
            // 
            this.acBackup.Appearance.Default.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold);
            this.acBackup.Appearance.Default.Options.UseFont = true;
            this.acBackup.HeaderTemplate.AddRange(new DevExpress.XtraBars.Navigation.HeaderElementInfo[] {
            new DevExpress.XtraBars.Navigation.HeaderElementInfo(DevExpress.XtraBars.Navigation.HeaderElementType.Text),
            new DevExpress.XtraBars.Navigation.HeaderElementInfo(DevExpress.XtraBars.Navigation.HeaderElementType.Image),
            new DevExpress.XtraBars.Navigation.HeaderElementInfo(DevExpress.XtraBars.Navigation.HeaderElementType.HeaderControl),
            new DevExpress.XtraBars.Navigation.HeaderElementInfo(DevExpress.XtraBars.Navigation.HeaderElementType.ContextButtons)});
            this.acBackup.Name = "acBackup";
            this.acBackup.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.acBackup.Text = "Backup";
            this.acBackup.Visible = false;
            this.acBackup.Click += new System.EventHandler(this.acBackup_Click);
            this.acBackup.VisibleChanged += new System.EventHandler(this.acBancoDados_VisibleChanged);
            // 
            // acConexoes
            // 
            this.acConexoes.Appearance.Default.Font = new System.Drawing.Font("Segoe UI Semibold", 9F, System.Drawing.FontStyle.Bold);
            this.acConexoes.Appearance.Default.Options.UseFont = true;
            this.acConexoes.Name = "acConexoes";
            this.acConexoes.Style = DevExpress.XtraBars.Navigation.ElementStyle.Item;
            this.acConexoes.Text = "Conexões";
            this.acConexoes.Visible = false;
            this.acConexoes.Click += new System.EventHandler(this.acConexoes_Click);
            this.acConexoes.VisibleChanged += new System.EventHandler(this.acBancoDados_VisibleChanged);
            // 
            // fluentDesignFormControl1
            // 
            this.fluentDesignFormControl1.FluentDesignForm = this;
            this.fluentDesignFormControl1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItem1});
            this.fluentDesignFormControl1.Location = new System.Drawing.Point(0, 0);
            this.fluentDesignFormControl1.Manager = this.fluentFormDefaultManager1;
            this.fluentDesignFormControl1.Name = "fluentDesignFormControl1";
            this.fluentDesignFormControl1.Size = new System.Drawing.Size(866, 31);
            this.fluentDesignFormControl1.TabIndex = 2;
            this.fluentDesignFormControl1.TabStop = false;
            // 
            // barButtonItem1
            // 
            this.barButtonItem1.Caption = "barButtonItem1";
            this.barButtonItem1.Id = 0;
            this.barButtonItem1.Name = "barButtonItem1";
            // 
            // fluentFormDefaultManager1
            // 
            this.fluentFormDefaultManager1.DockingEnabled = false;
            this.fluentFormDefaultManager1.Form = this;
            this.fluentFormDefaultManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barButtonItem1});
            this.fluentFormDefaultManager1.MaxItemId = 1;
            // 
            // timerVerificacaoServicos
            // 
            this.timerVerificacaoServicos.Interval = 9000;
            this.timerVerificacaoServicos.Tick += new System.EventHandler(this.TimerVerificacaoServicos_Tick);
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.lblFooterVersao);
            this.panelControl1.Controls.Add(this.labelControl2);
            this.panelControl1.Controls.Add(this.lblProgressBar);
            this.panelControl1.Controls.Add(this.progressBarControl1);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControl1.Location = new System.Drawing.Point(0, 649);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(866, 25);
            this.panelControl1.TabIndex = 4;
            // 
            // lblFooterVersao
            // 
            this.lblFooterVersao.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblFooterVersao.Location = new System.Drawing.Point(819, 7);
            this.lblFooterVersao.Name = "lblFooterVersao";
            this.lblFooterVersao.Size = new System.Drawing.Size(35, 13);
            this.lblFooterVersao.TabIndex = 5;
            this.lblFooterVersao.Text = "Versão";
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(5, 7);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(78, 13);
            this.labelControl2.TabIndex = 4;
            this.labelControl2.Text = "Northwind Software";
            // 
            // lblProgressBar
            // 
            this.lblProgressBar.Location = new System.Drawing.Point(268, 7);
            this.lblProgressBar.Name = "lblProgressBar";
            this.lblProgressBar.Size = new System.Drawing.Size(32, 13);
            this.lblProgressBar.TabIndex = 3;
            this.lblProgressBar.Text = "Status";
            this.lblProgressBar.Visible = false;
            // 
            // progressBarControl1
            // 
            this.progressBarControl1.Location = new System.Drawing.Point(111, 4);
            this.progressBarControl1.MenuManager = this.fluentFormDefaultManager1;
            this.progressBarControl1.Name = "progressBarControl1";
            this.progressBarControl1.Size = new System.Drawing.Size(149, 18);
            this.progressBarControl1.TabIndex = 2;
            this.progressBarControl1.Visible = false;
            // 
            // FrmPrincipal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(866, 674);
            this.ControlContainer = this.container;
            this.Controls.Add(this.container);
            this.Controls.Add(this.accordionControl1);
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.fluentDesignFormControl1);
            this.FluentDesignFormControl = this.fluentDesignFormControl1;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.IconOptions.Image = ((System.Drawing.Image)(resources.GetObject("FrmPrincipal.IconOptions.Image")));
            this.MinimumSize = new System.Drawing.Size(820, 674);
            this.Name = "FrmPrincipal";
            this.NavigationControl = this.accordionControl1;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Atualizador Northwind";
            this.Load += new System.EventHandler(this.FrmPrincipal_Load);
            ((System.ComponentModel.ISupportInitialize)(this.accordionControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fluentDesignFormControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fluentFormDefaultManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.progressBarControl1.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
