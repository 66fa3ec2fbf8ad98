/*
 * Handles the XMPP connection's login, authentication-failure, presence and IQ events for the main
 * window. Each of the four handlers re-posts itself with BeginInvoke when raised off the UI
 * thread, so controls and the shared FormAccess and Util collections are only touched on the UI
 * thread. On login the handler picks default icons, makes sure the per-user folder holds a msg.db
 * copy, saves the login options and reloads the per-user config. It then registers hotkeys,
 * rebuilds both status menus, clears the shared friend, online, unread and window maps, opens the
 * file-transfer connection and sends the offline-message and business-district requests. Presence
 * events move contacts between FriendList and onLineUser with a numeric status string in
 * RosterItem.OnLine, write that status to the friend and msgFriend tables, redraw the roster and
 * play tip sounds; IQ events either force a logout or refresh a contact's avatar.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using agsXMPP;
using agsXMPP.protocol.iq.roster;
using CC.UI;
using System.Data;
using agsXMPP.protocol.iq.auth;
using CC.Common;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using agsXMPP.protocol.client;
using CC.code;
using agsXMPP.protocol.iq.browse;
using System.Media;
using agsXMPP.protocol.iq.disco;
using agsXMPP.protocol.iq.businessdistrict;
using agsXMPP.protocol.Base;
using agsXMPP.ui.roster;
using Web.Common;
namespace CC
{
    public partial class frmDefault : CC.UI.Forms.ParentDefault
    {
        /// <summary>
        /// 登录用户
        /// </summary>
        /// <param name="sender"></param>
        private void XmppCon_OnLogin(object sender)
        {
            // sender is the IQ that carried the Auth reply and is cast at the Auth line below. Off
            // the UI thread the call is queued with BeginInvoke and returns at once, so the rest
            // of the handler runs on the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new ObjectHandler(XmppCon_OnLogin), sender);
            }
            else
            {
                loging1.lblMsg.Text = "验证成功,正在获取个人信息";
                loginState = 0;
                this.Refresh();
                // Publishes the main connection through the static FormAccess.xmlConn so code
                // outside this form can use it.
                FormAccess.xmlConn = XmppCon;
                // Precondition: sender must be an IQ whose Query is an Auth; otherwise auth is
                // null and the first read of auth.Sex throws.
                Auth auth = ((agsXMPP.protocol.client.IQ)sender).Query as Auth;
                // A non-empty sex containing "男" selects the lIcon set with IsIcon true, any other
                // non-empty value selects the hIcon set with IsIcon false, and null or empty falls
                // back to the lIcon set.
                if (!string.IsNullOrEmpty(auth.Sex))
                {
                    if (auth.Sex.Contains("男"))
                    {
                        Shared.IsIcon = true;
                        FormAccess.defultIconGif = "CC.UI.Resources.From.lIcon.gif";
                        FormAccess.defaultIcon = "licon.ico";
                    }
                    else
                    {
                        Shared.IsIcon = false;
                        FormAccess.defultIconGif = "CC.UI.Resources.From.hIcon.gif";
                        FormAccess.defaultIcon = "hicon.ico";
                    }
                }
                else
                {
                    Shared.IsIcon = true;
                    FormAccess.defultIconGif = "CC.UI.Resources.From.lIcon.gif";
                    FormAccess.defaultIcon = "licon.ico";
                }
                getPressCount = 0;
                SetIcon();
                notifyIcon1.Icon = new Icon(GetIcon());
                // Each username gets its own folder under the startup path, created on first
                // login. If msg.db is missing there, the template msg.db from the startup folder
                // is copied in; if that copy throws, the error is shown, the connection closed,
                // the application told to exit, and the return stops the rest of the login.
                DirectoryInfo directory = new DirectoryInfo(Application.StartupPath + "/Users/" + XmppCon.Username);
                if (!directory.Exists) directory.Create();
                //判断是否存在本地记录数据
                if (!File.Exists(Application.StartupPath + "/Users/" + XmppCon.Username + "/msg.db"))
                {
                    try 
                    {
                        File.Copy(Application.StartupPath + "/msg.db", Application.StartupPath + "/Users/" + XmppCon.Username + "/msg.db"); 
                    }
                    catch(Exception ex) 
                    {
                        MessageBox.Show("程序出错！"+ex.StackTrace);
                        XmppCon.Close();
                        Application.Exit();
                        return;
                    }
                }
                // The avatar resource name is built from auth.Header; for example Header "3" gives
                // "CC.UI.Resources.headerImg.head3.gif". The header value must match an embedded
                // resource for the image to load.
                picHeader.Image = Image.FromStream(Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg." + "head" + auth.Header + ".gif"));
                FormAccess.auth = auth;
                // Builds the saved login record: the user name comes from the login text box, the
                // password is DES-encoded from the password box, and the flags are stored as the
                // strings "1" or "0".
                UserInfo cu = new UserInfo(Application.StartupPath);
                cu.UserName = logIn1.cltUserName1.tbUserName.Text;
                cu.PassWord = Web.Common.Encrypt.DES.Encode(logIn1.tbPwd.Text);
                cu.DefaultLogin = Convert.ToString(logIn1.DefaultLog);
                DefaultLogin = logIn1.DefaultLog;
                cu.HeaderNum = auth.Header;
                // The connection password is kept with "+" replaced by "%2B", the URL
                // percent-encoding of a plus sign, so "a+b" is stored as "a%2Bb".
                PassWord = XmppCon.Password.Replace("+", "%2B");
                // The save-password box sets IsSavePassWord to "1" or "0". The auto-login box
                // checked below forces it back to "1", so auto-login always keeps the encoded
                // password even when save-password is unchecked.
                if (logIn1.checkPassword.Checked)
                {
                    cu.PassWord = Web.Common.Encrypt.DES.Encode(logIn1.tbPwd.Text);
                    cu.IsSavePassWord = "1";
                }
                else
                {
                    cu.IsSavePassWord = "0";
                }
                if (logIn1.cbAutoLogin.Checked)
                {
                    cu.PassWord = Web.Common.Encrypt.DES.Encode(logIn1.tbPwd.Text);
                    cu.IsSavePassWord = "1";
                    cu.IsAutoLogin = "1";
                    // UpdateAutoLogin runs before Save, while IsAutoLogin is already "1".
                    cu.UpdateAutoLogin();
                }
                else
                {
                    cu.IsAutoLogin = "0";
                }
                // Marks the record as logged in; Save writes every field set above in one call.
                cu.IsLogin = "1";
                cu.Save();
                // Both ConnStr and UserName must be set before Get, because the settings are read
                // per startup path and user. Every config value used below (IsTop, Shortcut,
                // IsShowIcon, IsHide, IsLock, IsSound, hotkeys) comes from this read.
                config.ConnStr = Application.StartupPath;
                config.UserName = XmppCon.Username;
                config.Get();//再登陆是重新获取配置
                autoDockManage1.IsTopMost = config.IsTop;
                // IsEnter is the inverse of the Shortcut setting.
                FormAccess.IsEnter = !config.Shortcut;
                //设置是否隐藏任务栏图标
                if (!config.IsShowIcon)
                {
                    FormAccess.defaultFrom = this;
                    this.ShowInTaskbar = config.IsShowIcon;
                }
                this.TopMost = config.IsTop;
                //停靠
                if (config.IsHide) autoDockManage1.DockForm = this;
                else { autoDockManage1.DockForm = null; this.LocationChanged += null; this.SizeChanged += null; }

                //签名
                if (auth.IsSig == "0")
                {
                    config.IsSig = true;
                    auth.Signatures = auth.Signatures == null ? "" : auth.Signatures;
                    lblSig.Text = StringUtil.CutString(auth.Signatures, 25, true);
                    config.SigText = auth.Signatures;
                    toolTip1.SetToolTip(lblSig, auth.Signatures);
                    lblSig.Visible = true;
                }
                else
                {
                    config.IsSig = false;
                    config.SigText = auth.Signatures == null ? "" : auth.Signatures;
                    lblSig.Visible = false;
                }

                #region 快捷键
                //消息快捷键
                if (!string.IsNullOrEmpty(config.MsgKeyStr))
                {
                    // The "+" separators are removed before registering, so a stored "Ctrl+Alt+Z"
                    // is passed as "CtrlAltZ". The ids 5001 and 5002 keep the message and cut
                    // hotkeys apart on this window handle.
                    FormAccess.RegisterKey(config.MsgKeyStr.Replace("+", ""), 5001, config.MsgKey, this.Handle);
                }
                //剪切快捷键
                if (!string.IsNullOrEmpty(config.CutKeyStr))
                {
                    FormAccess.RegisterKey(config.CutKeyStr.Replace("+", ""), 5002, config.CutKey, this.Handle);
                }
                #endregion

                #region 加载状态
                // Rebuilds the status menus from the local status table. Both menus are cleared
                // first so a second login does not add the items again. Each row makes two menu
                // items, one per menu, that share one StatusInfo tag and one click handler.
                StatusInfo statusInfo = new StatusInfo(Application.StartupPath, auth.Username);
                DataTable dtSta = statusInfo.GetOnLineStatus();
                int n = 0;
                cmsStatus.Items.Clear();
                cmsRightMenu.Items.Clear();
                //显示状态列
                foreach (DataRow dr in dtSta.Rows)
                {

                    ToolStripMenuItem sta = new ToolStripMenuItem(dr["name"].ToString());
                    StatusInfo sInfo = new StatusInfo(dr["name"].ToString(), dr["onlinetype"].ToString(), dr["type"].ToString());
                    sta.Tag = sInfo;
                    sta.Click += new EventHandler(toolStripMenuItem);
                    // Inserting at n keeps the rows in table order and places them before the
                    // fixed items appended after the loop.
                    cmsStatus.Items.Insert(n, sta);

                    ToolStripMenuItem sta2 = new ToolStripMenuItem(dr["name"].ToString());
                    sta2.Tag = sInfo;
                    sta2.Click += new EventHandler(toolStripMenuItem);
                    cmsRightMenu.Items.Insert(n, sta2);


                    n++;
                }
                // The fixed entries carry status codes "7" and "8" with type "-1"; "8" is also the
                // default old status in the presence handler. tsmStealth goes only into the
                // right-click menu and tsmiLive only into the status menu.
                tsmStealth.Tag = new StatusInfo("隐身", "7", "-1");
                tsmiLive.Tag = new StatusInfo("离线", "8", "-1");

                cmsStatus.Items.Add(toolStripSeparator2);
                cmsStatus.Items.Add(toolStripMenuItem7);
                cmsStatus.Items.Add(tsmiLive);

                cmsRightMenu.Items.Add(tsmStealth);
                cmsRightMenu.Items.Add(toolStripSeparator3);
                cmsRightMenu.Items.Add(tsmOpen);
                cmsRightMenu.Items.Add(tsmOff);
                cmsRightMenu.Items.Add(tsmOut);
                #endregion

                //清除全局变量信息
                FormAccess.FriendList.Clear();
                FormAccess.onLineUser.Clear();
                FormAccess.NoReadMsg.Clear();
                Util.ChatForms.Clear();
                Util.GroupChatForms.Clear();
                Util.GroupInfoForms.Clear();
                Util.PersonalForms.Clear();
                SetLblName();
                friendList1.rosterControl.Clear();
                friendList1.tvRecent.Nodes.Clear();
                friendList1.lvGroup.Items.Clear();
                ucMember1.Hide();
                friendList1.Show();

                //加载自动回复列表
                AutoReplay ar = new AutoReplay(Application.StartupPath, XmppCon.Username);
                // Each row of the auto-reply table is added to FormAccess.listAutoReplay as an
                // AutoReplay built from its name and 0.
                DataTable dat = ar.Sel(0);
                foreach (DataRow dr in dat.Rows)
                {
                    FormAccess.listAutoReplay.Add(new AutoReplay(dr["name"].ToString(), 0));
                }

                //锁屏
                Application.AddMessageFilter(lm);
                iTimeLen = 0;
                isSuoPin = false;
                if (config.IsLock)
                {
                    timeSuoPing.Start();
                }
                notifyIcon1.Text = "交易CC-" + XmppCon.Username;
                timeRepeaterTime.Start();
                // Any exception in this block is caught and ignored, so a failure here skips the
                // remaining requests but still lets the login finish and the window below open.
                try
                {
                    
                    //____________________________________________________________________________________________________
                    //实现文件传输功能
                    this.XmppConFile.Server = FormAccess.ServerIp;
                    this.XmppConFile.Username = XmppCon.Username;
                    this.XmppConFile.Password = XmppCon.Password;
                    this.XmppConFile.Resource = "CC";
                    this.XmppConFile.Priority = 10;
                    this.XmppConFile.Port = FormAccess.FilePort;
                    this.XmppConFile.UseSSL = false;
                    this.XmppConFile.AutoResolveConnectServer = true;
                    this.XmppConFile.UseCompression = false;
                    this.XmppConFile.RegisterAccount = false;
                    this.XmppConFile.EnableCapabilities = true;
                    this.XmppConFile.ClientVersion = "1.0";
                    this.XmppConFile.Capabilities.Node = "http://www.ag-software.de/CC/caps";
                    this.XmppConFile.Open();
                    //___________________________________________________________________________________________________
                    //发现服务器
                    DiscoServer();
                    //获取离线消息
                    agsXMPP.protocol.client.Message msg = new agsXMPP.protocol.client.Message();
                    msg.SetupInfo = auth.SetupInfo;
                    msg.Type = MessageType.offline_msg;
                    msg.SenderId = auth.UserId;
                    msg.From = this.XmppCon.MyJID;
                    this.XmppCon.Send(msg);

                    // The group-message timer starts only after the offline-message request has
                    // been sent.
                    timeGetGroupMsg.Start();

                    // Sends a get IQ with a BusinessDistrict query on the main connection.
                    // XmppCon_OnIq below handles only set IQs and Auth results, so other result
                    // IQs pass through it without action.
                    agsXMPP.protocol.client.IQ iqacc = new agsXMPP.protocol.client.IQ();

                    iqacc.Query = new BusinessDistrict();
                    iqacc.Type = agsXMPP.protocol.client.IqType.get;
                    this.XmppCon.Send(iqacc);
                }
                catch
                {
                }
                // The isOpenWin flag makes frmOpenCCWin appear at most once per process, even
                // across relogins.
                if (!CC.Util.isOpenWin)
                {
                    CC.Util.isOpenWin = true;
                    frmOpenCCWin openWin = new frmOpenCCWin();
                    openWin.Show();
                }
            }
        }


        private void XmppCon_OnAuthError(object sender, agsXMPP.Xml.Dom.Element e)
        {
            if (InvokeRequired)
            {
                // The sender and element are packed into an object array for BeginInvoke, and the
                // handler runs again on the UI thread.
                BeginInvoke(new XmppElementHandler(XmppCon_OnAuthError), new object[] { sender, e });
            }
            else
            {
                // The connection is closed only if it is not already disconnected, and then the
                // user is told the name or password was wrong.
                if (XmppCon.XmppConnectionState != XmppConnectionState.Disconnected)
                    XmppCon.Close();
                MessageBox.Show("密码验证错误:\r\n用户名或密码错误.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                // Returns to the login view: logIn1 and panel4 move to the origin and are shown,
                // and the progress panel loging1 is hidden and moved to (0, 1500), off the visible
                // area.
                logIn1.Location = panel4.Location = new Point(0, 0);
                panel4.Show();
                loging1.Hide();
                loging1.Location = new Point(0, 1500);
                logIn1.Show();
            }
        }


        private void XmppCon_OnPresence(object sender, Presence pres)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new OnPresenceDelegate(XmppCon_OnPresence), new object[] { sender, pres });
            }
            else
            {
                // Repeats the login handler's check for the per-user folder and msg.db copy before
                // any status is written to the local tables.
                var directory = new DirectoryInfo(Application.StartupPath + "/Users/" + XmppCon.Username);
                if (!directory.Exists) directory.Create();
                //判断是否存在本地记录数据
                if (!File.Exists(Application.StartupPath + "/Users/" + XmppCon.Username + "/msg.db"))
                {
                    try { File.Copy(Application.StartupPath + "/msg.db", Application.StartupPath + "/Users/" + XmppCon.Username + "/msg.db"); }
                    catch (Exception ex) 
                    {
                        MessageBox.Show("程序出错！" + ex.ToString());
                        XmppCon.Close();
                        Application.Exit();
                    }
                }
                // roster stays null when the sender is in neither FriendList nor onLineUser, and
                // that skips the roster redraw and the online popup. OldOnLineStatus starts at 8
                // (the offline code from the status menu). For example, an unknown sender going
                // available keeps 8, so no popup is shown but the type "2" sound still plays if
                // sound is on.
                RosterItem roster = null;
                int OldOnLineStatus = 8;
                // Available sets status "1". A friend not yet online is copied from FriendList
                // into onLineUser; a contact already online is removed and re-added under the same
                // key with the same object. A sender that is not a friend is not recorded in
                // either map.
                if (pres.Type == PresenceType.available)
                {
                    bool wasOnline=false;
                    //存储用户在线状态
                    if (!FormAccess.onLineUser.ContainsKey(pres.From.User))
                    {
                        if (FormAccess.FriendList.ContainsKey(pres.From.User))
                        {
                            roster = FormAccess.FriendList[pres.From.User] as RosterItem;
                            
                            #region 修改更新判定
                            // The previous status is read before OnLine is overwritten; the sound
                            // and popup logic further down depends on it.
                            OldOnLineStatus = Convert.ToInt32(roster.OnLine);
                            // wasOnline is true only when the previous status was 1 to 6, that is some
                            // kind of online; 0 (offline) and 7 (invisible) or higher give false.
                            wasOnline = (Convert.ToInt32(roster.OnLine) >= 1 && Convert.ToInt32(roster.OnLine) < 7);
                            roster.OnLine = "1";
                            FormAccess.onLineUser.Add(pres.From.User, FormAccess.FriendList[pres.From.User]);
                            #endregion
                        }
                    }
                    else
                    {
                        roster = FormAccess.onLineUser[pres.From.User] as RosterItem;

                        #region 修改更新判定
                        OldOnLineStatus = Convert.ToInt32(roster.OnLine);
                        wasOnline = (Convert.ToInt32(roster.OnLine) >= 1 && Convert.ToInt32(roster.OnLine) < 7);
                        roster.OnLine = "1";
                        FormAccess.onLineUser.Remove(pres.From.User);
                        FormAccess.onLineUser.Add(pres.From.User, roster);
                        #endregion
                    }
                    //更新在线状态
                    friend frend = new friend(Application.StartupPath, XmppCon.Username);
                    frend.updateOnLine(pres.From.User, "1");
                    msgFriend mfriend = new msgFriend(Application.StartupPath, XmppCon.Username);
                    mfriend.updateOnLine(pres.From.User, "1");

                    if (Util.ChatForms.ContainsKey(pres.From.User))
                    {
                        // The handle stored for an open chat window is cast to IntPtr and sent
                        // message 10000 with lParam 101. The online branches send 101, and the
                        // invisible and unavailable branches send 100.
                        Win32.SendMessage((IntPtr)Util.ChatForms[pres.From.User], 10000, 0, 101);
                    }
                }
                else if (pres.Type == PresenceType.away || pres.Type == PresenceType.chat || pres.Type == PresenceType.dnd || pres.Type == PresenceType.xa)
                {
                    // Away, chat, dnd and xa take their code from GetPressIndex, stored as a
                    // string. The map and table updates then follow the same steps as the
                    // available branch.
                    string ConStatus=GetPressIndex(pres.Type).ToString();
                    bool wasOnline = false;
                    if (!FormAccess.onLineUser.ContainsKey(pres.From.User))
                    {
                        if (FormAccess.FriendList.ContainsKey(pres.From.User))
                        {
                            roster = FormAccess.FriendList[pres.From.User] as RosterItem;
                            
                            #region 修改更新判定
                            OldOnLineStatus = Convert.ToInt32(roster.OnLine);
                            wasOnline = (Convert.ToInt32(roster.OnLine) >= 1 && Convert.ToInt32(roster.OnLine) < 7);
                            roster.OnLine = ConStatus;
                            FormAccess.onLineUser.Add(pres.From.User, FormAccess.FriendList[pres.From.User]);
                            #endregion
                        }
                    }
                    else
                    {
                        roster = FormAccess.onLineUser[pres.From.User] as RosterItem;

                        #region 修改更新判定
                        OldOnLineStatus = Convert.ToInt32(roster.OnLine);
                        wasOnline = (Convert.ToInt32(roster.OnLine) >= 1 && Convert.ToInt32(roster.OnLine) < 7);
                        roster.OnLine = ConStatus;
                        FormAccess.onLineUser.Remove(pres.From.User);
                        FormAccess.onLineUser.Add(pres.From.User, roster);
                        #endregion
                    }
                    //更新在线状态
                    friend frend = new friend(Application.StartupPath, XmppCon.Username);
                    frend.updateOnLine(pres.From.User, ConStatus);
                    msgFriend mfriend = new msgFriend(Application.StartupPath, XmppCon.Username);
                    mfriend.updateOnLine(pres.From.User, ConStatus);
                    if (Util.ChatForms.ContainsKey(pres.From.User))
                    {
                        Win32.SendMessage((IntPtr)Util.ChatForms[pres.From.User], 10000, 0, 101);
                    }
                }
                else if (pres.Type == PresenceType.busy || pres.Type == PresenceType.eat)
                {
                    // Busy and eat use the same steps as the previous branch, with the code again
                    // taken from GetPressIndex.
                    string ConStatus = GetPressIndex(pres.Type).ToString();
                    bool wasOnline = false;
                    if (!FormAccess.onLineUser.ContainsKey(pres.From.User))
                    {
                        if (FormAccess.FriendList.ContainsKey(pres.From.User))
                        {
                            roster = FormAccess.FriendList[pres.From.User] as RosterItem;

                            #region 修改判定
                            OldOnLineStatus = Convert.ToInt32(roster.OnLine);
                            wasOnline = (Convert.ToInt32(roster.OnLine) >= 1 && Convert.ToInt32(roster.OnLine) < 7);
                            roster.OnLine = ConStatus;
                            FormAccess.onLineUser.Add(pres.From.User, FormAccess.FriendList[pres.From.User]);
                            #endregion
                        }
                    }
                    else
                    {
                        roster = FormAccess.onLineUser[pres.From.User] as RosterItem;

                        #region 修改判定
                        OldOnLineStatus = Convert.ToInt32(roster.OnLine);
                        wasOnline = (Convert.ToInt32(roster.OnLine) >= 1 && Convert.ToInt32(roster.OnLine) < 7);
                        roster.OnLine = ConStatus;
                        FormAccess.onLineUser.Remove(pres.From.User);
                        FormAccess.onLineUser.Add(pres.From.User, roster);
                        #endregion
                    }
                    //更新在线状态
                    friend frend = new friend(Application.StartupPath, XmppCon.Username);
                    frend.updateOnLine(pres.From.User, ConStatus);
                    msgFriend mfriend = new msgFriend(Application.StartupPath, XmppCon.Username);
                    mfriend.updateOnLine(pres.From.User, ConStatus);
                    if (Util.ChatForms.ContainsKey(pres.From.User))
                    {
                        Win32.SendMessage((IntPtr)Util.ChatForms[pres.From.User], 10000, 0, 101);
                    }
                }
                else if (pres.Type == PresenceType.invisible)
                {
                    bool wasOnline = false;
                    if (FormAccess.onLineUser.ContainsKey(pres.From.User))
                    {
                        roster = FormAccess.onLineUser[pres.From.User] as RosterItem;

                        #region 修改判定
                        OldOnLineStatus = Convert.ToInt32(roster.OnLine);
                        wasOnline = (Convert.ToInt32(roster.OnLine) >= 1 && Convert.ToInt32(roster.OnLine) < 7);
                        //在线状态更新为隐身
                        roster.OnLine = "7";
                        FormAccess.onLineUser.Remove(pres.From.User);
                        #endregion

                        if (Util.ChatForms.ContainsKey(pres.From.User))
                        {
                            Win32.SendMessage((IntPtr)Util.ChatForms[pres.From.User], 10000, 0, 100);
                        }

                    }
                    //更新在线状态
                    friend frend = new friend(Application.StartupPath, XmppCon.Username);
                    frend.updateOnLine(pres.From.User, "7");
                    msgFriend mfriend = new msgFriend(Application.StartupPath, XmppCon.Username);
                    mfriend.updateOnLine(pres.From.User, "7");
                }
                else if (pres.Type == PresenceType.unavailable)
                {

                    // Unavailable sets a friend that was not online to "0" in FriendList, and sets
                    // a contact that was online to "7" before removing it from onLineUser. In both
                    // cases the tables get "0" and any open chat window gets lParam 100.
                    if (!FormAccess.onLineUser.ContainsKey(pres.From.User))
                    {
                        if (FormAccess.FriendList.ContainsKey(pres.From.User))
                        {
                            roster = FormAccess.FriendList[pres.From.User] as RosterItem;

                            #region 修改判定
                            OldOnLineStatus = Convert.ToInt32(roster.OnLine);
                            (FormAccess.FriendList[pres.From.User] as RosterItem).OnLine = "0";
                            #endregion
                        }
                    }
                    else
                    {
                        roster = FormAccess.onLineUser[pres.From.User] as RosterItem;

                        #region 修改判定
                        OldOnLineStatus = Convert.ToInt32(roster.OnLine);
                        roster.OnLine = "7";
                        FormAccess.onLineUser.Remove(pres.From.User);
                        #endregion
                    }
                    if (Util.ChatForms.ContainsKey(pres.From.User))
                    {
                        Win32.SendMessage((IntPtr)Util.ChatForms[pres.From.User], 10000, 0, 100);
                    }
                    //更新在线状态
                    friend frend = new friend(Application.StartupPath, XmppCon.Username);
                    frend.updateOnLine(pres.From.User, "0");
                    msgFriend mfriend = new msgFriend(Application.StartupPath, XmppCon.Username);
                    mfriend.updateOnLine(pres.From.User, "0");
                }
                // The roster control gets the updated item together with the status it had before
                // this presence.
                if (roster != null)
                {
                    friendList1.rosterControl.AddRosterItem(roster, OldOnLineStatus);
                }
                #region 显示在线闪烁变灰

                #region 载入提示音乐
                // The tip-music list is loaded from the TipMusic table only while it is empty and
                // sound is on, so later presences reuse the cached entries.
                if (config.IsSound)
                {
                    if (FormAccess.listTM.Count <= 0)
                    {
                        TipMusic tm = new TipMusic(Application.StartupPath, XmppCon.Username);
                        DataTable dtTM = tm.Sel();
                        foreach (DataRow drTM in dtTM.Rows)
                        {
                            FormAccess.listTM.Add(new TipMusic(drTM["type"].ToString(), drTM["id"].ToString(), drTM["name"].ToString(), drTM["musicurl"].ToString()));
                        }
                    }
                }
                #endregion
                // For an online-type presence, an old status below 1 or from 7 up (offline,
                // invisible or the default 8) counts as just coming online. For example, old "0"
                // leads to the popup and the type "2" sound; old "3" leads to neither.
                if (pres.Type != PresenceType.unavailable && pres.Type != PresenceType.invisible)
                {
                    #region

                    //离线或者隐身
                    if ((OldOnLineStatus < 1 || OldOnLineStatus >= 7))
                    {
                        if (roster != null)
                        {
                            //提示信息

                            if (pres.Status != "1")
                            {
                                CC.msgbox.OnLineMsg msg = new CC.msgbox.OnLineMsg(pres.From.User);
                                msg.Show();
                            }


                        }
                        //提示音
                        if (config.IsSound)
                        {
                            // FindIndex returns the first entry with type "2", or -1 when none
                            // exists, and then nothing plays.
                            int tmIndex = FormAccess.listTM.FindIndex(p => p.Type == "2");
                            if (tmIndex >= 0)
                            {
                                string filename = FormAccess.listTM[tmIndex].MusicUrl;
                                // MusicUrl is used as is when that file exists, otherwise relative
                                // to the startup folder; if neither exists no sound is played.
                                if (File.Exists(filename))
                                {

                                }
                                else if (File.Exists(Application.StartupPath + "/" + filename))
                                    filename = Application.StartupPath + "/" + filename;
                                if (File.Exists(filename))
                                {
                                    SoundPlayer notify = new SoundPlayer(filename);
                                    notify.Play();
                                }
                            }
                        }

                    }
                    #endregion
                }
                else
                {
                    //提示音
                    //隐身
                    if (config.IsSound)
                    {
                        // Invisible and unavailable presences play the first type "3" sound
                        // whenever sound is on, whatever the previous status was and even for
                        // senders in neither map.
                        int tmIndex = FormAccess.listTM.FindIndex(p => p.Type == "3");
                        if (tmIndex >= 0)
                        {
                            // The path lookup is the same as for the online sound: the path as
                            // stored, then relative to the startup folder.
                            string filename = FormAccess.listTM[tmIndex].MusicUrl;
                            if (File.Exists(filename))
                            {

                            }
                            else if (File.Exists(Application.StartupPath + "/" + filename))
                                filename = Application.StartupPath + "/" + filename;
                            if (File.Exists(filename))
                            {
                                SoundPlayer notify = new SoundPlayer(filename);
                                notify.Play();
                            }
                        }
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// A null IQ is ignored. IQs carrying an SI (stream initiation) element are tested first
        /// and do nothing here, so stream-initiation set IQs never reach the logout branch.
        /// </summary>
        private void XmppCon_OnIq(object sender, agsXMPP.protocol.client.IQ iq)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new IqHandler(XmppCon_OnIq), new object[] { sender, iq });
            }
            else if(iq!=null)
            {
                if (iq.HasTag(typeof(agsXMPP.protocol.extensions.si.SI)))
                {
                }
                else if (iq.Type == agsXMPP.protocol.client.IqType.set)
                {
                    LogOut();
                    CC.msgbox.MsgLogout frmLogout = new CC.msgbox.MsgLogout();
                    frmLogout.TopMost = true;
                    this.Refresh();
                    // Centres the dialog over the main window; for a 400x300 window at (100, 100)
                    // and a 200x100 dialog the position is (200, 200).
                    frmLogout.SetDesktopLocation(this.Left + (this.Width - frmLogout.Width) / 2, this.Top + (this.Height - frmLogout.Height) / 2);
                    frmLogout.ShowDialog();
                }
                else if (iq.Type == agsXMPP.protocol.client.IqType.result && iq.Query is Auth)
                {

                    string user = iq.From.User;
                    agsXMPP.ui.roster.RosterNode node = friendList1.rosterControl.GetItem(iq.From);
                    // A result IQ that carries an Auth query holds the contact's new avatar; it
                    // is written to the roster node if one exists and to the local message-friend
                    // table in every case. Other results (replies to requests) are left alone.
                    Auth au=iq.Query as Auth;
                    if (node != null)
                    {
                        // The new header value is written to both Header and HeaderNum of the
                        // roster item before it is re-added to the control with true.
                        node.RosterItem.Header = au.Header;
                        node.RosterItem.HeaderNum = au.Header;
                        friendList1.rosterControl.AddRosterItem(node.RosterItem, true);
                    }

                    msgFriend mfriend = new msgFriend(Application.StartupPath, XmppCon.Username);
                    mfriend.UpdateHeader(user, au.Header);
                }
            }
        }
    }
}
