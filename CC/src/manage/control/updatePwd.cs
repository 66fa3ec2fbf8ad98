/*
 * Changes the account password over the XMPP connection from a three-field form. The click handler
 * checks the connection and the two new entries. It then sends a register set IQ with the user
 * name and both passwords passed through Encrypt.DES.Encode, and disables the button.
 * UpdatePwdResult runs when the reply arrives, moves itself to the UI thread, re-enables the
 * button, clears all fields and reports the outcome.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using agsXMPP;
using agsXMPP.protocol.client;
using agsXMPP.protocol.iq.register;
using CC.code;
using CC.UI.Misc;

namespace CC.manage.control
{
    /// <summary>
    /// 安全隐私›密码安全: changes the password on the server, which refuses a wrong old password.
    /// The page saves at once through its own button, so it has no change event.
    /// </summary>
    public class updatePwd : UserControl
    {
        private RoundPanel panel1;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private TextBox tbOldPwd;
        private TextBox tbNewPwd;
        private TextBox tbNewPwd2;
        private CC.UI.Misc.Button.Button btnUpdate;
        private IContainer components = null;

        public updatePwd()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new RoundPanel();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.tbOldPwd = new TextBox();
            this.tbNewPwd = new TextBox();
            this.tbNewPwd2 = new TextBox();
            this.btnUpdate = new CC.UI.Misc.Button.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.panel1.BackColor = Color.White;
            this.panel1.BorderColor = Color.FromArgb(252, 192, 191);
            this.panel1.Controls.Add(this.btnUpdate);
            this.panel1.Controls.Add(this.tbNewPwd2);
            this.panel1.Controls.Add(this.tbNewPwd);
            this.panel1.Controls.Add(this.tbOldPwd);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.IsNeedBorder = true;
            this.panel1.IsNeedSmooth = false;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(420, 366);
            this.panel1.SmoothRadius = 8;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(18, 21);
            this.label1.Name = "label1";
            this.label1.Text = "密码安全";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(36, 50);
            this.label2.Name = "label2";
            this.label2.Text = "为了您的帐号安全，建议您定期修改密码。";
            this.label3.AutoSize = true;
            this.label3.Location = new Point(36, 83);
            this.label3.Name = "label3";
            this.label3.Text = "原密码：";
            this.label4.AutoSize = true;
            this.label4.Location = new Point(36, 113);
            this.label4.Name = "label4";
            this.label4.Text = "新密码：";
            this.label5.AutoSize = true;
            this.label5.Location = new Point(36, 143);
            this.label5.Name = "label5";
            this.label5.Text = "确认新密码：";
            this.tbOldPwd.Location = new Point(120, 80);
            this.tbOldPwd.Name = "tbOldPwd";
            this.tbOldPwd.PasswordChar = '*';
            this.tbOldPwd.Size = new Size(160, 21);
            this.tbNewPwd.Location = new Point(120, 110);
            this.tbNewPwd.Name = "tbNewPwd";
            this.tbNewPwd.PasswordChar = '*';
            this.tbNewPwd.Size = new Size(160, 21);
            this.tbNewPwd2.Location = new Point(120, 140);
            this.tbNewPwd2.Name = "tbNewPwd2";
            this.tbNewPwd2.PasswordChar = '*';
            this.tbNewPwd2.Size = new Size(160, 21);
            this.btnUpdate.Caption = "修改密码";
            this.btnUpdate.Location = new Point(120, 175);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new Size(80, 22);
            this.btnUpdate.Click += new EventHandler(this.btnUpdate_Click);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(253, 243, 242);
            this.Controls.Add(this.panel1);
            this.Name = "updatePwd";
            this.Size = new Size(420, 366);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private void btnUpdate_Click(object sender, EventArgs e)
        {
            if (FormAccess.xmlConn.XmppConnectionState != XmppConnectionState.Connected)
            {
                new CC.msgbox.MessageBox("请您先登录服务器!").ShowDialog();
                return;
            }
            // An empty new password is turned away with the same message as two entries that
            // differ.
            if (tbNewPwd.Text == "" || tbNewPwd.Text != tbNewPwd2.Text)
            {
                new CC.msgbox.MessageBox("两次输入的新密码不一致!").ShowDialog();
                return;
            }
            IQ iq = new IQ(IqType.set);
            iq.Query = new Register
            {
                Username = FormAccess.xmlConn.Username,
                OldPassword = Web.Common.Encrypt.DES.Encode(tbOldPwd.Text),
                Password = Web.Common.Encrypt.DES.Encode(tbNewPwd.Text)
            };
            // The button stays disabled until UpdatePwdResult runs, so a second click cannot send
            // another request in the meantime.
            btnUpdate.Enabled = false;
            // The encoded new password is passed as the callback data, so the result handler
            // stores the same value that was sent to the server.
            FormAccess.xmlConn.IqGrabber.SendIq(iq, new IqCB(UpdatePwdResult), ((Register)iq.Query).Password);
        }

        private void UpdatePwdResult(object sender, IQ iq, object data)
        {
            // The IQ callback can arrive off the UI thread; BeginInvoke reruns this method on the
            // UI thread before any control is touched.
            if (InvokeRequired)
            {
                BeginInvoke(new IqCB(UpdatePwdResult), new object[] { sender, iq, data });
                return;
            }
            btnUpdate.Enabled = true;
            tbOldPwd.Text = tbNewPwd.Text = tbNewPwd2.Text = "";
            if (iq.Type == IqType.result)
            {
                // A reconnection and the picture socket log in with the new password.
                FormAccess.xmlConn.Password = (string)data;
                new CC.msgbox.MessageBox("密码修改成功!").ShowDialog();
            }
            else
            {
                new CC.msgbox.MessageBox("原密码错误,密码未修改!").ShowDialog();
            }
        }
    }
}
