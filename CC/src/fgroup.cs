/*
 * The constructor reads the main form's roster tree and fills cbGroup and groupIds side by side,
 * so the same index addresses a group's name and its id. On OK, the form builds a submit data
 * form: an "sh" field carries the user name and the chosen group id, and a hidden "msg" field is
 * added when needed. It sends this as a set IQ to the own JID and closes without waiting for the
 * reply.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using agsXMPP.protocol.x.data;

namespace CC
{
    /// <summary>
    /// Adds a user as a friend: pick one of the own contact groups and, when the user asks for
    /// it, type a verification message. The request goes out like the other friend actions, a
    /// search form whose "sh" field is labelled "addFriend", with the group in GroupId (none when
    /// the user has no group yet); the new friend comes back as a roster message.
    /// </summary>
    public class fgroup : CC.UI.Forms.ParentFrom
    {
        private UserObj user;
        private bool needValidate;
        /// <summary>
        /// Group ids in the order of cbGroup's items.
        /// </summary>
        private List<string> groupIds = new List<string>();

        public fgroup(UserObj user, bool needValidate)
        {
            this.user = user;
            this.needValidate = needValidate;
            InitializeComponent();
            this.TitleName = "添加好友";
            lblUserName.Text = user.UserName;
            int header;
            // The header is used as an index into the shared image list. A non-numeric header, or
            // one at or past the list's count, leaves the picture empty.
            if (int.TryParse(user.Header, out header) && header < CC.code.FormAccess.imgList.Images.Count)
                picHeader.Image = CC.code.FormAccess.imgList.Images[header];
            // The label and text box are shown only when verification is needed, matching btnOk,
            // which adds the "msg" field only in that case.
            lblMsg.Visible = tbMsg.Visible = needValidate;
            // Finds the main form first through the window handle stored in
            // Config.ClassName.Default, then falls back to FormAccess.defaultFrom. If neither is
            // found, the group list stays empty.
            frmDefault frm = Control.FromHandle(new IntPtr(CC.Config.ClassName.Default)) as frmDefault;
            if (frm == null)
                frm = CC.code.FormAccess.defaultFrom;
            if (frm != null)
            {
                foreach (TreeNode node in frm.friendList1.rosterControl.treeView.Nodes)
                {
                    agsXMPP.ui.roster.RosterNode group = node as agsXMPP.ui.roster.RosterNode;
                    // Only top-level RosterNode entries count as groups, and the two excluded
                    // names are never offered. Both lists grow together here, which keeps their
                    // orders aligned.
                    if (group != null && group.Name != "陌生人" && group.Name != "黑名单")
                    {
                        cbGroup.Items.Add(group.Name);
                        groupIds.Add(group.GroupId);
                    }
                }
            }
            // With no groups, SelectedIndex stays -1 and btnOk sends the request without a
            // GroupId.
            if (cbGroup.Items.Count > 0)
                cbGroup.SelectedIndex = 0;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            agsXMPP.protocol.iq.search.SearchIq iq = new agsXMPP.protocol.iq.search.SearchIq();
            Data data = new Data(XDataFormType.submit);
            Field f = new Field("sh", "addFriend", FieldType.text_single);
            f.Value = user.UserName;
            if (cbGroup.SelectedIndex >= 0)
                f.GroupId = groupIds[cbGroup.SelectedIndex];
            data.AddField(f);
            if (needValidate)
            {
                f = new Field("msg", "msg", FieldType.hidden);
                // The verification text goes out as typed and may be empty; the designer caps it
                // at 100 characters.
                f.Value = tbMsg.Text;
                data.AddField(f);
            }
            iq.Query.Data = data;
            // The request is addressed to the own JID, not to the friend, so the server acts on
            // it.
            iq.To = CC.code.FormAccess.xmlConn.MyJID;
            iq.Type = agsXMPP.protocol.client.IqType.set;
            CC.code.FormAccess.xmlConn.Send(iq);
            // Only a verification request gets a confirmation box. Either way the form closes
            // right after Send.
            if (needValidate)
                MessageBox.Show("验证请求已发送,请等待对方确认!");
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.picHeader = new System.Windows.Forms.PictureBox();
            this.lblUserName = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cbGroup = new System.Windows.Forms.ComboBox();
            this.lblMsg = new System.Windows.Forms.Label();
            this.tbMsg = new System.Windows.Forms.TextBox();
            this.btnOk = new CC.UI.Misc.Button.Button();
            this.btnCancel = new CC.UI.Misc.Button.Button();
            this.plMidMid.SuspendLayout();
            this.SuspendLayout();
            // 
            // plMidMid
            // 
            this.plMidMid.Controls.Add(this.picHeader);
            this.plMidMid.Controls.Add(this.lblUserName);
            this.plMidMid.Controls.Add(this.label1);
            this.plMidMid.Controls.Add(this.cbGroup);
            this.plMidMid.Controls.Add(this.lblMsg);
            this.plMidMid.Controls.Add(this.tbMsg);
            this.plMidMid.Controls.Add(this.btnOk);
            this.plMidMid.Controls.Add(this.btnCancel);
            this.plMidMid.Size = new System.Drawing.Size(320, 220);
            // 
            // picHeader
            // 
            this.picHeader.Location = new System.Drawing.Point(16, 12);
            this.picHeader.Name = "picHeader";
            this.picHeader.Size = new System.Drawing.Size(40, 40);
            this.picHeader.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new System.Drawing.Point(66, 26);
            this.lblUserName.Name = "lblUserName";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 66);
            this.label1.Name = "label1";
            this.label1.Text = "分组:";
            // 
            // cbGroup
            // 
            this.cbGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbGroup.Location = new System.Drawing.Point(66, 62);
            this.cbGroup.Name = "cbGroup";
            this.cbGroup.Size = new System.Drawing.Size(160, 20);
            this.cbGroup.TabIndex = 0;
            // 
            // lblMsg
            // 
            this.lblMsg.AutoSize = true;
            this.lblMsg.Location = new System.Drawing.Point(16, 96);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Text = "对方需要验证,请输入验证信息:";
            // 
            // tbMsg
            // 
            this.tbMsg.Location = new System.Drawing.Point(16, 116);
            this.tbMsg.MaxLength = 100;
            this.tbMsg.Multiline = true;
            this.tbMsg.Name = "tbMsg";
            this.tbMsg.Size = new System.Drawing.Size(288, 60);
            this.tbMsg.TabIndex = 1;
            // 
            // btnOk
            // 
            this.btnOk.Caption = "确定";
            this.btnOk.Location = new System.Drawing.Point(176, 188);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(60, 22);
            this.btnOk.TabIndex = 2;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Caption = "取消";
            this.btnCancel.Location = new System.Drawing.Point(244, 188);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(60, 22);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // fgroup
            // 
            this.ClientSize = new System.Drawing.Size(322, 261);
            this.MaximizeBox = false;
            this.Name = "fgroup";
            this.Text = "添加好友";
            this.plMidMid.ResumeLayout(false);
            this.plMidMid.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PictureBox picHeader;
        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbGroup;
        private System.Windows.Forms.Label lblMsg;
        private System.Windows.Forms.TextBox tbMsg;
        private CC.UI.Misc.Button.Button btnOk;
        private CC.UI.Misc.Button.Button btnCancel;
    }
}
