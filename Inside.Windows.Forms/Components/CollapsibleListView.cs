/*
 * Marks a list view's groups as collapsible and collapsed by sending a group-info message for
 * every index from 0 through Groups.Count. Each message carries an LVGroup struct copied into
 * freshly allocated unmanaged memory that is freed after the send. Reading Handle creates the
 * native control if needed, so groups should be added before the public SetGroupCollapse is
 * called. Left-button-up messages go through default processing and then base processing, followed
 * by a repaint.
 */
using Inside.Windows.Forms.Enums;
using Inside.Windows.Forms.Structs;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Inside.Windows.Forms.Components
{
    public class CollapsibleListView : ListView
    {
        [DllImport("user32.dll")]
        private static extern int SendMessage(IntPtr window, int message, int wParam, IntPtr lParam);

        public CollapsibleListView() : base()
        {
        }

        /// <summary>
        /// On left-button-up, DefWndProc runs first, then base.WndProc, then Refresh repaints; all
        /// other messages go only to the base handler.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (m.Msg == 514) // WM_LBUTTONUP
            {
                DefWndProc(ref m);

                base.WndProc(ref m);

                this.Refresh();
            }
            else
                base.WndProc(ref m);
        }

        private void SetGroupCollapse(GroupState state)
        {
            for (int i = 0; i <= this.Groups.Count; i++)
            {
                LVGroup group = new LVGroup();

                group.cbSize = Marshal.SizeOf(typeof(LVGroup));
                group.state = (int)state;
                // stateMask names the state bits the control applies, here the ones being set.
                group.stateMask = (int)state;
                group.mask = 4; // LVGF_STATE
                group.iGroupId = i;

                IntPtr intPointer = IntPtr.Zero;

                try
                {
                    intPointer = Marshal.AllocHGlobal(group.cbSize);

                    // fDeleteOld is false because the block is freshly allocated and holds no
                    // earlier structure to release.
                    Marshal.StructureToPtr(group, intPointer, false);

                    SendMessage(this.Handle, 4243, i, intPointer); // LVM_SETGROUPINFO
                }
                catch (Exception ex)
                {
                    // A failure is only traced, and the loop carries on with the next index.
                    Trace.WriteLine(ex.Message + Environment.NewLine + ex.StackTrace);
                }
                finally
                {
                    // This runs even when allocation or the send throws; if allocation failed, the
                    // pointer is still IntPtr.Zero and freeing it does nothing.
                    Marshal.FreeHGlobal(intPointer);
                }
            }
        }

        public void SetGroupCollapse()
        {
            // The combined flags are 0x8 | 0x1 = 0x9.
            this.SetGroupCollapse(GroupState.COLLAPSIBLE | GroupState.COLLAPSED);
        }
    }
}
