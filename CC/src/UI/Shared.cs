using System.IO;

namespace CC.UI
{
    /// <summary>
    /// The code names CC.UI.Shared both in using lines and as a holder of IsIcon; a name can't be
    /// both a namespace and a type, so it is a class and those files import it with using static.
    /// </summary>
    public static class Shared
    {
        /// <summary>
        /// True picks the blue tray icons, false the red ones.
        /// </summary>
        public static bool IsIcon = true;

        /// <summary>
        /// The UI images, embedded in this assembly under "CC.UI.Resources.…".
        /// </summary>
        public static class AssemblyWinUI
        {
            /// <summary>
            /// Null for a name that isn't embedded.
            /// </summary>
            public static Stream GetManifestResourceStream(string fullName)
            {
                return typeof(AssemblyWinUI).Assembly.GetManifestResourceStream(fullName);
            }
        }
    }
}

namespace CC.UI.Controls { }
namespace CC.UI.odbc { }
