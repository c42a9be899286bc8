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
            txtCaminho = new TextEdit { Location = new Point(3, 3), Size = new Size(300, 36), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            txtCaminho.Properties.AdvancedModeOptions.Label = "Pasta de instalação";
            txtCaminho.Properties.UseAdvancedMode = DevExpress.Utils.DefaultBoolean.True;
            btnSelecionar = new SimpleButton { Text = "...", Location = new Point(308, 17), Size = new Size(30, 22), Anchor = AnchorStyles.Top | AnchorStyles.Right };
            btnSelecionar.Click += BtnSelecionar_Click;
            lblAlerta = new LabelControl { Location = new Point(3, 42), AutoSize = true };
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
