/*
 * Version strings as constants, which C# copies into every referencing assembly at compile time.
 */
namespace PelsaRel
{
    public static class CyviRelVersion
    {
        public const string DLL_CURRENT_VERSION = "2.3.0";

        public const string ATUALIZADOR_SERVICE_CURRENT_VERSION = "1.1";

        public const string ATUALIZADOR_GUARDIAN_CURRENT_VERSION = "1.1";
    }
}
