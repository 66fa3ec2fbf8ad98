// Stands in for the outside CSharpWin screen-capture tool, written from its callers.
using System.Drawing;
using System.Windows.Forms;

namespace CSharpWin
{
    /// <summary>
    /// Shows a still of the whole screen; dragging a rectangle (or a click, for the whole screen)
    /// ends with OK and that part of the screen in Image. Esc or the right button cancels.
    /// </summary>
    public class CaptureImageTool : Form
    {
        public Cursor SelectCursor;
        public Cursor DrawCursor;
        public Image Image;
        private Bitmap screen;
        private Point from;
        private Rectangle selection;
        private bool dragging;

        public CaptureImageTool()
        {
            Rectangle bounds = Screen.PrimaryScreen.Bounds;
            screen = new Bitmap(bounds.Width, bounds.Height);
            using (Graphics g = Graphics.FromImage(screen))
                g.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            Bounds = bounds;
            TopMost = true;
            ShowInTaskbar = false;
            DoubleBuffered = true;
            BackgroundImage = screen;
        }

        protected override void OnLoad(System.EventArgs e)
        {
            if (SelectCursor != null)
                Cursor = SelectCursor;
            base.OnLoad(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                DialogResult = DialogResult.Cancel;
                return;
            }
            dragging = true;
            from = e.Location;
            selection = Rectangle.Empty;
            if (DrawCursor != null)
                Cursor = DrawCursor;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (!dragging)
                return;
            selection = Rectangle.FromLTRB(System.Math.Min(from.X, e.X), System.Math.Min(from.Y, e.Y),
                                           System.Math.Max(from.X, e.X), System.Math.Max(from.Y, e.Y));
            selection.Intersect(ClientRectangle);
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (!dragging)
                return;
            dragging = false;
            Rectangle part = selection.Width > 0 && selection.Height > 0 ? selection : new Rectangle(Point.Empty, screen.Size);
            Image = screen.Clone(part, screen.PixelFormat);
            DialogResult = DialogResult.OK;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                DialogResult = DialogResult.Cancel;
            base.OnKeyDown(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (selection.Width > 0 && selection.Height > 0)
                e.Graphics.DrawRectangle(Pens.Red, selection.X, selection.Y, selection.Width - 1, selection.Height - 1);
        }
    }
}
