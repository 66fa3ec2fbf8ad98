/*
 * Handles incoming friend and group chat messages, shows and broadcasts the user's presence
 * status, and reacts to window messages sent to the main form. Each incoming message is first
 * written to the local message log. It is then either shown in an open chat window or queued in
 * FormAccess.NoReadMsg, while the tray icon starts blinking through the shared MsgId, blinkOn and
 * headernum fields and the timeNoti timer. A status change, whether picked from a menu or made by
 * the idle timer, sets DefaultLogin first; the name label, the menu check marks and the tray icon
 * (through GetIcon) are then refreshed, and a presence is sent to every stored friend. Supply and
 * buy re-release run as a loop of IQ requests, one page at a time, with a three-second pause after
 * each reply.
 */
using System;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using agsXMPP;
using agsXMPP.protocol; 
using agsXMPP.protocol.client;
using agsXMPP.protocol.iq.roster;
using agsXMPP.protocol.iq.search;
using agsXMPP.protocol.iq.rereplease;
using CC.code;
using System.Text.RegularExpressions;
using CC.Config;
using CC.Common;
using CC.UI.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections.Generic; 



namespace CC
{ 
    /// <summary>
    /// 客户端主窗体
    /// </summary>
    public partial class frmDefault : ParentDefault
    {
        /// <summary>
        /// 处理收到的好友消息
        /// 聊天窗口已打开时直接显示，否则在托盘中提示
        /// </summary>
        /// <param name="msg">好友消息</param>
        /// <param name="msgType">消息类型</param>
        public void SetMsg(agsXMPP.protocol.client.Message msg, string msgType)
        {
            // Every friend message is logged before any display decision, so the history holds it
            // even when the message is only queued. Sender details come from the message's auth
            // block; receiver details come from the logged-in user.
            CC.Common.MessageLog log = new CC.Common.MessageLog(Application.StartupPath, XmppCon.Username);
            log.SenderId = msg.auth.UserId;
            log.ReceiverId = CC.code.FormAccess.auth.UserId;
            log.ReceiverHeaderNum = CC.code.FormAccess.auth.Header;
            log.ReceiverUserName = CC.code.FormAccess.auth.Username;
            log.Message = msg.Body;
            log.MessageImg = msg.face;
            log.SendDate = msg.SendDate;
            // msgType must be numeric text; Convert.ToInt32 throws on other text, and the message
            // is then neither shown nor queued.
            log.MessType = Convert.ToInt32(msgType);
            log.SenderHeaderNum = msg.auth.Header;
            log.SenderUserName = msg.From.User;
            log.FontName = msg.FontName;
            log.SenderTrueName = msg.auth.TrueName;
            log.ReceverTrueName = CC.code.FormAccess.auth.TrueName;
            log.Save();

            // 陌生人: a sender outside the contact list joins the stranger group (82), as
            // XmppCon_OnRosterEnd loads it at the next login.
            if (!CC.code.FormAccess.FriendList.ContainsKey(msg.From.User))
            {
                // The stranger is saved to disk and also added to the live roster and to
                // FriendList, so the next message from the same sender skips this block.
                new CC.Common.friend(Application.StartupPath, XmppCon.Username).Save("82", msg.auth.UserId, msg.From.User, msg.auth.Header);
                // The roster entry copies the sender's user id and header number, so the list
                // draws it like the other contacts.
                RosterItem ri = new RosterItem();
                ri.Name = msg.From.User;
                ri.Jid = new Jid(msg.From.User + "@localhost");
                ri.Subscription = SubscriptionType.both;
                ri.Header = msg.auth.Header;
                ri.UserId = msg.auth.UserId;
                ri.OnLine = "1";
                ri.FType = "-1";
                ri.AddGroup("陌生人");
                friendList1.rosterControl.AddRosterItem(ri, XmppCon.Username);
                CC.code.FormAccess.FriendList.Add(ri.UserName, ri);
            }
            // Every sender, friend or stranger, is put into the recent-contacts list before the
            // display branch is chosen.
            AddRecent(msg.From.User, msg.auth.UserId, msg.auth.Header);

            // Util.ChatForms maps a user name to the window handle of that user's open chat form.
            if (Util.ChatForms.Contains(msg.From.User))
            {
                // The open window shows the unread rows of its contact, this one among them.
                IntPtr hWnd = (IntPtr)Util.ChatForms[msg.From.User];
                ((frmSendMessage)Control.FromHandle(hWnd)).SetNoRead();
                // Flashing draws attention even when the chat window lies behind other windows.
                Win32.FlashWindow(hWnd, true);
            }
            else if (CC.Common.config.RemindMode == 0 && (!CC.Common.config.IsChatWin || Util.ChatForms.Count < CC.Common.config.ChatWinCount))
            {
                // 收到即时消息，同时弹出聊天窗口 (below the chat-window limit)
                OpenMsgWin(msg.From.User);
            }
            else
            {
                // Only the first unread message per sender becomes the queue entry. Later ones are
                // not added, though each one is already in the log and the tray still blinks.
                if (!CC.code.FormAccess.NoReadMsg.ContainsKey(msg.From.User))
                {
                    CC.code.FormAccess.NoReadMsg.Add(msg.From.User, msg);
                    // 聊天窗口数量达到上限，自动回复被缓存的新消息: once per sender until it is read
                    if (CC.Common.config.IsAutoMsg)
                    {
                        // The reply is a chat message from this account carrying the configured
                        // auto-reply text and the user's own auth data. Its face and font fields
                        // are empty, so the receiver has no emoticons or styling to parse.
                        agsXMPP.protocol.client.Message reply = new agsXMPP.protocol.client.Message();
                        reply.Type = agsXMPP.protocol.client.MessageType.chat;
                        reply.To = new Jid(msg.From.User + "@" + XmppCon.Server);
                        reply.From = XmppCon.MyJID;
                        reply.Body = CC.Common.config.AutoMsgTitle;
                        reply.SendDate = CC.code.FormAccess.LogTime.ToString();
                        reply.SenderId = CC.code.FormAccess.auth.UserId;
                        reply.SendHead = CC.code.FormAccess.auth.Header;
                        reply.OnLine = "1";
                        reply.MsgType = "0";
                        reply.ReceverId = msg.auth.UserId;
                        reply.auth = CC.code.FormAccess.auth;
                        reply.face = "";
                        reply.FontName = "";
                        XmppCon.Send(reply);
                    }
                }
                // These fields feed the tray-notification timer. MsgId is the NoReadMsg key of
                // this message, and headernum is the sender's header number, which also picks the
                // icon: header 12 loads icon/i12.ico.
                MsgId = msg.From.User;
                blinkOn = true;
                headernum = msg.auth.Header;
                try
                {
                    notifyIcon1.Icon = new Icon(Application.StartupPath + "/icon/i" + headernum + ".ico");
                }
                catch (Exception ex)
                {
                    // A missing or unreadable icon file only shows an error box; the blink timer
                    // is still started below.
                    MessageBox.Show(ex.Message);
                }
                timeNoti.Start();
            }
        }

