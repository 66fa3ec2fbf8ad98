/*
 * Builds the fixed exit prompt inside the ParentFrom body panel. Both buttons end the dialog only
 * through their DialogResult values, with Enter choosing exit and Esc choosing minimize.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CC.msgbox
{
    /// <summary>
    /// Exit prompt: ShowDialog returns OK for "退出"; "最小化" and close give Cancel, and the caller
    /// then hides the main window in the tray.
    /// </summary>
    public class LoginOut : CC.UI.Forms.ParentFrom
    {
        private Label lblMsg;
        private CC.UI.Misc.Button.Button btnExit;
        private CC.UI.Misc.Button.Button btnMin;

        public LoginOut()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblMsg = new Label();
            this.btnExit = new CC.UI.Misc.Button.Button();
            this.btnMin = new CC.UI.Misc.Button.Button();
            this.plMidMid.SuspendLayout();
            this.SuspendLayout();
            this.plMidMid.Controls.Add(this.btnMin);
            this.plMidMid.Controls.Add(this.btnExit);
            this.plMidMid.Controls.Add(this.lblMsg);
            this.plMidMid.Size = new Size(298, 129);
            this.lblMsg.Location = new Point(15, 15);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new Size(268, 65);
            this.lblMsg.Text = "您确定要退出交易CC吗?\r\n选择“最小化”，程序将隐藏到系统托盘。";
            this.lblMsg.TextAlign = ContentAlignment.MiddleCenter;
            this.btnExit.Caption = "退出";
            this.btnExit.DialogResult = DialogResult.OK;
            this.btnExit.Location = new Point(75, 93);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new Size(64, 22);
            this.btnMin.Caption = "最小化";
            this.btnMin.DialogResult = DialogResult.Cancel;
            this.btnMin.Location = new Point(159, 93);
            this.btnMin.Name = "btnMin";
            this.btnMin.Size = new Size(64, 22);
            this.AcceptButton = this.btnExit;
            this.CancelButton = this.btnMin;
            this.ClientSize = new Size(300, 170);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LoginOut";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "退出";
            this.TitleName = "退出";
            this.plMidMid.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
