/*
 * Wraps a native Win32 tooltip window: CreateHandle builds creation parameters parented to the
 * given window with the balloon style, creates the window from them, then places it topmost;
 * messages pass through unchanged.
 */
using System;
using System.Windows.Forms;

namespace ToolTipLibrary
{
    internal sealed class NativeTooltipWindow : NativeWindow
    {
        private const string TOOLTIP_CLASS = "tooltips_class32";
        private const int TTS_BALLOON = 0x40;

        public NativeTooltipWindow()
        {
        }

        public bool IsHandleCreated
        {
            // A zero handle means no native window currently exists.
            get { return (Handle != IntPtr.Zero); }
        }

        public void CreateHandle(IWin32Window topLevelControl)
        {
            CreateHandle(GetCreateParams(topLevelControl));
            NativeMethods.SetWindowPos(Handle,
                                       NativeMethods.HWND_TOPMOST,
                                       0,
                                       0,
                                       0,
                                       0,
                                       19);
        }

        public CreateParams GetCreateParams(IWin32Window topLevelControl)
        {
            CreateParams cp = new CreateParams();
            // A null topLevelControl throws here, before any window is created.
            cp.Parent = topLevelControl.Handle;
            cp.ClassName = TOOLTIP_CLASS;
            // The unchecked cast is needed because this literal exceeds the int range.
            cp.Style = unchecked((int)0x80000000) | TTS_BALLOON;
            cp.Caption = null;
            return cp;
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
        }
    }
}
