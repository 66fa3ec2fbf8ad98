/*
 * Part of the main window that drives sign-in, the side-panel buttons, tray blinking for unread
 * messages and the friend-list menu actions. OpenContent swaps in the progress panel, configures
 * XmppCon from the login panel, prepares a per-user folder holding msg.db and opens the
 * connection; LoginCancel puts the login layout back. friendListWidth remembers the friend-list
 * width while a web page fills the window, with -1 meaning nothing is saved. blinkOn flips on
 * every timeNoti tick while FormAccess.NoReadMsg holds messages. Many actions reuse an already
 * open window by sending a message to a handle stored in Config.ClassName, and create a new window
 * when that handle is -1.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Drawing;
using CC.code;
using agsXMPP;
using agsXMPP.protocol.iq.roster;
using agsXMPP.ui.roster;
using agsXMPP.ui;
using agsXMPP.protocol.client;
using Microsoft.Win32;
using System.Media;
using CC.Common;
using CC.UI.Misc;
using System.Text;
using CC.msgbox;
using CC.control;
using sb = System.Text.StringBuilder;
using agsXMPP.protocol.x.data;
using agsXMPP.Xml.Dom;
using System.IO;
using Web.Common;
using MessageBox = CC.msgbox.MessageBox;
namespace CC
{
    public partial class frmDefault : CC.UI.Forms.ParentDefault
    {
        /// <summary>
        /// Result callback for a resend-buy-info request. It can arrive on the connection's thread,
        /// so it reposts itself to the UI thread with BeginInvoke. Only result IQs that carry a
        /// Rereplease element are handled; all other replies are ignored.
        /// </summary>
        private void RerepleaseBuyResult(object sender, IQ iq, object data)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new agsXMPP.IqCB(RerepleaseBuyResult), new object[] { sender, iq, data });

            }
            else
            {
                if (iq.Type == agsXMPP.protocol.client.IqType.result)
                {
                    agsXMPP.protocol.iq.rereplease.Rereplease rerep = iq.Rereplease;
                    if (rerep == null)
                        return;
                    // BuyPage is parsed before the "-1" check. In the "-1" case the next lines
                    // reset the stored page to 0 and clear IsBuy.
                    Config.Rereplease.SendBuyPage = Convert.ToInt32(rerep.BuyPage);

                    if (rerep.BuyPage == "-1")
                    {
                        Config.Rereplease.SendBuyPage = 0;
                        Config.Rereplease.IsBuy = false;
                        // Sends SENDPROGRESS with lParam 4 to the stored ReRelease handle. Unlike
                        // the branch below, it does not first compare that handle with -1.
                        Win32.SendMessage((IntPtr)Config.ClassName.ReRelease, Config.Windows.SENDPROGRESS, 0, 4);
                        MessageBox msg = new MessageBox("求购信息已经重发完毕!");
                        msg.Show();
                    }
                    else
                    {
                        if (Config.ClassName.ReRelease != -1)
                        {
                         Win32.SendMessage((IntPtr)Config.ClassName.ReRelease, Config.Windows.SENDPROGRESS, 0, 1);
                        }
                        // Each further page is requested only 3000 ms after the previous result
                        // arrives, so the pages go out one at a time until the server answers
                        // "-1".
                        CC.Common.Utils.SetTimeout(3000, SendBuyInfo, new object[] { null });
                    }
                }
            }
        }



        /// <summary>
        /// 得到在线状态
        /// </summary>
        /// <param name="onLineType"></param>
        /// <returns></returns>
        private PresenceType GetPressType(int onLineType)
        {
            // Maps a stored status number from 1 to 8 onto a presence type. Any other number,
            // including 0, falls back to available.
            switch (onLineType)
            {
                case 1: return PresenceType.available;
                case 2: return PresenceType.busy;
                case 3: return PresenceType.xa;
                case 4: return PresenceType.dnd;
                case 5: return PresenceType.away;
                case 6: return PresenceType.chat;
                case 7: return PresenceType.unavailable;
                case 8: return PresenceType.unsubscribe;
                default: return PresenceType.available;
            }
        }
        /// <summary>
        /// 得到索引
        /// </summary>
        /// <param name="pres"></param>
        /// <returns></returns>
        private int GetPressIndex(agsXMPP.protocol.client.PresenceType pres)
        {
            // Inverse of GetPressType: numbers 1 to 8 survive a round trip unchanged, and any
            // other presence type maps to 1.
            switch (pres)
            {
                case PresenceType.available: return 1;
                case PresenceType.busy: return 2;
                case PresenceType.xa: return 3;
                case PresenceType.dnd: return 4;
                case PresenceType.away: return 5;
                case PresenceType.chat: return 6;
                case PresenceType.unavailable: return 7;
                case PresenceType.unsubscribe: return 8;
                default: return 1;
            }
        }
        /// <summary>
        /// 返回登录
        /// </summary>
        public void LoginCancel()
        {
            // Sets loginState to 2, then rebuilds the same logged-out layout that frmDefault_Load
            // sets up on first load: an empty status menu and a tray menu with only the open and
            // exit items.
            loginState = 2;
            cmsStatus.Items.Clear();
            cmsRightMenu.Items.Clear();
            cmsRightMenu.Items.Add(tsmOpen);
            cmsRightMenu.Items.Add(tsmOut);
            panel1.Hide();
            logIn1.Show();
            loging1.Hide();
            panel4.Show();
            panel9.Show();
            // panel9 is added only when it is missing, so repeated cancels never add it twice.
            // panel1 is removed from plMidMid in every case.
            if (plMidMid.Controls.Contains(panel9) == false)
            {
                plMidMid.Controls.Add(panel9);
            }
            plMidMid.Controls.Remove(panel1);
            // The connection is closed only when its socket reports it is connected.
            if (XmppCon.ClientSocket.Connected)
                XmppCon.Close();
        }
        private void setLoginPoint()
        {
            // Moves the login panel far down to y 3000 as well as hiding it, and puts the progress
            // panel at the origin. Refresh repaints at once so the progress panel shows before
            // OpenContent carries on.
            loging1.Location = new Point(0, 0);
            logIn1.Visible = false;
            logIn1.Location = new Point(0, 3000);
            loging1.Show();
            this.Refresh();
        }
        public void OpenContent()
        {
            // OpenContent may be called from another thread. In that case setLoginPoint runs
            // through Invoke, which waits for it to finish, while the rest of this method runs on
            // the calling thread either way.
            if (loging1.InvokeRequired)
            {
                openContent del = new openContent(setLoginPoint);
                loging1.Invoke(del);
            }
            else
            {

                setLoginPoint();

            }
           
            XmppCon.Server = code.FormAccess.ServerIp;
            XmppCon.Username = logIn1.cltUserName1.tbUserName.Text;
            // The password is kept DES-encoded on the connection; GetUrl decodes it again when it
            // builds web links.
            XmppCon.Password = Encrypt.DES.Encode(logIn1.tbPwd.Text);
            XmppCon.Resource = "CC";
            XmppCon.Priority = 10;
            XmppCon.Port = code.FormAccess.ServicePort;
            XmppCon.UseSSL = false;
            XmppCon.AutoResolveConnectServer = true;
            XmppCon.UseCompression = false;
            XmppCon.RegisterAccount = false;
            XmppCon.EnableCapabilities = true;
            XmppCon.ClientVersion = "1.0";
            XmppCon.Capabilities.Node = "http://www.ag-software.de/CC/caps";
            SetDiscoInfo();
            SaveSettings();
            // Each account gets its own folder under Users in the start-up directory, created on
            // its first login.
            DirectoryInfo di = new DirectoryInfo(Application.StartupPath + "/Users/" + XmppCon.Username);
            if (!di.Exists)
                di.Create();

            // The per-user msg.db is seeded once by copying the template msg.db from the start-up
            // directory. If the copy fails, the program shows the stack trace, closes the
            // connection and exits without opening.
            if (!File.Exists(Application.StartupPath + "/Users/" + XmppCon.Username + "/msg.db"))
            {
                try { File.Copy(Application.StartupPath + "/msg.db", Application.StartupPath + "/Users/" + XmppCon.Username + "/msg.db"); }
                catch (Exception ex)
                {
                    System.Windows.Forms.MessageBox.Show("程序出错！" + ex.StackTrace);
                    XmppCon.Close();
                    Application.Exit();
                    return;
                }
            }
            // Open only starts connecting; the outcome arrives later through XmppCon's events, not
            // as a return value.
            XmppCon.Open();

        }
        private void frmDefault_Load(object sender, EventArgs e)
        {
            // Mono raises Load again when the handle is re-made (ShowInTaskbar): the window goes back
            // to its place and keeps its state.
            if (!RecreatingHandle) this.logIn1.Bind();
            // Puts the window against the right edge of the primary screen, centred vertically.
            // For example, a 1920x1080 screen and a 260x600 window give x 1660 and y 240.
            int x = Screen.PrimaryScreen.Bounds.Width - this.Width;
            int y = (Screen.PrimaryScreen.Bounds.Height - this.Height) / 2;
            this.SetDesktopLocation(x, y);
            // When the handle is recreated, only the position is reset. The panel reset below runs
            // only on a real load.
            if (RecreatingHandle) return;

            cmsStatus.Items.Clear();
            cmsRightMenu.Items.Clear();
            cmsRightMenu.Items.Add(tsmOpen);
            cmsRightMenu.Items.Add(tsmOut);
            panel1.Hide();
            panel9.Show();
            if (plMidMid.Controls.Contains(panel9) == false)
            {
                plMidMid.Controls.Add(panel9);
            }
            plMidMid.Controls.Remove(panel1);
            loging1.Hide();
            logIn1.Show();
           
        }

        private void picHeader_Click(object sender, EventArgs e)
        {
            // Reuses an open PersonalInfo window by sending APP_WPARAM_ACTIVE to its stored
            // handle. When the stored handle is -1, it creates the window, and reading its Handle
            // creates the native window so the same message can be sent.
            if (Config.ClassName.PersonalInfo != -1)
            {
                Win32.SendMessage((IntPtr)Config.ClassName.PersonalInfo, Config.Windows.APP_WPARAM_ACTIVE, 0, 1);
            }
            else
            {
                CC.Personal.PersonalInfo per = new CC.Personal.PersonalInfo(XmppCon, this);
                Win32.SendMessage(per.Handle, Config.Windows.APP_WPARAM_ACTIVE, 0, 1);
            }
          
            
            
        }

        private void picHeader_MouseLeave(object sender, EventArgs e)
        {
            // Gives the hide timer to FormAccess and marks the pointer as gone;
            // timerDisPDetails_Tick later hides the details popup.
            CC.code.FormAccess.time = timerDisPDetails;
            timerDisPDetails.Enabled = true;
            CC.code.FormAccess.isLeave = true;

        }
        private void picHeader_MouseHover(object sender, EventArgs e)
        {
            // The details popup is created again when it was never made or has been closed.
            if (frmuser == null || frmuser.IsDisposed)
                frmuser = new frmUserDetails(this);
            CC.code.FormAccess.isLeave = false;

            Point P = new Point();
            GetCursorPos(ref P);
            // When the main window sits closer to the left screen edge than the popup is wide, the
            // popup opens to the right of the window; otherwise it opens left of the avatar. For
            // example, Left 100 with a popup 300 wide gives Left + Width.
            if (Left < frmuser.Width)
                frmuser.Left = Left + Width;
            else
                frmuser.Left = Left + picHeader.Left - frmuser.Width;
            int height = Screen.PrimaryScreen.Bounds.Height;
            // When the popup would run past the bottom of the primary screen, its bottom is placed
            // 10 pixels below the screen's bottom; otherwise it aligns 10 pixels below the
            // avatar's top.
            if (Top + frmuser.Height > height)
            {
                frmuser.Top = height - frmuser.Height + 10;
            }
            else
            {
                frmuser.Top = Top + picHeader.Top + 10;
            }
            frmuser.SetDesktopLocation(frmuser.Left, frmuser.Top);
            // Shows the signed-in user's own details from the shared connection.
            frmuser.ShowDetail(FormAccess.xmlConn.MyJID, FormAccess.xmlConn);

        }

        private void picShop_MouseEnter(object sender, EventArgs e)
        {
            // The button images are loaded from the UI assembly's embedded resources on every
            // enter and leave: the A3 image while hovered and the A1 image otherwise.
            picShop.BackgroundImage = Image.FromStream(UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_kj_A3.gif"));
            picShop.Refresh();
        }

        private void picShop_MouseLeave(object sender, EventArgs e)
        {
            picShop.BackgroundImage = Image.FromStream(UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_kj_A1.gif"));
            picShop.Refresh();
        }

        private void picShop_Click(object sender, EventArgs e)
        {

            // GetUrl wraps the member page in the redirect page that carries the user's
            // credentials.
            CC.Common.Utils.OpenUrl(this.Handle, GetUrl(FormAccess.MemberUrl));
        }

        private void picManage_MouseEnter(object sender, EventArgs e)
        {
            picManage.BackgroundImage = Image.FromStream(UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_sz_A3.gif"));
            picManage.Refresh();
        }

        private void picManage_MouseLeave(object sender, EventArgs e)
        {

            picManage.BackgroundImage = Image.FromStream(UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_sz_A1.gif"));
            picManage.Refresh();
        }


        private void picManage_Click(object sender, EventArgs e)
        {
            // Same reuse-or-create pattern as picHeader_Click, applied to the system management
            // window.
            if (Config.ClassName.SystemManage != -1)
            {

                Win32.SendMessage((IntPtr)Config.ClassName.SystemManage, Config.Windows.APP_WPARAM_ACTIVE, 0, 1);
            }
            else
            {
                CC.manage.systemManage manage = new CC.manage.systemManage();
                Win32.SendMessage(manage.Handle, Config.Windows.APP_WPARAM_ACTIVE, 0, 1);
            }

        }

        #region 头部用户按钮
        private void picFriendList_Click(object sender, EventArgs e)
        {
            // Restores the width saved when a web page was opened, then marks it unsaved with -1.
            // When nothing was saved, Width is set to -1 here, and the 260 floor below corrects
            // it.
            ucMember1.Visible = false;
            friendList1.Visible = true;
            MinimumSize = new Size(260, 40);
            Width = friendListWidth;
            friendListWidth = -1;
            if (Width < 260)
            {
                Width = 260;
            }
            // Each header button passes its own index, 0 to 5, to SetImage.
            SetImage(0);
            

        }
        private void picMember_Click(object sender, EventArgs e)
        {

            ucMember1.lblTitle.Text = "商务中心";
            // The member page takes the user as UName, while the other pages below take it as
            // Name. The password is URL-encoded in every case.
            ucMember1.webBrowser1.Url = new Uri(code.FormAccess.WebUrl + "/chatweb/member.aspx?UName=" + XmppCon.Username + "&Pwd="+ System.Web.HttpUtility.UrlEncode(PassWord));
            // The width is saved only when nothing is saved yet. Moving between web pages
            // therefore keeps the friend-list width from before the first page, and
            // picFriendList_Click can restore it.
            if (friendListWidth == -1)
            {
                friendListWidth = Width;
              
            }
            friendList1.Hide();
            // Web pages need at least 360 pixels, while the friend list needs 260. The minimum is
            // raised before the width is widened.
            MinimumSize = new Size(360, 40);
            if (Width < 360)
            {
                Width = 360;
            }
            ucMember1.Show();
            SetImage(1);
        }
        private void picNews_Click(object sender, EventArgs e)
        {
            ucMember1.lblTitle.Text = "最新商机";
            ucMember1.webBrowser1.Url = new Uri(code.FormAccess.WebUrl + "/chatweb/News.aspx?Name=" + XmppCon.Username + "&Pwd=" + System.Web.HttpUtility.UrlEncode(PassWord));
            if (friendListWidth == -1)
            {
                friendListWidth = Width;
            }

            MinimumSize = new Size(360, 40);
            if (Width < 360)
            {
                Width = 360;
                
            }
            friendList1.Hide();
            ucMember1.Show();
            SetImage(2);
        }
        private void picActivity_Click(object sender, EventArgs e)
        {
            ucMember1.lblTitle.Text = "最新活动";
            ucMember1.webBrowser1.Url = new Uri(code.FormAccess.WebUrl + "/chatweb/Activity.aspx?Name=" + XmppCon.Username + "&Pwd=" + System.Web.HttpUtility.UrlEncode(PassWord));
            if (friendListWidth == -1)
            {
                friendListWidth = Width;
             
            }
            MinimumSize = new Size(360, 40);
            if (Width < 360)
            {
                Width = 360;
               
            }
            friendList1.Hide();
            ucMember1.Show();
            SetImage(3);
        }
        private void picWuliu_Click(object sender, EventArgs e)
        {

            ucMember1.lblTitle.Text = "物流专线信息";
           
            if (friendListWidth == -1)
            {
                friendListWidth = Width;
                
            }
            MinimumSize = new Size(360, 40);
            if (Width < 360)
            {
                Width = 360;
                
            }
            ucMember1.webBrowser1.Url = new Uri(code.FormAccess.WebUrl + "/chatweb/wuliu.aspx?Name=" + XmppCon.Username + "&Pwd=" + System.Web.HttpUtility.UrlEncode(PassWord));
            friendList1.Hide();
            ucMember1.Show();
            SetImage(4);
        }
        private void picJob_Click(object sender, EventArgs e)
        {
            ucMember1.lblTitle.Text = "人才信息";
            if (friendListWidth == -1)
            {
                friendListWidth = Width;
                
            }
            MinimumSize = new Size(360, 40);
            if (Width < 360)
            {
                Width = 360;
               
            }
            ucMember1.webBrowser1.Url = new Uri(code.FormAccess.WebUrl + "/chatweb/job.aspx?Name=" + XmppCon.Username + "&Pwd=" + System.Web.HttpUtility.UrlEncode(PassWord));
            friendList1.Hide();
            ucMember1.Show();
            SetImage(5);
        }
        #endregion
     
        private void lblAddFriend_MouseEnter(object sender, EventArgs e)
        {
            // On tab 1 of tcUserList the button shows the dl_tjsq images, and its click sends a
            // different message; the other tabs use the dl_tjhy images.
            if (friendList1.tcUserList.SelectedIndex != 1)
            {
                lblAddFriend.Image = Image.FromStream(UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_tjhy_A3.gif"));
                lblAddFriend.Refresh();
            }
            else
            {
                lblAddFriend.Image = Image.FromStream(UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_tjsq_A3.gif"));
                lblAddFriend.Refresh();
            }
        }

        private void lblAddFriend_MouseLeave(object sender, EventArgs e)
        {
            if (friendList1.tcUserList.SelectedIndex != 1)
            {
                lblAddFriend.Image = Image.FromStream(UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_tjhy_A1.gif"));
                lblAddFriend.Refresh();
            }
            else
            {
                lblAddFriend.Image = Image.FromStream(UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_tjsq_A1.gif"));
                lblAddFriend.Refresh();
            }
        }

        private void lblAddFriend_Click(object sender, EventArgs e)
        {
            // Searching needs a started session; otherwise the user only gets a prompt.
            if (XmppCon.XmppConnectionState != XmppConnectionState.SessionStarted)
            {
                MessageBox msg = new MessageBox("请您先登录服务器!");
                msg.ShowDialog();
            }
            else
            {
                if (friendList1.tcUserList.SelectedIndex != 1)
                {
                    // Reuses the open search window or creates one. The tab decides whether
                    // BussinessDistrictFind or BussinessDistrictHandle is sent as the message.
                    if (Config.ClassName.SeardUser != -1)
                    {
                        Win32.SendMessage((IntPtr)Config.ClassName.SeardUser, Config.ClassName.BussinessDistrictFind, 0, 0);
                    }
                    else
                    {
                        CC.frmSeardUser frm = new frmSeardUser(this);
                        Win32.SendMessage(frm.Handle, Config.ClassName.BussinessDistrictFind, 0, 0);
                    }
                }
                else
                {
                    if (Config.ClassName.SeardUser != -1)
                    {
                        Win32.SendMessage((IntPtr)Config.ClassName.SeardUser, Config.ClassName.BussinessDistrictHandle, 0, 0);
                    }
                    else
                    {
                        CC.frmSeardUser frm = new frmSeardUser(this);
                        Win32.SendMessage(frm.Handle, Config.ClassName.BussinessDistrictHandle, 0, 0);
                    }
                }
            }
        }

        private void lblMsgLog_MouseEnter(object sender, EventArgs e)
        {
            lblMsgLog.Image = Image.FromStream(UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_xxjl_A3.gif"));
            lblMsgLog.Refresh();
        }

        private void lblMsgLog_MouseLeave(object sender, EventArgs e)
        {
            lblMsgLog.Image = Image.FromStream(UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_xxjl_A1.gif"));
            lblMsgLog.Refresh();
        }
        private void lblMsgLog_Click(object sender, EventArgs e)
        {
            // A new log window is created when none exists or the last one was closed; otherwise
            // the existing one is shown again.
            if (frmmsglog == null)
            {
                frmmsglog = new frmSendMsgLog(XmppCon);

            }
            else if (frmmsglog.IsDisposed)
            {
                frmmsglog = new frmSendMsgLog(XmppCon);
            }
            frmmsglog.Show();
        }

        private void btnHide_Click(object sender, EventArgs e)
        {
            // Toggles the side bar panel3 between hidden at width 0 and shown at width 32, and
            // swaps the arrow image and tooltip to match.
            if (panel3.Visible)
            {
                panel3.Width = 0;
                panel3.Hide();   
                btnHide.Image = Image.FromStream(UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.d_ycxs2.gif"));
                toolTip1.SetToolTip(btnHide, "展开侧边栏");
                
            }
            else
            {
                panel3.Width = 32;
                panel3.Show();
                btnHide.Image = Image.FromStream(UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.d_ycxs.gif"));
                toolTip1.SetToolTip(btnHide, "收起侧边栏");
            }
            Refresh();
        }
        private void timelog_Tick(object sender, EventArgs e)
        {
        }

        private void notifyIcon1_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                ShowForm();
            }
        }
        private void timeNoti_Tick(object sender, EventArgs e)
        {
            // Once no unread messages remain, the timer stops and the tray goes back to the normal
            // icon.
            if (FormAccess.NoReadMsg.Count <= 0)
            {

                timeNoti.Stop();
                timeNoti.Enabled = false;
                notifyIcon1.Icon = new System.Drawing.Icon(GetIcon());
            }
            else
            {
                // blinkOn flips on every tick. The tray alternates between a message icon and the
                // normal icon; the message icon is i<headernum>.ico when headernum is set and the
                // generic notification icon otherwise.
                if (blinkOn)
                {
                    if (headernum != "" && headernum != "-1")
                        notifyIcon1.Icon = new System.Drawing.Icon(Application.StartupPath + "/icon/i" + headernum + ".ico");
                    else
                        notifyIcon1.Icon = new System.Drawing.Icon(Application.StartupPath + "/icon/xttz16X16.ico");
                    blinkOn = false;
                }
                else
                {
                    notifyIcon1.Icon = new System.Drawing.Icon(GetIcon());
                    blinkOn = true;
                }

                // After the flip, ticks with blinkOn true give friend nodes their own image from
                // SetUserIndex, and the other ticks give them 53. Contact nodes therefore blink
                // opposite to the tray icon.
                int imageIndex = 53;
                if (FormAccess.NoReadMsg.Count > 0)
                {
                    // The loop runs over a copy of the unread list, because entries are removed
                    // from it inside the loop.
                    foreach (KeyValuePair<string, object> item in new List<KeyValuePair<string, object>>(FormAccess.NoReadMsg))
                    {
                        agsXMPP.protocol.client.Message unread = (agsXMPP.protocol.client.Message)item.Value;

                        // Only messages of type "1" or "0" take part in the blinking.
                        if (unread.MsgType == "1" || unread.MsgType == "0")
                        {

                            // Roster entries are keyed by the bare user name plus "@localhost".
                            RosterNode node = friendList1.rosterControl.GetItem(new Jid(unread.From.User + "@localhost"));

                            if (blinkOn)
                            {
                                if (FormAccess.FriendList.ContainsKey(unread.From.User))
                                {
                                    RosterItem ri = (RosterItem)FormAccess.FriendList[unread.From.User];

                                    imageIndex = SetUserIndex(ri, true);
                                }
                            }
                            if (node != null)
                            {
                                node.ImageIndex = imageIndex;
                                node.SelectedImageIndex = imageIndex;

                                if (node.Parent != null)
                                {
                                    // A collapsed group blinks with its member: on 53 ticks its
                                    // text is blanked to spaces, and on the others it shows
                                    // Name[online/total]. An expanded group whose text was left
                                    // blank gets its label back.
                                    if (!node.Parent.IsExpanded)
                                    {
                                        if (imageIndex == 53)
                                        {
                                            node.Parent.Text = "                ";
                                        }
                                        else
                                        {
                                            node.Parent.Text = node.Parent.Name + "[" + ((RosterNode)node.Parent).OnLinesCount + "/" + node.Parent.Nodes.Count + "]";
                                        }

                                    }
                                    else
                                    {
                                        if (node.Parent.Text == "                ")
                                        { node.Parent.Text = node.Parent.Name + "[" + ((RosterNode)node.Parent).OnLinesCount + "/" + node.Parent.Nodes.Count + "]"; }
                                    }
                                }

                                // Entries for the same user in the recent list, found by key
                                // through all levels, blink with the same image.
                                TreeNode[] recentNodes = friendList1.tvRecent.Nodes.Find(unread.From.User, true);
                                if (recentNodes.Length > 0)
                                {
                                    foreach (TreeNode recentNode in recentNodes)
                                    {
                                        recentNode.ImageIndex = imageIndex;
                                        recentNode.SelectedImageIndex = imageIndex;
                                    }
                                }

                            }
                            else
                            {
                                // A type "1" message whose sender has no node in the roster tree
                                // is dropped from the unread list; type "0" messages are kept.
                                if (unread.MsgType == "1")
                                {
                                    FormAccess.NoReadMsg.Remove(item.Key);
                                }
                            }
                        }
                    }
                }
            }

        }
        /// <summary>
        /// 隐藏好友详细
        /// </summary>
        public void DetailHide()
        {
            // Any exception from hides is swallowed, so a missing or closed details window is
            // simply ignored.
            try
            {
                this.frmuser.hides();

            }
            catch
            {

            }
        }

        private void timerDisPDetails_Tick(object sender, EventArgs e)
        {
            // The timer fires once: it stops itself, hides the popup and marks the pointer as
            // having left.
            timerDisPDetails.Stop();
            if (this.frmuser != null)
            {
                // When the popup belongs to another thread, the hide goes through Invoke to
                // DetailHide; otherwise it is done directly.
                if (this.frmuser.InvokeRequired)
                {
                    AnyFrnDetailsHide del = new AnyFrnDetailsHide(DetailHide);
                    this.Invoke(del);
                }
                else
                {
                    this.frmuser.Hide();
                }
            }
            timerDisPDetails.Enabled = false;
            CC.code.FormAccess.isLeave = true;


        }

        private void lblUserName_Click(object sender, EventArgs e)
        {
            Point p = new Point();
            GetCursorPos(ref p);
            // Opens the status menu at the cursor's screen position.
            cmsStatus.Show(p);

        }

        public string GetUrl(string returnUrl)
        {
            // DES-decodes the stored password and passes it to Functions.EPas with "md5" and 16.
            // It URL-encodes the user name, that result and the target URL into the redirect
            // page's query.
            return code.FormAccess.WebUrl + "/chatweb/ReturnUrl.aspx?UName=" + System.Web.HttpUtility.UrlEncode(XmppCon.Username) + "&Pwd=" + System.Web.HttpUtility.UrlEncode(Functions.EPas("md5", Encrypt.DES.Decode(XmppCon.Password), 16)) + "&ReturnUrl=" + System.Web.HttpUtility.UrlEncode(returnUrl);
            
        }

        #region 好友列表菜单事件

        /// <summary>
        /// 点击查看
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tmsLookInfo_Click(object sender, EventArgs e)
        {
            if (FormAccess.xmlConn.XmppConnectionState != XmppConnectionState.SessionStarted)
            {
                MessageBox msg = new MessageBox("请您先登录服务器!");
                msg.ShowDialog();
            }
            else
            {
                // PersonalForms maps a user name to an open info window's handle. An existing
                // window gets message -100; a new one is registered before it is shown.
                if (Util.PersonalForms.ContainsKey(RiFriend.UserName))
                {
                    Win32.SendMessage((IntPtr)Util.PersonalForms[RiFriend.UserName], -100, 0, 0);
                }
                else
                {
                    CC.Personal.FriendPersonal per = new CC.Personal.FriendPersonal(XmppCon, RiFriend.UserName);
                    Util.PersonalForms.Add(RiFriend.UserName, per.Handle);
                    per.Show();

                }

            }
        }

        /// <summary>
        /// 添加好友
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmAddFriend_Click(object sender, EventArgs e)
        {
            if (FormAccess.xmlConn.XmppConnectionState != XmppConnectionState.SessionStarted)
            {
                MessageBox msg = new MessageBox("请您先登录服务器!");
                msg.ShowDialog();
            }
            else
            {
                UserObj userObj = new UserObj(RiFriend.UserName, RiFriend.Header, RiFriend.UserId);
                // Only an IsValidate of "1" asks the user for a verification message; any other
                // value adds the friend without one.
                fgroup f = new fgroup(userObj, RiFriend.IsValidate == "1" ? true : false);
                f.StartPosition = FormStartPosition.CenterScreen;
                f.Show();
            }
        }

        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
       private void cmsSendMsg_Click(object sender, EventArgs e)
        {
            // This is the only action in this region that checks RiFriend for null before using
            // it.
            if (RiFriend != null)
            {
                OpenMsgWin(RiFriend.UserName);
            }
        }

        /// <summary>
        /// 移到黑名单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmAddBack_Click(object sender, EventArgs e)
        {
            if (XmppCon.XmppConnectionState != XmppConnectionState.SessionStarted)
            {
                MessageBox msg = new MessageBox("请您先登录服务器!");
                msg.ShowDialog();
            }
            else
            {
                MsgConfimBox msb = new MsgConfimBox("确定要将" + RiFriend.UserName + "加入到黑名单吗?");
                msb.TitleName = "删除好友";
                if (msb.ShowDialog() == DialogResult.OK)
                {
                    // Sends a "MoveToBack" field with GroupId "81" as a get IQ, whereas fgroup's
                    // add-friend request uses set. The same "81" is then stored in the local
                    // message store.
                    IQ iq = null;
                    iq = new agsXMPP.protocol.iq.search.SearchIq();

                    Data data = new Data(XDataFormType.submit);

                    Field field = new Field("sh", "MoveToBack", FieldType.Jid);
                    field.Value = RiFriend.UserName;
                    field.GroupId = "81";

                    data.AddField(field);

                    ((agsXMPP.protocol.iq.search.SearchIq)iq).Query.Data = data;
                    iq.To = FormAccess.xmlConn.MyJID;
                    iq.Type = agsXMPP.protocol.client.IqType.get;
                    FormAccess.xmlConn.Send(iq);
                    CC.Common.msgFriend mf = new CC.Common.msgFriend(System.Windows.Forms.Application.StartupPath, FormAccess.auth.Username);
                    mf.updateGroup(RiFriend.UserName, "81");
                    // No longer a stranger: the next login finds the user in the blacklist only.
                    new CC.Common.friend(Application.StartupPath, XmppCon.Username).del("82", RiFriend.UserId);

                    // Removes the contact's node under the trimmed name, then re-adds the cached
                    // roster item so it reappears under the renamed group.
                    friendList1.rosterControl.RemoveRosterItem(new Jid(RiFriend.UserName.Trim() + "@localhost"));

                    if (FormAccess.FriendList.ContainsKey(RiFriend.UserName))
                    {
                        RosterItem ri = FormAccess.FriendList[RiFriend.UserName] as RosterItem;
                        // Renames the item's first group in place, so the item must carry at least
                        // one group.
                        ri.GetGroups().Item(0).Name = "黑名单";
                        friendList1.rosterControl.AddRosterItem(ri, XmppCon.Username);
                    }
                }
            }
        }
        /// <summary>
        /// 删除好友
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tmsRemoveGroup_Click(object sender, EventArgs e)
        {
            if (FormAccess.xmlConn.XmppConnectionState != XmppConnectionState.SessionStarted)
            {
                MessageBox msg = new MessageBox("请您先登录服务器!");
                msg.ShowDialog();
            }
            else
            {

                MsgConfimBox msb = new MsgConfimBox("确定完全删除好友" + RiFriend.UserName + "?");
                msb.TitleName = "删除好友";
                if (msb.ShowDialog() == DialogResult.OK)
                {
                    // Deletes the friend only on the client: from the local friend store under
                    // "82", from the roster tree and from FriendList. No request is sent to the
                    // server here.
                    CC.Common.friend f = new CC.Common.friend(Application.StartupPath, XmppCon.Username);
                    f. del("82", RiFriend.UserId);
                    friendList1.rosterControl.RemoveRosterItem(new Jid(RiFriend.UserName.Trim() + "@localhost"));
                    if (FormAccess.FriendList.ContainsKey(RiFriend.UserName))
                    {
                        FormAccess.FriendList.Remove(RiFriend.UserName);
                    }

                }
            }

        }

        #endregion
    }
}
