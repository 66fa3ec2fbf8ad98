/*
 * Tests that run the chat client through the Client harness: private handlers are called by name
 * with Client.Call, private fields are read with Client.Field, and anything that touches controls
 * runs on the UI thread through c.Ui. Client.Until waits for a condition, such as a line in c.Log,
 * where the client and the test server both record what they send and receive. Several tests
 * depend on static state shared across the process, such as CC.Config.Rereplease, the FormAccess
 * addresses, Util.ChatForms and the CC.Config.ClassName slots, so each test undoes what it
 * changes. Some tests also rewrite the server's seed.txt and restore it in a finally block. The
 * editor tests host a GRichTextBoxEX in a window that the test owns.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CC.code;
using Xunit;

namespace CC.Tests
{
    /// <summary>Reposting offers, the side-bar web panels and links, notices, hotkeys, requests
    /// from other windows and the stand-alone rich-text editor.</summary>
    public class BusinessToolsTests
    {
        /// <summary>
        /// Reads the log under c.Log's lock, the same lock the tests take before counting lines, so
        /// writers cannot change the list during the scan. Null lines are skipped, and any line
        /// containing the text counts.
        /// </summary>
        static bool Logged(Client c, string text)
        {
            lock (c.Log) return c.Log.Any(l => l != null && l.Contains(text));
        }

        /// <summary>
        /// Waits until a form of type T is open and returns the most recently opened one, because
        /// LastOrDefault picks the newest when an older instance is still open. The assignment
        /// inside the condition hands the found form out of the wait.
        /// </summary>
        static T Open<T>() where T : Form
        {
            T form = null;
            Client.Until(() => (form = Application.OpenForms.OfType<T>().LastOrDefault()) != null);
            return form;
        }

        /// <summary>
        /// The open forms are copied with ToArray first, because closing a form takes it out of
        /// Application.OpenForms, which would otherwise change during the loop.
        /// </summary>
        static void CloseNotices(Client c)
        {
            c.Ui(() => { foreach (Form f in Application.OpenForms.OfType<CC.msgbox.MessageBox>().ToArray()) f.Close(); });
        }

        /// <summary>
        /// Reads each open notice's lblMsg text, so callers run it on the UI thread inside c.Ui.
        /// </summary>
        static string[] Notices()
        {
            return Application.OpenForms.OfType<CC.msgbox.MessageBox>().Select(m => Client.Field<Label>(m, "lblMsg").Text).ToArray();
        }

        [Fact]
        public void RepostWindowSendsEachPageUntilDone()
        {
            using (Client c = new Client())
            {
                // Closes notices left open by earlier tests, because the counts of Notices() below
                // would otherwise include them.
                CloseNotices(c);
                c.Login("dave", "123456");
                // Login counts as finished only once the client has sent an iq and the friend list
                // is showing; the repost window needs both.
                Client.Until(() => Logged(c, "xmpp -> dave <iq") && c.Ui(() => Client.Field<CC.control.FriendList>(c.Form, "friendList1").Visible));
                c.Ui(() => Client.Call(c.Form, "picRepeat_Click", c.Form, EventArgs.Empty));
                CC.manage.ReRelease re = Open<CC.manage.ReRelease>();
                Client.Until(() => c.Ui(() => re.Visible));
                // The server's counts for this user: 37 offers in all, which is 25 sale offers
                // plus 12 buy offers.
                Assert.Equal(new[] { "37", "25", "12" }, c.Ui(() => new[] { "lblTotal", "lblSale", "lblBuy" }.Select(n => Client.Field<Label>(re, n).Text).ToArray()));

                // Both kinds at once, from the window's buttons: each page goes once, in order.
                c.Ui(() => { Client.Call(re, "btnSendSale_Click", re, EventArgs.Empty); Client.Call(re, "btnSendBuy_Click", re, EventArgs.Empty); });
                // Each page is its own round trip to the server, so the wait allows up to 30 s for
                // both "done" notices.
                Client.Until(() => c.Ui(() => Notices().Length == 2), 30000);
                // The two kinds finish in no fixed order, so the notice texts are sorted on both
                // sides before they are compared.
                Assert.Equal(new[] { "供应信息已经重发完毕!", "求购信息已经重发完毕!" }, c.Ui(() => Notices().OrderBy(n => n).ToArray()).OrderBy(n => n));
                lock (c.Log)
                {
                    // Assert.Equal on the whole sequence checks order and count together: sale
                    // pages 1, 2 and 3 once each, and buy pages 1 and 2 once each.
                    Assert.Equal(new[] { "1", "2", "3" }, c.Log.Select(l => Regex.Match(l ?? "", "repost dave sale page (\\d)")).Where(m => m.Success).Select(m => m.Groups[1].Value));
                    Assert.Equal(new[] { "1", "2" }, c.Log.Select(l => Regex.Match(l ?? "", "repost dave buy page (\\d)")).Where(m => m.Success).Select(m => m.Groups[1].Value));
                }
                // At the end each progress bar is full: value and maximum are both 25 for sale and
                // both 12 for buy.
                Assert.Equal(new[] { 25, 25, 12, 12 }, c.Ui(() => new[] { Client.Field<ProgressBar>(re, "pbSale").Value, Client.Field<ProgressBar>(re, "pbSale").Maximum, Client.Field<ProgressBar>(re, "pbBuy").Value, Client.Field<ProgressBar>(re, "pbBuy").Maximum }));
                // The static in-progress flags must be cleared once both runs end, or the next run
                // would see a kind still busy.
                Assert.False(CC.Config.Rereplease.IsSale || CC.Config.Rereplease.IsBuy);

                // The button again brings the open window back; message 10000 to the main window
                // starts a kind, here the buy offers.
                c.Ui(() => { re.Hide(); Client.Call(c.Form, "picRepeat_Click", c.Form, EventArgs.Empty); });
                Assert.True(c.Ui(() => re.Visible));
                c.Ui(() => CC.Common.Win32.SendMessage(c.Form.Handle, 10000, 0, 1));
                Client.Until(() => c.Ui(() => Notices().Length == 3), 30000);
                // The buy run started by message 10000 sends its two pages again, so the logged
                // buy pages go from 2 to 4.
                Assert.Equal(4, c.Log.Count(l => l != null && l.Contains("repost dave buy page")));
                c.Ui(() => re.Close());
                // Closing the window puts the static ReRelease slot back to -1, so the button then
                // creates a new window instead of showing the disposed one.
                Assert.Equal(-1, CC.Config.ClassName.ReRelease);
            }
        }

        [Fact]
        public void RepostRulesWithoutASearchOrAMatchingMinute()
        {
            using (Client c = new Client())
            {
                // A buy reply without its query changes nothing and sends no next page.
                CC.Config.Rereplease.SendSalePage = 2;
                CC.Config.Rereplease.SendBuyPage = 1;
                c.Ui(() => Client.Call(c.Form, "RerepleaseBuyResult", null, new agsXMPP.protocol.client.IQ(agsXMPP.protocol.client.IqType.result), null));
                Assert.Equal(new[] { 2, 1 }, new[] { CC.Config.Rereplease.SendSalePage, CC.Config.Rereplease.SendBuyPage });
                // Resets the static repost state so that later tests start from no pages sent.
                CC.Config.Rereplease.Clear();

                // The schedule's head is sent only in its minute: a time already past is dropped,
                // a later one waits; with none left the schedule is asked for again.
                // Near midnight the window would cross into the next day: the test waits till it does not.
                DateTime now = DateTime.Now;
                for (; now.AddMinutes(-2).Date != now.AddMinutes(2).Date; now = DateTime.Now)
                    System.Threading.Thread.Sleep(1000);
                // The times use the HH:mm form of the schedule list, so they match entries
                // exactly: for example, at 10:30 they are 10:28 and 10:32.
                string past = now.AddMinutes(-2).ToString("HH:mm"), later = now.AddMinutes(2).ToString("HH:mm");
                // The form's own list is fetched once and then changed on the UI thread, so the
                // ticks below see the entries the test put in.
                System.Collections.ArrayList times = c.Ui(() => Client.Field<System.Collections.ArrayList>(c.Form, "alRepeaterTime"));
                c.Ui(() =>
                {
                    times.Clear();
                    times.Add(past);
                    times.Add(later);
                    Client.Call(c.Form, "timeRepeaterId_Tick", c.Form, EventArgs.Empty);
                    Client.Call(c.Form, "timeRepeaterId_Tick", c.Form, EventArgs.Empty);
                });
                // After two ticks only the later time remains: the past head was dropped, and the
                // future head was neither dropped nor sent early.
                Assert.Equal(new object[] { later }, c.Ui(() => times.ToArray()));
                // With the list empty, a tick switches off the repost timer and starts the timer
                // that asks for the schedule again.
                c.Ui(() => { times.Clear(); Client.Call(c.Form, "timeRepeaterId_Tick", c.Form, EventArgs.Empty); });
                Assert.True(c.Ui(() => Client.Field<Timer>(c.Form, "timeRepeaterTime").Enabled && !Client.Field<Timer>(c.Form, "timeRepeaterId").Enabled));
                // Stops the schedule timer so that it cannot fire into the rest of this test or
                // the disposal that follows.
                c.Ui(() => Client.Field<Timer>(c.Form, "timeRepeaterTime").Stop());
            }
        }

        [Fact]
        public void ScheduledRepostPostsTheIdsThroughTheWebEndpoints()
        {
            // ServerDir is a private static of the harness and is reached by reflection. The test
            // server's seed data lies in that folder, and this test rewrites it and restores it in
            // finally.
            string seed = Path.Combine((string)typeof(Client).GetField("ServerDir", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null), "seed.txt");
            string text = File.ReadAllText(seed);
            // The server's schedule for dave: this minute, with time left in it for the client's second ask.
            if (DateTime.Now.Second > 25)
                System.Threading.Thread.Sleep((61 - DateTime.Now.Second) * 1000);
            string time = DateTime.Now.ToString("HH:mm");
            // Replaces the time token after this user's repost entry with the current minute; \S+
            // matches whatever time was there.
            File.WriteAllText(seed, Regex.Replace(text, "repost dave \\S+", "repost dave " + time));
            try
            {
                using (Client c = new Client())
                {
                    c.Login("dave", "123456");
                    // The second batch starts at 2421. The wait allows up to 40 s because the
                    // client first has to sign in and post the first batch.
                    Client.Until(() => Logged(c, "repost dave reposted 2421"), 40000);
                    lock (c.Log)
                    {
                        // Sign-in is a form POST to sign.ashx that carries the user name and the
                        // plain password.
                        Assert.Contains(c.Log, l => l != null && l.Contains("http <- POST /ctrl/ashx/sign.ashx u=dave&p=123456"));
                        // The 37 ids are posted in two batches: 20 (2401–2420), then the remaining
                        // 17, which are 2421–2425 and 3401–3412. That matches the 25 sale and 12
                        // buy offers counted by the repost window.
                        Assert.Contains(c.Log, l => l != null && l.Contains("repost dave reposted 2401,2402,2403,2404,2405,2406,2407,2408,2409,2410,2411,2412,2413,2414,2415,2416,2417,2418,2419,2420"));
                        Assert.Contains(c.Log, l => l != null && l.Contains("repost dave reposted 2421,2422,2423,2424,2425,3401,3402,3403,3404,3405,3406,3407,3408,3409,3410,3411,3412"));
                    }
                    // With its list run out the client fetches the schedule again and, in the same minute,
                    // asks for the time again: by its third fetch that second ask has posted nothing.
                    Client.Until(() => { lock (c.Log) return c.Log.Count(l => l != null && l.Contains("type=\"get\" to=\"dave\"")) >= 3; }, 40000);
                    lock (c.Log)
                    {
                        // Two set iqs carry this minute's time: the first ask and the second ask
                        // in the same minute.
                        Assert.Equal(2, c.Log.Count(l => l != null && l.Contains("type=\"set\" to=\"dave\"") && l.Contains(time)));
                        // The first batch appears once, so the second ask in the minute posted
                        // nothing again.
                        Assert.Equal(1, c.Log.Count(l => l != null && l.Contains("repost dave reposted 2401")));
                    }
                }
            }
            finally
            {
                File.WriteAllText(seed, text);
            }
        }

        [Fact]
        public void ScheduledRepostSignsInWithAnyPasswordAndKeepsItsTimesWhenTheSiteIsDown()
        {
            string seed = Path.Combine((string)typeof(Client).GetField("ServerDir", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null), "seed.txt");
            string text = File.ReadAllText(seed);
            // The user's password is swapped for one containing &, + and %, characters that have
            // meanings of their own in a URL-encoded form body. The original seed is written back
            // in finally.
            File.WriteAllText(seed, text.Replace("user dave 123456 ", "user dave 1&2+3%4 "));
            try
            {
                using (Client c = new Client())
                {
                    c.Login("dave", "1&2+3%4");
                    Client.Until(() => c.Ui(() => Client.Field<CC.control.FriendList>(c.Form, "friendList1").Visible));
                    // The server's answer at a scheduled minute: the ids to repost.
                    agsXMPP.protocol.client.IQ due = new agsXMPP.protocol.client.IQ(agsXMPP.protocol.client.IqType.result) { Value = "2401,2402" };
                    c.Ui(() => Client.Call(c.Form, "VcardResultId", null, due, null));
                    // Reaching "reposted" shows that sign-in and posting went through with a
                    // password that needs escaping.
                    Client.Until(() => Logged(c, "repost dave reposted 2401,2402"));

                    // The web site unreachable: the times still to come stay scheduled.
                    System.Net.Sockets.TcpListener closed = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
                    closed.Start();
                    string down = "http://127.0.0.1:" + ((System.Net.IPEndPoint)closed.LocalEndpoint).Port;
                    closed.Stop();
                    // Both trade addresses are pointed at the dead port, so the next post fails to
                    // connect.
                    FormAccess.TradeUrl = FormAccess.MyTradeUrl = down;
                    Assert.True(c.Ui(() =>
                    {
                        System.Collections.ArrayList times = Client.Field<System.Collections.ArrayList>(c.Form, "alRepeaterTime");
                        // Both timers are stopped first so that neither tick runs during the
                        // check. The handler's own result then decides whether timeRepeaterId ends
                        // up enabled.
                        Client.Field<Timer>(c.Form, "timeRepeaterTime").Stop();
                        Client.Field<Timer>(c.Form, "timeRepeaterId").Stop();
                        times.Clear();
                        times.Add("23:59");
                        Client.Call(c.Form, "VcardResultId", null, due, null);
                        // The repost timer is still on after the failed post, so the remaining
                        // 23:59 entry is still waiting to be sent.
                        return Client.Field<Timer>(c.Form, "timeRepeaterId").Enabled;
                    }));
                }
            }
            finally
            {
                File.WriteAllText(seed, text);
            }
        }

        [Fact]
        public void OfflineMessagesAndNoticesAreStoredQueuedAndOpened()
        {
            using (Client c = new Client())
            {
                // A second account connects directly through agsXMPP while the client's user is
                // offline, so the server has to keep both messages.
                agsXMPP.XmppClientConnection carol = Connect("carol");
                carol.Send(new agsXMPP.protocol.client.Message { To = new agsXMPP.Jid("alice@127.0.0.1"), Type = agsXMPP.protocol.client.MessageType.chat, Body = "留言一条", SendDate = "2026-12-14 09:00:00" });
                carol.Send(new agsXMPP.protocol.client.Message { To = new agsXMPP.Jid("alice@127.0.0.1"), Type = agsXMPP.protocol.client.MessageType.system, Body = "系统维护通知", SendDate = "2026-12-14 09:00:01" });
                // The server logs "kept for" once for each stored message, so the test waits for
                // exactly two lines: the chat message and the system notice.
                Client.Until(() => Logged(c, "xmpp kept for alice") && c.Log.Count(l => l != null && l.Contains("xmpp kept for alice")) == 2);
                carol.Close();

                CloseNotices(c);
                c.Login("alice", "123456");
                // After login both offline messages appear in the static unread queue.
                Client.Until(() => FormAccess.NoReadMsg.Count == 2);
                // The local message store under the program folder holds both unread rows for the
                // user; they are compared after sorting because the rows come back in no fixed
                // order.
                DataTable rows = new CC.Common.MessageLog(Application.StartupPath, "alice").NoReadUserId("alice").Tables[0];
                Assert.Equal(new[] { "留言一条", "系统维护通知" }, rows.Rows.Cast<DataRow>().Select(r => r["message"].ToString()).OrderBy(m => m));
                // timeNoti is enabled while unread messages wait.
                Assert.True(c.Ui(() => Client.Field<Timer>(c.Form, "timeNoti").Enabled));

                // A click on the tray opens the newest, the notice; the next one the message.
                c.Ui(() => Client.Call(c.Form, "notifyIcon1_MouseClick", c.Form, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                // The first tray click shows the notice as a message box.
                Assert.Contains("系统维护通知", c.Ui(() => Notices()));
                c.Ui(() => Client.Call(c.Form, "notifyIcon1_MouseClick", c.Form, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                // Util.ChatForms maps a contact's name to the handle of its chat window, and
                // Control.FromHandle turns that handle back into the form.
                frmSendMessage chat = c.Ui(() => (frmSendMessage)Control.FromHandle((IntPtr)Util.ChatForms["carol"]));
                Assert.Contains("留言一条", c.Ui(() => chat.RTBRecord.Text));
                // The second click opened the chat with the message in its record, and the unread
                // queue is now empty.
                Assert.Empty(FormAccess.NoReadMsg);
                c.Ui(() => chat.Close());
            }
        }

        /// <summary>
        /// Logs an extra account straight into the test server, with the password encoded by
        /// Web.Common.Encrypt.DES.Encode as the client encodes it. OnLogin sets the flag that the
        /// wait polls, and the open connection is returned so the caller can send and close it.
        /// </summary>
        static agsXMPP.XmppClientConnection Connect(string user)
        {
            agsXMPP.XmppClientConnection x = new agsXMPP.XmppClientConnection
            {
                Server = FormAccess.ServerIp, Port = FormAccess.ServicePort, Username = user,
                Password = Web.Common.Encrypt.DES.Encode("123456"), Resource = "test"
            };
            bool ok = false;
            x.OnLogin += s => ok = true;
            x.Open();
            Client.Until(() => ok);
            return x;
        }

        [Fact]
        public void SidePanelsAndBusinessCentreOpenTheUsersPages()
        {
            using (Client c = new Client())
            {
                c.Login("alice", "123456");
                Client.Until(() => c.Ui(() => Client.Field<CC.control.FriendList>(c.Form, "friendList1").Visible));
                CC.control.ucMember panel = c.Ui(() => Client.Field<CC.control.ucMember>(c.Form, "ucMember1"));
                // The panel addresses carry the DES-encoded password, URL-encoded because it goes
                // into a query string.
                string pwd = System.Web.HttpUtility.UrlEncode(Web.Common.Encrypt.DES.Encode("123456"));
                // Each entry is a handler name, the title the panel must show and the page with
                // its user parameter. Every button must show the title, load WebUrl/chatweb/ plus
                // that page with the user and password, and widen the form to at least 360.
                foreach (string[] p in new[] {
                    new[] { "picMember_Click", "商务中心", "member.aspx?UName" }, new[] { "picNews_Click", "最新商机", "News.aspx?Name" },
                    new[] { "picActivity_Click", "最新活动", "Activity.aspx?Name" }, new[] { "picWuliu_Click", "物流专线信息", "wuliu.aspx?Name" },
                    new[] { "picJob_Click", "人才信息", "job.aspx?Name" } })
                {
                    c.Ui(() => Client.Call(c.Form, p[0], c.Form, EventArgs.Empty));
                    Assert.Equal(p[1], c.Ui(() => panel.lblTitle.Text));
                    Assert.Equal(FormAccess.WebUrl + "/chatweb/" + p[2] + "=alice&Pwd=" + pwd, c.Ui(() => panel.webBrowser1.Url.OriginalString));
                    Assert.True(c.Ui(() => panel.Visible && c.Form.Width >= 360));
                }
                c.Ui(() => Client.Call(c.Form, "picFriendList_Click", c.Form, EventArgs.Empty));
                // The friend-list button hides the web panel again.
                Assert.False(c.Ui(() => panel.Visible));

                // The business centre goes to the browser (none here: the click leaves the client
                // running) with the address GetUrl builds.
                c.Ui(() => Client.Call(c.Form, "picShop_Click", c.Form, EventArgs.Empty));
                // GetUrl encodes the password differently from the side panels: Functions.EPas
                // with md5 and 16 instead of DES. It also URL-encodes the address that goes into
                // ReturnUrl.
                Assert.Equal(FormAccess.WebUrl + "/chatweb/ReturnUrl.aspx?UName=alice&Pwd=" + Web.Common.Functions.EPas("md5", "123456", 16) + "&ReturnUrl=" + System.Web.HttpUtility.UrlEncode(FormAccess.MemberUrl),
                    c.Ui(() => c.Form.GetUrl(FormAccess.MemberUrl)));
            }
        }

        [Fact]
        public void NewsWindowOpensOnceAfterLoginAndFromItsButton()
        {
            using (Client c = new Client())
            {
                // Clears the static flag so that this login opens the news window.
                Util.isOpenWin = false;
                c.Login("alice", "123456");
                frmOpenCCWin news = Open<frmOpenCCWin>();
                // The static CCOpenWin slot holds the open news window's handle as a long.
                Assert.Equal(c.Ui(() => (long)news.Handle), CC.Config.ClassName.CCOpenWin);
                Assert.Equal(FormAccess.WebUrl + "/chatweb/OpenWinCC.aspx?UName=alice&Pwd=" + System.Web.HttpUtility.UrlEncode(Web.Common.Encrypt.DES.Encode("123456")),
                    c.Ui(() => Client.Field<CC.control.SafeWebBrowser>(news, "webBrowser1").Url.OriginalString));

                c.Ui(() => { news.Hide(); Client.Call(c.Form, "picNowNews_Click", c.Form, EventArgs.Empty); });
                Assert.True(c.Ui(() => news.Visible));
                // Showing the window again from its button must not create a second instance.
                Assert.Single(Application.OpenForms.OfType<frmOpenCCWin>());

                c.Ui(() => news.Close());
                // Closing the window sets the slot back to -1, and the button then opens a new
                // instance instead of the disposed one.
                Assert.Equal(-1, CC.Config.ClassName.CCOpenWin);
                c.Ui(() => Client.Call(c.Form, "picNowNews_Click", c.Form, EventArgs.Empty));
                frmOpenCCWin again = Open<frmOpenCCWin>();
                Assert.NotSame(news, again);
                c.Ui(() => again.Close());
            }
        }

        [Fact]
        public void HotkeysShowTheWindowAndPutAScreenshotIntoTheChat()
        {
            using (Client c = new Client())
            {
                c.Login("alice", "123456");
                Client.Until(() => c.Ui(() => Client.Field<CC.control.FriendList>(c.Form, "friendList1").Visible));
                // Ctrl+Alt+Z and Ctrl+Alt+A from msg.db's settings send WM_HOTKEY 5001 and 5002.
                c.Ui(() => c.Form.Hide());
                // 786 is WM_HOTKEY, and wParam is the id of the hotkey: 5001 shows the hidden main
                // window.
                c.Ui(() => CC.Common.Win32.SendMessage(c.Form.Handle, 786, 5001, 0));
                Assert.True(c.Ui(() => c.Form.Visible));

                c.Ui(() => c.Form.OpenMsgWin("bob"));
                frmSendMessage chat = c.Ui(() => (frmSendMessage)Control.FromHandle((IntPtr)Util.ChatForms["bob"]));
                // Activating the chat makes it FormAccess.frmSM, the chat that receives the
                // screenshot.
                c.Ui(() => Client.Call(chat, "OnActivated", EventArgs.Empty));
                Assert.Same(chat, FormAccess.frmSM);
                string dir = Path.Combine(Application.StartupPath, "Users/alice/sendImage");
                // Files already in sendImage are listed first so that only the new capture counts.
                string[] before = Directory.Exists(dir) ? Directory.GetFiles(dir) : new string[0];
                // Queued with BeginInvoke so that the test thread goes on to find the capture tool
                // without waiting for the handler to return.
                c.Form.BeginInvoke(new Action(() => CC.Common.Win32.SendMessage(c.Form.Handle, 786, 5002, 0)));
                CSharpWin.CaptureImageTool tool = Open<CSharpWin.CaptureImageTool>();
                c.Ui(() =>
                {
                    // A drag from (10, 10) to (50, 40) selects a region 40 wide and 30 high.
                    Client.Call(tool, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 10, 10, 0));
                    Client.Call(tool, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 50, 40, 0));
                    Client.Call(tool, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 50, 40, 0));
                });
                // temp.jpg is skipped along with the files that were there before, so only the
                // saved capture matches.
                Func<string, bool> isNew = f => Path.GetFileName(f) != "temp.jpg" && !before.Contains(f);
                Client.Until(() => Directory.Exists(dir) && Directory.GetFiles(dir, "*.jpg").Any(isNew));
                // The saved file's name without its extension is the key that findPic looks the
                // picture up by in the send box.
                string hash = Path.GetFileNameWithoutExtension(Directory.GetFiles(dir, "*.jpg").First(isNew));
                // The picture in the chat has the size of the dragged region: 50 − 10 = 40 by 40 −
                // 10 = 30.
                Assert.Equal(new Size(40, 30), c.Ui(() => chat.RTBSend.findPic(hash).Image.Size));
                c.Ui(() => chat.Close());
            }
        }

        /// <summary>A window of another program, as far as this process can have one.</summary>
        class Caller : Form
        {
            public string Received;

            /// <summary>
            /// 74 is WM_COPYDATA. The client's answer arrives as one, and its text is kept for the
            /// test to read.
            /// </summary>
            protected override void WndProc(ref Message m)
            {
                if (m.Msg == 74)
                    Received = ((CC.Common.COPYDATASTRUCT)m.GetLParam(typeof(CC.Common.COPYDATASTRUCT))).lpData;
                base.WndProc(ref m);
            }
        }

        [Fact]
        public void CopyDataRequestsAreAnsweredAndOpenAChat()
        {
            using (Client c = new Client())
            {
                c.Login("alice", "123456");
                Client.Until(() => c.Ui(() => Client.Field<CC.control.FriendList>(c.Form, "friendList1").Visible));
                Caller caller = c.Ui(() => new Caller());
                // dwData carries the caller's window handle, which tells the client where to send
                // its answer.
                CC.Common.COPYDATASTRUCT ask = new CC.Common.COPYDATASTRUCT { dwData = c.Ui(() => caller.Handle), lpData = "获取信息" };
                c.Ui(() => CC.Common.WinApi.SendMessage(c.Form.Handle.ToInt32(), 74, 0, ref ask));
                // The answer is sent back while the request is still being handled, so it is
                // already stored when SendMessage returns. It has three |-separated fields: a
                // reply tag, the account name and the display name.
                Assert.Equal("返回信息|alice|爱丽丝", caller.Received);

                CC.Common.COPYDATASTRUCT chat = new CC.Common.COPYDATASTRUCT { dwData = ask.dwData, lpData = "好友聊天|bob" };
                // A friend-chat request names the contact after the |, and the client opens a chat
                // window for it.
                c.Ui(() => CC.Common.WinApi.SendMessage(c.Form.Handle.ToInt32(), 74, 0, ref chat));
                Assert.True(Util.ChatForms.ContainsKey("bob"));
                c.Ui(() => { Control.FromHandle((IntPtr)Util.ChatForms["bob"]).FindForm().Close(); caller.Dispose(); });
            }
        }
            /// <summary>Types the path into the open file dialog and presses its open button.</summary>
        static void ChooseFile(Control owner, string path)
        {
            Form dialog = null;
            // Looks for a modal form that has a combo box and a button reading Open once the &
            // mnemonic marker is removed.
            Client.Until(() => (dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && All(f).OfType<ComboBox>().Any() && All(f).OfType<Button>().Any(b => b.Text.Replace("&", "") == "Open"))) != null);
            owner.Invoke(new Action(() =>
            {
                // The visible, editable combo box is the file-name box; the text goes there and
                // then Open is clicked, both on the owner's thread.
                All(dialog).OfType<ComboBox>().First(b => b.Visible && b.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                All(dialog).OfType<Button>().First(b => b.Text.Replace("&", "") == "Open").PerformClick();
            }));
        }

        static System.Collections.Generic.IEnumerable<Control> All(Control c)
        {
            // Yields every descendant control depth first, each parent before its children.
            return c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));
        }

        /// <summary>
        /// An editor in a window of the test's, run on the UI thread: no window of the program holds
        /// the editor. host is set before the window runs, so that a test's finally can close it.
        /// </summary>
        static CC.control.GRichTextBoxEX Editor(out Form host)
        {
            Form h = null;
            CC.control.GRichTextBoxEX editor = null;
            // The form and the editor are built on the UI thread so that their handles belong to
            // it.
            Client.OnUiThread(() =>
            {
                h = new Form { ClientSize = new Size(400, 200) };
                editor = new CC.control.GRichTextBoxEX { Dock = DockStyle.Fill };
                h.Controls.Add(editor);
            });
            host = h;
            // Application.Run is queued on the same thread, which gives the window its own message
            // loop; the wait lasts until it is created and shown.
            Client.queue.Add(() => Application.Run(h));
            Client.Until(() => h.IsHandleCreated && h.Visible);
            return editor;
        }

        [Fact]
        public void RichTextEditorPicksImportsInsertsAndSends()
        {
            // The emotion folder is the one the picker reads, under the program folder. The other
            // pictures go to a new temporary folder, and both are deleted in finally.
            string emotion = Path.Combine(Application.StartupPath, "emotion"), pictures = Path.Combine(Path.GetTempPath(), "cc-emotion-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(emotion);
            Directory.CreateDirectory(pictures);
            new Bitmap(20, 20).Save(Path.Combine(emotion, "smile.png"), System.Drawing.Imaging.ImageFormat.Png);
            new Bitmap(22, 22).Save(Path.Combine(pictures, "mine.png"), System.Drawing.Imaging.ImageFormat.Png);
            new Bitmap(30, 10).Save(Path.Combine(pictures, "photo.png"), System.Drawing.Imaging.ImageFormat.Png);
            Form host = null;
            System.Collections.Generic.List<string> sent = new System.Collections.Generic.List<string>();
            try
            {
                CC.control.GRichTextBoxEX editor = Editor(out host);
                // Collects the text of every send, in order.
                editor.SendMessage += (s, e) => sent.Add(e.Text);
                CC.Controls.GRichTextBox box = editor.GRichTextBox;

                // The emoticon button: the picker lists the emotion folder; picking one inserts it.
                host.BeginInvoke(new Action(() => Client.Call(editor, "btnemotion_Click", editor, EventArgs.Empty)));
                CC.control.EmotionForm picker = Open<CC.control.EmotionForm>();
                CC.control.GEmotionList list = (CC.control.GEmotionList)All(picker).First(x => x is CC.control.GEmotionList);
                // Selecting the first item of the list inserts that emoticon into the box, where
                // findPic finds it under its file path.
                host.Invoke(new Action(() => Client.Call(picker, "gEmotionList1_ItemSelected", list, new CC.control.GEmotionListItemEventArgs(list.innerList[0]))));
                Client.Until(() => (bool)host.Invoke(new Func<bool>(() => box.findPic(Path.Combine(emotion, "smile.png")) != null)));
                Assert.Equal(DialogResult.OK, picker.DialogResult);
                Assert.False(picker.Visible);

                // Import a custom emoticon: copied into the folder and inserted.
                host.BeginInvoke(new Action(() => Client.Call(editor, "btnemotion_Click", editor, EventArgs.Empty)));
                picker = Open<CC.control.EmotionForm>();
                // The picker itself is passed as the sender when the list's import button is
                // pressed, and that opens the file dialog.
                host.BeginInvoke(new Action(() => Client.Call(All(picker).First(x => x is CC.control.GEmotionList), "btnSelect_Click", picker, EventArgs.Empty)));
                ChooseFile(host, Path.Combine(pictures, "mine.png"));
                Client.Until(() => (bool)host.Invoke(new Func<bool>(() => box.findPic(Path.Combine(pictures, "mine.png")) != null)));
                // The imported picture is inserted under its original path, and a copy is also
                // left in the emotion folder.
                Assert.True(File.Exists(Path.Combine(emotion, "mine.png")));

                // Insert an image.
                host.BeginInvoke(new Action(() => Client.Call(editor, "btninsertimage_Click", editor, EventArgs.Empty)));
                ChooseFile(host, Path.Combine(pictures, "photo.png"));
                Client.Until(() => (bool)host.Invoke(new Func<bool>(() => box.findPic(Path.Combine(pictures, "photo.png")) != null)));

                // Send with the button, then with Ctrl+Enter; the box is emptied each time.
                host.Invoke(new Action(() =>
                {
                    box.AppendText("你好");
                    Client.Call(editor, "btnsend_Click", editor, EventArgs.Empty);
                    // The send button empties the box right away.
                    Assert.Equal("", box.Text);
                    box.AppendText("再见\n");
                    // Ctrl+Enter is handled on key up and also empties the box.
                    Client.Call(editor, "r_KeyUp", box, new KeyEventArgs(Keys.Control | Keys.Return));
                    Assert.Equal("", box.Text);
                }));
                // The first send only has to end with the text, because the pictures inserted
                // earlier were in the box too.
                Assert.EndsWith("你好", sent[0]);
                // The newline typed with Enter is not part of the sent text.
                Assert.Equal("再见", sent[1]);
            }
            finally
            {
                // The host is closed only if its window got a handle, since an earlier failure may
                // have come before it was shown.
                if (host != null && host.IsHandleCreated)
                    host.Invoke(new Action(() => host.Close()));
                Directory.Delete(emotion, true);
                Directory.Delete(pictures, true);
            }
        }

        [Fact]
        public void RichTextEditorKeepsPicturesAndFormattingOnCtrlEnterAndLetsGoOfTheSkin()
        {
            string emotion = Path.Combine(Application.StartupPath, "emotion"), photo = Path.Combine(Path.GetTempPath(), "cc-photo-" + Guid.NewGuid().ToString("N") + ".png");
            Directory.CreateDirectory(emotion);
            new Bitmap(20, 20).Save(Path.Combine(emotion, "smile.png"), System.Drawing.Imaging.ImageFormat.Png);
            new Bitmap(30, 10).Save(photo, System.Drawing.Imaging.ImageFormat.Png);
            Form host = null;
            string pictures = null, rtf = null;
            try
            {
                CC.control.GRichTextBoxEX editor = Editor(out host);
                // The pictures and the RTF are captured inside the send event, before the box is
                // emptied.
                editor.SendMessage += (s, e) => { pictures = editor.GRichTextBox.GetImageInfo(); rtf = e.Rtf; };
                CC.Controls.GRichTextBox box = editor.GRichTextBox;
                // The toolbar shows its icons from the start.
                Assert.NotNull(host.Invoke(new Func<object>(() => Client.Field<CC.Controls.GButton>(editor, "btnemotion").BackgroundImage)));

                // Bold text and a picture, sent with Ctrl+Enter: both go out and the box is emptied.
                host.Invoke(new Action(() =>
                {
                    box.AppendText("再见");
                    box.SelectAll();
                    // The whole text is made bold, and then the caret is moved to the end so that
                    // the picture goes after the text.
                    box.SelectionFont = new Font(box.Font, FontStyle.Bold);
                    box.Select(box.TextLength, 0);
                    box.InsertImage(photo);
                    box.AppendText("\n");
                    Client.Call(editor, "r_KeyUp", box, new KeyEventArgs(Keys.Control | Keys.Return));
                    Assert.Equal("", box.Text);
                }));
                // One entry per picture: its place, 2 (after the two characters of the text), then
                // its path, ended by |.
                Assert.Equal("2," + photo + "|", pictures);
                // \b is RTF's bold control word, so the formatting went out with the message.
                Assert.Contains("\\b", rtf);

                // A picker used and closed, then the editor closed: the shared skin holds neither.
                host.BeginInvoke(new Action(() => Client.Call(editor, "btnemotion_Click", editor, EventArgs.Empty)));
                CC.control.EmotionForm picker = Open<CC.control.EmotionForm>();
                CC.control.GEmotionList list = (CC.control.GEmotionList)All(picker).First(x => x is CC.control.GEmotionList);
                host.Invoke(new Action(() => Client.Call(picker, "gEmotionList1_ItemSelected", list, new CC.control.GEmotionListItemEventArgs(list.innerList[0]))));
                // The picker is disposed after a selection, so waiting for that shows it has
                // closed.
                Client.Until(() => (bool)host.Invoke(new Func<bool>(() => picker.IsDisposed)));
                host.Invoke(new Action(() => host.Close()));
                // The private backing field of SkinChanged is read from the shared SkinConfig
                // instance. It is null when nobody is subscribed, and neither the closed editor
                // nor the picker's list may still be among its handlers.
                Delegate skin = (Delegate)typeof(CC.Common.gowk.SkinConfig).GetField("SkinChanged", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(CC.Common.gowk.SkinConfig.Instance);
                Assert.DoesNotContain(skin == null ? new Delegate[0] : skin.GetInvocationList(), d => d.Target == editor || d.Target == list);
            }
            finally
            {
                if (host != null && host.IsHandleCreated)
                    host.Invoke(new Action(() => host.Close()));
                Directory.Delete(emotion, true);
                File.Delete(photo);
            }
        }

        [Fact]
        public void EmotionPickerPagesForwardAgainAndImportsFromItsFolderOrWithoutOne()
        {
            string emotion = Path.Combine(Application.StartupPath, "emotion"), pictures = Path.Combine(Path.GetTempPath(), "cc-emotion-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(emotion);
            Directory.CreateDirectory(pictures);
            // Three pages of 90.
            for (int i = 0; i < 200; i++)
                new Bitmap(4, 4).Save(Path.Combine(emotion, "e" + i + ".png"), System.Drawing.Imaging.ImageFormat.Png);
            new Bitmap(22, 22).Save(Path.Combine(pictures, "mine.png"), System.Drawing.Imaging.ImageFormat.Png);
            Form host = null;
            try
            {
                CC.control.GRichTextBoxEX editor = Editor(out host);
                CC.Controls.GRichTextBox box = editor.GRichTextBox;

                // Forward, back, forward, forward: each page shows its own files, once.
                host.BeginInvoke(new Action(() => Client.Call(editor, "btnemotion_Click", editor, EventArgs.Empty)));
                CC.control.EmotionForm picker = Open<CC.control.EmotionForm>();
                CC.control.GEmotionList list = (CC.control.GEmotionList)All(picker).First(x => x is CC.control.GEmotionList);
                host.Invoke(new Action(() =>
                {
                    // gButton2 pages forward and gButton3 back, so the visits go page 1, 2, 1, 2,
                    // 3.
                    foreach (string button in new[] { "gButton2_Click", "gButton3_Click", "gButton2_Click", "gButton2_Click" })
                        Client.Call(list, button, list, EventArgs.Empty);
                }));
                // innerList ends up with every file once, in the folder's order, so revisiting
                // page 2 added nothing twice.
                Assert.Equal(Directory.GetFiles(emotion), list.innerList.Cast<CC.control.Emotion>().Select(e => e.Path));

                // Importing a file of the emotion folder itself inserts it.
                string own = Path.Combine(emotion, "e5.png");
                host.BeginInvoke(new Action(() => Client.Call(list, "btnSelect_Click", picker, EventArgs.Empty)));
                ChooseFile(host, own);
                // A file already in the emotion folder is inserted under its own path.
                Client.Until(() => (bool)host.Invoke(new Func<bool>(() => box.findPic(own) != null)));

                // Without an emotion folder, an import makes it and inserts the picture.
                Directory.Delete(emotion, true);
                host.BeginInvoke(new Action(() => Client.Call(editor, "btnemotion_Click", editor, EventArgs.Empty)));
                picker = Open<CC.control.EmotionForm>();
                host.BeginInvoke(new Action(() => Client.Call(All(picker).First(x => x is CC.control.GEmotionList), "btnSelect_Click", picker, EventArgs.Empty)));
                ChooseFile(host, Path.Combine(pictures, "mine.png"));
                Client.Until(() => (bool)host.Invoke(new Func<bool>(() => box.findPic(Path.Combine(pictures, "mine.png")) != null)));
                // The import recreated the missing folder and copied the picture into it.
                Assert.True(File.Exists(Path.Combine(emotion, "mine.png")));
            }
            finally
            {
                if (host != null && host.IsHandleCreated)
                    host.Invoke(new Action(() => host.Close()));
                // Checked first because the test deletes the emotion folder itself and may fail
                // before it is recreated.
                if (Directory.Exists(emotion))
                    Directory.Delete(emotion, true);
                Directory.Delete(pictures, true);
            }
        }
    }
}
