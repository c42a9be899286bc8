/*
 * Group state bit flags, combined with OR into the state field.
 */
namespace Inside.Windows.Forms.Enums
{
    public enum GroupState
    {
        COLLAPSIBLE = 0x8,
        COLLAPSED = 0x1,
        EXPANDED = 0
    }
}
