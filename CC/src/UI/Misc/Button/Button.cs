using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace CC.UI.Misc.Button
{
    /// <summary>
    /// Image button: draws NormalImage, MouseMoveImage while hovered and MouseDownImage while
    /// pressed (ImageTransparentColor left out), greyed when disabled, with Caption centred on it.
    /// </summary>
    public class Button : System.Windows.Forms.Button
    {
        public Image NormalImage;
        public Image MouseMoveImage;
        public Image MouseDownImage;
        public Color ImageTransparentColor = Color.Magenta;
        public string ToolTip;
        private string caption = "";
        private bool hover, down;

        public string Caption
        {
            get { return caption; }
            set { caption = value; Invalidate(); }
        }

        protected override void OnMouseEnter(EventArgs e) { hover = true; Invalidate(); base.OnMouseEnter(e); }
        protected override void OnMouseLeave(EventArgs e) { hover = false; Invalidate(); base.OnMouseLeave(e); }
        protected override void OnMouseDown(MouseEventArgs e) { down = true; Invalidate(); base.OnMouseDown(e); }
        protected override void OnMouseUp(MouseEventArgs e) { down = false; Invalidate(); base.OnMouseUp(e); }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Image image = down && MouseDownImage != null ? MouseDownImage : hover && MouseMoveImage != null ? MouseMoveImage : NormalImage;
            if (image != null)
            {
                if (!Enabled)
                    using (Image scaled = new Bitmap(image, Size))
                        ControlPaint.DrawImageDisabled(g, scaled, 0, 0, Color.Transparent);
                else
                    using (ImageAttributes attributes = new ImageAttributes())
                    {
                        attributes.SetColorKey(ImageTransparentColor, ImageTransparentColor);
                        g.DrawImage(image, ClientRectangle, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, attributes);
                    }
            }
            TextRenderer.DrawText(g, caption, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }

    public class MButton : Button
    {
    }

    public class MButton1 : Button
    {
    }

    public class LButton : Button
    {
    }
}
