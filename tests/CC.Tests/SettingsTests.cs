/*
 * Drives the real settings window of a logged-in desktop chat client from xUnit facts. Every
 * control access runs on the client's UI thread through Client.Ui, and Client.Until polls for
 * effects that land later. Each fact starts a client with Start and opens systemManage with Open,
 * optionally at a given page. It then sets private fields and calls private handlers by name
 * through Client.Field and Client.Call, and ends with OK or Cancel. Results are checked in static
 * state on CC.Common.config and CC.code.FormAccess, in the per-user SQLite msg.db read by Rows and
 * Config, and in the client's traffic log searched by Logged.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CC.manage;
using CC.manage.control;
using Xunit;

namespace CC.Tests
{
    /// <summary>The settings window and its pages, opened from the main window of a logged-in
    /// client; each change is saved, seen where it acts, in msg.db, on reopening and after logging
    /// in again.</summary>
    public class SettingsTests
    {
        /// <summary>
        /// Logs in and blocks until the main window's friend list becomes visible, which these
        /// facts take as the sign that login has finished. The defaults are the account most facts
        /// use, and each fact disposes the returned client with its using block.
        /// </summary>
        static Client Start(string user = "alice", string password = "123456")
        {
            Client c = new Client();
            c.Login(user, password);
            // Polled because login completes asynchronously. Visible is read inside c.Ui because
            // the form belongs to the client's UI thread.
            Client.Until(() => c.Ui(() => Client.Field<CC.control.FriendList>(c.Form, "friendList1").Visible));
            return c;
        }

        /// <summary>picManage, as a click on the main window's settings button; another page
        /// through message 10000, as the chat and group windows ask for one.</summary>
        static systemManage Open(Client c, int page = 1)
        {
            // The click handler is called directly, so no mouse input is needed. The window it
            // shows is then found as the only open systemManage, and Single throws if an earlier
            // step left a second one open.
            c.Ui(() => Client.Call(c.Form, "picManage_Click", c.Form, EventArgs.Empty));
            systemManage sm = c.Ui(() => Application.OpenForms.OfType<systemManage>().Single());
            // Page 1 is what the window shows on opening, so only other pages need the message,
            // whose last argument is the page number. For example, Open(c, 4) sends 10000 with
            // lParam 4, and the chat-settings fact then finds the General page visible.
            if (page != 1)
                c.Ui(() => CC.Common.Win32.SendMessage(sm.Handle, 10000, 0, page));
            return sm;
        }

        /// <summary>
        /// Pages are child controls of the private panel3, and Single requires exactly one control
        /// of type T there, hidden or not. That is why callers check Visible themselves.
        /// </summary>
        static T Page<T>(systemManage sm) where T : Control
        {
            return Client.Field<Control>(sm, "panel3").Controls.OfType<T>().Single();
        }

        /// <summary>
        /// OK is pressed through its handler. The assert accepts a disposed or a hidden window, so
        /// it holds whichever way the window closes, and checks after Ok run only once the handler
        /// has returned on the UI thread.
        /// </summary>
        static void Ok(Client c, systemManage sm)
        {
            c.Ui(() => Client.Call(sm, "btnOK_Click", sm, EventArgs.Empty));
            Assert.True(c.Ui(() => sm.IsDisposed || !sm.Visible));
        }

        /// <summary>Starts what opens a modal dialog and returns the dialog once it shows.</summary>
        static T Modal<T>(Client c, Action open) where T : Form
        {
            // The opener is posted rather than run, because ShowDialog does not return until the
            // dialog closes. The UI thread runs the modal loop while this thread keeps polling.
            c.Form.BeginInvoke(open);
            T f = null;
            // The dialog is taken as the first visible modal form of type T. With T = Form, as for
            // the file dialog, any modal window matches, so no other modal form may be open at
            // that moment.
            Client.Until(() => (f = c.Ui(() => Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible && x.Modal))) != null);
            return f;
        }

        /// <summary>
        /// Logs out through the menu handler, waits for the friend list to hide, then logs in with
        /// the given credentials and waits for it to show. State read afterwards therefore comes
        /// from a fresh login, such as a changed password or a stored top-most flag.
        /// </summary>
        static void Relogin(Client c, string user, string password)
        {
            // LogOut closes the last window until one is left and goes round for ever once the
            // main window is last: windows left before it by earlier tests of this process go.
            c.Ui(() => { foreach (Form f in Application.OpenForms.Cast<Form>().TakeWhile(f => f != c.Form).ToList()) f.Dispose(); });
            // Logout is only started here. The friend list going hidden is the signal that it ran,
            // and waiting on it keeps the next Login from overlapping the old session.
            c.Ui(() => Client.Call(c.Form, "tsmOff_Click", c.Form, EventArgs.Empty));
            Client.Until(() => !c.Ui(() => Client.Field<CC.control.FriendList>(c.Form, "friendList1").Visible));
            c.Login(user, password);
            Client.Until(() => c.Ui(() => Client.Field<CC.control.FriendList>(c.Form, "friendList1").Visible));
        }

        /// <summary>Columns of the user's config row, joined by commas.</summary>
        static string Config(params string[] columns)
        {
            // Only the first row is read, so the table is taken to hold one row. An empty table
            // makes Rows[0] throw.
            DataRow row = Rows("select * from config").Rows[0];
            // Values come out as text in the order the columns were asked for. For example,
            // Config("IsLock", "minute") gives "1,11" after the anti-disturb fact.
            return string.Join(",", columns.Select(k => row[k].ToString()));
        }

        /// <summary>
        /// CLink's source is static and is set again before every query, so each query goes to the
        /// named user's msg.db under the application folder. Only the first table of the result is
        /// returned.
        /// </summary>
        static DataTable Rows(string sql, string user = "alice")
        {
            System.Data.CLink.Source = "Data Source=" + Path.Combine(Application.StartupPath, "Users", user, "msg.db");
            System.Data.CLink.SourceProviderName = "sqlite";
            return Pols.Data.ExecuteDataSet(sql).Tables[0];
        }

        /// <summary>
        /// Writes only to the default user's database. It is used to seed rows before a page reads
        /// them.
        /// </summary>
        static void Exec(string sql)
        {
            System.Data.CLink.Source = "Data Source=" + Path.Combine(Application.StartupPath, "Users", "alice", "msg.db");
            System.Data.CLink.SourceProviderName = "sqlite";
            Pols.Data.ExecuteNonQuery(sql);
        }

        static bool Logged(Client c, string text)
        {
            // Null log entries are skipped before Contains. The lock is taken around the whole
            // search, as in the other reads of c.Log in this class.
            lock (c.Log) return c.Log.Any(l => l != null && l.Contains(text));
        }

        [Fact]
        public void WindowOpensAtTheAskedPageAndOkClosesAfterEveryKindOfChange()
        {
            using (Client c = Start())
            {
                systemManage sm = Open(c);
                Assert.True(c.Ui(() => Page<ucRoutine>(sm).Visible));
                // The open window answers message 10000 too: lParam 6 switches to the auto-reply
                // page and hides the routine page, so only one page is visible at a time.
                c.Ui(() => CC.Common.Win32.SendMessage(sm.Handle, 10000, 0, 6));
                Assert.True(c.Ui(() => Page<CC.manage.control.AutoReplay>(sm).Visible));
                Assert.False(c.Ui(() => Page<ucRoutine>(sm).Visible));

                // The signature and anti-disturb pages, whose flags OK waited on for ever.
                c.Ui(() => Client.Field<TextBox>(Page<Signatures>(sm), "tbSig").Text = "new sig");
                c.Ui(() => Client.Field<CheckBox>(Page<AntiDsiturb>(sm), "cbLock").Checked = true);
                // OK has to close even with edits on the signature and anti-disturb pages. Right
                // after closing, both config flags read false and ClassName.SystemManage reads -1.
                Ok(c, sm);
                Assert.False(CC.Common.config.IsSignaturess || CC.Common.config.IsAntiDsiturb);
                Assert.Equal(-1L, (long)CC.Config.ClassName.SystemManage);

                // The stored value is read first so the checkbox can be set to its opposite; for
                // example, "1" leaves the box unchecked. Cancel must then leave the stored value
                // as it was.
                string saveLog = Config("IsSaveLog");
                sm = Open(c);
                c.Ui(() => Client.Field<CheckBox>(Page<MsgLog>(sm), "cbSaveLog").Checked = saveLog == "0");
                c.Ui(() => Client.Call(sm, "btnCancel_Click", sm, EventArgs.Empty));
                Assert.Equal(saveLog, Config("IsSaveLog"));
            }
        }

        [Fact]
        public void GroupWindowOpensTheSettingsAtItsPages()
        {
            using (Client c = Start())
            {
                // A group window for id 9001 is built directly rather than opened from the list.
                // Its tool button must open the settings at the routine page.
                frmGroupSendMsg group = c.Ui(() => new frmGroupSendMsg(CC.code.FormAccess.xmlConn, "9001", c.Form));
                c.Ui(() => Client.Call(group, "tsbtnTool_Click", group, EventArgs.Empty));
                systemManage sm = c.Ui(() => Application.OpenForms.OfType<systemManage>().Single());
                Assert.True(c.Ui(() => sm.Visible && Page<ucRoutine>(sm).Visible));
                // The shortcut button has to reuse the one open settings window and switch it to
                // the auto-reply page. Single would throw if a second window had opened.
                c.Ui(() => Client.Call(group, "setShortcut_Click", group, EventArgs.Empty));
                Assert.Equal(sm, c.Ui(() => Application.OpenForms.OfType<systemManage>().Single()));
                Assert.True(c.Ui(() => Page<CC.manage.control.AutoReplay>(sm).Visible));
                c.Ui(() => Client.Call(sm, "btnCancel_Click", sm, EventArgs.Empty));
                c.Ui(() => group.Close());
            }
        }

        [Fact]
        public void RoutineKeepsTheMainWindowOnTopAfterReopeningAndLoggingInAgain()
        {
            using (Client c = Start())
            {
                systemManage sm = Open(c);
                // Checking cbTop and pressing OK makes the main window top-most at once and stores
                // IsTop as "1".
                c.Ui(() => Client.Field<CheckBox>(Page<ucRoutine>(sm), "cbTop").Checked = true);
                Ok(c, sm);
                Assert.True(c.Ui(() => c.Form.TopMost));
                Assert.Equal("1", Config("IsTop"));

                // After the new login the main window is top-most from the stored value alone, and
                // the reopened page shows the box checked.
                Relogin(c, "alice", "123456");
                Assert.True(c.Ui(() => c.Form.TopMost));
                sm = Open(c);
                Assert.True(c.Ui(() => Client.Field<CheckBox>(Page<ucRoutine>(sm), "cbTop").Checked));
                c.Ui(() => Client.Call(sm, "btnCancel_Click", sm, EventArgs.Empty));
            }
        }

        [Fact]
        public void ChatSettingsReloadStrangersAndRecentContactsAndSetTheSendKey()
        {
            using (Client c = Start())
            {
                // Seeds two friends with groupid 83 and two with 82. With limits of 1, the recent
                // tree holds only dave and the friend lists gain frank, the higher id of each
                // pair, so rows are taken highest id first.
                Exec("insert into friend(friendid,friendname,headernum,userid,online,groupid) values('3','carol','3','10003','0','83'),('4','dave','4','10004','0','83'),"
                    + "('5','erin','5','10005','0','82'),('6','frank','6','10006','0','82')");
                systemManage sm = Open(c, 4);
                General g = c.Ui(() => Page<General>(sm));
                Assert.True(c.Ui(() => g.Visible));
                c.Ui(() =>
                {
                    Client.Field<CheckBox>(g, "checkBox1").Checked = true;
                    Client.Field<NumericUpDown>(g, "numericUpDown1").Value = 1;
                    Client.Field<NumericUpDown>(g, "numericUpDown2").Value = 1;
                    // This click picks the send key that leaves FormAccess.IsEnter false and
                    // stores Shortcut as 1. Apply saves without closing, so the same page can be
                    // edited again below.
                    Client.Call(g, "radioButton1_Click", g, EventArgs.Empty);
                    Client.Call(sm, "btnApply_Click", sm, EventArgs.Empty);
                });
                // The same TreeView is read again after the second save, so the reload must refill
                // this tree instead of replacing it.
                TreeView recent = c.Ui(() => c.Form.friendList1.tvRecent);
                Assert.Equal(new[] { "dave" }, c.Ui(() => recent.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray()));
                Assert.True(CC.code.FormAccess.FriendList.Contains("frank"));
                Assert.True(CC.code.FormAccess.onLineUser.Contains("frank"));
                Assert.False(CC.code.FormAccess.IsEnter);

                // Raised again: the lists are reloaded, not added to.
                c.Ui(() =>
                {
                    Client.Field<NumericUpDown>(g, "numericUpDown1").Value = 2;
                    Client.Field<NumericUpDown>(g, "numericUpDown2").Value = 2;
                });
                Ok(c, sm);
                // With both limits at 2, the recent tree holds two rows, id 4 before id 3, and the
                // stranger list reaches erin. The row then reads IsMap 1, both counts 2 and
                // Shortcut 1.
                Assert.Equal(new[] { "dave", "carol" }, c.Ui(() => recent.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray()));
                Assert.True(CC.code.FormAccess.FriendList.Contains("erin"));
                Assert.Equal("1,2,2,1", Config("IsMap", "StrangerCount", "RecentCount", "Shortcut"));

                sm = Open(c, 4);
                g = c.Ui(() => Page<General>(sm));
                // Reopening the page shows the stored limit and send key rather than its defaults.
                Assert.Equal(2m, c.Ui(() => Client.Field<NumericUpDown>(g, "numericUpDown2").Value));
                Assert.True(c.Ui(() => Client.Field<RadioButton>(g, "radioButton1").Checked));
                c.Ui(() => Client.Call(sm, "btnCancel_Click", sm, EventArgs.Empty));
            }
        }

        [Fact]
        public void CustomStatusesAddedEditedAndDeletedShowInTheStatusMenus()
        {
            using (Client c = Start())
            {
                // Page 3 is the online-status page, whose list lbStatus is edited through the add
                // and edit dialogs.
                systemManage sm = Open(c, 3);
                OnLineStatus page = c.Ui(() => Page<OnLineStatus>(sm));
                Assert.True(c.Ui(() => page.Visible));

                // Category index 1 plus a text adds a status. The list is polled because the
                // dialog's OK returns through its modal loop before the page updates.
                addStatus add = Modal<addStatus>(c, () => Client.Call(page, "btnAdd_Click", page, EventArgs.Empty));
                add.Invoke((Action)(() =>
                {
                    Client.Field<ComboBox>(add, "cbStatus").SelectedIndex = 1;
                    Client.Field<TextBox>(add, "tbInfo").Text = "in a meeting";
                    Client.Call(add, "butOK_Click", add, EventArgs.Empty);
                }));
                ListBox list = c.Ui(() => Client.Field<ListBox>(page, "lbStatus"));
                Client.Until(() => c.Ui(() => list.Items.Contains("in a meeting")));

                // An existing entry is picked by its stored text. In the edit dialog the category
                // box is disabled, so only the text can change.
                c.Ui(() => list.SelectedIndex = list.Items.IndexOf("稍后"));
                addStatus edit = Modal<addStatus>(c, () => Client.Call(page, "btnEdit_Click", page, EventArgs.Empty));
                Assert.False(c.Ui(() => Client.Field<ComboBox>(edit, "cbStatus").Enabled));
                edit.Invoke((Action)(() =>
                {
                    Client.Field<TextBox>(edit, "tbInfo").Text = "back soon";
                    Client.Call(edit, "butOK_Click", edit, EventArgs.Empty);
                }));
                Client.Until(() => c.Ui(() => list.Items.Contains("back soon")));
                c.Ui(() =>
                {
                    // Deleting needs no dialog; the selected entry is removed from the list at
                    // once.
                    list.SelectedIndex = list.Items.IndexOf("外出就餐");
                    Client.Call(page, "btnDel_Click", page, EventArgs.Empty);
                });
                Ok(c, sm);
                // Rows come in onlinetype, id order as name|onlinetype|type. The added text sits
                // with onlinetype and type 2, the edited entry keeps onlinetype 6 and type 3 under
                // its new text, and the deleted entry is gone.
                Assert.Equal(new[] { "我有空|1|1", "忙碌中|2|2", "in a meeting|2|2", "不在电脑旁|3|3", "接听电话中|4|4", "back soon|6|3" },
                    Rows("select * from statusinfo order by onlinetype, id").Rows.Cast<DataRow>().Select(r => r["name"] + "|" + r["onlinetype"] + "|" + r["type"]).ToArray());

                // After logging in again, the status menu is rebuilt from the table: the added and
                // edited texts appear, while the deleted text and the replaced text do not.
                Relogin(c, "alice", "123456");
                string[] menu = c.Ui(() => c.Form.cmsStatus.Items.OfType<ToolStripMenuItem>().Select(i => i.Text).ToArray());
                Assert.Contains("in a meeting", menu);
                Assert.Contains("back soon", menu);
                Assert.DoesNotContain("外出就餐", menu);
                Assert.DoesNotContain("稍后", menu);
            }
        }

        [Fact]
        public void ReminderKeepsModeLimitAutoMessageAndABrowsedSound()
        {
            using (Client c = Start())
            {
                // A unique temp folder gets a copy of the bundled tip sound and an empty text
                // file, so the file dialog has one wave file and one other file to filter.
                string folder = Path.Combine(Path.GetTempPath(), "cc-sounds-" + Guid.NewGuid().ToString("N"));
                string sound = Path.Combine(folder, "ding.wav");
                Directory.CreateDirectory(folder);
                File.Copy(Path.Combine(Application.StartupPath, "sound/tip.wav"), sound);
                File.WriteAllText(Path.Combine(folder, "notes.txt"), "");
                systemManage sm = Open(c, 2);
                // lblTip_Click shows the reminder page. The numWinCount change below must enable
                // Apply while config.IsReminder is set, before anything is saved.
                c.Ui(() => Client.Call(sm, "lblTip_Click", sm, EventArgs.Empty));
                Reminder r = c.Ui(() => Page<Reminder>(sm));
                c.Ui(() => Client.Field<NumericUpDown>(r, "numWinCount").Value = 3);
                Assert.True(c.Ui(() => Client.Field<Control>(sm, "btnApply").Enabled));
                Assert.True(CC.Common.config.IsReminder);

                // The auto-message dialog writes its saved text back into the page's tbMsg box,
                // which is polled because the dialog closes through its modal loop.
                autoMsg am = Modal<autoMsg>(c, () => Client.Call(r, "lblMsg_Click", r, EventArgs.Empty));
                am.Invoke((Action)(() => { am.RTBRecord.Text = "busy, later"; Client.Call(am, "lblSave_Click", am, EventArgs.Empty); }));
                Client.Until(() => c.Ui(() => Client.Field<TextBox>(r, "tbMsg").Text) == "busy, later");

                // The same index is chosen again after the new login to read back tbPlaySrc.
                c.Ui(() => Client.Field<ComboBox>(r, "cbMsgType").SelectedIndex = 1);
                // The open-file dialog is found as any visible modal form. Its controls are
                // gathered once by a recursive walk, so the name box and the open button can be
                // found by kind and caption.
                Form dialog = Modal<Form>(c, () => Client.Call(r, "lblOpenFile_Click", r, EventArgs.Empty));
                List<Control> all = new List<Control>();
                Action<Control> walk = null;
                walk = x => { all.Add(x); foreach (Control y in x.Controls) walk(y); };
                c.Ui(() => walk(dialog));
                Action<string> open = path => dialog.Invoke((Action)(() =>
                {
                    // The only combo box that is not a drop-down list is taken as the name box.
                    // The button is matched by either of the two captions, and pressing it acts on
                    // the typed text.
                    all.OfType<ComboBox>().First(b => b.DropDownStyle != ComboBoxStyle.DropDownList).Text = path;
                    all.OfType<Button>().First(b => b.Text.Contains("Open") || b.Text.Contains("打开")).PerformClick();
                }));
                // The dialog lists the wave files of the folder, and only those.
                open(folder);
                // A folder path typed into the name box opens the folder rather than choosing it.
                // The list view then shows ding.wav and not notes.txt.
                Func<string[]> files = () => c.Ui(() => all.OfType<ListView>().Single().Items.Cast<ListViewItem>().Select(i => i.Text).ToArray());
                Client.Until(() => files().Contains("ding.wav"));
                Assert.Equal(new[] { "ding.wav" }, files());
                // Typing the full file path chooses it, and the chosen path lands in tbPlaySrc.
                open(sound);
                Client.Until(() => c.Ui(() => Client.Field<TextBox>(r, "tbPlaySrc").Text) == sound);
                // An entry is added to listTM just before OK, so the Empty assert below shows that
                // saving clears the list.
                CC.code.FormAccess.listTM.Add(new CC.Common.TipMusic("2", "0", "好友上线", "sound/tip.wav"));
                Ok(c, sm);

                // The window limit and the auto message are both in the config row, and the
                // tipMusic row of type 2 holds the browsed path.
                Assert.Equal("3,busy, later", Config("ChatWinCount", "AutoMsgTitle"));
                Assert.Equal(sound, Rows("select musicurl from tipMusic where type='2'").Rows[0][0]);
                Assert.Empty(CC.code.FormAccess.listTM);

                Relogin(c, "alice", "123456");
                sm = Open(c, 2);
                r = c.Ui(() => Page<Reminder>(sm));
                c.Ui(() => Client.Field<ComboBox>(r, "cbMsgType").SelectedIndex = 1);
                // Both values come back after logging in again, so they are read from the
                // database, not from memory.
                Assert.Equal(sound, c.Ui(() => Client.Field<TextBox>(r, "tbPlaySrc").Text));
                Assert.Equal(3m, c.Ui(() => Client.Field<NumericUpDown>(r, "numWinCount").Value));

                // A changed mode alone is saved too, here with the window limit already off.
                c.Ui(() => Client.Field<CheckBox>(r, "cbWin").Checked = false);
                // The window limit is switched off on its own and saved first, so the next save
                // changes only the mode.
                Ok(c, sm);
                sm = Open(c, 2);
                c.Ui(() => Client.Call(sm, "lblTip_Click", sm, EventArgs.Empty));
                r = c.Ui(() => Page<Reminder>(sm));
                // Only comboBox1 changes in this round. The row must then read RemindMode 1
                // together with the IsChatWin 0 stored by the save before.
                c.Ui(() => Client.Field<ComboBox>(r, "comboBox1").SelectedIndex = 1);
                Ok(c, sm);
                Assert.Equal("1,0", Config("RemindMode", "IsChatWin"));
                // Runs only once every assert above has passed.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void ChatLogSettingIsKept()
        {
            using (Client c = Start())
            {
                // Page 5 is the chat-log page. Unchecking cbSaveLog clears config.IsSaveLog and
                // stores "0".
                systemManage sm = Open(c, 5);
                MsgLog page = c.Ui(() => Page<MsgLog>(sm));
                Assert.True(c.Ui(() => page.Visible));
                c.Ui(() => Client.Field<CheckBox>(page, "cbSaveLog").Checked = false);
                Ok(c, sm);
                Assert.False(CC.Common.config.IsSaveLog);
                Assert.Equal("0", Config("IsSaveLog"));
                // A sent chat text is then not logged.
                c.Ui(() => c.Form.OpenMsgWin("bob"));
                // Util.ChatForms maps a contact to a window handle held as a number, and
                // FromHandle turns it back into the chat form.
                frmSendMessage fsm = c.Ui(() => (frmSendMessage)Control.FromHandle((IntPtr)Util.ChatForms["bob"]));
                c.Ui(() => { fsm.RTBSend.AppendText("not logged"); fsm.SendMsg(); });
                // Waiting for the outgoing body in the log shows the message was sent. A count of
                // zero after that means it was not logged, rather than not logged yet.
                Client.Until(() => { lock (c.Log) return c.Log.Any(l => l != null && l.Contains("<body>not logged</body>")); });
                Assert.Equal(0, Rows("select * from MessageLog where message='not logged'").Rows.Count);
                // Nor is a message sent in a business circle.
                frmGroupSendMsg group = c.Ui(() => new frmGroupSendMsg(CC.code.FormAccess.xmlConn, "9001", c.Form));
                // A group window for id 9001 is built without being shown, and its send path is
                // checked the same way.
                c.Ui(() => { group.RTBSend.AppendText("group not logged"); group.SendMsg(); });
                Client.Until(() => { lock (c.Log) return c.Log.Any(l => l != null && l.Contains("<body>group not logged</body>")); });
                Assert.Equal(0, Rows("select * from MessageLog where message='group not logged'").Rows.Count);
            }
        }

        [Fact]
        public void AutoAndQuickRepliesAreSavedAndOfferedInTheChatWindow()
        {
            using (Client c = Start())
            {
                systemManage sm = Open(c, 6);
                CC.manage.control.AutoReplay page = c.Ui(() => Page<CC.manage.control.AutoReplay>(sm));
                // A type 0 and a type 1 reply are added in turn. The type is chosen before Add, so
                // the dialog saves under it.
                foreach (var reply in new[] { Tuple.Create(0, "I am away"), Tuple.Create(1, "OK, got it") })
                {
                    c.Ui(() => Client.Field<ComboBox>(page, "cbType").SelectedIndex = reply.Item1);
                    autoMsg am = Modal<autoMsg>(c, () => Client.Call(page, "btnAdd_Click", page, EventArgs.Empty));
                    am.Invoke((Action)(() =>
                    {
                        // The toolbar is on the dialog: its emoticon button opens the picker.
                        Assert.True(am.Contains(Client.Field<PictureBox>(am, "picFace")));
                        Client.Call(am, "picFace_Click", am, EventArgs.Empty);
                        // The picker is kept in the private field frmface and is closed at once,
                        // so the dialog can save.
                        Form picker = Client.Field<Form>(am, "frmface");
                        Assert.True(picker.Visible);
                        picker.Close();
                        am.RTBRecord.Text = reply.Item2;
                        Client.Call(am, "lblSave_Click", am, EventArgs.Empty);
                    }));
                    // The page's list is polled until the saved text appears, because the dialog
                    // returns through its modal loop.
                    Client.Until(() => c.Ui(() => Client.Field<ListBox>(page, "lbReply").Items.Contains(reply.Item2)));
                }
                Ok(c, sm);
                // Both rows are stored, but only the type 0 reply enters listAutoReplay. The type
                // 1 reply is instead offered in the chat window's cmsMsg menu.
                Assert.Equal(new[] { "I am away|0", "OK, got it|1" }, Rows("select * from autoReply order by id").Rows.Cast<DataRow>().Select(r => r["name"] + "|" + r["type"]).ToArray());
                Assert.Equal(new[] { "I am away" }, CC.code.FormAccess.listAutoReplay.Select(a => a.Name).ToArray());

                c.Ui(() => c.Form.OpenMsgWin("bob"));
                frmSendMessage chat = c.Ui(() => (frmSendMessage)Control.FromHandle((IntPtr)Util.ChatForms["bob"]));
                Assert.Contains("OK, got it", c.Ui(() => Client.Field<ContextMenuStrip>(chat, "cmsMsg").Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray()));
                c.Ui(() => chat.Close());
            }
        }

        [Fact]
        public void SignatureShowsOnTheMainWindowAndReachesTheServer()
        {
            using (Client c = Start())
            {
                systemManage sm = Open(c, 7);
                Signatures page = c.Ui(() => Page<Signatures>(sm));
                Assert.True(c.Ui(() => page.Visible));
                // The signature shows on lblSig as soon as OK returns. It is sent as a signatures
                // element, which Logged finds in the traffic.
                c.Ui(() => Client.Field<TextBox>(page, "tbSig").Text = "Quality first");
                Ok(c, sm);
                Assert.Equal("Quality first", c.Ui(() => c.Form.lblSig.Text));
                Client.Until(() => Logged(c, "<signatures>Quality first</signatures>"));
            }
        }

        [Fact]
        public void HotKeyIsTakenFromThePressedKeysAndKept()
        {
            using (Client c = Start())
            {
                systemManage sm = Open(c, 8);
                HotKey page = c.Ui(() => Page<HotKey>(sm));
                Assert.True(c.Ui(() => page.Visible));
                TextBox box = c.Ui(() => Client.Field<TextBox>(page, "tbMsgKey"));
                // A key-down carrying only modifiers, with ControlKey as the key code, leaves the
                // box reading Ctrl+Alt+Z, so a chord without a main key is not taken.
                c.Ui(() => Client.Call(page, "tbKey_KeyDown", box, new KeyEventArgs(Keys.Control | Keys.Shift | Keys.ControlKey)));
                Assert.Equal("Ctrl+Alt+Z", c.Ui(() => box.Text));
                // With X as the main key the text becomes Ctrl+Shift+X, and MsgKey stores the
                // key's code, (int)Keys.X, which is 88.
                c.Ui(() => Client.Call(page, "tbKey_KeyDown", box, new KeyEventArgs(Keys.Control | Keys.Shift | Keys.X)));
                Ok(c, sm);
                Assert.Equal("Ctrl+Shift+X," + (int)Keys.X, Config("MsgKeyStr", "MsgKey"));
            }
        }

        [Fact]
        public void AntiDisturbStartsTheIdleTimer()
        {
            using (Client c = Start())
            {
                systemManage sm = Open(c, 9);
                AntiDsiturb page = c.Ui(() => Page<AntiDsiturb>(sm));
                Assert.True(c.Ui(() => page.Visible));
                c.Ui(() =>
                {
                    // Anti-disturb on with 11 minutes starts timeSuoPing as soon as OK returns,
                    // and the row reads IsLock 1 and minute 11.
                    Client.Field<CheckBox>(page, "cbLock").Checked = true;
                    Client.Field<NumericUpDown>(page, "numMinute").Value = 11;
                });
                Ok(c, sm);
                Assert.True(c.Ui(() => c.Form.timeSuoPing.Enabled));
                Assert.Equal("1,11", Config("IsLock", "minute"));
            }
        }

        [Fact]
        public void ShieldedGroupIsSentToTheServerAndShownOnReopening()
        {
            using (Client c = Start())
            {
                // Waits until both groups are listed, so the shield page has them to show.
                Client.Until(() => c.Ui(() => c.Form.friendList1.lvGroup.Items.Count) == 2);
                systemManage sm = Open(c, 9);
                // Page 9 is opened first, and lblShield_Click then shows the Shield page in the
                // same window.
                c.Ui(() => Client.Call(sm, "lblShield_Click", sm, EventArgs.Empty));
                Shield page = c.Ui(() => Page<Shield>(sm));
                Assert.True(c.Ui(() => page.Visible));
                CheckedListBox groups = c.Ui(() => Client.Field<CheckedListBox>(page, "clbGroup"));
                c.Ui(() => groups.SetItemChecked(groups.Items.IndexOf("五金商圈"), true));
                Ok(c, sm);
                // The shield reaches the server as a vCard for group 9001 whose job element is 1.
                Client.Until(() => Logged(c, ">9001<vCard xmlns=\"vcard-temp\"><job>1</job>"));
                // The group list is refreshed from the server every few seconds.
                Client.Until(() => c.Ui(() => c.Form.friendList1.lvGroup.Items.Cast<ListViewItem>().Any(i => ((CC.Common.Model.BusinessDistrict)((CC.UI.Misc.listViewItem)i).Value).IsShield == "1")));

                sm = Open(c, 9);
                c.Ui(() => Client.Call(sm, "lblShield_Click", sm, EventArgs.Empty));
                groups = c.Ui(() => Client.Field<CheckedListBox>(Page<Shield>(sm), "clbGroup"));
                // After the list has been refreshed from the server, the reopened page shows the
                // group checked.
                Assert.True(c.Ui(() => groups.GetItemChecked(groups.Items.IndexOf("五金商圈"))));
                c.Ui(() => Client.Call(sm, "btnCancel_Click", sm, EventArgs.Empty));
            }
        }

        [Fact]
        public void PasswordChangesOnTheServerOnlyWithTheRightOldPassword()
        {
            using (Client c = Start())
            {
                systemManage sm = Open(c, 11);
                updatePwd page = c.Ui(() => Page<updatePwd>(sm));
                Assert.True(c.Ui(() => page.Visible));
                // The wrong old password is tried first and the right one second. Each attempt
                // must raise a new message box whose label reads the listed text.
                foreach (var attempt in new[] { Tuple.Create("wrong", "原密码错误,密码未修改!"), Tuple.Create("123456", "密码修改成功!") })
                {
                    // Forms open before the click are recorded, so the new box is told apart from
                    // any box already open.
                    List<Form> before = c.Ui(() => Application.OpenForms.Cast<Form>().ToList());
                    c.Ui(() =>
                    {
                        Client.Field<TextBox>(page, "tbOldPwd").Text = attempt.Item1;
                        Client.Field<TextBox>(page, "tbNewPwd").Text = "654321";
                        Client.Field<TextBox>(page, "tbNewPwd2").Text = "654321";
                        Client.Call(page, "btnUpdate_Click", page, EventArgs.Empty);
                    });
                    CC.msgbox.MessageBox box = null;
                    Client.Until(() => (box = c.Ui(() => Application.OpenForms.OfType<CC.msgbox.MessageBox>().FirstOrDefault(b => !before.Contains(b)))) != null);
                    Assert.Equal(attempt.Item2, c.Ui(() => Client.Field<Label>(box, "lblMsg").Text));
                    // The box is closed and awaited before the next attempt, which looks for a box
                    // not in its own before list.
                    box.Invoke((Action)box.Close);
                    Client.Until(() => !c.Ui(() => box.Visible));
                }
                c.Ui(() => Client.Call(sm, "btnCancel_Click", sm, EventArgs.Empty));

                // Logging in with the new password shows the change reached the server.
                Relogin(c, "alice", "654321");
                Assert.Equal("alice", c.Ui(() => CC.code.FormAccess.xmlConn.Username));
            }
        }

        [Fact]
        public void AutoReplyAnswersAMessageCachedAtTheChatWindowLimit()
        {
            using (Client c = Start())
            {
                systemManage sm = Open(c, 2);
                c.Ui(() => Client.Call(sm, "lblTip_Click", sm, EventArgs.Empty));
                Reminder r = c.Ui(() => Page<Reminder>(sm));
                c.Ui(() =>
                {
                    // A limit of one chat window, with cbWinMsg checked and a reply text, is saved
                    // before the second account sends anything.
                    Client.Field<NumericUpDown>(r, "numWinCount").Value = 1;
                    Client.Field<CheckBox>(r, "cbWinMsg").Checked = true;
                    Client.Field<TextBox>(r, "tbMsg").Text = "Busy now";
                });
                Ok(c, sm);

                List<agsXMPP.protocol.client.Message> got = new List<agsXMPP.protocol.client.Message>();
                // A second XMPP connection logs in straight to the client's server as another
                // account, with its password encoded by DES.Encode.
                agsXMPP.XmppClientConnection bob = new agsXMPP.XmppClientConnection
                {
                    Server = CC.code.FormAccess.ServerIp, Port = CC.code.FormAccess.ServicePort,
                    Username = "bob", Password = Web.Common.Encrypt.DES.Encode("123456")
                };
                // Replies arrive on the connection's own thread, so the list is locked on every
                // add and every read.
                bob.OnMessage += (s, m) => { lock (got) got.Add(m); };
                bool on = false;
                bob.OnLogin += s => on = true;
                bob.Open();
                Client.Until(() => on);
                // Besides the body, each message fills MsgType, face, FontName and auth, because
                // the client's own messages carry the same fields.
                Action<string> send = text => bob.Send(new agsXMPP.protocol.client.Message
                {
                    Type = agsXMPP.protocol.client.MessageType.chat, To = new agsXMPP.Jid("alice@" + CC.code.FormAccess.ServerIp), Body = text,
                    SendDate = DateTime.Now.ToString(), MsgType = "0", face = "", FontName = "",
                    auth = new agsXMPP.protocol.iq.auth.Auth { Username = "bob", UserId = "10002", Header = "2", TrueName = "bob" }
                });

                // Below the limit the chat window pops up and nothing is answered.
                send("first");
                Client.Until(() => c.Ui(() => Util.ChatForms.ContainsKey("bob")));
                // At the limit the message is cached and answered once.
                c.Ui(() => ((Form)Control.FromHandle((IntPtr)Util.ChatForms["bob"])).Close());
                c.Ui(() => c.Form.OpenMsgWin("carol"));
                send("second");
                // The second message is answered with the saved text.
                Client.Until(() => { lock (got) return got.Any(m => m.Body == "Busy now"); });
                send("third");
                // The third is cached in NoReadMsg and logged as received.
                Client.Until(() => CC.code.FormAccess.NoReadMsg.ContainsKey("bob") && Logged(c, "<body>third</body>"));
                // The one-second wait gives a repeated reply time to arrive before exactly one is
                // counted. No chat window opens for the sender.
                System.Threading.Thread.Sleep(1000);
                lock (got) Assert.Single(got, m => m.Body == "Busy now");
                Assert.False(c.Ui(() => Util.ChatForms.ContainsKey("bob")));
                bob.Close();
            }
        }

        [Fact]
        public void EmptyStatusTextIsRefusedAndANonNumericLimitKeepsTheOldOne()
        {
            using (Client c = Start())
            {
                // A bare addStatus is shown modally and confirmed with its text empty.
                addStatus dlg = Modal<addStatus>(c, () => new addStatus().ShowDialog());
                // The confirm is posted because the alert it raises is modal too. The dialog must
                // stay open, and Info stays null.
                dlg.BeginInvoke((Action)(() => Client.Call(dlg, "butOK_Click", dlg, EventArgs.Empty)));
                Form alert = null;
                Client.Until(() => (alert = c.Ui(() => Application.OpenForms.OfType<Form>().FirstOrDefault(f => f.Visible && f.Modal && f != dlg))) != null);
                alert.Invoke((Action)alert.Close);
                Client.Until(() => !c.Ui(() => alert.Visible));
                Assert.True(c.Ui(() => dlg.Visible));
                Assert.Null(dlg.Info);
                // A key typed (WM_CHAR) in the category box leaves one of the categories chosen.
                dlg.Invoke((Action)(() =>
                {
                    // 0x102 is WM_CHAR, so an 'x' is typed into the category box. Type then reads
                    // "1", one of the categories, and the dialog closes once text is given.
                    CC.Common.Win32.SendMessage(Client.Field<ComboBox>(dlg, "cbStatus").Handle, 0x102, 'x', 0);
                    Client.Field<TextBox>(dlg, "tbInfo").Text = "in a meeting";
                    Client.Call(dlg, "butOK_Click", dlg, EventArgs.Empty);
                }));
                Assert.Equal("1", dlg.Type);
                Client.Until(() => !c.Ui(() => dlg.Visible));

                // The stored limit is read first. "abc" typed into the number box followed by a
                // key-up must leave the same value after OK.
                string limit = Config("StrangerCount");
                systemManage sm = Open(c, 4);
                General g = c.Ui(() => Page<General>(sm));
                c.Ui(() =>
                {
                    NumericUpDown n = Client.Field<NumericUpDown>(g, "numericUpDown1");
                    n.Text = "abc";
                    Client.Call(g, "numericUpDown1_KeyUp", n, new KeyEventArgs(Keys.C));
                });
                Ok(c, sm);
                Assert.Equal(limit, Config("StrangerCount"));
            }
        }
    }
}
