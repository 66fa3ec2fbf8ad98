/*
 * Shows a borderless, topmost 200 by 100 popup naming one user in the bottom-right corner of the
 * primary screen's working area, so it sits just above the taskbar. A five-second timer and clicks
 * on either label all run one handler, and that handler closes the popup.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CC.msgbox
{
    /// <summary>
    /// "Friend came online" toast at the bottom right of the screen. It takes no focus and
    /// closes itself after five seconds or on a click.
    /// </summary>
    public class OnLineMsg : Form
    {
        private Label lblTitle;
        private Label lblMsg;
        private Timer timeClose;
        private IContainer components = null;

        public OnLineMsg(string userName)
        {
            InitializeComponent();
            lblMsg.Text = userName + " 上线了";
            Rectangle area = Screen.PrimaryScreen.WorkingArea;
            // Uses the size that InitializeComponent set, and StartPosition Manual keeps this
            // location when the form is shown.
            this.Location = new Point(area.Right - this.Width, area.Bottom - this.Height);
            timeClose.Start();
        }

        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.lblTitle = new Label();
            this.lblMsg = new Label();
            this.timeClose = new Timer(this.components);
            this.SuspendLayout();
            this.lblTitle.BackColor = Color.FromArgb(252, 192, 191);
            this.lblTitle.Dock = DockStyle.Top;
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(200, 22);
            this.lblTitle.Text = " 好友上线提示";
            this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            this.lblTitle.Click += new EventHandler(this.Close_Click);
            this.lblMsg.Dock = DockStyle.Fill;
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.TextAlign = ContentAlignment.MiddleCenter;
            this.lblMsg.Click += new EventHandler(this.Close_Click);
            this.timeClose.Interval = 5000;
            this.timeClose.Tick += new EventHandler(this.Close_Click);
            this.BackColor = Color.FromArgb(253, 243, 242);
            this.ClientSize = new Size(200, 100);
            this.Controls.Add(this.lblMsg);
            this.Controls.Add(this.lblTitle);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "OnLineMsg";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.TopMost = true;
            this.ResumeLayout(false);
        }

        private void Close_Click(object sender, EventArgs e)
        {
            // Stopping the timer first keeps it from running the handler again while the form
            // closes.
            timeClose.Stop();
            this.Close();
        }
    }
}
