/*
 * Lets the user edit one friend's remark name in a small modal dialog. The constructor fills in
 * the prompt and the current alias. OK writes the trimmed text onto the friend's RosterItem in
 * FormAccess.FriendList, sends it in a vCard set IQ addressed to the user's own JID, and redraws
 * that friend in the main window's roster tree. Cancel only closes the dialog, through its
 * DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using agsXMPP;
using agsXMPP.protocol.iq.roster;
using CC.code;
using CC.Config;

namespace CC.msgbox
{
    /// <summary>
    /// Edits the remark name of a friend. The alias is kept on the friend's roster item, where
    /// incoming messages read it, and saved on the server as FriendPersonal saves the remark (the
    /// roster brings it back at the next login).
    /// </summary>
    public class SetAliasName : CC.UI.Forms.ParentFrom
    {
        private Label label1;
        private TextBox tbAlias;
        private CC.UI.Misc.Button.Button btnOk;
        private CC.UI.Misc.Button.Button btnCancel;
        private string userName;

        public SetAliasName(string userName, string alias)
        {
            InitializeComponent();
            this.userName = userName;
            label1.Text = "请输入好友 " + userName + " 的备注姓名:";
            tbAlias.Text = alias;
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.tbAlias = new TextBox();
            this.btnOk = new CC.UI.Misc.Button.Button();
            this.btnCancel = new CC.UI.Misc.Button.Button();
            this.plMidMid.SuspendLayout();
            this.SuspendLayout();
            this.plMidMid.Controls.Add(this.btnCancel);
            this.plMidMid.Controls.Add(this.btnOk);
            this.plMidMid.Controls.Add(this.tbAlias);
            this.plMidMid.Controls.Add(this.label1);
            this.plMidMid.Size = new Size(278, 119);
            this.label1.AutoSize = true;
            this.label1.Location = new Point(20, 20);
            this.label1.Name = "label1";
            this.tbAlias.Location = new Point(22, 44);
            this.tbAlias.MaxLength = 20;
            this.tbAlias.Name = "tbAlias";
            this.tbAlias.Size = new Size(234, 21);
            this.btnOk.Caption = "确定";
            this.btnOk.Location = new Point(65, 83);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(64, 22);
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnCancel.Caption = "取消";
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(149, 83);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(64, 22);
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(280, 160);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SetAliasName";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "修改备注姓名";
            this.TitleName = "修改备注姓名";
            this.plMidMid.ResumeLayout(false);
            this.plMidMid.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The item is removed and added again, as the blacklist move does, so the tree shows
        /// the new name.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // If the name is missing from FriendList, nothing is changed or sent, but the dialog
            // still closes with OK.
            if (FormAccess.FriendList.ContainsKey(userName))
            {
                RosterItem ri = (RosterItem)FormAccess.FriendList[userName];
                ri.Alias = tbAlias.Text.Trim();
                agsXMPP.protocol.iq.vcard.Vcard vc = new agsXMPP.protocol.iq.vcard.Vcard();
                vc.Remark = ri.Alias;
                // Value carries the friend's user name beside the remark, because the IQ itself is
                // addressed to the user's own JID.
                vc.Value = userName;
                agsXMPP.protocol.iq.vcard.VcardIq vi = new agsXMPP.protocol.iq.vcard.VcardIq(agsXMPP.protocol.client.IqType.set, FormAccess.xmlConn.MyJID);
                vi.Vcard = vc;
                FormAccess.xmlConn.Send(vi);
                // The main window is found through the handle in ClassName.Default, with
                // FormAccess.defaultFrom as the fallback. If neither is found, only the roster
                // tree stays unchanged.
                frmDefault frm = (frmDefault)Control.FromHandle((IntPtr)ClassName.Default) ?? FormAccess.defaultFrom;
                if (frm != null)
                {
                    frm.friendList1.rosterControl.RemoveRosterItem(new Jid(userName.Trim() + "@localhost"));
                    frm.friendList1.rosterControl.AddRosterItem(ri, FormAccess.xmlConn.Username);
                }
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}
