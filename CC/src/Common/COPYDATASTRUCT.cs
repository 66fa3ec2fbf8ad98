using System;
using System.Runtime.InteropServices;

namespace CC.Common
{
    /// <summary>
    /// The WM_COPYDATA (74) payload: lpData is an ANSI string of cbData bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct COPYDATASTRUCT
    {
        public IntPtr dwData;
        public int cbData;
        [MarshalAs(UnmanagedType.LPStr)]
        public string lpData;
    }
}
