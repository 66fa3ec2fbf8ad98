using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace CC.Common
{
    public static class Utils
    {
        /// <summary>
        /// Opens the address in the system's browser; with no browser nothing opens.
        /// </summary>
        public static void OpenUrl(IntPtr owner, string url)
        {
            try
            {
                Process.Start(url);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // Mono finds no shell handler for an address: the desktop's opener takes it.
                try
                {
                    Process.Start("xdg-open", url);
                }
                catch (System.ComponentModel.Win32Exception)
                {
                }
            }
        }

        /// <summary>
        /// The MD5 of the text's UTF-8 bytes, as 32 lower-case hex digits.
        /// </summary>
        public static string CreateMD5Hash(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text)))
                    sb.Append(b.ToString("x2"));
                return sb.ToString();
            }
        }

        /// <summary>
        /// Calls fn(args[0]) once, on a background thread, after the given milliseconds.
        /// </summary>
        public static void SetTimeout(double milliseconds, Action<object> fn, object[] args)
        {
            Thread thread = new Thread(delegate ()
            {
                Thread.Sleep(TimeSpan.FromMilliseconds(milliseconds));
                fn(args[0]);
            });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// Reads the stream from its position to the end.
        /// </summary>
        public static byte[] ConvertStreamToByteBuffer(Stream stream)
        {
            MemoryStream ms = new MemoryStream();
            stream.CopyTo(ms);
            return ms.ToArray();
        }
    }
}
