/*
 * Handles each incoming XMPP message on the form's UI thread. It drops repeats by hashing the
 * message's inner XML into hashMsg. It applies a friend's alias and drops chat from friends whose
 * first group is the blacklist. It can play a tip sound taken from the shared FormAccess.listTM.
 * It then sends chat and normal messages to SetMsg and group chat to SetGroupMsg. System, offline
 * and roster notices are saved to the MessageLog store and queued in FormAccess.NoReadMsg, the
 * tray icon is swapped and timeNoti is started. Roster notices also update the roster control, the
 * saved friend records, FormAccess.onLineUser and FormAccess.FriendList.
 */
namespace CC
{
    using System;
    using System.Data;
    using System.Drawing;

    public partial class frmDefault : CC.UI.Forms.ParentDefault
    {
        /// <summary>
        /// Message handler that filters, plays a sound and dispatches by msg.Type; it reads and
        /// writes the static collections in CC.code.FormAccess as well as this form's hashMsg and
        /// notification fields.
        /// </summary>
        private void XmppCon_OnMessage(object sender, agsXMPP.protocol.client.Message msg)
        {
            // Off the UI thread the call is posted back to the form's thread with the same
            // arguments and returns at once; the posted call takes the else branch, so every
            // control and shared collection below is touched only on the UI thread.
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new OnMessageDelegate(this.XmppCon_OnMessage), new object[] { sender, msg });
            }
            else
            {
                // Two deliveries with identical inner XML give the same MD5 key, so the second one
                // is ignored completely, with no sound, display or log.
                string msgHash = CC.Common.Utils.CreateMD5Hash(msg.InnerXml);
                if (!this.hashMsg.ContainsKey(msgHash))
                {
                    // The hash is recorded before the blacklist check, so a dropped message still
                    // counts as seen and an identical copy later is ignored too.
                    this.hashMsg.Add(msgHash, msgHash);
                    agsXMPP.protocol.iq.roster.RosterItem friend = null;
                    // FriendList is keyed by the user part of the sender's JID; senders not in it
                    // skip the alias and blacklist steps and are processed normally.
                    if (CC.code.FormAccess.FriendList.Contains(msg.From.User))
                    {
                        friend = (agsXMPP.protocol.iq.roster.RosterItem) CC.code.FormAccess.FriendList[msg.From.User];
                        if (!string.IsNullOrEmpty(friend.Alias))
                        {
                            // The alias overwrites auth.TrueName on the message object itself, so
                            // SetMsg and the log records below see the alias instead of the
                            // sender's own name.
                            msg.auth.TrueName = friend.Alias;
                        }
                        // Group chat and roster notices are never blocked here, and neither is a
                        // friend with no groups.
                        if ((msg.Type != agsXMPP.protocol.client.MessageType.groupchat) && (CC.code.FormAccess.FriendList.Contains(msg.From.User) && (msg.Type != agsXMPP.protocol.client.MessageType.roster)) && (friend.GetGroups().Count > 0))
                        {
                            agsXMPP.protocol.Base.Group firstGroup = friend.GetGroups().Item(0);
                            // Only the first group is tested: a friend in the groups [Friends,
                            // blacklist] is not dropped, while one whose first group name contains
                            // the marker is.
                            if (firstGroup.Name.Contains("黑名单"))
                            {
                                // Returning here skips the sound and all display and logging for
                                // this message.
                                return;
                            }
                        }
                    }
                    // Sound settings are only loaded and used when the global IsSound option is
                    // on.
                    if (CC.Common.config.IsSound)
                    {
                        // The tip sound list is shared and loaded once from TipMusic.Sel; if the
                        // table has no rows the list stays empty and the query runs again on the
                        // next message.
                        if (CC.code.FormAccess.listTM.Count <= 0)
                        {
                            CC.Common.TipMusic music = new CC.Common.TipMusic(System.Windows.Forms.Application.StartupPath, this.XmppCon.Username);
                            DataTable table = music.Sel();
                            foreach (DataRow row in table.Rows)
                            {
                                // Each row becomes one TipMusic entry built from its type, id,
                                // name and musicurl columns as strings.
                                CC.code.FormAccess.listTM.Add(new CC.Common.TipMusic(row["type"].ToString(), row["id"].ToString(), row["name"].ToString(), row["musicurl"].ToString()));
                            }
                        }
                        // System, roster and offline notices use the entry of type "4" and every
                        // other type uses the entry of type "1"; the same file lookup follows in
                        // both branches.
                        if ((msg.Type != agsXMPP.protocol.client.MessageType.system) && (msg.Type != agsXMPP.protocol.client.MessageType.roster) && (msg.Type != agsXMPP.protocol.client.MessageType.offline))
                        {
                            // FindIndex returns the first entry of the wanted type, or -1 when
                            // there is none, in which case no sound is played.
                            int index = CC.code.FormAccess.listTM.FindIndex(delegate (CC.Common.TipMusic p)
                            {
                                return p.Type == "1";
                            });
                            if (index > -1)
                            {
                                string musicUrl = CC.code.FormAccess.listTM[index].MusicUrl;
                                // A MusicUrl that exists as given is used unchanged. Otherwise it
                                // is tried relative to the startup folder. If neither exists, no
                                // sound is played.
                                if (System.IO.File.Exists(musicUrl))
                                {
                                }
                                else if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + @"/" + musicUrl))
                                {
                                    musicUrl = System.Windows.Forms.Application.StartupPath + @"/" + musicUrl;
                                }
                                if (System.IO.File.Exists(musicUrl))
                                {
                                    System.Media.SoundPlayer player = new System.Media.SoundPlayer(musicUrl);
                                    // SoundPlayer.Play plays on another thread, so the UI thread
                                    // is not held while the sound runs; a new player is created
                                    // for each message.
                                    player.Play();
                                }
                            }
                        }
                        else
                        {
                            int index = CC.code.FormAccess.listTM.FindIndex(delegate (CC.Common.TipMusic p)
                            {
                                return p.Type == "4";
                            });
                            if (index > -1)
                            {
                                string musicUrl = CC.code.FormAccess.listTM[index].MusicUrl;
                                if (System.IO.File.Exists(musicUrl))
                                {
                                }
                                else if (System.IO.File.Exists(System.Windows.Forms.Application.StartupPath + @"/" + musicUrl))
                                {
                                    musicUrl = System.Windows.Forms.Application.StartupPath + @"/" + musicUrl;
                                }
                                if (System.IO.File.Exists(musicUrl))
                                {
                                    System.Media.SoundPlayer player = new System.Media.SoundPlayer(musicUrl);
                                    player.Play();
                                }
                            }
                        }
                    }
                    // After filtering and sound, the message is dispatched on msg.Type; error
                    // messages match no branch and are dropped after the hash and sound steps.
                    if (msg.Type == agsXMPP.protocol.client.MessageType.chat)
                    {
                        // Chat messages pass their MsgType through so SetMsg can tell the kinds of
                        // content apart.
                        this.SetMsg(msg, msg.MsgType);
                    }
                    else if (msg.Type == agsXMPP.protocol.client.MessageType.groupchat)
                    {
                        this.SetGroupMsg(msg);
                    }
                    else if (msg.Type != agsXMPP.protocol.client.MessageType.error)
                    {
                        if (msg.Type == agsXMPP.protocol.client.MessageType.normal)
                        {
                            // A normal message with MsgType "2" opens an AddFriendMsg window for
                            // auth.Username instead of being shown as text; any other normal
                            // message goes to SetMsg like chat.
                            if (msg.MsgType == "2")
                            {
                                new CC.msgbox.AddFriendMsg(msg.auth.Username).Show();
                            }
                            else
                            {
                                this.SetMsg(msg, msg.MsgType);
                            }
                        }
                        else if (msg.Type == agsXMPP.protocol.client.MessageType.system)
                        {
                            // The log entry records both sides, the sender from msg.auth and
                            // msg.From and the receiver from the logged-in FormAccess.auth;
                            // FontName is set to a single space.
                            CC.Common.MessageLog log = new CC.Common.MessageLog(System.Windows.Forms.Application.StartupPath, this.XmppCon.Username) {
                                SenderId = msg.auth.UserId,
                                ReceiverId = CC.code.FormAccess.auth.UserId,
                                ReceiverHeaderNum = CC.code.FormAccess.auth.Header,
                                ReceiverUserName = CC.code.FormAccess.auth.Username,
                                Message = msg.Body,
                                MessageImg = msg.face,
                                SendDate = msg.SendDate,
                                SenderHeaderNum = msg.auth.Header,
                                SenderUserName = msg.From.User,
                                MessType = Convert.ToInt32(msg.MsgType),
                                FontName = " ",
                                SenderTrueName = msg.auth.TrueName,
                                ReceverTrueName = CC.code.FormAccess.auth.TrueName
                            };
                            // Convert.ToInt32(msg.MsgType) runs while the initializer is built, so
                            // a non-numeric MsgType throws before Save is reached, while a null
                            // one becomes 0.
                            log.Save();
                            // A fresh GUID is the key, so every notice gets its own unread entry
                            // even when an earlier one is still unread; MsgId holds only the most
                            // recent key.
                            string key = Guid.NewGuid().ToString();
                            if (!CC.code.FormAccess.NoReadMsg.ContainsKey(key))
                            {
                                CC.code.FormAccess.NoReadMsg.Add(key, msg);
                            }
                            this.MsgId = key;
                            this.blinkOn = true;
                            // blinkOn and headernum are reset here together with timeNoti.Start, so
                            // the tray icon flashes for this message.
                            this.headernum = "";
                            try
                            {
                                // The icon file is named from the sender's header number, for
                                // example Header "3" gives StartupPath/icon/i3.ico.
                                this.notifyIcon1.Icon = new Icon(System.Windows.Forms.Application.StartupPath + @"/icon/i" + msg.auth.Header + ".ico");
                            }
                            catch (Exception exception)
                            {
                                // A missing or unreadable icon file only shows the error text; the
                                // timer below is still started.
                                System.Windows.Forms.MessageBox.Show(exception.Message);
                            }
                            // Starting timeNoti after setting blinkOn is what makes the tray flash
                            // for this notice.
                            this.timeNoti.Start();
                        }
                        else if (msg.Type == agsXMPP.protocol.client.MessageType.offline)
                        {
                            // Offline notices are logged and queued the same way as system
                            // notices, except that FontName is left unset.
                            CC.Common.MessageLog log = new CC.Common.MessageLog(System.Windows.Forms.Application.StartupPath, this.XmppCon.Username) {
                                SenderId = msg.auth.UserId,
                                ReceiverId = CC.code.FormAccess.auth.UserId,
                                ReceiverHeaderNum = CC.code.FormAccess.auth.Header,
                                ReceiverUserName = CC.code.FormAccess.auth.Username,
                                Message = msg.Body,
                                MessageImg = msg.face,
                                SendDate = msg.SendDate,
                                SenderHeaderNum = msg.auth.Header,
                                SenderUserName = msg.From.User,
                                MessType = Convert.ToInt32(msg.MsgType),
                                SenderTrueName = msg.auth.TrueName,
                                ReceverTrueName = CC.code.FormAccess.auth.TrueName
                            };
                            // The same MsgType conversion as in the system branch applies when
                            // this initializer is built.
                            log.Save();
                            // Each offline notice also gets its own GUID key, and MsgId points to
                            // the newest one.
                            string key = Guid.NewGuid().ToString();
                            if (!CC.code.FormAccess.NoReadMsg.ContainsKey(key))
                            {
                                CC.code.FormAccess.NoReadMsg.Add(key, msg);
                            }
                            this.MsgId = key;
                            this.blinkOn = true;
                            this.headernum = "";
                            // Icon and timer handling match the system branch: a failed icon load
                            // is reported and the flashing still starts.
                            try
                            {
                                this.notifyIcon1.Icon = new Icon(System.Windows.Forms.Application.StartupPath + @"/icon/i" + msg.auth.Header + ".ico");
                            }
                            catch (Exception exception)
                            {
                                System.Windows.Forms.MessageBox.Show(exception.Message);
                            }
                            this.timeNoti.Start();
                        }
                        else if (msg.Type == agsXMPP.protocol.client.MessageType.roster)
                        {
                            // A roster notice without a rosterItem is dropped here with no log
                            // entry, no unread entry and no flashing.
                            if (msg.rosterItem != null)
                            {
                                // The item is added to the visible roster control before any
                                // records are saved.
                                this.friendList1.rosterControl.AddRosterItem(msg.rosterItem, true);
                                // An item without a UserName is only shown and logged; no friend
                                // record, online entry or FriendList update is made for it.
                                if (!string.IsNullOrEmpty(msg.rosterItem.UserName))
                                {
                                    CC.Common.SendMsgUser user = new CC.Common.SendMsgUser(System.Windows.Forms.Application.StartupPath, this.XmppCon.Username);
                                    // Only the first group is saved; an item without groups is
                                    // saved without one.
                                    agsXMPP.protocol.Base.Group group = (msg.rosterItem.GetGroups().Count > 0) ? msg.rosterItem.GetGroups().Item(0) : new agsXMPP.protocol.Base.Group();
                                    // With no groups, the id and name come from a new empty Group
                                    // object.
                                    user.GroupId = group.Id;
                                    user.GroupName = group.Name;
                                    user.friendName = msg.rosterItem.UserName;
                                    user.FriendId = msg.rosterItem.UserId;
                                    // The record saved here holds the friend's name and id
                                    // together with the first group.
                                    user.Save();
                                    // A stranger who became a friend is no longer loaded as a stranger.
                                    new CC.Common.friend(System.Windows.Forms.Application.StartupPath, this.XmppCon.Username).del("82", msg.rosterItem.UserId);
                                    // Only an OnLine value of exactly "1" adds the item to
                                    // onLineUser; other values leave that dictionary untouched.
                                    if (msg.rosterItem.OnLine == "1")
                                    {
                                        // The ContainsKey guard makes a repeated roster notice
                                        // leave the existing entry unchanged rather than throwing.
                                        if (!CC.code.FormAccess.onLineUser.ContainsKey(msg.rosterItem.UserName))
                                        {
                                            CC.code.FormAccess.onLineUser.Add(msg.rosterItem.UserName, msg.rosterItem);
                                        }
                                    }
                                    // A friend added back from the blacklist replaces the old
                                    // entry, whose group would still drop the friend's messages.
                                    CC.code.FormAccess.FriendList[msg.rosterItem.UserName] = msg.rosterItem;
                                }
                                // The notice itself is logged, queued as unread and flashed in the
                                // same way as a system notice, for every non-null rosterItem.
                                CC.Common.MessageLog log = new CC.Common.MessageLog(System.Windows.Forms.Application.StartupPath, this.XmppCon.Username) {
                                    SenderId = msg.auth.UserId,
                                    ReceiverId = CC.code.FormAccess.auth.UserId,
                                    ReceiverHeaderNum = CC.code.FormAccess.auth.Header,
                                    ReceiverUserName = CC.code.FormAccess.auth.Username,
                                    Message = msg.Body,
                                    MessageImg = msg.face,
                                    SendDate = msg.SendDate,
                                    SenderHeaderNum = msg.auth.Header,
                                    SenderUserName = msg.From.User,
                                    MessType = Convert.ToInt32(msg.MsgType),
                                    FontName = " ",
                                    SenderTrueName = msg.auth.TrueName,
                                    ReceverTrueName = CC.code.FormAccess.auth.TrueName
                                };
                                // Save runs after the roster records above, so an exception from
                                // the MsgType conversion comes only after the friend data has been
                                // stored.
                                log.Save();
                                string key = Guid.NewGuid().ToString();
                                if (!CC.code.FormAccess.NoReadMsg.ContainsKey(key))
                                {
                                    CC.code.FormAccess.NoReadMsg.Add(key, msg);
                                }
                                this.MsgId = key;
                                this.blinkOn = true;
                                this.headernum = "";
                                // A failed icon load is reported in a message box, and timeNoti is
                                // still started below.
                                try
                                {
                                    this.notifyIcon1.Icon = new Icon(System.Windows.Forms.Application.StartupPath + @"/icon/i" + msg.auth.Header + ".ico");
                                }
                                catch (Exception exception)
                                {
                                    System.Windows.Forms.MessageBox.Show(exception.Message);
                                }
                                this.timeNoti.Start();
                            }
                        }
                    }
                }
            }
        }
    }
}
