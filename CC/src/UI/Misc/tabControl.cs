using System;
using System.Drawing;
using System.Windows.Forms;

namespace CC.UI.Misc
{
    public delegate void UpDownButtonPaintEventHandler(object sender, UpDownButtonPaintEventArgs e);

    public class UpDownButtonPaintEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Tabs drawn in BaseColor with a BorderColor outline (the selected one white). The tab row's
    /// scroll arrows are drawn by the toolkit, so PaintUpDownButton is raised each time the control
    /// paints; ArrowColor is kept for them.
    /// </summary>
    public class tabControl : TabControl
    {
        public Color ArrowColor;
        public Color BaseColor = SystemColors.Control;
        public Color BorderColor = SystemColors.ControlDark;
        public event UpDownButtonPaintEventHandler PaintUpDownButton;

        public tabControl()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            DrawMode = TabDrawMode.OwnerDrawFixed;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            Rectangle r = GetTabRect(e.Index);
            using (Brush back = new SolidBrush(e.Index == SelectedIndex ? Color.White : BaseColor))
                e.Graphics.FillRectangle(back, r);
            using (Pen border = new Pen(BorderColor))
                e.Graphics.DrawRectangle(border, r.X, r.Y, r.Width - 1, r.Height - 1);
            TextRenderer.DrawText(e.Graphics, TabPages[e.Index].Text, Font, r, ForeColor);
            base.OnDrawItem(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (PaintUpDownButton != null)
                PaintUpDownButton(this, new UpDownButtonPaintEventArgs());
        }
    }
}
