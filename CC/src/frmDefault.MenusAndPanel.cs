/*
 * Handles the main window's tray, status and friend right-click menus, the hover images of the
 * navigation pictures, and logout and exit. Most friend actions act on RiFriend, the friend that
 * was right-clicked. They check first that the XMPP stream is Bound. They then send a search IQ
 * that carries a submitted data form to the server, and make the same change in the local
 * msgFriend store, the roster tree and the shared FormAccess dictionaries. Status changes set
 * DefaultLogin, call SendPresn, then rebuild the tray icon from GetIcon. LogOut tears the session
 * down to the login panel, while tsmOut ends the application.
 */
using System;

using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Timers;
using System.Windows.Forms;
using agsXMPP;
using agsXMPP.net;
using agsXMPP.protocol.client;
using agsXMPP.protocol.iq.vcard;
using agsXMPP.protocol.x.data;
using CC.code;
using CC.Common;
using CC.Config;
using CC.Personal;
using CC.UI.Forms;
using static CC.UI.Shared;
using IMLibrary;
using Message = agsXMPP.protocol.client.Message;

namespace CC
{
    public partial class frmDefault : ParentDefault
    {
        /// <summary>
        /// 查看连锁店资料
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tmsLookLinkInfo_Click(object sender, EventArgs e)
        {
            // The detail form needs a bound stream, so when the user is not logged in only an
            // alert is shown and nothing else happens.
            if (FormAccess.xmlConn.XmppConnectionState != XmppConnectionState.Bound)
            {
                msgbox.MessageBox alert=new msgbox.MessageBox("请您先登录服务器!");
                alert.ShowDialog();
                return;
            }
            // Util.PersonalForms maps a username to the handle of its detail window, so a repeat
            // click messages that window instead of opening a second one. Reading detail.Handle
            // creates the window handle, so the entry is registered before Show runs.
            if (Util.PersonalForms.ContainsKey(RiFriend.UserName))
            {
                Win32.SendMessage((IntPtr)Util.PersonalForms[RiFriend.UserName], -100, 0, 0);
            }
            else
            {
                FriendPersonal detail = new FriendPersonal(XmppCon, RiFriend.UserName);
                Util.PersonalForms.Add(RiFriend.UserName, detail.Handle);
                detail.Show();
            }
        }
        /// <summary>
        /// 隐身
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmStealth_Click(object sender, EventArgs e)
        {
            // DefaultLogin is set before SendPresn and GetIcon are called; the offline item and
            // toolStripMenuItem7 use the same order.
            DefaultLogin = (int) CC.Show.StealthShow;
            SetLblName(sender as ToolStripMenuItem);
            SendPresn();
            notifyIcon1.Icon = new Icon(GetIcon());
        }
        /// <summary>
        /// 离线
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmOffline_Click(object sender, EventArgs e)
        {
            // Only the presence and the tray icon change here; the connection stays open, unlike
            // in LogOut.
            DefaultLogin = (int) CC.Show.OfflineShow;
            SetLblName(sender as ToolStripMenuItem);
            SendPresn();
            notifyIcon1.Icon = new Icon(GetIcon());
        }
        /// <summary>
        /// 打开
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmOpen_Click(object sender, EventArgs e)
        {
            // Restores the window from the tray or from minimized, because the exit dialog's
            // cancel path minimizes and hides it.
            Visible = true; //访问这个窗口
            if (WindowState == FormWindowState.Minimized) //如果是最小化，恢复
                WindowState = FormWindowState.Normal;
            // Clamps a window that sits above the screen edge back to the top; for example Top
            // -300 becomes 0, while Top 50 is left alone.
            if (!(Top > 0))
                Top = 0;
            Activate();
            // Turns auto-docking back on; frmDefault_Deactivate switches it off whenever the
            // window loses focus.
            autoDockManage1.IsActive = true;
        }
        /// <summary>
        /// 注销
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmOff_Click(object sender, EventArgs e)
        {
            // Logging off keeps the process running and returns to the login panel; tsmOut is the
            // handler that ends the application.
            LogOut();
        }
        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmOut_Click(object sender, EventArgs e)
        {
            // config.LogOut selects between a path that asks for confirmation and a silent path.
            // In the confirming path, a cancel on the first dialog only sends the window to the
            // tray.
            if (config.LogOut)
            {
                //如果退出提示，弹出提示窗口
                msgbox.LoginOut alert = new msgbox.LoginOut();
                if (alert.ShowDialog() == DialogResult.OK)
                {
                    // When Rereplease still has buy or sale re-sends running, a second
                    // confirmation is needed; declining returns with the connection and timers
                    // untouched.
                    if (Rereplease.IsBuy || Rereplease.IsSale)
                    {
                        msgbox.MsgConfimBox msg = new msgbox.MsgConfimBox("您的信息还在重发中,退出后将停止重发,是否马上退出");
                        if (msg.ShowDialog() != DialogResult.OK)
                            return; //确认是否退出
                    }
                    WindowState = FormWindowState.Minimized;
                    // The offline step runs only when the user's msg.db exists, for example
                    // StartupPath/Users/u1/msg.db for user u1. Without the file, the connection is
                    // still closed and the app still exits, but no offline presence is sent.
                    if (File.Exists(Application.StartupPath + "/Users/" + XmppCon.Username + "/msg.db"))
                    {
                        //如果是退出系统，将设置为离线
                        UserInfo user = new UserInfo(Application.StartupPath);
                        user.LogOut(XmppCon.Username);
                        DefaultLogin = (int) CC.Show.OfflineShow;
                        SendPresn();
                    }
                    // SendPresn runs before Close, while the stream is still open. After Close, a
                    // "Close" ImageMsg goes out over the separate clientScoket so that channel is
                    // told as well.
                    XmppCon.Close(); //关闭服务器链接
                    agsXMPP.image.ImageMsg imagemsg = new agsXMPP.image.ImageMsg();
                    imagemsg.SendId = XmppCon.Username;
                    imagemsg.MsgHeader = "Close";
                    FormAccess.clientScoket.Send(imagemsg.msgBytes);
                    Application.Exit(); //退出应用系统

                }
                else
                {
                    // Declining the exit dialog leaves the session logged in and only hides the
                    // window; tsmOpen brings it back.
                    WindowState = FormWindowState.Minimized;
                    Hide();
                }
            }
            else
            {
                //如果退出不提示，直接退出
                if (!string.IsNullOrEmpty(XmppCon.Username) && File.Exists(Application.StartupPath + "/Users/" + XmppCon.Username + "/msg.db"))
                {
                    if (Rereplease.IsBuy || Rereplease.IsSale)
                    {
                        msgbox.MsgConfimBox msg = new msgbox.MsgConfimBox("您的信息还在重发中,退出后将停止重发,是否马上退出");
                        if (msg.ShowDialog() != DialogResult.OK)
                            return; //确认是否退出
                    }
                    WindowState = FormWindowState.Minimized;
                    //如果是退出系统，将设置为离线
                    UserInfo user = new UserInfo(Application.StartupPath);
                    user.LogOut(XmppCon.Username);
                    DefaultLogin = (int) CC.Show.OfflineShow;
                    SendPresn();
                    XmppCon.Close(); //关闭服务器链接
                    agsXMPP.image.ImageMsg imagemsg = new agsXMPP.image.ImageMsg();
                    imagemsg.SendId = XmppCon.Username;
                    imagemsg.MsgHeader = "Close";
                    FormAccess.clientScoket.Send(imagemsg.msgBytes);
                    Application.Exit(); //退出应用系统
                }
                else
                {
                    // ExitThread ends only this thread's message loop, whereas the other branches
                    // call Application.Exit after their network messages.
                    Application.ExitThread();
                }
            }
        }
        /// <summary>
        /// 右击发送消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmSendMsg_Click(object sender, EventArgs e)
        {
            // The null check keeps the handler silent when no friend was right-clicked.
            if (RiFriend != null)
            {
                OpenMsgWin(RiFriend.UserName);
            }
        }
        /// <summary>
        /// 查看网店
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmInWeb_Click(object sender, EventArgs e)
        {
            // UserType "0" or "2" picks the first address pattern and any other value picks the
            // second; both put the friend's username in the host name.
            if (RiFriend.UserType == "0" || RiFriend.UserType == "2")
                //打开网店升级中心
                Utils.OpenUrl(Handle, "http://" + RiFriend.UserName + ".ce.shop-portal.example/shop");
            else
                //打开网店展示中心
                Utils.OpenUrl(Handle, "http://" + RiFriend.UserName + ".cn.shop-portal.example/template/");
        }
        /// <summary>
        /// 查看聊天记录
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmLookMsgLog_Click(object sender, EventArgs e)
        {
            //要查看聊天记录的好友username
            FormAccess.showMsgUName = RiFriend.UserName;
            // The log window's constructor takes only the connection, so the friend to show is
            // passed through FormAccess.showMsgUName, which is set first. A value other than -1 in
            // ClassName.MessageLog is treated as the handle of an open log window.
            if (ClassName.MessageLog != -1) //判断该窗口是否已经打开
            {
                Win32.SendMessage((IntPtr) ClassName.MessageLog, Windows.APP_WPARAM_ACTIVE, 0, 1);
            }
            else
            {
                frmSendMsgLog form = new frmSendMsgLog(FormAccess.xmlConn); 
                Win32.SendMessage((IntPtr) ClassName.MessageLog, Windows.APP_WPARAM_ACTIVE, 0, 1); //打开窗口
            }
        }
        /// <summary>
        /// 删除好友
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmDeleteFriend_Click(object sender, EventArgs e)
        {
            // Deleting needs a bound stream because the removal is carried out by a server
            // request.
            if (XmppCon.XmppConnectionState != XmppConnectionState.Bound)
            {
                msgbox.MessageBox alert=new msgbox.MessageBox("请您先登录服务器!");
                alert.ShowDialog();
                return;
            }
            msgbox.MsgConfimBox msg = new msgbox.MsgConfimBox("确定完全删除好友" + RiFriend.UserName + "?");
            msg.TitleName = "删除好友";
            if (msg.ShowDialog() == DialogResult.OK)
            {
                // The server action is encoded as a search IQ of type set, holding a submitted
                // data form with one field built from "sh" and "delFriend" and the friend's
                // username as its value. It is addressed to the user's own JID.
                agsXMPP.protocol.iq.search.SearchIq search = new agsXMPP.protocol.iq.search.SearchIq();
                Data data = new Data(XDataFormType.Submit);
                Field field = new Field("sh", "delFriend", FieldType.TextMulti);
                field.Value = RiFriend.UserName;
                data.AddField(field);
                search.Query.Data = data;
                search.To = FormAccess.xmlConn.MyJID;
                search.Type = IqType.set;
                // The request is sent without waiting for a reply, and the local cleanup below
                // runs at once, whatever the server does.
                FormAccess.xmlConn.Send(search);
                //删除本地friend
                msgFriend friend = new msgFriend(Application.StartupPath, XmppCon.Username);
                friend.delFriend(RiFriend.UserName);
                // The roster JID is the trimmed username plus "@localhost", so " u1 " maps to
                // u1@localhost.
                friendList1.rosterControl.RemoveRosterItem(new Jid(RiFriend.UserName.Trim() + "@localhost"));
                // Removing the user from both shared dictionaries takes them out of friend lookups
                // and the online list as well.
                if (FormAccess.FriendList.ContainsKey(RiFriend.UserName))
                {
                    FormAccess.FriendList.Remove(RiFriend.UserName);
                }

                if (FormAccess.onLineUser.ContainsKey(RiFriend.UserName))
                {
                    FormAccess.onLineUser.Remove(RiFriend.UserName);
                }
            }
        }
        /// <summary>
        /// 加入到黑名单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tsmMoveToBlack_Click(object sender, EventArgs e)
        {
            if (XmppCon.XmppConnectionState != XmppConnectionState.Bound)
            {
                msgbox.MessageBox alert=new msgbox.MessageBox("请您先登录服务器!");
                alert.ShowDialog();
                return;
            }
            msgbox.MsgConfimBox msg = new msgbox.MsgConfimBox("确定要将" + RiFriend.UserName + "加入到黑名单吗?");
            msg.TitleName = "删除好友";
            if (msg.ShowDialog() == DialogResult.OK)
            {
                agsXMPP.protocol.iq.search.SearchIq search = new agsXMPP.protocol.iq.search.SearchIq();
                Data data = new Data(XDataFormType.Submit);
                // This request uses a single-line field with GroupId "81". The same id is written
                // to the local store and to the roster item below, so the server, the disk and the
                // tree all agree.
                Field field = new Field("sh", "MoveToBack", FieldType.TextSingle);
                field.Value = RiFriend.UserName;
                field.GroupId = "81";
                data.AddField(field);
                search.Query.Data = data;
                search.To = FormAccess.xmlConn.MyJID;
                search.Type = IqType.set;
                FormAccess.xmlConn.Send(search);
                //更新本地friend分组
                msgFriend friend = new msgFriend(Application.StartupPath, FormAccess.auth.Username);
                friend.updateGroup(RiFriend.UserName, "81");
                // The node is removed from its current group and then, if the friend is in
                // FriendList, added back under the renamed group. If the friend is missing from
                // FriendList, it only disappears from the tree.
                friendList1.rosterControl.RemoveRosterItem(new Jid(RiFriend.UserName.Trim() + "@localhost"));
                if (FormAccess.FriendList.ContainsKey(RiFriend.UserName))
                {
                    agsXMPP.protocol.iq.roster.RosterItem rosterItem = (agsXMPP.protocol.iq.roster.RosterItem)(FormAccess.FriendList[RiFriend.UserName]);
                    // Only the first group is changed, so Item(0) requires the roster item to
                    // carry at least one group.
                    rosterItem.GetGroups().Item(0).Name = "黑名单";
                    rosterItem.GetGroups().Item(0).Id = "81";
                    friendList1.rosterControl.AddRosterItem(rosterItem, XmppCon.Username);
                }
            }
        }
        /// <summary>
        /// 自己的隐身
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripMenuItem7_Click(object sender, EventArgs e)
        {
            // This is the user's own stealth item. It sets the label text and the status image,
            // then clears the images on the menu so that only the clicked item keeps a marker.
            lblUserName.Text = "  " + XmppCon.Username + " - 隐身";
            lblUserName.Image = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Status.zxzt_ys.gif"));
            lblUserName.ImageAlign = ContentAlignment.MiddleLeft;
            for (int i = 0; i < cmsStatus.Items.Count; i++)
            {
                // The exact type comparison skips separators, which have no image to clear.
                if (!(cmsStatus.Items[i].GetType() == typeof(ToolStripSeparator)))
                {
                    cmsStatus.Items[i].Image = null;
                }
            }
            ToolStripMenuItem toolItem = sender as ToolStripMenuItem;
            toolItem.Image = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.szl_dh.png"));
            DefaultLogin = (int)CC.Show.StealthShow;
            SendPresn();
            notifyIcon1.Icon = new Icon(GetIcon());
        }
        /// <summary>
        /// 定时获取群消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timeGetGroupMsg_Tick(object sender, EventArgs e)
        {
            // Runs only while logged in (loginState 0). If the stream is not bound, the tick tries to
            // reconnect and sends nothing; only a later tick, after binding, polls.
            if (loginState == 0)
            {
                if (XmppCon.XmppConnectionState != XmppConnectionState.Bound)
                {
                    XmppCon.Open();
                }
                else
                {
                    //获取消息
                    Message pollMsg = new Message();
                    // A chat message that carries only SenderId, with no body, is what each tick
                    // sends to fetch messages.
                    pollMsg.Type = MessageType.chat;
                    pollMsg.SenderId = XmppCon.Username;
                    XmppCon.Send(pollMsg);
                    //获取小区
                    IQ iqd = new IQ();
                    // A second request goes out on every polling tick: an IQ set whose query is a
                    // BusinessDistrict element.
                    iqd.Query = new agsXMPP.protocol.iq.businessdistrict.BusinessDistrict();
                    iqd.Type = IqType.set;
                    XmppCon.Send(iqd);
                }
            }
        }
        private void lblSig_Click(object sender, EventArgs e)
        {

        }
        private void lblUserName_Click_1(object sender, EventArgs e)
        {
            // GetCursorPos fills p with screen coordinates, and ContextMenuStrip.Show(Point)
            // expects screen coordinates, so the status menu opens at the mouse.
            Point p = Point.Empty;
            GetCursorPos(ref p);
            cmsStatus.Show(p);
        }
        /// <summary>
        /// 简讯模块微动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void picNews_MouseEnter(object sender, EventArgs e)
        {
            // Each navigation picture uses three images. _A3 is shown on hover. On leave, _A2 is
            // shown when SelNum equals the picture's index and _A1 otherwise. The indexes are
            // friend list 0, member 1, news 2, activity 3, picWuliu 4 and job 5.
            picNews.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_zxsj_A3.gif"));
        }
        private void picNews_MouseLeave(object sender, EventArgs e)
        {
            // For example, with SelNum 2 the news picture goes back to A2 when the mouse leaves,
            // and with SelNum 0 it goes back to A1.
            if (SelNum == 2)
                picNews.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_zxsj_A2.gif"));
            else
                picNews.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_zxsj_A1.gif"));
        }
        private void picFriendList_MouseEnter(object sender, EventArgs e)
        {
            picFriendList.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_hy_A3.gif"));
        }
        private void picFriendList_MouseLeave(object sender, EventArgs e)
        {
            // SelNum 0 marks the friend list as the selected panel.
            if (SelNum == 0)
            {
                picFriendList.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_hy_A2.gif"));
            }
            else
            {
                picFriendList.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_hy_A1.gif"));
            }
        }
        private void picMember_MouseLeave(object sender, EventArgs e)
        {
            // SelNum 1 marks the member panel as the selected one.
            if (SelNum == 1)
                picMember.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_swzx_A2.gif"));
            else
                picMember.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_swzx_A1.gif"));
        }
        private void picMember_MouseEnter(object sender, EventArgs e)
        {
            picMember.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_swzx_A3.gif"));
        }
        private void picWuliu_MouseEnter(object sender, EventArgs e)
        {
            picWuliu.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_wl_A3.gif"));
        }
        private void picWuliu_MouseLeave(object sender, EventArgs e)
        {
            // SelNum 4 marks picWuliu as the selected one.
            if (SelNum == 4)
            {
                picWuliu.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_wl_A2.gif"));
            }
            else
                picWuliu.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_wl_A1.gif"));
        }
        private void picJob_MouseEnter(object sender, EventArgs e)
        {
            picJob.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_rc_A3.gif"));
        }
        private void picJob_MouseLeave(object sender, EventArgs e)
        {
            // SelNum 5 marks the job panel as the selected one.
            if (SelNum == 5)
            {
                picJob.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_rc_A2.gif"));
            }
            else
            {
                picJob.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_rc_A1.gif"));
            }
        }
        private void picActivity_MouseEnter(object sender, EventArgs e)
        {
            picActivity.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_zxhd_A3.gif"));
        }
        private void picActivity_MouseLeave(object sender, EventArgs e)
        {
            // SelNum 3 marks the activity panel as the selected one.
            if (SelNum == 3)
                picActivity.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_zxhd_A2.gif"));
            else
                picActivity.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_zxhd_A1.gif"));
        }

