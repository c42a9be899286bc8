namespace AtualizadorForm.UserControlsMenus
{
    partial class UcProjetos
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UcProjetos));
            this.panelControl3 = new DevExpress.XtraEditors.PanelControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.gridCtrlProjects = new DevExpress.XtraGrid.GridControl();
            this.gridViewProjects = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.columnName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.columnVersion = new DevExpress.XtraGrid.Columns.GridColumn();
            this.columnDatabase = new DevExpress.XtraGrid.Columns.GridColumn();
            this.columnDirectory = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridDetails = new DevExpress.XtraGrid.Columns.GridColumn();
            this.columnStatus = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ribbonControl1 = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.btnInstallProject = new DevExpress.XtraBars.BarButtonItem();
            this.btnEditProject = new DevExpress.XtraBars.BarButtonItem();
            this.btnAddInstalledProject = new DevExpress.XtraBars.BarButtonItem();
            this.btnRemoveProject = new DevExpress.XtraBars.BarButtonItem();
            this.btnUpdateProject = new DevExpress.XtraBars.BarButtonItem();
            this.btnAtualizarCertificado = new DevExpress.XtraBars.BarButtonItem();
            this.bntLimparCacheIIS = new DevExpress.XtraBars.BarButtonItem();
            this.btnAtualizarSelecionados = new DevExpress.XtraBars.BarButtonItem();
            this.btnAbrirLocalInstalacao = new DevExpress.XtraBars.BarButtonItem();
            this.btnReinstalar = new DevExpress.XtraBars.BarButtonItem();
            this.btnAtualizarProjeto = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.rpGroupProjeto = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpGroupAtualizacao = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpGroupCertificado = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.timerProgresso = new System.Windows.Forms.Timer(this.components);
            this.behaviorManager1 = new DevExpress.Utils.Behaviors.BehaviorManager(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).BeginInit();
            this.panelControl3.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridCtrlProjects)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewProjects)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorManager1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl3
            // 
            this.panelControl3.Controls.Add(this.panel1);
            this.panelControl3.Controls.Add(this.ribbonControl1);
            this.panelControl3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelControl3.Location = new System.Drawing.Point(0, 0);
            this.panelControl3.Name = "panelControl3";
            this.panelControl3.Size = new System.Drawing.Size(768, 643);
            this.panelControl3.TabIndex = 24;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.gridCtrlProjects);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(2, 102);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(764, 539);
            this.panel1.TabIndex = 19;
            // 
            // gridCtrlProjects
            // 
            this.gridCtrlProjects.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridCtrlProjects.Location = new System.Drawing.Point(0, 0);
            this.gridCtrlProjects.MainView = this.gridViewProjects;
            this.gridCtrlProjects.MenuManager = this.ribbonControl1;
            this.gridCtrlProjects.Name = "gridCtrlProjects";
            this.gridCtrlProjects.Size = new System.Drawing.Size(764, 539);
            this.gridCtrlProjects.TabIndex = 3;
            this.gridCtrlProjects.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewProjects});
            this.gridCtrlProjects.DoubleClick += new System.EventHandler(this.gridCtrlProjects_DoubleClick);
            // 
            // gridViewProjects
            // 
            this.gridViewProjects.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.columnName,
            this.columnVersion,
            this.columnDatabase,
            this.columnDirectory,
            this.gridDetails,
            this.columnStatus});
            this.gridViewProjects.GridControl = this.gridCtrlProjects;
            this.gridViewProjects.GroupPanelText = "Arraste uma coluna aqui para agrupar";
            this.gridViewProjects.Name = "gridViewProjects";
            this.gridViewProjects.OptionsBehavior.Editable = false;
            this.gridViewProjects.OptionsSelection.MultiSelect = true;
            this.gridViewProjects.OptionsSelection.MultiSelectMode = DevExpress.XtraGrid.Views.Grid.GridMultiSelectMode.CheckBoxRowSelect;
            this.gridViewProjects.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.gridViewProjects_SelectionChanged);
            this.gridViewProjects.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewProjects_FocusedRowChanged);
            this.gridViewProjects.MouseDown += new System.Windows.Forms.MouseEventHandler(this.gridViewProjects_MouseDown);
            // 
            // columnName
            // 
            this.columnName.Caption = "Projeto";
            this.columnName.FieldName = "Project";
            this.columnName.Name = "columnName";
            this.columnName.Visible = true;
            this.columnName.VisibleIndex = 2;
            // 
            // columnVersion
            // 
            this.columnVersion.Caption = "Versão";
            this.columnVersion.FieldName = "Version";
            this.columnVersion.Name = "columnVersion";
            this.columnVersion.Visible = true;
            this.columnVersion.VisibleIndex = 3;
            // 
            // columnDatabase
            // 
            this.columnDatabase.Caption = "Banco de dados";
            this.columnDatabase.FieldName = "Database";
            this.columnDatabase.Name = "columnDatabase";
            this.columnDatabase.Visible = true;
            this.columnDatabase.VisibleIndex = 4;
            // 
            // columnDirectory
            // 
            this.columnDirectory.Caption = "Diretório";
            this.columnDirectory.FieldName = "Path";
            this.columnDirectory.Name = "columnDirectory";
            this.columnDirectory.Visible = true;
            this.columnDirectory.VisibleIndex = 5;
            // 
            // gridDetails
            // 
            this.gridDetails.Caption = "Detalhes";
            this.gridDetails.FieldName = "Details";
            this.gridDetails.Name = "gridDetails";
            this.gridDetails.Visible = true;
            this.gridDetails.VisibleIndex = 6;
            // 
            // columnStatus
            // 
            this.columnStatus.Caption = "Status";
            this.columnStatus.FieldName = "StatusImg";
            this.columnStatus.MaxWidth = 40;
            this.columnStatus.MinWidth = 40;
            this.columnStatus.Name = "columnStatus";
            this.columnStatus.Visible = true;
            this.columnStatus.VisibleIndex = 1;
            this.columnStatus.Width = 40;
            // 
            // ribbonControl1
            // 
            this.ribbonControl1.ColorScheme = DevExpress.XtraBars.Ribbon.RibbonControlColorScheme.Orange;
            this.ribbonControl1.ExpandCollapseItem.Id = 0;
            this.ribbonControl1.ForeColor = System.Drawing.Color.FromArgb(80, 80, 80);
            this.ribbonControl1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbonControl1.ExpandCollapseItem,
            this.ribbonControl1.SearchEditItem,
            this.btnInstallProject,
            this.btnEditProject,
            this.btnAddInstalledProject,
            this.btnRemoveProject,
            this.btnUpdateProject,
            this.btnAtualizarCertificado,
            this.bntLimparCacheIIS,
            this.btnAtualizarSelecionados,
            this.btnAbrirLocalInstalacao,
            this.btnReinstalar,
            this.btnAtualizarProjeto});
            this.ribbonControl1.Location = new System.Drawing.Point(2, 2);
            this.ribbonControl1.MaxItemId = 14;
            this.ribbonControl1.Name = "ribbonControl1";
            this.ribbonControl1.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPage1});
            this.ribbonControl1.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbonControl1.ShowDisplayOptionsMenuButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbonControl1.ShowExpandCollapseButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbonControl1.ShowMoreCommandsButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbonControl1.ShowPageHeadersInFormCaption = DevExpress.Utils.DefaultBoolean.False;
            this.ribbonControl1.ShowPageHeadersMode = DevExpress.XtraBars.Ribbon.ShowPageHeadersMode.Hide;
            this.ribbonControl1.ShowQatLocationSelector = false;
            this.ribbonControl1.Size = new System.Drawing.Size(764, 100);
            this.ribbonControl1.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
            // 
            // btnInstallProject
            // 
            this.btnInstallProject.Caption = "Instalar Novo";
            this.btnInstallProject.Id = 1;
            this.btnInstallProject.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnInstallProject.ImageOptions.SvgImage")));
            this.btnInstallProject.Name = "btnInstallProject";
            this.btnInstallProject.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnInstallProject_ItemClick);
            // 
            // btnEditProject
            // 
            this.btnEditProject.Caption = "Editar";
            this.btnEditProject.Enabled = false;
            this.btnEditProject.Id = 3;
            this.btnEditProject.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnEditProject.ImageOptions.SvgImage")));
            this.btnEditProject.Name = "btnEditProject";
            this.btnEditProject.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnEditProject.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnEditProject_ItemClick);
            // 
            // btnAddInstalledProject
            // 
            this.btnAddInstalledProject.Caption = "Adicionar Projeto Instalado";
            this.btnAddInstalledProject.Id = 4;
            this.btnAddInstalledProject.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnAddInstalledProject.ImageOptions.SvgImage")));
            this.btnAddInstalledProject.Name = "btnAddInstalledProject";
            this.btnAddInstalledProject.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAddInstalledProject_ItemClick);
            // 
            // btnRemoveProject
            // 
            this.btnRemoveProject.Caption = "Remover/Desinstalar";
            this.btnRemoveProject.Enabled = false;
            this.btnRemoveProject.Id = 5;
            this.btnRemoveProject.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnRemoveProject.ImageOptions.SvgImage")));
            this.btnRemoveProject.Name = "btnRemoveProject";
            this.btnRemoveProject.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnRemoveProject.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnRemoveProject_ItemClick);
            // 
            // btnUpdateProject
            // 
            this.btnUpdateProject.Caption = "Verificar Atualizações";
            this.btnUpdateProject.Enabled = false;
            this.btnUpdateProject.Id = 6;
            this.btnUpdateProject.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnUpdateProject.ImageOptions.SvgImage")));
            this.btnUpdateProject.Name = "btnUpdateProject";
            this.btnUpdateProject.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnUpdateProject_ItemClick);
            // 
            // btnAtualizarCertificado
            // 
            this.btnAtualizarCertificado.Caption = "Atualizar Certificado(s) SSL";
            this.btnAtualizarCertificado.Enabled = false;
            this.btnAtualizarCertificado.Id = 7;
            this.btnAtualizarCertificado.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnAtualizarCertificado.ImageOptions.SvgImage")));
            this.btnAtualizarCertificado.Name = "btnAtualizarCertificado";
            this.btnAtualizarCertificado.VisibleInSearchMenu = false;
            this.btnAtualizarCertificado.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnAtualizarCertificado_ItemClick);
            // 
            // bntLimparCacheIIS
            // 
            this.bntLimparCacheIIS.Caption = "Limpar Cache IIS";
            this.bntLimparCacheIIS.Id = 8;
            this.bntLimparCacheIIS.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("bntLimparCacheIIS.ImageOptions.SvgImage")));
            this.bntLimparCacheIIS.Name = "bntLimparCacheIIS";
            this.bntLimparCacheIIS.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.Large;
            this.bntLimparCacheIIS.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BntLimparCacheIIS_ItemClick);
            // 
            // btnAtualizarSelecionados
            // 
            this.btnAtualizarSelecionados.Caption = "Atualizar Selecionados";
            this.btnAtualizarSelecionados.Enabled = false;
            this.btnAtualizarSelecionados.Id = 9;
            this.btnAtualizarSelecionados.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnAtualizarSelecionados.ImageOptions.SvgImage")));
            this.btnAtualizarSelecionados.Name = "btnAtualizarSelecionados";
            this.btnAtualizarSelecionados.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnAtualizarSelecionados_ItemClick);
            // 
            // btnAbrirLocalInstalacao
            // 
            this.btnAbrirLocalInstalacao.Caption = "Abrir Local da Instalação";
            this.btnAbrirLocalInstalacao.Enabled = false;
            this.btnAbrirLocalInstalacao.Id = 10;
            this.btnAbrirLocalInstalacao.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnAbrirLocalInstalacao.ImageOptions.SvgImage")));
            this.btnAbrirLocalInstalacao.Name = "btnAbrirLocalInstalacao";
            this.btnAbrirLocalInstalacao.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnAbrirLocalInstalacao.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BtnAbrirLocalInstalacao_ItemClick);
            // 
            // btnReinstalar
            // 
            this.btnReinstalar.Caption = "Reinstalar";
            this.btnReinstalar.Enabled = false;
            this.btnReinstalar.Id = 11;
            this.btnReinstalar.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnReinstalar.ImageOptions.Image")));
            this.btnReinstalar.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("btnReinstalar.ImageOptions.LargeImage")));
            this.btnReinstalar.Name = "btnReinstalar";
            this.btnReinstalar.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnReinstalar.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnReinstalar_ItemClick);
            // 
            // btnAtualizarProjeto
            // 
            this.btnAtualizarProjeto.Caption = "Atualizar Projeto";
            this.btnAtualizarProjeto.Id = 13;
            this.btnAtualizarProjeto.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnAtualizarProjeto.ImageOptions.SvgImage")));
            this.btnAtualizarProjeto.Name = "btnAtualizarProjeto";
            this.btnAtualizarProjeto.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAtualizarProjeto_ItemClick);
            // 
            // ribbonPage1
            // 
            this.ribbonPage1.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rpGroupProjeto,
            this.rpGroupAtualizacao,
            this.rpGroupCertificado});
            this.ribbonPage1.Name = "ribbonPage1";
            this.ribbonPage1.Text = "ribbonPage1";
            // 
            // rpGroupProjeto
            // 
            this.rpGroupProjeto.AllowTextClipping = false;
            this.rpGroupProjeto.ItemLinks.Add(this.btnInstallProject, true);
            this.rpGroupProjeto.ItemLinks.Add(this.btnAddInstalledProject);
            this.rpGroupProjeto.ItemLinks.Add(this.btnAbrirLocalInstalacao);
            this.rpGroupProjeto.ItemLinks.Add(this.btnEditProject);
            this.rpGroupProjeto.ItemLinks.Add(this.btnRemoveProject);
            this.rpGroupProjeto.ItemLinks.Add(this.btnReinstalar);
            this.rpGroupProjeto.Name = "rpGroupProjeto";
            this.rpGroupProjeto.Text = "Projeto";
            // 
            // rpGroupAtualizacao
            // 
            this.rpGroupAtualizacao.AllowTextClipping = false;
            this.rpGroupAtualizacao.ItemLinks.Add(this.btnAtualizarProjeto, true);
            this.rpGroupAtualizacao.ItemLinks.Add(this.btnAtualizarSelecionados);
            this.rpGroupAtualizacao.Name = "rpGroupAtualizacao";
            this.rpGroupAtualizacao.Text = "Atualização";
            // 
            // rpGroupCertificado
            // 
            this.rpGroupCertificado.AllowTextClipping = false;
            this.rpGroupCertificado.ItemLinks.Add(this.btnAtualizarCertificado);
            this.rpGroupCertificado.ItemLinks.Add(this.bntLimparCacheIIS);
            this.rpGroupCertificado.Name = "rpGroupCertificado";
            this.rpGroupCertificado.Text = "Ferramentas";
            // 
            // timerProgresso
            // 
            this.timerProgresso.Interval = 1500;
            this.timerProgresso.Tick += new System.EventHandler(this.TimerProgresso_Tick);
            // 
            // UcProjetos
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControl3);
            this.Name = "UcProjetos";
            this.Size = new System.Drawing.Size(768, 643);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl3)).EndInit();
            this.panelControl3.ResumeLayout(false);
            this.panelControl3.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridCtrlProjects)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewProjects)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.behaviorManager1)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.PanelControl panelControl3;
        private System.Windows.Forms.Panel panel1;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl1;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpGroupProjeto;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpGroupAtualizacao;
        private DevExpress.XtraBars.BarButtonItem btnInstallProject;
        private DevExpress.XtraBars.BarButtonItem btnEditProject;
        private DevExpress.XtraBars.BarButtonItem btnAddInstalledProject;
        private DevExpress.XtraBars.BarButtonItem btnRemoveProject;
        private DevExpress.XtraBars.BarButtonItem btnUpdateProject;
        private DevExpress.XtraBars.BarButtonItem btnAtualizarCertificado;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpGroupCertificado;
        private DevExpress.XtraBars.BarButtonItem bntLimparCacheIIS;
        private DevExpress.XtraBars.BarButtonItem btnAtualizarSelecionados;
        private System.Windows.Forms.Timer timerProgresso;
        private DevExpress.XtraGrid.GridControl gridCtrlProjects;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewProjects;
        private DevExpress.XtraGrid.Columns.GridColumn columnName;
        private DevExpress.XtraGrid.Columns.GridColumn columnVersion;
        private DevExpress.XtraGrid.Columns.GridColumn columnDatabase;
        private DevExpress.XtraGrid.Columns.GridColumn columnDirectory;
        private DevExpress.XtraGrid.Columns.GridColumn gridDetails;
        private DevExpress.XtraBars.BarButtonItem btnAbrirLocalInstalacao;
        private DevExpress.XtraGrid.Columns.GridColumn columnStatus;
        private DevExpress.XtraBars.BarButtonItem btnReinstalar;
        private DevExpress.Utils.Behaviors.BehaviorManager behaviorManager1;
        private DevExpress.XtraBars.BarButtonItem btnAtualizarProjeto;
    }
}
