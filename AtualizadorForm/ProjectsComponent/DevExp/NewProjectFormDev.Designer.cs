namespace AtualizadorForm.ProjectsComponent.DevExp
{
    partial class NewProjectFormDev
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewProjectFormDev));
            this.cbxProject = new DevExpress.XtraEditors.LookUpEdit();
            this.cbxDataBase = new DevExpress.XtraEditors.LookUpEdit();
            this.panelControl1 = new DevExpress.XtraEditors.PanelControl();
            this.lblTituloTela = new DevExpress.XtraEditors.LabelControl();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnConfirm = new DevExpress.XtraEditors.SimpleButton();
            this.panelProgressBar = new DevExpress.XtraEditors.PanelControl();
            this.panelProject = new DevExpress.XtraEditors.PanelControl();
            this.panelControl2 = new DevExpress.XtraEditors.PanelControl();
            this.progressBarComponentDev = new AtualizadorForm.Components.DevExp.ProgressBarComponentDev();
            ((System.ComponentModel.ISupportInitialize)(this.cbxProject.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxDataBase.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).BeginInit();
            this.panelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelProgressBar)).BeginInit();
            this.panelProgressBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelProject)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).BeginInit();
            this.panelControl2.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbxProject
            // 
            this.cbxProject.Location = new System.Drawing.Point(15, 59);
            this.cbxProject.Name = "cbxProject";
            this.cbxProject.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.cbxProject.Properties.Appearance.Options.UseFont = true;
            this.cbxProject.Properties.AutoHeight = false;
            this.cbxProject.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbxProject.Properties.NullText = "Selecione um Projeto";
            this.cbxProject.Properties.ShowFooter = false;
            this.cbxProject.Properties.ShowHeader = false;
            this.cbxProject.Size = new System.Drawing.Size(400, 50);
            this.cbxProject.TabIndex = 0;
            this.cbxProject.EditValueChanged += new System.EventHandler(this.cbxProject_EditValueChanged);
            // 
            // cbxDataBase
            // 
            this.cbxDataBase.Location = new System.Drawing.Point(15, 116);
            this.cbxDataBase.Name = "cbxDataBase";
            this.cbxDataBase.Properties.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.cbxDataBase.Properties.Appearance.Options.UseFont = true;
            this.cbxDataBase.Properties.AutoHeight = false;
            this.cbxDataBase.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbxDataBase.Properties.NullText = "Selecione um Banco de Dados";
            this.cbxDataBase.Properties.ShowFooter = false;
            this.cbxDataBase.Properties.ShowHeader = false;
            this.cbxDataBase.Size = new System.Drawing.Size(400, 50);
            this.cbxDataBase.TabIndex = 1;
            this.cbxDataBase.EditValueChanged += new System.EventHandler(this.cbxDataBase_EditValueChanged);
            // 
            // panelControl1
            // 
            this.panelControl1.Controls.Add(this.lblTituloTela);
            this.panelControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelControl1.Location = new System.Drawing.Point(0, 0);
            this.panelControl1.Name = "panelControl1";
            this.panelControl1.Size = new System.Drawing.Size(430, 45);
            this.panelControl1.TabIndex = 2;
            // 
            // lblTituloTela
            // 
            this.lblTituloTela.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTituloTela.Appearance.Options.UseFont = true;
            this.lblTituloTela.Location = new System.Drawing.Point(151, 12);
            this.lblTituloTela.Name = "lblTituloTela";
            this.lblTituloTela.Size = new System.Drawing.Size(128, 21);
            this.lblTituloTela.TabIndex = 3;
            this.lblTituloTela.Text = "Adicionar Projeto";
            // 
            // btnCancel
            // 
            this.btnCancel.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.btnCancel.Appearance.Options.UseFont = true;
            this.btnCancel.Enabled = false;
            this.btnCancel.Location = new System.Drawing.Point(12, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(96, 36);
            this.btnCancel.TabIndex = 22;
            this.btnCancel.Text = "CANCELAR";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnConfirm
            // 
            this.btnConfirm.Appearance.BackColor = System.Drawing.Color.FromArgb(96, 44, 132);
            this.btnConfirm.Appearance.Font = new System.Drawing.Font("Segoe UI Semibold", 8.25F, System.Drawing.FontStyle.Bold);
            this.btnConfirm.Appearance.Options.UseBackColor = true;
            this.btnConfirm.Appearance.Options.UseFont = true;
            this.btnConfirm.Location = new System.Drawing.Point(313, 2);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(105, 36);
            this.btnConfirm.TabIndex = 23;
            this.btnConfirm.Text = "CONFIRMAR";
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            // 
            // panelProgressBar
            // 
            this.panelProgressBar.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelProgressBar.Controls.Add(this.progressBarComponentDev);
            this.panelProgressBar.Location = new System.Drawing.Point(30, 413);
            this.panelProgressBar.Name = "panelProgressBar";
            this.panelProgressBar.Size = new System.Drawing.Size(370, 0);
            this.panelProgressBar.TabIndex = 4;
            // 
            // panelProject
            // 
            this.panelProject.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelProject.Location = new System.Drawing.Point(12, 168);
            this.panelProject.Name = "panelProject";
            this.panelProject.Size = new System.Drawing.Size(406, 12);
            this.panelProject.TabIndex = 24;
            // 
            // panelControl2
            // 
            this.panelControl2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.panelControl2.Controls.Add(this.btnCancel);
            this.panelControl2.Controls.Add(this.btnConfirm);
            this.panelControl2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelControl2.Location = new System.Drawing.Point(0, 489);
            this.panelControl2.Name = "panelControl2";
            this.panelControl2.Size = new System.Drawing.Size(430, 50);
            this.panelControl2.TabIndex = 25;
            // 
            // progressBarComponentDev
            // 
            this.progressBarComponentDev.Location = new System.Drawing.Point(5, 5);
            this.progressBarComponentDev.Name = "progressBarComponentDev";
            this.progressBarComponentDev.Size = new System.Drawing.Size(360, 60);
            this.progressBarComponentDev.TabIndex = 0;
            // 
            // NewProjectFormDev
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(430, 539);
            this.Controls.Add(this.panelControl2);
            this.Controls.Add(this.panelProject);
            this.Controls.Add(this.panelProgressBar);
            this.Controls.Add(this.panelControl1);
            this.Controls.Add(this.cbxDataBase);
            this.Controls.Add(this.cbxProject);
            this.IconOptions.Image = ((System.Drawing.Image)(resources.GetObject("NewProjectFormDev.IconOptions.Image")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewProjectFormDev";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Adicionar Projeto Existente";
            this.Load += new System.EventHandler(this.NewProjectFormDev_Load);
            ((System.ComponentModel.ISupportInitialize)(this.cbxProject.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbxDataBase.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl1)).EndInit();
            this.panelControl1.ResumeLayout(false);
            this.panelControl1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.panelProgressBar)).EndInit();
            this.panelProgressBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.panelProject)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.panelControl2)).EndInit();
            this.panelControl2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private DevExpress.XtraEditors.LookUpEdit cbxProject;
        private DevExpress.XtraEditors.LookUpEdit cbxDataBase;
        private DevExpress.XtraEditors.PanelControl panelControl1;
        private DevExpress.XtraEditors.LabelControl lblTituloTela;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnConfirm;
        private DevExpress.XtraEditors.PanelControl panelProgressBar;
        private Components.DevExp.ProgressBarComponentDev progressBarComponentDev;
        private DevExpress.XtraEditors.PanelControl panelProject;
        private DevExpress.XtraEditors.PanelControl panelControl2;
    }
}
