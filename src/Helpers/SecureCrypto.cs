/*
 * Encrypts a string to Base64 and back with DES. The key is the first eight characters of a
 * keyword field, and both methods use the same fixed eight-byte IV. Decrypt reverses Encrypt only
 * while the keyword and the IV stay unchanged. Any exception inside either try block becomes an
 * empty string, so callers cannot tell a failure from an empty result.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace WebApplicationBedsRateApi.Helpers
{
    public class SecureCrypto
    {
        /// <summary>
        /// The first eight characters must encode to exactly eight UTF-8 bytes, the DES key size,
        /// or key setup throws and both methods return empty.
        /// </summary>
        private string _KeyWord = "KEYWORD_PLACEHOLDER";
        public string Encrypt(string pstrToEncrypt)
        {
            string key_word = _KeyWord;
            byte[] key = null;
            byte[] IV = { 10, 20, 30, 40, 50, 60, 70, 80 };
            byte[] inputByteArray = null;
            try
            {
                key = Encoding.UTF8.GetBytes(key_word.Substring(0, 8));
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                inputByteArray = Encoding.UTF8.GetBytes(pstrToEncrypt);
                MemoryStream ms = new MemoryStream();
                var cs = new CryptoStream(ms, des.CreateEncryptor(key, IV), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                // FlushFinalBlock adds padding and writes the last block: a 3-byte input becomes 8
                // bytes (12 Base64 characters), and an 8-byte input becomes 16 bytes (24
                // characters).
                cs.FlushFinalBlock();
                return Convert.ToBase64String(ms.ToArray());
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
        public string Decrypt(string pstrToDecrypt)
        {
            string key_word = _KeyWord;
            byte[] key = null;
            byte[] IV = { 10, 20, 30, 40, 50, 60, 70, 80 };
            byte[] inputByteArray = new byte[pstrToDecrypt.Length + 1];
            try
            {
                key = Encoding.UTF8.GetBytes(key_word.Substring(0, 8));
                DESCryptoServiceProvider des = new DESCryptoServiceProvider();
                // Input that is not valid Base64 throws here, and the method returns an empty
                // string.
                inputByteArray = Convert.FromBase64String(pstrToDecrypt);
                MemoryStream ms = new MemoryStream();
                CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(key, IV), CryptoStreamMode.Write);
                cs.Write(inputByteArray, 0, inputByteArray.Length);
                cs.FlushFinalBlock();
                System.Text.Encoding encoding = System.Text.Encoding.UTF8;
                return encoding.GetString(ms.ToArray());
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
