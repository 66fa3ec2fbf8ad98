/*
 * Lists friends and circles in a tree and shows the logged conversation for whichever entry is
 * selected. Friends come from FormAccess.FriendList and circles from the local group store.
 * Selecting a node calls LoadLog, which reads the rows through MessageLog and passes each one to
 * frmSendMessage.AppendMsg. Another window can bring the form forward by posting message 10000 to
 * the handle held in ClassName.MessageLog, after setting FormAccess.showMsgUName. The form then
 * rebuilds the tree and selects that entry, or loads its log directly when no node matches.
 * ClassName.MessageLog is reset to -1 when the form closes.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using agsXMPP;
using agsXMPP.protocol.iq.roster;
using CC.Common;

namespace CC
{
    /// <summary>
    /// Chat history kept in the local log: friends and circles on the left, the conversation on
    /// the right. Its handle is published in ClassName.MessageLog; message 10000 shows it on the
    /// history of FormAccess.showMsgUName, a friend (LParam 1) or a circle id (LParam 3).
    /// </summary>
    public class frmSendMsgLog : CC.UI.Forms.ParentFrom
    {
        private const int WM_SET_SHOWFORM = 10000;
        private XmppClientConnection conn;

        public frmSendMsgLog(XmppClientConnection conn)
        {
            this.conn = conn;
            InitializeComponent();
            this.TitleName = "消息记录";
            // Reading Handle creates the window handle if it does not exist yet, so the published
            // value is valid before the form is first shown.
            CC.Config.ClassName.MessageLog = (long)this.Handle;
            this.Closing += new System.ComponentModel.CancelEventHandler(frmSendMsgLog_Closing);
            Bind();
        }

        private void frmSendMsgLog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            CC.Config.ClassName.MessageLog = -1;
        }

        /// <summary>
        /// Lists the friends (node name = user name, Tag 1) and the circles (node name = circle
        /// id, Tag 3).
        /// </summary>
        private void Bind()
        {
            // Bind also runs on every message 10000, so clearing first keeps the nodes from being
            // duplicated.
            tvList.Nodes.Clear();
            TreeNode friends = tvList.Nodes.Add("我的好友");
            foreach (object o in CC.code.FormAccess.FriendList.Values)
            {
                RosterItem ri = o as RosterItem;
                // The user name is the node key that Nodes.Find searches, so items without one are
                // skipped. When Name is empty, the user name is also used as the display text.
                if (ri != null && !string.IsNullOrEmpty(ri.UserName))
                    friends.Nodes.Add(ri.UserName, string.IsNullOrEmpty(ri.Name) ? ri.UserName : ri.Name).Tag = 1;
            }
            TreeNode groups = tvList.Nodes.Add("我的商圈");
            DataSet ds = new CC.Common.group(Application.StartupPath, conn.Username).select();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                if (!string.IsNullOrEmpty(dr["GroupId"].ToString()))
                    groups.Nodes.Add(dr["GroupId"].ToString(), dr["GroupName"].ToString()).Tag = 3;
            }
            tvList.ExpandAll();
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (m.Msg == WM_SET_SHOWFORM)
            {
                if (this.WindowState == FormWindowState.Minimized)
                    this.WindowState = FormWindowState.Normal;
                Show();
                Activate();
                Bind();
                int type = m.LParam.ToInt32();
                string name = CC.code.FormAccess.showMsgUName;
                if (!string.IsNullOrEmpty(name))
                {
                    // Root 0 holds friends and root 1 holds circles, following the order in Bind.
                    // Any LParam other than 3 searches the friends. Setting SelectedNode raises
                    // AfterSelect, which loads the log. When no node matches, the log is loaded
                    // directly, and it is treated as a circle log only when LParam is 3.
                    TreeNode[] found = tvList.Nodes[type == 3 ? 1 : 0].Nodes.Find(name, false);
                    if (found.Length > 0)
                        tvList.SelectedNode = found[0];
                    else
                        LoadLog(name, type == 3);
                }
            }
            base.WndProc(ref m);
        }

        private void tvList_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // The two heading nodes have no Tag, so selecting them leaves the current log shown.
            if (e.Node.Tag != null)
                LoadLog(e.Node.Name, (int)e.Node.Tag == 3);
        }

        /// <summary>
        /// Shows every logged message with a friend or in a circle, oldest first.
        /// </summary>
        private void LoadLog(string name, bool isGroup)
        {
            RTBRecord.Clear();
            MessageLog msgLog = new MessageLog(Application.StartupPath, conn.Username);
            DataSet ds = isGroup ? msgLog.GroupLog(name) : msgLog.UserLog(name);
            // Images from other senders are looked up under Activity, and the circle path adds a
            // Group segment. The user's own images are looked up under sendImage.
            string otherDir = isGroup ? Path.Combine(Application.StartupPath, "Users", "Group", conn.Username, "Activity") : Path.Combine(Application.StartupPath, "Users", conn.Username, "Activity");
            string ownDir = Path.Combine(Application.StartupPath, "Users", conn.Username, "sendImage");
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                bool mine = dr["senderusername"].ToString() == conn.Username;
                // senddate is stored with '@' in place of ':', so a stored time such as 9@05@07
                // becomes 9:05:07 before it is parsed. The user's own messages are titled with
                // auth.TrueName and shown in red, while other senders' messages use sendertruename
                // and are shown in blue.
                string title = (mine ? CC.code.FormAccess.auth.TrueName : dr["sendertruename"].ToString()) + "  " + Convert.ToDateTime(dr["senddate"].ToString().Replace("@", ":")).ToString("yyyy-MM-dd HH:mm:ss");
                frmSendMessage.AppendMsg(RTBRecord, title, mine ? Color.Red : Color.Blue, dr["message"].ToString(), dr["messageimg"].ToString(), dr["FontName"].ToString(), mine ? ownDir : otherDir);
            }
        }

        private void InitializeComponent()
        {
            this.tvList = new System.Windows.Forms.TreeView();
            this.RTBRecord = new IMLibrary.ExtRichTextBox.MyExtRichTextBox();
            this.plMidMid.SuspendLayout();
            this.SuspendLayout();
            // 
            // plMidMid
            // 
            this.plMidMid.Controls.Add(this.RTBRecord);
            this.plMidMid.Controls.Add(this.tvList);
            this.plMidMid.Size = new System.Drawing.Size(598, 400);
            // 
            // tvList
            // 
            this.tvList.Dock = System.Windows.Forms.DockStyle.Left;
            this.tvList.HideSelection = false;
            this.tvList.Name = "tvList";
            this.tvList.Size = new System.Drawing.Size(160, 400);
            this.tvList.TabIndex = 0;
            this.tvList.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvList_AfterSelect);
            // 
            // RTBRecord
            // 
            this.RTBRecord.BackColor = System.Drawing.Color.White;
            this.RTBRecord.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RTBRecord.HiglightColor = IMLibrary.ExtRichTextBox.RtfColor.White;
            this.RTBRecord.Name = "RTBRecord";
            this.RTBRecord.ReadOnly = true;
            this.RTBRecord.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.RTBRecord.TabIndex = 1;
            this.RTBRecord.Text = "";
            this.RTBRecord.TextColor = IMLibrary.ExtRichTextBox.RtfColor.Black;
            // 
            // frmSendMsgLog
            // 
            this.ClientSize = new System.Drawing.Size(600, 441);
            this.Name = "frmSendMsgLog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "消息记录";
            this.plMidMid.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TreeView tvList;
        private IMLibrary.ExtRichTextBox.MyExtRichTextBox RTBRecord;
    }
}
