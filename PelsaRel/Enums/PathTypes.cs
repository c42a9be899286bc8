/*
 * Four path kinds, whose members take implicit values 0 through 3.
 */
namespace PelsaRel.Enums
{
    public enum PathTypes
    {
        LOCAL,
        BACKUP,
        DOWNLOAD,
        UPDATE
    }
}
