using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CC.Config;
using CC.code;
using CC.UI.Misc;

namespace CC.manage.control
{
    /// <summary>
    /// 安全隐私›密码安全. Passwords are kept by the member site (registration and recovery open
    /// it too), so the button opens the member centre signed in, as the main panel's shop button
    /// does.
    /// </summary>
    public class updatePwd : UserControl
    {
        private RoundPanel panel1;
        private Label label1;
        private Label label2;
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
            this.btnUpdate = new CC.UI.Misc.Button.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.panel1.BackColor = Color.White;
            this.panel1.BorderColor = Color.FromArgb(252, 192, 191);
            this.panel1.Controls.Add(this.btnUpdate);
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
            this.btnUpdate.Caption = "修改密码";
            this.btnUpdate.Location = new Point(36, 80);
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
            frmDefault frm = (frmDefault)Control.FromHandle((IntPtr)ClassName.Default) ?? FormAccess.defaultFrom;
            if (frm == null) return;
            try
            {
                CC.Common.Utils.OpenUrl(this.Handle, frm.GetUrl(FormAccess.MemberUrl));
            }
            catch { }
        }
    }
}
