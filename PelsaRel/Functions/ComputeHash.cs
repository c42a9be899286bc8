using System.Security.Cryptography;

namespace PelsaRel.Functions
{
    public static class ComputeHash
    {
        /// <summary>
        /// Lowercase hex SHA-1 of the bytes, the form B2 checks in X-Bz-Content-Sha1.
        /// </summary>
        public static string GetSHA1Hash(byte[] data)
        {
            using (var sha1 = SHA1.Create())
            {
                return System.BitConverter.ToString(sha1.ComputeHash(data)).Replace("-", "").ToLowerInvariant();
            }
        }
    }
}
