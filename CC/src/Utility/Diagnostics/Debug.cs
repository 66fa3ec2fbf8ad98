using System.Diagnostics;

namespace CC.Utility.Diagnostics
{
    public static class Debug
    {
        /// <summary>
        /// Writes the exception to the trace listeners.
        /// </summary>
        public static void Write(System.Exception ex)
        {
            Trace.WriteLine(ex);
        }
    }
}
