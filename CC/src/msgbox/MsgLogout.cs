/*
 * Shows a fixed forced-offline notice. StartPosition is Manual so the Location set by the caller
 * is kept, and OK ends the dialog through its DialogResult alone.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CC.msgbox
{
    /// <summary>
    /// Told after the server ended the session (the account signed in elsewhere). The caller has
    /// already logged out and places the box over the main window.
    /// </summary>
    public class MsgLogout : CC.UI.Forms.ParentFrom
    {
        private Label lblMsg;
        private CC.UI.Misc.Button.Button btnOk;

        public MsgLogout()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblMsg = new Label();
            this.btnOk = new CC.UI.Misc.Button.Button();
            this.plMidMid.SuspendLayout();
            this.SuspendLayout();
            this.plMidMid.Controls.Add(this.btnOk);
            this.plMidMid.Controls.Add(this.lblMsg);
            this.plMidMid.Size = new Size(278, 119);
            this.lblMsg.Location = new Point(15, 15);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new Size(248, 55);
            this.lblMsg.Text = "您的帐号已在其他地方登录，您已被迫下线。\r\n如需继续使用，请重新登录。";
            this.lblMsg.TextAlign = ContentAlignment.MiddleCenter;
            this.btnOk.Caption = "确定";
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(107, 83);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(64, 22);
            this.AcceptButton = this.btnOk;
            this.ClientSize = new Size(280, 160);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MsgLogout";
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "下线通知";
            this.TitleName = "下线通知";
            this.plMidMid.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
