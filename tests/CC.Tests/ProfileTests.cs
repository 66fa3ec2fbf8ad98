/*
 * Drives the client's real profile windows from xUnit through the Client test harness: it logs in,
 * opens a contact's profile (FriendPersonal) or my own (PersonalInfo and its picture chooser
 * frmHeaderImg), sets fields and calls private handlers by name, then checks both the controls and
 * the stanzas recorded in c.Log. Every control access goes through c.Ui, and tests wait with
 * Client.Until because cards and replies come back later. The helpers share that log, always read
 * under its lock. They also share Util.PersonalForms, which maps a user name to the handle of that
 * user's single open profile window. Offline and Connection let a test send a save into nothing
 * and then restore the live connection, so error replies can be fed in by hand.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using agsXMPP.ui.roster;
using CC.Personal;
using CC.Personal.control;
using Xunit;

namespace CC.Tests
{
    /// <summary>A contact's profile (FriendPersonal) and my own (PersonalInfo, frmHeaderImg).</summary>
    public class ProfileTests
    {
        /// <summary>
        /// True if any recorded line contains the text; null entries are skipped, and the scan
        /// holds the lock on c.Log as every log read in these tests does.
        /// </summary>
        static bool Logged(Client c, string text)
        {
            lock (c.Log) return c.Log.Any(l => l != null && l.Contains(text));
        }

        /// <summary>
        /// Counts matching lines rather than testing for one, so a test can prove a save went out
        /// exactly once (OK after Apply must give 1, not 2).
        /// </summary>
        static int Count(Client c, string text)
        {
            lock (c.Log) return c.Log.Count(l => l != null && l.Contains(text));
        }

        static void WaitForList(Client c)
        {
            // Waits until the friend list control is shown and FormAccess.FriendList holds
            // entries, i.e. the roster has arrived; Select and the group test need its nodes.
            Client.Until(() => c.Ui(() => Client.Field<CC.control.FriendList>(c.Form, "friendList1").Visible && CC.code.FormAccess.FriendList.Count > 0));
        }

        /// <summary>Clicks a contact in the list as the user does before opening its menu.</summary>
        static void Select(Client c, string user)
        {
            c.Ui(() =>
            {
                TreeView tree = Client.Field<CC.control.FriendList>(c.Form, "friendList1").rosterControl.treeView;
                // Contacts sit one level below the group nodes, so this flattens groups into their
                // children; First throws, failing the test, if no RosterNode has that user name.
                RosterNode node = tree.Nodes.Cast<TreeNode>().SelectMany(g => g.Nodes.Cast<TreeNode>()).OfType<RosterNode>().First(n => n.RosterItem.UserName == user);
                // Calls the main form's handler directly with a single left click on the node,
                // which is what the later menu handlers rely on to know the chosen contact.
                Client.Call(c.Form, "treeView_NodeMouseClick", tree, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
            });
        }

        /// <summary>Runs a click that may wait (OK pumps messages until its reply) and fails if it never returns.</summary>
        static void Returns(Client c, Action click)
        {
            // BeginInvoke queues the click on the UI thread and returns at once, so the test
            // thread is free even while the handler pumps messages waiting for a reply; the wait
            // handle signals when the delegate has finished, and 20 seconds is the limit.
            IAsyncResult r = c.Form.BeginInvoke(click);
            Assert.True(r.AsyncWaitHandle.WaitOne(20000), "the click did not return");
        }

        static FriendPersonal Friend(Client c, string user)
        {
            // The dictionary stores the window handle boxed, so it is cast to IntPtr and turned
            // back into the form; no entry gives null.
            return c.Ui(() => Util.PersonalForms.ContainsKey(user) ? (FriendPersonal)Control.FromHandle((IntPtr)Util.PersonalForms[user]) : null);
        }

        /// <summary>A connection that is not open: what is sent on it goes nowhere and no reply comes.</summary>
        static agsXMPP.XmppClientConnection Offline()
        {
            agsXMPP.XmppClientConnection con = new agsXMPP.XmppClientConnection();
            typeof(agsXMPP.XmppClientConnection).GetProperty("MyJID").GetSetMethod(true).Invoke(con, new object[] { new agsXMPP.Jid("alice", "127.0.0.1", "CC") });
            return con;
        }

        static void Connection(PersonalInfo pi, agsXMPP.XmppClientConnection con)
        {
            // Replaces PersonalInfo's private _connection, so a test can point one save at an
            // offline connection and the next at the live one.
            typeof(PersonalInfo).GetField("_connection", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(pi, con);
        }

        static PersonalInfo Own(Client c)
        {
            // Opens my profile as a click on the header picture would, then takes the first open
            // PersonalInfo and waits until its name label reads alice, meaning my card has been
            // loaded.
            c.Ui(() => Client.Call(c.Form, "picHeader_Click", c.Form, EventArgs.Empty));
            PersonalInfo pi = c.Ui(() => Application.OpenForms.OfType<PersonalInfo>().FirstOrDefault());
            Client.Until(() => c.Ui(() => pi.Visible && Client.Field<Label>(pi, "lblUserName").Text == "alice"));
            return pi;
        }

        [Fact]
        public void J25_ContactProfileFromTheMenuSavesMyRemarkAndShowsItAgain()
        {
            using (Client c = new Client())
            {
                // Each test starts its own Client and logs in; the seeded accounts alice, bob and
                // carol all use the same password here.
                c.Login("alice", "123456");
                WaitForList(c);
                Select(c, "bob");
                c.Ui(() => Client.Call(c.Form, "tmsLookInfo_Click", c.Form, EventArgs.Empty));
                FriendPersonal fp = Friend(c, "bob");
                // The name label is filled only when bob's card arrives, so the test waits for it
                // before reading the signature.
                Client.Until(() => c.Ui(() => Client.Field<Label>(fp, "lblUserName").Text == "鲍勃(bob)"));
                Assert.Equal("专注五金批发", c.Ui(() => Client.Field<Label>(fp, "lblSig").Text));
                // The stanza sent to bob carries 0 before its vCard, the answer that bob is my
                // friend; the stranger test below expects 1 for carol.
                Client.Until(() => Logged(c, "to=\"bob@localhost/Resource\">0<vCard"));
                WebInfo web = Client.Field<WebInfo>(fp, "webInfo1");
                c.Ui(() => Client.Call(fp, "lblJob_Click", fp, EventArgs.Empty));
                // Clicking the job label brings the WebInfo page to the top of the window, at Top
                // 0.
                Assert.True(c.Ui(() => web.Visible && web.Top == 0));

                friendRemark remark = Client.Field<friendRemark>(fp, "friendRemark1");
                c.Ui(() =>
                {
                    Client.Call(fp, "lblRemark_Click", fp, EventArgs.Empty);
                    // The remark tab is opened and the text typed in one UI call, so the edit is
                    // in place before OK reads it.
                    remark.tbRemark.Text = "good supplier";
                });
                Assert.True(c.Ui(() => remark.Visible));
                // OK waits for the server's reply, hence Returns rather than c.Ui.
                Returns(c, () => Client.Call(fp, "btnOK_Click", fp, EventArgs.Empty));
                Client.Until(() => Logged(c, ">bob<remark>good supplier</remark>"));
                // Once saved, the window closes and its entry leaves Util.PersonalForms, so the
                // next menu click must build a new window.
                Assert.False(c.Ui(() => Util.PersonalForms.ContainsKey("bob")));

                c.Ui(() => Client.Call(c.Form, "tmsLookInfo_Click", c.Form, EventArgs.Empty));
                fp = Friend(c, "bob");
                remark = Client.Field<friendRemark>(fp, "friendRemark1");
                // The new window reads the remark back from the server, which shows the save took.
                Client.Until(() => c.Ui(() => remark.tbRemark.Text == "good supplier"));
                // The menu again brings the open window forward instead of a second one.
                int open = c.Ui(() => Application.OpenForms.Count);
                c.Ui(() => Client.Call(c.Form, "tmsLookInfo_Click", c.Form, EventArgs.Empty));
                Assert.Equal(open, c.Ui(() => Application.OpenForms.Count));
                // Cancel closes the window before the client is disposed.
                c.Ui(() => Client.Call(fp, "btnCancel_Click", fp, EventArgs.Empty));
            }
        }

        [Fact]
        public void J39_OwnProfileSavesEveryTabAndShowsSignatureAndAvatar()
        {
            using (Client c = new Client())
            {
                c.Login("alice", "123456");
                WaitForList(c);
                PersonalInfo pi = Own(c);
                BaseInfo b = Client.Field<BaseInfo>(pi, "baseInfo1");
                Contact contact = Client.Field<Contact>(pi, "contact1");
                JobInfo job = Client.Field<JobInfo>(pi, "jobInfo1");
                Remark remark = Client.Field<Remark>(pi, "remark1");
                TextBox sig = Client.Field<TextBox>(pi, "tbSig");
                c.Ui(() =>
                {
                    Assert.Equal("爱丽丝", b.tbName.Text);
                    Assert.Equal("浙江", b.cbProvince.Text);
                    Assert.Equal("杭州", b.cbCity.Text);
                    Assert.Equal("诚信经营,合作共赢", sig.Text);

                    b.tbName.Text = "Alice Wang";
                    // Index 0 of the year list is the current year and each step goes one year
                    // back, so this difference selects 1988, as the later "1988年" check confirms.
                    b.cbBirYear.SelectedIndex = DateTime.Now.Year - 1988;
                    b.cbBirthMon.SelectedIndex = 2;
                    // Index 2 is the third month and index 14 the fifteenth day; the form derives
                    // the zodiac and constellation checked next from that date.
                    b.cbBirthDay.SelectedIndex = 14;
                    Assert.Equal("龙", b.cbZodiac.Text);
                    Assert.Equal("双鱼座", b.cbConstellation.Text);
                    // Picks the province by its text; selecting it refills the city list, which
                    // must then hold only 石家庄.
                    b.cbProvince.SelectedIndex = b.cbProvince.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == "河北");
                    Assert.Equal(new[] { "石家庄" }, b.cbCity.Items.Cast<object>().Select(i => i.ToString()));
                    b.cbCity.SelectedIndex = 0;
                    // This radio button makes BaseSet "1", which is checked after reopening.
                    Client.Call(b, "rbOpenonlytoFriends_Click", b, EventArgs.Empty);
                    Client.Call(pi, "lblContact_Click", pi, EventArgs.Empty);
                    contact.tbPMobile.Text = "13800001111";
                    // ContectSet and JobSet are visibility settings held as strings and set
                    // directly.
                    contact.ContectSet = "2";
                    Client.Call(pi, "lblJob_Click", pi, EventArgs.Empty);
                    job.tbDepartment.Text = "Sales";
                    job.JobSet = "1";
                    Client.Call(pi, "lblRemark_Click", pi, EventArgs.Empty);
                    remark.tbRemark.Text = "open 9-5";
                    sig.Text = "quality first";
                    // A tab switch disables Apply; OK still sends the edits.
                    Client.Call(pi, "lblBase_Click", pi, EventArgs.Empty);
                });
                // OK has to send the base, contact, job, remark and signature edits together, even
                // though the last tab switch disabled Apply.
                Returns(c, () => Client.Call(pi, "btnOK_Click", pi, EventArgs.Empty));
                // The window disposes itself only after the save's reply, so waiting for that
                // proves the reply came.
                Client.Until(() => c.Ui(() => pi.IsDisposed));
                // The main window's signature label takes the new text without a new login.
                Assert.Equal("quality first", c.Ui(() => c.Form.lblSig.Text));
                Assert.Equal("hicon.ico", CC.code.FormAccess.defaultIcon);

                // A freshly opened profile reads everything back from the server; each tab control
                // has to be fetched again from the new window.
                pi = Own(c);
                b = Client.Field<BaseInfo>(pi, "baseInfo1");
                contact = Client.Field<Contact>(pi, "contact1");
                job = Client.Field<JobInfo>(pi, "jobInfo1");
                remark = Client.Field<Remark>(pi, "remark1");
                sig = Client.Field<TextBox>(pi, "tbSig");
                c.Ui(() =>
                {
                    Assert.Equal("Alice Wang", b.tbName.Text);
                    Assert.Equal("1988年", b.cbBirYear.Text);
                    Assert.Equal("3月", b.cbBirthMon.Text);
                    Assert.Equal("15日", b.cbBirthDay.Text);
                    Assert.Equal("龙", b.cbZodiac.Text);
                    Assert.Equal("河北", b.cbProvince.Text);
                    Assert.Equal("石家庄", b.cbCity.Text);
                    Assert.Equal("1", b.BaseSet);
                    Assert.Equal("13800001111", contact.tbPMobile.Text);
                    Assert.Equal("2", contact.ContectSet);
                    Assert.Equal("Sales", job.tbDepartment.Text);
                    Assert.Equal("1", job.JobSet);
                    Assert.Equal("open 9-5", remark.tbRemark.Text);
                    Assert.Equal("quality first", sig.Text);
                    // Nothing has been edited in the new window, so Apply starts disabled.
                    Assert.False(Client.Field<CC.UI.Misc.Button.Button>(pi, "btnApply").Enabled);
                });

                // The picture chooser is created by this click and kept in the profile's fhi
                // field.
                c.Ui(() => Client.Call(pi, "lblUpdateHeader_Click", pi, EventArgs.Empty));
                frmHeaderImg fhi = Client.Field<frmHeaderImg>(pi, "fhi");
                c.Ui(() =>
                {
                    // The chooser's pictures carry their number as an int Tag; the one tagged 8 is
                    // picked.
                    PictureBox eight = Client.Field<Control>(fhi, "plMidMid").Controls.OfType<PictureBox>().First(p => (int)p.Tag == 8);
                    // The picture itself is the sender, which is how the chooser knows which one
                    // was clicked; its OK then sends a vCard holding only headernum.
                    Client.Call(fhi, "pic_Click", eight, EventArgs.Empty);
                    Client.Call(fhi, "btnOk_Click", fhi, EventArgs.Empty);
                });
                Client.Until(() => Logged(c, "<vCard xmlns=\"vcard-temp\"><headernum>8</headernum></vCard>"));
                // The shared auth record takes the new number as the string "8".
                Assert.Equal("8", CC.code.FormAccess.auth.Header);
                c.Ui(() => pi.Close());
                pi = Own(c);
                // Reopening reads the number back into the profile's HearderNum field.
                Assert.Equal(8, Client.Field<int>(pi, "HearderNum"));
                c.Ui(() => pi.Close());
            }
        }

        /// <summary>"Show my signature" turned off in the settings stays off at the next login.</summary>
        [Fact]
        public void HiddenSignatureStaysHiddenAtTheNextLogin()
        {
            using (Client c = new Client())
            {
                c.Login("alice", "123456");
                WaitForList(c);
                // alice's signature starts out shown.
                Assert.True(c.Ui(() => c.Form.lblSig.Visible));
                c.Ui(() => Client.Call(c.Form, "picManage_Click", c.Form, EventArgs.Empty));
                c.Ui(() =>
                {
                    CC.manage.systemManage sm = Application.OpenForms.OfType<CC.manage.systemManage>().Single();
                    // The settings window keeps its signature page in the signatures1 field;
                    // unchecking cbIsSig means hide.
                    Client.Field<CheckBox>(Client.Field<Control>(sm, "signatures1"), "cbIsSig").Checked = false;
                    Client.Call(sm, "btnOK_Click", sm, EventArgs.Empty);
                });
                // Hiding is saved as issig 1; the carol test expects 0 for showing.
                Client.Until(() => Logged(c, "<issig>1</issig>"));
                // Log off (windows other than the main one go first, as LogOut needs) and in again.
                c.Ui(() => { foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != c.Form).ToList()) f.Dispose(); });
                // Waiting until the friend list is hidden confirms the log-off finished before the
                // next login.
                c.Ui(() => Client.Call(c.Form, "tsmOff_Click", c.Form, EventArgs.Empty));
                Client.Until(() => !c.Ui(() => Client.Field<CC.control.FriendList>(c.Form, "friendList1").Visible));
                c.Login("alice", "123456");
                WaitForList(c);
                // After logging in again the main window reads the hidden flag and keeps the label
                // hidden.
                Assert.False(c.Ui(() => c.Form.lblSig.Visible));
            }
        }

        /// <summary>A signature hidden at login is on the settings page, and showing it again keeps it.</summary>
        [Fact]
        public void HiddenSignatureIsOnTheSettingsPageAndKeptWhenShownAgain()
        {
            using (Client c = new Client())
            {
                c.Login("carol", "123456");
                WaitForList(c);
                // carol's signature is hidden at login.
                Assert.False(c.Ui(() => c.Form.lblSig.Visible));
                c.Ui(() => Client.Call(c.Form, "picManage_Click", c.Form, EventArgs.Empty));
                c.Ui(() =>
                {
                    CC.manage.systemManage sm = Application.OpenForms.OfType<CC.manage.systemManage>().Single();
                    Control page = Client.Field<Control>(sm, "signatures1");
                    // The settings page still holds the hidden signature's text, so turning it on
                    // needs no retyping.
                    Assert.Equal("布料找我", Client.Field<TextBox>(page, "tbSig").Text);
                    Client.Field<CheckBox>(page, "cbIsSig").Checked = true;
                    Client.Call(sm, "btnOK_Click", sm, EventArgs.Empty);
                });
                Client.Until(() => Logged(c, "<issig>0</issig>"));
                // The save sends the signature text along with issig 0, and the main window shows
                // it again.
                Assert.True(Logged(c, "<signatures>布料找我</signatures>"));
                Assert.Equal("布料找我", c.Ui(() => c.Form.lblSig.Text));
            }
        }

        /// <summary>The group window's member menu and the contact menu reach the same profile
        /// window (both keep its handle in Util.PersonalForms).</summary>
        [Fact]
        public void GroupMemberMenuAndContactMenuShareOneProfileWindow()
        {
            using (Client c = new Client())
            {
                c.Login("alice", "123456");
                WaitForList(c);
                CC.control.FriendList list = Client.Field<CC.control.FriendList>(c.Form, "friendList1");
                c.Ui(() =>
                {
                    // Switches to the group tab and selects only the group with Id 9001 before
                    // double-clicking it, so the handler opens that group's window.
                    list.tcUserList.SelectedTab = list.tpGroup;
                    foreach (ListViewItem i in list.lvGroup.Items)
                        i.Selected = ((CC.Common.Model.BusinessDistrict)((CC.UI.Misc.listViewItem)i).Value).Id == "9001";
                    Client.Call(list, "lvGroup_MouseDoubleClick", list.lvGroup, new MouseEventArgs(MouseButtons.Left, 2, 10, 10, 0));
                });
                // The group window is looked up by its handle in Util.GroupChatForms, keyed by
                // group Id.
                frmGroupSendMsg g = c.Ui(() => (frmGroupSendMsg)Control.FromHandle((IntPtr)Util.GroupChatForms["9001"]));
                ListView members = Client.Field<ListView>(g, "lvFriendList");
                // Members arrive after the window opens, so the test waits for at least one.
                Client.Until(() => c.Ui(() => members.Items.Count > 0));
                c.Ui(() =>
                {
                    foreach (ListViewItem i in members.Items)
                        i.Selected = ((CC.Common.Model.BusinessFriend)((CC.UI.Misc.listViewItem)i).Value).UserName == "bob";
                    // A right click on the selected member prepares the context menu, whose
                    // view-info item then opens bob's profile.
                    Client.Call(g, "lvFriendList_MouseClick", members, new MouseEventArgs(MouseButtons.Right, 1, 10, 10, 0));
                    Client.Call(g, "tsmViweFriendInfo_Click", g, EventArgs.Empty);
                });
                FriendPersonal fp = Friend(c, "bob");
                Client.Until(() => c.Ui(() => Client.Field<Label>(fp, "lblUserName").Text == "鲍勃(bob)"));
                // In the window opened from the group member menu, the remark label is not shown.
                Assert.False(c.Ui(() => Client.Field<Label>(fp, "lblRemark").Visible));

                int open = c.Ui(() => Application.OpenForms.Count);
                Select(c, "bob");
                c.Ui(() => Client.Call(c.Form, "tmsLookInfo_Click", c.Form, EventArgs.Empty));
                c.Ui(() => Client.Call(g, "tsmViweFriendInfo_Click", g, EventArgs.Empty));
                Assert.Equal(open, c.Ui(() => Application.OpenForms.Count));
                // Neither the contact menu nor the group menu made a new window; both found the
                // one in Util.PersonalForms.
                Assert.Same(fp, Friend(c, "bob"));
                c.Ui(() => { fp.Close(); g.Close(); });
            }
        }

        /// <summary>Someone who is not my friend: the query says so ("1"), the remark tab stays
        /// hidden; a signature its owner hides (IsSig 1) is not shown.</summary>
        [Fact]
        public void StrangersProfileHidesTheRemarkAndAHiddenSignature()
        {
            using (Client c = new Client())
            {
                c.Login("bob", "123456");
                WaitForList(c);
                FriendPersonal fp = c.Ui(() =>
                {
                    // Built directly, because carol is not on bob's list and so no menu reaches
                    // her.
                    FriendPersonal f = new FriendPersonal(CC.code.FormAccess.xmlConn, "carol");
                    f.Show();
                    return f;
                });
                Client.Until(() => c.Ui(() => Client.Field<Label>(fp, "lblUserName").Text == "卡萝尔(carol)"));
                // The query sent to carol carries 1, the answer that she is not bob's friend.
                Client.Until(() => Logged(c, "to=\"carol@localhost/Resource\">1<vCard"));
                // carol hides her signature, so the label stays empty though her card has arrived.
                Assert.Equal("", c.Ui(() => Client.Field<Label>(fp, "lblSig").Text));
                Assert.False(c.Ui(() => Client.Field<Label>(fp, "lblRemark").Visible));
                // Nothing edited: OK closes at once and sends nothing.
                Returns(c, () => Client.Call(fp, "btnOK_Click", fp, EventArgs.Empty));
                Assert.True(c.Ui(() => fp.IsDisposed));
                // No set stanza addressed to bob appears in the log.
                Assert.False(Logged(c, "type=\"set\" to=\"bob@"));
            }
        }

        /// <summary>OK while Apply's save waits for its reply sends nothing more and closes on that
        /// reply.</summary>
        [Fact]
        public void OkAfterApplyClosesOnApplysReply()
        {
            using (Client c = new Client())
            {
                c.Login("alice", "123456");
                WaitForList(c);
                PersonalInfo pi = Own(c);
                c.Ui(() =>
                {
                    Client.Field<TextBox>(pi, "tbSig").Text = "applied";
                    Client.Call(pi, "btnApply_Click", pi, EventArgs.Empty);
                    // Apply and OK run in one UI call, so OK comes while Apply's save still waits
                    // for its reply.
                    Client.Call(pi, "btnOK_Click", pi, EventArgs.Empty);
                });
                Client.Until(() => c.Ui(() => pi.IsDisposed));
                // Exactly one save went out: OK sent nothing of its own and the window closed on
                // Apply's reply.
                Assert.Equal(1, Count(c, "<signatures>applied</signatures>"));
            }
        }

        /// <summary>A birthday late in a month shows that month's star sign; 29 February keeps a day
        /// of the month when the year changes to one without it, and OK saves that date.</summary>
        [Fact]
        public void BirthdayLateInAMonthAndAYearWithoutItsDaySaveRightly()
        {
            using (Client c = new Client())
            {
                c.Login("alice", "123456");
                WaitForList(c);
                PersonalInfo pi = Own(c);
                BaseInfo b = Client.Field<BaseInfo>(pi, "baseInfo1");
                c.Ui(() =>
                {
                    // Index 0 is January and index 24 the 25th day; the constellation follows the
                    // month and day.
                    b.cbBirthMon.SelectedIndex = 0;
                    b.cbBirthDay.SelectedIndex = 24;
                    Assert.Equal("水瓶座", b.cbConstellation.Text);
                    // With the day kept at the 25th, index 6 (July) has to give 狮子座.
                    b.cbBirthMon.SelectedIndex = 6;
                    Assert.Equal("狮子座", b.cbConstellation.Text);
                    b.cbBirYear.SelectedIndex = DateTime.Now.Year - 2000;
                    b.cbBirthMon.SelectedIndex = 1;
                    // Year 2000 is a leap year, so index 1 (February) offers 29 days and index 28
                    // picks the 29th.
                    b.cbBirthDay.SelectedIndex = 28;
                    // 2001 has no 29 February, so the day list no longer offers it; the form falls
                    // back to the 1st, as checked next.
                    b.cbBirYear.SelectedIndex = DateTime.Now.Year - 2001;
                    Assert.Equal("1日", b.cbBirthDay.Text);
                    Client.Call(pi, "btnOK_Click", pi, EventArgs.Empty);
                });
                Client.Until(() => c.Ui(() => pi.IsDisposed));
                // The saved card holds the adjusted date 2001-02-01 together with its zodiac and
                // constellation.
                Assert.True(Logged(c, "<birthday>2001-02-01</birthday><zodiac>蛇</zodiac><constellation>水瓶座</constellation>"));
            }
        }

        /// <summary>Before a card has come (here with no connection), a month picked before the year
        /// gets its days once the year is picked.</summary>
        [Fact]
        public void MonthPickedBeforeTheYearGetsItsDaysWithTheYear()
        {
            Client.OnUiThread(() =>
            {
                // No login and no main window: an unopened connection and a null owner, so no card
                // ever arrives.
                PersonalInfo pi = new PersonalInfo(Offline(), null);
                BaseInfo b = Client.Field<BaseInfo>(pi, "baseInfo1");
                b.cbBirthMon.SelectedIndex = 1;
                // February chosen first, then leap year 2000, must give a 29-entry day list.
                b.cbBirYear.SelectedIndex = DateTime.Now.Year - 2000;
                Assert.Equal(29, b.cbBirthDay.Items.Count);
                pi.Close();
            });
        }

        /// <summary>A card without a birthday or a picture number fills my profile (and a contact's),
        /// and OK saves it without a date.</summary>
        [Fact]
        public void CardWithoutBirthdayOrPictureLoadsAndSavesWithoutADate()
        {
            using (Client c = new Client())
            {
                c.Login("alice", "123456");
                WaitForList(c);
                PersonalInfo pi = c.Ui(() =>
                {
                    PersonalInfo p = new PersonalInfo(Offline(), c.Form);
                    p.Show();
                    // Builds a result card by hand with a name, user name, age and value, but no
                    // birthday and no picture number.
                    agsXMPP.protocol.iq.vcard.VcardIq card = new agsXMPP.protocol.iq.vcard.VcardIq(agsXMPP.protocol.client.IqType.result, null);
                    card.Vcard.Fullname = "爱丽丝";
                    card.Vcard.UName = "alice";
                    card.Vcard.Age = "28";
                    card.Vcard.Value = "10001";
                    // Feeds the card straight to the reply handlers of both windows; the sender
                    // and the last argument are null.
                    Client.Call(p, "VcardResult", null, card, null);
                    FriendPersonal f = new FriendPersonal(Offline(), "alice");
                    Client.Call(f, "VcardResult", null, card, null);
                    Assert.Equal("爱丽丝(alice)", Client.Field<Label>(f, "lblUserName").Text);
                    f.Dispose();
                    BaseInfo b = Client.Field<BaseInfo>(p, "baseInfo1");
                    Assert.Equal("爱丽丝", b.tbName.Text);
                    // Without a birthday the month box is left empty rather than filled with a
                    // guessed date.
                    Assert.Equal("", b.cbBirthMon.Text);
                    // Swaps in the live connection only now, so OK's save reaches the server and
                    // is recorded.
                    Connection(p, CC.code.FormAccess.xmlConn);
                    Client.Field<TextBox>(p, "tbSig").Text = "no date";
                    Client.Call(p, "btnOK_Click", p, EventArgs.Empty);
                    return p;
                });
                Client.Until(() => c.Ui(() => pi.IsDisposed));
                // Single fails unless exactly one recorded line holds the signature; that line
                // must have no birthday element.
                lock (c.Log) Assert.DoesNotContain("<birthday>", c.Log.Single(l => l != null && l.Contains("<signatures>no date</signatures>")));
            }
        }

        /// <summary>A save answered with an error is told, in my profile and in a contact's, and Apply
        /// is enabled again; in mine OK sends the edits again and closes on their reply.</summary>
        [Fact]
        public void RefusedSaveIsToldAndOkSendsItAgain()
        {
            using (Client c = new Client())
            {
                c.Login("alice", "123456");
                WaitForList(c);
                PersonalInfo pi = Own(c);
                // Collects the text of each message box the timer closes.
                System.Collections.Generic.List<string> shown = new System.Collections.Generic.List<string>();
                c.Ui(() =>
                {
                    // Apply's save goes out on a connection that sends nothing, and its reply is an error.
                    Connection(pi, Offline());
                    // Apply's save goes into the offline connection, so nothing of it is recorded.
                    Client.Field<TextBox>(pi, "tbSig").Text = "refused";
                    Client.Call(pi, "btnApply_Click", pi, EventArgs.Empty);
                    Connection(pi, CC.code.FormAccess.xmlConn);
                    // The Forms timer ticks only while the UI thread pumps messages, so it closes
                    // the boxes the error replies bring up inside these calls.
                    Timer closer = Closer(shown);
                    // An error IQ handed to the reply handler stands for the server refusing the
                    // save.
                    Client.Call(pi, "UpdateVcardResult", null, new agsXMPP.protocol.client.IQ(agsXMPP.protocol.client.IqType.error), null);
                    // The same in a contact's profile, for my remark on them.
                    FriendPersonal fp = new FriendPersonal(Offline(), "bob");
                    fp.Show();
                    Client.Field<friendRemark>(fp, "friendRemark1").tbRemark.Text = "refused";
                    Client.Call(fp, "btnApply_Click", fp, EventArgs.Empty);
                    Client.Call(fp, "UpdateVcardResult", null, new agsXMPP.protocol.client.IQ(agsXMPP.protocol.client.IqType.error), null);
                    closer.Stop();
                    // After the refusal Apply is enabled again in the contact's window.
                    Assert.True(Client.Field<CC.UI.Misc.Button.Button>(fp, "btnApply").Enabled);
                    fp.Close();
                });
                // Each window showed the failure message once.
                Assert.Equal(new[] { "保存失败!", "保存失败!" }, shown);
                Assert.True(c.Ui(() => Client.Field<CC.UI.Misc.Button.Button>(pi, "btnApply").Enabled));
                c.Ui(() => Client.Call(pi, "btnOK_Click", pi, EventArgs.Empty));
                Client.Until(() => c.Ui(() => pi.IsDisposed));
                // Only OK's resend was recorded; Apply's attempt went to the offline connection.
                Assert.Equal(1, Count(c, "<signatures>refused</signatures>"));
            }
        }

        /// <summary>A timer on the UI thread that notes and closes every message box.</summary>
        static Timer Closer(System.Collections.Generic.List<string> shown)
        {
            // Runs on the UI thread every 100 ms; the caller must Stop it.
            Timer closer = new Timer { Interval = 100 };
            closer.Tick += (s, e) =>
            {
                // OpenForms is copied first because closing a box changes that collection.
                foreach (CC.msgbox.MessageBox m in Application.OpenForms.OfType<CC.msgbox.MessageBox>().ToList())
                {
                    shown.Add(Client.Field<Label>(m, "lblMsg").Text);
                    m.Close();
                }
            };
            closer.Start();
            return closer;
        }

        /// <summary>With no connection, Apply in either profile window shows the message and sends
        /// nothing.</summary>
        [Fact]
        public void ApplyWithoutAConnectionShowsTheMessage()
        {
            Client.OnUiThread(() =>
            {
                // A connection once logged in and since dropped.
                CC.code.FormAccess.xmlConn = new agsXMPP.XmppClientConnection();
                typeof(agsXMPP.XmppClientConnection).GetProperty("MyJID").GetSetMethod(true).Invoke(CC.code.FormAccess.xmlConn, new object[] { new agsXMPP.Jid("alice", "127.0.0.1", "CC") });
                System.Collections.Generic.List<string> shown = new System.Collections.Generic.List<string>();
                Timer closer = Closer(shown);
                FriendPersonal fp = new FriendPersonal(CC.code.FormAccess.xmlConn, "bob");
                fp.Show();
                Client.Field<friendRemark>(fp, "friendRemark1").tbRemark.Text = "unsent";
                // Apply must show the login message, send nothing and leave Apply enabled.
                Client.Call(fp, "btnApply_Click", fp, EventArgs.Empty);
                Assert.Contains("请您先登录服务器!", shown);
                Assert.True(Client.Field<CC.UI.Misc.Button.Button>(fp, "btnApply").Enabled);
                shown.Clear();
                // My own profile, built with the same connection and no owner, has to behave the
                // same.
                PersonalInfo pi = new PersonalInfo(CC.code.FormAccess.xmlConn, null);
                Client.Call(pi, "btnApply_Click", pi, EventArgs.Empty);
                Assert.Contains("请您先登录服务器!", shown);
                closer.Stop();
                fp.Close();
                pi.Close();
            });
        }
    }
}
