/*
 * Main window of an XMPP chat client built on agsXMPP. Each constructor creates a client
 * connection and a separate file connection, and wires their events and the roster tree's mouse
 * events to handlers on this form. It then starts an auto-update on a background thread, reads the
 * server time and starts a one-second timer. Pictures that arrive on the file connection are saved
 * under the startup folder and reloaded into any open chat window. Clicks on the roster record the
 * chosen group and contact in selectGroupNode and RiFriend, which the context menus read. Open
 * chat windows are tracked by window handle in Util.ChatForms and Util.GroupChatForms, and
 * OpenMsgWin and ShowForm either restore one of them or create it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CC.UI.Forms;
using CC.code;
using System.Diagnostics;
using agsXMPP;
using agsXMPP.protocol.client;
using agsXMPP.Xml.Dom;
using agsXMPP.protocol.iq.roster;
using agsXMPP.ui.roster;
using CC.Settings;
using IMLibrary;
using agsXMPP.protocol.iq.disco;
using CC.Common;
using agsXMPP.image;
using CC.UI.Misc;
using agsXMPP.protocol.iq.agent;
using agsXMPP.protocol.iq.vcard;
using CC;
using agsXMPP.protocol;
using System.Net.Security;
using System.Runtime.InteropServices;
namespace CC
{
    public partial class frmDefault : ParentDefault
    {
        #region 私有变量

        private const int IMAGE_PARTICIPANT = 3;
        private const int IMAGE_CHATROOM = 4;
        private const int IMAGE_SERVER = 5;
        private int DefaultLogin = 0;
        /// <summary>
        /// The XMPP connection. It is created in both constructors before any handler is attached,
        /// and every roster, presence, message and iq event on this form comes from it.
        /// </summary>
        public agsXMPP.XmppClientConnection XmppCon = null;
        /// <summary>
        /// Second connection, used for picture traffic. The constructors also publish it as
        /// FormAccess.clientScoket.
        /// </summary>
        private FileClientConnection XmppConFile = null;
        private DiscoManager discoManager;
        private string PassWord = "";
        public string OpenUserName = "";
        private string packetId = null;
        private frmSendMsgLog frmmsglog;
        public frmUserDetails frmuser;
        private bool IsLogin = false;

        public const int WM_SETTEXT = 0x000C;

        public static void GetCursorPos(ref Point p) { CC.Common.WinApi.GetCursorPos(ref p); }

        private CC.UI.Misc.panel panel1;
        private CC.UI.Misc.panel panel4;
        private CC.UI.Misc.panel panel5;
        private CC.UI.Misc.panel panel3;
        private CC.UI.Misc.panel panel2;
        private CC.UI.Misc.panel panel6;
        private CC.UI.Misc.panel panel8;
        public Label lblSig;
        private Label lblUserName;
        private PictureBox picNowNews;
        private PictureBox picRepeat;
        private PictureBox picManage;
        private PictureBox picShop;
        public PictureBox picHeader;
        private PictureBox picJob;
        private PictureBox picWuliu;
        private PictureBox picActivity;
        private PictureBox picNews;
        private PictureBox picFriendList;
        private PictureBox picMember;
        private Label lblMsgLog;
        private Label lblAddFriend;
        private Button btnHide;
        public CC.control.FriendList friendList1;
        private CC.control.ucMember ucMember1;
        private NotifyIcon notifyIcon1;
        public ContextMenuStrip cmsRightMenu;
        public ToolStripMenuItem tsmStealth;
        public ToolStripSeparator toolStripSeparator3;
        public ToolStripMenuItem tsmOpen;
        public ToolStripMenuItem tsmOff;
        public ToolStripMenuItem tsmOut;
        public Timer timeSuoPing;
        private ContextMenuStrip cmsStrangerRight;
        private ToolStripMenuItem cmsSendMsg;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem tsmAddFriend;
        private ToolStripMenuItem tsmAddBack;
        private ToolStripMenuItem tmsRemoveGroup;
        private ToolStripSeparator toolStripSeparator6;
        private ToolStripMenuItem tmsLookLinkInfo;
        private ContextMenuStrip cmsBackRight;
        private ToolStripMenuItem tsmAddBackFriend;
        private ToolStripMenuItem tsmRemoveBackGroup;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem tsmLookBackInfo;
        private ToolTip toolTip1;
        private ContextMenuStrip cmsNodeRight;
        private ToolStripMenuItem tsmSendMsg;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem tsmInWeb;
        private ToolStripMenuItem tmsLookInfo;
        private ToolStripMenuItem tsmLookMsgLog;
        private ToolStripSeparator toolStripSeparator5;
        private ToolStripMenuItem tmsMoveFriend;
        private ToolStripMenuItem tsmMoveToBlack;
        private ToolStripMenuItem tsmDeleteFriend;
        private Timer timerDisPDetails;
        private Timer timeNoti;
        public ContextMenuStrip cmsStatus;
        public ToolStripSeparator toolStripSeparator2;
        public ToolStripMenuItem toolStripMenuItem7;
        public CC.control.AutoDockManage autoDockManage1;
        private System.ComponentModel.IContainer components;
        private Timer timeGetGroupMsg;
        private ContextMenuStrip cmsCsMemu;
        private ToolStripMenuItem tmsiSendMsg1;
        private ToolStripMenuItem tsmiLookInfo1;
        private ToolStripMenuItem tsmiLookLogInfo;
        private ToolStripMenuItem tsmSetAliasName;
        /// <summary>
        /// Maps "text|groupId" to "1" or "0" for each group the user has double-clicked.
        /// </summary>
        private Hashtable groupExpanded = new Hashtable();
        private Hashtable htNode = new Hashtable();
        private panel panel9;
        private control.LogIn logIn1;
        private control.Loging loging1;
        private ToolStripMenuItem tsmiLive;
        private ContextMenuStrip cmsAddGroup;
        private ToolStripMenuItem tsmAddGroup;
        private ToolStripMenuItem tsmAddFriends;
        private ContextMenuStrip cmsAddGroup1;
        private ToolStripMenuItem tsmAddGroup1;
        private ToolStripMenuItem tsmAddFriends1;
        private bool isAddGroup = true;
        private ToolStripMenuItem tsmiReName;
        private ToolStripMenuItem tsmDeleteGroup;
        private LockMessager lm = new LockMessager();
        private Timer timeMsgTime;
        private Timer timeRepeaterTime;
        private Timer timeRepeaterId;
        private Hashtable hashMsg = new Hashtable();
        /// <summary>
        /// Key in FormAccess.NoReadMsg of the unread message that ShowForm opens next. When that
        /// key is gone, ShowForm moves it to another key.
        /// </summary>
        private string MsgId = "";
        private int getPressCount = 0;
        private int SelNum = 0;
        private bool isSuoPin = false;
        private int friendListWidth = -1;
        private int loginState = 0;
        private string timeIqId = "";
        private ArrayList alRepeaterTime = new ArrayList();
        private string repostIqId = "";
        #endregion

        #region 构造函数
        public frmDefault()
        {
            //设置无闪烁
            this.SetStyle(ControlStyles.UserPaint
                  | ControlStyles.AllPaintingInWmPaint
                  | ControlStyles.OptimizedDoubleBuffer, true);
            // InitializeComponent has to run first, because the lines after it use controls that
            // it creates, such as picRepeat, plMidMid, panel9 and friendList1.
            InitializeComponent();
            picRepeat.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.dl_xx_A1.gif"));
            //将主区域中的文件列表删除
            plMidMid.Controls.Remove(panel1);
            panel9.Show();

            // Reading this.Handle creates the window handle now. The handle is stored as a long in
            // CC.Config.ClassName.Default.
            CC.Config.ClassName.Default = (long)this.Handle;

            XmppCon = new agsXMPP.XmppClientConnection();
            XmppConFile = new FileClientConnection();
            // The file connection raises JieTuImage when a picture arrives and LoginImage when it
            // wants this client's name (see XmppConFile_LoginImage).
            XmppConFile.JieTuImage += new FileClientConnection.jieTuImage(XmppConFile_JieTuImage);
            XmppConFile.LoginImage += new FileClientConnection.loginImage(XmppConFile_LoginImage);

            FormAccess.clientScoket = XmppConFile;

            // Direct socket connection, with no proxy layer.
            XmppCon.SocketConnectionType = agsXMPP.net.SocketConnectionType.Direct;
            XmppCon.OnReadXml += new agsXMPP.XmlHandler(XmppCon_OnReadXml);
            XmppCon.OnWriteXml += new agsXMPP.XmlHandler(XmppCon_OnWriteXml);
            XmppCon.OnRosterStart += new agsXMPP.ObjectHandler(XmppCon_OnRosterStart);
            XmppCon.OnRosterEnd += new agsXMPP.ObjectHandler(XmppCon_OnRosterEnd);
            XmppCon.OnRosterItem += new agsXMPP.XmppClientConnection.RosterHandler(XmppCon_OnRosterItem);
            // The batch event OnRosterItems goes to an overload of the same handler name. The
            // userName constructor does not subscribe this event.
            XmppCon.OnRosterItems += new agsXMPP.XmppClientConnection.RosterHandlers(XmppCon_OnRosterItem);
            XmppCon.OnBusinessDistrictStart += new agsXMPP.ObjectHandler(XmppCon_OnBusinessDistrictStart);
            XmppCon.OnBusinessDistrictEnd += new agsXMPP.ObjectHandler(XmppCon_OnBusinessDistrictEnd);
            XmppCon.OnBusinessDistrictItem += new agsXMPP.XmppClientConnection.BusinessDistrictHandler(XmppCon_OnBusinessDistrictItem);
            XmppCon.OnAgentStart += new agsXMPP.ObjectHandler(XmppCon_OnAgentStart);
            XmppCon.OnAgentEnd += new agsXMPP.ObjectHandler(XmppCon_OnAgentEnd);
            XmppCon.OnAgentItem += new agsXMPP.XmppClientConnection.AgentHandler(XmppCon_OnAgentItem);
            XmppCon.OnLogin += new ObjectHandler(XmppCon_OnLogin);
            XmppCon.OnClose += new ObjectHandler(XmppCon_OnClose);
            XmppCon.OnError += new ErrorHandler(XmppCon_OnError);
            XmppCon.OnPresence += new agsXMPP.protocol.client.PresenceHandler(XmppCon_OnPresence);
            XmppCon.OnMessage += new agsXMPP.protocol.client.MessageHandler(XmppCon_OnMessage);
            XmppCon.OnIq += new agsXMPP.protocol.client.IqHandler(XmppCon_OnIq);
            XmppCon.OnAuthError += new agsXMPP.XmppElementHandler(XmppCon_OnAuthError);
            XmppCon.OnSocketError += new ErrorHandler(XmppCon_OnSocketError);
            XmppCon.OnStreamError += new agsXMPP.XmppElementHandler(XmppCon_OnStreamError);


            this.XmppCon.OnReadSocketData += new agsXMPP.net.BaseSocket.OnSocketDataHandler(ClientSocket_OnReceive);
            this.XmppCon.OnWriteSocketData += new agsXMPP.net.BaseSocket.OnSocketDataHandler(ClientSocket_OnSend);
            // TLS certificate checks on the client socket are decided by
            // ClientSocket_OnValidateCertificate.
            this.XmppCon.ClientSocket.OnValidateCertificate += new RemoteCertificateValidationCallback(ClientSocket_OnValidateCertificate);
            this.XmppCon.OnXmppConnectionStateChanged +=new agsXMPP.XmppConnectionStateHandler(XmppCon_OnXmppConnectionStateChanged);
            this.XmppCon.OnSaslStart += new agsXMPP.sasl.SaslEventHandler(XmppCon_OnSaslStart);


            // DiscoManager is bound to XmppCon and sends its service-discovery requests over that
            // connection.
            discoManager = new agsXMPP.protocol.iq.disco.DiscoManager(XmppCon);
           
            // Registers CC.Settings.Login with the agsXMPP element factory, so that "Login"
            // elements with no namespace are parsed into that class.
            agsXMPP.Factory.ElementFactory.AddElementType("Login", null, typeof(CC.Settings.Login));
            LoadChatServers();
            // The roster tree's double-click, click, label-edit and right-click events drive the
            // group and contact handling further down.
            friendList1.rosterControl.treeView.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(treeView_NodeMouseDoubleClick);
            friendList1.rosterControl.treeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(treeView_NodeMouseClick);
            friendList1.rosterControl.treeView.AfterLabelEdit += new NodeLabelEditEventHandler(treeView_AfterLabelEdit);
            friendList1.rosterControl.treeView.MouseDown += new MouseEventHandler(treeView_MouseDown);
            friendList1.tvRecent.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(tvRecent_NodeMouseDoubleClick);
            friendList1.tvRecent.NodeMouseClick += new TreeNodeMouseClickEventHandler(tvRecent_NodeMouseClick);
            friendList1.lvGroup.MouseDoubleClick +=new MouseEventHandler(lvGroup_MouseDoubleClick);
            

            // FriendList gets a back-reference to this form.
            friendList1.FrmDefault = this;
            this.Closing += new System.ComponentModel.CancelEventHandler(frmDefault_Closing);
            friendList1.tcUserList.SelectedIndexChanged += new EventHandler(tcUserList_SelectedIndexChanged);
            // minClick and closeClick are the caption-button events of ParentDefault. They are
            // routed to hideWindow and Hide, so neither button ends the program.
            this.minClick += new CC.UI.Forms.ParentDefault.MinClick(frmDefault_minClick);
            this.closeClick += new CC.UI.Forms.ParentDefault.CloseClick(frmDefault_closeClick);

            notifyIcon1.Icon = new System.Drawing.Icon(GetIcon());

          
            // BeginInvoke on the delegate runs updateCC on a thread-pool thread, so the update
            // check does not block the UI. CancelUpdateCC is the completion callback and receives
            // the delegate as its state.
            AsyncCallback ac = new AsyncCallback(CancelUpdateCC);
            UpdateCC u = new UpdateCC(updateCC);
            u.BeginInvoke(ac, u);

            // The server time is read synchronously, so the constructor waits until GetServerTime
            // returns.
            TimeServer.GetTime gt = new TimeServer.GetTime();
            FormAccess.LogTime = gt.GetServerTime();
            // Ticks every 1000 ms.
            timeMsgTime.Interval = 1000;
            timeMsgTime.Start();

        }

        /// <summary>
        /// Same setup as the parameterless constructor, with these differences: it sets
        /// logIn1.IsOpen and stores userName in OpenUserName, loads no picRepeat image, and calls
        /// SetStyle after InitializeComponent. It also attaches neither AfterLabelEdit nor
        /// MouseDown to the roster tree, so group renaming and the empty-area menu are not wired in
        /// this case.
        /// </summary>
        public frmDefault(string userName)
        {
            InitializeComponent();
            plMidMid.Controls.Remove(panel1);
            panel9.Show();
            //设置无闪烁
            this.SetStyle(ControlStyles.UserPaint
                | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.OptimizedDoubleBuffer, true);

            CC.Config.ClassName.Default = (long)this.Handle;

            XmppCon = new agsXMPP.XmppClientConnection();
            XmppConFile = new FileClientConnection();
            XmppConFile.JieTuImage += new FileClientConnection.jieTuImage(XmppConFile_JieTuImage);
            XmppConFile.LoginImage += new FileClientConnection.loginImage(XmppConFile_LoginImage);
            
            FormAccess.clientScoket = XmppConFile;

            XmppCon.SocketConnectionType = agsXMPP.net.SocketConnectionType.Direct;
            XmppCon.OnReadXml += new agsXMPP.XmlHandler(XmppCon_OnReadXml);
            XmppCon.OnWriteXml += new agsXMPP.XmlHandler(XmppCon_OnWriteXml);
            XmppCon.OnRosterStart += new agsXMPP.ObjectHandler(XmppCon_OnRosterStart);
            XmppCon.OnRosterEnd += new agsXMPP.ObjectHandler(XmppCon_OnRosterEnd);
            XmppCon.OnRosterItem += new agsXMPP.XmppClientConnection.RosterHandler(XmppCon_OnRosterItem);
            XmppCon.OnBusinessDistrictStart += new agsXMPP.ObjectHandler(XmppCon_OnBusinessDistrictStart);
            XmppCon.OnBusinessDistrictEnd += new agsXMPP.ObjectHandler(XmppCon_OnBusinessDistrictEnd);
            XmppCon.OnBusinessDistrictItem += new agsXMPP.XmppClientConnection.BusinessDistrictHandler(XmppCon_OnBusinessDistrictItem);
            XmppCon.OnAgentStart += new agsXMPP.ObjectHandler(XmppCon_OnAgentStart);
            XmppCon.OnAgentEnd += new agsXMPP.ObjectHandler(XmppCon_OnAgentEnd);
            XmppCon.OnAgentItem += new agsXMPP.XmppClientConnection.AgentHandler(XmppCon_OnAgentItem);
            XmppCon.OnLogin += new ObjectHandler(XmppCon_OnLogin);
            XmppCon.OnClose += new ObjectHandler(XmppCon_OnClose);
            XmppCon.OnError += new ErrorHandler(XmppCon_OnError);
            XmppCon.OnPresence += new agsXMPP.protocol.client.PresenceHandler(XmppCon_OnPresence);
            XmppCon.OnMessage += new agsXMPP.protocol.client.MessageHandler(XmppCon_OnMessage);
            XmppCon.OnIq += new agsXMPP.protocol.client.IqHandler(XmppCon_OnIq);
            XmppCon.OnAuthError += new agsXMPP.XmppElementHandler(XmppCon_OnAuthError);
            XmppCon.OnSocketError += new ErrorHandler(XmppCon_OnSocketError);
            XmppCon.OnStreamError += new agsXMPP.XmppElementHandler(XmppCon_OnStreamError);

            this.XmppCon.OnReadSocketData += new agsXMPP.net.BaseSocket.OnSocketDataHandler(ClientSocket_OnReceive);
            this.XmppCon.OnWriteSocketData += new agsXMPP.net.BaseSocket.OnSocketDataHandler(ClientSocket_OnSend);
            this.XmppCon.ClientSocket.OnValidateCertificate += new RemoteCertificateValidationCallback(ClientSocket_OnValidateCertificate);
            this.XmppCon.OnXmppConnectionStateChanged +=new agsXMPP.XmppConnectionStateHandler(XmppCon_OnXmppConnectionStateChanged);
            this.XmppCon.OnSaslStart += new agsXMPP.sasl.SaslEventHandler(XmppCon_OnSaslStart);


            discoManager = new agsXMPP.protocol.iq.disco.DiscoManager(XmppCon);
            
            agsXMPP.Factory.ElementFactory.AddElementType("Login", null, typeof(CC.Settings.Login));
            LoadChatServers();
            friendList1.rosterControl.treeView.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(treeView_NodeMouseDoubleClick);
            friendList1.rosterControl.treeView.NodeMouseClick += new TreeNodeMouseClickEventHandler(treeView_NodeMouseClick);
            friendList1.tvRecent.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(tvRecent_NodeMouseDoubleClick);
            friendList1.tvRecent.NodeMouseClick += new TreeNodeMouseClickEventHandler(tvRecent_NodeMouseClick);
            friendList1.lvGroup.MouseDoubleClick +=new MouseEventHandler(lvGroup_MouseDoubleClick);

            friendList1.FrmDefault = this;
            this.Closing += new System.ComponentModel.CancelEventHandler(frmDefault_Closing);
            friendList1.tcUserList.SelectedIndexChanged += new EventHandler(tcUserList_SelectedIndexChanged);
            this.minClick += new CC.UI.Forms.ParentDefault.MinClick(frmDefault_minClick);
            this.closeClick += new CC.UI.Forms.ParentDefault.CloseClick(frmDefault_closeClick);
            
            notifyIcon1.Icon = new System.Drawing.Icon(GetIcon());
            logIn1.IsOpen = true;
            this.OpenUserName = userName;

            AsyncCallback ac = new AsyncCallback(CancelUpdateCC);
            UpdateCC u = new UpdateCC(updateCC);
            u.BeginInvoke(ac, u);

            TimeServer.GetTime gt = new TimeServer.GetTime();
            FormAccess.LogTime = gt.GetServerTime();
            timeMsgTime.Interval = 1000;
            timeMsgTime.Start();
        }
        #endregion


      

        //请求更新结果处理

        #region 更新CC

        private void CancelUpdateCC(IAsyncResult ir)
        {
            // The state object is the UpdateCC delegate that was passed to BeginInvoke. EndInvoke
            // completes that call.
            UpdateCC uc = ir.AsyncState as UpdateCC;
            uc.EndInvoke(ir);
        }

        /// <summary>
        /// Runs on the thread-pool thread. The try/catch swallows any error from the updater, so a
        /// failed update never reaches startup.
        /// </summary>
        public void updateCC()
        {
            try
            {
                //启用自动更新
                Iyond.Utility.AutoUpdater auto = new Iyond.Utility.AutoUpdater();
                auto.Update();

            }
            catch { }
        }

        #endregion

        #region 界面操作

        /// <summary>
        /// Only hides the window. The form and its connections stay alive, and ShowForm or the tray
        /// menu can bring it back.
        /// </summary>
        private void frmDefault_closeClick()
        {
            this.Hide();


        }

        private void frmDefault_minClick()
        {
            hideWindow();
        }

        /// <summary>
        /// With IsShowIcon set, the window is minimized and stays reachable from the taskbar.
        /// Otherwise it is hidden completely.
        /// </summary>
        private void hideWindow()
        {
            if (CC.Common.config.IsShowIcon == true)
            {
                this.WindowState = FormWindowState.Minimized;
            }
            else
            {
                this.Hide();
            }
        }
        #endregion
        #region 图片操作
        
        /// <summary>
        /// Runs when the file connection delivers a picture. It stores the bytes under
        /// Users\Group\&lt;user&gt;\Activity for "GroupImg" messages and under
        /// Users\&lt;user&gt;\Activity for all others. If a chat window for the sender is open, its
        /// placeholder pictures are reloaded from disk. Any exception is swallowed, so a bad
        /// message never reaches the caller. It runs on the UI thread, one step after or before the
        /// message's own AppendMsg: whichever comes second shows the picture.
        /// </summary>
        public void XmppConFile_JieTuImage(ImageMsg imsg)
        {
            // Handlers can fire on the connection's thread. The call is re-posted to the UI thread
            // and this invocation returns at once.
            if (InvokeRequired)
            {
                BeginInvoke(new FileClientConnection.jieTuImage(XmppConFile_JieTuImage), imsg);
                return;
            }
            try
            {
                
                    // FileName holds one or more names separated by '|'. Only name[0] becomes the
                    // file on disk, but every name is searched for as a placeholder. For example,
                    // "a1|b2" writes a1.jpg and then refreshes the pictures named a1 and b2.
                    string[] name = imsg.FileName.Split('|');
                    string path;
                    FileStream file;
                    if (imsg.MsgHeader == "GroupImg")
                    {
                        path = Application.StartupPath + "/Users/Group/" + XmppCon.Username + "/Activity/";
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);

                        }
                        // An empty payload is not written. The file is written only when the full
                        // path of name[0]+".jpg" resolves inside the Activity folder.
                        if (imsg.MsgImage.Length > 0 && IsInsideFolder(path, path + name[0] + ".jpg"))
                        {
                            // FileMode.Create overwrites a file that already has the same name.
                            file = File.Open(Application.StartupPath + "/Users/Group/" + XmppCon.Username + "/Activity/" + name[0] + ".jpg", FileMode.Create);
                            file.Write(imsg.MsgImage, 0, imsg.MsgImage.Length);
                            file.Close();
                        }
                        
                    }
                    else
                    {
                        path = Application.StartupPath + "/Users/" + XmppCon.Username + "/Activity/";
                        if (!Directory.Exists(path))
                        {
                            Directory.CreateDirectory(path);

                        }
                        if (imsg.MsgImage.Length > 0 && IsInsideFolder(path, path + name[0] + ".jpg"))
                        {
                            file = File.Open(Application.StartupPath + "/Users/" + XmppCon.Username + "/Activity/" + name[0] + ".jpg", FileMode.Create);
                            file.Write(imsg.MsgImage, 0, imsg.MsgImage.Length);
                            file.Close();
                        }
                    }

                    if (imsg.MsgHeader == "GroupImg")
                    {
                        if (Util.GroupChatForms.Contains(imsg.SendId))
                        {
                            // The stored handle is turned back into the form. If the handle no
                            // longer maps to a control, fsm is null and the next line throws into
                            // the catch below.
                            frmGroupSendMsg fsm = (frmGroupSendMsg)Control.FromHandle((IntPtr)Util.GroupChatForms[imsg.SendId]);
                            
                            for (int i = 0; i < name.Length; i++)
                            {
                                // The placeholder is found by name, but it is reloaded from
                                // pic.ImageMD5 + ".jpg". That value must match the saved name, or
                                // Image.FromFile throws.
                                MyPicture pic = fsm.RTBRecord.findPic(name[i]);
                                if (pic != null)
                                {
                                    if (pic.InvokeRequired)
                                    {
                                        AnsyPicImage ani = new AnsyPicImage(PicGroupImg);
                                        pic.Invoke(ani, new object[] { pic });
                                    }
                                    else
                                    {
                                        pic.Image = Image.FromFile(Application.StartupPath + "/Users/Group/" + XmppCon.Username + "/Activity/" + pic.ImageMD5 + ".jpg");
                                        pic.Invalidate();
                                    }
                                }
                            }
                            // After the pictures are swapped, the record box is repainted. FgsmIn
                            // also scrolls it to the end.
                            if (fsm.InvokeRequired)
                            {
                                AnsyFgsmIn afsm = new AnsyFgsmIn(FgsmIn);
                                fsm.Invoke(afsm, new object[] { fsm });
                            }
                            else
                                fsm.RTBRecord.Invalidate();
                        }
                    }
                    else
                    {
                        if (Util.ChatForms.Contains(imsg.SendId))
                        {
                            // Same as the group branch, but for one-to-one chat windows and the
                            // per-user Activity folder.
                            frmSendMessage fsm = (frmSendMessage)Control.FromHandle((IntPtr)Util.ChatForms[imsg.SendId]);
                            for (int i = 0; i < name.Length; i++)
                            {
                                MyPicture pic = fsm.RTBRecord.findPic(name[i]);
                                if (pic != null)
                                {
                                    if (pic.InvokeRequired)
                                    {
                                        AnsyPicImage ani = new AnsyPicImage(PicImg);
                                        pic.Invoke(ani, new object[] { pic });
                                    }
                                    else
                                    {
                                        pic.Image = Image.FromFile(Application.StartupPath + "/Users/" + XmppCon.Username + "/Activity/" + pic.ImageMD5 + ".jpg");
                                        pic.Invalidate();
                                    }
                                }
                            }
                            if (fsm.InvokeRequired)
                            {
                                AnsyFsmIn afsm = new AnsyFsmIn(FsmIn);
                                fsm.Invoke(afsm, new object[] { fsm });
                            }
                            else
                                fsm.RTBRecord.Invalidate();


                        }
                    }
                }
                
            
            catch
            {
            }
        }
        /// <summary>
        /// Both paths are normalized with GetFullPath, so "..", mixed separators and relative parts
        /// are resolved before the comparison. A separator is appended to the folder, so that
        /// "C:\a\Activity" does not accept "C:\a\ActivityX\f.jpg". The comparison ignores case.
        /// </summary>
        private static bool IsInsideFolder(string folder, string filePath)
        {
            string baseFull = Path.GetFullPath(folder);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
                baseFull += Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(filePath);
            return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Reloads from the same per-user folder that XmppConFile_JieTuImage writes to. It is used
        /// as the Invoke target when the picture belongs to another thread.
        /// </summary>
        public void PicImg(MyPicture pic)
        {
            pic.Image = Image.FromFile(Application.StartupPath + "/Users/" + XmppCon.Username + "/Activity/" + pic.ImageMD5 + ".jpg");
            pic.Invalidate();
        }
        /// <summary>
        /// Group version of PicImg, using the Users/Group folder.
        /// </summary>
        public void PicGroupImg(MyPicture pic)
        {
            pic.Image = Image.FromFile(Application.StartupPath + "/Users/Group/" + XmppCon.Username + "/Activity/" + pic.ImageMD5 + ".jpg");
            pic.Invalidate();
        }

        /// <summary>
        /// Moving the caret to the end and then calling ScrollToCaret brings the newest content
        /// into view.
        /// </summary>
        public void FsmIn(frmSendMessage fsm)
        {
            fsm.RTBRecord.Invalidate();
            fsm.RTBRecord.Select(fsm.RTBRecord.TextLength, 0);
            fsm.RTBRecord.ScrollToCaret();
        }
        public void FgsmIn(frmGroupSendMsg fsm)
        {
            fsm.RTBRecord.Invalidate();
            fsm.RTBRecord.Select(fsm.RTBRecord.TextLength, 0);
            fsm.RTBRecord.ScrollToCaret();
        }
        //闪动
        private bool blinkOn = false;
        private string headernum = "";
        #endregion
        /// <summary>
        /// Answers LoginImage by sending a "Link" message that carries this user's name over the
        /// file connection.
        /// </summary>
        private void XmppConFile_LoginImage()
        {
            ImageMsg imsg = new ImageMsg();
            imsg.SendId = XmppCon.Username;
            imsg.MsgHeader = "Link";
            XmppConFile.Send(imsg.msgBytes);
        }

        #region 左键事件
        RosterItem RiFriend = null;
        RosterNode selectGroupNode = null;
        /// <summary>
        /// 鼠标双击treeview时
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // The node is taken from the mouse position. Level 0 nodes are groups and deeper nodes
            // are contacts.
            RosterNode ro = (RosterNode)friendList1.rosterControl.treeView.GetNodeAt(e.X, e.Y);
            if (ro != null && ro.IsSelected && ro.Level != 0 && e.Button == MouseButtons.Left)
            {
                
                // Contact nodes open the chat window for their RosterItem's UserName.
                OpenMsgWin(ro.RosterItem.UserName);

            }
            if (ro != null && ro.IsSelected && ro.Level == 0 && e.Button == MouseButtons.Left)
            {
                // groupExpanded tracks whether each group is expanded, keyed by "text|groupId", e.g.
                // "Friends|12". The value "1" means expanded and "0" means collapsed. The first
                // double-click on a group that is not yet tracked always expands it.
                if (groupExpanded.ContainsKey(ro.Text+"|"+ro.GroupId))
                {
                    if (groupExpanded[ro.Text + "|" + ro.GroupId].ToString() == "1")
                    {
                        ro.Collapse();
                        groupExpanded[ro.Text + "|" + ro.GroupId] = "0";
                    }
                    else
                    {
                        ro.Expand();
                        groupExpanded[ro.Text + "|" + ro.GroupId] = "1";
                    }
                }
                else
                {
                    ro.Expand();
                    groupExpanded.Add(ro.Text + "|" + ro.GroupId, "1");
                }
            }
        }

        /// <summary>
        /// 单击treeview时，记下所点的好友或分组，右键弹出相应的菜单
        /// </summary>
        private void treeView_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            RosterNode ro = e.Node as RosterNode;
            if (ro == null)
                return;
            // A right click does not select a TreeView node, so the clicked node is selected here
            // before the menu opens.
            friendList1.rosterControl.treeView.SelectedNode = ro;
            if (ro.Level == 0)
            {
                selectGroupNode = ro;
                RiFriend = null;
            }
            else
            {
                // A contact's parent node is its group, so group-level menu items still work after
                // a contact is clicked.
                selectGroupNode = (RosterNode)ro.Parent;
                RiFriend = ro.RosterItem;
            }
            // Left clicks only update selectGroupNode and RiFriend.
            if (e.Button != MouseButtons.Right)
                return;
            // Groups get the group menu; contacts the menu of the group they are in.
            ContextMenuStrip menu = cmsNodeRight;
            if (ro.Level == 0)
                menu = cmsAddGroup1;
            else if (selectGroupNode.Name == "陌生人")
                menu = cmsStrangerRight;
            else if (selectGroupNode.Name.Contains("黑名单"))
                menu = cmsBackRight;
            menu.Show(friendList1.rosterControl.treeView, e.Location);
        }

        /// <summary>
        /// 在空白处右击时弹出添加好友/分组菜单
        /// </summary>
        private void treeView_MouseDown(object sender, MouseEventArgs e)
        {
            // Only a right click on empty space gets the add-friend and add-group menu. Clicks on
            // nodes are left to NodeMouseClick.
            if (e.Button == MouseButtons.Right && friendList1.rosterControl.treeView.GetNodeAt(e.X, e.Y) == null)
            {
                cmsAddGroup.Show(friendList1.rosterControl.treeView, e.Location);
            }
        }

        /// <summary>
        /// 分组名编辑完成：新建或重命名分组，提交到服务器
        /// </summary>
        private void treeView_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // Label editing is switched off again, so each new add or rename has to turn it back
            // on.
            friendList1.rosterControl.treeView.LabelEdit = false;
            RosterNode node = (RosterNode)e.Node;
            // With a blank name, a new group node is removed because it was never saved. A renamed
            // node gets back its "Name[online/total]" text, for example "Friends[3/10]".
            if (string.IsNullOrEmpty(e.Label) || e.Label.Trim() == "")
            {
                e.CancelEdit = true;
                if (isAddGroup)
                    friendList1.rosterControl.treeView.Nodes.Remove(node);
                else
                    node.Text = node.Name + "[" + node.OnLinesCount + "/" + node.Nodes.Count + "]";
                return;
            }
            // Like a group delete, but as set: a new group goes with no id, a rename with the
            // group's id; the reply's Value is the group's id.
            VcardIq gvi = new VcardIq();
            gvi.Type = IqType.set;
            gvi.To = XmppCon.MyJID;
            gvi.Value = isAddGroup ? "" : node.GroupId;
            gvi.AddTag("groupName", e.Label.Trim());
            // IqGrabber calls GroupNameVcardResult when the reply with this iq's id arrives. It
            // passes the node and the trimmed name as data.
            this.XmppCon.IqGrabber.SendIq(gvi, new IqCB(GroupNameVcardResult), new object[] { node, e.Label.Trim() });
        }

        private void GroupNameVcardResult(object sender, agsXMPP.protocol.client.IQ iq, object data)
        {
            // The reply can arrive on the socket thread, so the handler re-posts itself to the UI
            // thread.
            if (this.InvokeRequired) this.BeginInvoke(new IqCB(GroupNameVcardResult), new object[] { sender, iq, data });
            else
            {
                RosterNode node = (RosterNode)((object[])data)[0];
                // On success the node takes the new name and the server's id. The local msgGroup
                // record for that id is deleted and saved again with today's date in yyyy-MM-dd
                // form, which replaces it.
                if (iq.Type == IqType.result)
                {
                    node.Name = (string)((object[])data)[1];
                    node.GroupId = iq.Value;
                    msgGroup gg = new msgGroup(Application.StartupPath, XmppCon.MyJID.User);
                    gg.del(iq.Value);
                    gg.GId = iq.Value;
                    gg.GName = node.Name;
                    gg.AddTime = DateTime.Now.ToString("yyyy-MM-dd");
                    gg.Save();
                }
                else if (string.IsNullOrEmpty(node.GroupId))
                {
                    friendList1.rosterControl.treeView.Nodes.Remove(node);
                    return;
                }
                node.Text = node.Name + "[" + node.OnLinesCount + "/" + node.Nodes.Count + "]";
            }
        }

        /// <summary>
        /// 双击最近联系人时打开聊天窗口
        /// </summary>
        private void tvRecent_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Tag is friendid, friendname, headernum, groupid (see XmppCon_OnRosterEnd).
            string[] tag = e.Node.Tag as string[];
            if (tag != null && e.Button == MouseButtons.Left)
            {
                // tag[1] is the user name that OpenMsgWin expects.
                OpenMsgWin(tag[1]);
            }
        }

        /// <summary>
        /// 右击最近联系人时弹出其菜单，菜单项读 RiFriend
        /// </summary>
        private void tvRecent_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            string[] tag = e.Node.Tag as string[];
            if (tag == null || e.Button != MouseButtons.Right)
                return;
            // Contacts that are not in FormAccess.FriendList get a minimal RosterItem built from
            // the tag, with the Jid "<name>@localhost". The menu items can then act on it like on
            // a roster contact.
            RiFriend = FormAccess.FriendList[tag[1]] as RosterItem;
            if (RiFriend == null)
            {
                RiFriend = new RosterItem();
                RiFriend.Name = tag[1];
                RiFriend.Jid = new Jid(tag[1] + "@localhost");
                RiFriend.UserId = tag[0];
                RiFriend.Header = tag[2];
            }
            friendList1.tvRecent.SelectedNode = e.Node;
            cmsCsMemu.Show(friendList1.tvRecent, e.Location);
        }

        /// <summary>
        /// 最近联系人：放到列表最前，并存入 friend 表 (83)，下次登录时载入
        /// </summary>
        public void AddRecent(string userName, string userId, string headerNum)
        {
            // The contact is saved to the local friend store before the tree is changed.
            new Common.friend(Application.StartupPath, XmppCon.Username).Save("83", userId, userName, headerNum);
            // Find looks only at top-level nodes named userName. Removing them keeps each user in
            // the list once, at the top.
            foreach (TreeNode old in friendList1.tvRecent.Nodes.Find(userName, false))
                old.Remove();
            TreeNode tn = new TreeNode(userName);
            tn.Tag = new string[] { userId, userName, headerNum, "83" };
            tn.Name = userName;
            friendList1.tvRecent.Nodes.Insert(0, tn);
            // The oldest entries are trimmed from the end. For example, with RecentCount 20 and 21
            // nodes, the last node is removed.
            while (friendList1.tvRecent.Nodes.Count > Common.config.RecentCount)
                friendList1.tvRecent.Nodes.RemoveAt(friendList1.tvRecent.Nodes.Count - 1);
        }

        /// <summary>
        /// FriendList opens the group window on this double-click itself.
        /// </summary>
        private void lvGroup_MouseDoubleClick(object sender, MouseEventArgs e)
        {
        }

        private void frmDefault_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The tray icon is hidden before the form closes, so it does not stay in the
            // notification area.
            notifyIcon1.Visible = false;
        }

        /// <summary>
        /// 打开与好友的聊天窗口，已打开的还原到前面
        /// </summary>
        public void OpenMsgWin(string userName)
        {
            // An existing window is restored with ShowWindow command 1. A new window's handle is
            // added to Util.ChatForms, so a later call restores it instead of creating a second
            // one.
            if (Util.ChatForms.ContainsKey(userName))
            {
                Win32.ShowWindow((IntPtr)Util.ChatForms[userName], 1);
            }
            else if (userName != FormAccess.auth.Username)
            {
                frmSendMessage fsm = new frmSendMessage(userName);
                Util.ChatForms.Add(userName, fsm.Handle);
            }
            else
            {
                MessageBox.Show("您不能和您自己聊天");
            }
        }

        /// <summary>
        /// 托盘单击或热键：有未读消息时打开最近的一条，否则显示主窗口
        /// </summary>
        public void ShowForm()
        {
            // When MsgId is no longer an unread key, it takes the last key that the enumeration
            // yields. If nothing is unread, MsgId stays unchanged and the next check opens the
            // main window.
            if (!FormAccess.NoReadMsg.ContainsKey(MsgId))
            {
                foreach (string key in FormAccess.NoReadMsg.Keys)
                    MsgId = key;
            }
            if (!FormAccess.NoReadMsg.ContainsKey(MsgId))
            {
                tsmOpen_Click(null, null);
                return;
            }
            agsXMPP.protocol.client.Message msg = (agsXMPP.protocol.client.Message)FormAccess.NoReadMsg[MsgId];
            // The message is removed before its window opens, so each unread message is shown only
            // once.
            FormAccess.NoReadMsg.Remove(MsgId);
            // Keys that end in "|group" are group messages. The group id is the user part of the
            // sender's JID.
            if (MsgId.EndsWith("|group"))
            {
                string groupId = msg.From.User;
                if (Util.GroupChatForms.ContainsKey(groupId))
                {
                    Win32.ShowWindow((IntPtr)Util.GroupChatForms[groupId], 1);
                }
                else
                {
                    frmGroupSendMsg sendmsg = new frmGroupSendMsg(FormAccess.xmlConn, groupId, this);
                    Util.GroupChatForms.Add(groupId, sendmsg.Handle);
                    sendmsg.Show();
                }
            }
            else if (msg.Type == agsXMPP.protocol.client.MessageType.groupchat && msg.MsgType == "11")
            {
                // A join request for a group I run; the other group notices (the answer to my own
                // request, MsgType 12) are read as text.
                new msgbox.AddGroup(msg, this).Show();
            }
            else if (msg.Type == agsXMPP.protocol.client.MessageType.system || msg.Type == agsXMPP.protocol.client.MessageType.roster || msg.Type == agsXMPP.protocol.client.MessageType.groupchat)
            {
                // System, roster and other groupchat messages have no chat window, so their body
                // is shown in a message box.
                new msgbox.MessageBox(msg.Body).Show();
            }
            else
            {
                OpenMsgWin(msg.From.User);
            }
        }

        /// <summary>
        /// 好友头像在列表中的图片序号：在线用头像，离开/忙碌等用叠加状态的图，离线用灰色头像
        /// </summary>
        public int SetUserIndex(RosterItem ri, bool isOnLine)
        {
            // Returns an index into FormAccess.imgList. For Header "3": online "1" gives 3 and
            // offline gives 28 (header+25). Online "2", "4" or "6" gives the index stored under
            // key "53", and "3" or "5" the index under key "78". Any other online value gives 28.
            // Each overlay is built once from the base picture plus a status gif and cached under
            // its key, so the key and the returned index differ. Convert.ToInt32 throws if Header
            // is not a number.
            int header = Convert.ToInt32(ri.Header);
            if (!isOnLine || ri.OnLine == "1")
                return isOnLine ? header : header + 25;
            int key = ri.OnLine == "2" || ri.OnLine == "4" || ri.OnLine == "6" ? header + 50 : ri.OnLine == "3" || ri.OnLine == "5" ? header + 75 : -1;
            if (key == -1)
                return header + 25;
            int index = FormAccess.imgList.Images.IndexOfKey(key.ToString());
            if (index == -1)
            {
                index = FormAccess.imgList.Images.AddStrip(ComImage.AddImageSignPic(FormAccess.imgList.Images[header], Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream(key < header + 75 ? "CC.UI.Resources.From.Status.zxzt_ml.gif" : "CC.UI.Resources.From.Status.zxzt_lk.gif"))));
                FormAccess.imgList.Images.SetKeyName(index, key.ToString());
            }
            return index;
        }

        /// <summary>
        /// 窗口图标随性别变化
        /// </summary>
        public void SetIcon()
        {
            // Loads the icon named in FormAccess.defaultIcon from the icon folder under the
            // startup path. A missing file throws.
            this.Icon = new Icon(Application.StartupPath + "/icon/" + FormAccess.defaultIcon);
        }

        /// <summary>
        /// 离线时窗口图标变灰
        /// </summary>
        public void SetHuiIcon()
        {
            // Fixed icon file, lxzt.ico, from the same folder.
            this.Icon = new Icon(Application.StartupPath + "/icon/lxzt.ico");
        }
        #endregion
    }
}
