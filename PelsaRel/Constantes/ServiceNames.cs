/*
 * Holds service name constants. Two names appear both without and with an underscore, the latter
 * under the NEW keys, plus one more name.
 */
namespace PelsaRel.Constantes
{
    public static class ServiceNames
    {
        public const string CYVIREL_SERVICE = "CyviRelService";

        public const string CYVIREL_GUARDIAN = "CyviRelGuardian";

        public const string CYVIREL_SERVICE_NEW = "CyviRel_Service";

        public const string CYVIREL_GUARDIAN_NEW = "CyviRel_Guardian";

        public const string ONPREMISES_INSIDE_WORKER = "OnPremisesInsideWorkerService";
    }
}