        private void tcUserList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Tab index 1 gives lblAddFriend the dl_tjsq image; every other tab, including 0,
            // gives it the dl_tjhy image.
            if (friendList1.tcUserList.SelectedIndex == 1)
            {
                lblAddFriend.Image = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_tjsq_A1.gif"));
            }
            else
            {
                lblAddFriend.Image = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_tjhy_A1.gif"));
            }
        }
        private void picRepeat_Click(object sender, EventArgs e)
        {
            // A value other than -1 in ClassName.ReRelease is treated as the handle of an open
            // re-release window, which is activated. Otherwise a new form is created and bound.
            if (ClassName.ReRelease != -1)
            {
                Win32.SendMessage((IntPtr)ClassName.ReRelease, Windows.APP_WPARAM_ACTIVE, 0, 0);
            }
            else
            {
                CC.manage.ReRelease form = new CC.manage.ReRelease();
                form.Bind();
            }
        }
        private void tsmAddBackFriend_Click(object sender, EventArgs e)
        {
            if (FormAccess.xmlConn.XmppConnectionState != XmppConnectionState.Bound)
            {
                msgbox.MessageBox alert=new msgbox.MessageBox("请您先登录服务器!");
                alert.ShowDialog();
                return;
            }
            // The friend's validation flag becomes true only for the exact string "1"; any other
            // value, null included, gives false.
            fgroup form = new fgroup(new UserObj(RiFriend.UserName, RiFriend.Header, RiFriend.UserId), RiFriend.IsValidate == "1") { StartPosition = FormStartPosition.CenterScreen };
            form.Show();
        }
        private void tsmRemoveBackGroup_Click(object sender, EventArgs e)
        {
            if (XmppCon.XmppConnectionState != XmppConnectionState.Bound)
            {
                msgbox.MessageBox alert=new msgbox.MessageBox("请您先登录服务器!");
                alert.ShowDialog();
                return;
            }
            msgbox.MsgConfimBox msg = new msgbox.MsgConfimBox("确定完全删除好友" + RiFriend.UserName + "?");
            msg.TitleName = "删除好友";
            if (msg.ShowDialog() == DialogResult.OK)
            {
                // Sends the same server request and does the same local cleanup as
                // tsmDeleteFriend_Click.
                agsXMPP.protocol.iq.search.SearchIq search = new agsXMPP.protocol.iq.search.SearchIq();
                Data data = new Data(XDataFormType.Submit);
                Field field = new Field("sh", "delFriend", FieldType.TextMulti);
                field.Value = RiFriend.UserName;
                data.AddField(field);
                search.Query.Data = data;
                search.To = FormAccess.xmlConn.MyJID;
                search.Type = IqType.set;
                FormAccess.xmlConn.Send(search);
                //删除本地friend
                msgFriend friend = new msgFriend(Application.StartupPath, XmppCon.Username);
                friend.delFriend(RiFriend.UserName);
                friendList1.rosterControl.RemoveRosterItem(new Jid(RiFriend.UserName.Trim() + "@localhost"));
                if (FormAccess.FriendList.ContainsKey(RiFriend.UserName))
                {
                    FormAccess.FriendList.Remove(RiFriend.UserName);
                }
                if (FormAccess.onLineUser.ContainsKey(RiFriend.UserName))
                {
                    FormAccess.onLineUser.Remove(RiFriend.UserName);
                }
            }
        }
        private void tsmLookBackInfo_Click(object sender, EventArgs e)
        {
            if (FormAccess.xmlConn.XmppConnectionState != XmppConnectionState.Bound)
            {
                msgbox.MessageBox alert=new msgbox.MessageBox("请您先登录服务器!");
                alert.ShowDialog();
                return;
            }
            // This path does not register the window in Util.PersonalForms, so each click opens a
            // new detail window.
            FriendPersonal form = new FriendPersonal(XmppCon, RiFriend.UserName);
            form.Show();
        }
        private void picRepeat_MouseEnter(object sender, EventArgs e)
        {
            // This picture has no selected state, so leaving always restores A1.
            picRepeat.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.dl_xx_A3.gif"));
        }
        private void picRepeat_MouseLeave(object sender, EventArgs e)
        {
            picRepeat.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.dl_xx_A1.gif"));
        }
        /// <summary>
        /// 主界面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmDefault_ResizeBegin(object sender, EventArgs e)
        {
            // Repainting of the three friend lists is suspended while the window is dragged to a
            // new size. frmDefault_ResizeEnd must call EndUpdate on the same three controls, or
            // they stay frozen.
            friendList1.lvGroup.BeginUpdate();
            friendList1.rosterControl.treeView.BeginUpdate();
            friendList1.tvRecent.BeginUpdate();
        }
        private void frmDefault_ResizeEnd(object sender, EventArgs e)
        {
            friendList1.lvGroup.EndUpdate();
            friendList1.rosterControl.treeView.EndUpdate();
            friendList1.tvRecent.EndUpdate();
        }
        private void lblSig_TextChanged(object sender, EventArgs e)
        {

        }
        public void SetSigTip(string Sig)
        {
            // Shows the signature text as the hover tooltip of lblSig.
            toolTip1.SetToolTip(lblSig, Sig);
        }
        private void frmDefault_Deactivate(object sender, EventArgs e)
        {
            // Auto-docking is off while another window has focus; tsmOpen turns it back on.
            autoDockManage1.IsActive = false;
        }
        /// <summary>
        /// Updates a friend's online value and redraws that friend in the roster.
        /// </summary>
        public void UpdateOnLines(string username, string process)
        {
            if (FormAccess.FriendList.ContainsKey(username))
            {
                agsXMPP.protocol.iq.roster.RosterItem item = (agsXMPP.protocol.iq.roster.RosterItem)FormAccess.FriendList[username];
                if (item != null)
                {
                    // The old online value is read before it is overwritten and passed to
                    // AddRosterItem. For example, OnLine "0" changing to process "1" calls
                    // AddRosterItem(item, 0). A null OnLine converts to 0, and a non-numeric
                    // string makes Convert.ToInt32 throw FormatException.
                    int oldOnLine = Convert.ToInt32(item.OnLine);
                    item.OnLine = process;
                    friendList1.rosterControl.AddRosterItem(item, oldOnLine);
                }
            }

        }

