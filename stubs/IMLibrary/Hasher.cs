// Stands in for the outside IMLibrary's hash helper, written from its callers.
using System;
using System.IO;
using System.Security.Cryptography;

namespace IMLibrary.Class
{
    public static class Hasher
    {
        /// <summary>
        /// 32 hex digits: the MD5 of the file's bytes.
        /// </summary>
        public static string GetMD5Hash(string filePath)
        {
            using (FileStream file = File.OpenRead(filePath))
                return GetMD5Hash(file);
        }

        /// <summary>
        /// 32 hex digits: the MD5 of the whole stream, from its start.
        /// </summary>
        public static string GetMD5Hash(Stream stream)
        {
            stream.Position = 0;
            using (MD5 md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "");
        }
    }
}
