using System;
using System.IO;

namespace CC.Utility.Exception
{
    public static class Log
    {
        /// <summary>
        /// Appends the exception, with the time, to error.log beside the program.
        /// </summary>
        public static void Record(System.Exception ex)
        {
            File.AppendAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "error.log"), DateTime.Now + " " + ex + Environment.NewLine);
        }
    }
}
