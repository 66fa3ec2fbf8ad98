/*
 * Sends a request to join a circle that needs verification, then reports the server's answer and
 * closes. btnOk_Click first checks that the XMPP connection is online. It builds a submit data
 * form holding the circle id and the typed message, and sends it as a search IQ through IqGrabber
 * with OnAddGroupResult as the callback. OnAddGroupResult may run off the UI thread, so it first
 * moves itself onto the form's thread. It then turns the reply's FORM_TYPE field into one of four
 * messages and closes the form whatever the outcome.
 */
using System;
using System.Windows.Forms;
using agsXMPP.protocol.x.data;

namespace CC
{
    /// <summary>
    /// Asks to join a circle that wants verification: the same join request frmSeardUser sends
    /// for an open circle, with the typed text in an extra "msg" field for the circle's managers.
    /// </summary>
    public class frmGroupVerification : CC.UI.Forms.ParentFrom
    {
        /// <summary>
        /// Circle id, set once by the constructor and sent as the value of the "sh" field.
        /// </summary>
        private string groupId;

        public frmGroupVerification(string groupId)
        {
            this.groupId = groupId;
            InitializeComponent();
            this.TitleName = "加入商圈";
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Without an online connection nothing is sent; the user is asked to log in and the
            // form stays open so the text can be sent later.
            if (CC.code.FormAccess.xmlConn.XmppConnectionState != agsXMPP.XmppConnectionState.OnLine)
            {
                new CC.msgbox.MessageBox("请您先登录服务器!").ShowDialog();
                return;
            }
            agsXMPP.protocol.iq.search.SearchIq iq = new agsXMPP.protocol.iq.search.SearchIq();
            Data xdata = new Data(XDataFormType.submit);
            // The field variable "sh" carries the action name; its value is the circle id.
            Field f = new Field("sh", "addGroup", FieldType.list_single);
            f.Value = groupId;
            xdata.AddField(f);
            // The typed text goes along as a hidden "msg" field next to the circle id.
            f = new Field("msg", "msg", FieldType.hidden);
            f.Value = tbMsg.Text;
            xdata.AddField(f);
            iq.Query.Data = xdata;
            iq.To = CC.code.FormAccess.xmlConn.MyJID;
            iq.Type = (agsXMPP.protocol.client.IqType)16;
            CC.code.FormAccess.xmlConn.IqGrabber.SendIq(iq, new agsXMPP.IqCB(OnAddGroupResult), null);
            // Disabled so a second click cannot send a second request; it is never enabled again
            // because every reply closes the form.
            btnOk.Enabled = false;
        }

        /// <summary>
        /// FORM_TYPE "-2" means the request went to the managers, "-1" already a member, above 0
        /// joined and "0" failed, as frmSeardUser reads it for an open circle.
        /// </summary>
        private void OnAddGroupResult(object sender, agsXMPP.protocol.client.IQ iq, object data)
        {
            // The IQ callback can arrive on the connection's thread, so BeginInvoke re-enters this
            // method on the form's thread before any control is touched.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new agsXMPP.IqCB(OnAddGroupResult), new object[] { sender, iq, data });
                return;
            }
            Data xdata = iq.Query is agsXMPP.protocol.iq.search.Search ? (iq.Query as agsXMPP.protocol.iq.search.Search).Data : null;
            // A reply with no search query, no data form or no FORM_TYPE field counts as "0",
            // which is reported as failure; for example "12" is numeric and above 0, so it reports
            // success.
            string code = xdata != null && xdata.GetField("FORM_TYPE") != null ? xdata.GetField("FORM_TYPE").Value : "0";
            if (code == "-2")
                MessageBox.Show("验证信息已发送,请等待商圈管理员审核!");
            else if (code == "-1")
                MessageBox.Show("您已经加入该商圈!");
            else if (Web.Common.Utils.IsNumeric(code) && Convert.ToInt32(code) > 0)
                MessageBox.Show("添加成功!");
            else
                MessageBox.Show("添加失败!");
            // Every outcome, failure included, closes the form.
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.tbMsg = new System.Windows.Forms.TextBox();
            this.btnOk = new CC.UI.Misc.Button.Button();
            this.btnCancel = new CC.UI.Misc.Button.Button();
            this.plMidMid.SuspendLayout();
            this.SuspendLayout();
            // 
            // plMidMid
            // 
            this.plMidMid.Controls.Add(this.label1);
            this.plMidMid.Controls.Add(this.tbMsg);
            this.plMidMid.Controls.Add(this.btnOk);
            this.plMidMid.Controls.Add(this.btnCancel);
            this.plMidMid.Size = new System.Drawing.Size(320, 180);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 14);
            this.label1.Name = "label1";
            this.label1.Text = "该商圈需要验证,请输入验证信息:";
            // 
            // tbMsg
            // 
            this.tbMsg.Location = new System.Drawing.Point(16, 36);
            this.tbMsg.MaxLength = 100;
            this.tbMsg.Multiline = true;
            this.tbMsg.Name = "tbMsg";
            this.tbMsg.Size = new System.Drawing.Size(288, 96);
            this.tbMsg.TabIndex = 0;
            // 
            // btnOk
            // 
            this.btnOk.Caption = "发送";
            this.btnOk.Location = new System.Drawing.Point(176, 146);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(60, 22);
            this.btnOk.TabIndex = 1;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Caption = "取消";
            this.btnCancel.Location = new System.Drawing.Point(244, 146);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(60, 22);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmGroupVerification
            // 
            this.ClientSize = new System.Drawing.Size(322, 221);
            this.MaximizeBox = false;
            this.Name = "frmGroupVerification";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "加入商圈";
            this.plMidMid.ResumeLayout(false);
            this.plMidMid.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbMsg;
        private CC.UI.Misc.Button.Button btnOk;
        private CC.UI.Misc.Button.Button btnCancel;
    }
}
