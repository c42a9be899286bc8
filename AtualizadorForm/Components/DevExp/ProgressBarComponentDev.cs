using DevExpress.XtraEditors;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AtualizadorForm.Components.DevExp
{
    /// <summary>
    /// A step's text over a progress bar from 0 to 100.
    /// </summary>
    public class ProgressBarComponentDev : XtraUserControl
    {
        private readonly LabelControl lblTexto;
        private readonly ProgressBarControl progressBar;

        public ProgressBarComponentDev()
        {
            lblTexto = new LabelControl { Location = new Point(3, 3), AutoSize = true };
            progressBar = new ProgressBarControl { Location = new Point(3, 24), Size = new Size(394, 20), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };
            progressBar.Properties.Maximum = 100;
            Controls.Add(lblTexto);
            Controls.Add(progressBar);
            Size = new Size(400, 50);
        }

        /// <summary>
        /// Safe from any thread: the download and install callbacks may come from a worker.
        /// </summary>
        public void Update(int value, string text)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(() => Update(value, text)));
                return;
            }
            lblTexto.Text = text;
            progressBar.Position = Math.Max(0, Math.Min(100, value));
        }
    }
}
