/*
 * Shows one friend's profile in a borderless window and lets the user edit a private remark about
 * that friend. Each constructor sends an XMPP vCard get through the connection's IqGrabber.
 * VcardResult receives the reply, moves it onto the UI thread and fills the name, avatar,
 * signature and remark. Four tab labels switch one shared slot in panel1 between a browser and the
 * local remark editor. The browser loads the basic, contact or job page for the own user and the
 * friend. A remark edit enables Apply, Save sends a vCard set, and OK waits for that reply before
 * it closes the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using agsXMPP;
using agsXMPP.protocol.iq.roster;
using agsXMPP.protocol.client;
using agsXMPP.protocol.iq.vcard;
using static CC.UI.Shared;
using CC.code;
using CC.UI.Forms;
using CC.Common;
namespace CC.Personal
{
    public class FriendPersonal : CC.UI.Forms.UFrom
    {
        private CC.UI.Misc.Button.Button btnOK;
        private CC.UI.Misc.Button.Button btnCancel;
        private CC.UI.Misc.Button.Button btnApply;
        private CC.UI.Misc.panel panel3;
        private System.Windows.Forms.PictureBox picMin;
        private CC.UI.Misc.panel panel1;
        private CC.Personal.control.JobInfo jobInfo1;
        private CC.Personal.control.Contact contact1;
        private PictureBox picClose;
        private Label lblJob;
        private Label lblRemark;
        private Label lblContact;
        private Label lblBase;
        private CC.UI.Misc.panel panel10;
        private Label label1;
        private PictureBox pictureBox1;
        private CC.UI.Misc.panel panel2;
        private Label label3;
        private Label lblUserName;
        /// <summary>
        /// Public, unlike the other controls, so code outside the form can reach the avatar box.
        /// </summary>
        public PictureBox picHeader;
        private CC.UI.Misc.panel pictitle;
        private Label lblSig;
        /// <summary>
        /// Local remark editor. VcardResult fills its tbRemark text, Save reads it, and Load hooks
        /// its updateIsRemark event.
        /// </summary>
        private CC.Personal.control.friendRemark friendRemark1;
        private CC.Personal.control.frmContact frmContact1;
        private CC.Personal.control.friendJobInfo friendJobInfo1;
        /// <summary>
        /// Hosts the browser for the basic, contact and job pages. It shares panel1's top-left slot
        /// with friendRemark1, and only one of the two is placed at (0,0) at a time.
        /// </summary>
        private CC.Personal.control.WebInfo webInfo1;

        /// <summary>
        /// Frees the designer's container, which the custom panels were given in their
        /// constructors, before the base form disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components stays null if InitializeComponent never ran. A call with disposing false
            // must not touch other managed objects.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer 支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FriendPersonal));
            this.panel3 = new CC.UI.Misc.panel(this.components);
            this.panel2 = new CC.UI.Misc.panel(this.components);
            this.lblSig = new System.Windows.Forms.Label();
            this.btnApply = new CC.UI.Misc.Button.Button();
            this.btnCancel = new CC.UI.Misc.Button.Button();
            this.btnOK = new CC.UI.Misc.Button.Button();
            this.panel1 = new CC.UI.Misc.panel(this.components);
            this.webInfo1 = new CC.Personal.control.WebInfo();
            this.friendRemark1 = new CC.Personal.control.friendRemark();
            this.frmContact1 = new CC.Personal.control.frmContact();
            this.friendJobInfo1 = new CC.Personal.control.friendJobInfo();
            this.jobInfo1 = new CC.Personal.control.JobInfo();
            this.contact1 = new CC.Personal.control.Contact();
            this.lblRemark = new System.Windows.Forms.Label();
            this.lblJob = new System.Windows.Forms.Label();
            this.lblContact = new System.Windows.Forms.Label();
            this.lblBase = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.lblUserName = new System.Windows.Forms.Label();
            this.picHeader = new System.Windows.Forms.PictureBox();
            this.pictitle = new CC.UI.Misc.panel(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel10 = new CC.UI.Misc.panel(this.components);
            this.picClose = new System.Windows.Forms.PictureBox();
            this.picMin = new System.Windows.Forms.PictureBox();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picHeader)).BeginInit();
            this.pictitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMin)).BeginInit();
            this.SuspendLayout();
            // 
            // panel3
            // 
            this.panel3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel3.BackgroundImage")));
            this.panel3.Location = new System.Drawing.Point(0, 405);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(570, 19);
            this.panel3.TabIndex = 5;
            // 
            // panel2
            // 
            this.panel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel2.BackgroundImage")));
            this.panel2.Controls.Add(this.lblSig);
            this.panel2.Controls.Add(this.btnApply);
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.btnOK);
            this.panel2.Controls.Add(this.panel1);
            this.panel2.Controls.Add(this.lblRemark);
            this.panel2.Controls.Add(this.lblJob);
            this.panel2.Controls.Add(this.lblContact);
            this.panel2.Controls.Add(this.lblBase);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.lblUserName);
            this.panel2.Controls.Add(this.picHeader);
            this.panel2.Location = new System.Drawing.Point(0, 30);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(570, 375);
            this.panel2.TabIndex = 4;
            // 
            // lblSig
            // 
            this.lblSig.BackColor = System.Drawing.Color.Transparent;
            this.lblSig.Location = new System.Drawing.Point(185, 40);
            this.lblSig.Name = "lblSig";
            this.lblSig.Size = new System.Drawing.Size(372, 63);
            this.lblSig.TabIndex = 13;
            // 
            // btnApply
            // 
            this.btnApply.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnApply.BackgroundImage")));
            this.btnApply.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnApply.Caption = "应用";
            this.btnApply.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnApply.Enabled = false;
            this.btnApply.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnApply.Location = new System.Drawing.Point(494, 345);
            this.btnApply.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnApply.MouseDownImage")));
            this.btnApply.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("btnApply.MouseMoveImage")));
            this.btnApply.Name = "btnApply";
            this.btnApply.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnApply.NormalImage")));
            this.btnApply.Size = new System.Drawing.Size(52, 22);
            this.btnApply.TabIndex = 12;
            this.btnApply.ToolTip = null;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.BackgroundImage")));
            this.btnCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCancel.Caption = "取消";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCancel.Location = new System.Drawing.Point(427, 345);
            this.btnCancel.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.MouseDownImage")));
            this.btnCancel.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.MouseMoveImage")));
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.NormalImage")));
            this.btnCancel.Size = new System.Drawing.Size(52, 22);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.ToolTip = null;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOK.BackgroundImage")));
            this.btnOK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnOK.Caption = "确定";
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnOK.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnOK.Location = new System.Drawing.Point(359, 345);
            this.btnOK.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnOK.MouseDownImage")));
            this.btnOK.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("btnOK.MouseMoveImage")));
            this.btnOK.Name = "btnOK";
            this.btnOK.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnOK.NormalImage")));
            this.btnOK.Size = new System.Drawing.Size(52, 22);
            this.btnOK.TabIndex = 10;
            this.btnOK.ToolTip = null;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.webInfo1);
            this.panel1.Controls.Add(this.friendRemark1);
            this.panel1.Controls.Add(this.frmContact1);
            this.panel1.Controls.Add(this.friendJobInfo1);
            this.panel1.Controls.Add(this.jobInfo1);
            this.panel1.Controls.Add(this.contact1);
            this.panel1.Location = new System.Drawing.Point(124, 127);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(432, 212);
            this.panel1.TabIndex = 9;
            // 
            // webInfo1
            // 
            this.webInfo1.Location = new System.Drawing.Point(0, 500);
            this.webInfo1.Name = "webInfo1";
            this.webInfo1.Size = new System.Drawing.Size(432, 211);
            this.webInfo1.TabIndex = 8;
            // 
            // friendRemark1
            // 
            this.friendRemark1.Location = new System.Drawing.Point(0, 0);
            this.friendRemark1.Name = "friendRemark1";
            this.friendRemark1.Size = new System.Drawing.Size(432, 210);
            this.friendRemark1.TabIndex = 7;
            this.friendRemark1.Visible = false;
            // 
            // frmContact1
            // 
            this.frmContact1.Location = new System.Drawing.Point(0, 500);
            this.frmContact1.Name = "frmContact1";
            this.frmContact1.Size = new System.Drawing.Size(432, 210);
            this.frmContact1.TabIndex = 6;
            this.frmContact1.Visible = false;
            // 
            // friendJobInfo1
            // 
            this.friendJobInfo1.Location = new System.Drawing.Point(0, 500);
            this.friendJobInfo1.Name = "friendJobInfo1";
            this.friendJobInfo1.Size = new System.Drawing.Size(432, 210);
            this.friendJobInfo1.TabIndex = 5;
            this.friendJobInfo1.Visible = false;
            // 
            // jobInfo1
            // 
            this.jobInfo1.JobSet = "1";
            this.jobInfo1.Location = new System.Drawing.Point(0, 500);
            this.jobInfo1.Name = "jobInfo1";
            this.jobInfo1.Size = new System.Drawing.Size(432, 210);
            this.jobInfo1.TabIndex = 2;
            this.jobInfo1.Visible = false;
            // 
            // contact1
            // 
            this.contact1.ContectSet = "1";
            this.contact1.Location = new System.Drawing.Point(0, 500);
            this.contact1.Name = "contact1";
            this.contact1.Size = new System.Drawing.Size(432, 210);
            this.contact1.TabIndex = 1;
            this.contact1.Visible = false;
            // 
            // lblRemark
            // 
            this.lblRemark.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblRemark.Image = ((System.Drawing.Image)(resources.GetObject("lblRemark.Image")));
            this.lblRemark.Location = new System.Drawing.Point(10, 260);
            this.lblRemark.Name = "lblRemark";
            this.lblRemark.Size = new System.Drawing.Size(102, 22);
            this.lblRemark.TabIndex = 8;
            this.lblRemark.Text = "备注说明";
            this.lblRemark.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblRemark.Click += new System.EventHandler(this.lblRemark_Click);
            // 
            // lblJob
            // 
            this.lblJob.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblJob.Image = ((System.Drawing.Image)(resources.GetObject("lblJob.Image")));
            this.lblJob.Location = new System.Drawing.Point(10, 227);
            this.lblJob.Name = "lblJob";
            this.lblJob.Size = new System.Drawing.Size(102, 22);
            this.lblJob.TabIndex = 7;
            this.lblJob.Text = "公司工作";
            this.lblJob.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblJob.Click += new System.EventHandler(this.lblJob_Click);
            // 
            // lblContact
            // 
            this.lblContact.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblContact.Image = ((System.Drawing.Image)(resources.GetObject("lblContact.Image")));
            this.lblContact.Location = new System.Drawing.Point(10, 192);
            this.lblContact.Name = "lblContact";
            this.lblContact.Size = new System.Drawing.Size(102, 22);
            this.lblContact.TabIndex = 6;
            this.lblContact.Text = "联系方式";
            this.lblContact.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblContact.Click += new System.EventHandler(this.lblContact_Click);
            // 
            // lblBase
            // 
            this.lblBase.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblBase.Image = ((System.Drawing.Image)(resources.GetObject("lblBase.Image")));
            this.lblBase.Location = new System.Drawing.Point(10, 155);
            this.lblBase.Name = "lblBase";
            this.lblBase.Size = new System.Drawing.Size(102, 22);
            this.lblBase.TabIndex = 5;
            this.lblBase.Text = "基本资料";
            this.lblBase.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblBase.Click += new System.EventHandler(this.lblBase_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(243)))), ((int)(((byte)(242)))));
            this.label3.Location = new System.Drawing.Point(124, 40);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 12);
            this.label3.TabIndex = 2;
            this.label3.Text = "个性签名：";
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(243)))), ((int)(((byte)(242)))));
            this.lblUserName.Location = new System.Drawing.Point(122, 16);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(41, 12);
            this.lblUserName.TabIndex = 1;
            this.lblUserName.Text = "label2";
            // 
            // picHeader
            // 
            this.picHeader.Location = new System.Drawing.Point(12, 16);
            this.picHeader.Name = "picHeader";
            this.picHeader.Size = new System.Drawing.Size(88, 87);
            this.picHeader.TabIndex = 0;
            this.picHeader.TabStop = false;
            // 
            // pictitle
            // 
            this.pictitle.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictitle.BackgroundImage")));
            this.pictitle.Controls.Add(this.pictureBox1);
            this.pictitle.Controls.Add(this.label1);
            this.pictitle.Controls.Add(this.panel10);
            this.pictitle.Location = new System.Drawing.Point(0, 0);
            this.pictitle.Name = "pictitle";
            this.pictitle.Size = new System.Drawing.Size(570, 30);
            this.pictitle.TabIndex = 3;
            this.pictitle.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictitle_MouseMove);
            this.pictitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictitle_MouseDown);
            this.pictitle.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictitle_MouseUp);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
            this.pictureBox1.Location = new System.Drawing.Point(9, 8);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(31, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "好友资料";
            // 
            // panel10
            // 
            this.panel10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(226)))), ((int)(((byte)(225)))));
            this.panel10.Controls.Add(this.picClose);
            this.panel10.Controls.Add(this.picMin);
            this.panel10.Location = new System.Drawing.Point(513, 5);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(45, 20);
            this.panel10.TabIndex = 1;
            // 
            // picClose
            // 
            this.picClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picClose.BackgroundImage")));
            this.picClose.Location = new System.Drawing.Point(25, 3);
            this.picClose.Name = "picClose";
            this.picClose.Size = new System.Drawing.Size(19, 15);
            this.picClose.TabIndex = 1;
            this.picClose.TabStop = false;
            this.picClose.MouseLeave += new System.EventHandler(this.picClose_MouseLeave);
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            this.picClose.MouseEnter += new System.EventHandler(this.picClose_MouseEnter);
            // 
            // picMin
            // 
            this.picMin.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picMin.BackgroundImage")));
            this.picMin.Location = new System.Drawing.Point(0, 3);
            this.picMin.Name = "picMin";
            this.picMin.Size = new System.Drawing.Size(19, 15);
            this.picMin.TabIndex = 0;
            this.picMin.TabStop = false;
            this.picMin.MouseLeave += new System.EventHandler(this.picMin_MouseLeave);
            this.picMin.Click += new System.EventHandler(this.picMin_Click);
            this.picMin.MouseEnter += new System.EventHandler(this.picMin_MouseEnter);
            // 
            // FriendPersonal
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(570, 424);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.pictitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FriendPersonal";
            this.Text = "好友资料";
            this.Load += new System.EventHandler(this.FriendPersonal_Load);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picHeader)).EndInit();
            this.pictitle.ResumeLayout(false);
            this.pictitle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel10.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMin)).EndInit();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components = null;
        private string UserId = "";
        private int HearderNum = 25;
        /// <summary>
        /// Id of the most recent vCard get or set. ShowDetail and Save both overwrite it.
        /// </summary>
        private string packetId = "";
        /// <summary>
        /// "0" means the remark can be read and edited, "1" means it is hidden. ShowDetail sets it
        /// from the roster.
        /// </summary>
        private string ftype = "1";
        /// <summary>
        /// True between a left press and release on the title bar. While it is set, MouseMove drags
        /// the form.
        /// </summary>
        private bool isMouseDown = false;
        /// <summary>
        /// User part of the friend's JID. It is the key in Util.PersonalForms and in the roster
        /// lookup, the user in the vCard get, and the FName value in every page URL.
        /// </summary>
        private string friendUserId;
        private string UserName;
        /// <summary>
        /// Set when the remark is edited and cleared by UpdateVcardResult.
        /// </summary>
        private bool isUpdateRemark = false;
        /// <summary>
        /// Index of the tab now shown: 0 basic, 1 contact, 2 job, 3 remark. ConvertImage reads and
        /// updates it.
        /// </summary>
        private int currentTab = 0;
        /// <summary>
        /// The connection passed in. Every IQ and the UName value in the page URLs come from it,
        /// while the connected-state checks read FormAccess.xmlConn instead.
        /// </summary>
        private XmppClientConnection _connection;
        #region 构造函数
        public FriendPersonal(XmppClientConnection con, string FriendUserId)
        {  
            InitializeComponent();
            // friendUserId and _connection are assigned before ShowDetail because it builds the
            // request from the one and sends it through the other.
            this.friendUserId = FriendUserId;
            _connection = con;
            this.ShowDetail(con);
            // Hooked in both constructors, so this friend's entry in Util.PersonalForms is removed
            // whether the window is closed by the close box, Cancel or OK.
            this.Closing += new CancelEventHandler(FriendPersonal_Closing);
        }
        /// <summary>
        /// When IsShowRemark is false the remark tab is hidden from the start. Load may also hide
        /// it when ftype is "1".
        /// </summary>
        public FriendPersonal(XmppClientConnection con, string FriendUserId, bool IsShowRemark)
        {
            InitializeComponent();
            this.friendUserId = FriendUserId;
            _connection = con;
            this.ShowDetail(con);
            // Nothing in this form makes lblRemark visible again, so once it is hidden here it
            // stays hidden, even after SetRemark(true).
            if (!IsShowRemark)
            {
                lblRemark.Visible = false;
            }
            else
            {
            }
            this.Closing += new CancelEventHandler(FriendPersonal_Closing);
        }
        #endregion
        #region 事件
        /// <summary>
        /// Drops this friend's entry from Util.PersonalForms so that the map does not keep a closed
        /// window.
        /// </summary>
        public void FriendPersonal_Closing(object sender, EventArgs e)
        {
            if (Util.PersonalForms.ContainsKey(friendUserId))
            {
                Util.PersonalForms.Remove(friendUserId);
            }
        }
        #endregion
        #region 子方法
        /// <summary>
        /// Called from both constructors and from SetRemark. Each call re-reads the roster, so
        /// ftype can change between requests.
        /// </summary>
        public void ShowDetail(XmppClientConnection con)
        {
            // ftype is set before the request goes out and is sent with it as the query value. The
            // reply arrives later on another thread and is marshalled back by VcardResult.
            VcardIq vcardIq = new VcardIq(IqType.get, new Jid(friendUserId, "localhost", "Resource"));

            if (FormAccess.FriendList.Contains(friendUserId))
            {
                // FriendList is indexed by the friend's user id and holds RosterItem values.
                RosterItem ri = (RosterItem)FormAccess.FriendList[friendUserId];
                // A roster item whose FType is "-1", or an id not in the friend list, gives ftype
                // "1". That hides the remark tab and keeps the server remark out of the edit box.
                if (ri.FType != "-1")
                {
                    ftype = "0";
                }
                else
                    ftype = "1";
            }
            else
            {
                ftype = "1";
            }
            vcardIq.Value = ftype;
            packetId = vcardIq.Id;
            vcardIq.Type = IqType.get;
            if (_connection.IqGrabber != null)
                _connection.IqGrabber.Remove(packetId);

            // VcardResult is the callback for this request's id.
            _connection.IqGrabber.SendIq(vcardIq, new IqCB(VcardResult), null);
        }

        /// <summary>
        /// Handles the vCard reply. Calls on a worker thread re-post themselves to the UI thread.
        /// Replies that are not of type result, or that carry no vCard, change nothing.
        /// </summary>
        private void VcardResult(object sender, IQ iq, object data)
        {
            // IQ callbacks can arrive on the connection's thread. BeginInvoke queues the same call
            // on the UI thread and returns without waiting, and that second call takes the else
            // branch.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new IqCB(VcardResult), new object[] { sender, iq, data });
            }
            else
                if (iq.Type == IqType.result)
                {
                    {
                        Vcard vc = iq.Vcard;
                        if (vc != null)
                        {
                            // For example, Fullname "Ann" and UName "ann01" give the title
                            // "Ann(ann01)".
                            this.lblUserName.Text = vc.Fullname + "(" + vc.UName + ")";
                            // The avatar is an embedded resource picked by number, e.g. HeaderNum
                            // 7 gives "CC.UI.Resources.headerImg.tx7.jpg", scaled to the picture
                            // box. A number with no such resource leaves the picture as it is.
                            System.IO.Stream header = AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.tx" + vc.HeaderNum + ".jpg");
                            if (header != null)
                                this.picHeader.Image = ComImage.HandleImages(Image.FromStream(header), this.picHeader.Size);
                            // This reads ftype as it stands when the reply is handled, which is
                            // the value ShowDetail set before it sent the request.
                            if (ftype != "1")
                            {
                                this.friendRemark1.tbRemark.Text = vc.Remark;

                            }
                            // The signature is shown only when IsSig is "0". Otherwise the label
                            // keeps its current text.
                            if (vc.IsSig == "0")
                            {
                                this.lblSig.Text = vc.SigNatures;
                            }
                        }
                    }
                }
        }
        #endregion
        #region 按钮事件
        /// <summary>
        /// The form has no border and so no system buttons, which is why these picture boxes act as
        /// minimize and close.
        /// </summary>
        private void picMin_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// A new Image is decoded from the embedded resource stream on every enter and leave. The
        /// "02" image is used on enter and the "01" image on leave.
        /// </summary>
        private void picMin_MouseEnter(object sender, EventArgs e)
        {
            this.picMin.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.jslt_ycAnniu02.gif"));
            this.picMin.Refresh();
        }

        private void picMin_MouseLeave(object sender, EventArgs e)
        {
            this.picMin.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.jslt_ycAnniu01.gif"));
            this.picMin.Refresh();
        }

        private void picClose_MouseEnter(object sender, EventArgs e)
        {
            this.picClose.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.jslt_gbAnniu02.gif"));
            this.picClose.Refresh();
        }

        private void picClose_MouseLeave(object sender, EventArgs e)
        {
            this.picClose.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.jslt_gbAnniu01.gif"));
            this.picClose.Refresh();
        }

        /// <summary>
        /// Close raises Closing, which removes this window's entry from Util.PersonalForms.
        /// </summary>
        private void picClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion
        #region 鼠标移动
        private void pictitle_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {

                // Stores the negated grab point. At a cursor of (500,300) on screen, a grab at
                // (40,10) puts the form at (460,290). This holds because pictitle sits at the
                // form's origin on a borderless window.
                int xOffset = -e.X;
                int yOffset = -e.Y;
                this.mouseOffset = new Point(xOffset, yOffset);
                this.isMouseDown = true;
            }
        }
        /// <summary>
        /// Screen coordinates are used because the form itself moves under the cursor, and that
        /// shifts e.X and e.Y.
        /// </summary>
        private void pictitle_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.isMouseDown)
            {
                Point mousePos = Control.MousePosition;
                mousePos.Offset(mouseOffset.X, mouseOffset.Y);
                Location = mousePos;
            }
        }
        private void pictitle_MouseUp(object sender, MouseEventArgs e)
        {
            // Only a left-button release ends the drag, matching the button that started it.
            if (e.Button == MouseButtons.Left)
            {
                isMouseDown = false;
            }
        }
        /// <summary>
        /// Negated grab point from MouseDown. It is read only while isMouseDown is true.
        /// </summary>
        private Point mouseOffset;
        #endregion
        #region 初始化控件数据
        /// <summary>
        /// Load shows the basic page with the same steps as lblBase_Click. lblBase_Click would skip
        /// them here, because currentTab already starts at 0.
        /// </summary>
        private void FriendPersonal_Load(object sender, EventArgs e)
        {
            friendRemark1.Visible = false;
            // Panels not in use are both hidden and moved to y=500, below the 212-pixel-high
            // panel1 that holds them.
            friendRemark1.Location = new Point(0, 500);
            // Subscribed once, when the form loads.
            friendRemark1.updateIsRemark += new CC.Personal.control.friendRemark.UpdateIsRemark(friendRemark1_updateIsRemark);
            // The page receives the own user name as UName and the friend id as FName. For
            // example, user a and friend b give
            // ".../chatweb/Personal/BaseInfo.aspx?UName=a&FName=b" under FormAccess.WebUrl.
            this.webInfo1.webBrowser1.Url = new Uri(FormAccess.WebUrl + "/chatweb/Personal/BaseInfo.aspx?UName=" + _connection.MyJID.User + "&FName=" + friendUserId);
            this.webInfo1.Location = new Point(0, 0);
            this.webInfo1.Visible = true;
            this.webInfo1.Refresh();
            ConvertImage(0);
            // ShowDetail ran in the constructor, so ftype is already known here even though the
            // vCard reply may still be pending.
            if (ftype == "1")
                this.lblRemark.Visible = false;
        }
        #endregion
        #region 头标签
        /// <summary>
        /// Each page tab parks the remark editor at y=500, loads its page into the shared browser
        /// with the same UName and FName, and moves the browser to (0,0). The guard skips the
        /// reload when that tab is already shown.
        /// </summary>
        private void lblBase_Click(object sender, EventArgs e)
        {
            if (currentTab != 0)
            {
                friendRemark1.Visible = false;
                friendRemark1.Location = new Point(0, 500);
                string url = FormAccess.WebUrl + "/chatweb/Personal/BaseInfo.aspx?UName=" + _connection.MyJID.User + "&FName=" + friendUserId;

                this.webInfo1.webBrowser1.Url = new Uri(url);
                this.webInfo1.Location = new Point(0, 0);
                this.webInfo1.Visible = true;
                this.webInfo1.Refresh();
                ConvertImage(0);
            }
        }

        /// <summary>
        /// Same steps as lblBase_Click, with ContactInfo.aspx and tab index 1.
        /// </summary>
        private void lblContact_Click(object sender, EventArgs e)
        {
            if (currentTab != 1)
            {
                friendRemark1.Visible = false;
                friendRemark1.Location = new Point(0, 500);
                string url = FormAccess.WebUrl + "/chatweb/Personal/ContactInfo.aspx?UName=" + _connection.MyJID.User + "&FName=" + friendUserId;
                this.webInfo1.webBrowser1.Url = new Uri(url);
                this.webInfo1.Location = new Point(0, 0);
                this.webInfo1.Visible = true;
                this.webInfo1.Refresh();
                ConvertImage(1);
            }
        }

        /// <summary>
        /// Same steps as lblBase_Click, with JobInfo.aspx and tab index 2.
        /// </summary>
        private void lblJob_Click(object sender, EventArgs e)
        {
            if (currentTab != 2)
            {
                friendRemark1.Visible = false;
                friendRemark1.Location = new Point(0, 500);
                string url = FormAccess.WebUrl + "/chatweb/Personal/JobInfo.aspx?UName=" + _connection.MyJID.User + "&FName=" + friendUserId;
                this.webInfo1.webBrowser1.Url = new Uri(url);
                this.webInfo1.Location = new Point(0, 0);
                this.webInfo1.Visible = true;
                this.webInfo1.Refresh();
                ConvertImage(2);
            }
        }

        /// <summary>
        /// The remark tab is a local control, not a web page, so the browser panel is parked
        /// instead of loaded.
        /// </summary>
        private void lblRemark_Click(object sender, EventArgs e)
        {
            // The browser's URL is left as it is. Going back to a page tab still reloads it,
            // because currentTab has changed to 3.
            if (currentTab !=3)
            {                
                webInfo1.Visible = false;
                webInfo1.Location = new Point(0,500);
                friendRemark1.Location = new Point(0,0);
                friendRemark1.Visible=true;
                ConvertImage(3);
            }
        }
        #endregion
        #region 标签切换 头像切换
        /// <summary>
        /// Gives the tab newTab the selected image and the tab currentTab the unselected one, then records
        /// newTab. When newTab equals currentTab nothing is redrawn, so the first call from Load leaves the
        /// designer images in place.
        /// </summary>
        private void ConvertImage(int newTab)
        {
            if (currentTab != newTab)
            {
                // The first switch marks the new tab as selected and the second marks the old tab
                // as unselected. All four labels use the same two images, and an index outside 0-3
                // matches no case but is still stored.
                switch (newTab)
                {
                    case 0:
                        lblBase.Image = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.lxxx_dqbj.gif"));
                        lblBase.Refresh();
                        break;
                    case 1:
                        lblContact.Image = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.lxxx_dqbj.gif"));
                        lblContact.Refresh();
                        break;
                    case 2:
                        lblJob.Image = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.lxxx_dqbj.gif"));
                        lblJob.Refresh();
                        break;
                    case 3:
                        lblRemark.Image = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.lxxx_dqbj.gif"));
                        lblRemark.Refresh();
                        break;
                }
                switch (currentTab)
                {
                    case 0:
                        lblBase.Image = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.lxxx_fdqbj.gif"));
                        lblBase.Refresh();
                        break;
                    case 1:
                        lblContact.Image = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.lxxx_fdqbj.gif"));
                        lblContact.Refresh();
                        break;
                    case 2:
                        lblJob.Image = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.lxxx_fdqbj.gif"));
                        lblJob.Refresh();
                        break;
                    case 3:
                        lblRemark.Image = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.lxxx_fdqbj.gif"));
                        lblRemark.Refresh();
                        break;
                }
                // Stored last, so the second switch still sees the old tab. For example, going
                // from 0 to 3 lights lblRemark and dims lblBase.
                currentTab = newTab;
            }
        }
        #endregion
        #region 备注
        /// <summary>
        /// Raised by the remark control when its text changes. It marks the edit as unsent and
        /// enables Apply.
        /// </summary>
        private void friendRemark1_updateIsRemark()
        {
            this.btnApply.Enabled = true;
            isUpdateRemark = true;
        }
        #endregion
        #region 按钮事件
        #region --应用
        /// <summary>
        /// Apply turns itself off before sending, so it cannot start another Save until
        /// UpdateVcardResult reports an error and turns it back on.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            if (FormAccess.xmlConn.XmppConnectionState != XmppConnectionState.Connected)
            {
                // With no connection, Apply stays enabled, so the unsaved remark can be sent once
                // the user is logged in.
                CC.msgbox.MessageBox mesbox = new CC.msgbox.MessageBox("请您先登录服务器!");
                mesbox.ShowDialog();
            }
            else
            {
                this.btnApply.Enabled = false;
                Save();
            }
        }
        #endregion
        #region --取消
        /// <summary>
        /// Cancel closes without sending, so a remark edit that was not applied is lost.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion
        #region --确定
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Same connection check as Apply. The form stays open when there is no connection.
            if (FormAccess.xmlConn.XmppConnectionState != XmppConnectionState.Connected)
            {
                CC.msgbox.MessageBox mesbox = new CC.msgbox.MessageBox("请您先登录服务器!");
                mesbox.ShowDialog();
            }
            else
            {
                // Apply is enabled only while the remark has an edit that has not been sent, so an
                // unchanged remark is not sent again.
                if (this.btnApply.Enabled)
                {
                    Save();
                }
                // OK waits until isUpdateRemark is cleared, which covers a save just sent here and
                // one already sent by Apply, whose button is then disabled so no second Save is
                // made.
                while (true)
                {
                    if (!isUpdateRemark)
                    {
                        this.Close();
                        break;
                    }
                    // UpdateVcardResult reaches this thread through BeginInvoke, so messages must
                    // be pumped here or the flag could never clear while this handler runs.
                    Application.DoEvents();
                }
            }
        }
        #endregion
        #endregion
        #region 数据保存
        /// <summary>
        /// The remark is stored with a set on the user's own JID. The friend's id travels in the
        /// vCard value, so the server knows whose note this is.
        /// </summary>
        public void Save()
        {
            // Only Remark and Value are filled in. The editor text is sent as it is, even when it
            // is empty.
            Vcard vc = new Vcard();
            vc.Remark = friendRemark1.tbRemark.Text;
            vc.Value = friendUserId;
            VcardIq vi = new VcardIq(IqType.set, _connection.MyJID);
            packetId = vi.Id;
            vi.Vcard = vc;
            if (_connection.IqGrabber != null)
                _connection.IqGrabber.Remove(packetId);

            _connection.IqGrabber.SendIq(vi, new IqCB(UpdateVcardResult), null);
        }

        /// <summary>
        /// Any reply, of whatever type, clears isUpdateRemark, and that releases the wait in
        /// btnOK_Click. An error reply is told first, and Apply is enabled again.
        /// </summary>
        private void UpdateVcardResult(object sender, IQ iq, object data)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new IqCB(UpdateVcardResult), new object[] { sender, iq, data });
            }
            else
            {
                if (iq.Type != IqType.result)
                {
                    this.btnApply.Enabled = true;
                    CC.msgbox.MessageBox mesbox = new CC.msgbox.MessageBox("保存失败!");
                    mesbox.ShowDialog();
                }
                // Cleared only after ShowDialog returns, so after a failure the wait in
                // btnOK_Click ends only once the user has dismissed the notice.
                isUpdateRemark = false;
            }
        }
        #endregion
        #region 子方法
        /// <summary>
        /// true reloads the vCard. false also hides the remark tab and returns to the basic-info
        /// page.
        /// </summary>
        public void SetRemark(bool isShow)
        {
            {
                if (isShow)
                {
                    // Reloading re-reads the roster, so ftype follows the friend's current FType.
                    this.ShowDetail(this._connection);
                }
                else
                {
                    this.lblRemark.Visible = false;
                    this.friendRemark1.Visible = false;
                    this.friendRemark1.Location = new Point(0, 500);
                    this.ShowDetail(this._connection);
                    this.webInfo1.webBrowser1.Url = new Uri(FormAccess.WebUrl + "/chatweb/Personal/BaseInfo.aspx?UName=" + _connection.MyJID.User + "&FName=" + friendUserId);
                    this.webInfo1.Location = new Point(0, 0);
                    this.webInfo1.Visible = true;
                    this.webInfo1.Refresh();
                    ConvertImage(0);
                }
            }
        }
        #endregion
        #region 窗口消息
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                // This custom message reloads the profile with the remark available and brings the
                // window forward. Every message, this one included, still goes to the base
                // handler.
                case -100:
                    SetRemark(true);
                    this.Activate();
                    break;
            }
            base.WndProc(ref m);
        }
        #endregion
    }
}
