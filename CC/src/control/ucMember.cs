using System.Windows.Forms;

namespace CC.control
{
    /// <summary>
    /// Titled web page shown in the main panel in place of the friend list (member centre, news,
    /// activities, logistics, jobs). The main form sets the title and the address.
    /// </summary>
    public class ucMember : UserControl
    {
        public ucMember()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.webBrowser1 = new SafeWebBrowser();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.BackColor = System.Drawing.Color.FromArgb(252, 221, 222);
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(218, 22);
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScriptErrorsSuppressed = true;
            // 
            // ucMember
            // 
            this.Controls.Add(this.webBrowser1);
            this.Controls.Add(this.lblTitle);
            this.Name = "ucMember";
            this.Size = new System.Drawing.Size(218, 412);
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.Label lblTitle;
        public SafeWebBrowser webBrowser1;
    }

    /// <summary>
    /// Mono refreshes every control of a form whose Enabled changes, as the main form's does
    /// while a modal dialog is open, and its WebBrowser throws from Refresh when no web engine is
    /// installed; that would end the program at the first dialog.
    /// </summary>
    public class SafeWebBrowser : System.Windows.Forms.WebBrowser
    {
        private System.Uri url;

        /// <summary>
        /// Mono's browser without an engine forgets the address; this one reads back the last one
        /// set, as a browser showing it would.
        /// </summary>
        public new System.Uri Url
        {
            get { return url; }
            set
            {
                url = value;
                base.Url = value;
            }
        }

        public override void Refresh()
        {
            try
            {
                base.Refresh();
            }
            catch (System.NullReferenceException)
            {
            }
        }
    }
}
