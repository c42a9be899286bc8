/*
 * Reports whether the current Windows user's domain is exactly INSIDE, compared case-sensitively
 * under the current culture.
 */
using System;


namespace PelsaRel.Functions
{
    public static class AmbienteAcesso
    {
        private static readonly string _insideDomain = "INSIDE";

        public static bool ValidarAmbienteAcessoInterno() => Environment.UserDomainName.Equals(_insideDomain, StringComparison.CurrentCulture);
    }
}
