/*
 * Log levels where None is 0 and is the enum's default value.
 */
namespace PelsaRel.Functions
{
    public enum LogLevels
    {
        None,

        Error,

        Debug,

        Information,

        Warning
    }
}
