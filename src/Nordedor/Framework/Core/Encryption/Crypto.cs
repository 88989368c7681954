using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Nordedor.Framework.Core.Encryption
{
    /// <summary>
    /// Symmetric encryption of save strings: AES-256-CBC with the key derived from the caller's
    /// key string (SHA-256 of its UTF-8 bytes) and a random IV per call. The result is Base64 of
    /// IV followed by the ciphertext. Decrypt with another key or of other text throws.
    /// </summary>
    public static class Crypto
    {
        private const int IvSize = 16;

        public static string Encrypt(string plainText, string key)
        {
            using (Aes aes = CreateAes(key))
            {
                aes.GenerateIV();
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                using (var output = new MemoryStream())
                {
                    output.Write(aes.IV, 0, IvSize);
                    byte[] data = Encoding.UTF8.GetBytes(plainText);
                    byte[] cipher = encryptor.TransformFinalBlock(data, 0, data.Length);
                    output.Write(cipher, 0, cipher.Length);
                    return Convert.ToBase64String(output.ToArray());
                }
            }
        }

        public static string Decrypt(string cipherText, string key)
        {
            byte[] all = Convert.FromBase64String(cipherText);
            if (all.Length < IvSize)
            {
                throw new CryptographicException("Encrypted text is too short.");
            }
            using (Aes aes = CreateAes(key))
            {
                byte[] iv = new byte[IvSize];
                Buffer.BlockCopy(all, 0, iv, 0, IvSize);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(all, IvSize, all.Length - IvSize);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }

        private static Aes CreateAes(string key)
        {
            Aes aes = Aes.Create();
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            using (SHA256 sha = SHA256.Create())
            {
                aes.Key = sha.ComputeHash(Encoding.UTF8.GetBytes(key ?? ""));
            }
            return aes;
        }
    }
}
