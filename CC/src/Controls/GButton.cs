/*
 * A custom-drawn button whose picture follows the mouse. Entering, leaving, pressing and releasing
 * each set the state and repaint. OnPaint then picks the picture for that state and draws the
 * centred text and the border on top of it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CC.Controls
{
    /// <summary>
    /// A button showing its GImage for the current State over its BackgroundImage, with its Text
    /// centred and its border by GBorderStyle.
    /// </summary>
    public class GButton : Control
    {
        public GBorderStyle GBorderStyle = GBorderStyle.None;
        public bool IsRound;
        public GImage GImage = new GImage();
        private State state = State.Normal;

        public GButton()
        {
            // Double buffering stops flicker, and ResizeRedraw repaints the stretched picture on
            // every resize.
            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        private void SetState(State value)
        {
            state = value;
            Invalidate();
        }

        protected override void OnMouseEnter(EventArgs e) { SetState(State.Actived); base.OnMouseEnter(e); }
        protected override void OnMouseLeave(EventArgs e) { SetState(State.Normal); base.OnMouseLeave(e); }
        protected override void OnMouseDown(MouseEventArgs e) { SetState(State.Pressed); base.OnMouseDown(e); }
        /// <summary>
        /// Releasing inside the button returns it to Actived; releasing after dragging out returns
        /// it to Normal.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e) { SetState(ClientRectangle.Contains(e.Location) ? State.Actived : State.Normal); base.OnMouseUp(e); }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // A set GImage.Image wins in every state. Otherwise the pressed or Actived picture for
            // the current state is used, falling back to NormalImage when that picture is null.
            Image image = GImage.Image ?? (state == State.Pressed ? GImage.PressedImage : state == State.Actived ? GImage.ActiveImage : null) ?? GImage.NormalImage;
            if (image != null)
                e.Graphics.DrawImage(image, ClientRectangle);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            GPanel.DrawBorder(e.Graphics, ClientRectangle, GBorderStyle, IsRound);
        }
    }
}
