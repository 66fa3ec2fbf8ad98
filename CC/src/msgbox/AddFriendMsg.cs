/*
 * Shows which user added this account, with the user name as a clickable link. The constructor
 * keeps the name in username. That name fills the label and is the key into Util.PersonalForms
 * when the link is clicked.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CC.msgbox
{
    /// <summary>
    /// Notice that another user added this account as a friend. Clicking the name opens that
    /// user's profile.
    /// </summary>
    public class AddFriendMsg : CC.UI.Forms.ParentFrom
    {
        private Label lblUserName;
        private Label lblMsg;
        private CC.UI.Misc.Button.Button btnOk;
        private string username;

        public AddFriendMsg(string userName)
        {
            InitializeComponent();
            username = lblUserName.Text = userName;
        }

        private void InitializeComponent()
        {
            this.lblUserName = new Label();
            this.lblMsg = new Label();
            this.btnOk = new CC.UI.Misc.Button.Button();
            this.plMidMid.SuspendLayout();
            this.SuspendLayout();
            this.plMidMid.Controls.Add(this.btnOk);
            this.plMidMid.Controls.Add(this.lblMsg);
            this.plMidMid.Controls.Add(this.lblUserName);
            this.plMidMid.Size = new Size(278, 119);
            this.lblUserName.AutoSize = true;
            this.lblUserName.Cursor = Cursors.Hand;
            this.lblUserName.Font = new Font(this.Font, FontStyle.Underline);
            this.lblUserName.ForeColor = Color.Blue;
            this.lblUserName.Location = new Point(25, 25);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Click += new EventHandler(this.lblUserName_Click);
            this.lblMsg.AutoSize = true;
            this.lblMsg.Location = new Point(25, 50);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Text = "已将您添加为好友。";
            this.btnOk.Caption = "确定";
            this.btnOk.Location = new Point(107, 83);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(64, 22);
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.AcceptButton = this.btnOk;
            this.ClientSize = new Size(280, 160);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AddFriendMsg";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "添加好友";
            this.TitleName = "添加好友";
            this.plMidMid.ResumeLayout(false);
            this.plMidMid.PerformLayout();
            this.ResumeLayout(false);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Same as AddGroup.lblUserNam_Click: one profile window per user, kept in
        /// Util.PersonalForms; an open one is sent -100 to reload.
        /// </summary>
        private void lblUserName_Click(object sender, EventArgs e)
        {
            if (Util.PersonalForms.ContainsKey(username))
            {
                CC.Common.Win32.SendMessage((IntPtr)Util.PersonalForms[username], -100, 0, 0);
            }
            else
            {
                CC.Personal.FriendPersonal dlgP = new CC.Personal.FriendPersonal(CC.code.FormAccess.xmlConn, username);
                // Reading Handle creates the window, so the map holds a valid handle before Show.
                // A second click then finds it and sends the reload message instead of opening
                // another window.
                Util.PersonalForms.Add(username, dlgP.Handle);
                dlgP.Show();
            }
        }
    }
}
