/*
 * Drives the group chat of the desktop client from start to finish. Each test logs a Client in and
 * calls the private event handlers of the friend list, group window, information window and search
 * window on the UI thread. It then checks what the windows show, what goes into the local message
 * log and the client's XMPP log, and what a second raw XMPP connection receives. LoggedIn waits
 * for the group list and then calls Quiet, which resets the static window registries and unread
 * entries that every test shares. Select comes before RightClickGroup and Open. Start queues a
 * handler that opens a modal window, and Answer or Ok then finds that window and closes it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using agsXMPP;
using agsXMPP.protocol.client;
using CC.control;
using CC.UI.Misc;
using Xunit;
using Message = agsXMPP.protocol.client.Message;

namespace CC.Tests
{
    /// <summary>
    /// Group chat ("business circles"): the group window opened from the group list, its messages,
    /// member list and menus, group information, and joining a group. alice runs the program; the
    /// other member is a plain connection of the test.
    /// </summary>
    public class GroupTests
    {
        /// <summary>A second member, logged in beside the program; the messages it receives.</summary>
        sealed class Member : IDisposable
        {
            /// <summary>
            /// A separate agsXMPP connection, outside the program under test, so anything sent on
            /// it reaches the server from another user.
            /// </summary>
            public readonly XmppClientConnection Conn = new XmppClientConnection();
            /// <summary>
            /// Filled on the connection's receive thread and read on the test thread, so every
            /// access locks the list itself.
            /// </summary>
            public readonly List<Message> Got = new List<Message>();

            /// <summary>
            /// Logs in to the same server and port the program uses, with the password passed
            /// through the same DES encoder. The handler is attached before Open, so no message
            /// that arrives early is lost. The constructor waits for the Connected state so that a
            /// Send right after construction goes out on a live session.
            /// </summary>
            public Member(string user)
            {
                Conn.Server = CC.code.FormAccess.ServerIp;
                Conn.Port = CC.code.FormAccess.ServicePort;
                Conn.Username = user;
                Conn.Password = Web.Common.Encrypt.DES.Encode("123456");
                Conn.OnMessage += (s, m) => { lock (Got) Got.Add(m); };
                Conn.Open();
                Client.Until(() => Conn.XmppConnectionState == XmppConnectionState.Connected);
            }

            /// <summary>
            /// Returns the first received message that matches, waiting until one has arrived. Got
            /// is never cleared, so a second call with the same predicate returns the same message
            /// again; callers that expect a later one must exclude the earlier message.
            /// </summary>
            public Message Wait(Func<Message, bool> match)
            {
                Client.Until(() => { lock (Got) return Got.Any(match); });
                // Evaluated again under the lock after the wait. Messages are only ever added, so
                // First finds the match the wait saw.
                lock (Got) return Got.First(match);
            }

            public void Dispose()
            {
                // Every test creates a Member in a using block, so the member's session ends with
                // the test.
                Conn.Close();
            }
        }

        /// <summary>
        /// Waits until the group list has at least one row, meaning the group list has come back
        /// after login. Only then does it reset shared state, because the tests select rows by
        /// group id and need those rows to exist.
        /// </summary>
        static Client LoggedIn(string user)
        {
            Client c = new Client();
            c.Login(user, "123456");
            Client.Until(() => c.Ui(() => Client.Field<FriendList>(c.Form, "friendList1").lvGroup.Items.Count > 0));
            Quiet(c);
            return c;
        }

        /// <summary>No notification sounds (this machine has no sound device, and Mono's player
        /// thread can stall the runtime), and no windows or unread entries left by earlier tests.</summary>
        static void Quiet(Client c)
        {
            // Runs as one call on the UI thread, because forms may only be closed from the thread
            // that owns them.
            c.Ui(() =>
            {
                CC.Common.config.IsSound = false;
                CC.code.FormAccess.listTM.Clear();
                // ToArray takes a snapshot first, because closing a form removes it from
                // Application.OpenForms while the loop is still running; the main form is kept.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != c.Form).ToArray())
                    f.Close();
                // These static registries map a group id to a window handle. Clearing them makes
                // Open and ViewInfo find the window created by this test, not a handle left behind
                // by an earlier one.
                Util.GroupChatForms.Clear();
                Util.GroupInfoForms.Clear();
                // Tests look for the "9001|group" key, so only messages that arrive during the
                // current test may be in here.
                CC.code.FormAccess.NoReadMsg.Clear();
            });
        }

        /// <summary>
        /// Reads the private field again on every call, on the UI thread, rather than caching the
        /// control.
        /// </summary>
        static FriendList Friends(Client c)
        {
            return c.Ui(() => Client.Field<FriendList>(c.Form, "friendList1"));
        }

        /// <summary>Selects the group's row as a click would.</summary>
        static void Select(Client c, string groupId)
        {
            c.Ui(() =>
            {
                // The group tab is made current first, so the group ListView is the active list,
                // as it is after a real click.
                Friends(c).tcUserList.SelectedTab = Friends(c).tpGroup;
                ListView lv = Friends(c).lvGroup;
                // Every row is assigned, so the matching row becomes the only selected one. If no
                // row's BusinessDistrict Id equals groupId, nothing stays selected. The cast to
                // the program's listViewItem is what gives access to Value.
                foreach (ListViewItem i in lv.Items)
                    i.Selected = ((CC.Common.Model.BusinessDistrict)((listViewItem)i).Value).Id == groupId;
            });
        }

        /// <summary>Right-clicks the group's row; its menu (cmsGroupRight) is then closed again.</summary>
        static void RightClickGroup(Client c, string groupId)
        {
            Select(c, groupId);
            c.Ui(() =>
            {
                // The handler is called directly, so it sees the selection made just above. The
                // menu it shows is closed at once, so no open popup carries into later steps.
                Client.Call(Friends(c), "lvGroup_MouseClick", Friends(c).lvGroup, new MouseEventArgs(MouseButtons.Right, 1, 10, 10, 0));
                Client.Field<ContextMenuStrip>(Friends(c), "cmsGroupRight").Close();
            });
        }

        /// <summary>Double-clicks the group's row; returns its window once the details have come.</summary>
        static frmGroupSendMsg Open(Client c, string groupId)
        {
            Select(c, groupId);
            c.Ui(() => Client.Call(Friends(c), "lvGroup_MouseDoubleClick", Friends(c).lvGroup, new MouseEventArgs(MouseButtons.Left, 2, 10, 10, 0)));
            // The double-click registers the new window's handle under the group id, and
            // FromHandle turns that handle back into the form.
            frmGroupSendMsg f = c.Ui(() => (frmGroupSendMsg)Control.FromHandle((IntPtr)Util.GroupChatForms[groupId]));
            // The member list fills only after the group details have come back, so waiting on it
            // also waits for that round trip.
            Client.Until(() => c.Ui(() => f.Visible && Client.Field<ListView>(f, "lvFriendList").Items.Count > 0));
            return f;
        }

        /// <summary>Runs a handler that opens a modal window, without waiting for it.</summary>
        static void Start(Client c, Action a)
        {
            // BeginInvoke queues the action and returns at once. The test thread stays free to
            // find and answer the modal window, which a synchronous UI call would wait on until
            // the window closed.
            c.Form.BeginInvoke(a);
        }

        /// <summary>Waits for an open window (a modal one runs its own loop on the UI thread) and runs a on its thread.</summary>
        static T Answer<T>(Client c, Func<Form, bool> match, Action<Form> a = null) where T : class
        {
            Form f = null;
            // f is assigned inside the condition, so the form found on the last try is kept. Each
            // try takes a snapshot of the open, visible forms on the UI thread and gives null
            // until one matches.
            Client.Until(() => (f = c.Ui(() => Application.OpenForms.Cast<Form>().ToArray().FirstOrDefault(x => x.Visible && match(x)))) != null);
            // Invoke runs the action on the thread that owns f. For a modal window this is the UI
            // thread while its own message loop is running.
            if (a != null)
                f.Invoke(a, f);
            // The as cast gives null, not an exception, when the window found is not a T.
            return f as T;
        }

        /// <summary>Closes the message box that shows text, as its OK button would.</summary>
        static void Ok(Client c, string text)
        {
            // Matching on the type name catches any message box class whose name contains
            // MessageBox. The text is searched across the window and all its child controls, and
            // Close then stands in for pressing OK.
            Answer<Form>(c, f => f.GetType().Name.Contains("MessageBox") && Texts(f).Contains(text), f => f.Close());
        }

        /// <summary>The texts a window shows (Mono's message box draws its own).</summary>
        static string Texts(Control c)
        {
            // The private msgbox_text field exists only on message boxes that draw their own text;
            // for every other control GetField gives null and that part becomes "". The result
            // ends with the texts of all children, found recursively and joined by spaces. For
            // example, a form "A" holding one label "B" gives "A B ".
            System.Reflection.FieldInfo drawn = c.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            return (drawn == null ? "" : drawn.GetValue(c) + " ") + c.Text + " " + string.Join(" ", c.Controls.Cast<Control>().Select(Texts));
        }

        /// <summary>
        /// Both parts must appear in the same log line; null lines are skipped. The lock matches
        /// the other places where c.Log is read.
        /// </summary>
        static bool Logged(Client c, string part1, string part2)
        {
            lock (c.Log)
                return c.Log.Any(l => l != null && l.Contains(part1) && l.Contains(part2));
        }

        static ListView Members(frmGroupSendMsg f)
        {
            return Client.Field<ListView>(f, "lvFriendList");
        }

        /// <summary>Right-clicks the member's row in the group window and returns the menu's item names.</summary>
        static string[] RightClick(Client c, frmGroupSendMsg f, string user)
        {
            // Rows are matched on Name, which holds the user name, while Text holds the display
            // name. The loop repeats until exactly one row is selected, so it also waits until
            // that member's row exists after the list has been rebuilt.
            Client.Until(() => c.Ui(() =>
            {
                foreach (ListViewItem i in Members(f).Items)
                    i.Selected = i.Name == user;
                return Members(f).SelectedItems.Count == 1;
            }));
            return c.Ui(() =>
            {
                // The handler is given a right-button event with the member's row already
                // selected.
                Client.Call(f, "lvFriendList_MouseClick", Members(f), new MouseEventArgs(MouseButtons.Right, 1, 10, 10, 0));
                ContextMenuStrip menu = Client.Field<ContextMenuStrip>(f, "cmsFriendMenu");
                menu.Close();
                // Every item still in the menu's Items collection is returned, whether visible or
                // not. The tests therefore compare which items the handler left in the collection
                // for that member.
                return menu.Items.Cast<ToolStripItem>().Select(i => i.Name).ToArray();
            });
        }

        static Message GroupMessage(string groupId, string body, string face = "")
        {
            return new Message
            {
                Type = MessageType.groupchat, To = new Jid(groupId + "@127.0.0.1"), Body = body, MsgType = "14", SendDate = DateTime.Now.ToString(),
                face = face, FontName = "Arial|255|0|0|255|9.75|0|0|1|",
            };
        }

        /// <summary>
        /// A second double-click on the same row must reuse the window. The group's details are
        /// requested from the server only once, and closing the window removes its entry from the
        /// registry.
        /// </summary>
        [Fact]
        public void J40DoubleClickOpensTheGroupWindowOnce()
        {
            using (Client c = LoggedIn("alice"))
            {
                frmGroupSendMsg f = Open(c, "9001");
                // Sent while the first window is still open and registered.
                c.Ui(() => Client.Call(Friends(c), "lvGroup_MouseDoubleClick", Friends(c).lvGroup, new MouseEventArgs(MouseButtons.Left, 2, 10, 10, 0)));

                Assert.Equal(1, c.Ui(() => Application.OpenForms.OfType<frmGroupSendMsg>().Count()));
                Assert.Equal("五金商圈(80001)", c.Ui(() => f.Text));
                Assert.Equal("商圈成员(1/3)", c.Ui(() => Client.Field<Label>(f, "lblGroupCount").Text));
                Assert.Equal(new[] { "爱丽丝(激活者)", "鲍勃", "卡萝尔" }, c.Ui(() => Client.Field<ListView>(f, "lvFriendList").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray()));
                // Assert.Single fails if the details request was sent a second time by the
                // repeated double-click.
                lock (c.Log)
                    Assert.Single(c.Log, l => l != null && l.Contains("xmpp <- alice") && l.Contains("type=\"get\">9001<query xmlns=\"cc:iq:businessdistrict\""));

                c.Ui(() => f.Close());
                // Read after Close has returned on the UI thread, so the FormClosed cleanup has
                // already run by this point.
                Assert.False(Util.GroupChatForms.ContainsKey("9001"));
            }
        }

        /// <summary>
        /// The window stays registered while hidden, so the double-click must show that same form
        /// again rather than create a second one.
        /// </summary>
        [Fact]
        public void J40DoubleClickBringsBackTheHiddenGroupWindow()
        {
            using (Client c = LoggedIn("alice"))
            {
                frmGroupSendMsg f = Open(c, "9001");
                // Without a window manager nothing is minimized here: a hidden window stands for it.
                c.Ui(() => f.Hide());
                c.Ui(() => Client.Call(Friends(c), "lvGroup_MouseDoubleClick", Friends(c).lvGroup, new MouseEventArgs(MouseButtons.Left, 2, 10, 10, 0)));
                Assert.True(c.Ui(() => f.Visible));
                Assert.Single(c.Ui(() => Application.OpenForms.OfType<frmGroupSendMsg>().ToArray()));
            }
        }

        /// <summary>
        /// Enter in the send box sends the text. The other member must receive it from the group's
        /// address, with alice named in auth. The record must start with the sender's display name,
        /// the send box must be empty, and the text must be stored in the local group log with
        /// messtype "14".
        /// </summary>
        [Fact]
        public void J41MessageTypedAndSentReachesTheOtherMember()
        {
            using (Client c = LoggedIn("alice"))
            using (Member bob = new Member("bob"))
            {
                frmGroupSendMsg f = Open(c, "9001");
                c.Ui(() =>
                {
                    f.RTBSend.AppendText("hello circle");
                    Client.Call(f, "RTBSend_KeyDown", f.RTBSend, new KeyEventArgs(Keys.Enter));
                });

                Message m = bob.Wait(x => x.Type == MessageType.groupchat);
                Assert.Equal("hello circle", m.Body);
                Assert.Equal("9001", m.From.User);
                Assert.Equal("alice", m.auth.Username);
                Assert.StartsWith("爱丽丝(", c.Ui(() => f.RTBRecord.Text));
                Assert.Contains("hello circle", c.Ui(() => f.RTBRecord.Text));
                Assert.Equal("", c.Ui(() => f.RTBSend.Text));
                // The group log is read again from alice's message store under the start-up
                // directory, not from the window.
                DataTable log = new CC.Common.MessageLog(Application.StartupPath, "alice").GroupLog("9001").Tables[0];
                Assert.Contains(log.Rows.Cast<DataRow>(), r => r["message"].ToString() == "hello circle" && r["messtype"].ToString() == "14");
            }
        }

        /// <summary>
        /// Three messages arrive while no group window is open. For "html &lt;br /&gt; tag" the
        /// picture position 15 is the sent length: "html " is 5 characters, "&lt;br /&gt;" is 6
        /// more, making 11, and " tag" brings it to 15. The shown text "html \n tag" is only 10
        /// characters long.
        /// </summary>
        [Fact]
        public void J42MessageArrivesAsUnreadWithTheWindowClosedAndInTheOpenWindow()
        {
            using (Client c = LoggedIn("alice"))
            using (Member bob = new Member("bob"))
            {
                // Spaces before an emoticon come as they were sent.
                bob.Conn.Send(GroupMessage("9001", "  ", "2,5|"));
                // Picture positions count "<br />" as sent; the shown text is shorter.
                bob.Conn.Send(GroupMessage("9001", "html <br /> tag", "15,5|"));
                bob.Conn.Send(GroupMessage("9001", "while closed"));
                // The wait is on the last message sent, both as an unread entry and as a row
                // stored in the log.
                Client.Until(() => CC.code.FormAccess.NoReadMsg.ContainsKey("9001|group") && new CC.Common.MessageLog(Application.StartupPath, "alice").GroupLog("9001").Tables[0].Rows.Cast<DataRow>().Any(r => r["message"].ToString() == "while closed"));
                // The notification timer must be running while an unread group message is waiting.
                Assert.True(c.Ui(() => Client.Field<Timer>(c.Form, "timeNoti").Enabled));

                // The assertions below expect ShowForm to open the window of the group that has
                // the unread message, and to remove that unread entry.
                c.Ui(() => c.Form.ShowForm());
                frmGroupSendMsg f = c.Ui(() => (frmGroupSendMsg)Control.FromHandle((IntPtr)Util.GroupChatForms["9001"]));
                Client.Until(() => c.Ui(() => f.Visible));
                Assert.Contains("while closed", c.Ui(() => f.RTBRecord.Text));
                // Emoticon "5" from the first message must be drawn in the record again, after the
                // two spaces that came before it.
                Assert.NotNull(c.Ui(() => f.RTBRecord.findPic("5")));
                Assert.False(CC.code.FormAccess.NoReadMsg.ContainsKey("9001|group"));

                // With the window open, new messages go straight into the record and create no
                // unread entry.
                bob.Conn.Send(GroupMessage("9001", "open <br /> tag", "15,5|"));
                bob.Conn.Send(GroupMessage("9001", "from bob"));
                Client.Until(() => c.Ui(() => f.RTBRecord.Text.Contains("from bob")));
                // The "<br />" is shown as a line break, and the spaces on both sides of it are
                // kept.
                Assert.Contains("open \n tag", c.Ui(() => f.RTBRecord.Text));
                Assert.Contains("鲍勃(", c.Ui(() => f.RTBRecord.Text));
                Assert.False(CC.code.FormAccess.NoReadMsg.ContainsKey("9001|group"));
            }
        }

        [Fact]
        public void J41EmptyAndOverlongMessagesAreRefused()
        {
            using (Client c = LoggedIn("alice"))
            {
                frmGroupSendMsg f = Open(c, "9001");
                // The empty-message refusal shows a modal box, so the send is queued and the box
                // is answered from the test thread.
                Start(c, () => f.SendMsg());
                Ok(c, "不能发送空消息。");

                // Run synchronously, because the overlong case puts a notice into the record
                // instead of opening a modal box.
                c.Ui(() => { f.RTBSend.Text = new string('x', 4001); f.SendMsg(); });
                Assert.Contains("发送消息内容超长，请分条发送。", c.Ui(() => f.RTBRecord.Text));
                // The refused text stays in the send box, and the send button stays enabled.
                Assert.Equal(4001, c.Ui(() => f.RTBSend.TextLength));
                Assert.True(c.Ui(() => Client.Field<Control>(f, "btnSend").Enabled));
                // No groupchat stanza from alice may appear in the log for either refused message.
                Assert.False(Logged(c, "xmpp <- alice", "type=\"groupchat\""));
            }
        }

        [Fact]
        public void J43PickedPictureAndScreenshotAreSentWithTheMessageAndTextIsPasted()
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "cc-group-pic.png");
            // A 30 by 20 PNG in the temporary directory serves as the picture chosen in the file
            // dialog.
            new System.Drawing.Bitmap(30, 20).Save(file, System.Drawing.Imaging.ImageFormat.Png);
            using (Client c = LoggedIn("alice"))
            using (Member bob = new Member("bob"))
            {
                frmGroupSendMsg f = Open(c, "9001");
                c.Ui(() =>
                {
                    // Clipboard access needs the UI thread, which is a single-threaded apartment.
                    Clipboard.SetText("see ");
                    Client.Call(f, "RTBSend_KeyDown", f.RTBSend, new KeyEventArgs(Keys.Control | Keys.V));
                });
                Assert.Equal("see ", c.Ui(() => f.RTBSend.Text));
                Start(c, () => Client.Call(f, "tsbtnCutPic_Click", null, EventArgs.Empty));
                // The file dialog is found as a visible modal form titled Open. Its only editable
                // combo box takes the path, and its Open button confirms the choice.
                Answer<Form>(c, x => x.Text == "Open" && x.Modal, x =>
                {
                    Controls(x).OfType<ComboBox>().First(b => b.DropDownStyle != ComboBoxStyle.DropDownList).Text = file;
                    Controls(x).OfType<Button>().First(b => b.Text == "Open").PerformClick();
                });
                // The send box counts inserted pictures in gifs; one means the picked file was
                // inserted.
                Client.Until(() => c.Ui(() => f.RTBSend.gifs.Count == 1));
                Start(c, () => Client.Call(f, "tsbCut_Click", null, EventArgs.Empty));
                // Setting DialogResult closes the modal capture window, and the handler then
                // inserts the given Image as the screenshot.
                Answer<Form>(c, x => x is CSharpWin.CaptureImageTool, x => { ((CSharpWin.CaptureImageTool)x).Image = new System.Drawing.Bitmap(40, 30); x.DialogResult = DialogResult.OK; });
                Client.Until(() => c.Ui(() => f.RTBSend.gifs.Count == 2));
                c.Ui(() => f.SendMsg());

                Message m = bob.Wait(x => x.Type == MessageType.groupchat);
                // face holds "position,name|" entries. Splitting on '|' and then on ',' keeps each
                // name, so "3,5|" gives "5".
                string[] pictures = m.face.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split(',')[1]).ToArray();
                Assert.Equal(2, pictures.Length);
                // Both inserted pictures must have names of at least 32 characters, unlike the
                // short emoticon ids.
                Assert.All(pictures, p => Assert.True(p.Length >= 32));
                // Each picture must appear in its own GroupImg upload log line that also mentions
                // bytes.
                foreach (string p in pictures)
                    Client.Until(() => Logged(c, "picture <- GroupImg from alice to 9001 " + p, "bytes"));
                // The record must show both pictures of the sent message.
                Assert.Equal(2, c.Ui(() => f.RTBRecord.gifs.Count));

                // A picture alone is sent too.
                Start(c, () => Client.Call(f, "tsbCut_Click", null, EventArgs.Empty));
                Answer<Form>(c, x => x is CSharpWin.CaptureImageTool, x => { ((CSharpWin.CaptureImageTool)x).Image = new System.Drawing.Bitmap(20, 10); x.DialogResult = DialogResult.OK; });
                Client.Until(() => c.Ui(() => f.RTBSend.gifs.Count == 1));
                Start(c, () => f.SendMsg());
                // Excluding m is needed because Wait returns the first match, which would be the
                // earlier message. With no text the picture sits at position 0, so face starts
                // with "0,".
                Assert.StartsWith("0,", bob.Wait(x => x.Type == MessageType.groupchat && x != m).face);
            }
        }

        /// <summary>
        /// Flattens the control tree depth first, with each control followed by all of its
        /// descendants.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Control> Controls(Control c)
        {
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(Controls(x)));
        }

        [Fact]
        public void J44EmoticonAndBoldFontGoWithTheMessage()
        {
            using (Client c = LoggedIn("alice"))
            using (Member bob = new Member("bob"))
            {
                frmGroupSendMsg f = Open(c, "9001");
                c.Ui(() =>
                {
                    // The font handler runs first, then bold is turned on, so the bold setting
                    // travels in FontName and stays on in MsgFont.
                    Client.Call(f, "tsbtnFont_Click", null, EventArgs.Empty);
                    Client.Call(f, "btnBord_Click", null, EventArgs.Empty);
                    f.RTBSend.AppendText("hi ");
                    Client.Call(f, "TsbtnFace_Click", null, EventArgs.Empty);
                    frmFace face = Application.OpenForms.OfType<frmFace>().Single(x => x.Visible);
                    // Clicking the control named "5" in the picker inserts emoticon "5" after "hi
                    // ". The picker must be hidden afterwards.
                    Client.Call(face, "pic_Click", face.Controls["5"], EventArgs.Empty);
                    Assert.False(face.Visible);
                    f.SendMsg();
                });

                Message m = bob.Wait(x => x.Type == MessageType.groupchat);
                // "hi " is three characters long, so the emoticon's position is 3 and face becomes
                // "3,5|".
                Assert.Equal("3,5|", m.face);
                Assert.EndsWith("|0|0|1|", m.FontName);
                Assert.True(c.Ui(() => CC.code.FormAccess.MsgFont.Bold));
                Assert.NotNull(c.Ui(() => f.RTBRecord.findPic("5")));
            }
        }

        [Fact]
        public void J45QuickReplySendsItsText()
        {
            using (Client c = LoggedIn("alice"))
            using (Member bob = new Member("bob"))
            {
                // The quick reply is saved to alice's msg.db before the window opens, so the menu
                // built by the send button lists it.
                new CC.Common.AutoReplay("马上就到", 1) { connstr = Application.StartupPath + "/Users/alice/msg.db" }.Save();
                frmGroupSendMsg f = Open(c, "9001");
                ToolStripItem reply = c.Ui(() =>
                {
                    // With the send box empty, the send button's handler must show the cmsMsg menu
                    // of quick replies instead of sending.
                    Client.Call(f, "btnSend_Click", Client.Field<Control>(f, "btnSend"), EventArgs.Empty);
                    ContextMenuStrip menu = Client.Field<ContextMenuStrip>(f, "cmsMsg");
                    Assert.True(menu.Visible);
                    return menu.Items.Cast<ToolStripItem>().First(i => i.Text == "马上就到");
                });
                // Clicking the reply sends its text as a group message and also writes it into the
                // record.
                c.Ui(() => reply.PerformClick());

                Assert.Equal("马上就到", bob.Wait(x => x.Type == MessageType.groupchat).Body);
                Assert.Contains("马上就到", c.Ui(() => f.RTBRecord.Text));
            }
        }

        [Fact]
        public void J46MemberMenuOpensTheMembersChatAndProfile()
        {
            using (Client c = LoggedIn("alice"))
            {
                frmGroupSendMsg f = Open(c, "9001");
                // Alice's own row offers only the web and profile items. Another member's row adds
                // chat, admin and removal items.
                Assert.Equal(new[] { "tsmInWeb", "tsmViweFriendInfo" }, RightClick(c, f, "alice"));
                Assert.Equal(new[] { "tsmSendMsg", "tsmInWeb", "tsmViweFriendInfo", "tsmSetManage", "tsmRemoveUser" }, RightClick(c, f, "carol"));

                // Both handlers act on the row selected by the last RightClick, which is carol's.
                c.Ui(() => Client.Call(f, "tsmSendMsg_Click", null, EventArgs.Empty));
                Assert.True(c.Ui(() => Control.FromHandle((IntPtr)Util.ChatForms["carol"]) is frmSendMessage));
                c.Ui(() => Client.Call(f, "tsmViweFriendInfo_Click", null, EventArgs.Empty));
                Assert.True(c.Ui(() => Control.FromHandle((IntPtr)Util.PersonalForms["carol"]).Visible));
                // Opening the profile must send a request addressed to carol's full JID.
                Client.Until(() => Logged(c, "xmpp <- alice", "to=\"carol@localhost/Resource\""));
            }
        }

        [Fact]
        public void J47OwnerSetsAndRemovesAdminsAndRemovesAMember()
        {
            using (Client c = LoggedIn("alice"))
            {
                frmGroupSendMsg f = Open(c, "9001");
                // Each admin change is confirmed once the member's display text ends with the
                // admin suffix. The member list is rebuilt between rounds, so RightClick selects
                // the row again each time.
                foreach (string user in new[] { "bob", "carol" })
                {
                    RightClick(c, f, user);
                    c.Ui(() => Client.Call(f, "tsmSetManage_Click", null, EventArgs.Empty));
                    // Items[user] looks the row up by its Name key.
                    Client.Until(() => c.Ui(() => Members(f).Items[user].Text.EndsWith("(管理员)")));
                }
                RightClick(c, f, "bob");
                c.Ui(() => Client.Call(f, "tsmOutManage_Click", null, EventArgs.Empty));
                Client.Until(() => c.Ui(() => Members(f).Items["bob"].Text == "鲍勃"));

                RightClick(c, f, "bob");
                // Removal asks for confirmation in a modal box, so it is queued and the box is
                // answered with OK.
                Start(c, () => Client.Call(f, "tsmRemoveUser_Click", null, EventArgs.Empty));
                Answer<Form>(c, x => x is CC.msgbox.MsgConfimBox, x => x.DialogResult = DialogResult.OK);
                Client.Until(() => c.Ui(() => !Members(f).Items.ContainsKey("bob")));
                // The server's reply of type result must appear in the log.
                Assert.True(Logged(c, "xmpp -> alice", "type=\"result\""));
            }
        }

        /// <summary>
        /// The left click is queued in the same UI callback and runs once the modal confirmation
        /// has been answered. Only the member chosen through the right click, bob, may be removed;
        /// carol's row must stay.
        /// </summary>
        [Fact]
        public void J47RemovalReplyRemovesTheMemberAfterALeftClickInTheList()
        {
            using (Client c = LoggedIn("alice"))
            {
                frmGroupSendMsg f = Open(c, "9001");
                RightClick(c, f, "bob");
                // The left click comes before the server's reply is handled.
                Start(c, () =>
                {
                    Client.Call(f, "tsmRemoveUser_Click", null, EventArgs.Empty);
                    Client.Call(f, "lvFriendList_MouseClick", Members(f), new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
                });
                Answer<Form>(c, x => x is CC.msgbox.MsgConfimBox, x => x.DialogResult = DialogResult.OK);
                Client.Until(() => c.Ui(() => !Members(f).Items.ContainsKey("bob")));
                Assert.True(c.Ui(() => Members(f).Items.ContainsKey("carol")));
            }
        }

        [Fact]
        public void J47AdminRulesAnsweredByTheServerAreShown()
        {
            using (Client c = LoggedIn("alice"))
            {
                frmGroupSendMsg f = Open(c, "9001");
                RightClick(c, f, "bob");
                c.Ui(() => Client.Call(f, "tsmSetManage_Click", null, EventArgs.Empty));
                Client.Until(() => c.Ui(() => Members(f).Items["bob"].Text.EndsWith("(管理员)")));
                // The server refuses to take away the last admin, and then refuses to set that
                // admin again. Each refusal appears as a message box whose text is waited for.
                Start(c, () => Client.Call(f, "tsmOutManage_Click", null, EventArgs.Empty));
                Ok(c, "必须保留一个管理员权限!");
                Start(c, () => Client.Call(f, "tsmSetManage_Click", null, EventArgs.Empty));
                Ok(c, "设置失败!");

                // In group 9002 alice sees only the chat, web and profile items, none of the admin
                // items.
                frmGroupSendMsg g = Open(c, "9002");
                Assert.Equal(new[] { "tsmSendMsg", "tsmInWeb", "tsmViweFriendInfo" }, RightClick(c, g, "bob"));
            }
        }

        [Fact]
        public void J48OwnerEditsGroupInformationAndAMemberOnlyReadsIt()
        {
            using (Client c = LoggedIn("alice"))
            {
                RightClickGroup(c, "9001");
                c.Ui(() => Client.Call(Friends(c), "tmsLooKGroupInfo_Click", null, EventArgs.Empty));
                CC.Groups.ViewGroupInfo v = c.Ui(() => (CC.Groups.ViewGroupInfo)Control.FromHandle((IntPtr)Util.GroupInfoForms["9001"]));
                TextBox target = c.Ui(() => Client.Field<TextBox>(Client.Field<CC.Groups.Ctrl.GroupInfo>(v, "groupInfo1"), "tbTarget"));
                // lblNum is filled only when the group details have come back, so the editability
                // check follows that wait.
                Client.Until(() => c.Ui(() => Client.Field<Label>(Client.Field<CC.Groups.Ctrl.GroupInfo>(v, "groupInfo1"), "lblNum").Text == "80001"));
                Assert.False(c.Ui(() => target.ReadOnly));
                c.Ui(() =>
                {
                    // Switching to the settings page and back to the information page must keep
                    // the target box editable.
                    Client.Call(v, "btnGroupSet_Click", null, EventArgs.Empty);
                    Client.Call(v, "btnGroupInfo_Click", null, EventArgs.Empty);
                    target.Text = "五金批发一条龙";
                    // OK sends the edited text inside homeaddress and closes the window. Disposal
                    // also removes its entry from GroupInfoForms.
                    Client.Call(v, "btnOK_Click", null, EventArgs.Empty);
                });
                Client.Until(() => c.Ui(() => v.IsDisposed));
                Assert.True(Logged(c, "xmpp <- alice", "<homeaddress>五金批发一条龙</homeaddress>"));
                Assert.False(Util.GroupInfoForms.ContainsKey("9001"));

                RightClickGroup(c, "9002");
                c.Ui(() => Client.Call(Friends(c), "tmsLooKGroupInfo_Click", null, EventArgs.Empty));
                CC.Groups.ViewGroupInfo w = c.Ui(() => (CC.Groups.ViewGroupInfo)Control.FromHandle((IntPtr)Util.GroupInfoForms["9002"]));
                Client.Until(() => c.Ui(() => Client.Field<Label>(Client.Field<CC.Groups.Ctrl.GroupInfo>(w, "groupInfo1"), "lblNum").Text == "80002"));
                // Opened by a member of 9002 instead of the owner, the same box is read-only.
                Assert.True(c.Ui(() => Client.Field<TextBox>(Client.Field<CC.Groups.Ctrl.GroupInfo>(w, "groupInfo1"), "tbTarget").ReadOnly));
            }
        }

        /// <summary>Opens the group's information from its menu; returns the window once the details have come.</summary>
        static CC.Groups.ViewGroupInfo ViewInfo(Client c, string groupId, string num)
        {
            // Same steps as the start of J48: right-click the row, view the information, look up
            // the registered window, then wait for the number label.
            RightClickGroup(c, groupId);
            c.Ui(() => Client.Call(Friends(c), "tmsLooKGroupInfo_Click", null, EventArgs.Empty));
            CC.Groups.ViewGroupInfo v = c.Ui(() => (CC.Groups.ViewGroupInfo)Control.FromHandle((IntPtr)Util.GroupInfoForms[groupId]));
            Client.Until(() => c.Ui(() => Client.Field<Label>(Client.Field<CC.Groups.Ctrl.GroupInfo>(v, "groupInfo1"), "lblNum").Text == num));
            return v;
        }

        [Fact]
        public void J48ApplyRefusedByTheServerIsShownAndKeepsTheChange()
        {
            using (Client c = LoggedIn("bob"))
            {
                CC.Groups.ViewGroupInfo v = ViewInfo(c, "9001", "80001");
                // bob leaves the group while its information is open; the change he then applies is refused.
                Start(c, () => Client.Call(Friends(c), "tsmLogoutGroup_Click", null, EventArgs.Empty));
                Answer<Form>(c, x => x is CC.msgbox.MsgConfimBox, x => x.DialogResult = DialogResult.OK);
                Client.Until(() => c.Ui(() => Friends(c).lvGroup.Items.Count == 1));
                Start(c, () =>
                {
                    // Choosing a shield option and applying it now gets a refusal from the server.
                    // The window must stay open with Apply still enabled.
                    Client.Field<RadioButton>(Client.Field<CC.Groups.Ctrl.GroupSet>(v, "groupSet1"), "rbShield1").Checked = true;
                    Client.Call(v, "btnApply_Click", null, EventArgs.Empty);
                });
                Ok(c, "保存失败!");
                Assert.True(c.Ui(() => Client.Field<Control>(v, "btnApply").Enabled && !v.IsDisposed));
            }
        }

        [Fact]
        public void J48ViewingGroupInformationAgainBringsBackItsHiddenWindow()
        {
            using (Client c = LoggedIn("alice"))
            {
                CC.Groups.ViewGroupInfo v = ViewInfo(c, "9001", "80001");
                // The hidden window stays registered, so viewing the information again must show
                // it rather than create a second one.
                c.Ui(() => v.Hide());
                RightClickGroup(c, "9001");
                c.Ui(() => Client.Call(Friends(c), "tmsLooKGroupInfo_Click", null, EventArgs.Empty));
                Assert.True(c.Ui(() => v.Visible));
                Assert.Single(c.Ui(() => Application.OpenForms.OfType<CC.Groups.ViewGroupInfo>().ToArray()));
            }
        }

        [Fact]
        public void J49MutedGroupSendsNothingUntilUnmuted()
        {
            using (Client c = LoggedIn("alice"))
            using (Member bob = new Member("bob"))
            {
                RightClickGroup(c, "9001");
                c.Ui(() => Client.Call(Friends(c), "tsmGroupMsgShield_Click", null, EventArgs.Empty));
                // Muting sends job 1 and waits for the server's reply ending in the group id.
                Client.Until(() => Logged(c, "xmpp <- alice", "<job>1</job>"));
                Client.Until(() => Logged(c, "xmpp -> alice", ">9001</iq>"));
                bob.Conn.Send(GroupMessage("9001", "muted"));
                // The test waits until bob's muted message appears in the log, so the server has
                // had time to pass it on. That makes the final check that nothing muted reached
                // alice meaningful.
                Client.Until(() => Logged(c, "xmpp <- bob", "muted"));

                c.Ui(() => Client.Call(Friends(c), "tsmGroupMsgNoShield_Click", null, EventArgs.Empty));
                // Unmuting sends job 0. After that, the next group message becomes an unread entry
                // holding that same message.
                Client.Until(() => Logged(c, "xmpp <- alice", "<job>0</job>"));
                bob.Conn.Send(GroupMessage("9001", "heard"));
                Client.Until(() => CC.code.FormAccess.NoReadMsg.ContainsKey("9001|group"));
                Assert.Equal("heard", ((Message)CC.code.FormAccess.NoReadMsg["9001|group"]).Body);
                Assert.False(Logged(c, "xmpp -> alice", "muted"));
            }
        }

        [Fact]
        public void J50LeavingAGroupRemovesItsRowAndAnOwnerNeedsAnAdminFirst()
        {
            using (Client c = LoggedIn("alice"))
            {
                RightClickGroup(c, "9002");
                // After confirmation, the row for 9002 disappears.
                Start(c, () => Client.Call(Friends(c), "tsmLogoutGroup_Click", null, EventArgs.Empty));
                Answer<Form>(c, x => x is CC.msgbox.MsgConfimBox, x => x.DialogResult = DialogResult.OK);
                Client.Until(() => c.Ui(() => Friends(c).lvGroup.Items.Cast<listViewItem>().All(i => ((CC.Common.Model.BusinessDistrict)i.Value).Id != "9002")));

                RightClickGroup(c, "9001");
                // Leaving 9001 is refused even after confirmation, because no admin is set; the
                // message box says so, and one row remains.
                Start(c, () => Client.Call(Friends(c), "tsmLogoutGroup_Click", null, EventArgs.Empty));
                Answer<Form>(c, x => x is CC.msgbox.MsgConfimBox, x => x.DialogResult = DialogResult.OK);
                Ok(c, "请先设置一个管理员再退出该群！");
                Assert.Equal(1, c.Ui(() => Friends(c).lvGroup.Items.Count));
            }
        }

        /// <summary>dave (in no group) opens the search window on its group tab, as the add button does with the group list shown.</summary>
        static frmSeardUser Search(Client c, string num, string name)
        {
            // The add button opens the search window on its group tab, because the group tab is
            // current.
            c.Ui(() =>
            {
                Friends(c).tcUserList.SelectedTab = Friends(c).tpGroup;
                Client.Call(c.Form, "lblAddFriend_Click", null, EventArgs.Empty);
            });
            frmSeardUser s = c.Ui(() => Application.OpenForms.OfType<frmSeardUser>().Single());
            c.Ui(() =>
            {
                // Exact group search uses both the number and the name box. Either may be empty,
                // as in the name-only searches below.
                Client.Field<RadioButton>(s, "rbGroupAccurate").Checked = true;
                Client.Call(s, "rbGroupAccurate_Click", null, EventArgs.Empty);
                Client.Field<TextBox>(s, "tbGroupNum").Text = num;
                Client.Field<ComboBox>(s, "tbGroupName").Text = name;
                Client.Call(s, "lGroupSearch_Click", null, EventArgs.Empty);
            });
            DataGridView grid = c.Ui(() => Client.Field<DataGridView>(s, "dgvResult"));
            // Results arrive from the server later, so the test waits for the first row before
            // selecting it.
            Client.Until(() => c.Ui(() => grid.Rows.Count > 0));
            c.Ui(() =>
            {
                grid.Rows[0].Selected = true;
                // A click on column 2 of row 0 makes that row the current choice, which decides
                // what the add button does.
                Client.Call(s, "dgvResult_CellClick", grid, new DataGridViewCellEventArgs(2, 0));
            });
            return s;
        }

        [Fact]
        public void J51SearchByNumberAndJoin()
        {
            using (Client c = new Client())
            {
                c.Login("dave", "123456");
                Client.Until(() => c.Ui(() => Friends(c).Visible));
                Quiet(c);
                frmSeardUser s = Search(c, "80002", "");
                DataGridView grid = c.Ui(() => Client.Field<DataGridView>(s, "dgvResult"));
                // 上一步, then a second search in the same window: its result is the one joined.
                c.Ui(() =>
                {
                    Client.Call(s, "btnLast_Click", null, EventArgs.Empty);
                    Client.Field<TextBox>(s, "tbGroupNum").Text = "80001";
                    Client.Call(s, "lGroupSearch_Click", null, EventArgs.Empty);
                });
                // Waiting for a single row numbered 80001 makes sure the grid shows the second
                // search, not rows left over from the first.
                Client.Until(() => c.Ui(() => grid.Rows.Count == 1 && (string)grid.Rows[0].Cells["nm"].Value == "80001"));
                Assert.Equal("五金商圈", c.Ui(() => grid.Rows[0].Cells["name"].Value));
                c.Ui(() =>
                {
                    grid.Rows[0].Selected = true;
                    Client.Call(s, "dgvResult_CellClick", grid, new DataGridViewCellEventArgs(2, 0));
                });
                Start(c, () => Client.Call(s, "btnAddFriend_Click", null, EventArgs.Empty));
                // Joining shows a success box. The group list then holds exactly the joined group,
                // and the request sent to the server carries label addGroup.
                Ok(c, "添加成功!");
                Client.Until(() => c.Ui(() => Friends(c).lvGroup.Items.Count == 1 && Friends(c).lvGroup.Items[0].Text == "五金商圈"));
                Assert.True(Logged(c, "xmpp <- dave", "label=\"addGroup\""));
            }
        }

        [Fact]
        public void J51RowClickOffersActivationForANotActivatedGroupAndAContactSearchAfterwardsPages()
        {
            // ServerDir is a private static field of Client, read by reflection to find the test
            // server's seed file.
            string seed = System.IO.Path.Combine((string)typeof(Client).GetField("ServerDir", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null), "seed.txt");
            string text = System.IO.File.ReadAllText(seed);
            // A circle that is not activated yet, for this test's server only.
            System.IO.File.WriteAllText(seed, text + "\ndistrict 9003 80003 0 0 物流商圈\n");
            try
            {
                using (Client c = new Client())
                {
                    c.Login("dave", "123456");
                    Client.Until(() => c.Ui(() => Friends(c).Visible));
                    Quiet(c);
                    frmSeardUser s = Search(c, "", "商圈");
                    DataGridView grid = c.Ui(() => Client.Field<DataGridView>(s, "dgvResult"));
                    // Clicks the row whose name cell matches and returns the add button's text,
                    // which depends on the group clicked.
                    Func<string, string> click = name => c.Ui(() =>
                    {
                        int row = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["name"].Value == name).Index;
                        Client.Call(s, "dgvResult_CellClick", grid, new DataGridViewCellEventArgs(2, row));
                        return Client.Field<CC.UI.Misc.Button.Button>(s, "btnAddFriend").Text;
                    });
                    Assert.Equal("激活商圈", click("物流商圈"));
                    Assert.Equal("加入商圈", click("五金商圈"));

                    // Back to the contact search: its results page again.
                    c.Ui(() =>
                    {
                        Client.Call(s, "btnLast_Click", null, EventArgs.Empty);
                        Client.Field<TabControl>(s, "tabControlEx1").SelectedIndex = 0;
                        // With a page size of 1, any contact search that finds more than one user
                        // has a next page.
                        s.PageSize = 1;
                        Client.Field<TextBox>(s, "txtNickName").Text = "a";
                        Client.Call(s, "btnOK_Click", null, EventArgs.Empty);
                    });
                    Label next = c.Ui(() => Client.Field<Label>(s, "lblNext"));
                    // The un column shows that the grid now holds contact results, and an enabled
                    // next link shows that paging is on.
                    Client.Until(() => c.Ui(() => grid.Columns.Contains("un") && next.Enabled));
                    Assert.True(c.Ui(() => next.Visible && Client.Field<Label>(s, "lblpri").Visible));
                }
            }
            finally
            {
                System.IO.File.WriteAllText(seed, text);
            }
        }

        [Fact]
        public void J51JoiningAGroupThatVerifiesSendsTheRequestToItsOwnerAndAdmins()
        {
            using (Client c = new Client())
            using (Member carol = new Member("carol"))
            {
                c.Login("dave", "123456");
                Client.Until(() => c.Ui(() => Friends(c).Visible));
                Quiet(c);
                frmSeardUser s = Search(c, "", "纺织");
                // Called synchronously, because the verification window for this group opens
                // without blocking and is then found among the open forms.
                c.Ui(() => Client.Call(s, "btnAddFriend_Click", null, EventArgs.Empty));
                frmGroupVerification v = c.Ui(() => Application.OpenForms.OfType<frmGroupVerification>().Single());
                Start(c, () => { Client.Field<TextBox>(v, "tbMsg").Text = "我是大卫"; Client.Call(v, "btnOk_Click", null, EventArgs.Empty); });
                Ok(c, "验证信息已发送,请等待商圈管理员审核!");

                // The request reaches carol as a groupchat message of type "11", from the group's
                // address, with the text written and dave named in auth.
                Message m = carol.Wait(x => x.Type == MessageType.groupchat && x.MsgType == "11");
                Assert.Equal("我是大卫", m.Body);
                Assert.Equal("9002", m.From.User);
                Assert.Equal("dave", m.auth.Username);
            }
        }

        [Fact]
        public void J52OwnerApprovesAJoinRequestFromTheUnreadNotice()
        {
            using (Client c = LoggedIn("carol"))
            using (Member dave = new Member("dave"))
            {
                // dave's raw connection sends the request that carol's program must show as an
                // unread notice.
                AskToJoin(dave.Conn, "9002", "我是大卫");
                Client.Until(() => CC.code.FormAccess.NoReadMsg.Values.OfType<Message>().Any(m => m.MsgType == "11"));
                c.Ui(() => c.Form.ShowForm());
                CC.msgbox.AddGroup a = c.Ui(() => Application.OpenForms.OfType<CC.msgbox.AddGroup>().Single());
                Assert.Contains("我是大卫", c.Ui(() => Texts(a)));
                // Approving sends dave a type "12" message naming the group and closes the request
                // window.
                c.Ui(() => { Client.Field<RadioButton>(a, "rbYes").Checked = true; Client.Call(a, "btnOk_Click", null, EventArgs.Empty); });

                Message answer = dave.Wait(x => x.Type == MessageType.groupchat && x.MsgType == "12");
                Assert.Equal("您已加入商圈纺织商圈", answer.Body);
                Assert.True(c.Ui(() => a.IsDisposed));
                // The request is no chat line of the group window.
                frmGroupSendMsg g = Open(c, "9002");
                Assert.DoesNotContain("我是大卫", c.Ui(() => g.RTBRecord.Text));
            }
        }

        [Fact]
        public void J52RefusalReachesTheRequesterAsANotice()
        {
            using (Client c = new Client())
            using (Member carol = new Member("carol"))
            {
                c.Login("dave", "123456");
                Client.Until(() => c.Ui(() => Friends(c).Visible));
                Quiet(c);
                // Sent on the program's own connection, so the reply comes back to the running
                // client.
                c.Ui(() => AskToJoin(CC.code.FormAccess.xmlConn, "9002", "hello"));
                carol.Wait(m => m.MsgType == "11");
                // The refusal is an error-type search iq that names the requester, the group and
                // the reason in hidden fields.
                agsXMPP.protocol.iq.search.SearchIq iq = new agsXMPP.protocol.iq.search.SearchIq(IqType.error);
                agsXMPP.protocol.x.data.Data x = new agsXMPP.protocol.x.data.Data(agsXMPP.protocol.x.data.XDataFormType.submit);
                x.AddField(new agsXMPP.protocol.x.data.Field("fuid", "fuid", agsXMPP.protocol.x.data.FieldType.hidden) { Value = "dave" });
                x.AddField(new agsXMPP.protocol.x.data.Field("gid", "gid", agsXMPP.protocol.x.data.FieldType.hidden) { Value = "9002" });
                x.AddField(new agsXMPP.protocol.x.data.Field("msg", "msg", agsXMPP.protocol.x.data.FieldType.hidden) { Value = "满员" });
                iq.Query.Data = x;
                carol.Conn.Send(iq);

                // The refusal becomes an unread type "12" entry. Showing it opens a message box
                // with the group name and the reason, and no approval window.
                Client.Until(() => CC.code.FormAccess.NoReadMsg.Values.OfType<Message>().Any(m => m.MsgType == "12"));
                c.Ui(() => c.Form.ShowForm());
                CC.msgbox.MessageBox box = c.Ui(() => Application.OpenForms.OfType<CC.msgbox.MessageBox>().Single());
                Assert.Contains("加入商圈纺织商圈的请求被拒绝:满员", c.Ui(() => Texts(box)));
                Assert.Empty(c.Ui(() => Application.OpenForms.OfType<CC.msgbox.AddGroup>().ToArray()));
            }
        }

        /// <summary>
        /// Builds the same data-form join request the program sends. The group id goes into the
        /// field labelled addGroup, and the text goes into msg.
        /// </summary>
        static void AskToJoin(XmppClientConnection who, string groupId, string text)
        {
            agsXMPP.protocol.iq.search.SearchIq iq = new agsXMPP.protocol.iq.search.SearchIq();
            agsXMPP.protocol.x.data.Data x = new agsXMPP.protocol.x.data.Data(agsXMPP.protocol.x.data.XDataFormType.submit);
            x.AddField(new agsXMPP.protocol.x.data.Field("sh", "addGroup", agsXMPP.protocol.x.data.FieldType.list_single) { Value = groupId });
            x.AddField(new agsXMPP.protocol.x.data.Field("msg", "msg", agsXMPP.protocol.x.data.FieldType.hidden) { Value = text });
            iq.Query.Data = x;
            iq.Type = (IqType)16;
            who.Send(iq);
        }

        [Fact]
        public void J26GroupHistoryOpensFromTheGroupWindow()
        {
            using (Client c = LoggedIn("alice"))
            using (Member bob = new Member("bob"))
            {
                frmGroupSendMsg f = Open(c, "9001");
                // One line is sent by alice and one received from bob, so the history must hold
                // both senders and both texts.
                c.Ui(() => { f.RTBSend.AppendText("for the record"); f.SendMsg(); });
                bob.Conn.Send(GroupMessage("9001", "noted"));
                Client.Until(() => c.Ui(() => f.RTBRecord.Text.Contains("noted")));

                c.Ui(() => Client.Call(f, "tsbtnMsgLog_Click", null, EventArgs.Empty));
                // The history window registers its handle in MessageLog, where the test looks it
                // up to read its record box.
                frmSendMsgLog log = c.Ui(() => (frmSendMsgLog)Control.FromHandle((IntPtr)CC.Config.ClassName.MessageLog));
                string text = c.Ui(() => Client.Field<RichTextBox>(log, "RTBRecord").Text);
                Assert.Contains("爱丽丝", text);
                Assert.Contains("for the record", text);
                Assert.Contains("鲍勃", text);
                Assert.Contains("noted", text);
                c.Ui(() => log.Close());
            }
        }
    }
}
