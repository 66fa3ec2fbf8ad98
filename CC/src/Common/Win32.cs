using System;
using System.Reflection;
using System.Windows.Forms;

namespace CC.Common
{
    /// <summary>
    /// The window calls the program makes, done inside this process on its own windows (there is
    /// no user32 here): a message goes to the WndProc of the control that owns the handle.
    /// </summary>
    public static class Win32
    {
        private static readonly MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>
        /// Delivers the message to the window's WndProc on the window's thread and returns its
        /// result; 0 when no window of this program has the handle.
        /// </summary>
        public static int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam)
        {
            return Send(hWnd, msg, new IntPtr(wParam), new IntPtr(lParam)).ToInt32();
        }

        internal static IntPtr Send(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam)
        {
            Control target = Control.FromHandle(hWnd);
            if (target == null)
                return IntPtr.Zero;
            if (target.InvokeRequired)
                return (IntPtr)target.Invoke(new Func<IntPtr, int, IntPtr, IntPtr, IntPtr>(Send), hWnd, msg, wParam, lParam);
            object[] args = { Message.Create(hWnd, msg, wParam, lParam) };
            wndProc.Invoke(target, args);
            return ((Message)args[0]).Result;
        }

        public static int SendMessage(IntPtr hWnd, uint msg, int wParam, int lParam)
        {
            return SendMessage(hWnd, (int)msg, wParam, lParam);
        }

        /// <summary>
        /// Shows the window, restoring it when minimised.
        /// </summary>
        public static bool ShowWindow(IntPtr hWnd, int nCmdShow)
        {
            Control target = Control.FromHandle(hWnd);
            if (target == null)
                return false;
            Form form = target as Form;
            if (form != null && form.WindowState == FormWindowState.Minimized)
                form.WindowState = FormWindowState.Normal;
            bool wasVisible = target.Visible;
            target.Show();
            return wasVisible;
        }

        /// <summary>
        /// Mono has no taskbar flash; like user32 it returns whether the window was active.
        /// </summary>
        public static bool FlashWindow(IntPtr hWnd, bool bInvert)
        {
            Form form = Control.FromHandle(hWnd) as Form;
            return form != null && Form.ActiveForm == form;
        }

        /// <summary>
        /// Ends the mouse capture held by any control of the program.
        /// </summary>
        public static bool ReleaseCapture()
        {
            foreach (Form form in Application.OpenForms)
                Release(form);
            return true;
        }

        private static void Release(Control control)
        {
            control.Capture = false;
            foreach (Control child in control.Controls)
                Release(child);
        }
    }
}
