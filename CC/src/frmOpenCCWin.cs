/*
 * Shows a server web page in an embedded browser when a system notice arrives. The constructor
 * lays out the form and publishes the window handle in CC.Config.ClassName.CCOpenWin. It then
 * loads OpenWinCC.aspx with the connection's user name and password as query parameters. The
 * Closing handler resets the handle to -1, so other code can tell that no such window is open.
 * When the page asks for a new browser window, the request is cancelled and the link is handed to
 * CC.Common.Utils.OpenUrl instead.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CC.code;
using CC.Common.Model;

namespace CC
{
    /// <summary>
    /// 收到系统通知时打开以下窗口
    /// </summary>
    public class frmOpenCCWin : CC.UI.Forms.ParentFrom
    {
        /// <summary>
        /// 必须的设计器变量
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// 面板
        /// </summary>
        private System.Windows.Forms.Panel panel4;
        /// <summary>
        /// 网页
        /// </summary>
        private CC.control.SafeWebBrowser webBrowser1;

        /// <summary>
        /// 构造函数
        /// </summary>
        public frmOpenCCWin()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
            this.MaximizeBox = false;
            this.TitleName = "今日要闻";
            // Other code can find this window through the stored handle; -1 marks that none is
            // open.
            CC.Config.ClassName.CCOpenWin = (long)(this.Handle);
            // Script errors raised by the page are not shown to the user.
            webBrowser1.ScriptErrorsSuppressed = true;
            // Password must be non-null here, since Replace is called on it before the value is
            // URL-encoded.
            webBrowser1.Url = new Uri(FormAccess.WebUrl + "/chatweb/OpenWinCC.aspx?UName=" + System.Web.HttpUtility.UrlEncode(FormAccess.xmlConn.Username) + "&Pwd=" + System.Web.HttpUtility.UrlEncode(FormAccess.xmlConn.Password.Replace("+", "%2B")));
            this.Closing += new System.ComponentModel.CancelEventHandler(frmOpenCCWin_Closing);
        }

        private void frmOpenCCWin_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            CC.Config.ClassName.CCOpenWin = -1;
        }

        private void plMidMid_Paint(object sender, PaintEventArgs e)
        {

        }

        private void webBrowser1_NewWindow(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The browser never opens a window of its own; the link goes to OpenUrl with this
            // form's handle.
            e.Cancel = true;
            try
            {
                // The focused element's href is taken as the link target; if there is no document
                // or focused element, the exception is swallowed and the click is dropped.
                string target = webBrowser1.Document.ActiveElement.GetAttribute("href");
                CC.Common.Utils.OpenUrl(this.Handle, target);
            }
            catch
            { }

        }

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// 初始化界面
        /// </summary>
        private void InitializeComponent()
        {
            this.panel4 = new System.Windows.Forms.Panel();
            this.webBrowser1 = new CC.control.SafeWebBrowser();
            this.plMidMid.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // plMidMid
            // 
            this.plMidMid.Controls.Add(this.panel4);
            this.plMidMid.Size = new System.Drawing.Size(598, 409);
            this.plMidMid.Paint += new System.Windows.Forms.PaintEventHandler(this.plMidMid_Paint);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.webBrowser1);
            this.panel4.Location = new System.Drawing.Point(8, 7);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(580, 399);
            this.panel4.TabIndex = 0;
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(0, 0);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScrollBarsEnabled = false;
            this.webBrowser1.Size = new System.Drawing.Size(580, 399);
            this.webBrowser1.TabIndex = 0;
            this.webBrowser1.NewWindow += new System.ComponentModel.CancelEventHandler(this.webBrowser1_NewWindow);
            // 
            // frmOpenCCWin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.ClientSize = new System.Drawing.Size(600, 450);
            this.Name = "frmOpenCCWin";
            this.Text = "今日要闻";
            this.plMidMid.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