        /// <summary>
        /// 处理收到的群消息
        /// 群聊窗口已打开时直接显示，否则在托盘中提示
        /// </summary>
        /// <param name="msg">群消息</param>
        public void SetGroupMsg(agsXMPP.protocol.client.Message msg)
        {
            // The group message is logged with the group name as ReceiverId and the current user's
            // id as SenderId, while the sender name, header and true name come from the message's
            // auth block.
            CC.Common.MessageLog log = new CC.Common.MessageLog(Application.StartupPath, XmppCon.Username);
            log.SenderId = CC.code.FormAccess.auth.UserId;
            log.ReceiverId = msg.From.User;
            log.ReceiverHeaderNum = "";
            log.ReceiverUserName = "";
            log.Message = msg.Body;
            log.MessageImg = msg.face;
            log.SendDate = msg.SendDate;
            log.MessType = Convert.ToInt32(msg.MsgType);
            log.SenderHeaderNum = msg.auth.Header;
            log.SenderUserName = msg.auth.Username;
            log.FontName = msg.FontName;
            log.SenderTrueName = msg.auth.TrueName;
            log.ReceverTrueName = CC.code.FormAccess.auth.TrueName;
            log.Save();

            // Message types 11, 12 and 13 never reach a group window; they go to the final else
            // branch, which queues each one on its own.
            if (msg.MsgType != "11" && msg.MsgType != "12" && msg.MsgType != "13")
            {
                // Util.GroupChatForms maps a group name to the window handle of its open group
                // chat form.
                if (Util.GroupChatForms.Contains(msg.From.User))
                {
                    IntPtr hWnd = (IntPtr)Util.GroupChatForms[msg.From.User];
                    frmGroupSendMsg groupForm = (frmGroupSendMsg)Control.FromHandle(hWnd);
                    Win32.FlashWindow(hWnd, true);
                    Control.CheckForIllegalCrossThreadCalls = false;

                    //发送人及时间
                    IMLibrary.ExtRichTextBox.MyExtRichTextBox titleBox = new IMLibrary.ExtRichTextBox.MyExtRichTextBox();
                    titleBox.ForeColor = Color.Blue;
                    titleBox.Font = new Font("宋体", 10f);
                    // The header line is the sender's true name followed by the send time,
                    // formatted HH:mm:ss in parentheses; SendDate must parse as a date or
                    // Convert.ToDateTime throws.
                    string title = msg.auth.TrueName + "(" + Convert.ToDateTime(msg.SendDate).ToString("HH:mm:ss") + ")";
                    titleBox.AppendText(title);
                    // The title is styled in a scratch rich text box and appended as RTF, so its
                    // blue 10pt style does not carry over to the body text.
                    groupForm.RTBRecord.AppendRtf(titleBox.Rtf);
                    groupForm.RTBRecord.AppendText("  ");
                    titleBox.Clear();
                    titleBox.Dispose();

                    string faces = msg.face;
                    // HTML line breaks in the body become newlines before any face positions are
                    // used, so the positions below index into this converted text.
                    string body = msg.Body.Replace("<br />", "\n").Replace("<br/>", "\n").Replace("<br>", "\n");
                    // startPos marks where the body begins, so the sender's font can later be
                    // applied to the body only and not to the title line.
                    int startPos = groupForm.RTBRecord.TextLength;

                    if (faces != "")
                    {
                        // The face list has the form 'position,name|position,name|'. For the body
                        // "abc" and the faces "1,x|3,y|", the output is a, face x, b, face y, c.
                        string[] faceItems = faces.Split('|');
                        int offset = 0;
                        int position = 0;
                        int textIndex = 0;
                        // Splitting on '|' leaves an empty item after the trailing bar, and the
                        // loop stops one item short of the array length, so that item is skipped.
                        for (int k = 0; k < faceItems.Length - 1; k++)
                        {
                            string[] faceInfo = faceItems[k].Split(',');
                            position = Convert.ToInt32(faceInfo[0]);
                            // length is the text run before this face, measured from offset. It is
                            // clamped to zero and to the text that is left, so a position beyond
                            // the body appends nothing instead of throwing.
                            int length = position - offset;
                            if (length < 0) length = 0;
                            if (textIndex < 0) textIndex = 0;
                            if (length > body.Length - textIndex) length = body.Length - textIndex;
                            groupForm.RTBRecord.AppendText(body.Substring(textIndex, length));
                            groupForm.RTBRecord.SelectionStart = groupForm.RTBRecord.TextLength;
                            textIndex += length;
                            // Trace for "1,x|3,y|" with body "abc": the first item appends "a", so
                            // textIndex is 1 and offset goes to 1, then 2 after the face. The
                            // second item gets length 3-2=1 and appends "b"; offset goes to 3,
                            // then 4.
                            offset = position;

                            Image faceImage = null;
                            // A name of 32 or more characters is taken as a custom image file in
                            // the user's group Activity folder; shorter names are built-in
                            // emoticons.
                            if (faceInfo[1].Length >= 32)
                            {
                                //自定义图片
                                string activityDir = Application.StartupPath + "/Users/Group/" + XmppCon.Username + "/Activity/";
                                string imagePath = activityDir + faceInfo[1] + ".jpg";
                                // The file is read only when the combined path resolves inside the
                                // Activity folder and the file exists; otherwise the waiting
                                // placeholder image is shown.
                                if (IsPathInFolder(activityDir, imagePath) && File.Exists(imagePath))
                                {
                                    faceImage = Image.FromFile(imagePath);
                                }
                                else
                                {
                                    faceImage = Util.imageWait;
                                }
                            }
                            else
                            {
                                //系统表情
                                if (groupForm.RTBRecord.findPic(faceInfo[1]) == null)
                                {
                                    try
                                    {
                                        faceImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.face." + faceInfo[1] + ".gif"));
                                    }
                                    catch
                                    {
                                        faceImage = Util.imageWait;
                                    }
                                }
                                else
                                {
                                    faceImage = groupForm.RTBRecord.findPic(faceInfo[1]).Image;
                                }
                            }
                            if (faceImage != null)
                            {
                                // Each inserted face counts as one position in the sender's
                                // numbering, which is why offset moves one past it.
                                groupForm.RTBRecord.addGifControl(faceInfo[1], faceImage);
                                offset++;
                            }
                        }
                        // The text after the last face is appended with the same clamping,
                        // followed by two spaces and a newline.
                        int restLength = body.Length - textIndex;
                        if (restLength < 0) restLength = 0;
                        if (textIndex < 0) textIndex = 0;
                        if (restLength > body.Length - textIndex)
                        {
                            restLength = body.Length - textIndex;
                        }
                        groupForm.RTBRecord.AppendText(body.Substring(textIndex, restLength) + "  \n");
                    }
                    else
                    {
                        groupForm.RTBRecord.AppendText(body + "\n");
                    }

                    //设置字体
                    groupForm.RTBRecord.Select(startPos, groupForm.RTBRecord.TextLength - startPos);
                    if (!string.IsNullOrEmpty(msg.FontName))
                    {
                        // FontName has the form name|A|B|G|R|size|italic|underline|bold. For
                        // example, 宋体|255|0|0|255|10|0|1|1 gives opaque red, 10 points, underline
                        // and bold. With fewer than nine fields the body keeps the record box's
                        // current style.
                        string[] fontInfo = msg.FontName.Split('|');
                        if (fontInfo.Length > 8)
                        {
                            // Color.FromArgb takes alpha, red, green, blue, so the fields are read
                            // in the order 1, 4, 3, 2.
                            groupForm.RTBRecord.SelectionColor = Color.FromArgb(Convert.ToInt32(fontInfo[1]), Convert.ToInt32(fontInfo[4]), Convert.ToInt32(fontInfo[3]), Convert.ToInt32(fontInfo[2]));
                            FontStyle style = FontStyle.Regular;
                            if (fontInfo[6] == "1")
                            {
                                style = FontStyle.Italic;
                            }
                            if (fontInfo[7] == "1")
                            {
                                style |= FontStyle.Underline;
                            }
                            if (fontInfo[8] == "1")
                            {
                                style |= FontStyle.Bold;
                            }
                            groupForm.RTBRecord.SelectionFont = new Font(fontInfo[0], (float)Convert.ToDouble(fontInfo[5]), style);
                        }
                    }
                    // Collapsing the selection to the end puts the caret after the new text, so
                    // ScrollToCaret shows the latest line and later appends are not styled by this
                    // selection.
                    groupForm.RTBRecord.Select(groupForm.RTBRecord.TextLength, 0);
                    groupForm.RTBRecord.ScrollToCaret();
                    Win32.FlashWindow((IntPtr)Util.GroupChatForms[msg.From.User], true);
                }
                else
                {
                    // Only the first unread message per group is queued. The key is the group name
                    // plus '|group', so it cannot collide with a friend who has the same name.
                    if (!CC.code.FormAccess.NoReadMsg.ContainsKey(msg.From.User + "|group"))
                    {
                        CC.code.FormAccess.NoReadMsg.Add(msg.From.User + "|group", msg);
                    }
                    MsgId = msg.From.User + "|group";
                    blinkOn = true;
                    // headernum is set to 'group' here, matching the igroup.ico icon loaded below.
                    headernum = "group";
                    try
                    {
                        notifyIcon1.Icon = new Icon(Application.StartupPath + "/icon/igroup.ico");
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                    timeNoti.Start();
                }
            }
            else
            {
                // Each message of these types gets a fresh Guid key, so none is merged with an
                // earlier one and each stays queued as a separate entry.
                string key = Guid.NewGuid().ToString();
                if (!CC.code.FormAccess.NoReadMsg.ContainsKey(key))
                {
                    CC.code.FormAccess.NoReadMsg.Add(key, msg);
                }
                MsgId = key;
                blinkOn = true;
                headernum = "";
                try
                {
                    // For these types the tray shows the current status icon from GetIcon rather
                    // than a sender or group icon.
                    notifyIcon1.Icon = new Icon(GetIcon());
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                timeNoti.Start();
            }
        }

        /// <summary>
        /// Reports whether path resolves to a location inside folder. Both are normalised with
        /// Path.GetFullPath, which resolves '..' segments, and the folder gets a trailing
        /// separator, so C:\a\Activity\x.jpg matches the folder C:\a\Activity while
        /// C:\a\Activity2\x.jpg does not. The comparison ignores case, and any exception while
        /// resolving the paths, such as from illegal characters, returns false.
        /// </summary>
        private static bool IsPathInFolder(string folder, string path)
        {
            try
            {
                string root = Path.GetFullPath(folder);
                if (!root.EndsWith(Path.DirectorySeparatorChar.ToString()))
                {
                    root += Path.DirectorySeparatorChar;
                }
                return Path.GetFullPath(path).StartsWith(root, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// When raised off the UI thread, the handler reposts itself to the form's thread with
        /// BeginInvoke; on the UI thread it does nothing further.
        /// </summary>
        private void XmppCon_OnClose(object sender)
        {
            if (base.InvokeRequired)
            {
                BeginInvoke(new ObjectHandler(XmppCon_OnClose), new object[] { sender });
            }
        }

        private void XmppCon_OnError(object sender, Exception ex)
        {
        }

        /// <summary>
        /// 向好友发送在线状态
        /// </summary>
        private void SendPresn()
        {
            // Without a live connection no presence is sent, and OpenContent is called instead.
            if (XmppCon.XmppConnectionState != XmppConnectionState.Connected)
            {
                OpenContent();
            }
            else if (XmppCon.Username != null)
            {
                // getPressCount grows by one for each presence built here and is sent as the
                // Status text, so every broadcast carries a new sequence number.
                getPressCount++;
                CC.Common.msgFriend friends = new CC.Common.msgFriend(Application.StartupPath, XmppCon.Username);
                // The friend names come from the local msgFriend store, not from the live roster.
                // They are joined as 'a|b|c|', with a trailing bar, into the presence Value; an
                // empty store sends nothing.
                DataTable dt = friends.select(false).Tables[0];
                if (dt.Rows.Count > 0)
                {
                    string names = "";
                    foreach (DataRow row in dt.Rows)
                    {
                        names = names + row["fname"].ToString() + "|";
                    }
                    if (names.Trim() != null)
                    {
                        Presence p = new Presence();
                        p.Value = names;
                        p.Status = getPressCount.ToString();
                        p.From = new Jid(XmppCon.Username, "location", "Resource");
                        // The presence type is derived from DefaultLogin, so callers must set
                        // DefaultLogin before calling this method.
                        p.Type = GetPressType(DefaultLogin);
                        XmppCon.Send(p);
                    }
                }
            }
        }

        /// <summary>
        /// 根据选择的状态菜单设置用户名标签
        /// </summary>
        private void SetLblName(ToolStripMenuItem tsi)
        {
            // Each status menu item carries a StatusInfo in its Tag. Its OnLineType becomes
            // DefaultLogin, so it must be numeric text.
            CC.Common.StatusInfo status = (CC.Common.StatusInfo)tsi.Tag;
            DefaultLogin = Convert.ToInt32(status.OnLineType);
            // The available status, type 1, shows no image. All other types indent the text by two
            // spaces to leave room for the left-aligned status image: types 2, 4 and 6 use the
            // busy image, 7 the stealth image, and any other type the away image.
            if (status.OnLineType == "1")
            {
                lblUserName.Text = XmppCon.Username + " - " + status.Name;
                lblUserName.Image = null;
            }
            else
            {
                lblUserName.Text = "  " + XmppCon.Username + " - " + status.Name;
                if (status.OnLineType == "2" || status.OnLineType == "4" || status.OnLineType == "6")
                {
                    lblUserName.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Status.zxzt_ml.gif"));
                    lblUserName.ImageAlign = ContentAlignment.MiddleLeft;
                }
                else if (status.OnLineType == "7")
                {
                    lblUserName.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Status.zxzt_ys.gif"));
                    lblUserName.ImageAlign = ContentAlignment.MiddleLeft;
                }
                else
                {
                    lblUserName.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Status.zxzt_lk.gif"));
                    lblUserName.ImageAlign = ContentAlignment.MiddleLeft;
                }
            }
            // The check-mark image goes on every item whose text equals the chosen item's text, in
            // both the status menu and the right-click menu; every other item loses its image, and
            // separators are left as they are.
            for (int i = 0; i < cmsStatus.Items.Count; i++)
            {
                if (cmsStatus.Items[i].GetType() != typeof(ToolStripSeparator))
                {
                    if (cmsStatus.Items[i].Text == tsi.Text)
                    {
                        cmsStatus.Items[i].Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.szl_dh.png"));
                    }
                    else
                    {
                        cmsStatus.Items[i].Image = null;
                    }
                }
            }
            for (int i = 0; i < cmsRightMenu.Items.Count; i++)
            {
                if (cmsRightMenu.Items[i].GetType() != typeof(ToolStripSeparator))
                {
                    if (cmsRightMenu.Items[i].Text == tsi.Text)
                    {
                        cmsRightMenu.Items[i].Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.szl_dh.png"));
                    }
                    else
                    {
                        cmsRightMenu.Items[i].Image = null;
                    }
                }
            }
            // The tray icon is reloaded last because GetIcon reads the DefaultLogin value set
            // above.
            notifyIcon1.Icon = new Icon(GetIcon());
            this.Refresh();
        }

        /// <summary>
        /// 根据当前登录状态设置用户名标签
        /// </summary>
        private void SetLblName()
        {
            // Performs the same display update as the menu overload, but driven only by
            // DefaultLogin, for status changes without a menu click. statusName must equal a menu
            // item's text exactly for the check mark to move there.
            string statusName = "";
            switch (DefaultLogin)
            {
                case 1:
                    lblUserName.Text = XmppCon.Username + " - 我有空";
                    lblUserName.Image = null;
                    statusName = "我有空";
                    break;
                case 2:
                    lblUserName.Text = "  " + XmppCon.Username + " - 忙碌中";
                    lblUserName.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Status.zxzt_ml.gif"));
                    lblUserName.ImageAlign = ContentAlignment.MiddleLeft;
                    statusName = "忙碌中";
                    break;
                case 3:
                    lblUserName.Text = "  " + XmppCon.Username + " - 不在电脑旁";
                    lblUserName.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Status.zxzt_lk.gif"));
                    lblUserName.ImageAlign = ContentAlignment.MiddleLeft;
                    statusName = "不在电脑旁";
                    break;
                case 4:
                    lblUserName.Text = "  " + XmppCon.Username + " - 接听电话中";
                    lblUserName.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Status.zxzt_ml.gif"));
                    lblUserName.ImageAlign = ContentAlignment.MiddleLeft;
                    statusName = "接听电话中";
                    break;
                case 5:
                    lblUserName.Text = "  " + XmppCon.Username + " - 外出就餐";
                    lblUserName.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Status.zxzt_lk.gif"));
                    lblUserName.ImageAlign = ContentAlignment.MiddleLeft;
                    statusName = "外出就餐";
                    break;
                case 6:
                    lblUserName.Text = "  " + XmppCon.Username + " - 稍后";
                    lblUserName.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Status.zxzt_ml.gif"));
                    lblUserName.ImageAlign = ContentAlignment.MiddleLeft;
                    statusName = "稍后";
                    break;
                case 7:
                    lblUserName.Text = "  " + XmppCon.Username + " - 隐身";
                    lblUserName.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Status.zxzt_ys.gif"));
                    lblUserName.ImageAlign = ContentAlignment.MiddleLeft;
                    // For stealth, the check mark is also set directly on these two items, in
                    // addition to the text match in the loops below.
                    toolStripMenuItem7.Image = tsmStealth.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.szl_dh.png"));
                    statusName = "隐身";
                    break;
                case 8:
                    lblUserName.Text = XmppCon.Username + " - 离线";
                    lblUserName.Image = null;
                    statusName = "离线";
                    break;
                // Any other value, 0 included, is displayed as available.
                default:
                    lblUserName.Text = XmppCon.Username + " - 我有空";
                    lblUserName.Image = null;
                    statusName = "我有空";
                    break;
            }
            for (int i = 0; i < cmsStatus.Items.Count; i++)
            {
                if (cmsStatus.Items[i].GetType() != typeof(ToolStripSeparator))
                {
                    if (cmsStatus.Items[i].Text == statusName)
                    {
                        cmsStatus.Items[i].Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.szl_dh.png"));
                    }
                    else
                    {
                        cmsStatus.Items[i].Image = null;
                    }
                }
            }
            for (int i = 0; i < cmsRightMenu.Items.Count; i++)
            {
                if (cmsRightMenu.Items[i].GetType() != typeof(ToolStripSeparator))
                {
                    if (cmsRightMenu.Items[i].Text == statusName)
                    {
                        cmsRightMenu.Items[i].Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.szl_dh.png"));
                    }
                    else
                    {
                        cmsRightMenu.Items[i].Image = null;
                    }
                }
            }
            lblUserName.Refresh();
            notifyIcon1.Icon = new Icon(GetIcon());
        }

        /// <summary>
        /// 切换选项卡图片
        /// </summary>
        /// <param name="tabIndex">选中的选项卡</param>
        private void SetImage(int tabIndex)
        {
            // The newly selected tab gets its A2 image first, then the tab stored in SelNum gets
            // its A1 image, and SelNum is updated last. SelNum must therefore hold the previously
            // selected tab when this runs; indices outside 0 to 5 change no image.
            switch (tabIndex)
            {
                case 0:
                    picFriendList.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_hy_A2.gif"));
                    break;
                case 1:
                    picMember.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_swzx_A2.gif"));
                    break;
                case 2:
                    picNews.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_zxsj_A2.gif"));
                    break;
                case 3:
                    picActivity.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_zxhd_A2.gif"));
                    break;
                case 4:
                    picWuliu.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_wl_A2.gif"));
                    break;
                case 5:
                    picJob.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_rc_A2.gif"));
                    break;
            }
            switch (SelNum)
            {
                case 0:
                    picFriendList.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_hy_A1.gif"));
                    break;
                case 1:
                    picMember.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_swzx_A1.gif"));
                    break;
                case 2:
                    picNews.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_zxsj_A1.gif"));
                    break;
                case 3:
                    picActivity.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_zxhd_A1.gif"));
                    break;
                case 4:
                    picWuliu.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_wl_A1.gif"));
                    break;
                case 5:
                    picJob.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Login.dl_rc_A1.gif"));
                    break;
            }
            SelNum = tabIndex;
            this.Refresh();
        }

        /// <summary>
        /// 根据当前状态获取托盘图标路径
        /// </summary>
        private string GetIcon()
        {
            // CC.UI.Shared.IsIcon chooses between the blue and the red icon set, and statuses map
            // the same way in both: 2, 4 and 6 give ml, 3 and 5 give lk, 7 gives ys, 8 gives the
            // shared lxzt icon, and 1 or any other value gives FormAccess.defaultIcon. For
            // example, DefaultLogin 5 with IsIcon false returns icon/red_lk.ico.
            if (CC.UI.Shared.IsIcon)
            {
                switch (DefaultLogin)
                {
                    case 1:
                        return Application.StartupPath + "/icon/" + CC.code.FormAccess.defaultIcon;
                    case 2:
                    case 4:
                    case 6:
                        return Application.StartupPath + "/icon/blue_ml.ico";
                    case 3:
                    case 5:
                        return Application.StartupPath + "/icon/blue_lk.ico";
                    case 7:
                        return Application.StartupPath + "/icon/blue_ys.ico";
                    case 8:
                        return Application.StartupPath + "/icon/lxzt.ico";
                    default:
                        return Application.StartupPath + "/icon/" + CC.code.FormAccess.defaultIcon;
                }
            }
            switch (DefaultLogin)
            {
                case 1:
                    return Application.StartupPath + "/icon/" + CC.code.FormAccess.defaultIcon;
                case 2:
                case 4:
                case 6:
                    return Application.StartupPath + "/icon/red_ml.ico";
                case 3:
                case 5:
                    return Application.StartupPath + "/icon/red_lk.ico";
                case 7:
                    return Application.StartupPath + "/icon/red_ys.ico";
                case 8:
                    return Application.StartupPath + "/icon/lxzt.ico";
                default:
                    return Application.StartupPath + "/icon/" + CC.code.FormAccess.defaultIcon;
            }
        }

        /// <summary>
        /// Shared click handler for status menu items. Clearing isSuoPin marks the status as chosen
        /// by the user, so timeSuoPing_Tick will not switch it back to available.
        /// </summary>
        public void toolStripMenuItem(object sender, EventArgs e)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            isSuoPin = false;
            SetLblName(item);
            SendPresn();
            notifyIcon1.Icon = new Icon(GetIcon());
        }

        /// <summary>
        /// 空闲一段时间后自动切换为离开状态
        /// </summary>
        private void timeSuoPing_Tick(object sender, EventArgs e)
        {
            // iTimeLen counts ticks and is compared with config.minute * 60: with minute set to 5,
            // the switch to away happens on tick 300.
            iTimeLen++;
            if (iTimeLen >= CC.Common.config.minute * 60)
            {
                // An away status set by this timer, busy, stealth and offline are left alone. Any
                // other status, including an away status the user picked, is replaced by away and
                // flagged as set by the timer.
                if ((DefaultLogin == 3 && isSuoPin) || DefaultLogin == 2 || DefaultLogin == (int)CC.Show.StealthShow || DefaultLogin == (int)CC.Show.OfflineShow)
                    return;
                DefaultLogin = 3;
                SetLblName();
                isSuoPin = true;
                SendPresn();
            }
            else
            {
                // Below the limit, only an away status set by this timer is restored to available;
                // an away status the user picked stays.
                if (DefaultLogin == 3 && isSuoPin)
                {
                    isSuoPin = false;
                    DefaultLogin = 1;
                    SetLblName();
                    SendPresn();
                }
            }
        }

        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                // 786 is the Win32 WM_HOTKEY message, whose WParam carries the hotkey id, here
                // 5001 or 5002.
                case 786:
                    switch (m.WParam.ToInt32())
                    {
                        case 5001:
                            ShowForm();
                            break;
                        case 5002:
                            // With a live send-message form, the capture is also stored on disk
                            // and inserted into that form's send box; otherwise it only goes to
                            // the clipboard.
                            if (CC.code.FormAccess.frmSM != null && !CC.code.FormAccess.frmSM.IsDisposed)
                            {
                                CSharpWin.CaptureImageTool capture = new CSharpWin.CaptureImageTool();
                                capture.SelectCursor = CC.code.CursorManager.ArrowNew;
                                capture.DrawCursor = CC.code.CursorManager.CrossNew;
                                if (capture.ShowDialog() == DialogResult.OK)
                                {
                                    Image image = capture.Image;
                                    DirectoryInfo dir = new DirectoryInfo(Application.StartupPath + "/Users/" + XmppCon.Username + "/sendImage");
                                    if (!dir.Exists) dir.Create();
                                    string tempPath = Application.StartupPath + "/Users/" + CC.code.FormAccess.xmlConn.MyJID.User + "/sendImage/temp.jpg";
                                    // The capture is first saved as temp.jpg so that its MD5 hash
                                    // can name the final file; identical captures therefore map to
                                    // the same hash.jpg.
                                    image.Save(tempPath);
                                    string hash = IMLibrary.Class.Hasher.GetMD5Hash(tempPath);
                                    string imagePath = Application.StartupPath + "/Users/" + CC.code.FormAccess.xmlConn.MyJID.User + "/sendImage/" + hash + ".jpg";
                                    if (!File.Exists(imagePath))
                                    {
                                        File.Delete(tempPath);
                                        // The stored copy is written as a JPEG at quality 50 under
                                        // the hash name. When a file with that hash already
                                        // exists, it is used as it is.
                                        CC.Common.ComImage.CompressAsJPG(image, imagePath, 50);
                                    }
                                    if (CC.code.FormAccess.frmSM != null)
                                    {
                                        // The hash serves as the key of the image control in the
                                        // send box, matching the file name.
                                        CC.code.FormAccess.frmSM.RTBSend.addGifControl(hash, image);
                                    }
                                    Clipboard.SetImage(image);
                                }
                            }
                            else
                            {
                                CSharpWin.CaptureImageTool capture = new CSharpWin.CaptureImageTool();
                                capture.SelectCursor = CC.code.CursorManager.ArrowNew;
                                capture.DrawCursor = CC.code.CursorManager.CrossNew;
                                if (capture.ShowDialog() == DialogResult.OK)
                                {
                                    Clipboard.SetImage(capture.Image);
                                }
                            }
                            break;
                    }
                    break;
                case 10000:
                    // For message 10000, LParam 0 starts the supply re-release loop and LParam 1
                    // starts the buy re-release loop, each continuing from its saved page counter.
                    if ((int)m.LParam == 0)
                    {
                        SendSaleInfo(null);
                    }
                    else if ((int)m.LParam == 1)
                    {
                        SendBuyInfo(null);
                    }
                    break;
                case 74:
                    // 74 is WM_COPYDATA, which matches the COPYDATASTRUCT read from LParam; lpData
                    // holds command text whose fields are separated by '|'.
                    CC.Common.COPYDATASTRUCT copyData = (CC.Common.COPYDATASTRUCT)m.GetLParam(typeof(CC.Common.COPYDATASTRUCT));
                    string[] parts = copyData.lpData.Split('|');
                    if (copyData.lpData == "获取信息")
                    {
                        // A '获取信息' request is answered with '返回信息|user name|true name', sent back
                        // to the window handle the caller put in dwData.
                        string reply = "返回信息|" + CC.code.FormAccess.auth.Username + "|" + CC.code.FormAccess.auth.TrueName;
                        byte[] bytes = Encoding.Default.GetBytes(reply);
                        CC.Common.COPYDATASTRUCT replyData = new CC.Common.COPYDATASTRUCT();
                        replyData.dwData = base.Handle;
                        replyData.lpData = reply;
                        // cbData counts one byte more than the encoded text, to cover the
                        // terminating null.
                        replyData.cbData = bytes.Length + 1;
                        CC.Common.WinApi.SendMessage(copyData.dwData.ToInt32(), 74, 0, ref replyData);
                    }
                    else if (parts[0] == "好友聊天")
                    {
                        // The command '好友聊天|name' opens the chat window for that name; a second
                        // field must be present or parts[1] throws.
                        OpenMsgWin(parts[1]);
                    }
                    break;
            }
            // Every message, handled here or not, is still passed to the base handler.
            base.WndProc(ref m);
        }

        /// <summary>
        /// 获取要发送的供应信息
        /// </summary>
        /// <param name="sender"></param>
        public void SendSaleInfo(object sender)
        {
            RerepleaseIq ri = new RerepleaseIq();
            agsXMPP.protocol.iq.rereplease.Rereplease r = new agsXMPP.protocol.iq.rereplease.Rereplease();
            // Asks for the next supply page, which is the stored SendSalePage plus one (a counter
            // of 0 asks for page 1), together with the configured page size and the SaleId kept
            // from the previous reply.
            r.SalePage = (Config.Rereplease.SendSalePage+1).ToString();
            r.SalePageSize = Config.Rereplease.SaleSize.ToString();
            r.SaleId = Config.Rereplease.SaleId;
            ri.Rereplease = r;
            ri.Type = IqType.rereleaseSale;
            // packetId keeps the id of the latest request sent from this form.
            packetId = ri.Id;
            if (CC.code.FormAccess.xmlConn.IqGrabber != null) CC.code.FormAccess.xmlConn.IqGrabber.Remove(packetId);
            CC.code.FormAccess.xmlConn.IqGrabber.SendIq(ri, new IqCB(RerepleaseSaleResult), null);
        }

        /// <summary>
        /// 重发供应信息后的返回
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="iq"></param>
        /// <param name="data"></param>
        private void RerepleaseSaleResult(object sender, IQ iq, object data)
        {
            if (base.InvokeRequired)
            {
                // When called off the UI thread, the callback reposts itself through BeginInvoke
                // before touching form or config state.
                BeginInvoke(new IqCB(RerepleaseSaleResult), new object[] { sender, iq, data });
            }
            else
            {
                if (iq.Type == IqType.result)
                {
                    agsXMPP.protocol.iq.rereplease.Rereplease r = iq.Rereplease;
                    if (r != null)
                    {
                       
                        // The server's page and SaleId replace the local ones, so the next request
                        // continues after that page.
                        CC.Config.Rereplease.SendSalePage = Convert.ToInt32(r.SalePage);
                        CC.Config.Rereplease.SaleId = r.SaleId;

                        // A page of -1 ends the loop. The counter and SaleId are cleared and
                        // IsSale is turned off; the progress window then gets a final message with
                        // LParam 3, and a notice box is shown.
                        if (r.SalePage == "-1")
                        {
                            CC.Config.Rereplease.SendSalePage = 0;
                            CC.Config.Rereplease.IsSale = false;
                            CC.Config.Rereplease.SaleId = "";
                            Win32.SendMessage((IntPtr)CC.Config.ClassName.ReRelease,CC.Config.Windows.SENDPROGRESS,0,3);

                            CC.msgbox.MessageBox m = new CC.msgbox.MessageBox("供应信息已经重发完毕!");
                            m.Show();
                            return;
                        }
                    }
                    // The progress update is skipped when ClassName.ReRelease holds -1.
                    if (!(CC.Config.ClassName.ReRelease==-1))
                    {
                        Win32.SendMessage((IntPtr)CC.Config.ClassName.ReRelease, CC.Config.Windows.SENDPROGRESS, 0, 0);
                    }
                    // After three seconds, SendSaleInfo runs again with a null sender and asks for
                    // the next page. A reply whose type is not result schedules nothing, which
                    // ends the loop, while a result without a Rereplease payload asks for the same
                    // page again.
                    CC.Common.Utils.SetTimeout(3 * 1000, SendSaleInfo,new object[]{null});
                    
                    //让发送供应信息的代码再次执行
                }
            }
        }

        /// <summary>
        /// 重新发布求购信息
        /// </summary>
        public void SendBuyInfo(object sender)
        {
            RerepleaseIq ri = new RerepleaseIq();
            agsXMPP.protocol.iq.rereplease.Rereplease r = new agsXMPP.protocol.iq.rereplease.Rereplease();
            // Works like SendSaleInfo for buy requests: it asks for page SendBuyPage plus one with
            // the configured page size, carries no id, and registers RerepleaseBuyResult as the
            // callback.
            r.BuyPage = (Config.Rereplease.SendBuyPage + 1).ToString();
            r.BuyPageSize = Config.Rereplease.BuySize.ToString();
            ri.Rereplease = r;
            ri.Type = IqType.rereleaseBuy;  
            packetId = ri.Id;
            if (CC.code.FormAccess.xmlConn.IqGrabber != null) CC.code.FormAccess.xmlConn.IqGrabber.Remove(packetId);
            CC.code.FormAccess.xmlConn.IqGrabber.SendIq(ri, new IqCB(RerepleaseBuyResult), null);

        }



    }
}
