/*
 * Edits the message settings (no-images flag, stranger limit, recent-contact limit and send key)
 * held in config, and tells the host through IsUpdateGeneral whenever the user changes one. Bind
 * copies config into the controls; Save copies them back and calls config.SaveGeneral. When a
 * limit changes, Save also queries the local friend store with the new limit. It then pushes
 * stranger RosterItems into the FormAccess lists and the roster, or rebuilds the recent-contacts
 * tree. The main form is located through the ClassName.Default handle, with FormAccess.defaultFrom
 * as the fallback.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CC.UI;
using CC.Config;
using CC.code;
using CC.Common;
using CC.UI.odbc;
using agsXMPP.protocol.iq.roster;
using agsXMPP;


namespace CC.manage.control
{
    /// <summary>
    /// Settings panel for images, stranger and recent-contact limits and the send key. Each edit
    /// raises IsUpdateGeneral; Save writes the values back.
    /// </summary>
    public class General : UserControl
    {
        /// <summary>
        /// Rounded white container that parents every other control; the outer control only holds
        /// this panel.
        /// </summary>
        private CC.UI.Misc.RoundPanel panel1;
        private Label label1;
        private CheckBox checkBox1;
        private NumericUpDown numericUpDown2;
        private Label label5;
        private NumericUpDown numericUpDown1;
        private Label label4;
        private Label label3;
        private RadioButton radioButton2;
        private RadioButton radioButton1;
        private Label label6;
        /// <summary>
        /// Both picture boxes are 1 pixel high with a stretched background image, so they draw as
        /// horizontal rule lines under the section titles.
        /// </summary>
        private PictureBox pictureBox2;
        private PictureBox pictureBox1;

        private IContainer components = null;
        private bool isAdd = false;

        public General()
        {
            // Creates the controls and wires their handlers; call Bind afterwards to show the
            // stored values.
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(General));
            this.panel1 = new CC.UI.Misc.RoundPanel();
            this.pictureBox2 = new PictureBox();
            this.pictureBox1 = new PictureBox();
            this.radioButton2 = new RadioButton();
            this.radioButton1 = new RadioButton();
            this.label6 = new Label();
            this.numericUpDown2 = new NumericUpDown();
            this.label5 = new Label();
            this.numericUpDown1 = new NumericUpDown();
            this.label4 = new Label();
            this.label3 = new Label();
            this.checkBox1 = new CheckBox();
            this.label1 = new Label();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((ISupportInitialize)(this.numericUpDown2)).BeginInit();
            ((ISupportInitialize)(this.numericUpDown1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = Color.White;
            this.panel1.BorderColor = Color.FromArgb(252, 192, 191);
            this.panel1.Controls.Add(this.pictureBox2);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.radioButton2);
            this.panel1.Controls.Add(this.radioButton1);
            this.panel1.Controls.Add(this.label6);
            this.panel1.Controls.Add(this.numericUpDown2);
            this.panel1.Controls.Add(this.label5);
            this.panel1.Controls.Add(this.numericUpDown1);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.checkBox1);
            this.panel1.Controls.Add(this.label1);
            this.panel1.IsNeedBorder = true;
            this.panel1.IsNeedSmooth = false;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(420, 366);
            this.panel1.SmoothRadius = 8;
            this.panel1.TabIndex = 0;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackgroundImage = ((Image)(resources.GetObject("pictureBox2.BackgroundImage")));
            this.pictureBox2.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBox2.Location = new Point(139, 132);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(277, 1);
            this.pictureBox2.TabIndex = 14;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = ((Image)(resources.GetObject("pictureBox1.BackgroundImage")));
            this.pictureBox1.BackgroundImageLayout = ImageLayout.Stretch;
            this.pictureBox1.Location = new Point(76, 26);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(340, 1);
            this.pictureBox1.TabIndex = 13;
            this.pictureBox1.TabStop = false;
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new Point(199, 151);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new Size(125, 16);
            this.radioButton2.TabIndex = 12;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "按Enter键发送消息";
            this.radioButton2.UseVisualStyleBackColor = true;
            this.radioButton2.Click += new EventHandler(this.radioButton2_Click);
            this.radioButton2.CheckedChanged += new EventHandler(this.radioButton2_CheckedChanged);
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.Location = new Point(38, 151);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new Size(155, 16);
            this.radioButton1.TabIndex = 11;
            this.radioButton1.TabStop = true;
            this.radioButton1.Text = "按Ctrl+Enter键发送消息";
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.Click += new EventHandler(this.radioButton1_Click);
            this.radioButton1.CheckedChanged += new EventHandler(this.radioButton1_CheckedChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new Point(20, 127);
            this.label6.Name = "label6";
            this.label6.Size = new Size(113, 12);
            this.label6.TabIndex = 10;
            this.label6.Text = "发送消息快捷键设置";
            // 
            // numericUpDown2
            // 
            this.numericUpDown2.Location = new Point(297, 87);
            this.numericUpDown2.Name = "numericUpDown2";
            this.numericUpDown2.Size = new Size(48, 21);
            this.numericUpDown2.TabIndex = 9;
            this.numericUpDown2.Value = new decimal(new int[] { 50, 0, 0, 0 });
            this.numericUpDown2.ValueChanged += new EventHandler(this.numericUpDown2_ValueChanged);
            this.numericUpDown2.KeyUp += new KeyEventHandler(this.numericUpDown2_KeyUp);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(181, 91);
            this.label5.Name = "label5";
            this.label5.Size = new Size(113, 12);
            this.label5.TabIndex = 8;
            this.label5.Text = "最近联系人人数上限";
            // 
            // numericUpDown1
            // 
            this.numericUpDown1.Location = new Point(117, 87);
            this.numericUpDown1.Name = "numericUpDown1";
            this.numericUpDown1.Size = new Size(48, 21);
            this.numericUpDown1.TabIndex = 7;
            this.numericUpDown1.Value = new decimal(new int[] { 50, 0, 0, 0 });
            this.numericUpDown1.ValueChanged += new EventHandler(this.numericUpDown1_ValueChanged);
            this.numericUpDown1.KeyUp += new KeyEventHandler(this.numericUpDown1_KeyUp);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(25, 91);
            this.label4.Name = "label4";
            this.label4.Size = new Size(89, 12);
            this.label4.TabIndex = 6;
            this.label4.Text = "陌生人人数上限";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(104, 50);
            this.label3.Name = "label3";
            this.label3.Size = new Size(101, 12);
            this.label3.TabIndex = 5;
            this.label3.Text = "(含群、多人聊天)";
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new Point(26, 49);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new Size(85, 20);
            this.checkBox1.TabIndex = 3;
            this.checkBox1.Text = "不接受贴图";
            this.checkBox1.UseCompatibleTextRendering = true;
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new EventHandler(this.checkBox1_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(18, 21);
            this.label1.Name = "label1";
            this.label1.Size = new Size(53, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "消息设置";
            // 
            // General
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(253, 243, 242);
            this.Controls.Add(this.panel1);
            this.Name = "General";
            this.Size = new Size(420, 366);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((ISupportInitialize)(this.pictureBox2)).EndInit();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            ((ISupportInitialize)(this.numericUpDown2)).EndInit();
            ((ISupportInitialize)(this.numericUpDown1)).EndInit();
            this.ResumeLayout(false);
        }

        public delegate void UpdateGeneral();
        /// <summary>
        /// Raised with no arguments, so subscribers learn only that something changed, not which
        /// setting.
        /// </summary>
        public event UpdateGeneral IsUpdateGeneral;

        
        /// <summary>
        /// Setting these controls fires their changed handlers, so IsUpdateGeneral can be raised
        /// while binding. The designer sets no Minimum or Maximum, so the counts must lie within 0
        /// to 100 or the Value setter throws.
        /// </summary>
        public void Bind()
        {
            // IsMap drives the no-images checkbox; checking it fires checkBox1_CheckedChanged.
            checkBox1.Checked = config.IsMap;

            
            // The int counts convert implicitly to decimal; each assignment fires ValueChanged
            // only when the value differs from the current one.
            numericUpDown1.Value = config.StrangerCount;
            numericUpDown2.Value = config.RecentCount;

            // Shortcut true means Ctrl+Enter sends (radioButton1), false means Enter sends.
            radioButton1.Checked = config.Shortcut;
            radioButton2.Checked = !config.Shortcut;
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (IsUpdateGeneral != null) IsUpdateGeneral();
        }

        /// <summary>
        /// Each of these change handlers only forwards the notification; the values themselves are
        /// read later by Save.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (IsUpdateGeneral != null) IsUpdateGeneral();
        }

        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            if (IsUpdateGeneral != null) IsUpdateGeneral();
        }

        /// <summary>
        /// Fires for arrow clicks and for programmatic assignment such as Bind, not only for
        /// typing.
        /// </summary>
        private void numericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            if (IsUpdateGeneral != null) IsUpdateGeneral();
        }

        private void numericUpDown2_ValueChanged(object sender, EventArgs e)
        {
            if (IsUpdateGeneral != null) IsUpdateGeneral();
        }

        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
           
        }

        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
            
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// Only a changed limit triggers a reload. SaveGeneral runs last, so everything is
        /// persisted in one call.
        /// </summary>
        public void Save()
        {
            
            // Stored in config immediately but persisted only by the final SaveGeneral call.
            config.IsMap = checkBox1.Checked;
       
            // Compare before assigning, or the reload never runs. The query below reads the new
            // limit from config, so assignment must come first inside the branch.
            if ((int)numericUpDown1.Value != config.StrangerCount)
            {
                config.StrangerCount = (int)numericUpDown1.Value;
                #region 重载好友列表前，登录用户放入在线用户
                // The store is opened from the application folder for the logged-in user. Query 82
                // with the new limit yields rows with friendname, headernum, userid and online
                // columns.
                friend f = new friend(Application.StartupPath, FormAccess.auth.Username);
                DataSet ds = f.select(82, config.StrangerCount);
                // An empty result leaves the roster as it is.
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow drOn in ds.Tables[0].Rows)
                    {
                        // Each row becomes a stranger entry with subscription both, placed in the
                        // 陌生人 group.
                        RosterItem ri = new RosterItem();
                        ri.Name = Convert.ToString(drOn["friendname"]).Trim();
                        ri.Subscription = SubscriptionType.both;
                        // The JID is the trimmed friend name with the fixed "@localhost" domain.
                        ri.Jid = new Jid(Convert.ToString(drOn["friendname"]).Trim() + "@localhost");
                        ri.Header = drOn["headernum"].ToString();
                        ri.UserId = drOn["userid"].ToString();
                        ri.OnLine = drOn["online"].ToString();
                        //-1为陌生人  0为黑名单  1为正常好友
                        ri.FType = "-1";
                       
                        ri.AddGroup("陌生人");
                        // Both maps are keyed by name, and the Contains checks stop a repeated
                        // save from adding the same name twice.
                        if (!FormAccess.onLineUser.Contains(ri.Name))
                            FormAccess.onLineUser.Add(ri.Name, ri);

                        if (!FormAccess.FriendList.Contains(ri.Name))
                        {
                            FormAccess.FriendList.Add(ri.Name, ri);

                        }
                        

                        // Prefer the form found through the stored handle and fall back to
                        // defaultFrom. If neither exists, onLineUser still receives the item but
                        // no roster control does.
                        if (Control.FromHandle(ClassName.Default) != null)
                        {
                            ((frmDefault)Control.FromHandle(ClassName.Default)).friendList1.rosterControl.AddRosterItem(ri, FormAccess.auth.Username);
                        }
                        else if (FormAccess.defaultFrom != null)
                            FormAccess.defaultFrom.friendList1.rosterControl.AddRosterItem(ri, FormAccess.auth.Username);
                    }
                }
                #endregion
            }

            // Same compare-then-assign pattern as the stranger limit, for the recent-contacts
            // count.
            if ((int)numericUpDown2.Value != config.RecentCount)
            {
                config.RecentCount = (int)numericUpDown2.Value;
                #region 重板最近联系人
                // Query 83 with the new limit returns friendid, friendname, headernum and groupid
                // for each recent contact.
                friend f = new friend(Application.StartupPath, FormAccess.auth.Username);
                DataSet ds = f.select(83, config.RecentCount);
                (Control.FromHandle(ClassName.Default) as frmDefault ?? FormAccess.defaultFrom).friendList1.tvRecent.Nodes.Clear();
                if (ds.Tables[0].Rows.Count > 0)
                {
                    foreach (DataRow drOn in ds.Tables[0].Rows)
                    {
                        // The visible node text is the friend name; the remaining fields travel in
                        // Tag.
                        TreeNode tn = new TreeNode();
                        tn.Text = drOn["friendname"].ToString();
                        string[] s = new string[] {drOn["friendid"].ToString(),
                drOn["friendname"].ToString(),
                drOn["headernum"].ToString(),
                drOn["groupid"].ToString()};
                        // Readers index this array by position: friendid, friendname, headernum,
                        // groupid.
                        tn.Tag = s;
                        if (Control.FromHandle(ClassName.Default) != null)
                        {
                            ((frmDefault)Control.FromHandle(ClassName.Default)).friendList1.tvRecent.Nodes.Add(tn);

                        }
                        else if (FormAccess.defaultFrom != null)
                            FormAccess.defaultFrom.friendList1.tvRecent.Nodes.Add(tn);
                    }
                }
                #endregion
            }
            // IsEnter is always the complement of Shortcut and takes effect without a restart.
            config.Shortcut = radioButton1.Checked;
            // Example: with radioButton1 selected, Shortcut becomes true and IsEnter false; with
            // radioButton2 selected, the reverse.
            FormAccess.IsEnter = radioButton2.Checked;
            
            // Writes IsMap, both limits and Shortcut in a single call, after any roster or tree
            // refresh above.
            config.SaveGeneral();
        }

        /// <summary>
        /// Click fires for mouse and keyboard activation, so either way selects this option and
        /// notifies the host.
        /// </summary>
        private void radioButton1_Click(object sender, EventArgs e)
        {
            // The selection is set explicitly here because the CheckedChanged handlers do nothing.
            radioButton1.Checked = true;
            radioButton2.Checked = false;
            if (IsUpdateGeneral != null) IsUpdateGeneral();
        }

        private void radioButton2_Click(object sender, EventArgs e)
        {
            // Mirror of radioButton1_Click for the Enter-to-send option.
            radioButton1.Checked = false;
            radioButton2.Checked = true;
            if (IsUpdateGeneral != null) IsUpdateGeneral();
        }

        private void numericUpDown1_KeyUp(object sender, KeyEventArgs e)
        {
            // Runs on every key release, so typed edits also notify the host.
            if (numericUpDown1.Value > numericUpDown1.Maximum) numericUpDown1.Value = numericUpDown1.Maximum;
            else if (numericUpDown1.Value < numericUpDown1.Minimum) numericUpDown1.Value = numericUpDown1.Value;
            if (IsUpdateGeneral != null) IsUpdateGeneral();
        }

        /// <summary>
        /// Same key-release handling as numericUpDown1_KeyUp, applied to the recent-contact limit.
        /// </summary>
        private void numericUpDown2_KeyUp(object sender, KeyEventArgs e)
        {
            if (numericUpDown2.Value > numericUpDown2.Maximum) numericUpDown2.Value = numericUpDown2.Maximum;
            else if (numericUpDown2.Value < numericUpDown2.Minimum) numericUpDown2.Value = numericUpDown2.Value;
            if (IsUpdateGeneral != null) IsUpdateGeneral();
        }
    }
}
