/*
 * Builds a single browser child in the constructor and docks it to fill, so it resizes with the
 * control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CC.Personal.control
{
    /// <summary>
    /// Friend profile tab that shows one of the site's profile pages; the host sets
    /// webBrowser1.Url.
    /// </summary>
    public class WebInfo : UserControl
    {
        /// <summary>
        /// Public so the host can set its page.
        /// </summary>
        public WebBrowser webBrowser1;

        public WebInfo()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.webBrowser1 = new CC.control.SafeWebBrowser();
            this.SuspendLayout();
            this.webBrowser1.Dock = DockStyle.Fill;
            this.webBrowser1.Name = "webBrowser1";
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.webBrowser1);
            this.Name = "WebInfo";
            this.Size = new Size(432, 211);
            this.ResumeLayout(false);
        }
    }
}
