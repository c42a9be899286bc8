// Stand-in: a small replacement for the maker's Inside.Cryptography library, which no registry serves;
// written from PelsaRel's calls (Security(CryptProvider.AES_256), Encrypt, Decrypt), not the maker's code.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Inside.Cryptography
{
    public enum CryptProvider
    {
        AES_256
    }

    /// <summary>
    /// Symmetric encryption of short texts. The result is Base64 of a random IV followed by the
    /// cipher text, so the same text encrypts differently each time.
    /// </summary>
    public class Security
    {
        private const string ChavePadrao = "Inside.Cryptography.Security";

        private readonly byte[] chave;

        public Security(CryptProvider provider, string chave = ChavePadrao)
        {
            // AES_256 is the only provider: the key is the SHA-256 of the given passphrase.
            using (var sha = SHA256.Create())
            {
                this.chave = sha.ComputeHash(Encoding.UTF8.GetBytes(chave));
            }
        }

        public string Encrypt(string text)
        {
            using (var aes = Aes.Create())
            using (var saida = new MemoryStream())
            {
                aes.Key = chave;
                aes.GenerateIV();
                saida.Write(aes.IV, 0, aes.IV.Length);
                using (var cripto = new CryptoStream(saida, aes.CreateEncryptor(), CryptoStreamMode.Write))
                {
                    var bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
                    cripto.Write(bytes, 0, bytes.Length);
                }
                return Convert.ToBase64String(saida.ToArray());
            }
        }

        public string Decrypt(string text)
        {
            var bytes = Convert.FromBase64String(text);
            using (var aes = Aes.Create())
            {
                aes.Key = chave;
                var iv = new byte[16];
                Array.Copy(bytes, iv, 16);
                aes.IV = iv;
                using (var decifrador = aes.CreateDecryptor())
                {
                    return Encoding.UTF8.GetString(decifrador.TransformFinalBlock(bytes, 16, bytes.Length - 16));
                }
            }
        }
    }
}
