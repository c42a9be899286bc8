namespace AtualizadorForm.ProjectsComponent.DevExp
{
    partial class NewDefaultProjectComponentDev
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
            this.selectFolderComponent = new AtualizadorForm.Components.DevExp.SelectFolderComponentDev();
            this.SuspendLayout();
            // 
            // selectFolderComponent
            // 
            this.selectFolderComponent.AlertDescription = null;
            this.selectFolderComponent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.selectFolderComponent.Location = new System.Drawing.Point(0, 0);
            this.selectFolderComponent.Name = "selectFolderComponent";
            this.selectFolderComponent.Size = new System.Drawing.Size(330, 56);
            this.selectFolderComponent.TabIndex = 0;
            // 
            // NewDefaultProjectComponentDev
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.selectFolderComponent);
            this.Name = "NewDefaultProjectComponentDev";
            this.Size = new System.Drawing.Size(330, 56);
            this.ResumeLayout(false);
        }

        private AtualizadorForm.Components.DevExp.SelectFolderComponentDev selectFolderComponent;
    }
}
