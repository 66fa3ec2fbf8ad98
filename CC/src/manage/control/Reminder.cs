/*
 * Shows and edits the message-reminder settings. Bind copies values from CC.Common.config and the
 * sound rows into the controls, the event handlers keep dependent controls in step and raise
 * isUpdateReminder when a setting changes, and Save writes everything back. Bind must run before
 * the sound handlers are used, because listTM stays empty until then and those handlers index into
 * it. Sound choices live in listTM, whose order matches cbMsgType's items. Browsing for a file
 * edits the matching entry in place, and only Save persists it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Resources;
using System.IO;
using System.Media;
using CC.Common;
using CC.UI.Misc;
using CC.code;
namespace CC.manage.control
{
    /// <summary>
    /// Sized to 420 by 366, the same as roundPanel1, which sits at the origin and so fills the
    /// control.
    /// </summary>
    public class Reminder : UserControl
    {
        /// <summary>
        /// Raised on each user edit so that the host can tell the settings changed.
        /// </summary>
        public delegate void IsUpdateReminder();
        /// <summary>
        /// Subscribers are optional, and every raise site checks for null first. Bind also raises
        /// it indirectly, through the handlers that its assignments fire.
        /// </summary>
        public event IsUpdateReminder isUpdateReminder;

        private PictureBox pictureBox3;
        private Label label4;
        private Label label2;
        private ImageList imageList1;
        private PictureBox pictureBox1;
        private Label label1;
        private RoundPanel roundPanel1;
        private ComboBox comboBox1;
        private Label label6;
        private NumericUpDown numWinCount;
        private CheckBox cbWinMsg;
        private CheckBox cbWin;
        private Label lblMsg;
        private TextBox tbMsg;
        private TextBox tbPlaySrc;
        private Label label5;
        private Label label3;
        private ComboBox cbMsgType;
        private CheckBox cbIsSound;
        private Label lblOpenFile;
        private Label lblPlay;
        private OpenFileDialog openFileDialog1;
        private CheckBox cbIsNowWinSound;
        private IContainer components = null;

        /// <summary>
        /// Holds one TipMusic per sound row, at the same index as its item in cbMsgType.
        /// lblOpenFile_Click edits entries in place, and Save writes all of them back.
        /// </summary>
        List<TipMusic> listTM = new List<TipMusic>();
        public Reminder()
        {
            InitializeComponent();
        }

        public void Bind()
        {
            // Setting the mode fires comboBox1_SelectedIndexChanged, which overwrites the
            // window-limit and auto-reply boxes. The stored values must therefore be applied after
            // this line.
            comboBox1.SelectedIndex = CC.Common.config.RemindMode;

            // Checking cbWin fires cbWin_CheckedChanged, which forces cbWinMsg to match, so the
            // stored IsAutoMsg has to be applied after this.
            cbWin.Checked = CC.Common.config.IsChatWin;
            // ChatWinCount must lie within numWinCount's Minimum and Maximum (the designer keeps
            // the defaults, 0 to 100), or assigning Value throws.
            numWinCount.Value = CC.Common.config.ChatWinCount;

            cbWinMsg.Checked = CC.Common.config.IsAutoMsg;
            tbMsg.Text = CC.Common.config.AutoMsgTitle;


            // The box means "turn all sounds off", so it holds the inverse of IsSound; Save
            // inverts it back.
            cbIsSound.Checked = !CC.Common.config.IsSound;
            cbIsNowWinSound.Checked = CC.Common.config.IsNowWinSound;
            TipMusic tmTemp = new TipMusic(Application.StartupPath,FormAccess.auth.Username);
            // Each returned row must have type, id, name and musicurl columns, or the DataRow
            // indexer below throws.
            DataTable dt = tmTemp.Sel();
            // Drops the designer's fixed items so that combo index i matches listTM[i], which is
            // filled in the same loop.
            cbMsgType.Items.Clear();
            foreach (DataRow dr in dt.Rows)
            {
                listTM.Add(new TipMusic(dr["type"].ToString(), dr["id"].ToString(), dr["name"].ToString(), dr["musicurl"].ToString()));
                cbMsgType.Items.Add(dr["name"].ToString());
            }
            // Needs at least one row from Sel, or both this line and listTM[0] throw.
            cbMsgType.SelectedIndex = 0;
            tbPlaySrc.Text = listTM[0].MusicUrl;
        }

        private void lblApply_Click(object sender, EventArgs e)
        {
 
        }

        private void lblMsg_Click(object sender, EventArgs e)
        {
            autoMsg am = new autoMsg();
            am.StartPosition = FormStartPosition.CenterParent;
            // Only OK copies the edited text back and counts as a change. Cancelling leaves tbMsg
            // as it was.
            if (am.ShowDialog() == DialogResult.OK)
            {
                tbMsg.Text = am.RTBRecord.Text;
                if (isUpdateReminder != null)
                    isUpdateReminder();
            }
        }

        private void lblPlay_Click(object sender, EventArgs e)
        {
            // Blank text and the placeholder value both mean there is no sound to play.
            if (tbPlaySrc.Text.Trim() != "" && tbPlaySrc.Text != "无")
            {
                string url = "";
                // An absolute path is tried first, then the same text relative to the application
                // folder.
                if (File.Exists(tbPlaySrc.Text))
                    url = tbPlaySrc.Text;
                else if (File.Exists(Application.StartupPath + "/" + tbPlaySrc.Text))
                    url = Application.StartupPath + "/" + tbPlaySrc.Text;
                if (url != "")
                {
                    // SoundPlayer plays WAV data, which matches the *.wav filter on
                    // openFileDialog1.
                    SoundPlayer player = new SoundPlayer(url);
                    // Play returns at once and the sound runs in the background.
                    player.Play();
                }                
            }
        }

        private void lblOpenFile_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                if (openFileDialog1.FileName != "")
                {
                    tbPlaySrc.Text = openFileDialog1.FileName;
                    // Storing the path on the selected entry keeps it when the user switches sound
                    // types, and lets Save write it. tbPlaySrc is read-only, so this is the only
                    // way to change it from the UI.
                    listTM[cbMsgType.SelectedIndex].MusicUrl = openFileDialog1.FileName;
                    if (isUpdateReminder != null)
                        isUpdateReminder();
                }
            }
        }

        private void cbMsgType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Clearing the items in Bind resets the selection to -1 and can fire this handler, so
            // the guard keeps listTM from being indexed with -1.
            if (cbMsgType.SelectedIndex > -1)
            {
                // Relies on the combo items and listTM being added in the same order.
                tbPlaySrc.Text = listTM[cbMsgType.SelectedIndex].MusicUrl;
            }
        }

        private void numericUpDown1_KeyDown(object sender, KeyEventArgs e)
        {
            // Swallows typed keys, so the count changes only through the spin buttons.
            e.Handled = true;
        }

        
        /// <summary>
        /// Index 0 pops up the chat window, which turns on the window limit and auto reply. Any
        /// other mode only flashes the tray, so both are turned off.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A -1 index leaves the controls alone but still raises isUpdateReminder below.
            if (comboBox1.SelectedIndex > -1)
            {
                if (comboBox1.SelectedIndex == 0)
                {
                    cbWin.Checked = true;
                    cbWinMsg.Checked = true;
                    lblMsg.Enabled = true;
                    numWinCount.Enabled = true;
                }
                else
                {
                    cbWin.Checked = false;
                    cbWinMsg.Checked = false;
                    lblMsg.Enabled = false;
                    numWinCount.Enabled = false;
                }
            }
            if (isUpdateReminder != null)
                isUpdateReminder();
        }

        /// <summary>
        /// Writes the config first, then every sound row to this user's msg.db.
        /// </summary>
        public void Save()
        {
            // The raw index is stored, so Bind restores the same mode only while comboBox1 keeps
            // its two items in the same order.
            CC.Common.config.RemindMode = comboBox1.SelectedIndex;

            CC.Common.config.IsChatWin = cbWin.Checked;
            // numWinCount keeps the default of zero decimal places, and typing is blocked, so the
            // cast to int drops nothing.
            CC.Common.config.ChatWinCount = (int)numWinCount.Value;

            CC.Common.config.IsAutoMsg = cbWinMsg.Checked;
            CC.Common.config.AutoMsgTitle = tbMsg.Text;

            CC.Common.config.IsSound = !cbIsSound.Checked;
            CC.Common.config.IsNowWinSound = cbIsNowWinSound.Checked;
            // SaveRemind persists the config values assigned above, so all of them must be set
            // before this call.
            CC.Common.config.SaveRemind();

            foreach (TipMusic tm in listTM)
            {
                // For example, user "bob" maps to <StartupPath>\Users\bob\msg.db.
                tm.ConnStr = Application.StartupPath +
                    "/Users/" + FormAccess.auth.Username + "/msg.db";
                tm.Update();
            }
            FormAccess.listTM.Clear();
        }

        private void cbWin_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Auto reply follows the window limit, because it only applies once the limit is reached.
        /// </summary>
        private void cbWin_CheckedChanged(object sender, EventArgs e)
        {
            // Changing cbWinMsg here fires cbWinMsg_CheckedChanged, so one click can raise
            // isUpdateReminder twice: once there and once below.
            if (cbWin.Checked)
            {
                cbWinMsg.Checked = true;
                lblMsg.Enabled = true;
            }
            else
            {
                cbWinMsg.Checked = false;
                lblMsg.Enabled = false;
            }
            if (isUpdateReminder != null)
                isUpdateReminder();
        }

        private void cbWinMsg_CheckedChanged(object sender, EventArgs e)
        {
            if (cbWinMsg.Checked)
            {
                lblMsg.Enabled = true;
            }
            else
            {
                lblMsg.Enabled = false;
            }
            if (isUpdateReminder != null)
                isUpdateReminder();
        }

        /// <summary>
        /// When all sounds are off, choosing, playing and browsing for a sound are disabled.
        /// </summary>
        private void cbIsSound_CheckedChanged(object sender, EventArgs e)
        {
            if (cbIsSound.Checked)
            {
                cbMsgType.Enabled = false;
                lblPlay.Enabled = false;
                lblOpenFile.Enabled = false;
            }
            else
            {
                cbMsgType.Enabled = true;
                lblPlay.Enabled = true;
                lblOpenFile.Enabled = true;
            }
            if (isUpdateReminder != null)
                isUpdateReminder();
        }

        /// <summary>
        /// Also wired to numWinCount.ValueChanged in InitializeComponent, so changing the window
        /// count reports a change through this handler.
        /// </summary>
        private void cbIsNowWinSound_CheckedChanged(object sender, EventArgs e)
        {
            if (isUpdateReminder != null)
                isUpdateReminder();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and wires the handlers above to their controls. The four sound-type
        /// items set here are fixed text, and Bind replaces them with one item per database row.
        /// comboBox1's two mode items stay as set here, and their order defines RemindMode.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Reminder));
            imageList1 = new ImageList(components);
            openFileDialog1 = new OpenFileDialog();
            roundPanel1 = new RoundPanel();
            cbIsNowWinSound = new CheckBox();
            lblOpenFile = new Label();
            lblPlay = new Label();
            tbPlaySrc = new TextBox();
            label5 = new Label();
            label3 = new Label();
            cbMsgType = new ComboBox();
            cbIsSound = new CheckBox();
            lblMsg = new Label();
            tbMsg = new TextBox();
            numWinCount = new NumericUpDown();
            cbWinMsg = new CheckBox();
            cbWin = new CheckBox();
            comboBox1 = new ComboBox();
            label6 = new Label();
            pictureBox3 = new PictureBox();
            label4 = new Label();
            label2 = new Label();
            pictureBox1 = new PictureBox();
            label1 = new Label();
            roundPanel1.SuspendLayout();
            ((ISupportInitialize)numWinCount).BeginInit();
            ((ISupportInitialize)pictureBox3).BeginInit();
            ((ISupportInitialize)pictureBox1).BeginInit();
            SuspendLayout();
            // 
            // imageList1
            // 
            imageList1.ColorDepth = ColorDepth.Depth8Bit;
            imageList1.ImageSize = new Size(1, 22);
            imageList1.TransparentColor = Color.Transparent;
            // 
            // openFileDialog1
            // 
            openFileDialog1.Filter = "*.wav|*.wav";
            // 
            // roundPanel1
            // 
            roundPanel1.BackColor = Color.White;
            roundPanel1.BorderColor = Color.FromArgb(252, 192, 191);
            roundPanel1.Controls.Add(cbIsNowWinSound);
            roundPanel1.Controls.Add(lblOpenFile);
            roundPanel1.Controls.Add(lblPlay);
            roundPanel1.Controls.Add(tbPlaySrc);
            roundPanel1.Controls.Add(label5);
            roundPanel1.Controls.Add(label3);
            roundPanel1.Controls.Add(cbMsgType);
            roundPanel1.Controls.Add(cbIsSound);
            roundPanel1.Controls.Add(lblMsg);
            roundPanel1.Controls.Add(tbMsg);
            roundPanel1.Controls.Add(numWinCount);
            roundPanel1.Controls.Add(cbWinMsg);
            roundPanel1.Controls.Add(cbWin);
            roundPanel1.Controls.Add(comboBox1);
            roundPanel1.Controls.Add(label6);
            roundPanel1.Controls.Add(pictureBox3);
            roundPanel1.Controls.Add(label4);
            roundPanel1.Controls.Add(label2);
            roundPanel1.Controls.Add(pictureBox1);
            roundPanel1.Controls.Add(label1);
            roundPanel1.IsNeedBorder = true;
            roundPanel1.IsNeedSmooth = false;
            roundPanel1.Location = new Point(0, 0);
            roundPanel1.Name = "roundPanel1";
            roundPanel1.Size = new Size(420, 366);
            roundPanel1.SmoothRadius = 8;
            roundPanel1.TabIndex = 37;
            // 
            // cbIsNowWinSound
            // 
            cbIsNowWinSound.AutoSize = true;
            cbIsNowWinSound.Location = new Point(36, 283);
            cbIsNowWinSound.Name = "cbIsNowWinSound";
            cbIsNowWinSound.Size = new Size(252, 16);
            cbIsNowWinSound.TabIndex = 34;
            cbIsNowWinSound.Text = "当前聊天窗口收到消息时，不发出声音提醒";
            cbIsNowWinSound.UseVisualStyleBackColor = true;
            cbIsNowWinSound.CheckedChanged += new EventHandler(cbIsNowWinSound_CheckedChanged);
            // 
            // lblOpenFile
            // 
            lblOpenFile.Image = (Image)resources.GetObject("lblOpenFile.Image");
            lblOpenFile.Location = new Point(339, 251);
            lblOpenFile.Name = "lblOpenFile";
            lblOpenFile.Size = new Size(63, 21);
            lblOpenFile.TabIndex = 33;
            lblOpenFile.Text = "浏览";
            lblOpenFile.TextAlign = ContentAlignment.MiddleCenter;
            lblOpenFile.Click += new EventHandler(lblOpenFile_Click);
            // 
            // lblPlay
            // 
            lblPlay.Image = (Image)resources.GetObject("lblPlay.Image");
            lblPlay.Location = new Point(339, 217);
            lblPlay.Name = "lblPlay";
            lblPlay.Size = new Size(63, 21);
            lblPlay.TabIndex = 32;
            lblPlay.Text = "播放";
            lblPlay.TextAlign = ContentAlignment.MiddleCenter;
            lblPlay.Click += new EventHandler(lblPlay_Click);
            // 
            // tbPlaySrc
            // 
            tbPlaySrc.Location = new Point(126, 252);
            tbPlaySrc.Name = "tbPlaySrc";
            tbPlaySrc.ReadOnly = true;
            tbPlaySrc.Size = new Size(198, 21);
            tbPlaySrc.TabIndex = 31;
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new Point(49, 255);
            label5.Name = "label5";
            label5.Size = new Size(65, 12);
            label5.TabIndex = 30;
            label5.Text = "声音文件：";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new Point(49, 221);
            label3.Name = "label3";
            label3.Size = new Size(65, 12);
            label3.TabIndex = 29;
            label3.Text = "声音类型：";
            // 
            // cbMsgType
            // 
            cbMsgType.DropDownStyle = ComboBoxStyle.DropDownList;
            cbMsgType.FormattingEnabled = true;
            cbMsgType.Items.AddRange(new object[] {
                "收到消息",
                "好友上线",
                "好友下线",
                "系统提示"});
            cbMsgType.Location = new Point(126, 218);
            cbMsgType.Name = "cbMsgType";
            cbMsgType.Size = new Size(198, 20);
            cbMsgType.TabIndex = 28;
            cbMsgType.SelectedIndexChanged += new EventHandler(cbMsgType_SelectedIndexChanged);
            // 
            // cbIsSound
            // 
            cbIsSound.AutoSize = true;
            cbIsSound.Location = new Point(36, 192);
            cbIsSound.Name = "cbIsSound";
            cbIsSound.Size = new Size(96, 16);
            cbIsSound.TabIndex = 27;
            cbIsSound.Text = "关闭所有声音";
            cbIsSound.UseVisualStyleBackColor = true;
            cbIsSound.CheckedChanged += new EventHandler(cbIsSound_CheckedChanged);
            // 
            // lblMsg
            // 
            lblMsg.Image = (Image)resources.GetObject("lblMsg.Image");
            lblMsg.Location = new Point(282, 116);
            lblMsg.Name = "lblMsg";
            lblMsg.Size = new Size(63, 21);
            lblMsg.TabIndex = 26;
            lblMsg.Text = "编辑";
            lblMsg.TextAlign = ContentAlignment.MiddleCenter;
            lblMsg.Click += new EventHandler(lblMsg_Click);
            // 
            // tbMsg
            // 
            tbMsg.Location = new Point(51, 115);
            tbMsg.Name = "tbMsg";
            tbMsg.ReadOnly = true;
            tbMsg.Size = new Size(223, 21);
            tbMsg.TabIndex = 25;
            // 
            // numWinCount
            // 
            numWinCount.Location = new Point(222, 70);
            numWinCount.Name = "numWinCount";
            numWinCount.Size = new Size(52, 21);
            numWinCount.TabIndex = 24;
            numWinCount.KeyDown += new KeyEventHandler(numericUpDown1_KeyDown);
            numWinCount.ValueChanged += new EventHandler(cbIsNowWinSound_CheckedChanged);
            // 
            // cbWinMsg
            // 
            cbWinMsg.AutoSize = true;
            cbWinMsg.Location = new Point(36, 93);
            cbWinMsg.Name = "cbWinMsg";
            cbWinMsg.Size = new Size(288, 16);
            cbWinMsg.TabIndex = 23;
            cbWinMsg.Text = "聊天窗口数量达到上限，自动回复被缓存的新消息";
            cbWinMsg.UseVisualStyleBackColor = true;
            cbWinMsg.CheckedChanged += new EventHandler(cbWinMsg_CheckedChanged);
            // 
            // cbWin
            // 
            cbWin.AutoSize = true;
            cbWin.Location = new Point(36, 71);
            cbWin.Name = "cbWin";
            cbWin.Size = new Size(180, 16);
            cbWin.TabIndex = 22;
            cbWin.Text = "聊天窗口数量上限(推荐开启)";
            cbWin.UseVisualStyleBackColor = true;
            cbWin.Click += new EventHandler(cbWin_Click);
            cbWin.CheckedChanged += new EventHandler(cbWin_CheckedChanged);
            // 
            // comboBox1
            // 
            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox1.FormattingEnabled = true;
            comboBox1.Items.AddRange(new object[] {
                "收到即时消息，同时弹出聊天窗口",
                "收到消息，只在右下角闪动"});
            comboBox1.Location = new Point(117, 41);
            comboBox1.Name = "comboBox1";
            comboBox1.Size = new Size(267, 20);
            comboBox1.TabIndex = 21;
            comboBox1.SelectedIndexChanged += new EventHandler(comboBox1_SelectedIndexChanged);
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new Point(34, 44);
            label6.Name = "label6";
            label6.Size = new Size(77, 12);
            label6.TabIndex = 20;
            label6.Text = "消息提醒模式";
            // 
            // pictureBox3
            // 
            pictureBox3.BackgroundImage = (Image)resources.GetObject("pictureBox3.BackgroundImage");
            pictureBox3.BackgroundImageLayout = ImageLayout.Stretch;
            pictureBox3.Location = new Point(97, 165);
            pictureBox3.Name = "pictureBox3";
            pictureBox3.Size = new Size(300, 1);
            pictureBox3.TabIndex = 15;
            pictureBox3.TabStop = false;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new Point(17, 161);
            label4.Name = "label4";
            label4.Size = new Size(77, 12);
            label4.TabIndex = 14;
            label4.Text = "系统声音提示";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(197, 51);
            label2.Name = "label2";
            label2.Size = new Size(0, 12);
            label2.TabIndex = 4;
            // 
            // pictureBox1
            // 
            pictureBox1.BackgroundImage = (Image)resources.GetObject("pictureBox1.BackgroundImage");
            pictureBox1.BackgroundImageLayout = ImageLayout.Stretch;
            pictureBox1.Location = new Point(102, 27);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new Size(300, 1);
            pictureBox1.TabIndex = 3;
            pictureBox1.TabStop = false;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(18, 21);
            label1.Name = "label1";
            label1.Size = new Size(77, 12);
            label1.TabIndex = 2;
            label1.Text = "消息提醒模式";
            // 
            // Reminder
            // 
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(253, 243, 242);
            Controls.Add(roundPanel1);
            Name = "Reminder";
            Size = new Size(420, 366);
            roundPanel1.ResumeLayout(false);
            roundPanel1.PerformLayout();
            ((ISupportInitialize)numWinCount).EndInit();
            ((ISupportInitialize)pictureBox3).EndInit();
            ((ISupportInitialize)pictureBox1).EndInit();
            ResumeLayout(false);
        }
    }
}
