/*
 * Shows an incoming XMPP message as a join request and lets the user approve or refuse it, sending
 * the answer over the shared connection CC.code.FormAccess.xmlConn. The constructor fills the
 * labels from the message and keeps the two ids that every answer carries. The radio button clicks
 * lock or unlock the reason box, and OK builds a SearchIq holding a submitted data form, checks
 * the connection, sends it and closes. Cancel closes without sending, and clicking the user name
 * opens or signals a profile window tracked in Util.PersonalForms.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using agsXMPP.protocol.iq.auth;

namespace CC.msgbox
{
    /// <summary>
    /// AddGroup 的摘要说明。
    /// </summary>
    public class AddGroup : CC.UI.Forms.ParentFrom
    {
        /// <summary>
        /// Starts disabled and read-only from InitializeComponent; rbRefusal_Click unlocks it,
        /// rbYes_Click locks it again, and its text is read only in the refusal branch.
        /// </summary>
        private System.Windows.Forms.TextBox tbRefusal;
        private System.Windows.Forms.RadioButton rbRefusal;
        /// <summary>
        /// Starts checked and shares the plMidMid parent with rbRefusal, so exactly one of the two
        /// is checked and OK with no other input sends an approval.
        /// </summary>
        private System.Windows.Forms.RadioButton rbYes;
        private System.Windows.Forms.TextBox tbMsg;
        private System.Windows.Forms.Label lblMsg;
        private System.Windows.Forms.Label lblUserNam;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.Label label1;
        private CC.UI.Misc.Button.Button btnCancel;
        private CC.UI.Misc.Button.Button btnOk;
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Set once in the constructor from msg.auth.Username and used as the key into
        /// Util.PersonalForms.
        /// </summary>
        public string username;
        private string GId = "";
        private string FId = "";
        Auth auth;
        private frmDefault frm;
        public AddGroup(agsXMPP.protocol.client.Message msg, frmDefault frm)
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
            // tbMsg is multiline and read-only, so the message body is shown but cannot be changed
            // before answering.
            tbMsg.Text = msg.Body;
            this.frm = frm;
            // username is also the key used to look up the profile window in lblUserNam_Click.
            username = lblUserNam.Text =msg.auth.Username;
            // msg.To.User is shown as the circle in the prompt.
            lblMsg.Text = "请求加入商圈(" + msg.To.User + ")。";
           
            // GId and FId are sent back in the answer as gid and fuid. They stay empty strings
            // until they are set here.
            GId = msg.From.User;
            FId = msg.ReceverId;
        }
        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // disposing is true only when called through Dispose(); from a finalizer only the base
            // cleanup runs.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddGroup));
			this.tbRefusal = new System.Windows.Forms.TextBox();
			this.rbRefusal = new System.Windows.Forms.RadioButton();
			this.rbYes = new System.Windows.Forms.RadioButton();
			this.tbMsg = new System.Windows.Forms.TextBox();
			this.lblMsg = new System.Windows.Forms.Label();
			this.lblUserNam = new System.Windows.Forms.Label();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.label1 = new System.Windows.Forms.Label();
			this.btnOk = new CC.UI.Misc.Button.Button();
			this.btnCancel = new CC.UI.Misc.Button.Button();
			this.plMidMid.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			this.SuspendLayout();
			// 
			// plMidMid
			// 
			this.plMidMid.Controls.Add(this.btnCancel);
			this.plMidMid.Controls.Add(this.btnOk);
			this.plMidMid.Controls.Add(this.label1);
			this.plMidMid.Controls.Add(this.tbRefusal);
			this.plMidMid.Controls.Add(this.rbRefusal);
			this.plMidMid.Controls.Add(this.rbYes);
			this.plMidMid.Controls.Add(this.tbMsg);
			this.plMidMid.Controls.Add(this.lblMsg);
			this.plMidMid.Controls.Add(this.lblUserNam);
			this.plMidMid.Controls.Add(this.pictureBox2);
			this.plMidMid.Size = new System.Drawing.Size(348, 289);
			// 
			// tbRefusal
			// 
			this.tbRefusal.Enabled = false;
			this.tbRefusal.Location = new System.Drawing.Point(36, 215);
			this.tbRefusal.Name = "tbRefusal";
			this.tbRefusal.ReadOnly = true;
			this.tbRefusal.Size = new System.Drawing.Size(269, 21);
			this.tbRefusal.TabIndex = 17;
			// 
			// rbRefusal
			// 
			this.rbRefusal.AutoSize = true;
			this.rbRefusal.Location = new System.Drawing.Point(23, 193);
			this.rbRefusal.Name = "rbRefusal";
			this.rbRefusal.Size = new System.Drawing.Size(47, 16);
			this.rbRefusal.TabIndex = 16;
			this.rbRefusal.Text = "拒绝";
			this.rbRefusal.UseVisualStyleBackColor = true;
			this.rbRefusal.Click += new System.EventHandler(this.rbRefusal_Click);
			// 
			// rbYes
			// 
			this.rbYes.AutoSize = true;
			this.rbYes.Checked = true;
			this.rbYes.Location = new System.Drawing.Point(23, 162);
			this.rbYes.Name = "rbYes";
			this.rbYes.Size = new System.Drawing.Size(47, 16);
			this.rbYes.TabIndex = 15;
			this.rbYes.TabStop = true;
			this.rbYes.Text = "同意";
			this.rbYes.UseVisualStyleBackColor = true;
			this.rbYes.Click += new System.EventHandler(this.rbYes_Click);
			// 
			// tbMsg
			// 
			this.tbMsg.Location = new System.Drawing.Point(82, 76);
			this.tbMsg.Multiline = true;
			this.tbMsg.Name = "tbMsg";
			this.tbMsg.ReadOnly = true;
			this.tbMsg.Size = new System.Drawing.Size(223, 81);
			this.tbMsg.TabIndex = 13;
			// 
			// lblMsg
			// 
			this.lblMsg.AutoSize = true;
			this.lblMsg.Location = new System.Drawing.Point(80, 36);
			this.lblMsg.Name = "lblMsg";
			this.lblMsg.Size = new System.Drawing.Size(149, 12);
			this.lblMsg.TabIndex = 12;
			this.lblMsg.Text = "请求加入商圈。附加信息：";
			// 
			// lblUserNam
			// 
			this.lblUserNam.AutoSize = true;
			this.lblUserNam.Location = new System.Drawing.Point(80, 11);
			this.lblUserNam.Name = "lblUserNam";
			this.lblUserNam.Size = new System.Drawing.Size(41, 12);
			this.lblUserNam.TabIndex = 11;
			this.lblUserNam.Text = "label1";
			this.lblUserNam.Click += new System.EventHandler(this.lblUserNam_Click);
			// 
			// pictureBox2
			// 
			this.pictureBox2.Location = new System.Drawing.Point(24, 11);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(50, 50);
			this.pictureBox2.TabIndex = 10;
			this.pictureBox2.TabStop = false;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(82, 55);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(59, 12);
			this.label1.TabIndex = 20;
			this.label1.Text = "附加信息:";
			// 
			// btnOk
			// 
			this.btnOk.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOk.BackgroundImage")));
			this.btnOk.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnOk.Caption = "确定";
			this.btnOk.DialogResult = System.Windows.Forms.DialogResult.None;
			this.btnOk.ImageTransparentColor = System.Drawing.Color.FromArgb(255, 0, 255);
			this.btnOk.Location = new System.Drawing.Point(165, 252);
			this.btnOk.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnOk.MouseDownImage")));
			this.btnOk.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("btnOk.MouseMoveImage")));
			this.btnOk.Name = "btnOk";
			this.btnOk.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnOk.NormalImage")));
			this.btnOk.Size = new System.Drawing.Size(64, 22);
			this.btnOk.TabIndex = 21;
			this.btnOk.ToolTip = null;
			this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.BackgroundImage")));
			this.btnCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnCancel.Caption = "取消";
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.None;
			this.btnCancel.ImageTransparentColor = System.Drawing.Color.FromArgb(255, 0, 255);
			this.btnCancel.Location = new System.Drawing.Point(241, 252);
			this.btnCancel.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.MouseDownImage")));
			this.btnCancel.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.MouseMoveImage")));
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.NormalImage")));
			this.btnCancel.Size = new System.Drawing.Size(64, 22);
			this.btnCancel.TabIndex = 22;
			this.btnCancel.ToolTip = null;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// AddGroup
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.ClientSize = new System.Drawing.Size(350, 330);
			this.Name = "AddGroup";
			this.plMidMid.ResumeLayout(false);
			this.plMidMid.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// This builds and sends the same answer as btnOk_Click, with the same connection check.
        /// </summary>
        private void lblOK_Click(object sender, System.EventArgs e)
        {
            // The branch depends only on rbYes; the else branch therefore means rbRefusal is
            // checked.
            if (rbYes.Checked)
            {
                agsXMPP.protocol.client.IQ iq = null;
                iq = new agsXMPP.protocol.iq.search.SearchIq(agsXMPP.protocol.client.IqType.set);
                agsXMPP.protocol.x.data.Data xdata = new agsXMPP.protocol.x.data.Data(agsXMPP.protocol.x.data.XDataFormType.submit);
                agsXMPP.protocol.x.data.Field f = new agsXMPP.protocol.x.data.Field("fuid", "fuid", agsXMPP.protocol.x.data.FieldType.hidden);
                f.Value = this.FId;
                xdata.AddField(f);

                f = new agsXMPP.protocol.x.data.Field("gid", "gid", agsXMPP.protocol.x.data.FieldType.hidden);
                f.Value = this.GId;
                xdata.AddField(f);


                ((agsXMPP.protocol.iq.search.SearchIq)iq).Query.Data = xdata;
                iq.To = CC.code.FormAccess.xmlConn.MyJID;
                if (CC.code.FormAccess.xmlConn.XmppConnectionState != agsXMPP.XmppConnectionState.Connected)
                {
                    MessageBox msg = new MessageBox("请您先登录服务器!");
                    msg.ShowDialog();
                    return;
                }
                CC.code.FormAccess.xmlConn.Send(iq);
            }
            else
            {
                // Same refusal form as in btnOk_Click, including the msg field taken from
                // tbRefusal.
                agsXMPP.protocol.client.IQ iq = null;
                iq = new agsXMPP.protocol.iq.search.SearchIq(agsXMPP.protocol.client.IqType.error);
                agsXMPP.protocol.x.data.Data xdata = new agsXMPP.protocol.x.data.Data(agsXMPP.protocol.x.data.XDataFormType.submit);
                agsXMPP.protocol.x.data.Field f = new agsXMPP.protocol.x.data.Field("fuid", "fuid", agsXMPP.protocol.x.data.FieldType.hidden);
                f.Value = this.FId;
                xdata.AddField(f);

                f = new agsXMPP.protocol.x.data.Field("gid", "gid", agsXMPP.protocol.x.data.FieldType.hidden);
                f.Value = this.GId;
                xdata.AddField(f);

                f = new agsXMPP.protocol.x.data.Field("msg", "msg", agsXMPP.protocol.x.data.FieldType.hidden);
                f.Value = this.tbRefusal.Text;
                xdata.AddField(f);

                ((agsXMPP.protocol.iq.search.SearchIq)iq).Query.Data = xdata;
                iq.To = CC.code.FormAccess.xmlConn.MyJID;
                if (CC.code.FormAccess.xmlConn.XmppConnectionState != agsXMPP.XmppConnectionState.Connected)
                {
                    MessageBox msg = new MessageBox("请您先登录服务器!");
                    msg.ShowDialog();
                    return;
                }
                CC.code.FormAccess.xmlConn.Send(iq);
            }

            this.Close();
        }

        /// <summary>
        /// Returns tbRefusal to its designer state: Enabled false and ReadOnly true.
        /// </summary>
        private void rbYes_Click(object sender, System.EventArgs e)
        {
            // Any reason already typed is left in place; the approval branch never reads it.
            this.tbRefusal.ReadOnly = true;
            this.tbRefusal.Enabled = false;
        }

        private void rbRefusal_Click(object sender, System.EventArgs e)
        {
            // The reason box becomes editable, but its text is sent only when this button is
            // checked at OK.
            this.tbRefusal.ReadOnly = false;
            this.tbRefusal.Visible = true;
            this.tbRefusal.ReadOnly = false;
            this.tbRefusal.Enabled = true;
        }

        private void btnOk_Click(object sender, System.EventArgs e)
        {
            // Reading Checked here decides the IQ type: checked gives set, otherwise error.
            if (rbYes.Checked)
            {
                agsXMPP.protocol.client.IQ iq = null;
                // An approval is an IQ of type set that carries fuid and gid as hidden fields of a
                // submitted data form.
                iq = new agsXMPP.protocol.iq.search.SearchIq(agsXMPP.protocol.client.IqType.set);
                agsXMPP.protocol.x.data.Data xdata = new agsXMPP.protocol.x.data.Data(agsXMPP.protocol.x.data.XDataFormType.submit);
                // Field takes the variable name, the label and the field type; fuid is filled from
                // FId, which came from msg.ReceverId, so a message whose ReceverId is "u1" yields
                // fuid "u1".
                agsXMPP.protocol.x.data.Field f = new agsXMPP.protocol.x.data.Field("fuid", "fuid", agsXMPP.protocol.x.data.FieldType.hidden);
                f.Value = this.FId;
                xdata.AddField(f);

                // gid is filled from GId, taken from msg.From.User in the constructor; fuid comes
                // first, then gid, in both branches.
                f = new agsXMPP.protocol.x.data.Field("gid", "gid", agsXMPP.protocol.x.data.FieldType.hidden);
                f.Value = this.GId;
                xdata.AddField(f);


                ((agsXMPP.protocol.iq.search.SearchIq)iq).Query.Data = xdata;
                // The IQ is addressed to the user's own JID on the shared connection, not to the
                // requester.
                iq.To = CC.code.FormAccess.xmlConn.MyJID;
                if (CC.code.FormAccess.xmlConn.XmppConnectionState != agsXMPP.XmppConnectionState.Connected)
                {
                    MessageBox msg = new MessageBox("请您先登录服务器!");
                    msg.ShowDialog();
                    return;
                }
                // Send only queues the IQ on the shared connection; no reply is awaited, and the
                // dialog closes right after.
                CC.code.FormAccess.xmlConn.Send(iq);
            }
            else
            {
                agsXMPP.protocol.client.IQ iq = null;
                // A refusal goes out as an IQ of type error instead of set; the type is what tells
                // the two answers apart, since both carry the same fuid and gid fields.
                iq = new agsXMPP.protocol.iq.search.SearchIq(agsXMPP.protocol.client.IqType.error);
                agsXMPP.protocol.x.data.Data xdata = new agsXMPP.protocol.x.data.Data(agsXMPP.protocol.x.data.XDataFormType.submit);
                agsXMPP.protocol.x.data.Field f = new agsXMPP.protocol.x.data.Field("fuid", "fuid", agsXMPP.protocol.x.data.FieldType.hidden);
                f.Value = this.FId;
                xdata.AddField(f);

                f = new agsXMPP.protocol.x.data.Field("gid", "gid", agsXMPP.protocol.x.data.FieldType.hidden);
                f.Value = this.GId;
                xdata.AddField(f);

                // Only the refusal carries this third field; the approval form has just fuid and
                // gid.
                f = new agsXMPP.protocol.x.data.Field("msg", "msg", agsXMPP.protocol.x.data.FieldType.hidden);
                // This is sent even when the box is empty, so the server then gets an empty
                // reason.
                f.Value = this.tbRefusal.Text;
                xdata.AddField(f);

                ((agsXMPP.protocol.iq.search.SearchIq)iq).Query.Data = xdata;
                iq.To = CC.code.FormAccess.xmlConn.MyJID;
                // The connection is checked only after the IQ is built. When it fails, the method
                // returns before Close, so the dialog stays open for another try.
                if (CC.code.FormAccess.xmlConn.XmppConnectionState != agsXMPP.XmppConnectionState.Connected)
                {
                    MessageBox msg = new MessageBox("请您先登录服务器!");
                    msg.ShowDialog();
                    return;
                }
                CC.code.FormAccess.xmlConn.Send(iq);
            }
            // Reached only after a successful Send in either branch; a failed connection check
            // returned earlier.
            this.Close();
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // Closing here sends no answer to the server.
            this.Close();
        }

        private void lblCancel_Click(object sender, System.EventArgs e)
        {

        }

        private void lblUserNam_Click(object sender, EventArgs e)
        {

            // There is at most one profile window per user. Its handle is kept in
            // Util.PersonalForms under the username, and an existing window is sent message -100
            // instead of a second one being opened.
            if (Util.PersonalForms.ContainsKey(username))
            {
                // The stored entry is cast back to IntPtr so SendMessage can address the existing
                // window with -100 and zero parameters.
                CC.Common.Win32.SendMessage((IntPtr)Util.PersonalForms[username], -100, 0, 0);
            }
            else
            {
                // The profile window gets the same shared connection and the username shown in
                // lblUserNam.
                CC.Personal.FriendPersonal dlgP = new CC.Personal.FriendPersonal(CC.code.FormAccess.xmlConn,username);
                // Reading Handle creates the window handle, so it can be stored before Show.
                Util.PersonalForms.Add(username, dlgP.Handle);
                // Show is modeless, so this dialog stays usable while the profile window is open.
                dlgP.Show();
            }
        }
    }
}
