/*
 * Runs the borderless chat window for one group (商圈) over an agsXMPP connection. On construction
 * it clears the group's unread marker, replays unread rows from the local MessageLog into
 * RTBRecord, and sends a BusinessDistrictIq get. VcardResult moves the reply onto the UI thread,
 * where SetControl fills the title, the member list and the role level IsManage, then shows the
 * form. SendMsg turns the input box into a groupchat Message carrying the text, an encoded font
 * string and a "position,name|" picture list; it sends that, hands picture bytes to
 * asyncCallback.SendImg with SendImage as the callback, echoes the message into RTBRecord and can
 * log it. Right-clicking a member rebuilds cmsFriendMenu from IsManage and remembers the member in
 * businessFriend and clickedMembers, which the administrator and removal handlers read when their
 * VcardIq replies arrive.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using agsXMPP;
using CC;
using CC.Common;
using System.Drawing;
using agsXMPP.protocol.iq.roster;
using agsXMPP.Xml.Dom;
using System.IO;
using CC.UI.Misc;
using CC.UI.Misc.Button;
using agsXMPP.protocol.iq.vcard;
using agsXMPP.protocol.iq.businessdistrict;
using System.Threading;
using IMLibrary;
using Web.Common;
using CSharpWin;
using System.Resources;
using agsXMPP.protocol.client;
using System.Runtime.InteropServices;

namespace CC
{
    /// <summary>
    /// One window serves one group id; its Closing handler removes the groupId entry from
    /// Util.GroupChatForms, so that table reflects which group windows are still open.
    /// </summary>
    public class frmGroupSendMsg : CC.UI.Forms.UFrom
    {

        //系统设置
        public static IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, POINT lParam) { return (IntPtr)Win32.SendMessage(hWnd, msg, wParam, 0); }

        /// <summary>
        /// 获取RTF光标的
        /// </summary>
        public class POINT
        {
            /// <summary>
            /// Leaves x and y at 0, their default values as int fields.
            /// </summary>
            public POINT()
            {
            }

            public POINT(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
            /// <summary>
            /// Plain public fields, written directly by the two-argument constructor.
            /// </summary>
            public int x;
            public int y;
        }

        /// <summary>
        /// Thin wrapper over WinApi.SetScrollPos; the two font-bar toggles call it with SB_VERT to
        /// push RTBRecord's vertical bar to the end after the layout changes.
        /// </summary>
        public static IntPtr SetScrollPos(IntPtr hWnd, int nBar, int nPos, bool bRedraw) { return (IntPtr)WinApi.SetScrollPos(hWnd, nBar, nPos, bRedraw); }

        /// <summary>
        /// WM_SYSCOMMAND is the standard system-command message; the handlers below send it with
        /// one of these command codes right after ReleaseCapture, so the system runs its own resize
        /// or move loop from the current mouse position.
        /// </summary>
        private const int WM_SYSCOMMAND = 0x0112;
        private const int SC_SIZE_LEFT = 0xF001;
        private const int SC_SIZE_RIGHT = 0xF002;
        private const int SC_SIZE_TOP = 0xF003;
        private const int SC_SIZE_TOPLEFT = 0xF004;
        private const int SC_SIZE_BOTTOM = 0xF006;
        private const int SC_SIZE_BOTTOMLEFT = 0xF007;
        private const int SC_SIZE_BOTTOMRIGHT = 0xF008;
        /// <summary>
        /// The drag-move code used by the title-bar and panel13 handlers when the pointer is away
        /// from the resize edges.
        /// </summary>
        private const int SC_DRAGMOVE = 0xF009;
        private const int SC_MAXIMIZE = 0xF030;
        private const int SC_RESTORE = 0xF120;
        /// <summary>
        /// A private message number sent to other windows (system settings and message log) with
        /// lParam 1, 3 or 6; the receiving windows decide what each lParam shows.
        /// </summary>
        private const int WM_SET_SHOWFORM = 10000;
        /// <summary>
        /// Selects the vertical scroll bar in the GetScrollRange and SetScrollPos calls.
        /// </summary>
        private const int SB_VERT = 1;

        /// <summary>
        /// The connection passed to the second constructor; ShowDetail, SendMsg and picture paths
        /// use it, while the member-menu handlers use CC.code.FormAccess.xmlConn instead.
        /// </summary>
        private XmppClientConnection conn;
        /// <summary>
        /// Holds the face-button picture strip; only its 24x22 cell at the top-left corner is
        /// copied onto TsbtnFace.
        /// </summary>
        Bitmap faceBitmap;
        /// <summary>
        /// 判断是否是超级管理员
        /// </summary>
        private String IsManage = "0";
        /// <summary>
        /// 此商圈的工号名称集合
        /// </summary>
        private Hashtable clickedMembers = new Hashtable();

        /// <summary>
        /// 成员名称用户 ID
        /// </summary>
        public System.Collections.Hashtable userList = new Hashtable();
        //商圈ID
        private String groupId;
        /// <summary>
        /// Set from the constructor argument after ShowDetail has sent its request.
        /// </summary>
        private frmDefault frmdefault;
        /// <summary>
        /// Keys are MD5 hashes of whole log rows already shown; SetNoRead adds each row to
        /// RTBRecord only once for the life of this window.
        /// </summary>
        private Hashtable hashMsg = new Hashtable();
        /// <summary>
        /// Id of the most recent IQ this window sent; any handler still registered under that id is
        /// removed before the new request registers its callback.
        /// </summary>
        private string packetId;
        /// <summary>
        /// Where the last mouse button was released inside the top 50 pixels of the title area, or
        /// Point.Empty otherwise; plTitle_DoubleClick toggles maximize only when it is not empty.
        /// </summary>
        private Point _captionMouseUp;

        /// <summary>
        /// 当前选中的商圈成员
        /// </summary>
        private CC.Common.Model.BusinessFriend businessFriend = null;
        /// <summary>
        /// RosterItem of the member last right-clicked; tsmSendMsg_Click stores it in
        /// FormAccess.FriendList when opening a private chat.
        /// </summary>
        private RosterItem rItem = null;
        CSharpWin.CaptureImageTool capture;
        /// <summary>
        /// The emoticon picker is created once and reused; TsbtnFace_Click builds a new one only
        /// when it is null or has been disposed.
        /// </summary>
        frmFace face;
        /// <summary>
        /// The three delegates below let handlers that may run on the connection's thread re-run
        /// their work on the UI thread through Invoke.
        /// </summary>
        private delegate void listViewDelegate(RosterItem[] ri);
        private delegate void DeleteSet(agsXMPP.protocol.client.IQ iq);
        private delegate void SetShow();
        //构造事件
        public frmGroupSendMsg()
        {
          
            // These styles are set before InitializeComponent so the custom-drawn form paints
            // through one double-buffered pass and repaints whole on resize.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // Designer layout comes first; everything after it touches controls created there.
            InitializeComponent();
            this.BackColor = Color.White; //透明
            // Because TransparencyKey equals BackColor, any form area painted in that white shows
            // through; only the parameterless constructor sets this.
            this.TransparencyKey = Color.White;
            BindFont();
            // FormAccess.MsgFont is shared by all chat windows: the first window seeds it from the
            // designer font of RTBSend, and later windows adopt it, so a font change in one
            // carries over to windows opened afterwards.
            if (CC.code.FormAccess.MsgFont == null)
                CC.code.FormAccess.MsgFont = RTBSend.Font;
            else
                RTBSend.Font = CC.code.FormAccess.MsgFont;
            // The button caption and tooltip show the configured screen-capture hotkey text after
            // the label.
            tsbCut.Text = "屏幕截图" + CC.Common.config.CutKeyStr;
            tsbCut.ToolTipText = "屏幕截图" + CC.Common.config.CutKeyStr;

            // The resource GIF is copied into a Bitmap so Clone can cut a fixed cell from it.
            faceBitmap = new Bitmap(Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.button.lt_bq.gif")));
            // Clone throws if the 24x22 rectangle does not fit inside the bitmap, so the strip
            // must be at least that size.
            TsbtnFace.Image = (Image)faceBitmap.Clone(new Rectangle(0, 0, 24, 22), System.Drawing.Imaging.PixelFormat.Format64bppPArgb);
        }

        //构造事件
        public frmGroupSendMsg(agsXMPP.XmppClientConnection xmppConn, String groupId, frmDefault frm)
        {
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            InitializeComponent();

            // Unread counters for groups are keyed "groupId|group"; the entry is dropped because
            // this window is about to show those messages.
            if (CC.code.FormAccess.NoReadMsg.ContainsKey(groupId + "|group"))
                CC.code.FormAccess.NoReadMsg.Remove(groupId + "|group");
            // groupId and conn must be set before SetNoRead and ShowDetail, which read both.
            this.groupId = groupId;
            conn = xmppConn;
            BindFont();
            // Closing is wired here in code, not in InitializeComponent, so only windows built
            // with this constructor unregister themselves.
            this.Closing += new System.ComponentModel.CancelEventHandler(frmGroupSendMsg_Closing);
            if (CC.code.FormAccess.MsgFont == null)
                CC.code.FormAccess.MsgFont = RTBSend.Font;
            else
                RTBSend.Font = CC.code.FormAccess.MsgFont;
            //删除消息个数信息
            SetNoRead();
            // The window exists before the request, so that the reply, which comes on the
            // connection's thread, is moved onto the UI thread by VcardResult.
            CreateHandle();
            // The form is not shown here; SetControl shows and activates it when a reply of type
            // get carrying a query arrives, so without such a reply the window stays hidden.
            ShowDetail(conn);
            frmdefault = frm;
            //绑定快捷回复菜单
            BindCmsMsg();
            // The member list draws its icons from the shared FormAccess.imgList; status icons
            // built in SetListViewItem are added to that same ImageList object.
            this.lvFriendList.SmallImageList = CC.code.FormAccess.imgList;
            // The font bar starts hidden; tsbtnFont_Click and tsmSendFont_Click toggle it.
            this.ctlFont1.Visible = false;
            // The small page in the title area comes from the configured WebUrl prefix.
            this.webBrowser3.Url = new Uri(CC.code.FormAccess.WebUrl + "/chatweb/chatAd/GroupAd.htm");

            faceBitmap = new Bitmap(Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.button.lt_bq.gif")));
            TsbtnFace.Image = (Image)faceBitmap.Clone(new Rectangle(0, 0, 24, 22), System.Drawing.Imaging.PixelFormat.Format64bppPArgb);
        }

        /// <summary>
        /// 在浏览器内打开URL
        /// </summary>
        private void webBrowser1_NewWindow(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling keeps the embedded browser from opening its own window; the link of the
            // focused element opens through Utils.OpenUrl instead. Any exception, such as no
            // active element, is swallowed and nothing opens.
            e.Cancel = true;
            try
            {
                string urlnew = webBrowser1.Document.ActiveElement.GetAttribute("href");
                CC.Common.Utils.OpenUrl(Handle, urlnew);

            }
            catch { }


        }
        /// <summary>
        /// 在浏览器内打开URL
        /// </summary>
        private void webBrowser2_NewWindow(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Same handling as webBrowser1_NewWindow, for the announcement page.
            e.Cancel = true;
            try
            {
                string urlnew = webBrowser2.Document.ActiveElement.GetAttribute("href");
                CC.Common.Utils.OpenUrl(Handle, urlnew);

            }
            catch { }


        }
        /// <summary>
        /// 浏览器内打开链接
        /// </summary>
        private void webBrowser3_NewWindow(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Same handling again, for the title-area page.
            e.Cancel = true;
            try
            {
                string urlnew = webBrowser3.Document.ActiveElement.GetAttribute("href");
                CC.Common.Utils.OpenUrl(Handle, urlnew);

            }
            catch { }


        }

        /// <summary>
        /// 显示商圈详细信息
        /// </summary>
        /// <param name="con"></param>
        public void ShowDetail(XmppClientConnection con)
        {
            // The group id travels as the IQ's value; the con parameter is not read, the conn
            // field is.
            BusinessDistrictIq iqgroup = new BusinessDistrictIq(IqType.get);
            iqgroup.Value = groupId;
            // Saving the id and clearing any callback under it before SendIq keeps a single
            // VcardResult registration for this request.
            packetId = iqgroup.Id;
            if (conn.IqGrabber != null)
                conn.IqGrabber.Remove(packetId);
            conn.IqGrabber.SendIq(iqgroup, new IqCB(VcardResult), null);
        }

        //显示信息
        public void Info(String str)
        {
            // Shows str in a standard modal message box.
            MessageBox.Show(str);
        }

        private delegate void ansyDelegate(object check, String value);
        /// <summary>
        /// Invoked through ansyDelegate from SetControl; it writes the same text into the given
        /// label and the window caption.
        /// </summary>
        public void SetLblNum(object sender, String value)
        {
            ((Label)sender).Text = value;
            this.Text = value;
        }

        #region"通讯IQ投递包显示"
        //设置联系人列表
        private void SetListViewItem(RosterItem[] ri)
        {
            // An empty roster leaves the list, its column and the member counter label unchanged.
            if (ri.Length > 0)
            {
               
                Int32 number = 0;
                // The list hides its header, so this single 140-pixel column just sets how wide
                // member names are drawn.
                ColumnHeader columnHeader = new ColumnHeader();
                columnHeader.Text = "名称";
                columnHeader.Width = 140;
                this.lvFriendList.Columns.Add(columnHeader);
                foreach (RosterItem item in ri)
                {
                    // userList maps each UserId to its UserName; rich_Click uses it to turn a
                    // message header's sender id into a chat partner. A repeated UserId makes
                    // Hashtable.Add throw and stops filling the list.
                    String[] subItems = new String[2];
                    subItems[0] = item.UserId;
                    userList.Add(item.UserId, item.UserName);
                    String displayName = "";
                    // Alias "2" and "1" add role suffixes to the shown name; the administrator
                    // reply handlers later append or strip the same "(管理员)" text.
                    if (item.Alias == "2")
                    {
                        subItems[1] = item.Name + "(激活者)";
                        displayName = item.Name + "(激活者)";
                    }
                    else if (item.Alias == "1")
                    {
                        subItems[1] = item.Name + "(管理员)";
                        displayName = item.Name + "(管理员)";
                    }
                    else
                    {
                        subItems[1] = item.Name;
                        displayName = item.Name;
                    }

                    //用户IQ对象定义
                    CC.UI.Misc.listViewItem li = new CC.UI.Misc.listViewItem(displayName, new CC.Common.Model.BusinessFriend(item.UserId, item.UserName, item.IsShield, item.UserType, item.HeaderNum, item.IsValidate, item.Alias), subItems);
                    // Name is the key Items.Find matches in VcardSetManageResult and
                    // VcardOutManageResult, so it must stay the UserName.
                    li.Name = item.UserName;
                    li.Value2 = item;
                    // The icon depends on OnLine: "1" uses the image at index Header directly,
                    // "2"/"4"/"6" and "3"/"5" use a composite with a status sign cached under a
                    // text key, and any other value uses index Header+25. For Header "3" that
                    // gives index 3, key "53", key "78" or index 28.
                    if (item.OnLine == "1")
                    {
                        li.ImageIndex = Convert.ToInt32(item.Header);
                    }
                    else if (item.OnLine == "2" || item.OnLine == "4" || item.OnLine == "6")
                    {
                        //获取ImageList中是否存在相应的图片
                        Int32 header = Convert.ToInt32(item.Header);
                        // The composite is looked up by the key Header+50; on a miss the base
                        // image at index Header gets the sign drawn on, is added, and receives
                        // that key, so later members with the same Header reuse it.
                        Int32 cachedIndex = this.lvFriendList.SmallImageList.Images.IndexOfKey((header + 50).ToString());
                        if (cachedIndex != -1)
                        {
                            li.ImageIndex = cachedIndex;
                        }
                        else
                        {
                            // The base image must exist at index Header; AddStrip returns the
                            // index where the new image landed.
                            Image im = this.lvFriendList.SmallImageList.Images[header];
                            Int32 addedIndex = this.lvFriendList.SmallImageList.Images.AddStrip(ComImage.AddImageSignPic(im, Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Status.zxzt_ml.gif"))));
                            li.ImageIndex = addedIndex;
                            this.lvFriendList.SmallImageList.Images.SetKeyName(addedIndex, (header + 50).ToString());
                        }
                    }
                    else if (item.OnLine == "3" || item.OnLine == "5")
                    {
                        //获取ImageList中是否存在相应的图片
                        Int32 header = Convert.ToInt32(item.Header);
                        // Same cache scheme as above, keyed Header+75 for these two status values.
                        Int32 cachedIndex = this.lvFriendList.SmallImageList.Images.IndexOfKey((header + 75).ToString());
                        if (cachedIndex != -1)
                        {
                            li.ImageIndex = cachedIndex;
                        }
                        else
                        {
                            Image im = this.lvFriendList.SmallImageList.Images[header];
                            Int32 addedIndex = this.lvFriendList.SmallImageList.Images.AddStrip(ComImage.AddImageSignPic(im, Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Status.zxzt_ml.gif"))));
                            li.ImageIndex = addedIndex;
                            this.lvFriendList.SmallImageList.Images.SetKeyName(addedIndex, (header + 75).ToString());
                        }
                    }
                    else
                    {
                        // No composite is built here; index Header+25 must already exist in the
                        // ImageList.
                        li.ImageIndex = Convert.ToInt32(item.Header) + 25;
                    }

                    // Members whose OnLine is 1 to 7 count as online, and a non-numeric OnLine
                    // makes Convert.ToInt32 throw. Three members with "1", "0" and "3" give the
                    // label "(2/3)".
                    if (Convert.ToInt32(item.OnLine) >= 1 && Convert.ToInt32(item.OnLine) < 8)
                        number += 1;
                    this.lvFriendList.Items.Add(li);
                }
                lblGroupCount.Text = "商圈成员(" + number + "/" + ri.Length + ")";
            }

        }
        //对某一类型的IQ设置处理事件
        private void SetControl(agsXMPP.protocol.client.IQ iq)
        {
            // Only IQs of type get with a query are handled; anything else leaves the form
            // unchanged and unshown.
            if (iq.Type == IqType.get)
            {
                if (iq.Query != null)
                {
                    // The dynamic and announcement pages are both addressed by the group id in the
                    // gid query parameter.
                    this.webBrowser1.Url = new Uri(CC.code.FormAccess.WebUrl + "/chatweb/group/groupDynamic.aspx?gid=" + groupId);
                    this.webBrowser2.Url = new Uri(CC.code.FormAccess.WebUrl + "/chatweb/group/bulletin.aspx?gid=" + groupId);

                    //商圈设置完成处理
                    BusinessDistrict group = iq.Query as BusinessDistrict;
                    // The label text is written through SetLblNum on the label's own thread when
                    // needed; the caption is written directly.
                    if (lblGroupName.InvokeRequired)
                    {
                        lblGroupName.Invoke(new ansyDelegate(this.SetLblNum), new object[] { lblGroupName, group.GroupName + "(" + group.GroupNum + ")" });
                        this.Text = group.GroupName + "(" + group.GroupNum + ")";
                    }
                    else
                    {
                        lblGroupName.Text = group.GroupName + "(" + group.GroupNum + ")";
                        this.Text = group.GroupName + "(" + group.GroupNum + ")";
                    }
                    // iq.Value is this user's role level in the group; lvFriendList_MouseClick
                    // compares it with "0", "1" and "2" when it builds the member menu.
                    this.IsManage = iq.Value;

                    // A non-numeric value, or a number of 0 or less, drops the remove and
                    // set-administrator items. For example "abc" and "0" drop them, while "1"
                    // keeps them.
                    if (Web.Common.Utils.IsNumeric(IsManage) == false)
                    {
                        cmsFriendMenu.Items.Remove(tsmRemoveUser);
                        cmsFriendMenu.Items.Remove(tsmSetManage);

                    }
                    else
                    {
                        if (Convert.ToInt32(IsManage) > 0)
                        {
                        }
                        else
                        {
                            cmsFriendMenu.Items.Remove(tsmRemoveUser);
                            cmsFriendMenu.Items.Remove(tsmSetManage);
                        }
                    }


                    // The roster from the reply fills the list on the list's own thread.
                    RosterItem[] ri = group.GetRoster();
                    if (this.lvFriendList.InvokeRequired)
                    {
                        listViewDelegate d = new listViewDelegate(this.SetListViewItem);
                        this.lvFriendList.Invoke(d, new object[] { ri });
                    }
                    else
                    {
                        SetListViewItem(ri);
                    }

                    // Show comes before Activate so the window is visible when it takes focus.
                    if (InvokeRequired)
                    {
                        Invoke(new SetShow(this.Show));
                        Invoke(new SetShow(this.Activate));
                    }
                    else
                    {
                        Show();
                        Activate();
                    }
                }
            }
        }
        //解析返回来的info响应
        private void VcardResult(object sender, IQ iq, object data)
        {
            // Replies arrive on the connection's thread; BeginInvoke queues the same call on the
            // UI thread and returns at once. The window handle must already exist, which the
            // constructor's CreateHandle ensures.
            if (InvokeRequired)
                BeginInvoke(new IqCB(VcardResult), new object[] { sender, iq, data });
            else
            {
                // On the UI thread this test is false, so SetControl normally runs directly.
                if (lblGroupName.InvokeRequired)
                {
                    DeleteSet d = SetControl;
                    this.Invoke(d, new object[] { iq });
                }
                else
                {
                    this.SetControl(iq);
                }
            }
        }
        #endregion

        /// <summary>
        /// Removes this window's groupId entry so the group can open a fresh window later.
        /// </summary>
        public void frmGroupSendMsg_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Util.GroupChatForms.Remove(groupId);
        }
        #region 绑定菜单
        public void BindCmsMsg()
        {

            // Quick replies are per user, stored under the startup path; rows from Sel(1) give
            // item captions from their "name" column.
            AutoReplay aReplay = new AutoReplay(Application.StartupPath, CC.code.FormAccess.auth.Username);
           System.Data.DataTable dt = aReplay.Sel(1);
            int i = 0;
            foreach (System.Data.DataRow dr in dt.Rows)
            {
                ToolStripMenuItem tsm = new ToolStripMenuItem();
                tsm.Text = dr["name"].ToString();
                tsm.Click += new EventHandler(tsmi_Click);
                // Each reply item goes in ahead of the designer's separator and settings item,
                // which stay at the bottom.
                cmsMsg.Items.Insert(i, tsm);

            }
        }

        private void tsmi_Click(object sender, EventArgs e)
        {
            // A quick reply replaces the whole input text and is sent at once through SendMsg,
            // with all the usual offline, empty and length checks.
            ToolStripMenuItem tsmi = sender as ToolStripMenuItem;
            RTBSend.Text = tsmi.Text;
            SendMsg();
        }

        public void SetNoRead()
        {
            // Unread group rows come from the same per-user log that SendMsg writes to.
            MessageLog msgLog = new MessageLog(Application.StartupPath, CC.code.FormAccess.auth.Username);
            System.Data.DataSet ds = msgLog.NoGroupRead(groupId);

            if (ds.Tables[0].Rows.Count > 0)
            {
                foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                {
                    string rowKey = "";
                    // Every column of the row must hold a string; a DBNull or other type makes
                    // this foreach cast throw. The concatenated columns are hashed into one key
                    // per row.
                    foreach (string item in dr.ItemArray)
                    {
                        rowKey += item;
                    }
                    rowKey = CC.Common.Utils.CreateMD5Hash(rowKey);
                    if (hashMsg.ContainsKey(rowKey))
                    { }
                    else
                    {
                        // The key is stored before the row is drawn, so a second SetNoRead call in
                        // the same window skips it.
                        hashMsg.Add(rowKey, rowKey);
                        // This static switch turns off cross-thread call checks for every control
                        // in the process, not just this window.
                        Control.CheckForIllegalCrossThreadCalls = false;
                        // The sender header is built in a throwaway box so its own colour and font
                        // travel as RTF into RTBRecord; the box is cleared and disposed right
                        // after.
                        IMLibrary.ExtRichTextBox.MyExtRichTextBox MyRTB = new IMLibrary.ExtRichTextBox.MyExtRichTextBox();
                        MyRTB.Tag = dr["sender"].ToString();
                        MyRTB.Click += new EventHandler(rich_Click);
                        string sendTrueName = "";
                        // Rows sent by the current user show in red under the user's own TrueName;
                        // others show in blue under the stored sender name.
                        if (dr["senderusername"].ToString() == CC.code.FormAccess.auth.Username)
                        {
                            MyRTB.ForeColor = Color.Red;
                            sendTrueName = CC.code.FormAccess.auth.TrueName;
                        }
                        else
                        {
                            MyRTB.ForeColor = Color.Blue;
                            sendTrueName = dr["sendertruename"].ToString();
                        }
                        MyRTB.Font = new Font("宋体", 10);
                        // The log stores times with '@' in place of ':'; they are restored before
                        // parsing, and an unparsable value throws FormatException.
                        MyRTB.AppendText(sendTrueName + "(" + Convert.ToDateTime(dr["senddate"].ToString().Replace("@", ":")).ToString("HH:mm:ss") + ")");
                        MyRTB.Tag = dr["sender"].ToString();
                        RTBRecord.AppendRtf(MyRTB.Rtf);
                        // Two spaces follow each header so the next appended RTF does not run into
                        // it.
                        RTBRecord.AppendText("  ");
                        MyRTB.Clear();
                        MyRTB.Dispose();
                        string faceInfo = dr["messageimg"].ToString();
                        // The stored message marks line breaks with br tags in three spellings;
                        // each becomes '\n' before drawing.
                        string msgtext = dr["message"].ToString().Replace("<br />", "\n").Replace("<br/>", "\n").Replace("<br>", "\n");

                        //如果输入内容含有表情数据  (表情要在发送方显示 ,包含有图片信息)
                        int bodyStart = RTBRecord.TextLength;


                        if (faceInfo != "")
                        {
                            string[] allGif;
                            // faceInfo lists pictures as "position,name|" with a trailing '|', so
                            // the loop stops one short to skip the empty last piece. "2,x|4,y|"
                            // splits into three pieces and loops twice.
                            allGif = faceInfo.Split('|'); //包含图片的信息
                            int streamPos = 0; int n = 0; int textPos = 0;
                            for (int i = 0; i < allGif.Length - 1; i++)
                            {
                                String[] entry;
                                entry = allGif[i].Split(',');
                                // A non-numeric position makes Convert.ToInt32 throw, abandoning
                                // the rest of SetNoRead.
                                n = Convert.ToInt32(entry[0]); //图片的位置   表情的位置
                                // streamPos is the position reached in the combined stream of text and
                                // pictures, where each picture counts as one slot. textPos is the
                                // number of msgtext characters already written. Example: msgtext
                                // "abc" with faceInfo "2,x|4,y|" writes "ab", then picture x, then
                                // "c", then picture y, and leaves an empty tail.
                                int number = n - streamPos;
                                // A position lower than the one already reached gives a negative
                                // count. It is clamped to zero so Substring never gets a negative
                                // length, and to what is left of msgtext, which is shorter than the
                                // sent text where a "<br />" became '\n'.
                                if (number < 0)
                                    number = 0;
                                // With msgtext "ab" and a position of 5, number is cut from 5 to
                                // 2, so Substring stays inside the string.
                                if (number > msgtext.Length - textPos)
                                    number = msgtext.Length - textPos;
                                RTBRecord.AppendText(msgtext.Substring(textPos, number));

                                // The caret is moved to the end so the picture is inserted after
                                // the text just written.
                                RTBRecord.SelectionStart = RTBRecord.TextLength;
                                // textPos advances by the text just written, and streamPos now equals
                                // n. The picture itself adds one more slot below.
                                textPos += number;
                                streamPos += n - streamPos;
                                Image im = null;
                                // Names of 32 or more characters are treated as sent picture
                                // files, looked up in the user's sendImage folder for own messages
                                // or in Users/Group/<user>/Activity for others; shorter names are
                                // built-in face resources.
                                if (entry[1].Length >= 32)
                                {
                                    if (dr["senderusername"].ToString() == this.conn.MyJID.User)
                                    {
                                        string sendImageDir = Application.StartupPath + "/Users/" + this.conn.MyJID.User + "/sendImage";
                                        string sendImagePath = sendImageDir + "/" + entry[1] + ".jpg";
                                        // A false IsInFolder result shows imageError instead of
                                        // reading the file; a file not yet present shows
                                        // imageWait.
                                        if (!IsInFolder(sendImageDir, sendImagePath))
                                        {
                                            im = CC.Util.imageError;
                                        }
                                        else if (File.Exists(sendImagePath))
                                        {
                                            try
                                            {
                                                // Image.FromFile keeps the file locked for as long
                                                // as the returned image is alive.
                                                im = System.Drawing.Image.FromFile(sendImagePath);
                                            }
                                            catch
                                            {
                                                im = CC.Util.imageError;
                                            }
                                        }
                                        else
                                        {
                                            im = CC.Util.imageWait;
                                        }

                                    }
                                    else
                                    {
                                        string activityDir = Application.StartupPath + "/Users/Group/" + this.conn.MyJID.User + "/Activity";
                                        string activityPath = activityDir + "/" + entry[1] + ".jpg";
                                        if (!IsInFolder(activityDir, activityPath))
                                        {
                                            im = CC.Util.imageError;
                                        }
                                        else if (File.Exists(activityPath))
                                        {
                                            try
                                            {
                                                im = System.Drawing.Image.FromFile(activityPath);
                                            }
                                            catch
                                            {
                                                im = CC.Util.imageError;
                                            }
                                        }
                                        else
                                        {
                                            im = CC.Util.imageWait;
                                        }

                                    }

                                }
                                else
                                {
                                    // A face already inserted in the record is reused; otherwise
                                    // it is loaded from the embedded face resources, and a missing
                                    // resource shows imageError.
                                    if (this.RTBRecord.findPic(entry[1]) == null)
                                    {
                                        try
                                        {
                                            im = System.Drawing.Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.face." + entry[1] + ".gif"));
                                        }
                                        catch
                                        {
                                            im = CC.Util.imageError;
                                        }
                                    }
                                    else
                                        im = (this.RTBRecord.findPic(entry[1])).Image;
                                }
                                // Only an inserted picture advances streamPos past its slot.
                                if (im != null)
                                {
                                    // Each inserted picture takes one slot in the position count,
                                    // which the next entry's position already includes.
                                    RTBRecord.addGifControl(entry[1], im);
                                    streamPos++;
                                }
                            }
                            //然后添加后面的文本
                            int tailLength = msgtext.Length - textPos;
                            if (tailLength < 0) tailLength = 0;
                            if (textPos < 0)
                                textPos = 0;
                            if (tailLength > msgtext.Length - textPos)
                            {
                                tailLength = msgtext.Length - textPos;
                            }
                            RTBRecord.AppendText(msgtext.Substring(textPos, tailLength) + "  " + '\n');
                        }
                        else   //没有图片则仅仅加上文本即可
                        {
                            // Rows without pictures are written as plain text plus a newline.
                            RTBRecord.AppendText(msgtext + '\n');

                        }
                        //为每次添加文本添加指定的颜色,字体
                        RTBRecord.Select(bodyStart, RTBRecord.TextLength - bodyStart);
                        // The stored font string reads name|A|B|G|R|size|italic|underline|bold|,
                        // as SendMsg builds it; more than eight pieces are needed.
                        // "宋体|255|0|0|255|10|0|1|0|" gives opaque red, size 10, underlined.
                        if (!string.IsNullOrEmpty(dr["FontName"].ToString()))
                        {
                            string[] fonts = dr["FontName"].ToString().Split('|');
                            if (fonts.Length > 8)
                            {
                                // Color.FromArgb takes alpha, red, green, blue, so pieces 1, 4, 3,
                                // 2 are read in that order.
                                RTBRecord.SelectionColor = Color.FromArgb(Convert.ToInt32(fonts[1]), Convert.ToInt32(fonts[4]), Convert.ToInt32(fonts[3]), Convert.ToInt32(fonts[2]));
                                FontStyle fs = System.Drawing.FontStyle.Regular;
                                if (fonts[6] == "1")
                                {
                                    // Italic replaces Regular outright; underline and bold are
                                    // then OR-ed in, so any mix of the three flags is kept.
                                    fs = System.Drawing.FontStyle.Italic;
                                }
                                if (fonts[7] == "1")
                                {
                                    fs = fs | System.Drawing.FontStyle.Underline;
                                }
                                if (fonts[8] == "1")
                                {
                                    fs = fs | System.Drawing.FontStyle.Bold;
                                }
                                RTBRecord.SelectionFont = new Font(fonts[0], (float)Convert.ToDouble(fonts[5]), fs);
                            }
                        }
                        //设置拦光标到记录末尾
                        RTBRecord.Select(RTBRecord.TextLength, 0);
                        // Each row ends with the caret moved to the end and scrolled into view, so
                        // the newest message stays visible.
                        RTBRecord.ScrollToCaret();
                        //输入框获取焦点
                        RTBSend.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Both paths go through Path.GetFullPath, which resolves segments such as "..". The file
        /// counts as inside only if its resolved path starts, ignoring case, with the resolved
        /// folder followed by '/'. Any exception, for example from illegal path characters, gives
        /// false.
        /// </summary>
        private static bool IsInFolder(string folder, string file)
        {
            try
            {
                string baseDir = Path.GetFullPath(folder).TrimEnd('\\') + "/";
                return Path.GetFullPath(file).StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region"消息内容处理"
        #region 字体设置的几个绑定事件




        //消息正文的设置
        public void BindFont()
        {
            // Wires the font bar's controls to the handlers below; both constructors call it once,
            // and each extra call would attach another handler.
            ctlFont1.btnBord.Click += new EventHandler(btnBord_Click);
            this.ctlFont1.btnItalic.Click += new EventHandler(btnItalic_Click);
            this.ctlFont1.btnColor.Click += new EventHandler(btnColor_Click);
            this.ctlFont1.btnUnderLine.Click += new EventHandler(btnUnderLine_Click);
            this.ctlFont1.cbFontName.SelectedIndexChanged += new EventHandler(cbFontName_SelectedIndexChanged);
            this.ctlFont1.cbFontSize.SelectedIndexChanged += new EventHandler(cbFontSize_SelectedIndexChanged);
        }
        /// <summary>
        /// Flips bold and keeps italic and underline as they were; other styles are dropped. From
        /// Bold+Underline the result is Underline only. The new font is stored in
        /// FormAccess.MsgFont, so windows opened later start with it.
        /// </summary>
        private void btnBord_Click(object sender, EventArgs e)
        {

            bool isBord = RTBSend.Font.Bold == false;
            FontStyle fs = FontStyle.Regular;
            if (isBord)
                fs = FontStyle.Bold;
            if (RTBSend.Font.Italic == true)//设置 字体是否斜体
            {
                if (fs != FontStyle.Regular)
                    fs = fs | FontStyle.Italic;
                else
                    fs = FontStyle.Italic;
            }
            if (RTBSend.Font.Underline == true)//设置 字体是否下划线
            {
                if (fs != FontStyle.Regular)
                    fs = fs | FontStyle.Underline;
                else
                    fs = FontStyle.Underline;
            }
            CC.code.FormAccess.MsgFont = new Font(RTBSend.Font, fs);//保存转换的字体模式
            RTBSend.Font = CC.code.FormAccess.MsgFont;
        }
        /// <summary>
        /// Flips italic while keeping bold and underline, using the same scheme as btnBord_Click.
        /// </summary>
        private void btnItalic_Click(object sender, EventArgs e)
        {
            bool isItalic = RTBSend.Font.Italic == false;
            FontStyle fs = FontStyle.Regular;
            if (isItalic)
                fs = FontStyle.Italic;
            if (RTBSend.Font.Bold == true)
            {
                if (fs != FontStyle.Regular)
                    fs = fs | FontStyle.Bold;
                else
                    fs = FontStyle.Bold;
            }
            if (RTBSend.Font.Underline == true)
            {
                if (fs != FontStyle.Regular)
                    fs = fs | FontStyle.Underline;
                else
                    fs = FontStyle.Underline;
            }
            CC.code.FormAccess.MsgFont = new Font(RTBSend.Font, fs);
            RTBSend.Font = CC.code.FormAccess.MsgFont;
        }
        /// <summary>
        /// Flips underline while keeping bold and italic, using the same scheme.
        /// </summary>
        private void btnUnderLine_Click(object sender, EventArgs e)
        {
            bool isUnderLine = RTBSend.Font.Underline == false;
            FontStyle fs = FontStyle.Regular;
            if (isUnderLine)
                fs = FontStyle.Underline;
            if (RTBSend.Font.Bold == true)
            {
                if (fs != FontStyle.Regular)
                    fs = fs | FontStyle.Bold;
                else
                    fs = FontStyle.Bold;
            }
            if (RTBSend.Font.Italic == true)
            {
                if (fs != FontStyle.Regular)
                    fs = fs | FontStyle.Italic;
                else
                    fs = FontStyle.Italic;
            }
            CC.code.FormAccess.MsgFont = new Font(RTBSend.Font, fs);
            RTBSend.Font = CC.code.FormAccess.MsgFont;
        }
        /// <summary>
        /// The dialog result is not checked; on Cancel the dialog's Color keeps its previous value,
        /// and that is assigned. The colour is not stored in MsgFont, so it stays with this window.
        /// </summary>
        private void btnColor_Click(object sender, EventArgs e)
        {
            ctlFont1.colorDialog1.ShowDialog();
            RTBSend.ForeColor = ctlFont1.colorDialog1.Color;
        }
        private void cbFontName_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A name box with no selection, such as text typed by hand, changes nothing.
            if (ctlFont1.cbFontName.SelectedIndex > -1)
            {
                string fontname = ctlFont1.cbFontName.Text;//设置字体名称
                CC.code.FormAccess.MsgFont = new Font(fontname, RTBSend.Font.Size, RTBSend.Font.Style);
                RTBSend.Font = CC.code.FormAccess.MsgFont;
            }
        }
        private void cbFontSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            string fontsize = ctlFont1.cbFontSize.Text;
            // The size text must be a whole number; text such as "10.5" makes Convert.ToInt32
            // throw.
            CC.code.FormAccess.MsgFont = new Font(RTBSend.Font.FontFamily.Name, Convert.ToInt32(fontsize), RTBSend.Font.Style);
            RTBSend.Font = CC.code.FormAccess.MsgFont;
        }

        #endregion
        #region  调整大小 定位框体

        /// <summary>
        /// Each edge panel follows the same rule: with a fixed border or a maximized window nothing
        /// happens; otherwise the cursor hints the edge, and holding the left button starts a
        /// system resize.
        /// </summary>
        private void PlTopLeft_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.FormBorderStyle == FormBorderStyle.Fixed3D)
                return;
            if (this.FormBorderStyle == FormBorderStyle.FixedDialog)
                return;
            if (this.WindowState == FormWindowState.Maximized)
                return;
            if (e.Y > (PlTopLeft.Height - 5))
            {
                this.plButtomLeft.Cursor = Cursors.SizeNESW;
            }
            else
            {
                this.PlTopLeft.Cursor = Cursors.SizeWE;
            }
            if (e.Button == MouseButtons.Left)
            {
                // The panel holds mouse capture while the button is down; releasing it lets the
                // system resize loop take over the drag.
                Win32.ReleaseCapture();
                Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_BOTTOMLEFT, 0);
            }
        }
        /// <summary>
        /// The middle-left strip starts the same bottom-left resize as the top-left panel.
        /// </summary>
        private void plMidLeft_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.FormBorderStyle == FormBorderStyle.Fixed3D)
                return;
            if (this.FormBorderStyle == FormBorderStyle.FixedDialog)
                return;
            if (this.WindowState == FormWindowState.Maximized)
                return;
            if (e.Y > (this.plMidLeft.Height - 5))
            {
                plButtomLeft.Cursor = Cursors.SizeNESW;
            }
            else
            {
                plMidLeft.Cursor = Cursors.SizeWE;
            }
            if (e.Button == MouseButtons.Left)
            {
                Win32.ReleaseCapture();
                Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_BOTTOMLEFT, 0);
            }
        }
        /// <summary>
        /// The bottom-left corner panel also sends the bottom-left resize code.
        /// </summary>
        private void plButtomLeft_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.FormBorderStyle == FormBorderStyle.Fixed3D)
                return;
            if (this.FormBorderStyle == FormBorderStyle.FixedDialog)
                return;
            if (this.WindowState == FormWindowState.Maximized)
                return;
            this.plMidRight.Cursor = Cursors.SizeNESW;

            if (e.Button == MouseButtons.Left)
            {
                Win32.ReleaseCapture();
                Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_BOTTOMLEFT, 0);
            }
        }
        /// <summary>
        /// Dragging the bottom strip resizes only the height.
        /// </summary>
        private void plButtomMid_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.FormBorderStyle == FormBorderStyle.Fixed3D)
                return;
            if (this.FormBorderStyle == FormBorderStyle.FixedDialog)
                return;
            if (this.WindowState == FormWindowState.Maximized)
                return;
            ((Control)sender).Cursor = Cursors.SizeNS;

            if (e.Button == MouseButtons.Left)
            {
                Win32.ReleaseCapture();
                Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_BOTTOM, 0);
            }
        }
        /// <summary>
        /// The bottom-right corner resizes both width and height.
        /// </summary>
        private void plButtomRight_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.FormBorderStyle == FormBorderStyle.Fixed3D)
                return;
            if (this.FormBorderStyle == FormBorderStyle.FixedDialog)
                return;
            if (this.WindowState == FormWindowState.Maximized)
                return;
            ((Control)sender).Cursor = Cursors.SizeNWSE;
            if (e.Button == MouseButtons.Left)
            {
                Win32.ReleaseCapture();
                Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_BOTTOMRIGHT, 0);
            }
        }
        /// <summary>
        /// Dragging the right strip resizes only the width.
        /// </summary>
        private void plMidRight_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.FormBorderStyle == FormBorderStyle.Fixed3D)
                return;
            if (this.FormBorderStyle == FormBorderStyle.FixedDialog)
                return;
            if (this.WindowState == FormWindowState.Maximized)
                return;
            this.plMidRight.Cursor = Cursors.SizeWE;

            if (e.Button == MouseButtons.Left)
            {
                Win32.ReleaseCapture();
                Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_RIGHT, 0);
            }
        }
        /// <summary>
        /// The top-right panel resizes from the right edge, like plMidRight.
        /// </summary>
        private void plTopRight_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.FormBorderStyle == FormBorderStyle.Fixed3D)
                return;
            if (this.FormBorderStyle == FormBorderStyle.FixedDialog)
                return;
            if (this.WindowState == FormWindowState.Maximized)
                return;
            this.plMidRight.Cursor = Cursors.SizeWE;

            if (e.Button == MouseButtons.Left)
            {
                Win32.ReleaseCapture();
                Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_RIGHT, 0);
            }
        }
        #endregion
        #region  工具栏设置  事件
        /// <summary>
        /// Showing or hiding the font bar changes RTBRecord's height because both dock in plMid.
        /// The record is then scrolled to its end twice, with the scroll position pushed to the
        /// range maximum plus 20 in between, and focus goes back to the input box.
        /// </summary>
        private void tsbtnFont_Click(object sender, EventArgs e)
        {
            if (this.ctlFont1.Visible == true)
            {
                this.ctlFont1.Visible = false;
            }
            else
                this.ctlFont1.Visible = true;
            RTBRecord.Focus();
            RTBRecord.Select(RTBRecord.TextLength, 0);
            RTBRecord.ScrollToCaret();
            int min = 0, imax = 0;
            WinApi.GetScrollRange(RTBRecord.Handle, SB_VERT, ref min, ref imax);
            imax += 20;
            SetScrollPos(RTBRecord.Handle, SB_VERT, imax, true);

            RTBRecord.Select(RTBRecord.TextLength, 0);
            RTBRecord.ScrollToCaret();
            RTBSend.Focus();
        }

        /// <summary>
        /// The chosen picture is written twice into sendImage, as name.jpg and name_S.jpg, and the
        /// _S copy is shown in the input box. Any failure while copying is swallowed, leaving the
        /// box unchanged.
        /// </summary>
        private void tsbtnCutPic_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    if (File.Exists(openFileDialog1.FileName))
                    {
                        //全部名称
                        string fileName = IMLibrary.Class.Hasher.GetMD5Hash(openFileDialog1.FileName);
                        // The hash is followed by 10 random characters, so choosing the same file
                        // twice gives two different names. The name must reach 32 characters for
                        // SendMsg and SetNoRead to treat it as a picture file rather than a face.
                        fileName += Web.Common.Rand.Str(10);
                        string fileAllName = Application.StartupPath + "/Users/" + conn.MyJID.User + "/sendImage/" + fileName + ".jpg";
                        string fileAllNameS = Application.StartupPath + "/Users/" + conn.MyJID.User + "/sendImage/" + fileName + "_S.jpg";
                        //检查是否有该目录
                        if (!Directory.Exists(Application.StartupPath + "/Users/" + conn.MyJID.User + "/sendImage"))
                        {
                            Directory.CreateDirectory(Application.StartupPath + "/Users/" + conn.MyJID.User + "/sendImage");
                        }
                        if (!File.Exists(fileAllName))
                        {
                            System.Drawing.Image im = System.Drawing.Image.FromFile(openFileDialog1.FileName);
                            im.Save(fileAllName,System.Drawing.Imaging.ImageFormat.Jpeg);
                        }
                        if (!File.Exists(fileAllNameS))
                        {
                            System.Drawing.Image im = System.Drawing.Image.FromFile(openFileDialog1.FileName);
                            im.Save(fileAllNameS, System.Drawing.Imaging.ImageFormat.Jpeg);
                        }
                        RTBSend.addGifControl(fileName, System.Drawing.Image.FromFile(fileAllNameS));
                    }
                }
                catch
                {
                }
            }

        }
        /// <summary>
        /// The capture is first saved as temp.jpg, then named from the Hasher result for that path.
        /// If a file with that name exists, it is reused and temp.jpg stays; otherwise temp.jpg is
        /// deleted and the capture is saved under the name.
        /// </summary>
        private void tsbCut_Click(object sender, EventArgs e)
        {
            //截图
            capture = new CaptureImageTool();
            capture.SelectCursor = CC.code.CursorManager.ArrowNew;
            capture.DrawCursor = CC.code.CursorManager.CrossNew;
            if (capture.ShowDialog() == DialogResult.OK)
            {
                System.Drawing.Image img = capture.Image;
                DirectoryInfo binDir = new DirectoryInfo(Application.StartupPath + "/Users/" + conn.MyJID.User + "/sendImage");
                if (!binDir.Exists) binDir.Create();

                string savepath = Application.StartupPath + "/Users/" + conn.MyJID.User + "/sendImage/temp.jpg";
              
                img.Save(savepath);
               
                String imageName = IMLibrary.Class.Hasher.GetMD5Hash(savepath);
                string ImgPath = Application.StartupPath + "/Users/" + conn.MyJID.User + "/sendImage/" + imageName + ".jpg";
                if(!System.IO.File.Exists(ImgPath))
                {
                    System.IO.File.Delete(savepath);
                    img.Save(ImgPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                }
                


                RTBSend.addGifControl(imageName, img);
            }
        }

        /// <summary>
        /// If a settings window handle is recorded, it is told to show with lParam 1; otherwise a
        /// new settings window is created and sent the same message.
        /// </summary>
        private void tsbtnTool_Click(object sender, EventArgs e)
        {
            if (CC.Config.ClassName.SystemManage != -1)
            {
                Win32.SendMessage((IntPtr)CC.Config.ClassName.SystemManage, WM_SET_SHOWFORM, 0, 1);
            }
            else
            {
                CC.manage.systemManage fs = new CC.manage.systemManage();
                Win32.SendMessage(fs.Handle, WM_SET_SHOWFORM, 0,1);
            }

        }

        /// <summary>
        /// showMsgUName tells the log window which conversation to list. When no log window exists,
        /// this relies on the frmSendMsgLog constructor recording its handle in
        /// ClassName.MessageLog before the message is sent.
        /// </summary>
        private void tsbtnMsgLog_Click(object sender, EventArgs e)
        {
            CC.code.FormAccess.showMsgUName = groupId;
            if (CC.Config.ClassName.MessageLog != -1)
            {
                Win32.SendMessage((IntPtr)CC.Config.ClassName.MessageLog, WM_SET_SHOWFORM, 0, 3);
            }
            else
            {
                new frmSendMsgLog(CC.code.FormAccess.xmlConn);
                Win32.SendMessage((IntPtr)CC.Config.ClassName.MessageLog, WM_SET_SHOWFORM, 0, 3);
            }

        }      

        private void TsbtnFace_Click(object sender, EventArgs e)
        {
            // The picker is placed just above the toolbar: the loop adds the Top of toolStrip2 and
            // each container up to the form, whose Top is a screen coordinate, then subtracts the
            // picker height. Tops summing to 600 with a picker height of 200 give y = 400.
            var location = 0;
            if (this.face == null || this.face.IsDisposed)
            {
                this.face = new frmFace(RTBSend);
            }
            //调整face的位置和聊天窗口位置相同
            for (Control c = toolStrip2; c != null; c = c.Parent)
            {
                location += c.Top;
            }
            location -= this.face.Height;
            int width;
            // x is the form's Left minus 195, clamped to the screen. Left 300 gives 105, and Left
            // 150 gives 0; a picker that would pass the right screen edge is pulled back to end at
            // it.
            if (this.Left - 195 <= 0)
            {
                width = 0;
            }
            else if (this.Left - 195 + this.face.Width > Screen.PrimaryScreen.Bounds.Width)
            {
                width = Screen.PrimaryScreen.Bounds.Width - this.face.Width;
            }
            else
            {
                width = this.Left - 195;
            }
            face.Refresh();
            this.face.Location = new Point(width, location);
            this.face.SetDesktopLocation(width, location);
            this.face.Show();
        }
        #endregion
        #endregion

        #region  调整大小 定位框体
        /// <summary>
        /// Only a double-click away from the resize edges (default cursor) and after a release
        /// inside the top 50 pixels toggles between maximized and restored.
        /// </summary>
        private void plTitle_DoubleClick(object sender, EventArgs e)
        {
            if (((Control)sender).Cursor != Cursors.Default) return;
            if (_captionMouseUp == Point.Empty) return;
            Win32.ReleaseCapture();
            if (this.WindowState != FormWindowState.Maximized)
            {
                Win32.ReleaseCapture();
                Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_MAXIMIZE, 0);
            }
            else
            {
                Win32.ReleaseCapture();
                Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_RESTORE, 0);
            }
        }
        /// <summary>
        /// Zones are tested in order: an 8x8 top-left corner, a 4-pixel left edge, a 4-pixel top
        /// edge, then dragging when the pointer is 50 pixels or less from the top. (3,6) is the
        /// corner, (10,3) the top edge, (3,20) the left edge, (100,30) a drag. Fixed borders allow
        /// only dragging within the caption height.
        /// </summary>
        private void plTitle_MouseMove(object sender, MouseEventArgs e)
        {
          
            if (this.WindowState == FormWindowState.Maximized) return;
            if (FormBorderStyle == FormBorderStyle.FixedDialog || FormBorderStyle == FormBorderStyle.Fixed3D)
            {
               
                ((Control)sender).Cursor = Cursors.Default;
                if (e.Button == MouseButtons.Left && e.Y <= SystemInformation.CaptionHeight)
                {
                    Win32.ReleaseCapture();
                    Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_DRAGMOVE, 0);
                }
            }
            else if (e.X <= 8 && e.Y <= 8)
            {
                ((Control)sender).Cursor = Cursors.SizeNWSE;
                if (e.Button == MouseButtons.Left)
                {
                    Win32.ReleaseCapture();
                    Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_TOPLEFT, 0);
                }
            }
            else if (e.X <= 4)
            {
                ((Control)sender).Cursor = Cursors.SizeWE;
                if (e.Button == MouseButtons.Left)
                {
                    Win32.ReleaseCapture();
                    Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_LEFT, 0);
                }
            }
            else if (e.Y <= 4)
            {
                ((Control)sender).Cursor = Cursors.SizeNS;
                if (e.Button == MouseButtons.Left)
                {
                    Win32.ReleaseCapture();
                    Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_TOP, 0);
                }
            }
            else
            {
                ((Control)sender).Cursor = Cursors.Default;
                //移动整个窗体的操作
                if (e.Button == MouseButtons.Left && e.Y <= 50)
                {
                    Win32.ReleaseCapture();
                    Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_DRAGMOVE, 0);
                }
            }
        
        }
        private void plTitle_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && ((Control)sender).Cursor == Cursors.Default && e.Y <= SystemInformation.CaptionHeight)
            {
            }
            // A release in the top 50 pixels arms the double-click toggle; a lower release disarms
            // it.
            if (e.Y <= 50)  //设置高度为50
            {
                _captionMouseUp = e.Location;//坐标设置			
            }
            else
            {
                _captionMouseUp = Point.Empty;
            }
        }

        /// <summary>
        /// Same zones as plTitle_MouseMove, but the move area is limited to the system caption
        /// height instead of 50 pixels.
        /// </summary>
        private void panel13_MouseMove(object sender, MouseEventArgs e)
        {
            if (this.WindowState == FormWindowState.Maximized) return;
            if (FormBorderStyle == FormBorderStyle.FixedDialog || FormBorderStyle == FormBorderStyle.Fixed3D)
            {
                ((Control)sender).Cursor = Cursors.Default;
                if (e.Button == MouseButtons.Left && e.Y <= SystemInformation.CaptionHeight)
                {
                    Win32.ReleaseCapture();
                    Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_DRAGMOVE, 0);
                }
            }
            else if (e.X <= 8 && e.Y <= 8)
            {
                ((Control)sender).Cursor = Cursors.SizeNWSE;
                if (e.Button == MouseButtons.Left)
                {
                    Win32.ReleaseCapture();
                    Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_TOPLEFT, 0);
                }
            }
            else if (e.X <= 4)
            {
                ((Control)sender).Cursor = Cursors.SizeWE;
                if (e.Button == MouseButtons.Left)
                {
                    Win32.ReleaseCapture();
                    Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_LEFT, 0);
                }
            }
            else if (e.Y <= 4)
            {
                ((Control)sender).Cursor = Cursors.SizeNS;
                if (e.Button == MouseButtons.Left)
                {
                    Win32.ReleaseCapture();
                    Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_SIZE_TOP, 0);
                }
            }
            else
            {
                ((Control)sender).Cursor = Cursors.Default;
                //移动整个窗体的操作
                if (e.Button == MouseButtons.Left && e.Y <= SystemInformation.CaptionHeight)
                {
                    Win32.ReleaseCapture();
                    Win32.SendMessage(Handle, WM_SYSCOMMAND, SC_DRAGMOVE, 0);
                }
            }
        }

        private void panel13_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && ((Control)sender).Cursor == Cursors.Default && e.Y <= SystemInformation.CaptionHeight)
            {
            }
            // Arms or disarms the double-click toggle, like plTitle_MouseUp.
            if (e.Y <= 50)  //设置高度为50
            {
                _captionMouseUp = e.Location;//坐标设置			
            }
            else
            {
                _captionMouseUp = Point.Empty;
            }
        }
        #endregion
        #region 消息发送功能

        private void btnSend_Click(object sender, EventArgs e)
        {
            // With no text and no picture the button opens the quick-reply menu instead of
            // sending; otherwise it sends.
            if (this.RTBSend.gifs.Count <= 0 && RTBSend.Text == "")
            {
                MButton btn = sender as MButton;
                cmsMsg.Left = btn.Left + this.Left;
                // The screen position adds the form's coordinates to those of the button and its
                // three nearest containers.
                int x = this.Left + btn.Parent.Left + btn.Parent.Parent.Left + btn.Parent.Parent.Parent.Left + btn.Left;
                int y = this.Top + btn.Parent.Top + btn.Parent.Parent.Top + btn.Parent.Parent.Parent.Top;
                if (x + cmsMsg.Width > Screen.PrimaryScreen.Bounds.Width)
                {
                    x -= cmsMsg.Left;
                }
                // The menu opens below the button unless that would pass the screen bottom, in
                // which case it opens higher by its own height. With y 700, button 22, menu 100
                // and screen 768, 822 exceeds 768, so y becomes 600.
                if (y + btn.Height + cmsMsg.Height > Screen.PrimaryScreen.Bounds.Height)
                {
                    y -= cmsMsg.Height;
                }
                else
                {
                    y += btn.Height;
                }
                cmsMsg.Show(new Point(x, y));
            }
            else
            {
                SendMsg();
            }
        }
        //发送信息方法
        public void SendMsg()
        {
            // Online state is read from the shared FormAccess.xmlConn, while the message itself
            // goes out on conn.
            if (CC.code.FormAccess.xmlConn.XmppConnectionState != XmppConnectionState.Connected)
            {
                IMLibrary.ExtRichTextBox.MyExtRichTextBox MyRTBSend = new IMLibrary.ExtRichTextBox.MyExtRichTextBox();
                //设置颜色和字体
                MyRTBSend.ForeColor = Color.Blue;
                MyRTBSend.Font = new Font("宋体", 10);
                MyRTBSend.AppendText("您处于离线状态,无法发送消息,请上线后再试!");
                //多次添加时会出现 和别人发送的信息的两个符号在一起的现象 就在这种情况下插入两个空格连接
                RTBRecord.AppendRtf(MyRTBSend.Rtf);
                RTBRecord.AppendText("  ");
                MyRTBSend.Clear();
                MyRTBSend.Dispose();
                this.btnSend.Enabled = true;
            }
            else
            {
                // An empty box (no text, no picture) shows a notice and leaves btnSend as it was.
                if (RTBSend.Text == "" && RTBSend.gifs.Count <= 0)
                {
                    MessageBox.Show("不能发送空消息。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                    if (RTBSend.Text.Length > 4000)
                    {
                        IMLibrary.ExtRichTextBox.MyExtRichTextBox MyRTBSend = new IMLibrary.ExtRichTextBox.MyExtRichTextBox();
                        //设置颜色和字体
                        MyRTBSend.ForeColor = Color.Blue;
                        MyRTBSend.Font = new Font("宋体", 10);
                        MyRTBSend.AppendText("发送消息内容超长，请分条发送。");
                        //多次添加时会出现 和别人发送的信息的两个符号在一起的现象 就在这种情况下插入两个空格连接
                        RTBRecord.AppendRtf(MyRTBSend.Rtf);
                         RTBRecord.AppendText("  ");
                        MyRTBSend.Clear();
                        MyRTBSend.Dispose();
                        this.btnSend.Enabled = true;
                    }
                    else
                    {
                        // The button stays disabled while sending; the Enter handler checks it, so
                        // a key repeat cannot send twice. An exception before the end leaves it
                        // disabled.
                        this.btnSend.Enabled = false;
                        agsXMPP.protocol.client.Message m = new agsXMPP.protocol.client.Message();
                        m.Type = MessageType.groupchat;
                        // The recipient Jid uses the group id as its user part.
                        m.To = new Jid(groupId + "@127.0.0.1");
                        m.From = conn.MyJID;
                        m.Body = RTBSend.Text;
                        // One timestamp feeds the message, the echoed header and the log entry.
                        DateTime sendTime = CC.code.FormAccess.LogTime;
                        m.SendDate = sendTime.ToString();
                        m.SenderId = CC.code.FormAccess.auth.UserId;
                        m.SendHead = CC.code.FormAccess.auth.Header;
                        m.OnLine = "1";
                        // Type "14" matches MessType 14 in the log entry saved below.
                        m.MsgType = "14";

                        m.ReceverId = groupId;
                        // gifs holds the pictures currently embedded in the input box, in the
                        // order the loop below sends them.
                        IMLibrary.gifCollections gifs = this.RTBSend.GetExistGifs();

                        m.auth = CC.code.FormAccess.auth;
                        // m.face is the "position,name|" list that receivers and SetNoRead use to
                        // place pictures inside the text.
                        m.face = this.RTBSend.GetImageInfo();


                        // FontName becomes name|A|B|G|R|size followed by italic|underline|bold|
                        // flags, matching SetNoRead's reading order; a 10.5-point bold black 宋体
                        // gives "宋体|255|0|0|0|10.5|0|0|1|".
                        m.FontName = this.RTBSend.Font.Name + '|' + this.RTBSend.ForeColor.A + '|' + this.RTBSend.ForeColor.B + '|' + this.RTBSend.ForeColor.G + '|' + this.RTBSend.ForeColor.R + '|' + this.RTBSend.Font.Size;
                        string otherFont="";
                        if (this.RTBSend.Font.Italic == true)
                        {
                            otherFont = "1|";
                        }
                        else
                        {
                            otherFont = "0|";
                        }
                        if (this.RTBSend.Font.Underline == true)
                        {
                            otherFont = otherFont+"1|";
                        }
                        else
                        {
                            otherFont = otherFont + "0|";
                        }
                        if (this.RTBSend.Font.Bold == true)
                        {
                            otherFont = otherFont + "1|";
                        }
                        else
                        {
                            otherFont = otherFont + "0|";
                        }
                        m.FontName = m.FontName + "|"+otherFont;

                        string strEmot = "";

                        System.Collections.ArrayList arrListEmot = new ArrayList();
                        // Only file pictures (names of 32 or more characters) are sent as bytes;
                        // names go into strEmot with a trailing '|' and bytes into arrListEmot in
                        // the same order, which SendImage relies on.
                        foreach (IMLibrary.MyPicture pic in gifs)
                        {
                            if (pic.ImageMD5.Length >= 32)
                            {
                                strEmot = strEmot + pic.ImageMD5 + "|";
                                Stream stm = File.OpenRead(Application.StartupPath + "/Users/" + this.conn.MyJID.User + "/sendImage/" + pic.ImageMD5 + ".jpg");
                                byte[] bytePic = CC.Common.Utils.ConvertStreamToByteBuffer(stm);
                                // 204800 bytes is 200 KiB; a larger file is first recompressed
                                // through ComImage.ImageGdi and checked again.
                                if (bytePic.Length > 204800)
                                {
                                    using (Bitmap big = (Bitmap)System.Drawing.Image.FromFile(Application.StartupPath + "/Users/" + this.conn.MyJID.User + "/sendImage/" + pic.ImageMD5 + ".jpg"))
                                    {
                                        bytePic = ComImage.ImageGdi(big);
                                    }
                                }
                                // Still too large after recompression: a notice is shown and the
                                // method returns before conn.Send, so nothing is sent and the
                                // input box keeps its content.
                                if (bytePic.Length > 204800)
                                {
                                    IMLibrary.ExtRichTextBox.MyExtRichTextBox MyRTBBigImage = new IMLibrary.ExtRichTextBox.MyExtRichTextBox();
                                    MyRTBBigImage.ForeColor = Color.Blue;
                                    MyRTBBigImage.Font = new Font("宋体", 10);
                                    MyRTBBigImage.AppendText("图片过大,无法发送!");
                                    RTBRecord.AppendRtf(MyRTBBigImage.Rtf);
                                        this.RTBRecord.AppendText("  ");
                                    MyRTBBigImage.Clear();
                                    MyRTBBigImage.Dispose();
                                    this.btnSend.Enabled = true;
                                    stm.Close();
                                    return;
                                }
                                else
                                {
                                    arrListEmot.Add(bytePic);
                                }
                                stm.Close();
                                stm.Dispose();
                            }
                        }

                        // The user's Activity folder is created if it is missing.
                        DirectoryInfo activityDir = new DirectoryInfo(Application.StartupPath + "/Users/" + this.conn.MyJID.User + "/Activity");
                        if (!activityDir.Exists) activityDir.Create();


                        // The message text goes out before any picture bytes are handed over.
                        conn.Send(m);

                        //发送图片
                        if (strEmot.Trim() != "")
                        {
                            // Picture bytes are passed to asyncCallback.SendImg together with the
                            // SendImage callback and the group id.
                            new asyncCallback().SendImg(new CC.Common.asyncCallback.DeleteSendImg(SendImage), strEmot, arrListEmot, groupId);
                        }


                        // The sender header is echoed in red through a throwaway box, like the
                        // rows in SetNoRead.
                        IMLibrary.ExtRichTextBox.MyExtRichTextBox MyRTB = new IMLibrary.ExtRichTextBox.MyExtRichTextBox();
                        MyRTB.ForeColor = Color.Red;
                        MyRTB.Font = new Font("宋体", 10);
                        MyRTB.AppendText(CC.code.FormAccess.auth.TrueName + "(" + sendTime.ToString("HH:mm:ss") + ")");
                        //多次添加时会出现 和别人发送的信息的两个符号在一起的现象 就在这种情况下插入两个空格连接
                        RTBRecord.AppendRtf(MyRTB.Rtf);
                         RTBRecord.AppendText("  ");
                        MyRTB.Clear();
                        MyRTB.Dispose();
                        string faceInfo = RTBSend.GetImageInfo();
                        string msgtext = RTBSend.Text;
                        int bodyStart = RTBRecord.TextLength;
                        if (faceInfo != "")
                        {
                            string[] allGif;
                            allGif = faceInfo.Split('|');
                            // Here textPos counts msgtext characters consumed and streamPos is the
                            // position in the combined stream, as in
                            // SetNoRead. Example: "abc" with "2,x|4,y|" takes Substring(0,2), then
                            // Substring(2,1), then an empty tail.
                            int textPos = 0; int n = 0; int streamPos = 0;
                            for (int i = 0; i < allGif.Length - 1; i++)
                            {
                                String[] entry;
                                entry = allGif[i].Split(',');
                                // A non-numeric position makes Convert.ToInt32 throw after the
                                // message has already been sent.
                                n = Convert.ToInt32(entry[0]); //表情的位置
                                // n - streamPos is the length of text before this picture. Positions
                                // must rise through the list, because a position behind streamPos gives
                                // Substring a negative length.
                                RTBRecord.AppendText(msgtext.Substring(textPos, n - streamPos));
                                RTBRecord.SelectionStart = RTBRecord.TextLength;
                                textPos += n - streamPos;
                                streamPos += n - streamPos;
                                Image im = null;
                                if (entry[1].Length >= 32)
                                {
                                    // Own file pictures are read again from the sendImage folder
                                    // by name.
                                    im = System.Drawing.Image.FromStream(File.OpenRead(Application.StartupPath + "/Users/" + this.conn.MyJID.User + "/sendImage/" + entry[1] + ".jpg"));
                                  
                                }
                                else
                                {
                                    // A face already in the record is reused; otherwise it is
                                    // loaded from the embedded face resources.
                                    if (RTBRecord.findPic(entry[1]) == null)
                                        im = System.Drawing.Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.face." + entry[1] + ".gif"));
                                    else
                                        im = (RTBRecord.findPic(entry[1])).Image;
                                }
                                RTBRecord.addGifControl(entry[1], im);
                                //添加添加一次索引加一个1
                                streamPos++;
                            }
                            // The remaining text after the last picture closes the echoed message.
                            RTBRecord.AppendText(msgtext.Substring(textPos, msgtext.Length - textPos) + "  " + '\n');

                        }
                        else
                        {
                            // A message without pictures is echoed as plain text plus a newline.
                            RTBRecord.AppendText(msgtext + '\n');

                        }
                        // Only the body just appended, from bodyStart to the end, is restyled, so
                        // the header keeps its own red style.
                        RTBRecord.Select(bodyStart, RTBRecord.TextLength - bodyStart);
                        // The echoed body takes the input box's current font and colour.
                        RTBRecord.SelectionFont = this.RTBSend.Font;
                        RTBRecord.SelectionColor = this.RTBSend.ForeColor;
                        RTBRecord.Select(RTBRecord.TextLength, 0);
                        RTBRecord.ScrollToCaret();
                        // Clearing the text empties the input box for the next message once the
                        // echo is done.
                        RTBSend.Text = "";
                        RTBSend.Focus();
                        //保存记录
                        MessageLog mg = new MessageLog(Application.StartupPath, CC.code.FormAccess.auth.Username)
                        {
                            SenderId = CC.code.FormAccess.auth.UserId,
                            ReceiverId = groupId,
                            ReceiverHeaderNum = "",
                            ReceiverUserName = "",
                            Message = m.Body,
                            MessageImg = m.face,
                            SendDate = m.SendDate,
                            MessType = 14,
                            SenderHeaderNum = CC.code.FormAccess.auth.Header,
                            SenderUserName = CC.code.FormAccess.auth.Username
                        };
                        // The log entry is written only when config.IsSaveLog is set.
                        if (CC.Common.config.IsSaveLog)
                            mg.Save();
                        this.btnSend.Enabled = true;
                    }

            }
        }
        public void SendImage(string fileName, string userId, System.Collections.ArrayList arrImg)
        {
            //发送表情
            // Trimming the trailing '|' keeps the split from producing an empty last name, so
            // fileNames and arrImg have the same count. Example: "a…|b…|" gives two names.
            string[] fileNames = fileName.Trim(new char[] { '|' }).Split('|');
            for (int i = 0; i < fileNames.Length; i++)
            {
                agsXMPP.image.ImageMsg imageMsg = new agsXMPP.image.ImageMsg();
                imageMsg.SendId = CC.code.FormAccess.xmlConn.MyJID.User;
                imageMsg.ReceverId = userId;
                imageMsg.MsgHeader = "GroupImg";
                imageMsg.MsgImage = (byte[])arrImg[i];
                imageMsg.FileName = fileNames[i];
                // Length is read from getMsgLength after the fields are set, before msgBytes is
                // taken.
                imageMsg.Length = imageMsg.getMsgLength;
                // Each picture goes as raw bytes over FormAccess.clientScoket, not over the XMPP
                // connection.
                CC.code.FormAccess.clientScoket.Send(imageMsg.msgBytes);
                // Pictures are spaced one second apart, blocking the calling thread; three
                // pictures take about three seconds.
                System.Threading.Thread.Sleep(1000);
            }
        }

        public void SendMsg(String sendmsg)
        {
            // Plain-text variant: no pictures and no font string are attached, and the log entry
            // uses MessType 0.
            this.btnSend.Enabled = false;
            if (CC.code.FormAccess.xmlConn.XmppConnectionState != XmppConnectionState.Connected)
            {
                IMLibrary.ExtRichTextBox.MyExtRichTextBox MyRTBSend = new IMLibrary.ExtRichTextBox.MyExtRichTextBox();
                //设置颜色和字体
                MyRTBSend.ForeColor = Color.Blue;
                MyRTBSend.Font = new Font("宋体", 10);
                MyRTBSend.AppendText("您处于离线状态,无法发送消息,请上线后再试!");
                //多次添加时会出现 和别人发送的信息的两个符号在一起的现象 就在这种情况下插入两个空格连接
                RTBRecord.AppendRtf(MyRTBSend.Rtf);
                  RTBRecord.AppendText("  ");
                MyRTBSend.Clear();
                MyRTBSend.Dispose();
                this.btnSend.Enabled = true;
            }
            else
            {                
                agsXMPP.protocol.client.Message m = new agsXMPP.protocol.client.Message();
                m.Type = MessageType.groupchat;
                m.To = new Jid(groupId + "@127.0.0.1");
                m.From = conn.MyJID;
                m.Body = sendmsg;
                DateTime sendTime = CC.code.FormAccess.LogTime;
                m.SendDate = sendTime.ToString();
                m.SenderId = CC.code.FormAccess.auth.UserId;
                m.SendHead = CC.code.FormAccess.auth.Header;
                m.OnLine = "1";
                m.MsgType = "14";
                m.ReceverId = groupId;
                conn.Send(m);
                IMLibrary.ExtRichTextBox.MyExtRichTextBox MyRTB = new IMLibrary.ExtRichTextBox.MyExtRichTextBox();
                MyRTB.ForeColor = Color.Red;
                MyRTB.Font = new Font("宋体", 10);
                MyRTB.AppendText(CC.code.FormAccess.auth.TrueName + "(" + sendTime.ToString("HH:mm:ss") + ")");
                RTBRecord.AppendRtf(MyRTB.Rtf);
                RTBRecord.AppendText("  ");
                MyRTB.Clear();
                MyRTB.Dispose();
                string msgtext = sendmsg;
                int seltextlen = RTBRecord.TextLength;
                RTBRecord.AppendText(msgtext + '\n');
                RTBRecord.Select(seltextlen, RTBRecord.TextLength - seltextlen);
                RTBRecord.SelectionFont = this.RTBSend.Font;
                RTBRecord.SelectionColor = this.RTBSend.ForeColor;
                RTBRecord.Select(RTBRecord.TextLength, 0);
                RTBRecord.ScrollToCaret();
                RTBSend.Text = "";
                RTBSend.Focus();

                // The log's receiver fields come from the RosterItem stored in
                // FormAccess.FriendList under groupId.
                RosterItem ritem = (RosterItem)CC.code.FormAccess.FriendList[groupId];
                if (CC.Common.config.IsSaveLog == true)
                {
                    //保存记录
                    MessageLog mg = new MessageLog(Application.StartupPath, CC.code.FormAccess.auth.Username)
                    {
                        SenderId = CC.code.FormAccess.auth.UserId,
                        ReceiverId = ritem.UserId,
                        ReceiverHeaderNum = ritem.Header,
                        ReceiverUserName = ritem.Name,
                        Message = m.Body,
                        MessageImg = m.face,
                        SendDate = m.SendDate,
                        MessType = 0,
                        SenderHeaderNum = CC.code.FormAccess.auth.Header,
                        SenderUserName = groupId
                    };
                    mg.Save();
                  
                }
                this.btnSend.Enabled = true;
            }
        }

        /// <summary>
        /// 快捷方式菜单
        /// </summary>
        private void btnEnter_Click(object sender, EventArgs e)
        {
            // Unlike the send button, this placement walks every container up to the form, so x
            // and y are screen coordinates.
            MButton1 btn = sender as MButton1;
            cmsEnter.Left = btn.Left + this.Left;
            int x = 0;
            int y = 0;
            for (Control c = btn; c != null; c = c.Parent)
            {
                x += c.Left;
                y += c.Top;
            }
            // Removing the button's own Top puts y at the top of its container, so the menu lines
            // up with that row.
            y -= btn.Top;
            if (x + cmsEnter.Width > Screen.PrimaryScreen.Bounds.Width)
            {
                x -= cmsEnter.Left;
            }
            if (y + btn.Height + cmsEnter.Height > Screen.PrimaryScreen.Bounds.Height)
            {
                y -= cmsEnter.Height;
            }
            else
            {
                y += btn.Height;
            }
            // The check image marks the active send key; the enttsm and ctlentertsm handlers clear
            // the other item's image.
            if (CC.code.FormAccess.IsEnter == true)
            {
                enttsm.Image = System.Drawing.Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.szl_dh.png"));
            }
            else
            {
                ctlentertsm.Image = System.Drawing.Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.szl_dh.png"));
            }
            cmsEnter.Show(new Point(x, y));
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Close raises Closing, which removes this group from Util.GroupChatForms.
            this.Hide();
            Close();

        }

        #endregion

        #region 右击菜单事件

        private void lvFriendList_MouseClick(object sender, MouseEventArgs e)
        {
            // A right click needs a selected row; any other click, or none selected, clears
            // businessFriend, so the menu handlers then do nothing.
            if (lvFriendList.SelectedItems.Count > 0)//判断是否是空的
            {
                if (e.Button == MouseButtons.Right)
                {
                    //获取当前listview中当前选中的 Li 的ID 
                    this.businessFriend = (CC.Common.Model.BusinessFriend)(((CC.UI.Misc.listViewItem)lvFriendList.SelectedItems[0]).Value);
                    // clickedMembers lets the administrator reply handlers map the UName in a
                    // reply back to a row; only members right-clicked in this window are listed.
                    if (!(clickedMembers.ContainsKey(this.businessFriend.UserId)))
                    {
                        clickedMembers.Add(this.businessFriend.UserId, businessFriend);
                    }
                    this.rItem = (RosterItem)(((CC.UI.Misc.listViewItem)lvFriendList.SelectedItems[0]).Value2);

                    //根据用户身份显示对应菜单
                    this.cmsFriendMenu.Items.Clear();
                    //如果是自己
                    if (this.businessFriend.UserId == CC.code.FormAccess.auth.UserId)
                    {
                        // The current user's own row offers only the website and profile items.
                        this.cmsFriendMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                        this.tsmInWeb,
                        this.tsmViweFriendInfo});
                    }
                    else if (this.IsManage == "2")
                    {
                        // For role "2", a member whose IsManage is above 0 gets the
                        // drop-administrator item, others the set-administrator item; a
                        // non-numeric IsManage makes Convert.ToInt32 throw.
                        if (Convert.ToInt32(this.businessFriend.IsManage) > 0)
                        {
                            this.cmsFriendMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                            this.tsmSendMsg,
                            this.tsmInWeb,
                            this.tsmViweFriendInfo,
                            this.tsmOutManage,
                            this.tsmRemoveUser});
                        }
                        else
                        {
                            this.cmsFriendMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                            this.tsmSendMsg,
                            this.tsmInWeb,
                            this.tsmViweFriendInfo,
                            this.tsmSetManage,
                            this.tsmRemoveUser});
                        }
                    }
                    else if (this.IsManage == "1")
                    {
                        this.cmsFriendMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                            this.tsmSendMsg,
                            this.tsmInWeb,
                            this.tsmViweFriendInfo,
                            this.tsmRemoveUser});
                    }
                    else if (this.IsManage == "0")
                    {
                        // A role value other than "0", "1" or "2" leaves the menu empty.
                        this.cmsFriendMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                            this.tsmSendMsg,
                            this.tsmInWeb,
                            this.tsmViweFriendInfo
                            });
                    }
                    this.cmsFriendMenu.Refresh();

                    Point point = new Point();
                    // The menu opens at the cursor's screen position.
                    WinApi.GetCursorPos(ref point);
                    cmsFriendMenu.Show(point);
                }
                else
                {
                    businessFriend = null;
                }
            }
            else
            {
                businessFriend = null;
            }
        }

        private void tsmSendMsg_Click(object sender, EventArgs e)
        {
            if (businessFriend != null)
            {
                // Every member action first requires the shared connection to be connected.
                if (CC.code.FormAccess.xmlConn.XmppConnectionState != XmppConnectionState.Connected)
                {
                    CC.msgbox.MessageBox mb = new CC.msgbox.MessageBox("请您先登录服务器!");
                    mb.ShowDialog();
                }
                else
                {
                    //如果存储好友容器里边不含有 就添加  
                    if (!(CC.code.FormAccess.FriendList.ContainsKey(businessFriend.UserName)))
                    {
                        CC.code.FormAccess.FriendList.Add(businessFriend.UserName, rItem);
                    }
                    //在   聊天容器(用于存储聊天窗口) 里边获取查询   值        如果找到
                    bool showJudge = true;
                    // An existing chat window is brought back with ShowWindow command 1
                    // (SW_SHOWNORMAL); otherwise a new frmSendMessage is built and its handle
                    // recorded, unless the member is the current user.
                    if (Util.ChatForms.ContainsKey(businessFriend.UserName))
                    {
                        Win32.ShowWindow((IntPtr)Util.ChatForms[businessFriend.UserName], 1);
                        showJudge = false;
                    }
                    if (showJudge)
                    {
                        if (businessFriend.UserName != CC.code.FormAccess.auth.Username)
                        {
                            frmSendMessage fsm = new frmSendMessage(businessFriend.UserName);
                            if (!Util.ChatForms.ContainsKey(businessFriend.UserName))
                            {
                                Util.ChatForms.Add(businessFriend.UserName, fsm.Handle);
                            }

                        }
                        else
                        {
                            MessageBox.Show("您不能和您自己聊天");
                        }

                    }
                }
            }
        }

        private void tsmInWeb_Click(object sender, EventArgs e)
        {
            if (businessFriend != null)
            {
                // The website address is built from the member's UserName; UserType "0" or "2"
                // picks one host and any other value the other.
                if (businessFriend.UserType == "0" || businessFriend.UserType == "2")
                {
                    CC.Common.Utils.OpenUrl(base.Handle, "http://" + businessFriend.UserName + ".ce.portal.example");
                }
                else
                {
                    CC.Common.Utils.OpenUrl(base.Handle, "http://" + businessFriend.UserName + ".cn.portal.example");
                }
            }
        }

        private void tsmViweFriendInfo_Click(object sender, EventArgs e)
        {
            if (businessFriend != null)
            {
                if (CC.code.FormAccess.xmlConn.XmppConnectionState != XmppConnectionState.Connected)
                {
                    CC.msgbox.MessageBox mb = new CC.msgbox.MessageBox("请您先登录服务器!");
                    mb.ShowDialog();
                }
                else
                {
                    CC.Personal.FriendPersonal fps;
                    // An open profile window is found from its recorded handle, reset with
                    // SetRemark(false) and activated; otherwise a new one is created, registered
                    // by handle and shown.
                    if (Util.PersonalForms.ContainsKey(businessFriend.UserName))
                    {
                        fps = (CC.Personal.FriendPersonal)Control.FromHandle((IntPtr)Util.PersonalForms[businessFriend.UserName]);
                        fps.SetRemark(false);
                        fps.Activate();

                    }
                    else
                    {
                        fps = new CC.Personal.FriendPersonal(CC.code.FormAccess.xmlConn, businessFriend.UserName, false);                       
                        Util.PersonalForms.Add(businessFriend.UserName, fps.Handle);
                        fps.Show();
                    }
                }
            }
        }

        private void tsmSetManage_Click(object sender, EventArgs e)
        {
            if (businessFriend != null)
            {
                if (CC.code.FormAccess.xmlConn.XmppConnectionState != XmppConnectionState.Connected)
                {
                    CC.msgbox.MessageBox mb = new CC.msgbox.MessageBox("请您先登录服务器!");
                    mb.ShowDialog();
                }
                else
                {
                    //设置管理员 
                    Vcard vcard = new Vcard();
                    // The member's UserId goes in Vcard.UName and the group id in the IQ value;
                    // type set asks for administrator rights.
                    vcard.UName = businessFriend.UserId;
                    VcardIq viq = new VcardIq();
                    viq.Value = groupId;
                    viq.Vcard = vcard;
                    viq.Type = IqType.set;
                    packetId = viq.Id;
                    if (CC.code.FormAccess.xmlConn.IqGrabber != null)
                        CC.code.FormAccess.xmlConn.IqGrabber.Remove(packetId);
                    CC.code.FormAccess.xmlConn.IqGrabber.SendIq(viq, new IqCB(VcardSetManageResult), null);
                }
            }
        }
        private void VcardSetManageResult(object sender, IQ iq, object data)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new IqCB(this.VcardSetManageResult), new object[] { sender, iq, data });
            }
            else
            {
                // Reply value "0" means success, "1" failure and "-1" the limit of two
                // administrators; any other value is ignored.
                if (iq.Type == IqType.result)
                {
                    string vtype = iq.Value;
                    if (vtype == "0")
                    {
                        Vcard v = iq.Vcard;
                        // Only members right-clicked in this window are in clickedMembers, so no other
                        // rows are relabelled.
                        if (clickedMembers.ContainsKey(v.UName))
                        {
                            CC.Common.Model.BusinessFriend f = (CC.Common.Model.BusinessFriend)clickedMembers[v.UName];
                            ListViewItem[] items = lvFriendList.Items.Find(f.UserName, true);
                            for (int i = 0; i < items.Length; i++)
                            {
                                // The suffix is appended to each row whose Name matches the
                                // member's UserName.
                                items[i].Text = items[i].Text + "(管理员)";
                            }

                        }
                    }
                    else if (vtype == "1")
                    {
                        CC.msgbox.MessageBox mb = new CC.msgbox.MessageBox("设置失败!");
                        mb.ShowDialog();
                    }
                    else if (vtype == "-1")
                    {
                        CC.msgbox.MessageBox mb = new CC.msgbox.MessageBox("您最多设置两个管理员");
                        mb.ShowDialog();
                    }
                }
            }
        }
        private void tsmOutManage_Click(object sender, EventArgs e)
        {
            if (businessFriend != null)
            {
                if (CC.code.FormAccess.xmlConn.XmppConnectionState != XmppConnectionState.Connected)
                {
                    CC.msgbox.MessageBox mb = new CC.msgbox.MessageBox("请您先登录服务器!");
                    mb.ShowDialog();
                }
                else
                {
                    Vcard vcard = new Vcard();
                    vcard.UName = businessFriend.UserId;
                    VcardIq viq = new VcardIq();
                    viq.Value = groupId;
                    viq.Vcard = vcard;
                    // Type apply asks to drop administrator rights; the reply goes to
                    // VcardOutManageResult.
                    viq.Type = IqType.apply;
                    packetId = viq.Id;
                    if (CC.code.FormAccess.xmlConn.IqGrabber != null)
                        CC.code.FormAccess.xmlConn.IqGrabber.Remove(packetId);
                    CC.code.FormAccess.xmlConn.IqGrabber.SendIq(viq, new IqCB(VcardOutManageResult), null);
                }
            }
        }
        private void VcardOutManageResult(object sender, IQ iq, object data)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new IqCB(this.VcardOutManageResult), new object[] { sender, iq, data });
            }
            else
            {
                if (iq.Type == IqType.result)
                {
                    string vtype = iq.Value;
                    // Success here is "1", not "0" as for setting; "-1" means failure and "2" that
                    // one administrator must remain.
                    if (vtype == "1")
                    {
                        Vcard v = iq.Vcard;
                        if (clickedMembers.ContainsKey(v.UName))
                        {
                            CC.Common.Model.BusinessFriend f = (CC.Common.Model.BusinessFriend)clickedMembers[v.UName];
                            ListViewItem[] items = lvFriendList.Items.Find(f.UserName, true);
                            for (int i = 0; i < items.Length; i++)
                            {
                                // Stripping "(管理员)" from the row text undoes the suffix added at
                                // load or by VcardSetManageResult.
                                items[i].Text = items[i].Text.Replace("(管理员)", "");
                            }
                        }
                    }
                    else if (vtype == "-1")
                    {
                        CC.msgbox.MessageBox mb = new CC.msgbox.MessageBox("设置失败!");
                        mb.ShowDialog();
                    }
                    else if (vtype == "2")
                    {
                        CC.msgbox.MessageBox mb = new CC.msgbox.MessageBox("必须保留一个管理员权限!");
                        mb.ShowDialog();
                    }
                }
            }
        }
        private void tsmRemoveUser_Click(object sender, EventArgs e)
        {
            if (businessFriend != null)
            {
                if (CC.code.FormAccess.xmlConn.XmppConnectionState != XmppConnectionState.Connected)
                {
                    CC.msgbox.MessageBox mb = new CC.msgbox.MessageBox("请您先登录服务器!");
                    mb.ShowDialog();
                }
                else
                {
                    // Nothing is sent unless the confirmation dialog returns OK.
                    CC.msgbox.MsgConfimBox mcb = new CC.msgbox.MsgConfimBox("此操作将使该用户从本商圈中移除,确认是否继续?");
                    if (mcb.ShowDialog() == DialogResult.OK)
                    {
                        Vcard vcard = new Vcard();
                        vcard.UName = businessFriend.UserId;
                        VcardIq viq = new VcardIq();
                        viq.Value = groupId;
                        viq.Vcard = vcard;
                        viq.Type = IqType.delete;
                        packetId = viq.Id;
                        if (CC.code.FormAccess.xmlConn.IqGrabber != null)
                            CC.code.FormAccess.xmlConn.IqGrabber.Remove(packetId);
                        // The member's UserId is passed as callback data so the reply handler
                        // knows which rows to drop.
                        CC.code.FormAccess.xmlConn.IqGrabber.SendIq(viq, new IqCB(VcardRemoveUserResult), businessFriend.UserId);
                    }
                }
            }
        }
        private void VcardRemoveUserResult(object sender, IQ iq, object data)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new IqCB(this.VcardRemoveUserResult), new object[] { sender, iq, data });
            }
            else
            {
                if (iq.Type == IqType.result)
                {
                    // On a result reply, rows whose UserId matches the member the request removed
                    // (passed as data) are removed from the list.
                    for (int i = 0; i < lvFriendList.Items.Count; i++)
                    {
                        // Every row must carry a BusinessFriend in Value for this cast.
                        if (((CC.Common.Model.BusinessFriend)((CC.UI.Misc.listViewItem)lvFriendList.Items[i]).Value).UserId == (string)data)
                        {
                            lvFriendList.Items.Remove(lvFriendList.Items[i]);
                        }
                    }
                }
            }
        }

        #endregion
        #region

        /// <summary>
        /// Empty handler; the other empty handlers below keep no logic either.
        /// </summary>
        private void general1_Load(object sender, EventArgs e)
        {


        }

        private void panel4_Paint(object sender, PaintEventArgs e)
        {

        }

        private void gRichTextBoxEX1_Paint(object sender, PaintEventArgs e)
        {

        }

        private void RTBSend_TextChanged(object sender, EventArgs e)
        {

        }

        private void picClose_Click(object sender, EventArgs e)
        {
            // Same path as btnClose_Click: hide, then close.
            this.Hide();
            Close();
        }

        private void picClose_MouseEnter(object sender, EventArgs e)
        {
            // Each hover loads a fresh Image from the embedded resource stream.
            this.picClose.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.jslt_gbAnniu02.gif"));
            this.picClose.Refresh();
        }

        private void picClose_MouseLeave(object sender, EventArgs e)
        {
            this.picClose.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.jslt_gbAnniu01.gif"));
            this.picClose.Refresh();
        }

        private void picMin_Click(object sender, EventArgs e)
        {
            // Minimizes without hiding; the window stays registered.
            this.WindowState = FormWindowState.Minimized;
        }

        private void picMin_MouseEnter(object sender, EventArgs e)
        {
            this.picMin.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.jslt_ycAnniu02.gif"));
        }

        private void picMin_MouseLeave(object sender, EventArgs e)
        {
            this.picMin.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.jslt_ycAnniu01.gif"));
        }

        /// <summary>
        /// True means the next picMax click maximizes; it also picks which hover image the button
        /// shows.
        /// </summary>
        bool isMax = true;
        private void picMax_Click(object sender, EventArgs e)
        {
            if (isMax)
            {
                // The border is set to None before maximizing, which the resize and drag handlers
                // then treat as a sizable border.
                this.FormBorderStyle = FormBorderStyle.None;
                this.WindowState = FormWindowState.Maximized;
                isMax = false;
                picMax.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.jslt_zxhAnniu01.gif"));
            }
            else
            {
                
                // Restoring returns to the normal window size; the border style is left as it is.
                this.WindowState = FormWindowState.Normal;
                isMax = true;
                picMax.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.jslt_zdhAnniu01.gif"));

            }
            picMax.Refresh();
        }

        private void picMax_MouseEnter(object sender, EventArgs e)
        {
            // The hover image matches the action the next click would take.
            if (isMax)
                picMax.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.jslt_zdhAnniu02.gif"));
            else
                picMax.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.jslt_zxhAnniu02.gif"));

            picMax.Refresh();
        }

        private void picMax_MouseLeave(object sender, EventArgs e)
        {
            if (isMax)
                picMax.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.jslt_zxhAnniu01.gif"));
            else
                picMax.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.jslt_zdhAnniu01.gif"));

            picMax.Refresh();
        }

        private void setShortcut_Click(object sender, EventArgs e)
        {
            // An existing settings window is told to show with lParam 6; otherwise a new one is
            // created and its handle recorded in ClassName.SystemManage so later calls reuse it.
            if (CC.Config.ClassName.SystemManage != -1)
            {
                Win32.SendMessage((IntPtr)CC.Config.ClassName.SystemManage, WM_SET_SHOWFORM, 0, 6);
            }
            else
            {
                CC.manage.systemManage fs = new CC.manage.systemManage();
                CC.Config.ClassName.SystemManage = (long)fs.Handle;
                Win32.SendMessage(fs.Handle, WM_SET_SHOWFORM, 0, 6);
            }
        }

        private void enttsm_Click(object sender, EventArgs e)
        {
            // Enter alone now sends. config.Shortcut stores the opposite flag and is saved at
            // once.
            CC.code.FormAccess.IsEnter = true;
            enttsm.Image = System.Drawing.Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.szl_dh.png"));
            ctlentertsm.Image = null;
            CC.Common.config.Shortcut = false;
            CC.Common.config.SaveEnter();
        }

        private void ctlentertsm_Click(object sender, EventArgs e)
        {
            // Ctrl+Enter now sends, and config.Shortcut is saved as true.
            CC.code.FormAccess.IsEnter = false;
            ctlentertsm.Image = System.Drawing.Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.szl_dh.png"));
            enttsm.Image = null;
            CC.Common.config.Shortcut = true;
            CC.Common.config.SaveEnter();
        }

        private void RTBSend_KeyDown(object sender, KeyEventArgs e)
        {
            // In Enter mode, Ctrl+Enter also matches Keys.Return and sends. While btnSend is
            // disabled the key is not suppressed, so it inserts a newline.
            if (CC.code.FormAccess.IsEnter)
            {
                if (e.KeyCode == (Keys.Return))
                {
                    if (btnSend.Enabled)
                    {
                        SendMsg();
                        //取消键盘的默认效果 不加这句的话表示连续回车
                        e.SuppressKeyPress = true;
                    }
                }
            }
            else
            {
                if (e.Control && e.KeyCode == (Keys.Return))
                {
                    if (btnSend.Enabled)
                    {
                        SendMsg();
                        //取消键盘的默认效果 不加这句的话表示连续回车
                        e.SuppressKeyPress = true;
                    }
                }
            }
            //支持Ctrl+V
            if (e.Control && e.KeyCode == (Keys.V))
            {
                // Ctrl+V is always routed to this form's Paste and suppressed, so the box's own
                // paste does not also run.
                Paste();
                e.SuppressKeyPress = true;
            }
        }

        //双击联系人打开聊天窗口
        private void lvFriendList_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (lvFriendList.SelectedItems.Count > 0)//判断是否是空的
            {
                // A left double-click on a selected row stores that member in FriendList if
                // missing before opening or restoring the chat.
                if (e.Button == MouseButtons.Left)
                {
                    //获取当前listview中当前选中的 Li 的ID 
                    businessFriend = (CC.Common.Model.BusinessFriend)(((CC.UI.Misc.listViewItem)lvFriendList.SelectedItems[0]).Value);
                    if (!(CC.code.FormAccess.FriendList.ContainsKey(businessFriend.UserName)))
                    {
                        CC.code.FormAccess.FriendList.Add(businessFriend.UserName, ((CC.UI.Misc.listViewItem)lvFriendList.SelectedItems[0]).Value2);
                    }

                }
            }
            if (businessFriend != null)
            {
                //在   聊天容器(用于存储聊天窗口) 里边获取查询   值        如果找到
                bool showJudge = true;
                if (Util.ChatForms.ContainsKey(businessFriend.UserName))
                {
                    Win32.ShowWindow((IntPtr)Util.ChatForms[businessFriend.UserName], 1);
                    showJudge = false;
                }
                if (showJudge)
                {
                    if (businessFriend.UserName != CC.code.FormAccess.auth.Username)
                    {
                        frmSendMessage fsm = new frmSendMessage(businessFriend.UserName);
                        if (!Util.ChatForms.ContainsKey(businessFriend.UserName))
                        {
                            Util.ChatForms.Add(businessFriend.UserName, fsm.Handle);
                        }
                    }
                    else
                    {
                        MessageBox.Show("您不能和您自己聊天");
                    }

                }
            }
        }

        /// <summary>
        /// 打开聊天窗口
        /// </summary>
        public void rich_Click(object sender, EventArgs e)
        {
            IMLibrary.ExtRichTextBox.MyExtRichTextBox header = sender as IMLibrary.ExtRichTextBox.MyExtRichTextBox;
            // The header box's Tag holds the sender id; userList turns it into a UserName, and
            // unknown ids do nothing.
            if (userList.ContainsKey(header.Tag.ToString()))
            {
                string strName = userList[header.Tag.ToString()].ToString();
                bool showJudge = true;
                if (Util.ChatForms.ContainsKey(strName))
                {
                    Win32.ShowWindow((IntPtr)Util.ChatForms[strName], 1);
                    showJudge = false;
                }
                if (showJudge)
                {
                    if (strName != CC.code.FormAccess.auth.Username)
                    {
                        frmSendMessage fsm = new frmSendMessage(strName);
                        if (!Util.ChatForms.ContainsKey(strName))
                        {
                            Util.ChatForms.Add(strName, fsm.Handle);
                        }
                    }
                    else
                    {
                        MessageBox.Show("您不能和您自己聊天");
                    }

                }
            }
        }
        private void tsmRecordCopy_Click(object sender, EventArgs e)
        {
            this.RTBRecord.Copy();
        }

        private void tsmRecoreAll_Click(object sender, EventArgs e)
        {
            this.RTBRecord.SelectAll();
        }

        private void tsmDelete_Click(object sender, EventArgs e)
        {
            // Only the displayed record is cleared; hashMsg keeps its keys, so SetNoRead will not
            // add those rows again in this window.
            RTBRecord.Clear();
        }

        private void RTBRecord_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                Point point = new Point();
                WinApi.GetCursorPos(ref point);
                // Select-all is offered only when the record has text, and copy only when
                // something is selected.
                if (RTBRecord.Text.Length > 0)
                {
                    tsmRecoreAll.Enabled = true;
                }
                else
                {
                    tsmRecoreAll.Enabled = false;
                }
                if (this.RTBRecord.SelectedText.Length > 0)
                {
                    this.tsmRecordCopy.Enabled = true;
                }
                else
                {
                    this.tsmRecordCopy.Enabled = false;
                }
                contextMenuStrip1.Show(point);
            }

        }

        private void tsmSendCut_Click(object sender, EventArgs e)
        {
            // Cut, copy and select-all act on the input box.
            RTBSend.Cut();
        }

        private void tsmSendCopy_Click(object sender, EventArgs e)
        {
            RTBSend.Copy();
        }

        private void tsmSendPaste_Click(object sender, EventArgs e)
        {
            // Uses the same Paste as Ctrl+V.
            Paste();
        }

        private void tsmSendAll_Click(object sender, EventArgs e)
        {
            RTBSend.SelectAll();
        }

        private void tsmSendFont_Click(object sender, EventArgs e)
        {
            // Same toggle and scroll-to-end sequence as tsbtnFont_Click, reached from the input
            // box's menu.
            if (this.ctlFont1.Visible == true)
            {
                this.ctlFont1.Visible = false;
            }
            else
                this.ctlFont1.Visible = true;
            RTBRecord.Focus();
            RTBRecord.Select(RTBRecord.TextLength, 0);
            RTBRecord.ScrollToCaret();
            int min = 0, imax = 0;
            WinApi.GetScrollRange(RTBRecord.Handle, SB_VERT, ref min, ref imax);
            imax += 20;
            SetScrollPos(RTBRecord.Handle, SB_VERT, imax, true);

            RTBRecord.Select(RTBRecord.TextLength, 0);
            RTBRecord.ScrollToCaret();
            RTBSend.Focus();
        }

        private void RTBSend_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                Point point = new Point();
                WinApi.GetCursorPos(ref point);
                if (this.RTBSend.Text.Length > 0)
                {
                    tsmSendAll.Enabled = true;
                }
                else
                {
                    tsmSendAll.Enabled = false;
                }
                // Copy and cut are enabled only when input text is selected.
                if (RTBSend.SelectedText.Length > 0)
                {
                    tsmSendCopy.Enabled = true;
                    tsmSendCut.Enabled = true;
                }
                else
                {
                    tsmSendCopy.Enabled = false;
                    tsmSendCut.Enabled = false;
                }
                IDataObject ido = Clipboard.GetDataObject();
                // Paste is offered when the clipboard holds an image or text that is not blank
                // after removing the word "Clipboard"; that word alone leaves Paste disabled.
                if (Clipboard.GetText().Replace("Clipboard", "").Trim().Length > 0 || Clipboard.GetImage() != null)
                {
                    tsmSendPaste.Enabled = true;
                }
                else
                    tsmSendPaste.Enabled = false;
                contextMenuStrip2.Show(point);
            }
        }

        public void Paste()
        {

            IDataObject ido = Clipboard.GetDataObject();
            // An image is saved to memory as PNG only to feed the hash; the name then gets 10
            // random characters, and the picture is written twice into sendImage, like
            // tsbtnCutPic_Click.
            if (Clipboard.GetImage() != null)
            {
                Image img = Clipboard.GetImage();
                System.IO.MemoryStream m = new System.IO.MemoryStream();
                img.Save(m, System.Drawing.Imaging.ImageFormat.Png);
                string fileName = IMLibrary.Class.Hasher.GetMD5Hash(m);
                fileName += Web.Common.Rand.Str(10);

                string fileAllName = Application.StartupPath + "/Users/" + CC.code.FormAccess.xmlConn.MyJID.User + "/sendImage/" + fileName + ".jpg";
                string fileAllNameS = Application.StartupPath + "/Users/" + CC.code.FormAccess.xmlConn.MyJID.User + "/sendImage/" + fileName + "_S.jpg";
                //检查是否有该目录
                if (!System.IO.Directory.Exists(Application.StartupPath + "/Users/" + CC.code.FormAccess.xmlConn.MyJID.User + "/sendImage"))
                {
                    System.IO.Directory.CreateDirectory(Application.StartupPath + "/Users/" + CC.code.FormAccess.xmlConn.MyJID.User + "/sendImage");
                }
                if (!System.IO.File.Exists(fileAllName))
                {
                    img.Save(fileAllName,System.Drawing.Imaging.ImageFormat.Jpeg);
                }
                if (!System.IO.File.Exists(fileAllNameS))
                {
                    img.Save(fileAllNameS,System.Drawing.Imaging.ImageFormat.Jpeg);
                }
                if (RTBSend.findPic(fileName) != null)
                {

                    RTBSend.addGifControl(fileName, RTBRecord.findPic(fileName).Image);
                }
                else
                {
                    RTBSend.addGifControl(fileName, System.Drawing.Image.FromFile(fileAllNameS));
                }
              
            }
            else
            {
                // Without an image, clipboard text is appended at the end of the input box, not at
                // the caret, and without formatting; an empty clipboard appends nothing.
                RTBSend.AppendText(Clipboard.GetText());
            }
        }



        #endregion

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// Container for the designer components, released in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer components when called from Dispose(); the base form then releases
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a 75-pixel title band, 5-pixel border panels for resizing, a
        /// 189-pixel right column with the member tab and dynamic tab, and the record, font bar,
        /// toolbar and input box on the left; the client area is 569x510, also the minimum size.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGroupSendMsg));
            this.panel1 = new CC.UI.Misc.panel(this.components);
            this.plTitle = new CC.UI.Misc.panel(this.components);
            this.lblGroupName = new System.Windows.Forms.Label();
            this.picGroupImg = new System.Windows.Forms.PictureBox();
            this.panel12 = new CC.UI.Misc.panel(this.components);
            this.panel14 = new CC.UI.Misc.panel(this.components);
            this.webBrowser3 = new CC.control.SafeWebBrowser();
            this.panel13 = new CC.UI.Misc.panel(this.components);
            this.picMin = new System.Windows.Forms.PictureBox();
            this.picMax = new System.Windows.Forms.PictureBox();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.PlTopLeft = new CC.UI.Misc.panel(this.components);
            this.plTopRight = new CC.UI.Misc.panel(this.components);
            this.webBrowser2 = new CC.control.SafeWebBrowser();
            this.panel5 = new CC.UI.Misc.panel(this.components);
            this.plButtomMid = new CC.UI.Misc.panel(this.components);
            this.plButtomLeft = new CC.UI.Misc.panel(this.components);
            this.plButtomRight = new CC.UI.Misc.panel(this.components);
            this.panel11 = new CC.UI.Misc.panel(this.components);
            this.panel16 = new CC.UI.Misc.panel(this.components);
            this.panel18 = new CC.UI.Misc.panel(this.components);
            this.plMid = new CC.UI.Misc.panel(this.components);
            this.RTBRecord = new IMLibrary.ExtRichTextBox.MyExtRichTextBox();
            this.panel7 = new System.Windows.Forms.Panel();
            this.panel6 = new System.Windows.Forms.Panel();
            this.ctlFont1 = new CC.control.ctlFont();
            this.panel20 = new CC.UI.Misc.panel(this.components);
            this.panel22 = new CC.UI.Misc.panel(this.components);
            this.panel26 = new CC.UI.Misc.panel(this.components);
            this.panel4 = new CC.UI.Misc.panel(this.components);
            this.RTBSend = new IMLibrary.ExtRichTextBox.MyExtRichTextBox();
            this.panel27 = new CC.UI.Misc.panel(this.components);
            this.panel2 = new CC.UI.Misc.panel(this.components);
            this.toolStrip2 = new System.Windows.Forms.ToolStrip();
            this.TsbtnFace = new System.Windows.Forms.ToolStripButton();
            this.tsbtnFont = new System.Windows.Forms.ToolStripButton();
            this.tsbtnCutPic = new System.Windows.Forms.ToolStripButton();
            this.tsbtnTool = new System.Windows.Forms.ToolStripButton();
            this.tsbCut = new System.Windows.Forms.ToolStripButton();
            this.tsbtnMsgLog = new System.Windows.Forms.ToolStripButton();
            this.panel25 = new CC.UI.Misc.panel(this.components);
            this.plSend = new CC.UI.Misc.panel(this.components);
            this.btnSend = new CC.UI.Misc.Button.MButton();
            this.btnClose = new CC.UI.Misc.Button.Button();
            this.btnEnter = new CC.UI.Misc.Button.MButton1();
            this.panel21 = new CC.UI.Misc.panel(this.components);
            this.panel15 = new CC.UI.Misc.panel(this.components);
            this.tabControlEx1 = new CC.UI.Misc.tabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.panel3 = new CC.UI.Misc.panel(this.components);
            this.lblGroupCount = new System.Windows.Forms.Label();
            this.lvFriendList = new System.Windows.Forms.ListView();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.webBrowser1 = new CC.control.SafeWebBrowser();
            this.panel17 = new CC.UI.Misc.panel(this.components);
            this.plMidLeft = new CC.UI.Misc.panel(this.components);
            this.plMidRight = new CC.UI.Misc.panel(this.components);
            this.cmsEnter = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.enttsm = new System.Windows.Forms.ToolStripMenuItem();
            this.ctlentertsm = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.cmsMsg = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.setShortcut = new System.Windows.Forms.ToolStripMenuItem();
            this.cmsFriendMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmSendMsg = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmInWeb = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmViweFriendInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSetManage = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmOutManage = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRemoveUser = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmRecordCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmRecoreAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmSendCut = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSendCopy = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSendPaste = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmSendAll = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsmSendFont = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1.SuspendLayout();
            this.plTitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picGroupImg)).BeginInit();
            this.panel12.SuspendLayout();
            this.panel14.SuspendLayout();
            this.panel13.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            this.panel5.SuspendLayout();
            this.panel11.SuspendLayout();
            this.panel16.SuspendLayout();
            this.panel18.SuspendLayout();
            this.plMid.SuspendLayout();
            this.panel20.SuspendLayout();
            this.panel22.SuspendLayout();
            this.panel26.SuspendLayout();
            this.panel4.SuspendLayout();
            this.panel27.SuspendLayout();
            this.panel2.SuspendLayout();
            this.toolStrip2.SuspendLayout();
            this.panel25.SuspendLayout();
            this.plSend.SuspendLayout();
            this.panel15.SuspendLayout();
            this.tabControlEx1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.cmsEnter.SuspendLayout();
            this.cmsMsg.SuspendLayout();
            this.cmsFriendMenu.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.contextMenuStrip2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.plTitle);
            this.panel1.Controls.Add(this.PlTopLeft);
            this.panel1.Controls.Add(this.plTopRight);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(569, 75);
            this.panel1.TabIndex = 0;
            // 
            // plTitle
            // 
            this.plTitle.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("plTitle.BackgroundImage")));
            this.plTitle.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.plTitle.Controls.Add(this.lblGroupName);
            this.plTitle.Controls.Add(this.picGroupImg);
            this.plTitle.Controls.Add(this.panel12);
            this.plTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plTitle.Location = new System.Drawing.Point(5, 0);
            this.plTitle.Name = "plTitle";
            this.plTitle.Size = new System.Drawing.Size(559, 75);
            this.plTitle.TabIndex = 1;
            this.plTitle.DoubleClick += new System.EventHandler(this.plTitle_DoubleClick);
            this.plTitle.MouseMove += new System.Windows.Forms.MouseEventHandler(this.plTitle_MouseMove);
            this.plTitle.MouseUp += new System.Windows.Forms.MouseEventHandler(this.plTitle_MouseUp);
            // 
            // lblGroupName
            // 
            this.lblGroupName.AutoSize = true;
            this.lblGroupName.BackColor = System.Drawing.Color.Transparent;
            this.lblGroupName.Location = new System.Drawing.Point(53, 13);
            this.lblGroupName.Name = "lblGroupName";
            this.lblGroupName.Size = new System.Drawing.Size(0, 12);
            this.lblGroupName.TabIndex = 2;
            // 
            // picGroupImg
            // 
            this.picGroupImg.BackColor = System.Drawing.Color.Transparent;
            this.picGroupImg.Image = ((System.Drawing.Image)(resources.GetObject("picGroupImg.Image")));
            this.picGroupImg.Location = new System.Drawing.Point(4, 11);
            this.picGroupImg.Name = "picGroupImg";
            this.picGroupImg.Size = new System.Drawing.Size(40, 40);
            this.picGroupImg.TabIndex = 1;
            this.picGroupImg.TabStop = false;
            // 
            // panel12
            // 
            this.panel12.BackColor = System.Drawing.Color.Transparent;
            this.panel12.Controls.Add(this.panel14);
            this.panel12.Controls.Add(this.panel13);
            this.panel12.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel12.Location = new System.Drawing.Point(367, 0);
            this.panel12.Name = "panel12";
            this.panel12.Size = new System.Drawing.Size(192, 75);
            this.panel12.TabIndex = 0;
            // 
            // panel14
            // 
            this.panel14.Controls.Add(this.webBrowser3);
            this.panel14.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel14.Location = new System.Drawing.Point(13, 25);
            this.panel14.Name = "panel14";
            this.panel14.Size = new System.Drawing.Size(179, 50);
            this.panel14.TabIndex = 1;
            // 
            // webBrowser3
            // 
            this.webBrowser3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser3.Location = new System.Drawing.Point(0, 0);
            this.webBrowser3.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser3.Name = "webBrowser3";
            this.webBrowser3.ScriptErrorsSuppressed = true;
            this.webBrowser3.ScrollBarsEnabled = false;
            this.webBrowser3.Size = new System.Drawing.Size(179, 50);
            this.webBrowser3.TabIndex = 0;
            this.webBrowser3.NewWindow += new System.ComponentModel.CancelEventHandler(this.webBrowser3_NewWindow);
            this.webBrowser1.NewWindow += new System.ComponentModel.CancelEventHandler(this.webBrowser1_NewWindow);
            this.webBrowser2.NewWindow += new System.ComponentModel.CancelEventHandler(this.webBrowser2_NewWindow);
            // 
            // panel13
            // 
            this.panel13.Controls.Add(this.picMin);
            this.panel13.Controls.Add(this.picMax);
            this.panel13.Controls.Add(this.picClose);
            this.panel13.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel13.Location = new System.Drawing.Point(0, 0);
            this.panel13.Name = "panel13";
            this.panel13.Size = new System.Drawing.Size(192, 25);
            this.panel13.TabIndex = 0;
            this.panel13.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel13_MouseMove);
            this.panel13.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panel13_MouseUp);
            // 
            // picMin
            // 
            this.picMin.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picMin.BackgroundImage")));
            this.picMin.Location = new System.Drawing.Point(126, 4);
            this.picMin.Name = "picMin";
            this.picMin.Size = new System.Drawing.Size(19, 15);
            this.picMin.TabIndex = 4;
            this.picMin.TabStop = false;
            this.picMin.MouseLeave += new System.EventHandler(this.picMin_MouseLeave);
            this.picMin.Click += new System.EventHandler(this.picMin_Click);
            this.picMin.MouseEnter += new System.EventHandler(this.picMin_MouseEnter);
            // 
            // picMax
            // 
            this.picMax.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picMax.BackgroundImage")));
            this.picMax.Location = new System.Drawing.Point(149, 4);
            this.picMax.Name = "picMax";
            this.picMax.Size = new System.Drawing.Size(19, 15);
            this.picMax.TabIndex = 4;
            this.picMax.TabStop = false;
            this.picMax.MouseLeave += new System.EventHandler(this.picMax_MouseLeave);
            this.picMax.Click += new System.EventHandler(this.picMax_Click);
            this.picMax.MouseEnter += new System.EventHandler(this.picMax_MouseEnter);
            // 
            // picClose
            // 
            this.picClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picClose.BackgroundImage")));
            this.picClose.Location = new System.Drawing.Point(170, 4);
            this.picClose.Name = "picClose";
            this.picClose.Size = new System.Drawing.Size(19, 15);
            this.picClose.TabIndex = 4;
            this.picClose.TabStop = false;
            this.picClose.MouseLeave += new System.EventHandler(this.picClose_MouseLeave);
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            this.picClose.MouseEnter += new System.EventHandler(this.picClose_MouseEnter);
            // 
            // PlTopLeft
            // 
            this.PlTopLeft.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("PlTopLeft.BackgroundImage")));
            this.PlTopLeft.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.PlTopLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.PlTopLeft.Location = new System.Drawing.Point(0, 0);
            this.PlTopLeft.Name = "PlTopLeft";
            this.PlTopLeft.Size = new System.Drawing.Size(5, 75);
            this.PlTopLeft.TabIndex = 1;
            this.PlTopLeft.MouseMove += new System.Windows.Forms.MouseEventHandler(this.PlTopLeft_MouseMove);
            // 
            // plTopRight
            // 
            this.plTopRight.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("plTopRight.BackgroundImage")));
            this.plTopRight.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.plTopRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.plTopRight.Location = new System.Drawing.Point(564, 0);
            this.plTopRight.Name = "plTopRight";
            this.plTopRight.Size = new System.Drawing.Size(5, 75);
            this.plTopRight.TabIndex = 1;
            this.plTopRight.MouseMove += new System.Windows.Forms.MouseEventHandler(this.plTopRight_MouseMove);
            // 
            // webBrowser2
            // 
            this.webBrowser2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser2.Location = new System.Drawing.Point(3, 3);
            this.webBrowser2.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser2.Name = "webBrowser2";
            this.webBrowser2.ScriptErrorsSuppressed = true;
            this.webBrowser2.ScrollBarsEnabled = false;
            this.webBrowser2.Size = new System.Drawing.Size(165, 149);
            this.webBrowser2.TabIndex = 0;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.plButtomMid);
            this.panel5.Controls.Add(this.plButtomLeft);
            this.panel5.Controls.Add(this.plButtomRight);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel5.Location = new System.Drawing.Point(0, 505);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(569, 5);
            this.panel5.TabIndex = 1;
            // 
            // plButtomMid
            // 
            this.plButtomMid.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("plButtomMid.BackgroundImage")));
            this.plButtomMid.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.plButtomMid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plButtomMid.Location = new System.Drawing.Point(5, 0);
            this.plButtomMid.Name = "plButtomMid";
            this.plButtomMid.Size = new System.Drawing.Size(559, 5);
            this.plButtomMid.TabIndex = 2;
            this.plButtomMid.MouseMove += new System.Windows.Forms.MouseEventHandler(this.plButtomMid_MouseMove);
            // 
            // plButtomLeft
            // 
            this.plButtomLeft.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("plButtomLeft.BackgroundImage")));
            this.plButtomLeft.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.plButtomLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.plButtomLeft.Location = new System.Drawing.Point(0, 0);
            this.plButtomLeft.Name = "plButtomLeft";
            this.plButtomLeft.Size = new System.Drawing.Size(5, 5);
            this.plButtomLeft.TabIndex = 1;
            this.plButtomLeft.MouseMove += new System.Windows.Forms.MouseEventHandler(this.plButtomLeft_MouseMove);
            // 
            // plButtomRight
            // 
            this.plButtomRight.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("plButtomRight.BackgroundImage")));
            this.plButtomRight.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.plButtomRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.plButtomRight.Location = new System.Drawing.Point(564, 0);
            this.plButtomRight.Name = "plButtomRight";
            this.plButtomRight.Size = new System.Drawing.Size(5, 5);
            this.plButtomRight.TabIndex = 0;
            this.plButtomRight.MouseMove += new System.Windows.Forms.MouseEventHandler(this.plButtomRight_MouseMove);
            // 
            // panel11
            // 
            this.panel11.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel11.BackgroundImage")));
            this.panel11.Controls.Add(this.panel16);
            this.panel11.Controls.Add(this.panel15);
            this.panel11.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel11.Location = new System.Drawing.Point(5, 75);
            this.panel11.Name = "panel11";
            this.panel11.Size = new System.Drawing.Size(559, 430);
            this.panel11.TabIndex = 4;
            // 
            // panel16
            // 
            this.panel16.BackColor = System.Drawing.Color.Transparent;
            this.panel16.Controls.Add(this.panel18);
            this.panel16.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel16.Location = new System.Drawing.Point(0, 0);
            this.panel16.Name = "panel16";
            this.panel16.Size = new System.Drawing.Size(370, 430);
            this.panel16.TabIndex = 1;
            // 
            // panel18
            // 
            this.panel18.Controls.Add(this.plMid);
            this.panel18.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel18.Location = new System.Drawing.Point(0, 0);
            this.panel18.Name = "panel18";
            this.panel18.Size = new System.Drawing.Size(370, 430);
            this.panel18.TabIndex = 1;
            // 
            // plMid
            // 
            this.plMid.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.plMid.Controls.Add(this.RTBRecord);
            this.plMid.Controls.Add(this.panel7);
            this.plMid.Controls.Add(this.panel6);
            this.plMid.Controls.Add(this.ctlFont1);
            this.plMid.Controls.Add(this.panel20);
            this.plMid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.plMid.Location = new System.Drawing.Point(0, 0);
            this.plMid.Name = "plMid";
            this.plMid.Size = new System.Drawing.Size(370, 430);
            this.plMid.TabIndex = 0;
            // 
            // RTBRecord
            // 
            this.RTBRecord.BackColor = System.Drawing.Color.White;
            this.RTBRecord.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.RTBRecord.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RTBRecord.HiglightColor = IMLibrary.ExtRichTextBox.RtfColor.White;
            this.RTBRecord.Location = new System.Drawing.Point(5, 5);
            this.RTBRecord.Name = "RTBRecord";
            this.RTBRecord.ReadOnly = true;
            this.RTBRecord.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.RTBRecord.Size = new System.Drawing.Size(365, 197);
            this.RTBRecord.TabIndex = 0;
            this.RTBRecord.Text = "";
            this.RTBRecord.TextColor = IMLibrary.ExtRichTextBox.RtfColor.Black;
            this.RTBRecord.MouseDown += new System.Windows.Forms.MouseEventHandler(this.RTBRecord_MouseDown);
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.Color.White;
            this.panel7.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel7.Location = new System.Drawing.Point(0, 5);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(5, 197);
            this.panel7.TabIndex = 3;
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.Color.White;
            this.panel6.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel6.Location = new System.Drawing.Point(0, 0);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(370, 5);
            this.panel6.TabIndex = 2;
            // 
            // ctlFont1
            // 
            this.ctlFont1.BackColor = System.Drawing.Color.White;
            this.ctlFont1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ctlFont1.Location = new System.Drawing.Point(0, 202);
            this.ctlFont1.Name = "ctlFont1";
            this.ctlFont1.Size = new System.Drawing.Size(370, 37);
            this.ctlFont1.TabIndex = 0;
            // 
            // panel20
            // 
            this.panel20.Controls.Add(this.panel22);
            this.panel20.Controls.Add(this.panel21);
            this.panel20.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel20.Location = new System.Drawing.Point(0, 239);
            this.panel20.Name = "panel20";
            this.panel20.Size = new System.Drawing.Size(370, 191);
            this.panel20.TabIndex = 1;
            // 
            // panel22
            // 
            this.panel22.Controls.Add(this.panel26);
            this.panel22.Controls.Add(this.panel25);
            this.panel22.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel22.Location = new System.Drawing.Point(0, 0);
            this.panel22.Name = "panel22";
            this.panel22.Size = new System.Drawing.Size(370, 191);
            this.panel22.TabIndex = 1;
            // 
            // panel26
            // 
            this.panel26.Controls.Add(this.panel4);
            this.panel26.Controls.Add(this.panel27);
            this.panel26.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel26.Location = new System.Drawing.Point(0, 0);
            this.panel26.Name = "panel26";
            this.panel26.Size = new System.Drawing.Size(370, 159);
            this.panel26.TabIndex = 1;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.RTBSend);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel4.Location = new System.Drawing.Point(0, 33);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(370, 126);
            this.panel4.TabIndex = 0;
            this.panel4.Paint += new System.Windows.Forms.PaintEventHandler(this.panel4_Paint);
            // 
            // RTBSend
            // 
            this.RTBSend.BackColor = System.Drawing.Color.White;
            this.RTBSend.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.RTBSend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RTBSend.HiglightColor = IMLibrary.ExtRichTextBox.RtfColor.White;
            this.RTBSend.Location = new System.Drawing.Point(0, 0);
            this.RTBSend.Name = "RTBSend";
            this.RTBSend.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.RTBSend.Size = new System.Drawing.Size(370, 126);
            this.RTBSend.TabIndex = 13;
            this.RTBSend.Text = "";
            this.RTBSend.TextColor = IMLibrary.ExtRichTextBox.RtfColor.Black;
            this.RTBSend.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RTBSend_KeyDown);
            this.RTBSend.MouseDown += new System.Windows.Forms.MouseEventHandler(this.RTBSend_MouseDown);
            this.RTBSend.TextChanged += new System.EventHandler(this.RTBSend_TextChanged);
            // 
            // panel27
            // 
            this.panel27.Controls.Add(this.panel2);
            this.panel27.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel27.Location = new System.Drawing.Point(0, 0);
            this.panel27.Name = "panel27";
            this.panel27.Size = new System.Drawing.Size(370, 33);
            this.panel27.TabIndex = 2;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.toolStrip2);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(370, 31);
            this.panel2.TabIndex = 7;
            // 
            // toolStrip2
            // 
            this.toolStrip2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(232)))), ((int)(((byte)(232)))));
            this.toolStrip2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStrip2.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TsbtnFace,
            this.tsbtnFont,
            this.tsbtnCutPic,
            this.tsbtnTool,
            this.tsbCut,
            this.tsbtnMsgLog});
            this.toolStrip2.Location = new System.Drawing.Point(0, 0);
            this.toolStrip2.Name = "toolStrip2";
            this.toolStrip2.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip2.Size = new System.Drawing.Size(370, 31);
            this.toolStrip2.TabIndex = 1;
            this.toolStrip2.Text = "toolStrip2";
            // 
            // TsbtnFace
            // 
            this.TsbtnFace.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.TsbtnFace.Image = ((System.Drawing.Image)(resources.GetObject("TsbtnFace.Image")));
            this.TsbtnFace.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.TsbtnFace.Name = "TsbtnFace";
            this.TsbtnFace.Size = new System.Drawing.Size(23, 28);
            this.TsbtnFace.Text = "发送表情";
            this.TsbtnFace.Click += new System.EventHandler(this.TsbtnFace_Click);
            // 
            // tsbtnFont
            // 
            this.tsbtnFont.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnFont.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnFont.Image")));
            this.tsbtnFont.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsbtnFont.Name = "tsbtnFont";
            this.tsbtnFont.Size = new System.Drawing.Size(23, 28);
            this.tsbtnFont.Text = "设置字体颜色和格式";
            this.tsbtnFont.Click += new System.EventHandler(this.tsbtnFont_Click);
            // 
            // tsbtnCutPic
            // 
            this.tsbtnCutPic.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnCutPic.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnCutPic.Image")));
            this.tsbtnCutPic.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsbtnCutPic.Name = "tsbtnCutPic";
            this.tsbtnCutPic.Size = new System.Drawing.Size(23, 28);
            this.tsbtnCutPic.Text = "发送图片";
            this.tsbtnCutPic.Click += new System.EventHandler(this.tsbtnCutPic_Click);
            // 
            // tsbtnTool
            // 
            this.tsbtnTool.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbtnTool.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnTool.Image")));
            this.tsbtnTool.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsbtnTool.Name = "tsbtnTool";
            this.tsbtnTool.Size = new System.Drawing.Size(23, 28);
            this.tsbtnTool.Text = "打开信息设置";
            this.tsbtnTool.Click += new System.EventHandler(this.tsbtnTool_Click);
            // 
            // tsbCut
            // 
            this.tsbCut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbCut.Image = ((System.Drawing.Image)(resources.GetObject("tsbCut.Image")));
            this.tsbCut.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsbCut.Name = "tsbCut";
            this.tsbCut.Size = new System.Drawing.Size(23, 28);
            this.tsbCut.Text = "截图";
            this.tsbCut.Click += new System.EventHandler(this.tsbCut_Click);
            // 
            // tsbtnMsgLog
            // 
            this.tsbtnMsgLog.Image = ((System.Drawing.Image)(resources.GetObject("tsbtnMsgLog.Image")));
            this.tsbtnMsgLog.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsbtnMsgLog.Name = "tsbtnMsgLog";
            this.tsbtnMsgLog.Size = new System.Drawing.Size(76, 28);
            this.tsbtnMsgLog.Text = "消息记录";
            this.tsbtnMsgLog.Click += new System.EventHandler(this.tsbtnMsgLog_Click);
            // 
            // panel25
            // 
            this.panel25.Controls.Add(this.plSend);
            this.panel25.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel25.Location = new System.Drawing.Point(0, 159);
            this.panel25.Name = "panel25";
            this.panel25.Size = new System.Drawing.Size(370, 32);
            this.panel25.TabIndex = 0;
            // 
            // plSend
            // 
            this.plSend.Controls.Add(this.btnSend);
            this.plSend.Controls.Add(this.btnClose);
            this.plSend.Controls.Add(this.btnEnter);
            this.plSend.Dock = System.Windows.Forms.DockStyle.Right;
            this.plSend.Location = new System.Drawing.Point(238, 0);
            this.plSend.Name = "plSend";
            this.plSend.Size = new System.Drawing.Size(132, 32);
            this.plSend.TabIndex = 12;
            // 
            // btnSend
            // 
            this.btnSend.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnSend.BackgroundImage")));
            this.btnSend.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnSend.Caption = "发送";
            this.btnSend.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnSend.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))));
            this.btnSend.Location = new System.Drawing.Point(60, 5);
            this.btnSend.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnSend.MouseDownImage")));
            this.btnSend.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("btnSend.MouseMoveImage")));
            this.btnSend.Name = "btnSend";
            this.btnSend.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnSend.NormalImage")));
            this.btnSend.Size = new System.Drawing.Size(45, 22);
            this.btnSend.TabIndex = 9;
            this.btnSend.ToolTip = null;
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // btnClose
            // 
            this.btnClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnClose.BackgroundImage")));
            this.btnClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnClose.Caption = "关闭";
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnClose.ForeColor = System.Drawing.Color.White;
            this.btnClose.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))));
            this.btnClose.Location = new System.Drawing.Point(0, 4);
            this.btnClose.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnClose.MouseDownImage")));
            this.btnClose.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("btnClose.MouseMoveImage")));
            this.btnClose.Name = "btnClose";
            this.btnClose.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnClose.NormalImage")));
            this.btnClose.Size = new System.Drawing.Size(52, 22);
            this.btnClose.TabIndex = 8;
            this.btnClose.ToolTip = null;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnEnter
            // 
            this.btnEnter.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnEnter.BackgroundImage")));
            this.btnEnter.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnEnter.Caption = "";
            this.btnEnter.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnEnter.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))));
            this.btnEnter.Location = new System.Drawing.Point(105, 5);
            this.btnEnter.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnEnter.MouseDownImage")));
            this.btnEnter.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("btnEnter.MouseMoveImage")));
            this.btnEnter.Name = "btnEnter";
            this.btnEnter.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnEnter.NormalImage")));
            this.btnEnter.Size = new System.Drawing.Size(21, 22);
            this.btnEnter.TabIndex = 10;
            this.btnEnter.ToolTip = null;
            this.btnEnter.Click += new System.EventHandler(this.btnEnter_Click);
            // 
            // panel21
            // 
            this.panel21.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel21.Location = new System.Drawing.Point(0, 0);
            this.panel21.Name = "panel21";
            this.panel21.Size = new System.Drawing.Size(370, 0);
            this.panel21.TabIndex = 0;
            // 
            // panel15
            // 
            this.panel15.BackColor = System.Drawing.Color.Transparent;
            this.panel15.Controls.Add(this.tabControlEx1);
            this.panel15.Controls.Add(this.panel17);
            this.panel15.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel15.Location = new System.Drawing.Point(370, 0);
            this.panel15.Name = "panel15";
            this.panel15.Size = new System.Drawing.Size(189, 430);
            this.panel15.TabIndex = 0;
            // 
            // tabControlEx1
            // 
            this.tabControlEx1.ArrowColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(156)))), ((int)(((byte)(157)))));
            this.tabControlEx1.BackColor = System.Drawing.Color.Transparent;
            this.tabControlEx1.BaseColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(221)))), ((int)(((byte)(222)))));
            this.tabControlEx1.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(156)))), ((int)(((byte)(157)))));
            this.tabControlEx1.Controls.Add(this.tabPage1);
            this.tabControlEx1.Controls.Add(this.tabPage2);
            this.tabControlEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlEx1.Location = new System.Drawing.Point(10, 0);
            this.tabControlEx1.Name = "tabControlEx1";
            this.tabControlEx1.SelectedIndex = 0;
            this.tabControlEx1.Size = new System.Drawing.Size(179, 430);
            this.tabControlEx1.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.webBrowser2);
            this.tabPage1.Controls.Add(this.panel3);
            this.tabPage1.Controls.Add(this.lvFriendList);
            this.tabPage1.Location = new System.Drawing.Point(4, 26);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(171, 400);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "成员与公告";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(252)))), ((int)(((byte)(221)))), ((int)(((byte)(222)))));
            this.panel3.Controls.Add(this.lblGroupCount);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(3, 152);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(165, 24);
            this.panel3.TabIndex = 0;
            // 
            // lblGroupCount
            // 
            this.lblGroupCount.AutoSize = true;
            this.lblGroupCount.Location = new System.Drawing.Point(7, 6);
            this.lblGroupCount.Name = "lblGroupCount";
            this.lblGroupCount.Size = new System.Drawing.Size(71, 12);
            this.lblGroupCount.TabIndex = 0;
            this.lblGroupCount.Text = "群成员(0/0)";
            // 
            // lvFriendList
            // 
            this.lvFriendList.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lvFriendList.FullRowSelect = true;
            this.lvFriendList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.lvFriendList.Location = new System.Drawing.Point(3, 176);
            this.lvFriendList.Name = "lvFriendList";
            this.lvFriendList.ShowGroups = false;
            this.lvFriendList.Size = new System.Drawing.Size(165, 221);
            this.lvFriendList.TabIndex = 1;
            this.lvFriendList.UseCompatibleStateImageBehavior = false;
            this.lvFriendList.View = System.Windows.Forms.View.Details;
            this.lvFriendList.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvFriendList_MouseDoubleClick);
            this.lvFriendList.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lvFriendList_MouseClick);
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.webBrowser1);
            this.tabPage2.Location = new System.Drawing.Point(4, 26);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(171, 400);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "商圈动态";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // webBrowser1
            // 
            this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webBrowser1.Location = new System.Drawing.Point(3, 3);
            this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.ScriptErrorsSuppressed = true;
            this.webBrowser1.Size = new System.Drawing.Size(165, 394);
            this.webBrowser1.TabIndex = 0;
            // 
            // panel17
            // 
            this.panel17.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel17.Location = new System.Drawing.Point(0, 0);
            this.panel17.Name = "panel17";
            this.panel17.Size = new System.Drawing.Size(10, 430);
            this.panel17.TabIndex = 0;
            // 
            // plMidLeft
            // 
            this.plMidLeft.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("plMidLeft.BackgroundImage")));
            this.plMidLeft.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.plMidLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.plMidLeft.Location = new System.Drawing.Point(0, 75);
            this.plMidLeft.Name = "plMidLeft";
            this.plMidLeft.Size = new System.Drawing.Size(5, 430);
            this.plMidLeft.TabIndex = 3;
            this.plMidLeft.MouseMove += new System.Windows.Forms.MouseEventHandler(this.plMidLeft_MouseMove);
            // 
            // plMidRight
            // 
            this.plMidRight.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("plMidRight.BackgroundImage")));
            this.plMidRight.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.plMidRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.plMidRight.Location = new System.Drawing.Point(564, 75);
            this.plMidRight.Name = "plMidRight";
            this.plMidRight.Size = new System.Drawing.Size(5, 430);
            this.plMidRight.TabIndex = 2;
            this.plMidRight.MouseMove += new System.Windows.Forms.MouseEventHandler(this.plMidRight_MouseMove);
            // 
            // cmsEnter
            // 
            this.cmsEnter.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.enttsm,
            this.ctlentertsm});
            this.cmsEnter.Name = "cmsEnter";
            this.cmsEnter.Size = new System.Drawing.Size(208, 48);
            // 
            // enttsm
            // 
            this.enttsm.Name = "enttsm";
            this.enttsm.Size = new System.Drawing.Size(207, 22);
            this.enttsm.Text = "按Enter键发送消息";
            this.enttsm.Click += new System.EventHandler(this.enttsm_Click);
            // 
            // ctlentertsm
            // 
            this.ctlentertsm.Name = "ctlentertsm";
            this.ctlentertsm.Size = new System.Drawing.Size(207, 22);
            this.ctlentertsm.Text = "按Ctrl+Enter键发送消息";
            this.ctlentertsm.Click += new System.EventHandler(this.ctlentertsm_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.Filter = "图片文件(*.jpg,*.gif,*.bmp,*.jpeg,*.png)|*.jpg;*.gif;*.bmp;*.jpeg;*.png";
            // 
            // cmsMsg
            // 
            this.cmsMsg.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator1,
            this.setShortcut});
            this.cmsMsg.Name = "cmsMsg";
            this.cmsMsg.Size = new System.Drawing.Size(206, 32);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(202, 6);
            // 
            // setShortcut
            // 
            this.setShortcut.Name = "setShortcut";
            this.setShortcut.Size = new System.Drawing.Size(205, 22);
            this.setShortcut.Text = "进行快捷回复菜单设置...";
            this.setShortcut.Click += new System.EventHandler(this.setShortcut_Click);
            // 
            // cmsFriendMenu
            // 
            this.cmsFriendMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmSendMsg,
            this.tsmInWeb,
            this.tsmViweFriendInfo,
            this.tsmSetManage,
            this.tsmOutManage,
            this.tsmRemoveUser});
            this.cmsFriendMenu.Name = "cmsFriendMenu";
            this.cmsFriendMenu.Size = new System.Drawing.Size(149, 136);
            // 
            // tsmSendMsg
            // 
            this.tsmSendMsg.Name = "tsmSendMsg";
            this.tsmSendMsg.Size = new System.Drawing.Size(148, 22);
            this.tsmSendMsg.Text = "发送消息";
            this.tsmSendMsg.Click += new System.EventHandler(this.tsmSendMsg_Click);
            // 
            // tsmInWeb
            // 
            this.tsmInWeb.Name = "tsmInWeb";
            this.tsmInWeb.Size = new System.Drawing.Size(148, 22);
            this.tsmInWeb.Text = "进入用户网站";
            this.tsmInWeb.Click += new System.EventHandler(this.tsmInWeb_Click);
            // 
            // tsmViweFriendInfo
            // 
            this.tsmViweFriendInfo.Name = "tsmViweFriendInfo";
            this.tsmViweFriendInfo.Size = new System.Drawing.Size(148, 22);
            this.tsmViweFriendInfo.Text = "查看资料";
            this.tsmViweFriendInfo.Click += new System.EventHandler(this.tsmViweFriendInfo_Click);
            // 
            // tsmSetManage
            // 
            this.tsmSetManage.Name = "tsmSetManage";
            this.tsmSetManage.Size = new System.Drawing.Size(148, 22);
            this.tsmSetManage.Text = "设为管理员";
            this.tsmSetManage.Click += new System.EventHandler(this.tsmSetManage_Click);
            // 
            // tsmOutManage
            // 
            this.tsmOutManage.Name = "tsmOutManage";
            this.tsmOutManage.Size = new System.Drawing.Size(148, 22);
            this.tsmOutManage.Text = "删除管理员";
            this.tsmOutManage.Click += new System.EventHandler(this.tsmOutManage_Click);
            // 
            // tsmRemoveUser
            // 
            this.tsmRemoveUser.Name = "tsmRemoveUser";
            this.tsmRemoveUser.Size = new System.Drawing.Size(148, 22);
            this.tsmRemoveUser.Text = "从本商圈移除";
            this.tsmRemoveUser.Click += new System.EventHandler(this.tsmRemoveUser_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmRecordCopy,
            this.tsmRecoreAll,
            this.tsmDelete});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(125, 70);
            // 
            // tsmRecordCopy
            // 
            this.tsmRecordCopy.Name = "tsmRecordCopy";
            this.tsmRecordCopy.Size = new System.Drawing.Size(124, 22);
            this.tsmRecordCopy.Text = "复制";
            this.tsmRecordCopy.Click += new System.EventHandler(this.tsmRecordCopy_Click);
            // 
            // tsmRecoreAll
            // 
            this.tsmRecoreAll.Name = "tsmRecoreAll";
            this.tsmRecoreAll.Size = new System.Drawing.Size(124, 22);
            this.tsmRecoreAll.Text = "全部选择";
            this.tsmRecoreAll.Click += new System.EventHandler(this.tsmRecoreAll_Click);
            // 
            // tsmDelete
            // 
            this.tsmDelete.Name = "tsmDelete";
            this.tsmDelete.Size = new System.Drawing.Size(124, 22);
            this.tsmDelete.Text = "清屏";
            this.tsmDelete.Click += new System.EventHandler(this.tsmDelete_Click);
            // 
            // contextMenuStrip2
            // 
            this.contextMenuStrip2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmSendCut,
            this.tsmSendCopy,
            this.tsmSendPaste,
            this.tsmSendAll,
            this.toolStripSeparator2,
            this.tsmSendFont});
            this.contextMenuStrip2.Name = "contextMenuStrip2";
            this.contextMenuStrip2.Size = new System.Drawing.Size(125, 120);
            // 
            // tsmSendCut
            // 
            this.tsmSendCut.Name = "tsmSendCut";
            this.tsmSendCut.Size = new System.Drawing.Size(124, 22);
            this.tsmSendCut.Text = "剪切";
            this.tsmSendCut.Click += new System.EventHandler(this.tsmSendCut_Click);
            // 
            // tsmSendCopy
            // 
            this.tsmSendCopy.Name = "tsmSendCopy";
            this.tsmSendCopy.Size = new System.Drawing.Size(124, 22);
            this.tsmSendCopy.Text = "复制";
            this.tsmSendCopy.Click += new System.EventHandler(this.tsmSendCopy_Click);
            // 
            // tsmSendPaste
            // 
            this.tsmSendPaste.Name = "tsmSendPaste";
            this.tsmSendPaste.Size = new System.Drawing.Size(124, 22);
            this.tsmSendPaste.Text = "粘贴";
            this.tsmSendPaste.Click += new System.EventHandler(this.tsmSendPaste_Click);
            // 
            // tsmSendAll
            // 
            this.tsmSendAll.Name = "tsmSendAll";
            this.tsmSendAll.Size = new System.Drawing.Size(124, 22);
            this.tsmSendAll.Text = "全部选择";
            this.tsmSendAll.Click += new System.EventHandler(this.tsmSendAll_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(121, 6);
            // 
            // tsmSendFont
            // 
            this.tsmSendFont.Name = "tsmSendFont";
            this.tsmSendFont.Size = new System.Drawing.Size(124, 22);
            this.tsmSendFont.Text = "字体";
            this.tsmSendFont.Click += new System.EventHandler(this.tsmSendFont_Click);
            // 
            // frmGroupSendMsg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(569, 510);
            this.Controls.Add(this.panel11);
            this.Controls.Add(this.plMidLeft);
            this.Controls.Add(this.plMidRight);
            this.Controls.Add(this.panel5);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimumSize = new System.Drawing.Size(569, 510);
            this.Name = "frmGroupSendMsg";
            this.Text = "frmGroupSendMsg";
            this.panel1.ResumeLayout(false);
            this.plTitle.ResumeLayout(false);
            this.plTitle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picGroupImg)).EndInit();
            this.panel12.ResumeLayout(false);
            this.panel14.ResumeLayout(false);
            this.panel13.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            this.panel5.ResumeLayout(false);
            this.panel11.ResumeLayout(false);
            this.panel16.ResumeLayout(false);
            this.panel18.ResumeLayout(false);
            this.plMid.ResumeLayout(false);
            this.panel20.ResumeLayout(false);
            this.panel22.ResumeLayout(false);
            this.panel26.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.panel27.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.toolStrip2.ResumeLayout(false);
            this.toolStrip2.PerformLayout();
            this.panel25.ResumeLayout(false);
            this.plSend.ResumeLayout(false);
            this.panel15.ResumeLayout(false);
            this.tabControlEx1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.cmsEnter.ResumeLayout(false);
            this.cmsMsg.ResumeLayout(false);
            this.cmsFriendMenu.ResumeLayout(false);
            this.contextMenuStrip1.ResumeLayout(false);
            this.contextMenuStrip2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Designer-created controls; the Pl/pl border panels and the title panels are the ones the
        /// resize and drag handlers react to.
        /// </summary>
        private CC.UI.Misc.panel panel1;
        private CC.UI.Misc.panel plTitle;
        private CC.UI.Misc.panel PlTopLeft;
        private CC.UI.Misc.panel plTopRight;
        private CC.UI.Misc.panel panel5;
        private CC.UI.Misc.panel plButtomRight;
        private CC.UI.Misc.panel panel12;
        private CC.UI.Misc.panel panel14;
        private CC.UI.Misc.panel panel13;
        private CC.UI.Misc.panel plButtomMid;
        private CC.UI.Misc.panel plButtomLeft;
        private CC.UI.Misc.panel plMidRight;
        private CC.UI.Misc.panel plMidLeft;
        private CC.UI.Misc.panel panel11;
        private CC.UI.Misc.panel panel16;
        private CC.UI.Misc.panel panel18;
        private CC.UI.Misc.panel panel20;
        private CC.UI.Misc.panel panel22;
        private CC.UI.Misc.panel panel21;
        private CC.UI.Misc.panel plMid;
        private CC.UI.Misc.panel panel17;
        private CC.UI.Misc.panel panel15;
        private CC.UI.Misc.tabControl tabControlEx1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.Label lblGroupName;
        private System.Windows.Forms.PictureBox picGroupImg;
        private CC.UI.Misc.panel panel26;
        private CC.UI.Misc.panel panel25;
        private System.Windows.Forms.PictureBox picMin;
        private System.Windows.Forms.PictureBox picMax;
        private System.Windows.Forms.PictureBox picClose;
        private CC.UI.Misc.panel plSend;
        private CC.UI.Misc.Button.MButton btnSend;
        private CC.UI.Misc.Button.Button btnClose;
        private CC.UI.Misc.Button.MButton1 btnEnter;
        private CC.UI.Misc.panel panel27;
        private System.Windows.Forms.ToolStrip toolStrip2;
        private System.Windows.Forms.ToolStripButton TsbtnFace;
        private System.Windows.Forms.ToolStripButton tsbtnFont;
        private System.Windows.Forms.ToolStripButton tsbtnCutPic;
        private System.Windows.Forms.ToolStripButton tsbCut;
        private System.Windows.Forms.ToolStripButton tsbtnTool;
        private System.Windows.Forms.ToolStripButton tsbtnMsgLog;
        private CC.control.ctlFont ctlFont1;
        private CC.UI.Misc.panel panel2;
        private System.Windows.Forms.ContextMenuStrip cmsEnter;
        private System.Windows.Forms.ToolStripMenuItem enttsm;
        private System.Windows.Forms.ToolStripMenuItem ctlentertsm;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.ContextMenuStrip cmsMsg;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem setShortcut;
        /// <summary>
        /// The three browser fields are declared as WebBrowser but created as
        /// CC.control.SafeWebBrowser in InitializeComponent.
        /// </summary>
        private System.Windows.Forms.WebBrowser webBrowser1;
        private System.Windows.Forms.WebBrowser webBrowser2;
        private CC.UI.Misc.panel panel3;
        /// <summary>
        /// Member list filled by SetListViewItem; its rows are CC.UI.Misc.listViewItem instances
        /// that the handlers cast back.
        /// </summary>
        private System.Windows.Forms.ListView lvFriendList;
        private System.Windows.Forms.Label lblGroupCount;
        private CC.UI.Misc.panel panel4;
        /// <summary>
        /// Read-only message record; public, so other code can append to it.
        /// </summary>
        public IMLibrary.ExtRichTextBox.MyExtRichTextBox RTBRecord;
        private System.Windows.Forms.ContextMenuStrip cmsFriendMenu;
        private System.Windows.Forms.ToolStripMenuItem tsmSendMsg;
        private System.Windows.Forms.ToolStripMenuItem tsmInWeb;
        private System.Windows.Forms.ToolStripMenuItem tsmViweFriendInfo;
        private System.Windows.Forms.ToolStripMenuItem tsmSetManage;
        private System.Windows.Forms.ToolStripMenuItem tsmRemoveUser;
        private System.Windows.Forms.ToolStripMenuItem tsmOutManage;
        /// <summary>
        /// Input box; its text, embedded pictures, font and colour are what SendMsg sends.
        /// </summary>
        public IMLibrary.ExtRichTextBox.MyExtRichTextBox RTBSend;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.WebBrowser webBrowser3;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsmRecordCopy;
        private System.Windows.Forms.ToolStripMenuItem tsmRecoreAll;
        private System.Windows.Forms.ToolStripMenuItem tsmDelete;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip2;
        private System.Windows.Forms.ToolStripMenuItem tsmSendCut;
        private System.Windows.Forms.ToolStripMenuItem tsmSendCopy;
        private System.Windows.Forms.ToolStripMenuItem tsmSendPaste;
        private System.Windows.Forms.ToolStripMenuItem tsmSendAll;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem tsmSendFont;

        #endregion
    }
}
