/*
 * Log categories with explicit values 0 to 3, so reordering members would not change their
 * numbers.
 */
namespace PelsaRel.Functions
{
    public enum LogTypes
    {
        VersionError    = 0,

        Outdated        = 1,

        Error           = 2,

        Information     = 3
    }
}
