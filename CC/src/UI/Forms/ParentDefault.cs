using System;
using System.Drawing;
using System.Windows.Forms;

namespace CC.UI.Forms
{
    /// <summary>
    /// The main window's frame: a 24-pixel title strip whose minimise and close buttons raise
    /// minClick and closeClick instead of acting, a plMidMid placed by the subclass, and the
    /// right and bottom edges dragged to resize (raising ResizeBegin and ResizeEnd).
    /// </summary>
    public class ParentDefault : ParentFrom
    {
        public delegate void MinClick();
        public delegate void CloseClick();
        public event MinClick minClick;
        public event CloseClick closeClick;

        private const int Edge = 5;
        private AnchorStyles sizing;
        private Point sizingFrom;
        private Size sizingSize;

        public ParentDefault()
        {
            plTitle.Height = 24;
            plMidMid.Dock = DockStyle.None;
            Padding = Padding.Empty;
            MaximizeBox = false;
        }

        protected override void OnMinimizeButton()
        {
            if (minClick != null)
                minClick();
        }

        protected override void OnCloseButton()
        {
            if (closeClick != null)
                closeClick();
        }

        /// <summary>
        /// The subclass has placed plMidMid for its final size by now, so the panel follows the
        /// window from here on.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            plMidMid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            base.OnLoad(e);
        }

        private AnchorStyles EdgesAt(Point p)
        {
            AnchorStyles edges = AnchorStyles.None;
            if (p.X >= ClientSize.Width - Edge)
                edges |= AnchorStyles.Right;
            if (p.Y >= ClientSize.Height - Edge)
                edges |= AnchorStyles.Bottom;
            return edges;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            sizing = e.Button == MouseButtons.Left ? EdgesAt(e.Location) : AnchorStyles.None;
            if (sizing != AnchorStyles.None)
            {
                sizingFrom = Cursor.Position;
                sizingSize = Size;
                OnResizeBegin(EventArgs.Empty);
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (sizing == AnchorStyles.None)
            {
                AnchorStyles edges = EdgesAt(e.Location);
                Cursor = edges == AnchorStyles.Right ? Cursors.SizeWE : edges == AnchorStyles.Bottom ? Cursors.SizeNS
                    : edges == AnchorStyles.None ? Cursors.Default : Cursors.SizeNWSE;
            }
            else
            {
                Point p = Cursor.Position;
                Size = new Size((sizing & AnchorStyles.Right) != 0 ? sizingSize.Width + p.X - sizingFrom.X : Width,
                                (sizing & AnchorStyles.Bottom) != 0 ? sizingSize.Height + p.Y - sizingFrom.Y : Height);
            }
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (sizing != AnchorStyles.None)
            {
                sizing = AnchorStyles.None;
                OnResizeEnd(EventArgs.Empty);
            }
            base.OnMouseUp(e);
        }
    }
}
