/*
 * Project kinds numbered 0 through 9 by declaration order; only OrderedUpdate uses mixed case.
 */
namespace PelsaRel.Enums
{
    public enum ProjectTypes
    {
        DLL,
        SERVICE,
        API,
        DEFAULT,
        IXVEREN_CHILD,
        SETUPEXE,
        DESKTOP_APPLICATION,
        NONE,
        ADMINISTRATOR,
        OrderedUpdate
    }
}
