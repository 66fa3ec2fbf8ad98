using System;
using System.IO;
using System.Text.RegularExpressions;

namespace Web.Common
{
    public class Utils
    {
        /// <summary>
        /// 是否为数字
        /// </summary>
        public static bool IsNumeric(string expression)
        {
            return expression != null && Regex.IsMatch(expression, @"^[-]?\d+$");
        }

        /// <summary>
        /// Maps a site path such as "/Error/Connect" to a path under the program's folder.
        /// </summary>
        public static string GetMapPath(string strPath)
        {
            string relative = (strPath ?? "").Replace('\\', '/').TrimStart('~', '/');
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, relative.Replace('/', Path.DirectorySeparatorChar));
        }

        /// <summary>
        /// Creates the folder that the given file path lies in.
        /// </summary>
        public static void CreateDir(string path)
        {
            string dir = Path.GetDirectoryName(path);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
        }

        /// <summary>
        /// Appends a line to the day's log file in the given site folder.
        /// </summary>
        public static void WriteLogFile(string dir, string text)
        {
            string file = Path.Combine(GetMapPath(dir), DateTime.Now.ToString("yyyy-MM-dd") + ".log");
            CreateDir(file);
            File.AppendAllText(file, DateTime.Now.ToString("HH:mm:ss") + " " + text + Environment.NewLine);
        }
    }
}
