using DevExpress.XtraEditors;
using PelsaRel.Enums;
using System.Drawing;
using System.Windows.Forms;

namespace AtualizadorForm.Components.DevExp
{
    /// <summary>
    /// A round indicator: green while active, red otherwise.
    /// </summary>
    public class StatusComponentDev : XtraUserControl
    {
        public enum StatusTypes
        {
            Active,
            NotOrInactive
        }

        private StatusTypes status = StatusTypes.NotOrInactive;

        public StatusComponentDev()
        {
            Size = new Size(20, 20);
            DoubleBuffered = true;
        }

        public StatusTypes Status
        {
            get => status;
            set
            {
                status = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Only a running service counts as active.
        /// </summary>
        public void setColor(ServiceStates state)
        {
            Status = state == ServiceStates.SERVICE_RUNNING ? StatusTypes.Active : StatusTypes.NotOrInactive;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            var lado = System.Math.Min(Width, Height) - 2;
            using (var pincel = new SolidBrush(status == StatusTypes.Active ? Color.ForestGreen : Color.Firebrick))
            {
                e.Graphics.FillEllipse(pincel, 1, 1, lado, lado);
            }
        }
    }
}
