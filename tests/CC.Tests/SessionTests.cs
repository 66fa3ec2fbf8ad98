/*
 * Drives a running chat client end to end from xUnit. Each test makes a Client, works its private
 * controls and handlers through reflection, and checks the windows, the in-memory contact state
 * and the lines the server process writes to the shared log. Extra connections opened by the tests
 * act as second users whose presences, messages and vCards the client must show. Helpers stop and
 * restart the server process, close modal boxes from the test thread while the UI thread waits in
 * them, and seed the SQLite databases before a client starts. Every read or clear of c.Log takes
 * the same lock as the output handler that fills it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using agsXMPP;
using agsXMPP.protocol.client;
using agsXMPP.protocol.iq.roster;
using agsXMPP.ui.roster;
using Xunit;

namespace CC.Tests
{
    /// <summary>Start, log in and out, presence and the contact list (issue 8's jobs).</summary>
    public class SessionTests
    {
        /// <summary>
        /// Reaches private designer fields of the main form by name, so a renamed control breaks
        /// these accessors rather than the tests that use them.
        /// </summary>
        static CC.control.LogIn LogIn(Client c) { return Client.Field<CC.control.LogIn>(c.Form, "logIn1"); }
        static CC.control.FriendList List(Client c) { return Client.Field<CC.control.FriendList>(c.Form, "friendList1"); }
        /// <summary>
        /// Matches a substring anywhere in any logged line, under the same lock that StartServer's
        /// output handler takes. Null lines are skipped because the end of a redirected stream
        /// arrives as a null Data line.
        /// </summary>
        internal static bool Has(Client c, string line) { lock (c.Log) return c.Log.Any(l => l != null && l.Contains(line)); }

        /// <summary>
        /// Returns only once the friend list is visible. Tests that call this can then work on the
        /// logged-in UI straight away. The password matches the one the wrong-password test
        /// deliberately avoids.
        /// </summary>
        static void LoggedIn(Client c, string user = "alice")
        {
            c.Login(user, "123456");
            Client.Until(() => c.Ui(() => List(c).Visible));
        }

        /// <summary>A second user, logged in from the test.</summary>
        static XmppClientConnection Other(string user)
        {
            // The password is DES-encoded the same way as the passwords in the saved account rows.
            // The test's connection then logs in like a real client of the same server.
            XmppClientConnection x = new XmppClientConnection
            {
                Server = CC.code.FormAccess.ServerIp,
                Port = CC.code.FormAccess.ServicePort,
                Username = user,
                Password = Web.Common.Encrypt.DES.Encode("123456")
            };
            // Opened where no synchronization context would hold its events back.
            System.Threading.Thread t = new System.Threading.Thread(x.Open);
            // Joining right after Start makes Open run synchronously from the caller's point of
            // view, but on a thread with no UI context.
            t.Start();
            t.Join();
            // Open only starts the connection, so the caller gets the connection back only after
            // its state reaches Connected.
            Client.Until(() => x.XmppConnectionState == XmppConnectionState.Connected);
            return x;
        }

        static void Presence(XmppClientConnection x, PresenceType type, string status)
        {
            // Status is used by the tests only as a marker. The friend's OnLine value that the
            // tests wait for follows the presence type: busy gives "2", available "1" and
            // unavailable "7".
            x.Send(new Presence { Type = type, Status = status, Value = "alice|" });
        }

        static RosterItem Item(Client c, string user)
        {
            return c.Ui(() => List(c).rosterControl.GetItem(new Jid(user + "@127.0.0.1")).RosterItem);
        }

        /// <summary>Raises an event of the connection on the calling thread, as the library's own thread does.</summary>
        static void Raise(Client c, string name, params object[] args)
        {
            // The client's connection is read on the UI thread, but the event is then raised from
            // the calling test thread.
            XmppClientConnection x = c.Ui(() => Client.Field<XmppClientConnection>(c.Form, "XmppCon"));
            // Reads the event's backing delegate and invokes it with the connection put in front
            // as sender. For example, Raise(c, "OnRosterItem", item) calls the handlers with (x,
            // item).
            Client.Field<Delegate>(x, name).DynamicInvoke(new object[] { x }.Concat(args).ToArray());
        }

        /// <summary>A roster item as the server sends it, in the group of that id and name, or in none.</summary>
        static RosterItem Friend(string user, string online, string groupId, string group)
        {
            // Every field the client reads from a roster push is filled in. OnLine carries the
            // caller's value, so a batch can mix friends who are online with friends who are
            // offline.
            RosterItem ri = new RosterItem { Jid = new Jid(user + "@127.0.0.1"), Name = user, UserName = user, Subscription = SubscriptionType.both, UserId = user, Header = "5", OnLine = online, FType = "1" };
            // A null group leaves the item with no group at all, which is the case the batch test
            // needs.
            if (group != null)
                ri.AddGroup(group, groupId, "1", null);
            return ri;
        }

        /// <summary>The stand-in server stops; Start brings a new one up on the same ports.</summary>
        internal static void StopServer(Client c)
        {
            // The process comes from the private "server" field. StartServer overwrites that
            // field, so each stop kills the most recently started server.
            Process p = Client.Field<Process>(c, "server");
            p.Kill();
            // Waiting for the exit lets the ports close before the client is expected to notice
            // that the server is gone.
            p.WaitForExit();
        }

        internal static void StartServer(Client c)
        {
            // The directory lives in a private static field of Client. Reading it lets the restart
            // use the same working directory, and so the same files, as the first start.
            string dir = (string)typeof(Client).GetField("ServerDir", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            Process p = Process.Start(new ProcessStartInfo("mono", "CCServer.exe") { WorkingDirectory = dir, UseShellExecute = false, RedirectStandardOutput = true });
            // The new process's output goes into the same log as before. Has and the waits then
            // keep seeing server lines across a restart.
            p.OutputDataReceived += (s, e) => { lock (c.Log) c.Log.Add(e.Data); };
            p.BeginOutputReadLine();
            // Stores the new process where StopServer and the Client's own disposal look for it.
            // Without this, a later stop would try to kill the process that has already exited.
            typeof(Client).GetField("server", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(c, p);
        }

        /// <summary>Closes the box that shows the text (the UI thread waits in it).</summary>
        internal static void CloseDialog(string text)
        {
            Form box = null;
            // OpenForms is copied before filtering, so the search walks a snapshot and not the
            // live collection that the UI thread changes. Only visible forms count, so a box that
            // is closing but not yet disposed is skipped.
            Client.Until(() => (box = Application.OpenForms.Cast<Form>().ToArray().FirstOrDefault(f => f.Visible && TextOf(f).Contains(text))) != null);
            // Close is marshalled to the box's own thread. That thread is inside the modal loop,
            // which still handles invoked calls.
            box.Invoke(new Action(box.Close));
        }

        internal static string TextOf(Form f)
        {
            // The private field is optional. Forms without it add nothing, so the result is just
            // the control texts.
            FieldInfo message = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            // Joins the text of the form and of all its controls with "|", then appends the
            // message field. For example, a form "Tip" holding the label "Hello" gives "Tip|Hello"
            // plus any message.
            return string.Join("|", All(f).Select(x => x.Text)) + (message == null ? "" : message.GetValue(f));
        }

        static System.Collections.Generic.IEnumerable<Control> All(Control c)
        {
            // Recurses depth-first, starting with the control itself. Nested panels are therefore
            // searched down to their leaves.
            return new[] { c }.Concat(c.Controls.Cast<Control>().SelectMany(All));
        }

        /// <summary>Writes into the user's msg.db before the login copies the template there.</summary>
        static void UserDb(string user, string sql)
        {
            // The one-time cleanup runs first. If it ran later, the static constructor would
            // delete the file written here.
            Fresh();
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Users", user);
            Directory.CreateDirectory(dir);
            // The template is copied over any earlier copy, so every call starts from the template
            // before its SQL is applied.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "msg.db"), Path.Combine(dir, "msg.db"), true);
            // The data layer is pointed at this user's copy. The next ExecuteNonQuery then writes
            // there and not to a shared database.
            System.Data.CLink.Source = "Data Source=" + Path.Combine(dir, "msg.db");
            System.Data.CLink.SourceProviderName = "sqlite";
            Pols.Data.ExecuteNonQuery(sql);
        }

        /// <summary>The harness clears Users/ and the saved accounts once, before the first client.</summary>
        static void Fresh()
        {
            // RunClassConstructor runs the static constructor at most once per AppDomain. Calling
            // it here forces the cleanup without creating a client and does nothing if the cleanup
            // has already run.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Client).TypeHandle);
        }

        static void Accounts(string sql)
        {
            Fresh();
            // The saved accounts live in user.db next to the binaries, and the userinfo rows are
            // written there.
            System.Data.CLink.Source = "Data Source=" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "user.db");
            System.Data.CLink.SourceProviderName = "sqlite";
            Pols.Data.ExecuteNonQuery(sql);
        }

        // J02
        [Fact]
        public void WrongPasswordShowsTheMessageAndTheLoginPanelAgain()
        {
            using (Client c = new Client())
            {
                // The password differs from the "123456" that every other login uses, so the
                // server rejects it.
                c.Login("alice", "654321");
                // The UI thread waits inside the error box. The login panel can come back only
                // after the box is closed from here.
                CloseDialog("用户名或密码错误");
                // Both parts are needed: the login panel is back, and the progress control is
                // gone.
                Client.Until(() => c.Ui(() => LogIn(c).Visible && !Client.Field<CC.control.Loging>(c.Form, "loging1").Visible));
                Assert.False(c.Ui(() => List(c).Visible));
            }
        }

        // J02
        [Fact]
        public void EmptyUserNameShowsTheMessageAndSendsNothing()
        {
            using (Client c = new Client())
            {
                // The click is posted and not run synchronously because it opens a modal box. A
                // synchronous call would not return until that box is closed.
                c.Form.BeginInvoke(new Action(() =>
                {
                    LogIn(c).cltUserName1.tbUserName.Text = "";
                    Client.Call(LogIn(c), "lbtnLogin_Click", LogIn(c), EventArgs.Empty);
                }));
                CloseDialog("请您输入账号在登录");
                // Nothing was sent, because no auth query to the server appears in the log.
                Assert.False(Has(c, "jabber:iq:auth"));
            }
        }

        // J03
        [Fact]
        public void AnAccountSavedForAutoLoginLogsInAtStart()
        {
            // Auto-login is cleared on every saved account first, so the row inserted next is the
            // only one that can start a login.
            Accounts("update userinfo set IsAutoLogin=0");
            // Insert or replace keeps the test repeatable if a previous run left a row for bob
            // behind.
            Accounts("insert or replace into userinfo values('bob', '" + Web.Common.Encrypt.DES.Encode("123456") + "', 1, 1, 1, 2, 0)");
            try
            {
                using (Client c = new Client())
                {
                    Client.Until(() => c.Ui(() => List(c).Visible));
                    // The connection's user name proves that the auto-login used the saved account
                    // and not a default one.
                    Assert.Equal("bob", c.Ui(() => Client.Field<XmppClientConnection>(c.Form, "XmppCon").Username));
                }
            }
            finally
            {
                // The row is deleted even when the test fails, so later clients do not log in as
                // bob on their own.
                Accounts("delete from userinfo where UserName='bob'");
            }
        }

        // J04
        [Fact]
        public void ARememberedAccountIsPickedFromTheList()
        {
            // The 4 stored in the row is what DefaultLog is expected to show once the account is
            // picked.
            Accounts("insert or replace into userinfo values('carol', '" + Web.Common.Encrypt.DES.Encode("123456") + "', 4, 1, 0, 3, 0)");
            try
            {
                using (Client c = new Client())
                {
                    c.Ui(() =>
                    {
                        CC.control.LogIn l = LogIn(c);
                        // Empties the name box so that the name, password and DefaultLog checked
                        // afterwards can only come from the picked row.
                        l.cltUserName1.tbUserName.Text = "";
                        // Clicking the arrow builds the account list. The list is read back
                        // afterwards from the private field "ul" as a Form.
                        Client.Call(l, "lblBut_Click", l.cltUserName1.picBut, EventArgs.Empty);
                        Form list = Client.Field<Form>(l, "ul");
                        // The row is found by its type name and a child control with carol's text.
                        // Other saved accounts may have rows in the same list.
                        Control row = All(list).First(x => x.GetType().Name == "ctlUserList" && x.Controls.Cast<Control>().Any(y => y.Text == "carol"));
                        // The handler is given the label itself as sender, the way a real click on
                        // carol's name would raise it.
                        l.lblUserName_Click(row.Controls.Cast<Control>().First(y => y is Label && y.Text == "carol"), EventArgs.Empty);
                    });
                    Assert.Equal("carol", c.Ui(() => LogIn(c).cltUserName1.tbUserName.Text));
                    Assert.Equal("123456", c.Ui(() => LogIn(c).tbPwd.Text));
                    Assert.Equal(4, c.Ui(() => LogIn(c).DefaultLog));
                }
            }
            finally
            {
                Accounts("delete from userinfo where UserName='carol'");
            }
        }

        // J05, and the presence codes: busy goes out as busy.
        [Fact]
        public void ThePresenceChosenBeforeLoginIsSent()
        {
            using (Client c = new Client())
            {
                // Picks the third item of the status menu before any login. The rest of the test
                // expects this item to be busy.
                c.Ui(() => Client.Call(LogIn(c), "toolStripMenuItem2_Click", Client.Field<ContextMenuStrip>(LogIn(c), "contextMenuStrip1").Items[2], EventArgs.Empty));
                LoggedIn(c);
                // The busy presence is seen in the log as it goes out to bob.
                Client.Until(() => Has(c, "type=\"busy\">bob|"));
                // The main form's name label shows the chosen status after login.
                Assert.Contains("忙碌中", c.Ui(() => Client.Field<Label>(c.Form, "lblUserName").Text));
            }
        }

        // J06, J07
        [Fact]
        public void RegisterAndPasswordHelpReachTheDesktopsBrowser()
        {
            // The browser xdg-open is given writes down the address it gets.
            string opened = Path.GetTempFileName(), browser = opened + ".sh";
            // The script appends its first argument to the temp file. Each address that is opened
            // becomes one line.
            File.WriteAllText(browser, "#!/bin/sh\necho \"$1\" >> " + opened + "\n");
            Process.Start("chmod", "+x " + browser).WaitForExit();
            // The variable is set before the client starts, so it is already in place when the
            // links are clicked.
            Environment.SetEnvironmentVariable("BROWSER", browser);
            using (Client c = new Client())
            {
                c.Ui(() =>
                {
                    Client.Call(LogIn(c), "lblRegister_Click", LogIn(c), EventArgs.Empty);
                    Client.Call(LogIn(c), "lblSearchPwd_Click", LogIn(c), EventArgs.Empty);
                });
                // Waits for two lines, one from each handler, because the opening happens in
                // processes outside the test.
                Client.Until(() => File.ReadAllLines(opened).Length == 2);
                // Both lists are sorted because the two browser processes may write in either
                // order.
                Assert.Equal(new[] { "/member/registers2.aspx", "/member/PasswdHelp.html" }.Select(u => CC.code.FormAccess.MemberUrl + u).OrderBy(u => u), File.ReadAllLines(opened).OrderBy(u => u));
                // Opening the pages must not change what the client shows.
                Assert.True(c.Ui(() => LogIn(c).Visible));
            }
        }

        // J08
        [Fact]
        public void TheClientGoesOfflineWhenTheServerGoesAndLogsInAgainWhenItIsBack()
        {
            using (Client c = new Client())
            {
                LoggedIn(c);
                // Stopped only after a full login, so the client has a session to lose.
                StopServer(c);
                try
                {
                    Client.Until(() => c.Ui(() => Client.Field<Label>(c.Form, "lblUserName").Text).Contains("离线"));
                    // The log is cleared after the offline state is seen. Only a login made after
                    // the restart can then match the check that follows.
                    lock (c.Log) c.Log.Clear();
                }
                finally
                {
                    // Restarted in finally so that later tests have a server even when the offline
                    // wait fails.
                    StartServer(c);
                }
                // A line from alice with this resource is taken as the sign of a fresh login.
                Client.Until(() => Has(c, "from=\"alice@location/Resource\""));
                // The name label drops the offline text once the client is back.
                Client.Until(() => !c.Ui(() => Client.Field<Label>(c.Form, "lblUserName").Text).Contains("离线"));
            }
        }

        // J09
        [Fact]
        public void CancellingALoginInProgressBringsBackTheLoginPanelAndEndsTheRetries()
        {
            using (Client c = new Client())
            {
                // The server is down before the login, so the very first connect fails.
                StopServer(c);
                try
                {
                    c.Login("alice", "123456");
                    CC.control.Loging loging = c.Ui(() => Client.Field<CC.control.Loging>(c.Form, "loging1"));
                    Label cancel = Client.Field<Label>(loging, "lblCancel");
                    // The second argument reports both bounds if the cancel label sits outside the
                    // visible area.
                    Assert.True(c.Ui(() => loging.Visible && cancel.Visible && loging.ClientRectangle.Contains(cancel.Bounds)), c.Ui(() => cancel.Bounds + " in " + loging.Bounds));
                    // The failed connect has started the retries (loginState 1), as a user sees it before the click.
                    Client.Until(() => c.Ui(() => Client.Field<int>(c.Form, "loginState")) == 1);
                    // Cancel is clicked only after the retry state is reached. The test therefore
                    // cancels real retries and not just the first attempt.
                    c.Ui(() => Client.Call(loging, "lblCancel_Click", cancel, EventArgs.Empty));
                    // The panels swap straight away inside the click handler, with no wait.
                    Assert.True(c.Ui(() => LogIn(c).Visible && !loging.Visible));
                }
                finally
                {
                    StartServer(c);
                }
                // The retries (5 s apart) do not log in once the server is back.
                System.Threading.Thread.Sleep(8000);
                // The retries are 5 s apart, so the 8 s wait covers at least one of them. No login
                // from alice may appear in that time.
                Assert.False(Has(c, "from=\"alice@location/Resource\""));
            }
        }

        // J10
        [Fact]
        public void LoggingInElsewhereLogsThisClientOut()
        {
            using (Client c = new Client())
            {
                LoggedIn(c);
                // A second login with the same account is what takes over the session.
                XmppClientConnection other = Other("alice");
                // The client shows the logged-elsewhere message modally, and its UI waits until
                // the box is closed.
                CloseDialog("其他地方登录");
                Client.Until(() => c.Ui(() => LogIn(c).Visible && !List(c).Visible));
                // The other connection is closed so that it does not hold alice's session for
                // later tests.
                other.Close();
            }
        }

        // J11
        [Fact]
        public void LogOutFromTheTrayClosesTheStreamAndShowsTheLoginPanel()
        {
            using (Client c = new Client())
            {
                LoggedIn(c);
                // Runs the tray's log-out handler directly, as a menu click would.
                c.Ui(() => Client.Call(c.Form, "tsmOff_Click", c.Form, EventArgs.Empty));
                Assert.True(c.Ui(() => LogIn(c).Visible && !List(c).Visible));
                // The log shows the closing stream tag sent to alice, which proves the stream
                // really ended.
                Client.Until(() => Has(c, "xmpp -> alice </stream:stream>"));
                // After log-out the tray menu has only the two items that make sense without a
                // session.
                Assert.Equal(new[] { "打开即时聊天主面板", "退出" }, c.Ui(() => Client.Field<ContextMenuStrip>(c.Form, "cmsRightMenu").Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray()));

                // Logged in again, a chat message goes out.
                LoggedIn(c);
                // Opens a chat window with bob and registers its handle in Util.ChatForms under
                // bob's name.
                c.Ui(() => c.Form.OpenMsgWin("bob"));
                // The window is recovered from its handle with Control.FromHandle, and the send
                // goes through that window's own methods.
                c.Ui(() => { frmSendMessage fsm = (frmSendMessage)Control.FromHandle((IntPtr)Util.ChatForms["bob"]); fsm.RTBSend.AppendText("back again"); fsm.SendMsg(); });
                // The message body in the log proves that the new session can send.
                Client.Until(() => Has(c, "<body>back again</body>"));
            }
        }

        // J11: the taskbar setting re-makes the main window's handle, which puts it last in
        // Application.OpenForms, behind the settings window left open.
        [Fact]
        public void LogOutAfterTheTaskbarSettingClosesTheOtherWindowsAndEnds()
        {
            using (Client c = new Client())
            {
                LoggedIn(c);
                // Opens the system settings window. The window is then found among the open forms.
                c.Ui(() => Client.Call(c.Form, "picManage_Click", c.Form, EventArgs.Empty));
                // The routine settings page is the ucRoutine inside that window's panel3. Single
                // fails the test if the window is missing or open twice.
                CC.manage.control.ucRoutine routine = c.Ui(() => Client.Field<Control>(Application.OpenForms.OfType<CC.manage.systemManage>().Single(), "panel3").Controls.OfType<CC.manage.control.ucRoutine>().Single());
                // Unchecking the icon setting and saving is what re-makes the main window's
                // handle.
                c.Ui(() => { Client.Field<CheckBox>(routine, "cbShowIcon").Checked = false; routine.Save(); });
                bool done = false;
                // The handler is posted, and the flag is set only once it has returned. The test
                // then waits on the flag without holding the UI thread in a synchronous call.
                c.Form.BeginInvoke(new Action(() => { Client.Call(c.Form, "tsmOff_Click", c.Form, EventArgs.Empty); done = true; }));
                Client.Until(() => done);
                // Log-out must close the settings window too, even though it sits in front of the
                // main window in OpenForms.
                Assert.True(c.Ui(() => LogIn(c).Visible && !Application.OpenForms.OfType<CC.manage.systemManage>().Any()));
            }
        }

        // J12
        [Fact]
        public void ExitAfterThePromptSendsOfflineClosesBothConnectionsAndEndsTheProgram()
        {
            using (Client c = new Client())
            {
                LoggedIn(c);
                // Posted because the exit handler waits in the modal confirmation prompt.
                c.Form.BeginInvoke(new Action(() => Client.Call(c.Form, "tsmOut_Click", c.Form, EventArgs.Empty)));
                Form prompt = null;
                // Only a visible prompt counts, so an instance that is still being built is not
                // picked up.
                Client.Until(() => (prompt = Application.OpenForms.OfType<CC.msgbox.LoginOut>().FirstOrDefault(f => f.Visible)) != null);
                // Setting DialogResult on a modal form closes it. The prompt's modal call then
                // returns OK on the form's own thread.
                prompt.Invoke(new Action(() => prompt.DialogResult = DialogResult.OK));
                // Ended must be signalled within 20 s, which shows the program really stops after
                // the confirmation.
                Assert.True(c.Ended.WaitOne(20000));
                // The picture connection's close from alice shows that the second connection was
                // shut down as well.
                Client.Until(() => Has(c, "picture <- Close from alice"));
                // Offline goes out as unsubscribe (OfflineShow, 8), which the server reads as unavailable.
                Assert.True(Has(c, "type=\"unsubscribe\">bob|"));
            }
        }

        // J13
        [Fact]
        public void TheCloseButtonHidesTheWindowAndTheTrayIconShowsIt()
        {
            using (Client c = new Client())
            {
                LoggedIn(c);
                // The main form's own close-button handler, which takes no arguments here.
                c.Ui(() => Client.Call(c.Form, "frmDefault_closeClick"));
                Assert.False(c.Ui(() => c.Form.Visible));
                // A left single click on the tray icon, with zero coordinates and no wheel
                // movement.
                c.Ui(() => Client.Call(c.Form, "notifyIcon1_MouseClick", c.Form, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                Assert.True(c.Ui(() => c.Form.Visible));
            }
        }

        // J14
        [Fact]
        public void TheSettingsDockTheWindowKeepItOnTopAndHideTheTaskbarButton()
        {
            // The config row is changed before the client starts, so the login reads
            // always-on-top, no taskbar button and docking from the user's database.
            UserDb("alice", "update config set IsTop=1, IsShowIcon=0, IsHide=1");
            using (Client c = new Client())
            {
                LoggedIn(c);
                Assert.True(c.Ui(() => c.Form.TopMost && !c.Form.ShowInTaskbar));
                // Docking is checked by the dock manager holding the main form itself.
                Assert.Same(c.Form, c.Ui(() => Client.Field<CC.control.AutoDockManage>(c.Form, "autoDockManage1").DockForm));
            }
        }

        // J14, J19: presences that come while the taskbar setting re-makes the main window's handle
        [Fact]
        public void PresencesComingWhileTheTaskbarSettingRemakesTheWindowAreShown()
        {
            using (Client c = new Client())
            {
                LoggedIn(c);
                // Bob is logged in so that his presences reach alice while the window is re-made.
                XmppClientConnection bob = Other("bob");
                c.Ui(() => Client.Call(c.Form, "picManage_Click", c.Form, EventArgs.Empty));
                CC.manage.control.ucRoutine routine = c.Ui(() => Client.Field<Control>(Application.OpenForms.OfType<CC.manage.systemManage>().Single(), "panel3").Controls.OfType<CC.manage.control.ucRoutine>().Single());
                // Sends 1000 presences about 1 ms apart, alternating busy and available, so that
                // many arrive while the handle is being re-made.
                System.Threading.Thread flood = new System.Threading.Thread(() =>
                {
                    for (int i = 0; i < 1000; i++, System.Threading.Thread.Sleep(1))
                        Presence(bob, i % 2 == 0 ? PresenceType.busy : PresenceType.available, "1");
                });
                flood.Start();
                // Flips the taskbar setting at least 40 times and keeps flipping for as long as
                // the flood runs, so the re-making overlaps the flood.
                for (int i = 0; flood.IsAlive || i < 40; i++)
                    c.Ui(() => { Client.Field<CheckBox>(routine, "cbShowIcon").Checked = i % 2 == 0; routine.Save(); });
                // The flood's last presence has i = 999, which is odd, so it is available and
                // leaves OnLine at "1". Only this final busy presence can turn it to "2".
                Presence(bob, PresenceType.busy, "2");
                // Seeing "2" means the final presence was handled after all the re-making, so no
                // update was lost in between.
                Client.Until(() => Item(c, "bob").OnLine == "2");
                // The main list must still be shown after all the handle changes.
                Assert.True(c.Ui(() => List(c).Visible));
                bob.Close();
            }
        }

        // J15, J16, J17
        [Fact]
        public void TheStatusMenuChangesThePresenceFriendsSee()
        {
            using (Client c = new Client())
            {
                LoggedIn(c);
                XmppClientConnection bob = Other("bob");
                ContextMenuStrip menu = c.Ui(() => Client.Field<ContextMenuStrip>(c.Form, "cmsStatus"));
                // Each pair holds a menu text and the presence type expected on the wire.
                // Invisible and offline both go out as unavailable.
                foreach (string[] step in new[] { new[] { "不在电脑旁", "xa" }, new[] { "隐身", "unavailable" }, new[] { "离线", "unavailable" }, new[] { "我有空", "available" } })
                {
                    // The log is cleared for each step, so only the presence caused by this step
                    // can match.
                    lock (c.Log) c.Log.Clear();
                    // PerformClick runs the item's handler just as the user's choice would.
                    c.Ui(() => menu.Items.Cast<ToolStripItem>().First(i => i.Text == step[0]).PerformClick());
                    // The match covers the presence routed to bob from alice, with the type
                    // expected for this step.
                    Client.Until(() => Has(c, "xmpp -> bob <presence xmlns=\"jabber:client\" type=\"" + step[1] + "\" from=\"alice@"));
                    // The name label ends with the chosen status text.
                    Assert.EndsWith(step[0], c.Ui(() => Client.Field<Label>(c.Form, "lblUserName").Text));
                }
                bob.Close();
            }
        }

        // J18
        [Fact]
        public void IdleForTheSetMinutesTurnsToAwayAndBack()
        {
            // Turns on idle detection with a limit of one minute, before the client copies the
            // settings.
            UserDb("alice", "update config set IsLock=1, minute=1");
            using (Client c = new Client())
            {
                LoggedIn(c);
                // The idle count is a private static on frmDefault. Setting it lets the test skip
                // the real minute of waiting.
                FieldInfo idle = typeof(frmDefault).GetField("iTimeLen", BindingFlags.NonPublic | BindingFlags.Static);
                Action autoAway = () =>
                {
                    lock (c.Log) c.Log.Clear();
                    // The count is set just short of the one-minute limit, so the automatic away
                    // comes within seconds.
                    c.Ui(() => idle.SetValue(null, 57));
                    Client.Until(() => Has(c, "type=\"xa\">bob|"));
                };
                autoAway();
                // Away goes out once, not at every tick.
                System.Threading.Thread.Sleep(3000);
                // Over 3 s of further ticks, exactly one away presence must have been sent.
                lock (c.Log) Assert.Single(c.Log, l => l != null && l.Contains("type=\"xa\">bob|"));
                Assert.Contains("不在电脑旁", c.Ui(() => Client.Field<Label>(c.Form, "lblUserName").Text));
                lock (c.Log) c.Log.Clear();
                // Resetting the count acts like user activity, and the client goes back to
                // available.
                c.Ui(() => idle.SetValue(null, 0));
                Client.Until(() => Has(c, "type=\"available\">bob|"));
                // Away chosen by hand afterwards stays.
                lock (c.Log) c.Log.Clear();
                ContextMenuStrip menu = c.Ui(() => Client.Field<ContextMenuStrip>(c.Form, "cmsStatus"));
                Action<string> pick = text => menu.Items.Cast<ToolStripItem>().First(i => i.Text == text).PerformClick();
                Action awayStays = () =>
                {
                    // Away chosen by hand while the idle count is low.
                    c.Ui(() => pick("不在电脑旁"));
                    System.Threading.Thread.Sleep(3000);
                    // No available may go out, because the away was not set automatically.
                    lock (c.Log) Assert.DoesNotContain(c.Log, l => l != null && l.Contains("type=\"available\">bob|"));
                };
                awayStays();
                Assert.Contains("不在电脑旁", c.Ui(() => Client.Field<Label>(c.Form, "lblUserName").Text));
                // A status picked before the next tick ends the automatic away too.
                autoAway();
                // The count reset and the busy pick run in one UI call, so both happen before the
                // next tick can act.
                c.Ui(() => { idle.SetValue(null, 0); pick("忙碌中"); });
                lock (c.Log) c.Log.Clear();
                // After the manual busy, a manual away must still not be undone automatically.
                awayStays();
                // The server stopped during an automatic away: one login when it is back.
                string login = "<query xmlns=\"jabber:iq:auth\"><username>alice</username><password>";
                autoAway();
                StopServer(c);
                try
                {
                    // Waits until the client is retrying before it counts anything, because the
                    // first failed connect happens before the server is back.
                    Client.Until(() => c.Ui(() => Client.Field<int>(c.Form, "loginState")) == 1);
                    System.Threading.Thread.Sleep(3000);
                    // Cleared after 3 s more, so auth queries sent while the server was down are
                    // not counted.
                    lock (c.Log) c.Log.Clear();
                }
                finally
                {
                    StartServer(c);
                }
                // The auth query text for alice marks a login attempt.
                Client.Until(() => Has(c, login));
                System.Threading.Thread.Sleep(6000);
                // Six seconds after the first login, still only one auth query. A second reconnect
                // started by the away state would show up as a second line.
                lock (c.Log) Assert.Single(c.Log, l => l != null && l.Contains(login));
                // Logged out during an automatic away: the next login starts with no idle time.
                autoAway();
                // A login elsewhere logs this client out while it is in automatic away.
                XmppClientConnection other = Other("alice");
                CloseDialog("其他地方登录");
                Client.Until(() => c.Ui(() => LogIn(c).Visible));
                other.Close();
                lock (c.Log) c.Log.Clear();
                LoggedIn(c);
                System.Threading.Thread.Sleep(3000);
                // No away within 3 s of the new login, so the idle count did not carry over from
                // the previous session.
                lock (c.Log) Assert.DoesNotContain(c.Log, l => l != null && l.Contains("type=\"xa\">bob|"));
            }
        }

        // J18: invisible, busy and offline stay through the idle time.
        [Fact]
        public void IdleWhileInvisibleBusyOrOfflineKeepsThatStatus()
        {
            // The same one-minute idle setting as the away test, so the limit is the same.
            UserDb("alice", "update config set IsLock=1, minute=1");
            using (Client c = new Client())
            {
                LoggedIn(c);
                FieldInfo idle = typeof(frmDefault).GetField("iTimeLen", BindingFlags.NonPublic | BindingFlags.Static);
                ContextMenuStrip menu = c.Ui(() => Client.Field<ContextMenuStrip>(c.Form, "cmsStatus"));
                Action<string> pick = text => menu.Items.Cast<ToolStripItem>().First(i => i.Text == text).PerformClick();
                lock (c.Log) c.Log.Clear();
                // Each of these statuses must survive the idle limit without turning into away.
                foreach (string status in new[] { "隐身", "忙碌中", "离线" })
                {
                    // The status is picked and the count is set to 58 in the same UI call, so the
                    // status is in place before the limit is reached.
                    c.Ui(() => { pick(status); idle.SetValue(null, 58); });
                    // Waits until the client itself has counted past 61, which proves the limit
                    // passed while this status was active.
                    Client.Until(() => (int)idle.GetValue(null) > 61);
                    // The label still ends with the status picked, not with away.
                    Assert.EndsWith(status, c.Ui(() => Client.Field<Label>(c.Form, "lblUserName").Text));
                }
                c.Ui(() => { idle.SetValue(null, 0); pick("我有空"); });
                Client.Until(() => Has(c, "type=\"available\">bob|"));
                // Across the whole test no away presence was sent.
                lock (c.Log) Assert.DoesNotContain(c.Log, l => l != null && l.Contains("type=\"xa\">bob|"));
            }
        }

        // J22: the message sound, its file gone
        [Fact]
        public void AMessageWhoseSoundFileIsGoneStillArrives()
        {
            using (Client c = new Client())
            {
                LoggedIn(c);
                c.Ui(() =>
                {
                    // Turns sound on and sets the remind mode in the client's shared config, on
                    // the UI thread.
                    CC.Common.config.IsSound = true;
                    CC.Common.config.RemindMode = 1;
                    // Replaces the tip sounds with entries for a message and for a friend coming
                    // online. Both point at a file that does not exist.
                    CC.code.FormAccess.listTM.Clear();
                    CC.code.FormAccess.listTM.Add(new CC.Common.TipMusic("1", "0", "消息提示", "sound/gone.wav"));
                    CC.code.FormAccess.listTM.Add(new CC.Common.TipMusic("2", "1", "上线提示", "sound/gone.wav"));
                });
                try
                {
                    XmppClientConnection bob = Other("bob");
                    Presence(bob, PresenceType.available, "1");
                    // Waits until bob is online, so the message comes from a known friend.
                    Client.Until(() => Item(c, "bob").OnLine == "1");
                    bob.Send(new agsXMPP.protocol.client.Message
                    {
                        Type = MessageType.chat, To = new Jid("alice@" + CC.code.FormAccess.ServerIp), Body = "ring", MsgType = "0",
                        SendDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), face = "", FontName = ""
                    });
                    // The message still counts as unread from bob, so the missing sound did not
                    // stop it from arriving.
                    Client.Until(() => c.Ui(() => CC.code.FormAccess.NoReadMsg.ContainsKey("bob")));
                    bob.Close();
                }
                finally
                {
                    // The tip list is cleared even on failure, so later tests do not play or look
                    // for the missing file.
                    c.Ui(() => CC.code.FormAccess.listTM.Clear());
                }
            }
        }

        // J19
        [Fact]
        public void AFriendComingOnlineChangingAndLeavingIsShown()
        {
            using (Client c = new Client())
            {
                LoggedIn(c);
                XmppClientConnection bob = Other("bob");
                Presence(bob, PresenceType.busy, "1");
                // A busy presence shows as "2" even though its status text is "1".
                Client.Until(() => Item(c, "bob").OnLine == "2");
                // A contact who was online leaves as 7 in memory (the databases get 0).
                Presence(bob, PresenceType.unavailable, "2");
                // An unavailable presence from an online friend shows as "7".
                Client.Until(() => Item(c, "bob").OnLine == "7");
                Presence(bob, PresenceType.available, "3");
                // Available shows as "1".
                Client.Until(() => Item(c, "bob").OnLine == "1");
                // Coming back online raises a notice about bob. The notice is closed here so it
                // does not stay open for later steps.
                CloseDialog("bob 上线了");
                bob.Close();
                // Closing the connection itself also turns bob to "7".
                Client.Until(() => Item(c, "bob").OnLine == "7");
            }
        }

        // J20
        [Fact]
        public void TheLoginLoadsFriendsInTheirGroupsAndTheBusinessDistricts()
        {
            using (Client c = new Client())
            {
                LoggedIn(c);
                // Waits until the business-district list holds its two items after login.
                Client.Until(() => c.Ui(() => List(c).lvGroup.Items.Count) == 2);
                // Flattens the tree into "group:friend,friend;..." strings. For example, the group
                // holding bob gives "我的好友:bob".
                string tree = c.Ui(() => string.Join(";", List(c).rosterControl.treeView.Nodes.Cast<TreeNode>().Select(g => g.Name + ":" + string.Join(",", g.Nodes.Cast<TreeNode>().Select(n => n.Name)))));
                Assert.Contains("我的好友:bob", tree);
                Assert.Contains("同事:carol", tree);
                Assert.Contains("黑名单:dave", tree);
                // The shared friend dictionary is filled as well as the tree.
                Assert.True(CC.code.FormAccess.FriendList.ContainsKey("bob"));
                // The form's private login flag is set once the list is loaded.
                Assert.True(c.Ui(() => Client.Field<bool>(c.Form, "IsLogin")));
            }
        }

        // J20: a roster push comes on the connection's thread
        [Fact]
        public void ARosterItemFromTheConnectionsThreadIsShown()
        {
            using (Client c = new Client())
            {
                LoggedIn(c);
                // A push for a new friend erin in group "1", raised on the test thread and not on
                // the UI thread.
                Raise(c, "OnRosterItem", Friend("erin", "1", "1", "我的好友"));
                // Waits for the item to show in the tree, which means the handler reached the UI
                // thread.
                Client.Until(() => c.Ui(() => List(c).rosterControl.GetItem(new Jid("erin@127.0.0.1")) != null));
                Assert.True(CC.code.FormAccess.FriendList.ContainsKey("erin"));
            }
        }

        // J20: a batch of roster items, with a friend already online and one in no group
        [Fact]
        public void ARosterBatchWithAFriendOnlineAndOneInNoGroupIsApplied()
        {
            using (Client c = new Client())
            {
                LoggedIn(c);
                XmppClientConnection bob = Other("bob");
                Presence(bob, PresenceType.available, "1");
                Client.Until(() => Item(c, "bob").OnLine == "1");
                // The cast to object passes the array as a single argument. Without it, the
                // RosterItem array would be taken as the whole params array and spread out into
                // separate arguments.
                Raise(c, "OnRosterItems", (object)new[] { Friend("bob", "1", "1", "我的好友"), Friend("erin", "1", null, null), Friend("frank", "0", "3", "同事") });
                // Frank comes last in the batch, so his entry marks the end of processing.
                Client.Until(() => CC.code.FormAccess.FriendList.ContainsKey("frank"));
                // Erin, who has no group but comes with OnLine "1", must be both a friend and
                // online.
                Assert.True(CC.code.FormAccess.FriendList.ContainsKey("erin") && CC.code.FormAccess.onLineUser.ContainsKey("erin"));
                // An item with no group must still appear in the tree.
                Assert.NotNull(c.Ui(() => List(c).rosterControl.GetItem(new Jid("erin@127.0.0.1"))));
                bob.Close();
            }
        }

        // J31's reply: a saved remark is answered with a result that carries no avatar
        [Fact]
        public void AResultWithoutAnAvatarIsLeftAlone()
        {
            using (Client c = new Client())
            {
                LoggedIn(c);
                // A result IQ from the server with no vCard in it, addressed to alice's session.
                IQ reply = new IQ(IqType.result) { From = new Jid(CC.code.FormAccess.ServerIp), To = new Jid("alice@" + CC.code.FormAccess.ServerIp + "/CC") };
                // Passed straight to the form's IQ handler on the UI thread, the same way as a
                // reply from the connection.
                c.Ui(() => Client.Call(c.Form, "XmppCon_OnIq", c.Form, reply));
                // The list stays shown because the handler ignored a reply it had nothing to take
                // from.
                Assert.True(c.Ui(() => List(c).Visible));
            }
        }

        // J24
        [Fact]
        public void RightClicksShowTheMenuOfAFriendAStrangerABlacklistedUserAGroupAndTheEmptyList()
        {
            using (Client c = new Client())
            {
                LoggedIn(c);
                TreeView tree = c.Ui(() => List(c).rosterControl.treeView);
                c.Ui(() =>
                {
                    // A stranger is marked by FType "-1" and added directly to the tree on the UI
                    // thread.
                    RosterItem stranger = new RosterItem { Jid = new Jid("erin@localhost"), Name = "erin", FType = "-1" };
                    List(c).rosterControl.AddRosterItem(stranger, "alice");
                });
                // Searches the top-level groups and their direct children, so a group name or a
                // friend name finds its node.
                Func<string, TreeNode> node = name => tree.Nodes.Cast<TreeNode>().SelectMany(g => new[] { g }.Concat(g.Nodes.Cast<TreeNode>())).First(n => n.Name == name);
                // Each pair holds a node name and the name of the private menu field that a
                // right-click on that node should show.
                foreach (string[] step in new[] { new[] { "bob", "cmsNodeRight" }, new[] { "erin", "cmsStrangerRight" }, new[] { "dave", "cmsBackRight" }, new[] { "同事", "cmsAddGroup1" } })
                {
                    ContextMenuStrip menu = c.Ui(() =>
                    {
                        TreeNode n = node(step[0]);
                        // A right click at (10, 10) with the node given in the event arguments.
                        Client.Call(c.Form, "treeView_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(n, MouseButtons.Right, 1, 10, 10));
                        return Client.Field<ContextMenuStrip>(c.Form, step[1]);
                    });
                    // The node name is passed as the message, so a failure says which node's menu
                    // did not open.
                    Assert.True(c.Ui(() => menu.Visible), step[0]);
                    c.Ui(() => menu.Close());
                }
                // A right-click on bob also records bob in RiFriend, the friend that the menu
                // actions then use.
                Assert.Equal("bob", c.Ui(() => { Client.Call(c.Form, "treeView_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(node("bob"), MouseButtons.Right, 1, 10, 10)); return Client.Field<RosterItem>(c.Form, "RiFriend").UserName; }));
                ContextMenuStrip empty = c.Ui(() =>
                {
                    // A right mouse-down 5 pixels above the tree's bottom edge, where there is no
                    // node, opens the menu for the empty list.
                    Client.Call(c.Form, "treeView_MouseDown", tree, new MouseEventArgs(MouseButtons.Right, 1, 10, tree.Height - 5, 0));
                    return Client.Field<ContextMenuStrip>(c.Form, "cmsAddGroup");
                });
                Assert.True(c.Ui(() => empty.Visible));
            }
        }

        // J34
        [Fact]
        public void HoveringAFriendShowsTheirCard()
        {
            using (Client c = new Client())
            {
                LoggedIn(c);
                c.Ui(() =>
                {
                    TreeNode bob = List(c).rosterControl.treeView.Nodes.Cast<TreeNode>().SelectMany(g => g.Nodes.Cast<TreeNode>()).First(n => n.Name == "bob");
                    // Moves the pointer inside the main window before the hover event is raised.
                    Cursor.Position = new System.Drawing.Point(c.Form.Left + 70, c.Form.Top + 200);
                    // Raises the list's hover handler for bob's node, as the tree would.
                    Client.Call(List(c), "treeView_NodeMouseHover", List(c).rosterControl.treeView, new TreeNodeMouseHoverEventArgs(bob));
                });
                // The card window must be visible and show bob's display name next to his user
                // name.
                Client.Until(() => c.Ui(() => List(c).frmuser != null && List(c).frmuser.Visible && All(List(c).frmuser).Any(x => x.Text.Contains("鲍勃(bob)"))));
            }
        }

        // J35
        [Fact]
        public void TheListTabsAndTheSideBarToggle()
        {
            using (Client c = new Client())
            {
                LoggedIn(c);
                Control side = c.Ui(() => Client.Field<Control>(c.Form, "panel3"));
                // The starting visibility is read first, so the toggle is checked whichever way it
                // starts.
                bool shown = c.Ui(() => side.Visible);
                c.Ui(() => Client.Call(c.Form, "btnHide_Click", c.Form, EventArgs.Empty));
                Assert.NotEqual(shown, c.Ui(() => side.Visible));
                // Selecting the third tab must show the recent-contacts tree.
                c.Ui(() => List(c).tcUserList.SelectedIndex = 2);
                Assert.True(c.Ui(() => List(c).tvRecent.Visible));
            }
        }

        // J36
        [Fact]
        public void AFriendsNewAvatarReachesTheList()
        {
            using (Client c = new Client())
            {
                LoggedIn(c);
                XmppClientConnection bob = Other("bob");
                // A vCard set from bob that carries only the avatar number "7".
                agsXMPP.protocol.iq.vcard.VcardIq iq = new agsXMPP.protocol.iq.vcard.VcardIq(agsXMPP.protocol.client.IqType.set, bob.MyJID);
                iq.Vcard = new agsXMPP.protocol.iq.vcard.Vcard { HeaderNum = "7" };
                bob.Send(iq);
                // The avatar field of bob's item in alice's list changes to "7".
                Client.Until(() => Item(c, "bob").Header == "7");
                bob.Close();
            }
        }

        // J75, J76, J77, J79
        [Fact]
        public void StartAndLoginAskTheClockTheUpdateAndTheServicesAndPollEveryTwoSeconds()
        {
            using (Client c = new Client())
            {
                // The clock is asked at start, before any login.
                Assert.True(Has(c, "POST /TimeServer.asmx"));
                // The time taken from the server must be within a minute of the local clock.
                Assert.True(Math.Abs((CC.code.FormAccess.LogTime - DateTime.Now).TotalSeconds) < 60);
                // The update check gets the version the server offers, in the form the updater compares.
                Client.Until(() => Has(c, "GET /update/version.txt"));
                // The reply line must end in a version with two to four dot-separated numbers, for
                // example "1.2.3" at the end of "http -> 200 OK 1.2.3".
                Client.Until(() => { lock (c.Log) return c.Log.Any(l => l != null && System.Text.RegularExpressions.Regex.IsMatch(l, @"http -> 200 OK \d+(\.\d+){1,3}$")); });
                LoggedIn(c);
                // Logging in fills the list of services.
                Client.Until(() => CC.Util.Services.Search.Count > 0);
                lock (c.Log) c.Log.Clear();
                // The log is cleared after login, so a new business-district query within 5000 ms
                // can only come from polling.
                Client.Until(() => Has(c, "xmpp <- alice <iq xmlns=\"jabber:client\"") && Has(c, "type=\"set\"><query xmlns=\"cc:iq:businessdistrict\"/>"), 5000);
            }
        }
    }

    /// <summary>The first login's retries while the server is away (J08), in a runner process of
    /// its own: the prompt comes from a thread-pool thread after a minute, and later clients of the
    /// same process were seen to wait on their web requests.</summary>
    public class ReconnectTests
    {
        // J08
        [Fact]
        public void AfterTheNetworkTimeoutPromptTheRetriesEnd()
        {
            using (Client c = new Client())
            {
                SessionTests.StopServer(c);
                try
                {
                    // The server is down before the first login, so every try fails.
                    c.Login("alice", "123456");
                    // It comes after the 12 tries, 5 s apart.
                    Client.Until(() => Application.OpenForms.Cast<Form>().ToArray().Any(f => f.Visible && SessionTests.TextOf(f).Contains("网络超时")), 90000);
                    SessionTests.CloseDialog("网络超时");
                }
                finally
                {
                    SessionTests.StartServer(c);
                }
                // Waits long enough for at least one 5 s retry interval after the restart.
                System.Threading.Thread.Sleep(8000);
                // No login may follow once the prompt has ended the retries.
                Assert.False(SessionTests.Has(c, "from=\"alice@location/Resource\""));
                // The prompt must not come back after it has been closed.
                Assert.DoesNotContain(Application.OpenForms.Cast<Form>().ToArray(), f => f.Visible && SessionTests.TextOf(f).Contains("网络超时"));
            }
        }
    }
}
