using DevExpress.XtraEditors;
using PelsaRel.Enums;
using System.Drawing;

namespace AtualizadorForm.Components.DevExp
{
    /// <summary>
    /// A colour bar beside a status: green while active, red otherwise. Until a status is set it
    /// keeps the colour its page gives it.
    /// </summary>
    public class StatusComponentDev : XtraUserControl
    {
        public enum StatusTypes
        {
            Active,
            NotOrInactive
        }

        private StatusTypes status = StatusTypes.NotOrInactive;

        public StatusTypes Status
        {
            get => status;
            set
            {
                status = value;
                BackColor = value == StatusTypes.Active ? Color.ForestGreen : Color.Firebrick;
            }
        }

        /// <summary>
        /// Only a running service counts as active.
        /// </summary>
        public void setColor(ServiceStates state)
        {
            Status = state == ServiceStates.SERVICE_RUNNING ? StatusTypes.Active : StatusTypes.NotOrInactive;
        }
    }
}
