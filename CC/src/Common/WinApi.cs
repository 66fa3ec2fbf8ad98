using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CC.Common
{
    /// <summary>
    /// Cursor, scroll and WM_COPYDATA calls, done inside this process (there is no user32 here).
    /// </summary>
    public static class WinApi
    {
        public static bool GetCursorPos(ref Point lpPoint)
        {
            lpPoint = Cursor.Position;
            return true;
        }

        /// <summary>
        /// The vertical range of a scrolling control; for others 0 to its client height.
        /// </summary>
        public static bool GetScrollRange(IntPtr hWnd, int nBar, ref int lpMinPos, ref int lpMaxPos)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null)
                return false;
            ScrollableControl scrollable = control as ScrollableControl;
            lpMinPos = scrollable != null ? scrollable.VerticalScroll.Minimum : 0;
            lpMaxPos = scrollable != null ? scrollable.VerticalScroll.Maximum : control.ClientSize.Height;
            return true;
        }

        /// <summary>
        /// Moves a scrolling control's vertical bar to nPos within its range and returns the old
        /// position; other controls have no bar of their own here (0).
        /// </summary>
        public static int SetScrollPos(IntPtr hWnd, int nBar, int nPos, bool bRedraw)
        {
            ScrollableControl scrollable = Control.FromHandle(hWnd) as ScrollableControl;
            if (scrollable == null)
                return 0;
            int old = scrollable.VerticalScroll.Value;
            scrollable.VerticalScroll.Value = Math.Max(scrollable.VerticalScroll.Minimum, Math.Min(nPos, scrollable.VerticalScroll.Maximum));
            return old;
        }

        /// <summary>
        /// Sends WM_COPYDATA to a window of this program, the structure marshalled as user32 would.
        /// </summary>
        public static int SendMessage(int hWnd, int msg, int wParam, ref COPYDATASTRUCT lParam)
        {
            IntPtr data = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(COPYDATASTRUCT)));
            try
            {
                Marshal.StructureToPtr(lParam, data, false);
                return Win32.Send(new IntPtr(hWnd), msg, new IntPtr(wParam), data).ToInt32();
            }
            finally
            {
                Marshal.DestroyStructure(data, typeof(COPYDATASTRUCT));
                Marshal.FreeHGlobal(data);
            }
        }
    }
}