        private void panel5_Paint(object sender, PaintEventArgs e)
        {

        }
        /// <summary>
        /// 右击发送消息
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tmsiSendMsg1_Click(object sender, EventArgs e)
        {
            // Behaves the same as tsmSendMsg_Click, for the second context menu.
            if (RiFriend != null)
            {
                OpenMsgWin(RiFriend.UserName);
            }
        }

        private void tsmiLookInfo1_Click(object sender, EventArgs e)
        {
            // Behaves the same as tsmLookLinkInfo_Click, including the single window per friend
            // through Util.PersonalForms.
            if (FormAccess.xmlConn.XmppConnectionState != XmppConnectionState.Bound)
            {
                msgbox.MessageBox alert=new msgbox.MessageBox("请您先登录服务器!");
                alert.ShowDialog();
                return;
            }
            if (Util.PersonalForms.ContainsKey(RiFriend.UserName))
            {
                Win32.SendMessage((IntPtr)Util.PersonalForms[RiFriend.UserName], -100, 0, 0);
            }
            else
            {
                FriendPersonal detail = new FriendPersonal(XmppCon, RiFriend.UserName);
                Util.PersonalForms.Add(RiFriend.UserName, detail.Handle);
                detail.Show();
            }
        }

        private void tsmiLookLogInfo_Click(object sender, EventArgs e)
        {
            //要查看聊天记录的好友username
            FormAccess.showMsgUName = RiFriend.UserName;
            // Behaves the same as tsmLookMsgLog_Click; the friend is handed over in
            // FormAccess.showMsgUName before the window is reached.
            if (ClassName.MessageLog != -1) //判断该窗口是否已经打开
            {
                Win32.SendMessage((IntPtr)ClassName.MessageLog, Windows.APP_WPARAM_ACTIVE, 0, 1);
            }
            else
            {
                frmSendMsgLog form = new frmSendMsgLog(FormAccess.xmlConn);
                Win32.SendMessage((IntPtr)ClassName.MessageLog, Windows.APP_WPARAM_ACTIVE, 0, 1); //打开窗口
            }
        }

