using System;
using System.Security.Cryptography;
using System.Text;

namespace Web.Common
{
    public class Functions
    {
        /// <summary>
        /// The hash ("md5", "sha1" …) of the text's UTF-8 bytes in lower-case hex, cut to its middle
        /// len digits when len is shorter: EPas("md5", s, 16) is the 16-digit MD5.
        /// </summary>
        public static string EPas(string algorithm, string text, int len)
        {
            StringBuilder sb = new StringBuilder();
            using (HashAlgorithm hash = HashAlgorithm.Create(algorithm))
            {
                foreach (byte b in hash.ComputeHash(Encoding.UTF8.GetBytes(text)))
                    sb.Append(b.ToString("x2"));
            }
            string hex = sb.ToString();
            return len < hex.Length ? hex.Substring((hex.Length - len) / 2, len) : hex;
        }
    }
}
