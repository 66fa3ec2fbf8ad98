using System;

namespace CC.Config
{
    /// <summary>
    /// Handles of the single-instance windows, -1 while a window is not open.
    /// </summary>
    public static class ClassName
    {
        public static WindowHandle Default = -1;
        public static long ReRelease = -1;
        public static long SystemManage = -1;
        public static long SeardUser = -1;
        public static long PersonalInfo = -1;
        public static long CCOpenWin = -1;
        public static long MessageLog = -1;

        /// <summary>
        /// Window messages to the search window: show its groups tab, show its find page.
        /// </summary>
        public const int BussinessDistrictHandle = 10000;
        public const int BussinessDistrictFind = 10001;

        /// <summary>
        /// At log-out; the main window stays open, so Default keeps its handle.
        /// </summary>
        public static void Clear()
        {
            ReRelease = -1;
            SystemManage = -1;
            SeardUser = -1;
            PersonalInfo = -1;
            CCOpenWin = -1;
            MessageLog = -1;
        }
    }

    /// <summary>
    /// A window handle stored as a number: set from a long, used as an IntPtr or a long.
    /// </summary>
    public struct WindowHandle
    {
        private readonly long value;

        private WindowHandle(long value)
        {
            this.value = value;
        }

        public static implicit operator WindowHandle(long value)
        {
            return new WindowHandle(value);
        }

        public static implicit operator long(WindowHandle handle)
        {
            return handle.value;
        }

        public static implicit operator IntPtr(WindowHandle handle)
        {
            return new IntPtr(handle.value);
        }
    }
}
