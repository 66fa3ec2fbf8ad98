/*
 * Asks an OK/Cancel question with caller text. Neither button has a click handler, so the dialog
 * ends only through each button's DialogResult, with Enter mapped to OK and Esc to Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CC.msgbox
{
    /// <summary>
    /// OK/Cancel question. ShowDialog returns OK only for the OK button; Cancel and the title
    /// strip's close give Cancel.
    /// </summary>
    public class MsgConfimBox : CC.UI.Forms.ParentFrom
    {
        private Label lblMsg;
        private CC.UI.Misc.Button.Button btnOk;
        private CC.UI.Misc.Button.Button btnCancel;

        public MsgConfimBox(string text)
        {
            InitializeComponent();
            lblMsg.Text = text;
        }

        private void InitializeComponent()
        {
            this.lblMsg = new Label();
            this.btnOk = new CC.UI.Misc.Button.Button();
            this.btnCancel = new CC.UI.Misc.Button.Button();
            this.plMidMid.SuspendLayout();
            this.SuspendLayout();
            this.plMidMid.Controls.Add(this.btnCancel);
            this.plMidMid.Controls.Add(this.btnOk);
            this.plMidMid.Controls.Add(this.lblMsg);
            this.plMidMid.Size = new Size(298, 129);
            this.lblMsg.Location = new Point(15, 15);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new Size(268, 65);
            this.lblMsg.TextAlign = ContentAlignment.MiddleCenter;
            this.btnOk.Caption = "确定";
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(75, 93);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(64, 22);
            this.btnCancel.Caption = "取消";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(159, 93);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(64, 22);
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(300, 170);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MsgConfimBox";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "提示";
            this.TitleName = "提示";
            this.plMidMid.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
