using Inside.Cryptography;

namespace PelsaRel.Functions
{
    /// <summary>
    /// Encrypts the database connection fields kept on the server record, and the values written
    /// into the products' settings files, each with its own key.
    /// </summary>
    public static class Encryption
    {
        private const string ChaveAppSettings = "PelsaRel.AppSettings";

        /// <summary>
        /// Null and empty values stay as they are, so a missing field never turns into cipher text.
        /// </summary>
        public static string Crypt(string value)
            => string.IsNullOrEmpty(value) ? value : new Security(CryptProvider.AES_256).Encrypt(value);

        public static string Decrypt(string value)
            => string.IsNullOrEmpty(value) ? value : new Security(CryptProvider.AES_256).Decrypt(value);

        public static string AppSettingsCrypt(string value)
            => new Security(CryptProvider.AES_256, ChaveAppSettings).Encrypt(value);
    }
}
