/*
 * Maps the join rule and the message shield between a group model and two sets of radio buttons.
 * Set checks the buttons and Get turns the checks back into codes. Each newly checked button
 * raises IsUpdate.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CC.Common.Model;

namespace CC.Groups.Ctrl
{
    /// <summary>
    /// 商圈设置 page of ViewGroupInfo: who may join (Authentication "0" anyone, "1" after
    /// verification, "2" nobody; managers only) and whether this user blocks the group's
    /// messages (IsShield "1"). Every change raises IsUpdate.
    /// </summary>
    public class GroupSet : UserControl
    {
        public new delegate void Update();
        public event Update IsUpdate;

        private GroupBox gbAuth;
        private RadioButton rbAuth0;
        private RadioButton rbAuth1;
        private RadioButton rbAuth2;
        private GroupBox gbShield;
        private RadioButton rbShield0;
        private RadioButton rbShield1;

        public GroupSet()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Until Set runs, anyone may join and messages are received. Buttons inside one GroupBox
        /// uncheck each other.
        /// </summary>
        private void InitializeComponent()
        {
            this.gbAuth = new GroupBox();
            this.rbAuth0 = new RadioButton();
            this.rbAuth1 = new RadioButton();
            this.rbAuth2 = new RadioButton();
            this.gbShield = new GroupBox();
            this.rbShield0 = new RadioButton();
            this.rbShield1 = new RadioButton();
            this.gbAuth.SuspendLayout();
            this.gbShield.SuspendLayout();
            this.SuspendLayout();
            this.gbAuth.Controls.Add(this.rbAuth2);
            this.gbAuth.Controls.Add(this.rbAuth1);
            this.gbAuth.Controls.Add(this.rbAuth0);
            this.gbAuth.Location = new Point(20, 15);
            this.gbAuth.Name = "gbAuth";
            this.gbAuth.Size = new Size(360, 110);
            this.gbAuth.Text = "身份验证";
            this.rbAuth0.AutoSize = true;
            this.rbAuth0.Checked = true;
            this.rbAuth0.Location = new Point(20, 22);
            this.rbAuth0.Name = "rbAuth0";
            this.rbAuth0.Text = "允许任何人加入该商圈";
            this.rbAuth0.CheckedChanged += new EventHandler(this.Changed);
            this.rbAuth1.AutoSize = true;
            this.rbAuth1.Location = new Point(20, 48);
            this.rbAuth1.Name = "rbAuth1";
            this.rbAuth1.Text = "需要身份验证才能加入该商圈";
            this.rbAuth1.CheckedChanged += new EventHandler(this.Changed);
            this.rbAuth2.AutoSize = true;
            this.rbAuth2.Location = new Point(20, 74);
            this.rbAuth2.Name = "rbAuth2";
            this.rbAuth2.Text = "不允许任何人加入该商圈";
            this.rbAuth2.CheckedChanged += new EventHandler(this.Changed);
            this.gbShield.Controls.Add(this.rbShield1);
            this.gbShield.Controls.Add(this.rbShield0);
            this.gbShield.Location = new Point(20, 140);
            this.gbShield.Name = "gbShield";
            this.gbShield.Size = new Size(360, 84);
            this.gbShield.Text = "消息设置";
            this.rbShield0.AutoSize = true;
            this.rbShield0.Checked = true;
            this.rbShield0.Location = new Point(20, 22);
            this.rbShield0.Name = "rbShield0";
            this.rbShield0.Text = "接收并提示商圈消息";
            this.rbShield0.CheckedChanged += new EventHandler(this.Changed);
            this.rbShield1.AutoSize = true;
            this.rbShield1.Location = new Point(20, 48);
            this.rbShield1.Name = "rbShield1";
            this.rbShield1.Text = "屏蔽商圈消息";
            this.rbShield1.CheckedChanged += new EventHandler(this.Changed);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.gbShield);
            this.Controls.Add(this.gbAuth);
            this.Name = "GroupSet";
            this.Size = new Size(403, 320);
            this.gbAuth.ResumeLayout(false);
            this.gbAuth.PerformLayout();
            this.gbShield.ResumeLayout(false);
            this.gbShield.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Checking a button raises Changed, so loading values that differ from those shown fires
        /// IsUpdate.
        /// </summary>
        public void Set(BusinessDistrict model)
        {
            // Any code other than "1" or "2", including null, selects the anyone-may-join button.
            if (model.Authentication == "2")
                rbAuth2.Checked = true;
            else if (model.Authentication == "1")
                rbAuth1.Checked = true;
            else
                rbAuth0.Checked = true;
            if (model.IsShield == "1")
                rbShield1.Checked = true;
            else
                rbShield0.Checked = true;
            // A null IsManage gives 0 and disables the join choices; a non-numeric value makes
            // Convert.ToInt32 throw.
            gbAuth.Enabled = Convert.ToInt32(model.IsManage) > 0;
        }

        public BusinessDistrict Get()
        {
            BusinessDistrict model = new BusinessDistrict();
            model.Authentication = rbAuth2.Checked ? "2" : (rbAuth1.Checked ? "1" : "0");
            model.IsShield = rbShield1.Checked ? "1" : "0";
            return model;
        }

        /// <summary>
        /// Each switch fires twice (one button off, one on); only the one turned on reports.
        /// </summary>
        private void Changed(object sender, EventArgs e)
        {
            if (((RadioButton)sender).Checked && IsUpdate != null) IsUpdate();
        }
    }
}
