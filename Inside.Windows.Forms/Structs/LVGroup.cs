/*
 * Group-info struct marshalled field by field into unmanaged memory; the list view fills only
 * cbSize, mask, iGroupId, stateMask and state.
 */
using System.Runtime.InteropServices;

namespace Inside.Windows.Forms.Structs
{
    public struct LVGroup
    {
        public int cbSize;
        public int mask;
        [MarshalAs(UnmanagedType.LPTStr)] public string pszHeader;
        public int cchHeader;
        [MarshalAs(UnmanagedType.LPTStr)] public string pszFooter;
        public int cchFooter;
        public int iGroupId;
        public int stateMask;
        public int state;
        public int uAlign;
    }
}
