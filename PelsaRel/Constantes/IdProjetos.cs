/*
 * Holds two project identifier strings as compile-time constants.
 */
namespace PelsaRel.Constantes
{
    public static class IdProjetos
    {
        public const string Guardian = "CyviRelGuardianNew";

        public const string Service = "CyviRelServiceNew";
    }
}
