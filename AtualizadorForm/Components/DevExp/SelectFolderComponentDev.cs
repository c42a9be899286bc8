using DevExpress.XtraEditors;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AtualizadorForm.Components.DevExp
{
    /// <summary>
    /// A folder path typed in or picked with the folder dialog, with an optional alert below it.
    /// </summary>
    public class SelectFolderComponentDev : XtraUserControl
    {
        private readonly TextEdit txtCaminho;
        private readonly SimpleButton btnSelecionar;
        private readonly LabelControl lblAlerta;

        public SelectFolderComponentDev()
        {
            txtCaminho = new TextEdit { Dock = DockStyle.Fill };
            txtCaminho.Properties.AdvancedModeOptions.Label = "Pasta de instalação";
            txtCaminho.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            btnSelecionar = new SimpleButton { Text = "...", Dock = DockStyle.Right, Width = 30 };
            btnSelecionar.Click += BtnSelecionar_Click;
            lblAlerta = new LabelControl { Dock = DockStyle.Bottom };
            // The box is added first, so it fills what the button and the alert leave.
            Controls.Add(txtCaminho);
            Controls.Add(btnSelecionar);
            Controls.Add(lblAlerta);
            Size = new Size(342, 56);
        }

        /// <summary>
        /// Null while nothing is chosen.
        /// </summary>
        public string SelectedPath => string.IsNullOrEmpty(txtCaminho.Text) ? null : txtCaminho.Text;

        public string AlertDescription
        {
            get => lblAlerta.Text;
            set => lblAlerta.Text = value;
        }

        public void SetSelectedPath(string path)
        {
            txtCaminho.Text = path;
        }

        private void BtnSelecionar_Click(object sender, EventArgs e)
        {
            using (var dialogo = new FolderBrowserDialog { SelectedPath = txtCaminho.Text })
            {
                if (dialogo.ShowDialog(this) == DialogResult.OK)
                {
                    SetSelectedPath(dialogo.SelectedPath);
                }
            }
        }
    }
}
