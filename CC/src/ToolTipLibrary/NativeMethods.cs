using System;
using System.Windows.Forms;

namespace ToolTipLibrary
{
    /// <summary>
    /// Managed stand-ins for the user32 calls, which this platform lacks.
    /// </summary>
    internal static class NativeMethods
    {
        internal static readonly IntPtr HWND_TOPMOST = new IntPtr(-1);

        /// <summary>
        /// Only the move to topmost (the one use) and only for a form of this program.
        /// </summary>
        internal static bool SetWindowPos(IntPtr hWnd, IntPtr hWndInsertAfter, int x, int y, int cx, int cy, int flags)
        {
            Form form = Control.FromHandle(hWnd) as Form;
            if (form == null || hWndInsertAfter != HWND_TOPMOST)
                return false;
            form.TopMost = true;
            return true;
        }
    }
}
