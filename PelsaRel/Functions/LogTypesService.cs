/*
 * Service lifecycle log events with implicit values, so inserting a member renumbers every one
 * after it.
 */
namespace PelsaRel.Functions
{
    public enum LogTypesService
    {
        Create,
        Start,
        StartError,
        Stop,
        ServiceStopped,
        Install,
        InstallError,
        Uninstall,
        UninstallError,
        Connect,
        NotFound,
        StopError,
        Config
    }
}
