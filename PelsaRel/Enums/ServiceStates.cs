namespace PelsaRel.Enums
{
    /// <summary>
    /// Specifies the current state of a Windows service.
    /// </summary>
    public enum ServiceStates
    {
        /// <summary>
        /// The service is not installed.
        /// </summary>
        SERVICE_NOT_INSTALLED = 0,

        /// <summary>
        /// The service is not running.
        /// </summary>
        SERVICE_STOPPED = 0x00000001,

        /// <summary>
        /// The service is starting.
        /// </summary>
        SERVICE_START_PENDING = 0x00000002,

        /// <summary>
        /// The service is stopping.
        /// </summary>
        SERVICE_STOP_PENDING = 0x00000003,

        /// <summary>
        /// The service is running.
        /// </summary>
        SERVICE_RUNNING = 0x00000004,

        /// <summary>
        /// The service continue is pending.
        /// </summary>
        SERVICE_CONTINUE_PENDING = 0x00000005,

        /// <summary>
        /// The service pause is pending.
        /// </summary>
        SERVICE_PAUSE_PENDING = 0x00000006,

        /// <summary>
        /// The service is paused.
        /// </summary>
        SERVICE_PAUSED = 0x00000007,

        /// <summary>
        /// The service is changing.
        /// </summary>
        SERVICE_STATUS_CHANGING = 0x00000008
    }
}
