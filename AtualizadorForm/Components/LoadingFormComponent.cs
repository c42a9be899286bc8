using DevExpress.XtraEditors;
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace AtualizadorForm.Components
{
    /// <summary>
    /// Shows a caption while the given action runs on a worker thread, and closes when it ends:
    /// with DialogResult.OK, or Abort when the action threw.
    /// </summary>
    public class LoadingFormComponent : XtraForm
    {
        private readonly Action action;
        private readonly LabelControl lblCaption;

        public LoadingFormComponent(Action action, string caption)
        {
            this.action = action;
            lblCaption = new LabelControl { Text = caption, Dock = DockStyle.Fill };
            lblCaption.Appearance.Font = new Font("Segoe UI Semibold", 10F, FontStyle.Bold);
            Controls.Add(lblCaption);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 60);
            Text = caption;
            Shown += LoadingFormComponent_Shown;
        }

        private void LoadingFormComponent_Shown(object sender, EventArgs e)
        {
            Task.Run(action).ContinueWith(task => BeginInvoke(new Action(() =>
            {
                DialogResult = task.IsFaulted ? DialogResult.Abort : DialogResult.OK;
                Close();
            })));
        }
    }
}
