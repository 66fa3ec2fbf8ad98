using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace CC.Controls
{
    /// <summary>
    /// A container outlined by its GBorderStyle, with rounded corners when IsRound.
    /// </summary>
    public class GPanel : Panel
    {
        public GBorderStyle GBorderStyle = GBorderStyle.None;
        public bool IsRound;

        public GPanel()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw, true);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawBorder(e.Graphics, ClientRectangle, GBorderStyle, IsRound);
        }

        /// <summary>
        /// None and Null draw nothing; Round, or any style when round, a rounded outline; the rest
        /// a plain one-pixel rectangle.
        /// </summary>
        internal static void DrawBorder(Graphics g, Rectangle r, GBorderStyle style, bool round)
        {
            if (style == GBorderStyle.None || style == GBorderStyle.Null)
                return;
            r.Width--;
            r.Height--;
            using (GraphicsPath path = new GraphicsPath())
            {
                if (round || style == GBorderStyle.Round)
                {
                    path.AddArc(r.Left, r.Top, 6, 6, 180, 90);
                    path.AddArc(r.Right - 6, r.Top, 6, 6, 270, 90);
                    path.AddArc(r.Right - 6, r.Bottom - 6, 6, 6, 0, 90);
                    path.AddArc(r.Left, r.Bottom - 6, 6, 6, 90, 90);
                    path.CloseFigure();
                }
                else
                    path.AddRectangle(r);
                g.DrawPath(SystemPens.ControlDark, path);
            }
        }
    }
}
