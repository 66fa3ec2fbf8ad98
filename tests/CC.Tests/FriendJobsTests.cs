/*
 * Drives the main window's own event handlers for chat, history, friends and contact groups, and
 * checks the results in the tree, the unread queue and msg.db. Client runs code on the UI thread
 * with Ui and polls with Until. It reads private fields with Field and calls private handlers with
 * Call. Peer is a second user on its own XMPP connection that records what it receives. The menu
 * handlers act on the contact last clicked, so Pick must come before them. Static state carries
 * across Client instances: NoReadMsg, ChatForms, RemindMode, and msg.db under
 * Application.StartupPath. That is why a second Client in the same test sees what the first one
 * saved.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using agsXMPP;
using agsXMPP.protocol.client;
using Message = agsXMPP.protocol.client.Message;
using agsXMPP.ui.roster;
using Xunit;

namespace CC.Tests
{
    /// <summary>
    /// One-to-one chat, history, friends and contact groups (J21–J23, J26–J31, J33, J37, J38, J54),
    /// each from the main window's own handlers; a second user is a plain connection.
    /// </summary>
    public class FriendJobsTests
    {
        /// <summary>
        /// The friend list turning visible is taken as the sign that login finished and the roster
        /// is in the tree.
        /// </summary>
        static void LoggedIn(Client c, string user)
        {
            c.Login(user, "123456");
            Client.Until(() => c.Ui(() => Client.Field<CC.control.FriendList>(c.Form, "friendList1").Visible));
        }

        /// <summary>The reminder mode that only flashes the tray (mode 0 pops the chat window up).</summary>
        static void TrayOnly(Client c)
        {
            // Tests that look for a message in NoReadMsg call this first, so the message stays
            // queued instead of opening a window.
            c.Ui(() => CC.Common.config.RemindMode = 1);
        }

        static bool Logged(Client c, string text)
        {
            // Log lines arrive from other threads while the test reads, so the list is locked;
            // null entries are skipped.
            lock (c.Log) return c.Log.Any(l => l != null && l.Contains(text));
        }

        /// <summary>A second user logged in beside the program, keeping what it receives.</summary>
        sealed class Peer
        {
            /// <summary>
            /// Got is filled on the connection's callback thread and read under its own lock in
            /// Has.
            /// </summary>
            public readonly XmppClientConnection Conn;
            public readonly List<Message> Got = new List<Message>();

            public Peer(string user)
            {
                // The peer sends the password already DES-encoded, while Client.Login is given the
                // plain text.
                Conn = new XmppClientConnection
                {
                    Server = CC.code.FormAccess.ServerIp, Port = CC.code.FormAccess.ServicePort, Username = user,
                    Password = Web.Common.Encrypt.DES.Encode("123456"), Resource = "test"
                };
                // The constructor returns only after OnLogin fires, so a Say right after
                // construction goes out on a logged-in connection.
                bool on = false;
                Conn.OnLogin += s => on = true;
                Conn.OnMessage += (s, m) => { lock (Got) Got.Add(m); };
                Conn.Open();
                Client.Until(() => on);
            }

            public void Say(string to, string body, string face = "")
            {
                // The face field carries the picture list in the same position,name| form that
                // AppendMsg reads. The auth block gives the sender's user name, a true name built
                // from it, and the user id.
                Conn.Send(new Message
                {
                    Type = MessageType.chat, To = new Jid(to + "@" + CC.code.FormAccess.ServerIp), Body = body, MsgType = "0",
                    SendDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), face = face, FontName = "",
                    auth = new agsXMPP.protocol.iq.auth.Auth { Username = Conn.Username, TrueName = Conn.Username + "-true", Header = "2", UserId = Conn.Username },
                });
            }

            public bool Has(Func<Message, bool> f)
            {
                lock (Got) return Got.Any(f);
            }
        }

        /// <summary>Clicks a menu item whose handler opens a modal dialog, then answers the dialog.</summary>
        static void WithDialog<T>(Client c, string handler, Action<T> answer) where T : Form
        {
            // BeginInvoke queues the handler instead of running it through Ui, because a handler
            // that shows a modal dialog does not return until the dialog closes; the test waits
            // for the dialog to be visible and then answers it on the UI thread. Setting
            // DialogResult on a modal form closes it, so the handler then goes on.
            c.Form.BeginInvoke(new Action(() => Client.Call(c.Form, handler, null, EventArgs.Empty)));
            Client.Until(() => c.Ui(() => Application.OpenForms.OfType<T>().Any(f => f.Visible)));
            c.Ui(() => answer(Application.OpenForms.OfType<T>().First()));
        }

        static RosterNode Node(Client c, string user)
        {
            // Roster nodes are keyed by the localhost JID; the result is null while the user is
            // not in the tree.
            return c.Ui(() => Client.Field<CC.control.FriendList>(c.Form, "friendList1").rosterControl.GetItem(new Jid(user + "@localhost")));
        }

        /// <summary>Right-clicks a contact, as the menus need.</summary>
        static void Pick(Client c, string user)
        {
            c.Ui(() =>
            {
                RosterNode n = Node(c, user);
                // The click records the contact that the friend menu handlers then act on.
                Client.Call(c.Form, "treeView_NodeMouseClick", null, new TreeNodeMouseClickEventArgs(n, MouseButtons.Left, 1, 0, 0));
            });
        }

        static frmSendMessage Chat(Client c, string user)
        {
            // Null when no chat window is registered for the user.
            return c.Ui(() => Util.ChatForms.ContainsKey(user) ? (frmSendMessage)Control.FromHandle((IntPtr)Util.ChatForms[user]) : null);
        }

        [Fact]
        public void J21J22J23DoubleClickChatBothWaysWithAPicture()
        {
            using (Client c = new Client())
            {
                LoggedIn(c, "alice");
                Peer bob = new Peer("bob");
                c.Ui(() =>
                {
                    TreeView tv = Client.Field<CC.control.FriendList>(c.Form, "friendList1").rosterControl.treeView;
                    RosterNode n = Node(c, "bob");
                    // The node is expanded and selected before the double click, and the click
                    // point sits 2 pixels inside its bounds.
                    n.Parent.Expand();
                    tv.SelectedNode = n;
                    Client.Call(c.Form, "treeView_NodeMouseDoubleClick", tv, new TreeNodeMouseClickEventArgs(n, MouseButtons.Left, 2, n.Bounds.X + 2, n.Bounds.Y + 2));
                });
                frmSendMessage fsm = Chat(c, "bob");
                Assert.NotNull(fsm);

                c.Ui(() => { fsm.RTBSend.AppendText("hi bob"); fsm.SendMsg(); });
                // Bob must receive it with alice as the sender user.
                Client.Until(() => bob.Has(m => m.Body == "hi bob" && m.From.User == "alice"));

                // A picture: the message names it, the picture socket brings it.
                string pic = "0123456789abcdef0123456789abcdefPIC0000001";
                // Position 4 is just after "look", and the name matches the picture that
                // BobsPicture sends later.
                bob.Say("alice", "look", "4," + pic + "|");
                Client.Until(() => c.Ui(() => fsm.RTBRecord.Text.Contains("look")));
                // Until the picture socket delivers, the record shows the shared placeholder.
                Assert.Same(Util.imageWait, c.Ui(() => fsm.RTBRecord.findPic(pic).Image));
                BobsPicture(c, pic);
                Client.Until(() => c.Ui(() => fsm.RTBRecord.findPic(pic).Image.Size == new Size(30, 20)));
                // A received picture is also kept as a .jpg named after it in ActivityDir.
                Assert.True(File.Exists(Path.Combine(frmSendMessage.ActivityDir, pic + ".jpg")));
            }
        }

        /// <summary>bob's picture connection links in and sends alice a 30x20 picture.</summary>
        static void BobsPicture(Client c, string pic)
        {
            MemoryStream jpg = new MemoryStream();
            new Bitmap(30, 20).Save(jpg, System.Drawing.Imaging.ImageFormat.Jpeg);
            agsXMPP.FileClientConnection file = new agsXMPP.FileClientConnection { Server = CC.code.FormAccess.ServerIp, Port = CC.code.FormAccess.FilePort };
            // The Link message names the sender of this picture connection as soon as it logs in.
            file.LoginImage += () => file.Send(new agsXMPP.image.ImageMsg { SendId = "bob", MsgHeader = "Link" }.msgBytes);
            file.Open();
            // The picture is sent only once the program has logged the link, so it never goes out
            // before the connection is known to be bob's.
            Client.Until(() => Logged(c, "Link from bob"));
            agsXMPP.image.ImageMsg img = new agsXMPP.image.ImageMsg { SendId = "bob", ReceverId = "alice", MsgHeader = "Img", FileName = pic, MsgImage = jpg.ToArray() };
            // Length is filled in from getMsgLength before msgBytes is read for sending.
            img.Length = img.getMsgLength;
            file.Send(img.msgBytes);
        }

        [Fact]
        public void J22AMessageWithAPictureKeptForSomeoneOfflineBringsItsPictureAtHisLogin()
        {
            using (Client c = new Client())
            {
                string pic = "0123456789abcdef0123456789abcdefPIC0000002";
                // Alice is not logged in yet, so the message and its picture are both held for
                // her.
                new Peer("bob").Say("alice", "look", "4," + pic + "|");
                BobsPicture(c, pic);
                // The log line shows the picture reached the program for alice before she logs in.
                Client.Until(() => Logged(c, "picture <- Img from bob to alice " + pic));
                LoggedIn(c, "alice");
                // At login the held message lands in the unread queue; opening the window then
                // brings its picture in.
                Client.Until(() => c.Ui(() => CC.code.FormAccess.NoReadMsg.Count > 0));
                c.Ui(() => c.Form.OpenMsgWin("bob"));
                Client.Until(() => c.Ui(() => Chat(c, "bob").RTBRecord.findPic(pic).Image.Size == new Size(30, 20)));
            }
        }

        [Fact]
        public void J22J54ClosedWindowQueuesThenHotkeyOpensIt()
        {
            using (Client c = new Client())
            {
                LoggedIn(c, "alice");
                TrayOnly(c);
                Peer bob = new Peer("bob");
                bob.Say("alice", "are you there");
                Client.Until(() => c.Ui(() => CC.code.FormAccess.NoReadMsg.ContainsKey("bob")));
                // With only the tray mode set, the queued message starts the notification timer
                // and opens no window.
                Assert.True(c.Ui(() => Client.Field<System.Windows.Forms.Timer>(c.Form, "timeNoti").Enabled));
                Assert.Null(Chat(c, "bob"));

                // Message 786 is the Win32 hotkey notification; with id 5001 it opens the chat of
                // the queued sender.
                c.Ui(() => CC.Common.Win32.SendMessage(c.Form.Handle, 786, 5001, 0));
                frmSendMessage fsm = Chat(c, "bob");
                Assert.Contains("are you there", c.Ui(() => fsm.RTBRecord.Text));
                // Opening the window takes bob out of the queue, and his next message goes
                // straight into it.
                Assert.False(c.Ui(() => CC.code.FormAccess.NoReadMsg.ContainsKey("bob")));

                bob.Say("alice", "still here");
                Client.Until(() => c.Ui(() => fsm.RTBRecord.Text.Contains("still here")));
            }
        }

        [Fact]
        public void J22BlacklistedSenderIsDropped()
        {
            using (Client c = new Client())
            {
                LoggedIn(c, "alice");
                TrayOnly(c);
                Peer dave = new Peer("dave");
                Peer bob = new Peer("bob");
                // Dave writes first and bob second; once bob is queued, dave's earlier message has
                // had its chance.
                dave.Say("alice", "from dave");
                bob.Say("alice", "from bob");
                Client.Until(() => c.Ui(() => CC.code.FormAccess.NoReadMsg.ContainsKey("bob")));
                Assert.False(c.Ui(() => CC.code.FormAccess.NoReadMsg.ContainsKey("dave")));
                // Dave's message is neither queued nor written to alice's history.
                Assert.Equal(0, new CC.Common.MessageLog(Application.StartupPath, "alice").UserLog("dave").Tables[0].Rows.Count);
            }
        }

        [Fact]
        public void J21FromTheMenuAndFromAnotherProcess()
        {
            using (Client c = new Client())
            {
                LoggedIn(c, "alice");
                Pick(c, "bob");
                c.Ui(() => Client.Call(c.Form, "tsmSendMsg_Click", null, EventArgs.Empty));
                Assert.NotNull(Chat(c, "bob"));

                c.Ui(() =>
                {
                    // Message 74 with a COPYDATASTRUCT is the Win32 copy-data message another
                    // process would send; the text holds a command, then a pipe, then the user.
                    CC.Common.COPYDATASTRUCT data = new CC.Common.COPYDATASTRUCT { lpData = "好友聊天|carol", cbData = 20 };
                    CC.Common.WinApi.SendMessage(c.Form.Handle.ToInt32(), 74, 0, ref data);
                });
                Assert.NotNull(Chat(c, "carol"));
            }
        }

        [Fact]
        public void J26J27HistoryAndShopFromTheFriendMenu()
        {
            using (Client c = new Client())
            {
                LoggedIn(c, "alice");
                TrayOnly(c);
                Peer bob = new Peer("bob");
                bob.Say("alice", "logged line");
                Client.Until(() => c.Ui(() => CC.code.FormAccess.NoReadMsg.ContainsKey("bob")));
                Pick(c, "bob");
                c.Ui(() => Client.Call(c.Form, "tsmLookMsgLog_Click", null, EventArgs.Empty));
                // The history handler shows a window that the test finds among the open forms and
                // polls until the queued line appears.
                frmSendMsgLog log = c.Ui(() => Application.OpenForms.OfType<frmSendMsgLog>().First());
                Client.Until(() => c.Ui(() => Client.Field<IMLibrary.ExtRichTextBox.MyExtRichTextBox>(log, "RTBRecord").Text.Contains("logged line")));

                // No browser here: the shop address fails to open and the program goes on.
                c.Ui(() => Client.Call(c.Form, "tsmInWeb_Click", null, EventArgs.Empty));
                // Still visible means the failed launch ended no part of the program.
                Assert.True(c.Ui(() => c.Form.Visible));
            }
        }

        static TreeView Recent(Client c)
        {
            return Client.Field<CC.control.FriendList>(c.Form, "friendList1").tvRecent;
        }

        [Fact]
        public void J20J24J29AStrangersMessageKeepsThemAsStrangerAndRecentContactForTheNextLogin()
        {
            using (Client c = new Client())
            {
                LoggedIn(c, "bob");
                TrayOnly(c);
                new Peer("carol").Say("bob", "hello bob");
                Client.Until(() => c.Ui(() => Node(c, "carol") != null));
                // Carol is not bob's friend, so her message files her under the stranger group and
                // puts her first in the recent list.
                Assert.Equal("陌生人", c.Ui(() => Node(c, "carol").Parent.Name));
                Assert.Equal("carol", c.Ui(() => Recent(c).Nodes[0].Name));
            }
            // A new Client logs in again and finds carol under the stranger group from msg.db.
            using (Client c = new Client())
            {
                LoggedIn(c, "bob");
                Assert.Equal("陌生人", c.Ui(() => Node(c, "carol").Parent.Name));
                // A right click on a recent entry sets RiFriend to that user and shows the recent
                // menu; the menu is closed before going on.
                c.Ui(() => Client.Call(c.Form, "tvRecent_NodeMouseClick", Recent(c), new TreeNodeMouseClickEventArgs(Recent(c).Nodes[0], MouseButtons.Right, 1, 0, 0)));
                Assert.Equal("carol", c.Ui(() => Client.Field<agsXMPP.protocol.iq.roster.RosterItem>(c.Form, "RiFriend").UserName));
                Assert.True(c.Ui(() => Client.Field<ContextMenuStrip>(c.Form, "cmsCsMemu").Visible));
                c.Ui(() => Client.Field<ContextMenuStrip>(c.Form, "cmsCsMemu").Close());

                // Removed from the stranger group: gone from the tree and from msg.db.
                Pick(c, "carol");
                WithDialog<CC.msgbox.MsgConfimBox>(c, "tmsRemoveGroup_Click", f => f.DialogResult = DialogResult.OK);
                Client.Until(() => c.Ui(() => Node(c, "carol") == null));
                // No rows left in bob's local friend data means the removal reached msg.db, not
                // just the tree.
                Assert.Equal(0, new CC.Common.friend(Application.StartupPath, "bob").select(82, 20).Tables[0].Rows.Count);
            }
        }

        [Fact]
        public void J28J30AStrangerBlacklistedOrAddedAsFriendIsNoStrangerAtTheNextLogin()
        {
            using (Client c = new Client())
            {
                LoggedIn(c, "bob");
                TrayOnly(c);
                new Peer("carol").Say("bob", "hi");
                new Peer("dave").Say("bob", "hi");
                Client.Until(() => c.Ui(() => Node(c, "carol") != null && Node(c, "dave") != null));
                Pick(c, "carol");
                // Confirming this dialog moves carol into the blacklist group.
                WithDialog<CC.msgbox.MsgConfimBox>(c, "tsmAddBack_Click", f => f.DialogResult = DialogResult.OK);
                Client.Until(() => c.Ui(() => Node(c, "carol")?.Parent.Name == "黑名单"));
                Pick(c, "dave");
                c.Ui(() => Client.Call(c.Form, "tsmAddFriend_Click", null, EventArgs.Empty));
                fgroup fg = c.Ui(() => Application.OpenForms.OfType<fgroup>().First());
                c.Ui(() => Client.Call(fg, "btnOk_Click", null, EventArgs.Empty));
                // A missing node counts as still a stranger, so the loop waits through the moment
                // dave is between groups.
                Client.Until(() => c.Ui(() => (Node(c, "dave")?.Parent.Name ?? "陌生人") != "陌生人"));
            }
            using (Client c = new Client())
            {
                LoggedIn(c, "bob");
                // The stand-in server starts again from its seed, so only msg.db speaks here:
                // neither is loaded as a stranger.
                Assert.Null(c.Ui(() => Node(c, "carol")));
                Assert.Null(c.Ui(() => Node(c, "dave")));
            }
        }

        [Fact]
        public void J28J30J29BlacklistAddBackAndDelete()
        {
            using (Client c = new Client())
            {
                LoggedIn(c, "alice");
                TrayOnly(c);
                Peer bob = new Peer("bob");
                Pick(c, "bob");
                WithDialog<CC.msgbox.MsgConfimBox>(c, "tsmMoveToBlack_Click", f => f.DialogResult = DialogResult.OK);
                // The server log's MoveToBack label shows the request left before the tree is
                // checked.
                Client.Until(() => Logged(c, "label=\"MoveToBack\""));
                Assert.Equal("黑名单", c.Ui(() => Node(c, "bob").Parent.Name));

                // Added back from the blacklist (no verification): the server's roster notice puts
                // bob in the chosen group, and his messages arrive again.
                Pick(c, "bob");
                c.Ui(() => Client.Call(c.Form, "tsmAddBackFriend_Click", null, EventArgs.Empty));
                fgroup fg = c.Ui(() => Application.OpenForms.OfType<fgroup>().First());
                c.Ui(() => Client.Call(fg, "btnOk_Click", null, EventArgs.Empty));
                // The server's roster notice decides the group; with the dialog's default choice
                // that is 我的好友.
                Client.Until(() => c.Ui(() => Node(c, "bob").Parent.Name == "我的好友"));
                bob.Say("alice", "back again");
                // Bob's new message being queued shows he is no longer filtered out.
                Client.Until(() => c.Ui(() => CC.code.FormAccess.NoReadMsg.ContainsKey("bob")));

                // Deleted: gone from the server, the tree and the local friend list.
                Pick(c, "bob");
                WithDialog<CC.msgbox.MsgConfimBox>(c, "tsmDeleteFriend_Click", f => f.DialogResult = DialogResult.OK);
                // Both the server's delFriend label and the node's removal are awaited, since they
                // come separately.
                Client.Until(() => Logged(c, "label=\"delFriend\"") && c.Ui(() => Node(c, "bob") == null));
                // select(false) is the friend list without the blacklist, checked by its fname
                // column.
                Assert.DoesNotContain("bob", new CC.Common.msgFriend(Application.StartupPath, "alice").select(false).Tables[0].Rows.Cast<System.Data.DataRow>().Select(r => r["fname"].ToString()));

                // The blacklisted dave removed from the blacklist menu.
                Pick(c, "dave");
                WithDialog<CC.msgbox.MsgConfimBox>(c, "tsmRemoveBackGroup_Click", f => f.DialogResult = DialogResult.OK);
                Client.Until(() => c.Ui(() => Node(c, "dave") == null));
                // select(true) lists blacklisted friends; it empties once dave, its only row, is
                // removed.
                Assert.Equal(0, new CC.Common.msgFriend(Application.StartupPath, "alice").select(true).Tables[0].Rows.Count);
            }
        }

        [Fact]
        public void J31AliasIsSavedAndShownOnMessages()
        {
            using (Client c = new Client())
            {
                LoggedIn(c, "alice");
                TrayOnly(c);
                Peer bob = new Peer("bob");
                Pick(c, "bob");
                WithDialog<CC.msgbox.SetAliasName>(c, "tsmSetAliasName_Click", f =>
                {
                    // The alias is typed into the dialog's box and saved through its own OK
                    // handler.
                    Client.Field<TextBox>(f, "tbAlias").Text = "Bobby";
                    Client.Call(f, "btnOk_Click", null, EventArgs.Empty);
                });
                // The server log shows the alias sent as a remark.
                Client.Until(() => Logged(c, "<remark>Bobby</remark>"));
                bob.Say("alice", "who am i");
                Client.Until(() => c.Ui(() => CC.code.FormAccess.NoReadMsg.ContainsKey("bob")));
                c.Ui(() => c.Form.OpenMsgWin("bob"));
                // The record header is name(time), as in the chat layout tests, so the alias
                // appears before the bracket.
                Assert.Contains("Bobby(", c.Ui(() => Chat(c, "bob").RTBRecord.Text));
            }
        }

        [Fact]
        public void J33AddRenameAndDeleteAContactGroup()
        {
            using (Client c = new Client())
            {
                LoggedIn(c, "alice");
                // An fgroup used without being shown adds dave at once, into the same group as
                // bob.
                c.Ui(() => Client.Call(new fgroup(new UserObj("dave", "4", "10004"), false), "btnOk_Click", null, EventArgs.Empty));
                Client.Until(() => c.Ui(() => Node(c, "dave").Parent == Node(c, "bob").Parent));
                TreeView tv = c.Ui(() => Client.Field<CC.control.FriendList>(c.Form, "friendList1").rosterControl.treeView);
                c.Ui(() => Client.Call(c.Form, "tsmAddGroup_Click", null, EventArgs.Empty));
                // A new group node is inserted first in the tree.
                RosterNode added = c.Ui(() => (RosterNode)tv.Nodes[0]);
                // Ending the label edit names the group; the group id is filled in only once the
                // save comes back.
                c.Ui(() => Client.Call(c.Form, "treeView_AfterLabelEdit", tv, new NodeLabelEditEventArgs(added, "clients")));
                Client.Until(() => c.Ui(() => !string.IsNullOrEmpty(added.GroupId)));
                Assert.Equal("clients", c.Ui(() => added.Name));

                c.Ui(() => Client.Call(c.Form, "treeView_NodeMouseClick", null, new TreeNodeMouseClickEventArgs(added, MouseButtons.Left, 1, 0, 0)));
                // Rename starts another label edit on the clicked group, which the second
                // AfterLabelEdit commits.
                c.Ui(() => Client.Call(c.Form, "tsmiReName_Click", null, EventArgs.Empty));
                c.Ui(() => Client.Call(c.Form, "treeView_AfterLabelEdit", tv, new NodeLabelEditEventArgs(added, "buyers")));
                Client.Until(() => c.Ui(() => added.Name == "buyers"));
                // CLink's source and provider are static, so every later data call in the process
                // reads alice's msg.db.
                System.Data.CLink.Source = "Data Source=" + Path.Combine(Application.StartupPath, "Users", "alice", "msg.db");
                System.Data.CLink.SourceProviderName = "sqlite";
                Assert.Equal("buyers", Pols.Data.ExecuteDataSet("select GName from msgGroup where GId=@gid", new string[,] { { "@gid", c.Ui(() => added.GroupId) } }).Tables[0].Rows[0][0]);

                // Deleting 我的好友 (bob, and dave added to it above) moves both to 未分组.
                c.Ui(() => Client.Call(c.Form, "treeView_NodeMouseClick", null, new TreeNodeMouseClickEventArgs(Node(c, "bob").Parent, MouseButtons.Left, 1, 0, 0)));
                WithDialog<CC.msgbox.MsgConfimBox>(c, "tsmDeleteGroup_Click", f => f.DialogResult = DialogResult.OK);
                Client.Until(() => c.Ui(() => Node(c, "bob").Parent.Name == "未分组"));
                Assert.Equal("未分组", c.Ui(() => Node(c, "dave").Parent.Name));
                // The deleted group's node is gone from the top level.
                Assert.DoesNotContain(c.Ui(() => tv.Nodes.Cast<TreeNode>().Select(n => n.Name).ToList()), n => n == "我的好友");
            }
        }

        [Fact]
        public void J37SearchUsersPageAndAddOne()
        {
            using (Client c = new Client())
            {
                LoggedIn(c, "alice");
                c.Ui(() => Client.Call(c.Form, "tsmAddFriends_Click", null, EventArgs.Empty));
                frmSeardUser search = c.Ui(() => Application.OpenForms.OfType<frmSeardUser>().First());
                DataGridView grid = c.Ui(() => Client.Field<DataGridView>(search, "dgvResult"));
                c.Ui(() =>
                {
                    // One row per page: "a" matches carol on the first page and dave on the
                    // second, where Next is disabled.
                    search.PageSize = 1;
                    Client.Field<TextBox>(search, "txtNickName").Text = "a";
                    Client.Call(search, "btnOK_Click", null, EventArgs.Empty);
                });
                Client.Until(() => c.Ui(() => grid.Rows.Count == 1 && Client.Field<Label>(search, "lblNext").Enabled));
                Assert.Equal("carol", c.Ui(() => grid.Rows[0].Cells["un"].Value));
                c.Ui(() => Client.Call(search, "lblNext_Click", null, EventArgs.Empty));
                Client.Until(() => c.Ui(() => "dave".Equals(grid.Rows[0].Cells["un"].Value)));
                Assert.False(c.Ui(() => Client.Field<Label>(search, "lblNext").Enabled));

                c.Ui(() =>
                {
                    // The selected row is what the add button hands to fgroup.
                    grid.Rows[0].Selected = true;
                    Client.Call(search, "btnAddFriend_Click", null, EventArgs.Empty);
                });
                fgroup fg = c.Ui(() => Application.OpenForms.OfType<fgroup>().First());
                c.Ui(() => Client.Call(fg, "btnOk_Click", null, EventArgs.Empty));
                Client.Until(() => c.Ui(() => Node(c, "dave") != null && Node(c, "dave").Parent.Name == "我的好友"));

                // By company name, from page 1 again.
                c.Ui(() =>
                {
                    Client.Call(search, "btnLast_Click", null, EventArgs.Empty);
                    search.PageSize = 10;
                    // This radio button switches the search to company name.
                    Client.Field<RadioButton>(search, "radioButton1").Checked = true;
                    Client.Field<TextBox>(search, "tbCompanyName").Text = "纺织";
                    Client.Call(search, "btnOK_Click", null, EventArgs.Empty);
                });
                Client.Until(() => c.Ui(() => grid.Rows.Count == 1 && "carol".Equals(grid.Rows[0].Cells["un"].Value)));
            }
        }

        [Fact]
        public void J38FriendRequestThenAcceptanceNotice()
        {
            using (Client c = new Client())
            {
                LoggedIn(c, "carol");
                Peer bob = new Peer("bob");
                // The friend request is a set search IQ addressed to bob himself. One field names
                // carol as the target, with group 1, and a hidden field holds the greeting. Carol
                // sees it as an AddFriendMsg.
                agsXMPP.protocol.iq.search.SearchIq ask = new agsXMPP.protocol.iq.search.SearchIq { To = bob.Conn.MyJID, Type = IqType.set };
                agsXMPP.protocol.x.data.Data data = new agsXMPP.protocol.x.data.Data(agsXMPP.protocol.x.data.XDataFormType.submit);
                data.AddField(new agsXMPP.protocol.x.data.Field("sh", "addFriend", agsXMPP.protocol.x.data.FieldType.text_single) { Value = "carol", GroupId = "1" });
                data.AddField(new agsXMPP.protocol.x.data.Field("msg", "msg", agsXMPP.protocol.x.data.FieldType.hidden) { Value = "bob here" });
                ask.Query.Data = data;
                bob.Conn.Send(ask);
                Client.Until(() => c.Ui(() => Application.OpenForms.OfType<CC.msgbox.AddFriendMsg>().Any()));

                // Carol accepts by adding bob back; both get the roster notice.
                c.Ui(() => Client.Call(new fgroup(new UserObj("bob", "2", "10002"), false), "btnOk_Click", null, EventArgs.Empty));
                Client.Until(() => c.Ui(() => Node(c, "bob") != null));
                Client.Until(() => bob.Has(m => m.Type == MessageType.roster && m.rosterItem.UserName == "carol"));
                // Carol's own roster notice is queued like a message, and the hotkey opens it as a
                // message box.
                Assert.True(c.Ui(() => CC.code.FormAccess.NoReadMsg.Values.OfType<Message>().Any(m => m.Type == MessageType.roster)));
                c.Ui(() => CC.Common.Win32.SendMessage(c.Form.Handle, 786, 5001, 0));
                Assert.True(c.Ui(() => Application.OpenForms.OfType<CC.msgbox.MessageBox>().Any()));
            }
        }

        [Fact]
        public void J38ARosterNoticeWhoseItemHasNoGroupSavesTheFriend()
        {
            using (Client c = new Client())
            {
                LoggedIn(c, "carol");
                // Bob is deleted from carol's local friends first, so only the notice can add him
                // back.
                new CC.Common.msgFriend(Application.StartupPath, "carol").delFriend("bob");
                Peer bob = new Peer("bob");
                bob.Conn.Send(new Message
                {
                    Type = MessageType.roster, To = new Jid("carol@" + CC.code.FormAccess.ServerIp), Body = "bob已成为您的好友", MsgType = "0",
                    SendDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"),
                    rosterItem = new agsXMPP.protocol.iq.roster.RosterItem { Jid = new Jid("bob@localhost"), Name = "bob", UserName = "bob", UserId = "10002", OnLine = "1" },
                });
                // Once the notice is queued, bob is in both carol's msg.db friends and FriendList,
                // even though the roster item names no group.
                Client.Until(() => c.Ui(() => CC.code.FormAccess.NoReadMsg.Values.OfType<Message>().Any(m => m.Type == MessageType.roster)));
                Assert.Contains("bob", new CC.Common.msgFriend(Application.StartupPath, "carol").select(false).Tables[0].Rows.Cast<System.Data.DataRow>().Select(r => r["fname"].ToString()));
                Assert.True(c.Ui(() => CC.code.FormAccess.FriendList.ContainsKey("bob")));
            }
        }
    }
}
