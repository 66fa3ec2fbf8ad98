/*
 * Turns strings into Base64 DES ciphertext and back. Encode encrypts the UTF-8 bytes of the text,
 * and Decode reverses each step. Both use the same fixed key and IV, so a string encoded on one
 * side decodes on any side built with this class. A null argument is treated as an empty string.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Web.Common
{
    /// <summary>
    /// 加密解密
    /// </summary>
    public class Encrypt
    {
        /// <summary>
        /// DES (CBC, UTF-8 text, Base64 output). Client and server share this key.
        /// </summary>
        public class DES
        {
            /// <summary>
            /// DES needs an eight-byte key, and the same eight ASCII bytes also serve as the IV.
            /// </summary>
            private static readonly byte[] Key = Encoding.ASCII.GetBytes("CCim2008");
            private static readonly byte[] IV = Encoding.ASCII.GetBytes("CCim2008");

            public static string Encode(string text)
            {
                using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
                using (MemoryStream ms = new MemoryStream())
                {
                    // The CryptoStream must be disposed before ms.ToArray, because disposing it
                    // writes the final padded block.
                    using (CryptoStream cs = new CryptoStream(ms, des.CreateEncryptor(Key, IV), CryptoStreamMode.Write))
                    {
                        byte[] data = Encoding.UTF8.GetBytes(text ?? "");
                        cs.Write(data, 0, data.Length);
                    }
                    return Convert.ToBase64String(ms.ToArray());
                }
            }

            public static string Decode(string text)
            {
                using (DESCryptoServiceProvider des = new DESCryptoServiceProvider())
                using (MemoryStream ms = new MemoryStream())
                {
                    using (CryptoStream cs = new CryptoStream(ms, des.CreateDecryptor(Key, IV), CryptoStreamMode.Write))
                    {
                        byte[] data = Convert.FromBase64String(text ?? "");
                        cs.Write(data, 0, data.Length);
                    }
                    return Encoding.UTF8.GetString(ms.ToArray());
                }
            }
        }
    }
}