        /// <summary>
        /// 退出的方法
        /// </summary>
        private void LogOut()
        {
            // The timers are stopped first, so polling, notification and detail ticks cannot fire
            // while the session is being torn down.
            timeGetGroupMsg.Enabled = false;
            timeGetGroupMsg.Stop();
            timeNoti.Stop();
            timeNoti.Enabled = false;
            timerDisPDetails.Stop();
            timerDisPDetails.Enabled = false;
            timeSuoPing.Stop();
            timeSuoPing.Enabled = false;
            autoDockManage1.DockForm = null;
            // Removes the message filter lm so it no longer sees application messages after
            // logout.
            System.Windows.Forms.Application.RemoveMessageFilter(lm);
            this.LocationChanged += null;
            this.SizeChanged += null;
            // The poll tick only acts when loginState is 0, so setting 2 keeps it idle even if the
            // timer fires again.
            loginState = 2;

            //重点:清空当前application library中所有窗体(除了自己)
            for (int index = Application.OpenForms.Count - 1; index >= 0; index--)
            {
                // The loop runs backward and re-checks the count on each pass, because closing one
                // form can close others, such as forms it owns, which shrinks OpenForms.
                if (index < Application.OpenForms.Count)
                {
                    if (Application.OpenForms[index] != this)
                    {
                        Application.OpenForms[index].Close();
                    }
                }
            }

            //离线清空所有启动键信息
            ClassName.Clear();
            // Together with ClassName.Clear, this empties the window-handle registry and the
            // re-send state, so a later login starts from scratch.
            Rereplease.Clear();
            // The status menu is emptied and the tray menu is rebuilt with only Open and Exit,
            // which are the only tray actions left while logged out.
            cmsStatus.Items.Clear();
            cmsRightMenu.Items.Clear();
            cmsRightMenu.Items.Add(tsmOpen);
            cmsRightMenu.Items.Add(tsmOut);
            FormAccess.NoReadMsg.Clear();
            timeNoti.Stop();
            // Switches the middle area from the session panel back to the login panel.
            loging1.Visible = false;
            logIn1.Visible = true;
            panel1.Hide();
            panel9.Show();
            // panel9 is added only when it is missing, so repeated logouts do not add it twice.
            if (!plMidMid.Controls.Contains(panel9))
            {
                plMidMid.Controls.Add(panel9);
            }
            plMidMid.Controls.Remove(panel1);
            // The connection is closed after the UI teardown. No offline presence is sent here;
            // only the local status and the tray icon become offline.
            XmppCon.Close();
            DefaultLogin = (int) CC.Show.OfflineShow;
            notifyIcon1.Icon = new Icon(GetIcon());
        }
        private void tsmSetAliasName_Click(object sender, EventArgs e)
        {
            if (FormAccess.xmlConn.XmppConnectionState != XmppConnectionState.Bound)
            {
                msgbox.MessageBox alert=new msgbox.MessageBox("请您先登录服务器!");
                alert.ShowDialog();
                return;
            }
            // The alias dialog is modal, so the main window waits until it closes.
            msgbox.SetAliasName form = new msgbox.SetAliasName(RiFriend.UserName,RiFriend.Alias);
            form.ShowDialog();
        }
        private void frmDefault_Paint(object sender, PaintEventArgs e)
        {

        }
        private void tmsMoveFriend_Click(object sender, EventArgs e)
        {

        }
        private void tsmAddGroup_Click(object sender, EventArgs e)
        {
            // isAddGroup marks that the label edit about to start is for a new group rather than a
            // rename.
            isAddGroup = true;
            agsXMPP.ui.roster.RosterNode nodeAdd = friendList1.rosterControl.AddGroup("");
            // The new group node has empty text and goes to the top of the tree so that it is
            // visible for editing.
            friendList1.rosterControl.treeView.Nodes.Insert(0, nodeAdd);
            friendList1.rosterControl.treeView.SelectedNode = nodeAdd;
            // LabelEdit must be true before BeginEdit, because TreeNode.BeginEdit throws
            // InvalidOperationException when label editing is off.
            friendList1.rosterControl.treeView.LabelEdit = true;
            nodeAdd.BeginEdit();
        }
        private void tsmAddFriends_Click(object sender, EventArgs e)
        {
            //如果查找用户窗口已经打开则将它设置为最前端显示
            if (ClassName.SeardUser != -1)
            {
                // A value other than -1 in ClassName.SeardUser is treated as an open search
                // window, which is messaged instead of opening another. Otherwise a new form is
                // built, and reading its Handle creates the window so the same message can be sent
                // to it.
                Win32.SendMessage((IntPtr)ClassName.SeardUser, ClassName.BussinessDistrictFind, 0, 0);
            }
            else
            {
                frmSeardUser form = new frmSeardUser(this);
                Win32.SendMessage(form.Handle, ClassName.BussinessDistrictFind, 0, 0);
            }
        }

        private void tsmAddGroup1_Click(object sender, EventArgs e)
        {
            // Behaves the same as tsmAddGroup_Click, for the second context menu.
            isAddGroup = true;
            agsXMPP.ui.roster.RosterNode nodeAdd = friendList1.rosterControl.AddGroup("");
            friendList1.rosterControl.treeView.Nodes.Insert(0, nodeAdd);
            friendList1.rosterControl.treeView.SelectedNode = nodeAdd;
            friendList1.rosterControl.treeView.LabelEdit = true;
            nodeAdd.BeginEdit();
        }
    }
}
