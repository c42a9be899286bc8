using System.Globalization;
using System.Linq;
using System.Text;

namespace PelsaRel.Functions
{
    public static class Helpers
    {
        /// <summary>
        /// Drops the accents of a text, e.g. "Instância São" becomes "Instancia Sao".
        /// </summary>
        public static string RemoveDiacritics(string text)
        {
            var semAcentos = text.Normalize(NormalizationForm.FormD)
                .Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark);
            return new string(semAcentos.ToArray()).Normalize(NormalizationForm.FormC);
        }
    }
}
