using System;
using System.Drawing;
using System.Windows.Forms;
using CC.UI.Misc;

namespace CC.UI.Forms
{
    /// <summary>
    /// Borderless dialog frame: a 40-pixel title strip showing TitleName, dragged to move the
    /// window, with minimise, maximise (shown per MinimizeBox/MaximizeBox) and close buttons;
    /// the content panel plMidMid fills the rest one pixel in from the edges, so a subclass sets
    /// ClientSize = plMidMid.Size + (2, 41).
    /// </summary>
    public class ParentFrom : UFrom
    {
        protected panel plMidMid;
        internal Panel plTitle;
        internal Label btnMin, btnMax, btnClose;
        private string titleName;
        private Point grip;

        public ParentFrom()
        {
            plMidMid = new panel();
            plMidMid.Dock = DockStyle.Fill;
            plTitle = new Panel();
            plTitle.Dock = DockStyle.Top;
            plTitle.Height = 40;
            plTitle.BackColor = Color.FromArgb(252, 156, 157);
            plTitle.ForeColor = Color.White;
            plTitle.Paint += new PaintEventHandler(plTitle_Paint);
            plTitle.MouseDown += new MouseEventHandler(plTitle_MouseDown);
            plTitle.MouseMove += new MouseEventHandler(plTitle_MouseMove);
            btnClose = TitleButton("×");
            btnMax = TitleButton("□");
            btnMin = TitleButton("_");
            Padding = new Padding(1, 0, 1, 1);
            SetStyle(ControlStyles.ResizeRedraw, true);
            Controls.Add(plMidMid);
            Controls.Add(plTitle);
        }

        private Label TitleButton(string text)
        {
            Label button = new Label();
            button.Text = text;
            button.Size = new Size(24, 20);
            button.TextAlign = ContentAlignment.MiddleCenter;
            button.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            button.Click += new EventHandler(TitleButton_Click);
            plTitle.Controls.Add(button);
            return button;
        }

        /// <summary>
        /// The caption on the title strip; the form's Text until set.
        /// </summary>
        public string TitleName
        {
            get { return titleName ?? Text; }
            set { titleName = value; plTitle.Invalidate(); }
        }

        protected virtual void OnMinimizeButton()
        {
            WindowState = FormWindowState.Minimized;
        }

        protected virtual void OnCloseButton()
        {
            Close();
        }

        private void TitleButton_Click(object sender, EventArgs e)
        {
            if (sender == btnClose)
                OnCloseButton();
            else if (sender == btnMin)
                OnMinimizeButton();
            else
                WindowState = WindowState == FormWindowState.Maximized ? FormWindowState.Normal : FormWindowState.Maximized;
        }

        /// <summary>
        /// Once the form is scaled to its font: close at the right end of the strip, then maximise
        /// and minimise where the form has them.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            btnMin.Visible = MinimizeBox;
            btnMax.Visible = MaximizeBox;
            int x = plTitle.Width;
            foreach (Label button in new Label[] { btnClose, btnMax, btnMin })
                if (button != btnMax || MaximizeBox)
                {
                    x -= button.Width + 2;
                    button.Location = new Point(x, 2);
                }
        }

        private void plTitle_Paint(object sender, PaintEventArgs e)
        {
            using (Brush brush = new SolidBrush(plTitle.ForeColor))
                e.Graphics.DrawString(TitleName, Font, brush, 8, (plTitle.Height - Font.Height) / 2);
        }

        private void plTitle_MouseDown(object sender, MouseEventArgs e)
        {
            grip = e.Location;
        }

        private void plTitle_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && WindowState == FormWindowState.Normal)
                Location = new Point(Left + e.X - grip.X, Top + e.Y - grip.Y);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, plTitle.BackColor, ButtonBorderStyle.Solid);
        }
    }
}
