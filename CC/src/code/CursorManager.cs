using System;
using System.Windows.Forms;

namespace CC.code
{
    /// <summary>
    /// The cursors of the screenshot tool: choosing the area, and drawing on it.
    /// </summary>
    public static class CursorManager
    {
        public static Cursor ArrowNew = Cursors.Arrow;
        public static Cursor CrossNew = Cursors.Cross;
    }
}
