namespace AtualizadorForm.DataBaseComponent.DevExp
{
    partial class DatabaseComponentDev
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
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.gravarButton = new DevExpress.XtraEditors.SimpleButton();
            this.chkProdution = new DevExpress.XtraEditors.CheckEdit();
            this.txtUserDomain = new DevExpress.XtraEditors.TextEdit();
            this.txtPassword = new DevExpress.XtraEditors.TextEdit();
            this.txtNameDatabase = new DevExpress.XtraEditors.TextEdit();
            this.txtUser = new DevExpress.XtraEditors.TextEdit();
            this.txtServer = new DevExpress.XtraEditors.TextEdit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkProdution.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUserDomain.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNameDatabase.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUser.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtServer.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // panelControl1
            // 
            this.panelControl1.Appearance.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.panelControl1.Appearance.Options.UseBackColor = true;
            this.panelControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl1.Controls.Add(this.gravarButton);
            this.panelControl1.Controls.Add(this.chkProdution);
            this.panelControl1.Controls.Add(this.txtUserDomain);
            this.panelControl1.Controls.Add(this.txtPassword);
            this.panelControl1.Controls.Add(this.txtNameDatabase);
            this.panelControl1.Controls.Add(this.txtUser);
            this.panelControl1.Controls.Add(this.txtServer);
            this.panelControl1.Location = new System.Drawing.Point(8, 6);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(317, 397);
            this.panelControl1.TabIndex = 0;
            // 
            // gravarButton
            // 
            this.gravarButton.Appearance.BackColor = System.Drawing.Color.FromArgb(96, 44, 132);
            this.gravarButton.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.gravarButton.Appearance.Options.UseBackColor = true;
            this.gravarButton.Appearance.Options.UseFont = true;
            this.gravarButton.Location = new System.Drawing.Point(105, 328);
            this.gravarButton.Name = "gravarButton";
            this.gravarButton.Size = new System.Drawing.Size(106, 31);
            this.gravarButton.TabIndex = 6;
            this.gravarButton.Text = "GRAVAR";
            // 
            // chkProdution
            // 
            this.chkProdution.EditValue = true;
            this.chkProdution.Location = new System.Drawing.Point(17, 218);
            this.chkProdution.Name = "chkProdution";
            this.chkProdution.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.chkProdution.Properties.Appearance.Options.UseFont = true;
            this.chkProdution.Properties.Caption = "Produção";
            this.chkProdution.Properties.ReadOnly = true;
            this.chkProdution.Size = new System.Drawing.Size(103, 20);
            this.chkProdution.TabIndex = 4;
            this.chkProdution.CheckedChanged += new System.EventHandler(this.chkProdution_CheckedChanged);
            // 
            // txtUserDomain
            // 
            this.txtUserDomain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtUserDomain.EditValue = "";
            this.txtUserDomain.Location = new System.Drawing.Point(17, 254);
            this.txtUserDomain.Name = "txtUserDomain";
            this.txtUserDomain.Properties.AdvancedModeOptions.Label = "Usuário Domínio";
            this.txtUserDomain.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.txtUserDomain.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtUserDomain.Properties.Appearance.Options.UseBackColor = true;
            this.txtUserDomain.Properties.Appearance.Options.UseFont = true;
            this.txtUserDomain.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.txtUserDomain.Size = new System.Drawing.Size(282, 34);
            this.txtUserDomain.TabIndex = 5;
            this.txtUserDomain.Visible = false;
            this.txtUserDomain.Enter += new System.EventHandler(this.txtUserDomain_Enter);
            // 
            // txtPassword
            // 
            this.txtPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPassword.Location = new System.Drawing.Point(17, 168);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Properties.AdvancedModeOptions.Label = "Senha";
            this.txtPassword.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.txtPassword.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtPassword.Properties.Appearance.Options.UseBackColor = true;
            this.txtPassword.Properties.Appearance.Options.UseFont = true;
            this.txtPassword.Properties.PasswordChar = '*';
            this.txtPassword.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.txtPassword.Properties.UseSystemPasswordChar = true;
            this.txtPassword.Size = new System.Drawing.Size(282, 34);
            this.txtPassword.TabIndex = 3;
            // 
            // txtNameDatabase
            // 
            this.txtNameDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtNameDatabase.Location = new System.Drawing.Point(17, 68);
            this.txtNameDatabase.Name = "txtNameDatabase";
            this.txtNameDatabase.Properties.AdvancedModeOptions.Label = "Banco de Dados";
            this.txtNameDatabase.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.txtNameDatabase.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtNameDatabase.Properties.Appearance.Options.UseBackColor = true;
            this.txtNameDatabase.Properties.Appearance.Options.UseFont = true;
            this.txtNameDatabase.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.txtNameDatabase.Size = new System.Drawing.Size(282, 34);
            this.txtNameDatabase.TabIndex = 1;
            // 
            // txtUser
            // 
            this.txtUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtUser.Location = new System.Drawing.Point(17, 118);
            this.txtUser.Name = "txtUser";
            this.txtUser.Properties.AdvancedModeOptions.Label = "Usuário";
            this.txtUser.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.txtUser.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtUser.Properties.Appearance.Options.UseBackColor = true;
            this.txtUser.Properties.Appearance.Options.UseFont = true;
            this.txtUser.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.txtUser.Size = new System.Drawing.Size(282, 34);
            this.txtUser.TabIndex = 2;
            // 
            // txtServer
            // 
            this.txtServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtServer.Location = new System.Drawing.Point(17, 18);
            this.txtServer.Name = "txtServer";
            this.txtServer.Properties.AdvancedModeOptions.Label = "Servidor";
            this.txtServer.Properties.Appearance.BackColor = System.Drawing.Color.FromArgb(240, 240, 240);
            this.txtServer.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtServer.Properties.Appearance.Options.UseBackColor = true;
            this.txtServer.Properties.Appearance.Options.UseFont = true;
            this.txtServer.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.txtServer.Size = new System.Drawing.Size(282, 34);
            this.txtServer.TabIndex = 0;
            this.txtServer.Leave += new System.EventHandler(this.txtServer_Leave);
            // 
            // DatabaseComponentDev
            // 
            this.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Appearance.Options.UseFont = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelControl1);
            this.Name = "DatabaseComponentDev";
            this.Size = new System.Drawing.Size(334, 417);
            this.Load += new System.EventHandler(this.DatabaseComponentDev_Load);
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.chkProdution.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUserDomain.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtNameDatabase.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUser.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtServer.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.TextEdit txtServer;
        private DevExpress.XtraEditors.TextEdit txtUserDomain;
        private DevExpress.XtraEditors.TextEdit txtPassword;
        private DevExpress.XtraEditors.TextEdit txtNameDatabase;
        private DevExpress.XtraEditors.TextEdit txtUser;
        private DevExpress.XtraEditors.SimpleButton gravarButton;
        private DevExpress.XtraEditors.CheckEdit chkProdution;
    }
}
