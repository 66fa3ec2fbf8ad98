namespace CC.Personal.control
{
    partial class Contact
    {
        private System.ComponentModel.IContainer components = null;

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
            this.roundPanel1 = new CC.UI.Misc.RoundPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.tbPMobile = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tbPTel = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbPEmail = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.tbFimalyCode = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.tbHomeAddress = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.tbPersonalHomePage = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tbCollegeGraduate = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.rbFulldisclosure = new System.Windows.Forms.RadioButton();
            this.rbOpenonlytoFriends = new System.Windows.Forms.RadioButton();
            this.rbSecrecy = new System.Windows.Forms.RadioButton();
            this.roundPanel1.SuspendLayout();
            this.SuspendLayout();
            this.roundPanel1.BackColor = System.Drawing.Color.FromArgb(253, 243, 243);
            this.roundPanel1.BorderColor = System.Drawing.Color.FromArgb(225, 152, 151);
            this.roundPanel1.Controls.Add(this.rbSecrecy);
            this.roundPanel1.Controls.Add(this.rbOpenonlytoFriends);
            this.roundPanel1.Controls.Add(this.rbFulldisclosure);
            this.roundPanel1.Controls.Add(this.label8);
            this.roundPanel1.Controls.Add(this.tbCollegeGraduate);
            this.roundPanel1.Controls.Add(this.label7);
            this.roundPanel1.Controls.Add(this.tbPersonalHomePage);
            this.roundPanel1.Controls.Add(this.label6);
            this.roundPanel1.Controls.Add(this.tbHomeAddress);
            this.roundPanel1.Controls.Add(this.label5);
            this.roundPanel1.Controls.Add(this.tbFimalyCode);
            this.roundPanel1.Controls.Add(this.label4);
            this.roundPanel1.Controls.Add(this.tbPEmail);
            this.roundPanel1.Controls.Add(this.label3);
            this.roundPanel1.Controls.Add(this.tbPTel);
            this.roundPanel1.Controls.Add(this.label2);
            this.roundPanel1.Controls.Add(this.tbPMobile);
            this.roundPanel1.Controls.Add(this.label1);
            this.roundPanel1.IsNeedBorder = true;
            this.roundPanel1.IsNeedSmooth = false;
            this.roundPanel1.Location = new System.Drawing.Point(0, 0);
            this.roundPanel1.Name = "roundPanel1";
            this.roundPanel1.Size = new System.Drawing.Size(432, 210);
            this.roundPanel1.SmoothRadius = 8;
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 16);
            this.label1.Name = "label1";
            this.label1.Text = "手机:";
            this.tbPMobile.Location = new System.Drawing.Point(75, 12);
            this.tbPMobile.Name = "tbPMobile";
            this.tbPMobile.Size = new System.Drawing.Size(125, 21);
            this.tbPMobile.TabIndex = 0;
            this.tbPMobile.TextChanged += new System.EventHandler(this.Changed);
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(222, 16);
            this.label2.Name = "label2";
            this.label2.Text = "电话:";
            this.tbPTel.Location = new System.Drawing.Point(285, 12);
            this.tbPTel.Name = "tbPTel";
            this.tbPTel.Size = new System.Drawing.Size(125, 21);
            this.tbPTel.TabIndex = 1;
            this.tbPTel.TextChanged += new System.EventHandler(this.Changed);
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 42);
            this.label3.Name = "label3";
            this.label3.Text = "电子邮件:";
            this.tbPEmail.Location = new System.Drawing.Point(75, 38);
            this.tbPEmail.Name = "tbPEmail";
            this.tbPEmail.Size = new System.Drawing.Size(125, 21);
            this.tbPEmail.TabIndex = 2;
            this.tbPEmail.TextChanged += new System.EventHandler(this.Changed);
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(222, 42);
            this.label4.Name = "label4";
            this.label4.Text = "邮编:";
            this.tbFimalyCode.Location = new System.Drawing.Point(285, 38);
            this.tbFimalyCode.Name = "tbFimalyCode";
            this.tbFimalyCode.Size = new System.Drawing.Size(125, 21);
            this.tbFimalyCode.TabIndex = 3;
            this.tbFimalyCode.TextChanged += new System.EventHandler(this.Changed);
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(12, 68);
            this.label5.Name = "label5";
            this.label5.Text = "家庭住址:";
            this.tbHomeAddress.Location = new System.Drawing.Point(75, 64);
            this.tbHomeAddress.Name = "tbHomeAddress";
            this.tbHomeAddress.Size = new System.Drawing.Size(335, 21);
            this.tbHomeAddress.TabIndex = 4;
            this.tbHomeAddress.TextChanged += new System.EventHandler(this.Changed);
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(12, 94);
            this.label6.Name = "label6";
            this.label6.Text = "个人主页:";
            this.tbPersonalHomePage.Location = new System.Drawing.Point(75, 90);
            this.tbPersonalHomePage.Name = "tbPersonalHomePage";
            this.tbPersonalHomePage.Size = new System.Drawing.Size(335, 21);
            this.tbPersonalHomePage.TabIndex = 5;
            this.tbPersonalHomePage.TextChanged += new System.EventHandler(this.Changed);
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 120);
            this.label7.Name = "label7";
            this.label7.Text = "毕业院校:";
            this.tbCollegeGraduate.Location = new System.Drawing.Point(75, 116);
            this.tbCollegeGraduate.Name = "tbCollegeGraduate";
            this.tbCollegeGraduate.Size = new System.Drawing.Size(335, 21);
            this.tbCollegeGraduate.TabIndex = 6;
            this.tbCollegeGraduate.TextChanged += new System.EventHandler(this.Changed);
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(12, 162);
            this.label8.Name = "label8";
            this.label8.Text = "隐私设置:";
            this.rbFulldisclosure.AutoSize = true;
            this.rbFulldisclosure.Checked = true;
            this.rbFulldisclosure.Location = new System.Drawing.Point(72, 160);
            this.rbFulldisclosure.Name = "rbFulldisclosure";
            this.rbFulldisclosure.TabIndex = 7;
            this.rbFulldisclosure.Text = "完全公开";
            this.rbFulldisclosure.Click += new System.EventHandler(this.Changed);
            this.rbOpenonlytoFriends.AutoSize = true;
            this.rbOpenonlytoFriends.Location = new System.Drawing.Point(149, 160);
            this.rbOpenonlytoFriends.Name = "rbOpenonlytoFriends";
            this.rbOpenonlytoFriends.TabIndex = 8;
            this.rbOpenonlytoFriends.Text = "只对好友公开";
            this.rbOpenonlytoFriends.Click += new System.EventHandler(this.Changed);
            this.rbSecrecy.AutoSize = true;
            this.rbSecrecy.Location = new System.Drawing.Point(247, 160);
            this.rbSecrecy.Name = "rbSecrecy";
            this.rbSecrecy.TabIndex = 9;
            this.rbSecrecy.Text = "全部保密";
            this.rbSecrecy.Click += new System.EventHandler(this.Changed);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.roundPanel1);
            this.Name = "Contact";
            this.Size = new System.Drawing.Size(432, 210);
            this.roundPanel1.ResumeLayout(false);
            this.roundPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        private CC.UI.Misc.RoundPanel roundPanel1;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.TextBox tbPMobile;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.TextBox tbPTel;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.TextBox tbPEmail;
        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.TextBox tbFimalyCode;
        private System.Windows.Forms.Label label5;
        public System.Windows.Forms.TextBox tbHomeAddress;
        private System.Windows.Forms.Label label6;
        public System.Windows.Forms.TextBox tbPersonalHomePage;
        private System.Windows.Forms.Label label7;
        public System.Windows.Forms.TextBox tbCollegeGraduate;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.RadioButton rbFulldisclosure;
        private System.Windows.Forms.RadioButton rbOpenonlytoFriends;
        private System.Windows.Forms.RadioButton rbSecrecy;
    }
}
