/*
 * Encrypts and decrypts strings with Rijndael in CBC mode and Base64, using a fixed IV and a key
 * derived on each call from a fixed password and salt. Values are stored as invariant-culture
 * text, and the generic Decrypt converts the decrypted string to the requested type. Encrypt
 * zero-pads the last block. Decrypt reads without padding and trims the trailing NUL characters
 * that the padding added.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

namespace Secure
{
    public static class SecurityManager
    {
        private static readonly string PASSWORD_HASH = "PASSWORD_PLACEHOLDER";
        private static readonly string SALT_KEY = "SALT_PLACEHOLDER";
        private static readonly string IV_KEY = "IV_PLACEHOLDER16";

        /// <summary>
        /// Boxes the value and encrypts its invariant-culture text, so reading it back requires a
        /// type whose ChangeType can parse that text.
        /// </summary>
        public static string Encrypt(System.ValueType value)
        {
            return Encrypt(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
        }

        public static string Encrypt(string plainText)
        {
            byte[] plainTextBytes = Encoding.UTF8.GetBytes(plainText);
            // The same password and salt produce the same 32-byte key on every call, which lets
            // Decrypt recreate it.
            var password = new Rfc2898DeriveBytes(PASSWORD_HASH, Encoding.ASCII.GetBytes(SALT_KEY));
            byte[] keyBytes = password.GetBytes(32); // AES 256 key
            // With the default 16-byte block, "hello" becomes 5 bytes zero-padded to 16, and
            // Base64 turns those into 24 characters.
            RijndaelManaged symmetricKey = new RijndaelManaged { Mode = CipherMode.CBC, Padding = PaddingMode.Zeros };

            ICryptoTransform encryptor = symmetricKey.CreateEncryptor(keyBytes, Encoding.ASCII.GetBytes(IV_KEY));

            byte[] cipherTextBytes;

            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                {
                    cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                    cryptoStream.FlushFinalBlock();
                    // The array is read after FlushFinalBlock so that it holds the final padded
                    // block.
                    cipherTextBytes = memoryStream.ToArray();
                    cryptoStream.Close();
                }
                memoryStream.Close();
            }

            return Convert.ToBase64String(cipherTextBytes);
        }

        public static void Decrypt<ValueType>(string encryptedText, out ValueType value)
        {
            string valueStr = string.Empty;
            Decrypt(encryptedText, out valueStr);
            try
            {
                // ChangeType parses with the invariant culture, matching Encrypt(ValueType). An
                // InvalidCastException gives the default value, for example 0 for int, while other
                // conversion exceptions reach the caller.
                value = (ValueType)System.Convert.ChangeType(valueStr, typeof(ValueType), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (InvalidCastException)
            {
                value = default(ValueType);
            }
        }

        public static void Decrypt(string encryptedText, out string value)
        {
            byte[] cipherTextBytes = Convert.FromBase64String(encryptedText);
            var password = new Rfc2898DeriveBytes(PASSWORD_HASH, Encoding.ASCII.GetBytes(SALT_KEY));
            byte[] keyBytes = password.GetBytes(32); // AES 256 key
            RijndaelManaged symmetricKey = new RijndaelManaged { Mode = CipherMode.CBC, Padding = PaddingMode.None };

            ICryptoTransform decryptor = symmetricKey.CreateDecryptor(keyBytes, Encoding.ASCII.GetBytes(IV_KEY));

            MemoryStream memoryStream = new MemoryStream(cipherTextBytes);
            CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read);

            // Ciphertext is at least as long as its plaintext, so this buffer fits every decrypted
            // byte.
            byte[] plainTextBytes = new byte[cipherTextBytes.Length];

            int decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
            memoryStream.Close();
            cryptoStream.Close();

            // Only the counted bytes are decoded. For example, "hello" followed by eleven zero
            // bytes trims to "hello".
            value = Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount).TrimEnd("\0".ToCharArray());
        }
    }
}
