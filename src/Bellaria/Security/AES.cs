/*
 * Encrypts the saved game with AES before it goes to PlayerPrefs. The key is a SHA-256 hash of the
 * password, and the text is Base64 of a random IV and the cipher text, so it fits in a PlayerPrefs
 * string. Decrypt throws when the text is not Base64 or was not made with the same password (AES's
 * padding check, or the IV's length for a text too short); BellariaUtils catches that and starts fresh.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Bellaria.Security
{
    public class AES
    {
        private const int IV_SIZE = 16;

        /// <summary>
        /// Encrypts the text with a key made from the password.
        /// </summary>
        /// <param name="text">Text to encrypt.</param>
        /// <param name="password">Password.</param>
        /// <returns>Base64 text of the IV and the cipher text.</returns>
        public static string Encrypt(string text, string password)
        {
            using (Aes aes = Create(password))
            {
                byte[] cipherText = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
                byte[] result = new byte[IV_SIZE + cipherText.Length];
                Buffer.BlockCopy(aes.IV, 0, result, 0, IV_SIZE);
                Buffer.BlockCopy(cipherText, 0, result, IV_SIZE, cipherText.Length);
                return Convert.ToBase64String(result);
            }
        }

        /// <summary>
        /// Decrypts a text made by Encrypt with the same password.
        /// </summary>
        /// <param name="text">Base64 text from Encrypt.</param>
        /// <param name="password">Password.</param>
        /// <returns>The original text.</returns>
        public static string Decrypt(string text, string password)
        {
            byte[] data = Convert.FromBase64String(text);
            using (Aes aes = Create(password))
            {
                return Encoding.UTF8.GetString(aes.DecryptCbc(data.Skip(IV_SIZE).ToArray(), data.Take(IV_SIZE).ToArray()));
            }
        }

        /// <summary>
        /// AES with the key made from the password and a new random IV.
        /// </summary>
        private static Aes Create(string password)
        {
            Aes aes = Aes.Create();
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(password));
            return aes;
        }
    }
}
