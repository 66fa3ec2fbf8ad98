/*
 * Shows caller text centred in the body panel of the shared ParentFrom frame, with Enter bound to
 * the single OK button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CC.msgbox
{
    /// <summary>
    /// One-button alert. Shown modal or modeless; OK closes it either way.
    /// </summary>
    public class MessageBox : CC.UI.Forms.ParentFrom
    {
        private Label lblMsg;
        private CC.UI.Misc.Button.Button btnOk;

        public MessageBox(string text)
        {
            InitializeComponent();
            lblMsg.Text = text;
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
            this.lblMsg.TextAlign = ContentAlignment.MiddleCenter;
            this.btnOk.Caption = "确定";
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(107, 83);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(64, 22);
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.AcceptButton = this.btnOk;
            this.ClientSize = new Size(280, 160);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MessageBox";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "提示";
            this.TitleName = "提示";
            this.plMidMid.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The explicit Close is needed for a modeless Show, where the button's DialogResult alone
        /// does not close the form.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
