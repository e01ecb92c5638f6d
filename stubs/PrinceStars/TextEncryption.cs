// Stand-in for the PrinceStars framework: the cipher of the service's wire, shared by the client and
// the news service stand-in (AES with a key derived from the password, Base64 text).
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;

namespace PrinceStars
{
    // The service links this file too; internal there, so a project referencing both sees one type.
#if NEWSSERVICE
    internal static class TextEncryption
#else
    public static class TextEncryption
#endif
    {
        static readonly byte[] Salt = Encoding.UTF8.GetBytes("HealthUpdates.Wire");
        // Deriving a key is slow and the app decrypts cell by cell, so each password's key is kept.
        static readonly ConcurrentDictionary<string, byte[]> Keys = new ConcurrentDictionary<string, byte[]>();

        static Aes Create(string password)
        {
            Aes aes = Aes.Create();
            aes.Key = Keys.GetOrAdd(password ?? "", p => Rfc2898DeriveBytes.Pbkdf2(p, Salt, 10000, HashAlgorithmName.SHA256, 32));
            return aes;
        }

        public static string Encrypt(string plain, string password)
        {
            if (string.IsNullOrEmpty(plain))
            {
                return "";
            }
            using Aes aes = Create(password);
            byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plain), aes.IV);
            return Convert.ToBase64String(aes.IV.Concat(cipher).ToArray());
        }

        public static string Decrypt(string cipher, string password)
        {
            if (string.IsNullOrEmpty(cipher))
            {
                return "";
            }
            byte[] data = Convert.FromBase64String(cipher);
            using Aes aes = Create(password);
            return Encoding.UTF8.GetString(aes.DecryptCbc(data.AsSpan(16), data.AsSpan(0, 16)));
        }
    }
}
