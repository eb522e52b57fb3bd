/*
 * Encrypts and decrypts strings with TripleDES, using a key and IV derived from a secret phrase
 * through SHA-384. Text is encoded as UTF-16, passed through the shared provider's encryptor or
 * decryptor in Transform, and carried as Base64. Because key and IV depend only on the phrase, the
 * same plain text always gives the same cipher text. The default constructor ties the results to
 * the current Windows user name.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using System.Security.Principal;

namespace GalriNo.Helpers
{
    public class SimpleCrypt
    {
        /// <summary>
        /// Shared provider; each call creates a new transform from the calling instance's own key
        /// and IV.
        /// </summary>
        static private TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
        static private Encoding stringEncoding = System.Text.Encoding.Unicode;

        private byte[] _key;
        private byte[] _vector;

        /// <summary>
        /// Конструктор, использующий имя текущего пользователя Windows в качестве секретной фразы.
        /// </summary>
        public SimpleCrypt()
        {
            string secretPhrase = WindowsIdentity.GetCurrent().Name;
            this.GenerateKey(secretPhrase);
        }

        public SimpleCrypt(string secretPhrase)
        {
            this.GenerateKey(secretPhrase);
        }

        /// <summary>
        /// Генерирует ключи для алгоритма шифрования TripleDES из секретной фразы.
        /// </summary>
        private void GenerateKey(string secretPhrase)
        {
            _key = new byte[24];
            _vector = new byte[8];

            // The phrase bytes are UTF-16. SHA-384 gives 48 bytes, of which 0 to 23 form the
            // 24-byte key and 32 to 39 the 8-byte IV, while 24 to 31 are not used.
            byte[] originalKey = SimpleCrypt.stringEncoding.GetBytes(secretPhrase);

            SHA384Managed sha = new SHA384Managed();
            sha.ComputeHash(originalKey);
            byte[] hash = sha.Hash;
            for (int i = 0; i < 24; i++)
                _key[i] = hash[i];
            for (int i = 32; i < 40; i++)
                _vector[i - 32] = hash[i];
        }

        /// <summary>
        /// Шифрует строку с помощью алгоритма TripleDES.
        /// </summary>
        /// <param name="plainText">Исходная строка.</param>
        /// <returns>Зашифрованная строка.</returns>
        public string Encrypt(string plainText)
        {
            if (plainText == null)
                return null;
            // The provider's default CBC mode with PKCS7 padding rounds data up to 8-byte blocks:
            // "abc" is 6 UTF-16 bytes, padded to 8, which Base64 turns into 12 characters.
            byte[] data = SimpleCrypt.Transform(SimpleCrypt.stringEncoding.GetBytes(plainText),
                des.CreateEncryptor(_key, _vector));
            return Convert.ToBase64String(data);
        }

        /// <summary>
        /// Дешифрует строку.
        /// </summary>
        /// <param name="cypherText">Зашифрованная строка.</param>
        /// <returns>Дешифрованная строка.</returns>
        public string Decrypt(string cypherText)
        {
            if (cypherText == null)
                return null;

            // Throws FormatException for text that is not Base64; a different key or damaged data
            // usually fails the padding check with a CryptographicException.
            byte[] data = Convert.FromBase64String(cypherText);
            return SimpleCrypt.stringEncoding.GetString(SimpleCrypt.Transform(data,
                des.CreateDecryptor(_key, _vector)));
        }

        /// <summary>
        /// Проводит шифрацию или дешифрацию данных.
        /// </summary>
        /// <param name="input">Шифруемые данные.</param>
        /// <param name="cryptoTransform">Преобразование используемое для шифрования / дешифрования.</param>
        /// <returns>Результат шифрации или дешифрации.</returns>
        private static byte[] Transform(byte[] input, ICryptoTransform cryptoTransform)
        {
            if (input == null)
                return null;

            MemoryStream memStream = new MemoryStream();
            CryptoStream cryptStream = new CryptoStream(memStream, cryptoTransform, CryptoStreamMode.Write);
            cryptStream.Write(input, 0, input.Length);
            // FlushFinalBlock writes the padded last block; without it the final partial block
            // would be missing from memStream.
            cryptStream.FlushFinalBlock();

            return memStream.ToArray();
        }
    }
}
