namespace AtualizadorForm.UserControlsMenus
{
    partial class UcHome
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl3 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl4 = new DevExpress.XtraEditors.LabelControl();
            this.labelControl5 = new DevExpress.XtraEditors.LabelControl();
            this.lblStatusServico = new DevExpress.XtraEditors.LabelControl();
            this.lblStatusGuardian = new DevExpress.XtraEditors.LabelControl();
            this.lblStatusMongo = new DevExpress.XtraEditors.LabelControl();
            this.lblServiceVersion = new DevExpress.XtraEditors.LabelControl();
            this.lblGuardianVersion = new DevExpress.XtraEditors.LabelControl();
            this.lblDLLVersion = new DevExpress.XtraEditors.LabelControl();
            this.btnInstallService = new DevExpress.XtraEditors.SimpleButton();
            this.separatorControl1 = new DevExpress.XtraEditors.SeparatorControl();
            this.labelControl6 = new DevExpress.XtraEditors.LabelControl();
            this.separatorControl2 = new DevExpress.XtraEditors.SeparatorControl();
            this.btnUpdateNickname = new DevExpress.XtraEditors.SimpleButton();
            this.txtServerNickname = new DevExpress.XtraEditors.TextEdit();
            this.txtTarefasSimultaneas = new DevExpress.XtraEditors.TextEdit();
            this.panel2 = new System.Windows.Forms.Panel();
            this.iniciarButton = new DevExpress.XtraEditors.SimpleButton();
            this.txtServerSerial = new DevExpress.XtraEditors.TextEdit();
            this.txtPorjetosSimultaneos = new DevExpress.XtraEditors.TextEdit();
            this.statusServiceComponent = new AtualizadorForm.Components.DevExp.StatusComponentDev();
            this.statusguardianComponent = new AtualizadorForm.Components.DevExp.StatusComponentDev();
            this.statusMongoComponent = new AtualizadorForm.Components.DevExp.StatusComponentDev();
            ((System.ComponentModel.ISupportInitialize)(this.separatorControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.separatorControl2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtServerNickname.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTarefasSimultaneas.Properties)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtServerSerial.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPorjetosSimultaneos.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelControl1
            // 
            this.labelControl1.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold);
            this.labelControl1.Appearance.Options.UseFont = true;
            this.labelControl1.Location = new System.Drawing.Point(10, 3);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(141, 21);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "Status dos Serviços";
            // 
            // labelControl2
            // 
            this.labelControl2.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelControl2.Appearance.Options.UseFont = true;
            this.labelControl2.Location = new System.Drawing.Point(10, 86);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(130, 13);
            this.labelControl2.TabIndex = 1;
            this.labelControl2.Text = "CyviRel Service";
            // 
            // labelControl3
            // 
            this.labelControl3.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelControl3.Appearance.Options.UseFont = true;
            this.labelControl3.Location = new System.Drawing.Point(10, 131);
            this.labelControl3.Name = "labelControl3";
            this.labelControl3.Size = new System.Drawing.Size(140, 13);
            this.labelControl3.TabIndex = 2;
            this.labelControl3.Text = "CyviRel Guardian";
            // 
            // labelControl4
            // 
            this.labelControl4.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelControl4.Appearance.Options.UseFont = true;
            this.labelControl4.Location = new System.Drawing.Point(10, 176);
            this.labelControl4.Name = "labelControl4";
            this.labelControl4.Size = new System.Drawing.Size(110, 13);
            this.labelControl4.TabIndex = 3;
            this.labelControl4.Text = "CyviRel API";
            // 
            // labelControl5
            // 
            this.labelControl5.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.labelControl5.Appearance.Options.UseFont = true;
            this.labelControl5.Location = new System.Drawing.Point(10, 221);
            this.labelControl5.Name = "labelControl5";
            this.labelControl5.Size = new System.Drawing.Size(112, 13);
            this.labelControl5.TabIndex = 4;
            this.labelControl5.Text = "CyviRel DLL";
            // 
            // lblStatusServico
            // 
            this.lblStatusServico.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblStatusServico.Appearance.Options.UseFont = true;
            this.lblStatusServico.Location = new System.Drawing.Point(209, 86);
            this.lblStatusServico.Name = "lblStatusServico";
            this.lblStatusServico.Size = new System.Drawing.Size(31, 13);
            this.lblStatusServico.TabIndex = 9;
            this.lblStatusServico.Text = "Status";
            // 
            // lblStatusGuardian
            // 
            this.lblStatusGuardian.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblStatusGuardian.Appearance.Options.UseFont = true;
            this.lblStatusGuardian.Location = new System.Drawing.Point(209, 131);
            this.lblStatusGuardian.Name = "lblStatusGuardian";
            this.lblStatusGuardian.Size = new System.Drawing.Size(31, 13);
            this.lblStatusGuardian.TabIndex = 10;
            this.lblStatusGuardian.Text = "Status";
            // 
            // lblStatusMongo
            // 
            this.lblStatusMongo.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblStatusMongo.Appearance.Options.UseFont = true;
            this.lblStatusMongo.Location = new System.Drawing.Point(209, 176);
            this.lblStatusMongo.Name = "lblStatusMongo";
            this.lblStatusMongo.Size = new System.Drawing.Size(31, 13);
            this.lblStatusMongo.TabIndex = 11;
            this.lblStatusMongo.Text = "Status";
            // 
            // lblServiceVersion
            // 
            this.lblServiceVersion.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblServiceVersion.Appearance.Options.UseFont = true;
            this.lblServiceVersion.Location = new System.Drawing.Point(328, 92);
            this.lblServiceVersion.Name = "lblServiceVersion";
            this.lblServiceVersion.Size = new System.Drawing.Size(38, 13);
            this.lblServiceVersion.TabIndex = 12;
            this.lblServiceVersion.Text = "Versão:";
            // 
            // lblGuardianVersion
            // 
            this.lblGuardianVersion.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblGuardianVersion.Appearance.Options.UseFont = true;
            this.lblGuardianVersion.Location = new System.Drawing.Point(328, 137);
            this.lblGuardianVersion.Name = "lblGuardianVersion";
            this.lblGuardianVersion.Size = new System.Drawing.Size(38, 13);
            this.lblGuardianVersion.TabIndex = 13;
            this.lblGuardianVersion.Text = "Versão:";
            // 
            // lblDLLVersion
            // 
            this.lblDLLVersion.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.lblDLLVersion.Appearance.Options.UseFont = true;
            this.lblDLLVersion.Location = new System.Drawing.Point(196, 221);
            this.lblDLLVersion.Name = "lblDLLVersion";
            this.lblDLLVersion.Size = new System.Drawing.Size(38, 13);
            this.lblDLLVersion.TabIndex = 14;
            this.lblDLLVersion.Text = "Versão:";
            // 
            // btnInstallService
            // 
            this.btnInstallService.Appearance.BackColor = System.Drawing.Color.FromArgb(96, 44, 132);
            this.btnInstallService.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.btnInstallService.Appearance.Options.UseBackColor = true;
            this.btnInstallService.Appearance.Options.UseFont = true;
            this.btnInstallService.Location = new System.Drawing.Point(475, 221);
            this.btnInstallService.Name = "btnInstallService";
            this.btnInstallService.Size = new System.Drawing.Size(115, 45);
            this.btnInstallService.TabIndex = 16;
            this.btnInstallService.Text = "INSTALAR SERVIÇOS";
            this.btnInstallService.Click += new System.EventHandler(this.btnInstallService_Click);
            // 
            // separatorControl1
            // 
            this.separatorControl1.Location = new System.Drawing.Point(0, 17);
            this.separatorControl1.Name = "separatorControl1";
            this.separatorControl1.Size = new System.Drawing.Size(599, 18);
            this.separatorControl1.TabIndex = 17;
            // 
            // labelControl6
            // 
            this.labelControl6.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold);
            this.labelControl6.Appearance.Options.UseFont = true;
            this.labelControl6.Location = new System.Drawing.Point(10, 269);
            this.labelControl6.Name = "labelControl6";
            this.labelControl6.Size = new System.Drawing.Size(136, 21);
            this.labelControl6.TabIndex = 18;
            this.labelControl6.Text = "Dados do Servidor";
            // 
            // separatorControl2
            // 
            this.separatorControl2.Location = new System.Drawing.Point(0, 283);
            this.separatorControl2.Name = "separatorControl2";
            this.separatorControl2.Size = new System.Drawing.Size(603, 18);
            this.separatorControl2.TabIndex = 19;
            // 
            // btnUpdateNickname
            // 
            this.btnUpdateNickname.Appearance.BackColor = System.Drawing.Color.FromArgb(96, 44, 132);
            this.btnUpdateNickname.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.btnUpdateNickname.Appearance.Options.UseBackColor = true;
            this.btnUpdateNickname.Appearance.Options.UseFont = true;
            this.btnUpdateNickname.Location = new System.Drawing.Point(475, 427);
            this.btnUpdateNickname.Name = "btnUpdateNickname";
            this.btnUpdateNickname.Size = new System.Drawing.Size(115, 34);
            this.btnUpdateNickname.TabIndex = 23;
            this.btnUpdateNickname.Text = "CONFIRMAR";
            this.btnUpdateNickname.Click += new System.EventHandler(this.btnUpdateNickname_Click);
            // 
            // txtServerNickname
            // 
            this.txtServerNickname.Location = new System.Drawing.Point(11, 347);
            this.txtServerNickname.Name = "txtServerNickname";
            this.txtServerNickname.Properties.AdvancedModeOptions.Label = "Apelido do Servidor";
            this.txtServerNickname.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.txtServerNickname.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtServerNickname.Properties.Appearance.Options.UseBackColor = true;
            this.txtServerNickname.Properties.Appearance.Options.UseFont = true;
            this.txtServerNickname.Properties.MaxLength = 124;
            this.txtServerNickname.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.txtServerNickname.Size = new System.Drawing.Size(579, 34);
            this.txtServerNickname.TabIndex = 22;
            // 
            // txtTarefasSimultaneas
            // 
            this.txtTarefasSimultaneas.Location = new System.Drawing.Point(285, 387);
            this.txtTarefasSimultaneas.Name = "txtTarefasSimultaneas";
            this.txtTarefasSimultaneas.Properties.AdvancedModeOptions.Label = "Tarefas Simultâneas (Default=1)";
            this.txtTarefasSimultaneas.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.txtTarefasSimultaneas.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtTarefasSimultaneas.Properties.Appearance.Options.UseBackColor = true;
            this.txtTarefasSimultaneas.Properties.Appearance.Options.UseFont = true;
            this.txtTarefasSimultaneas.Properties.BeepOnError = true;
            this.txtTarefasSimultaneas.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            this.txtTarefasSimultaneas.Properties.MaskSettings.Set("MaskManagerSignature", "allowNull=False");
            this.txtTarefasSimultaneas.Properties.MaskSettings.Set("mask", "d");
            this.txtTarefasSimultaneas.Properties.MaskSettings.Set("autoHideDecimalSeparator", true);
            this.txtTarefasSimultaneas.Properties.MaskSettings.Set("hideInsignificantZeros", true);
            this.txtTarefasSimultaneas.Properties.MaxLength = 124;
            this.txtTarefasSimultaneas.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.txtTarefasSimultaneas.Properties.UseMaskAsDisplayFormat = true;
            this.txtTarefasSimultaneas.Size = new System.Drawing.Size(305, 34);
            this.txtTarefasSimultaneas.TabIndex = 27;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.iniciarButton);
            this.panel2.Controls.Add(this.txtServerSerial);
            this.panel2.Controls.Add(this.txtPorjetosSimultaneos);
            this.panel2.Controls.Add(this.labelControl2);
            this.panel2.Controls.Add(this.btnInstallService);
            this.panel2.Controls.Add(this.labelControl1);
            this.panel2.Controls.Add(this.separatorControl1);
            this.panel2.Controls.Add(this.labelControl3);
            this.panel2.Controls.Add(this.txtTarefasSimultaneas);
            this.panel2.Controls.Add(this.labelControl4);
            this.panel2.Controls.Add(this.labelControl5);
            this.panel2.Controls.Add(this.lblStatusMongo);
            this.panel2.Controls.Add(this.statusServiceComponent);
            this.panel2.Controls.Add(this.btnUpdateNickname);
            this.panel2.Controls.Add(this.statusguardianComponent);
            this.panel2.Controls.Add(this.txtServerNickname);
            this.panel2.Controls.Add(this.statusMongoComponent);
            this.panel2.Controls.Add(this.lblStatusServico);
            this.panel2.Controls.Add(this.labelControl6);
            this.panel2.Controls.Add(this.separatorControl2);
            this.panel2.Controls.Add(this.lblStatusGuardian);
            this.panel2.Controls.Add(this.lblDLLVersion);
            this.panel2.Controls.Add(this.lblServiceVersion);
            this.panel2.Controls.Add(this.lblGuardianVersion);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(606, 618);
            this.panel2.TabIndex = 31;
            // 
            // iniciarButton
            // 
            this.iniciarButton.Appearance.BackColor = System.Drawing.Color.FromArgb(96, 44, 132);
            this.iniciarButton.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.iniciarButton.Appearance.Options.UseBackColor = true;
            this.iniciarButton.Appearance.Options.UseFont = true;
            this.iniciarButton.Location = new System.Drawing.Point(475, 160);
            this.iniciarButton.Name = "iniciarButton";
            this.iniciarButton.Size = new System.Drawing.Size(115, 45);
            this.iniciarButton.TabIndex = 32;
            this.iniciarButton.Text = "INICIAR SERVIÇOS";
            this.iniciarButton.Click += new System.EventHandler(this.iniciarButton_Click);
            // 
            // txtServerSerial
            // 
            this.txtServerSerial.Location = new System.Drawing.Point(11, 307);
            this.txtServerSerial.Name = "txtServerSerial";
            this.txtServerSerial.Properties.AdvancedModeOptions.Label = "Serial do Servidor";
            this.txtServerSerial.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.txtServerSerial.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtServerSerial.Properties.Appearance.Options.UseBackColor = true;
            this.txtServerSerial.Properties.Appearance.Options.UseFont = true;
            this.txtServerSerial.Properties.MaxLength = 124;
            this.txtServerSerial.Properties.ReadOnly = true;
            this.txtServerSerial.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.txtServerSerial.Size = new System.Drawing.Size(579, 34);
            this.txtServerSerial.TabIndex = 31;
            // 
            // txtPorjetosSimultaneos
            // 
            this.txtPorjetosSimultaneos.Location = new System.Drawing.Point(11, 387);
            this.txtPorjetosSimultaneos.Name = "txtPorjetosSimultaneos";
            this.txtPorjetosSimultaneos.Properties.AdvancedModeOptions.Label = "Projetos Atualizados SImultaneamente (Default=1)";
            this.txtPorjetosSimultaneos.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.txtPorjetosSimultaneos.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtPorjetosSimultaneos.Properties.Appearance.Options.UseBackColor = true;
            this.txtPorjetosSimultaneos.Properties.Appearance.Options.UseFont = true;
            this.txtPorjetosSimultaneos.Properties.BeepOnError = true;
            this.txtPorjetosSimultaneos.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            this.txtPorjetosSimultaneos.Properties.MaskSettings.Set("MaskManagerSignature", "allowNull=False");
            this.txtPorjetosSimultaneos.Properties.MaskSettings.Set("mask", "d");
            this.txtPorjetosSimultaneos.Properties.MaskSettings.Set("autoHideDecimalSeparator", true);
            this.txtPorjetosSimultaneos.Properties.MaskSettings.Set("hideInsignificantZeros", true);
            this.txtPorjetosSimultaneos.Properties.MaxLength = 124;
            this.txtPorjetosSimultaneos.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.txtPorjetosSimultaneos.Properties.UseMaskAsDisplayFormat = true;
            this.txtPorjetosSimultaneos.Size = new System.Drawing.Size(268, 34);
            this.txtPorjetosSimultaneos.TabIndex = 30;
            // 
            // statusServiceComponent
            // 
            this.statusServiceComponent.Appearance.BackColor = System.Drawing.Color.FromArgb(255, 216, 1);
            this.statusServiceComponent.Appearance.Options.UseBackColor = true;
            this.statusServiceComponent.Location = new System.Drawing.Point(196, 79);
            this.statusServiceComponent.MaximumSize = new System.Drawing.Size(5, 26);
            this.statusServiceComponent.MinimumSize = new System.Drawing.Size(5, 26);
            this.statusServiceComponent.Name = "statusServiceComponent";
            this.statusServiceComponent.Size = new System.Drawing.Size(5, 26);
            this.statusServiceComponent.TabIndex = 6;
            // 
            // statusguardianComponent
            // 
            this.statusguardianComponent.Appearance.BackColor = System.Drawing.Color.FromArgb(255, 216, 1);
            this.statusguardianComponent.Appearance.Options.UseBackColor = true;
            this.statusguardianComponent.Location = new System.Drawing.Point(196, 124);
            this.statusguardianComponent.MaximumSize = new System.Drawing.Size(5, 26);
            this.statusguardianComponent.MinimumSize = new System.Drawing.Size(5, 26);
            this.statusguardianComponent.Name = "statusguardianComponent";
            this.statusguardianComponent.Size = new System.Drawing.Size(5, 26);
            this.statusguardianComponent.TabIndex = 7;
            // 
            // statusMongoComponent
            // 
            this.statusMongoComponent.Appearance.BackColor = System.Drawing.Color.FromArgb(255, 216, 1);
            this.statusMongoComponent.Appearance.Options.UseBackColor = true;
            this.statusMongoComponent.Location = new System.Drawing.Point(196, 169);
            this.statusMongoComponent.MaximumSize = new System.Drawing.Size(5, 26);
            this.statusMongoComponent.MinimumSize = new System.Drawing.Size(5, 26);
            this.statusMongoComponent.Name = "statusMongoComponent";
            this.statusMongoComponent.Size = new System.Drawing.Size(5, 26);
            this.statusMongoComponent.TabIndex = 8;
            // 
            // UcHome
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Name = "UcHome";
            this.Size = new System.Drawing.Size(606, 618);
            ((System.ComponentModel.ISupportInitialize)(this.separatorControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.separatorControl2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtServerNickname.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtTarefasSimultaneas.Properties)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtServerSerial.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPorjetosSimultaneos.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.LabelControl labelControl1;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        private DevExpress.XtraEditors.LabelControl labelControl3;
        private DevExpress.XtraEditors.LabelControl labelControl4;
        private DevExpress.XtraEditors.LabelControl labelControl5;
        private AtualizadorForm.Components.DevExp.StatusComponentDev statusServiceComponent;
        private AtualizadorForm.Components.DevExp.StatusComponentDev statusguardianComponent;
        private AtualizadorForm.Components.DevExp.StatusComponentDev statusMongoComponent;
        private DevExpress.XtraEditors.LabelControl lblStatusServico;
        private DevExpress.XtraEditors.LabelControl lblStatusGuardian;
        private DevExpress.XtraEditors.LabelControl lblStatusMongo;
        private DevExpress.XtraEditors.LabelControl lblServiceVersion;
        private DevExpress.XtraEditors.LabelControl lblGuardianVersion;
        private DevExpress.XtraEditors.LabelControl lblDLLVersion;
        private DevExpress.XtraEditors.SimpleButton btnInstallService;
        private DevExpress.XtraEditors.SeparatorControl separatorControl1;
        private DevExpress.XtraEditors.LabelControl labelControl6;
        private DevExpress.XtraEditors.SeparatorControl separatorControl2;
        private DevExpress.XtraEditors.TextEdit txtServerNickname;
        private DevExpress.XtraEditors.SimpleButton btnUpdateNickname;
        private DevExpress.XtraEditors.TextEdit txtTarefasSimultaneas;
        private System.Windows.Forms.Panel panel2;
        private DevExpress.XtraEditors.TextEdit txtPorjetosSimultaneos;
        private DevExpress.XtraEditors.TextEdit txtServerSerial;
        private DevExpress.XtraEditors.SimpleButton iniciarButton;
    }
}
