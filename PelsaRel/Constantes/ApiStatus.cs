/*
 * Two status labels, Online and Offline, exposed as static string properties.
 */
namespace PelsaRel.Constantes
{
    public class ApiStatus
    {
        public static string Online => "Online";

        public static string Offline => "Offline";
    }
}
