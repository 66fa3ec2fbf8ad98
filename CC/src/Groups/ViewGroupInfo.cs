/*
 * A window that loads a group's details by sending a vCard get for the group id. It shows them on
 * two stacked pages, GroupInfo and GroupSet, and sends edits back as a vCard set. Both replies
 * come back through callbacks that re-enter the UI thread. isUpdate and the Apply button track
 * unsaved changes, and isApply tells the save reply whether to stay open (Apply) or close (OK, or
 * saving on Cancel). Util.GroupInfoForms holds open windows by group id, and closing removes this
 * window from it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using agsXMPP.protocol.iq.vcard;
using agsXMPP.protocol.client;
using CC.code;
using CC.UI.Misc;
using CC.UI.Misc.Button;
using CC.Common.Model;

namespace CC.Groups
{
    /// <summary>
    /// 查看商圈资料
    /// </summary>
    public class ViewGroupInfo : CC.UI.Forms.ParentFrom
    {
        private CC.UI.Misc.RoundPanel roundPanel1;
        private CC.UI.Misc.Button.Button btnGroupSet;
        private CC.UI.Misc.Button.Button btnGroupInfo;
        private CC.Groups.Ctrl.GroupSet groupSet1;
        private CC.Groups.Ctrl.GroupInfo groupInfo1;

        /// <summary>
        /// The group id sent as the vCard target; it is also this window's key in
        /// Util.GroupInfoForms.
        /// </summary>
        string GId;
        /// <summary>
        /// The management level from the server's reply; above 0 means the target, description and
        /// join rule may be edited and sent.
        /// </summary>
        string IsManage = "0";
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private CC.UI.Misc.Button.Button btnOK;
        private CC.UI.Misc.Button.Button btnApply;
        private CC.UI.Misc.Button.Button btnCancel;
        /// <summary>
        /// 商圈资料是否更改过
        /// </summary>
        private bool isUpdate = false;
        /// <summary>
        /// True while an Apply save is pending, so that its success keeps the window open; when
        /// false, a successful save closes the window.
        /// </summary>
        private bool isApply = false;
        public ViewGroupInfo(string GId)
        {           
            InitializeComponent();
            this.GId = GId;
            // Page edits only enable Apply and set isUpdate; nothing is sent until Apply, OK or a
            // confirmed Cancel.
            groupInfo1.IsUpdate+=new CC.Groups.Ctrl.GroupInfo.Update(groupInfo1_IsUpdate);
            groupSet1.IsUpdate += new CC.Groups.Ctrl.GroupSet.Update(groupSet1_IsUpdate);
            VcardIq vq = new VcardIq();
            vq.Value = GId;
            vq.Type = agsXMPP.protocol.client.IqType.get;
            // Remove drops any callback already registered under this id before SendIq registers
            // VcardResult for it.
            packetId = vq.Id;
            if (FormAccess.xmlConn.IqGrabber != null)
                FormAccess.xmlConn.IqGrabber.Remove(packetId);
            FormAccess.xmlConn.IqGrabber.SendIq(vq, new agsXMPP.IqCB(VcardResult), null);
            this.Closing += new System.ComponentModel.CancelEventHandler(ViewGroupInfo_Closing);

        }

        private void ViewGroupInfo_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Drops this window's entry, keyed by GId, from the open-window list.
            Util.GroupInfoForms.Remove(GId);
        }

        private void groupSet1_Load(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Reassigned by each send, so it always names the most recent query.
        /// </summary>
        string packetId;
        /// <summary>
        /// 显示商圈资料
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="iq"></param>
        /// <param name="data"></param>
        private void VcardResult(object sender, IQ iq, object data)
        {
            // When the reply arrives off the UI thread, BeginInvoke reposts the same call onto
            // that thread before any control is touched.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new agsXMPP.IqCB(VcardResult), sender, iq, data);
                return;
            }
            // Error replies, and results without a vCard, are ignored and leave the pages
            // unfilled.
            if (iq.Type == IqType.result)
            {
                Vcard vc = iq.Vcard;
                if (vc == null)
                {
                    return;
                }
                CC.Common.Model.BusinessDistrict model = new BusinessDistrict();
                model.Name = vc.CompanyName;
                model.Num = vc.HeaderNum;
                model.Descript = vc.Description;
                // The group's settings travel in vCard fields: Age carries IsManage, Job carries
                // IsShield, HomeAddress the target and JobSet the join rule. Update writes them
                // back through the same fields.
                IsManage = model.IsManage = vc.Age;
                model.IsShield = vc.Job;
                model.Target = vc.HomeAddress;
                model.UserName = vc.Fullname;
                model.Authentication = vc.JobSet;
                // A level of 0, or a missing Age, binds the texts read-only.
                if (Convert.ToInt32(model.IsManage) > 0)
                {
                    groupInfo1.Bind(model, false);
                }
                else
                {
                    groupInfo1.Bind(model, true);
                }
                groupSet1.Set(model);
                this.Refresh();
                // These are cleared after Bind and Set because filling the pages raises their
                // change events, which would otherwise mark the form as edited.
                btnApply.Enabled = false;
                isUpdate = false;
            }
        }
        /// <summary>
        /// 显示群资料界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnGroupInfo_Click(object sender, EventArgs e)
        {
            groupInfo1.Visible = true;
            groupSet1.Visible = false;
        }
        /// <summary>
        /// 显示群设置界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnGroupSet_Click(object sender, EventArgs e)
        {
            groupInfo1.Visible = false;
            groupSet1.Visible = true;
        }
        /// <summary>
        /// 群资料界面有修改
        /// </summary>
        public void groupInfo1_IsUpdate()
        {
            btnApply.Enabled = true;
            isUpdate = true;
        }
        /// <summary>
        /// 群设置界面有修改
        /// </summary>
        public void groupSet1_IsUpdate()
        {
            btnApply.Enabled = true;
            isUpdate = true;
        }
        /// <summary>
        /// 更新商圈资料
        /// </summary>
        private void Update()
        {
            Vcard vcard = new Vcard();
            BusinessDistrict model;
            // A manager sends the target, description, join rule and shield; anyone else sends
            // only the shield, and the other fields stay unset.
            if (Convert.ToInt32(IsManage) > 0)
            {
                model = groupInfo1.Get();
                vcard.HomeAddress = model.Target;
                vcard.Description = model.Descript;
                model = groupSet1.Get();
                vcard.JobSet = model.Authentication;
                vcard.Job = model.IsShield;
            }
            else
            {
                model = groupSet1.Get();
                vcard.Job = model.IsShield;
            }
            // The level read earlier is sent back unchanged in Age.
            vcard.Age = IsManage;

            VcardIq vq = new VcardIq();
            vq.Value = GId;
            vq.Type = agsXMPP.protocol.client.IqType.set;
            packetId = vq.Id;
            vq.Vcard = vcard;

            if (FormAccess.xmlConn.IqGrabber != null)
                FormAccess.xmlConn.IqGrabber.Remove(packetId);
            FormAccess.xmlConn.IqGrabber.SendIq(vq, new agsXMPP.IqCB(VcardUpdateResult), null);
        }
        /// <summary>
        /// 显示资料更新结果
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="iq"></param>
        /// <param name="data"></param>
        private void VcardUpdateResult(object sender, IQ iq, object data)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new agsXMPP.IqCB(VcardUpdateResult), sender, iq, data);
                return;
            }
            // Success after Apply keeps the window open with Apply disabled; success after OK, or
            // after Cancel's save, closes it.
            if (iq.Type == IqType.result)
            {
                if (isApply == false)
                {
                    this.Close();
                }
                else
                {
                    btnApply.Enabled = false;
                    isUpdate = false;
                    isApply = false;
                }
            }
            else
            {
                // On failure the edits stay on the pages and Apply is enabled again, so the user
                // can retry.
                isApply = false;
                btnApply.Enabled = true;
                CC.msgbox.MessageBox msgBox = new CC.msgbox.MessageBox("保存失败!");
                msgBox.ShowDialog();
            }
        }

        private void plMidMid_Paint(object sender, PaintEventArgs e)
        {

        }
        /// <summary>
        /// 保存商圈资料
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnApply_Click(object sender, EventArgs e)
        {
            if (FormAccess.xmlConn.XmppConnectionState != agsXMPP.XmppConnectionState.Connected)
            {
                CC.msgbox.MessageBox msgBox = new CC.msgbox.MessageBox("请您先登录服务器!");
                msgBox.ShowDialog();
                return;
            }
            // Set before sending so the reply knows to stay open; disabling Apply stops a second
            // save while this one is pending.
            isApply = true;
            btnApply.Enabled = false;
            Update();
        }
        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Unsaved edits prompt a save, and declining closes the window without sending.
            if (isUpdate)
            {
                CC.msgbox.MsgConfimBox box = new CC.msgbox.MsgConfimBox("您已经对设置做了修改,是否保存?");
                if (box.ShowDialog() == DialogResult.OK)
                {
                    if (FormAccess.xmlConn.XmppConnectionState != agsXMPP.XmppConnectionState.Connected)
                    {
                        CC.msgbox.MessageBox msgBox = new CC.msgbox.MessageBox("请您先登录服务器!");
                        msgBox.ShowDialog();
                        return;
                    }
                    // There is no close here: VcardUpdateResult closes the window on success when
                    // isApply is false.
                    Update();
                }
                else
                {
                    this.Close();
                }
            }
            else
            {
                this.Close();
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The connection is checked even when there is nothing to save, so OK while offline
            // shows the message and leaves the window open.
            if (FormAccess.xmlConn.XmppConnectionState != agsXMPP.XmppConnectionState.Connected)
            {
                CC.msgbox.MessageBox msgBox = new CC.msgbox.MessageBox("请您先登录服务器!");
                msgBox.ShowDialog();
                return;
            }
            // An enabled Apply means there are unsaved edits; with none, OK just closes.
            if (btnApply.Enabled)
            {
                isApply = false;
                Update();
            }
            else
            {
                this.Close();
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container, if any, then lets the base form dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// 初始化界面
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewGroupInfo));
            this.roundPanel1 = new CC.UI.Misc.RoundPanel();
            this.groupSet1 = new CC.Groups.Ctrl.GroupSet();
            this.groupInfo1 = new CC.Groups.Ctrl.GroupInfo();
            this.btnGroupInfo = new CC.UI.Misc.Button.Button();
            this.btnGroupSet = new CC.UI.Misc.Button.Button();
            this.btnOK = new CC.UI.Misc.Button.Button();
            this.btnCancel = new CC.UI.Misc.Button.Button();
            this.btnApply = new CC.UI.Misc.Button.Button();
            this.plMidMid.SuspendLayout();
            this.roundPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // plMidMid
            // 
            this.plMidMid.Controls.Add(this.btnApply);
            this.plMidMid.Controls.Add(this.btnCancel);
            this.plMidMid.Controls.Add(this.btnOK);
            this.plMidMid.Controls.Add(this.btnGroupSet);
            this.plMidMid.Controls.Add(this.btnGroupInfo);
            this.plMidMid.Controls.Add(this.roundPanel1);
            this.plMidMid.Size = new System.Drawing.Size(498, 359);
            this.plMidMid.Paint += new System.Windows.Forms.PaintEventHandler(this.plMidMid_Paint);
            // 
            // roundPanel1
            // 
            this.roundPanel1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.roundPanel1.BorderColor = System.Drawing.Color.FromArgb(252, 192, 191);
            this.roundPanel1.Controls.Add(this.groupSet1);
            this.roundPanel1.Controls.Add(this.groupInfo1);
            this.roundPanel1.IsNeedBorder = true;
            this.roundPanel1.IsNeedSmooth = false;
            this.roundPanel1.Location = new System.Drawing.Point(87, 6);
            this.roundPanel1.Name = "roundPanel1";
            this.roundPanel1.Size = new System.Drawing.Size(403, 320);
            this.roundPanel1.SmoothRadius = 8;
            this.roundPanel1.TabIndex = 2;
            // 
            // groupSet1
            // 
            this.groupSet1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupSet1.Location = new System.Drawing.Point(0, 0);
            this.groupSet1.Name = "groupSet1";
            this.groupSet1.Size = new System.Drawing.Size(403, 320);
            this.groupSet1.TabIndex = 1;
            this.groupSet1.Visible = false;
            this.groupSet1.Load += new System.EventHandler(this.groupSet1_Load);
            // 
            // groupInfo1
            // 
            this.groupInfo1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupInfo1.Location = new System.Drawing.Point(0, 0);
            this.groupInfo1.Name = "groupInfo1";
            this.groupInfo1.Size = new System.Drawing.Size(403, 320);
            this.groupInfo1.TabIndex = 0;
            // 
            // btnGroupInfo
            // 
            this.btnGroupInfo.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnGroupInfo.BackgroundImage")));
            this.btnGroupInfo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnGroupInfo.Caption = "商圈资料";
            this.btnGroupInfo.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnGroupInfo.ImageTransparentColor = System.Drawing.Color.FromArgb(255, 0, 255);
            this.btnGroupInfo.Location = new System.Drawing.Point(6, 43);
            this.btnGroupInfo.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnGroupInfo.MouseDownImage")));
            this.btnGroupInfo.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("btnGroupInfo.MouseMoveImage")));
            this.btnGroupInfo.Name = "btnGroupInfo";
            this.btnGroupInfo.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnGroupInfo.NormalImage")));
            this.btnGroupInfo.Size = new System.Drawing.Size(77, 26);
            this.btnGroupInfo.TabIndex = 0;
            this.btnGroupInfo.ToolTip = null;
            this.btnGroupInfo.Click += new System.EventHandler(this.btnGroupInfo_Click);
            // 
            // btnGroupSet
            // 
            this.btnGroupSet.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnGroupSet.BackgroundImage")));
            this.btnGroupSet.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnGroupSet.Caption = "商圈设置";
            this.btnGroupSet.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnGroupSet.ImageTransparentColor = System.Drawing.Color.FromArgb(255, 0, 255);
            this.btnGroupSet.Location = new System.Drawing.Point(6, 81);
            this.btnGroupSet.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnGroupSet.MouseDownImage")));
            this.btnGroupSet.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("btnGroupSet.MouseMoveImage")));
            this.btnGroupSet.Name = "btnGroupSet";
            this.btnGroupSet.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnGroupSet.NormalImage")));
            this.btnGroupSet.Size = new System.Drawing.Size(77, 26);
            this.btnGroupSet.TabIndex = 0;
            this.btnGroupSet.ToolTip = null;
            this.btnGroupSet.Click += new System.EventHandler(this.btnGroupSet_Click);
            // 
            // btnOK
            // 
            this.btnOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOK.BackgroundImage")));
            this.btnOK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnOK.Caption = "确定";
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnOK.ImageTransparentColor = System.Drawing.Color.FromArgb(255, 0, 255);
            this.btnOK.Location = new System.Drawing.Point(282, 334);
            this.btnOK.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnOK.MouseDownImage")));
            this.btnOK.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("btnOK.MouseMoveImage")));
            this.btnOK.Name = "btnOK";
            this.btnOK.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnOK.NormalImage")));
            this.btnOK.Size = new System.Drawing.Size(65, 22);
            this.btnOK.TabIndex = 55;
            this.btnOK.ToolTip = null;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.BackgroundImage")));
            this.btnCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCancel.Caption = "取消";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnCancel.ImageTransparentColor = System.Drawing.Color.FromArgb(255, 0, 255);
            this.btnCancel.Location = new System.Drawing.Point(356, 334);
            this.btnCancel.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.MouseDownImage")));
            this.btnCancel.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.MouseMoveImage")));
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.NormalImage")));
            this.btnCancel.Size = new System.Drawing.Size(65, 22);
            this.btnCancel.TabIndex = 56;
            this.btnCancel.ToolTip = null;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnApply
            // 
            this.btnApply.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnApply.BackgroundImage")));
            this.btnApply.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnApply.Caption = "应用";
            this.btnApply.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnApply.ImageTransparentColor = System.Drawing.Color.FromArgb(255, 0, 255);
            this.btnApply.Location = new System.Drawing.Point(429, 334);
            this.btnApply.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnApply.MouseDownImage")));
            this.btnApply.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("btnApply.MouseMoveImage")));
            this.btnApply.Name = "btnApply";
            this.btnApply.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnApply.NormalImage")));
            this.btnApply.Size = new System.Drawing.Size(65, 22);
            this.btnApply.TabIndex = 57;
            this.btnApply.ToolTip = null;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // ViewGroupInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.ClientSize = new System.Drawing.Size(500, 400);
            this.MaximizeBox = true;
            this.MinimizeBox = true;
            this.Name = "ViewGroupInfo";
            this.plMidMid.ResumeLayout(false);
            this.roundPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
