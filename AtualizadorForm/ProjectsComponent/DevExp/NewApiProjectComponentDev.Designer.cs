namespace AtualizadorForm.ProjectsComponent.DevExp
{
    partial class NewApiProjectComponentDev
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
            this.txtSiteName = new DevExpress.XtraEditors.TextEdit();
            this.txtUPort = new DevExpress.XtraEditors.TextEdit();
            this.cbxUseSubdomain = new DevExpress.XtraEditors.CheckEdit();
            this.txtSubdomainPort = new DevExpress.XtraEditors.TextEdit();
            this.txtSubdomainName = new DevExpress.XtraEditors.TextEdit();
            this.selectFolderComponentDev = new AtualizadorForm.Components.DevExp.SelectFolderComponentDev();
            ((System.ComponentModel.ISupportInitialize)(this.txtSiteName.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxUseSubdomain.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSubdomainPort.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSubdomainName.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // txtSiteName
            // 
            this.txtSiteName.Location = new System.Drawing.Point(3, 66);
            this.txtSiteName.Name = "txtSiteName";
            this.txtSiteName.Properties.AdvancedModeOptions.Label = "Nome do Site";
            this.txtSiteName.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtSiteName.Properties.Appearance.Options.UseFont = true;
            this.txtSiteName.Properties.AutoHeight = false;
            this.txtSiteName.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.txtSiteName.Size = new System.Drawing.Size(289, 50);
            this.txtSiteName.TabIndex = 1;
            // 
            // txtUPort
            // 
            this.txtUPort.Location = new System.Drawing.Point(312, 66);
            this.txtUPort.Name = "txtUPort";
            this.txtUPort.Properties.AdvancedModeOptions.Label = "Porta http";
            this.txtUPort.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtUPort.Properties.Appearance.Options.UseFont = true;
            this.txtUPort.Properties.AutoHeight = false;
            this.txtUPort.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            this.txtUPort.Properties.MaskSettings.Set("MaskManagerSignature", "allowNull=False");
            this.txtUPort.Properties.MaskSettings.Set("autoHideDecimalSeparator", true);
            this.txtUPort.Properties.MaskSettings.Set("hideInsignificantZeros", true);
            this.txtUPort.Properties.MaskSettings.Set("mask", "d");
            this.txtUPort.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.txtUPort.Properties.UseMaskAsDisplayFormat = true;
            this.txtUPort.Size = new System.Drawing.Size(90, 50);
            this.txtUPort.TabIndex = 2;
            // 
            // cbxUseSubdomain
            // 
            this.cbxUseSubdomain.Location = new System.Drawing.Point(3, 122);
            this.cbxUseSubdomain.Name = "cbxUseSubdomain";
            this.cbxUseSubdomain.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.cbxUseSubdomain.Properties.Appearance.Options.UseFont = true;
            this.cbxUseSubdomain.Properties.AutoHeight = false;
            this.cbxUseSubdomain.Properties.Caption = "Utiliza Subdomínio";
            this.cbxUseSubdomain.Size = new System.Drawing.Size(169, 29);
            this.cbxUseSubdomain.TabIndex = 3;
            this.cbxUseSubdomain.CheckedChanged += new System.EventHandler(this.cbxUseSubdomain_CheckedChanged);
            // 
            // txtSubdomainPort
            // 
            this.txtSubdomainPort.Enabled = false;
            this.txtSubdomainPort.Location = new System.Drawing.Point(312, 161);
            this.txtSubdomainPort.Name = "txtSubdomainPort";
            this.txtSubdomainPort.Properties.AdvancedModeOptions.Label = "Porta https";
            this.txtSubdomainPort.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtSubdomainPort.Properties.Appearance.Options.UseFont = true;
            this.txtSubdomainPort.Properties.AutoHeight = false;
            this.txtSubdomainPort.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.NumericMaskManager));
            this.txtSubdomainPort.Properties.MaskSettings.Set("MaskManagerSignature", "allowNull=False");
            this.txtSubdomainPort.Properties.MaskSettings.Set("autoHideDecimalSeparator", true);
            this.txtSubdomainPort.Properties.MaskSettings.Set("hideInsignificantZeros", true);
            this.txtSubdomainPort.Properties.MaskSettings.Set("mask", "d");
            this.txtSubdomainPort.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.txtSubdomainPort.Size = new System.Drawing.Size(90, 50);
            this.txtSubdomainPort.TabIndex = 5;
            // 
            // txtSubdomainName
            // 
            this.txtSubdomainName.Enabled = false;
            this.txtSubdomainName.Location = new System.Drawing.Point(3, 161);
            this.txtSubdomainName.Name = "txtSubdomainName";
            this.txtSubdomainName.Properties.AdvancedModeOptions.Label = "Subdomínio";
            this.txtSubdomainName.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.txtSubdomainName.Properties.Appearance.Options.UseFont = true;
            this.txtSubdomainName.Properties.AutoHeight = false;
            this.txtSubdomainName.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            this.txtSubdomainName.Size = new System.Drawing.Size(289, 50);
            this.txtSubdomainName.TabIndex = 4;
            // 
            // selectFolderComponentDev
            // 
            this.selectFolderComponentDev.AlertDescription = null;
            this.selectFolderComponentDev.Location = new System.Drawing.Point(3, 3);
            this.selectFolderComponentDev.Name = "selectFolderComponentDev";
            this.selectFolderComponentDev.Size = new System.Drawing.Size(402, 57);
            this.selectFolderComponentDev.TabIndex = 0;
            // 
            // NewApiProjectComponentDev
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtSubdomainName);
            this.Controls.Add(this.txtSubdomainPort);
            this.Controls.Add(this.cbxUseSubdomain);
            this.Controls.Add(this.txtUPort);
            this.Controls.Add(this.selectFolderComponentDev);
            this.Controls.Add(this.txtSiteName);
            this.Name = "NewApiProjectComponentDev";
            this.Size = new System.Drawing.Size(410, 215);
            ((System.ComponentModel.ISupportInitialize)(this.txtSiteName.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxUseSubdomain.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSubdomainPort.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtSubdomainName.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.TextEdit txtSiteName;
        private AtualizadorForm.Components.DevExp.SelectFolderComponentDev selectFolderComponentDev;
        private DevExpress.XtraEditors.TextEdit txtUPort;
        private DevExpress.XtraEditors.CheckEdit cbxUseSubdomain;
        private DevExpress.XtraEditors.TextEdit txtSubdomainPort;
        private DevExpress.XtraEditors.TextEdit txtSubdomainName;
    }
}
