/*
 * Encrypts the saved game with AES before it goes to PlayerPrefs. The key is derived from the
 * password with PBKDF2 and a random salt, and the text is Base64 of salt, IV, cipher text and an
 * HMAC over those, so it fits in a PlayerPrefs string. Decrypt throws when the text was not made
 * with the same password (or is not such a text at all); BellariaUtils catches that and starts
 * fresh.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Bellaria.Security
{
    public class AES
    {
        private const int SALT_SIZE = 16;
        private const int IV_SIZE = 16;
        private const int KEY_SIZE = 32;
        private const int MAC_SIZE = 32;
        private const int ITERATIONS = 10000;

        /// <summary>
        /// Encrypts the text with a key derived from the password.
        /// </summary>
        /// <param name="text">Text to encrypt.</param>
        /// <param name="password">Password.</param>
        /// <returns>Base64 text of salt, IV, cipher text and HMAC.</returns>
        public static string Encrypt(string text, string password)
        {
            byte[] salt = RandomNumberGenerator.GetBytes(SALT_SIZE);
            byte[] encryptionKey;
            byte[] macKey;
            DeriveKeys(password, salt, out encryptionKey, out macKey);

            byte[] iv;
            byte[] cipherText;
            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                aes.Key = encryptionKey;
                aes.GenerateIV();
                iv = aes.IV;

                using (MemoryStream stream = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
                    {
                        byte[] plainText = Encoding.UTF8.GetBytes(text);
                        cryptoStream.Write(plainText, 0, plainText.Length);
                    }
                    cipherText = stream.ToArray();
                }
            }

            byte[] result = new byte[SALT_SIZE + IV_SIZE + cipherText.Length + MAC_SIZE];
            Buffer.BlockCopy(salt, 0, result, 0, SALT_SIZE);
            Buffer.BlockCopy(iv, 0, result, SALT_SIZE, IV_SIZE);
            Buffer.BlockCopy(cipherText, 0, result, SALT_SIZE + IV_SIZE, cipherText.Length);

            byte[] mac = ComputeMac(macKey, result, SALT_SIZE + IV_SIZE + cipherText.Length);
            Buffer.BlockCopy(mac, 0, result, SALT_SIZE + IV_SIZE + cipherText.Length, MAC_SIZE);

            return Convert.ToBase64String(result);
        }

        /// <summary>
        /// Decrypts a text made by Encrypt with the same password.
        /// </summary>
        /// <param name="text">Base64 text from Encrypt.</param>
        /// <param name="password">Password.</param>
        /// <returns>The original text.</returns>
        /// <exception cref="FormatException">The text is not Base64.</exception>
        /// <exception cref="CryptographicException">The text was not made with this password.</exception>
        public static string Decrypt(string text, string password)
        {
            byte[] data = Convert.FromBase64String(text);

            // at least one cipher block between the IV and the HMAC
            if (data.Length < SALT_SIZE + IV_SIZE + IV_SIZE + MAC_SIZE)
            {
                throw new CryptographicException("Encrypted data is too short.");
            }

            int cipherLength = data.Length - SALT_SIZE - IV_SIZE - MAC_SIZE;

            byte[] salt = new byte[SALT_SIZE];
            Buffer.BlockCopy(data, 0, salt, 0, SALT_SIZE);

            byte[] encryptionKey;
            byte[] macKey;
            DeriveKeys(password, salt, out encryptionKey, out macKey);

            byte[] expectedMac = ComputeMac(macKey, data, SALT_SIZE + IV_SIZE + cipherLength);
            byte[] mac = new byte[MAC_SIZE];
            Buffer.BlockCopy(data, SALT_SIZE + IV_SIZE + cipherLength, mac, 0, MAC_SIZE);

            // a wrong password or changed data fails here, before any decrypting
            if (!CryptographicOperations.FixedTimeEquals(mac, expectedMac))
            {
                throw new CryptographicException("Wrong password or corrupted data.");
            }

            byte[] iv = new byte[IV_SIZE];
            Buffer.BlockCopy(data, SALT_SIZE, iv, 0, IV_SIZE);

            using (Aes aes = Aes.Create())
            {
                aes.Mode = CipherMode.CBC;
                aes.Padding = PaddingMode.PKCS7;
                aes.Key = encryptionKey;
                aes.IV = iv;

                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plainText = decryptor.TransformFinalBlock(data, SALT_SIZE + IV_SIZE, cipherLength);
                    return Encoding.UTF8.GetString(plainText);
                }
            }
        }

        /// <summary>
        /// Derives the AES key and the HMAC key from the password and the salt.
        /// </summary>
        private static void DeriveKeys(string password, byte[] salt, out byte[] encryptionKey, out byte[] macKey)
        {
            byte[] keys = Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(password), salt, ITERATIONS, HashAlgorithmName.SHA256, KEY_SIZE * 2);

            encryptionKey = new byte[KEY_SIZE];
            macKey = new byte[KEY_SIZE];
            Buffer.BlockCopy(keys, 0, encryptionKey, 0, KEY_SIZE);
            Buffer.BlockCopy(keys, KEY_SIZE, macKey, 0, KEY_SIZE);
        }

        private static byte[] ComputeMac(byte[] macKey, byte[] data, int count)
        {
            using (HMACSHA256 hmac = new HMACSHA256(macKey))
            {
                return hmac.ComputeHash(data, 0, count);
            }
        }
    }
}
