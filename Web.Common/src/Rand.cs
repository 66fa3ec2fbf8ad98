/*
 * Builds random strings of letters and digits from one shared Random, picking each character
 * uniformly from 62.
 */
using System;
using System.Text;

namespace Web.Common
{
    public class Rand
    {
        private const string Chars = "0123456789abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private static readonly Random random = new Random();

        /// <summary>
        /// A string of n random letters and digits.
        /// </summary>
        public static string Str(int n)
        {
            StringBuilder sb = new StringBuilder(n);
            // Random is not thread-safe, so concurrent callers use the shared instance one at a
            // time.
            lock (random)
                for (int i = 0; i < n; i++)
                    sb.Append(Chars[random.Next(Chars.Length)]);
            return sb.ToString();
        }
    }
}
