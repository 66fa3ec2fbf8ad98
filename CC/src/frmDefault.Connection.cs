/*
 * Runs the main window's side of the XMPP connection. Connection, roster, group and disco
 * callbacks are posted back onto the UI thread, where they fill the friend, stranger, recent and
 * group lists and keep a per-user msg.db, copied from a template in the startup folder when it is
 * missing. Roster loading follows a Start, Item, End order: start clears the friend and group
 * tables and suspends tree painting, the item handlers add entries and update the shared
 * FormAccess dictionaries, and end restores painting, loads strangers, recents and unread senders
 * from the database, sends presence and shows the friend panel. Group lists use the same pattern
 * on lvGroup. A socket error while not connected switches the window to its offline look and
 * starts a background poll of the file port that calls OpenContent once the port answers.
 */
namespace CC
{
    using agsXMPP;
    using agsXMPP.protocol.client;
    using agsXMPP.protocol.iq.auth;
    using agsXMPP.protocol.iq.disco;
    using agsXMPP.protocol.iq.roster;
    using agsXMPP.protocol.iq.search;
    using agsXMPP.sasl;
    using agsXMPP.Xml.Dom;
    using CC.code;
    using CC.Common;
    using CC.Common.Model;
    using CC.control;
    using CC.Settings;
    using CC.UI;
    using CC.UI.Forms;
    using CC.UI.Misc;
    using static CC.UI.Shared;
    using IMLibrary;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.IO;
    using System.Net.Security;
    using System.Net.Sockets;
    using System.Reflection;
    using System.Security.Cryptography.X509Certificates;
    using System.Threading;
    using System.Windows.Forms;

    public partial class frmDefault : ParentDefault
    {
        /// <summary>
        /// Adds a pc client identity and the disco#info, disco#items and MUC features to the
        /// connection's DiscoInfo, so a peer that queries this client through service discovery
        /// sees them listed.
        /// </summary>
        private void SetDiscoInfo()
        {
            this.XmppCon.DiscoInfo.AddIdentity(new DiscoIdentity("pc", "CC", "client"));
            this.XmppCon.DiscoInfo.AddFeature(new DiscoFeature("http://jabber.org/protocol/disco#info"));
            this.XmppCon.DiscoInfo.AddFeature(new DiscoFeature("http://jabber.org/protocol/disco#items"));
            this.XmppCon.DiscoInfo.AddFeature(new DiscoFeature("http://jabber.org/protocol/muc"));
        }

        private void SaveSettings()
        {
            Document document = new Document();
            Settings.Settings settings = new Settings.Settings();
            Login login = new Login();
        }

        /// <summary>
        /// The path is built from the folder of the executing assembly, not from the current
        /// working directory, so it points to the same file however the program is started.
        /// </summary>
        private string SettingsFilename
        {
            get
            {
                string directoryName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                return (directoryName + @"/Settings.xml");
            }
        }

        private void LoadSettings()
        {
            // When Settings.xml does not exist, nothing is loaded and the method returns with no
            // error.
            if (File.Exists(this.SettingsFilename))
            {
                Document document = new Document();
                document.LoadFile(this.SettingsFilename);
                Login login = document.RootElement.SelectSingleElement(typeof(Login)) as Login;
            }
        }

        private void XmppCon_OnStreamError(object sender, Element e)
        {
        }

        private void XmppCon_OnSocketError(object sender, Exception ex)
        {
            // Socket errors are raised off the UI thread, so the handler posts itself back through
            // BeginInvoke without blocking. The else branch therefore always runs on the UI
            // thread, where touching timers, menus and labels is allowed.
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new ErrorHandler(this.XmppCon_OnSocketError), new object[] { sender, ex });
            }
            else
            {
                // A socket error that arrives while the state still reads Connected leaves the
                // window untouched. Only a connection that is no longer up switches the UI to
                // offline and starts the port scan.
                if (this.XmppCon.XmppConnectionState != XmppConnectionState.Connected)
                {
                    // The three poll timers and the idle timer are stopped before the client goes
                    // offline so that group-message, notification and detail polling, and the
                    // idle away (SendPresn connects), don't fire against a dead connection.
                    loginState = 1;

                    timeGetGroupMsg.Enabled = false;
                    timeGetGroupMsg.Stop();

                    timeNoti.Enabled = false;
                    timeNoti.Stop();

                    this.timerDisPDetails.Stop();
                    this.timerDisPDetails.Enabled = false;

                    timeSuoPing.Stop();

                    friendList1.rosterControl.Onffice();
                    DefaultLogin = 8;

                    // The header image is reloaded only when an authenticated user name is set.
                    // The resource name is built from auth.Header, so Header "3" gives
                    // CC.UI.Resources.headerImg.head03.gif.
                    if (CC.code.FormAccess.auth.Username != null)
                    {
                        picHeader.Image = System.Drawing.Image.FromStream(AssemblyWinUI.GetManifestResourceStream(string.Format(@"CC.UI.Resources.headerImg.head0{0}.gif", FormAccess.auth.Header)));
                        this.SetHuiIcon();
                    }

                    notifyIcon1.Icon = new Icon(GetIcon());

                    // tsmiLive is added only if it is not already present, so a second socket
                    // error does not put a duplicate entry in the status menu.
                    if (!cmsStatus.Items.Contains(tsmiLive))
                    {
                        cmsStatus.Items.Add(tsmiLive);
                    }

                    // Every status menu item except separators loses its image. tsmiLive is in the
                    // same collection, so its image is cleared here too and is set again a few
                    // lines below, which leaves it as the only item with an icon.
                    for (int i = 0; i < cmsStatus.Items.Count; i++)
                    {
                        if (cmsStatus.Items[i].GetType() != typeof(ToolStripSeparator))
                        {
                            cmsStatus.Items[i].Image = null;
                        }
                    }
                    this.lblUserName.Text = "  " + this.XmppCon.Username + " - 离线";
                    tsmiLive.Image = System.Drawing.Image.FromStream(AssemblyWinUI.GetManifestResourceStream(@"CC.UI.Resources.From.szl_dh.png"));

                    // ScanPort can wait through many 5-second sleeps, so it runs on a thread-pool
                    // thread through the delegate's BeginInvoke. ScanPortCancel is the completion
                    // callback, and the delegate itself is passed as the state object so the
                    // callback can call EndInvoke on it.
                    DeleteIsConnect scanPort = new DeleteIsConnect(ScanPort);
                    AsyncCallback cancelBack = new AsyncCallback(ScanPortCancel);
                    scanPort.BeginInvoke(cancelBack, scanPort);
                }
            }
        }

        /// <summary>
        /// Retries until a plain TCP connect to ServerIp on FilePort succeeds, then calls
        /// OpenContent once. Attempts are 5000 ms apart; the loop ends after the timeout prompt and
        /// once the login is cancelled or the user logs out (loginState 2).
        /// </summary>
        private void ScanPort()
        {
            bool retry = true;
            int i = 0;
            // Each pass either connects and clears retry, or sleeps and tries again. Setting
            // loginState to 2 elsewhere stops the loop before its next attempt.
            while (retry && loginState != 2)
            {
                i++;
                // The counter is checked against WM_SETTEXT. The timeout prompt appears only while
                // IsLogin is false, so after a successful login the loop keeps retrying with no
                // limit until it connects or loginState becomes 2.
                if (i > WM_SETTEXT && !IsLogin)
                {
                    msgbox.MessageBox mb = new msgbox.MessageBox("网络超时,请稍后再试!");
                    mb.ShowDialog();
                    retry = false;
                    break;
                }
                try
                {
                    // The TcpClient is disposed as soon as Connect returns, so this only checks
                    // that something is listening on the file port. No data is exchanged.
                    using (TcpClient tc = new TcpClient())
                        tc.Connect(FormAccess.ServerIp, FormAccess.FilePort);
                    retry = false;
                    // OpenContent is called inside the same try block. If it throws, the catch
                    // sets retry again and sleeps, and the loop connects and calls OpenContent
                    // once more.
                    OpenContent();
                }
                catch
                {
                    retry = true;
                    // Attempts are spaced 5000 ms apart plus the time Connect takes to fail. For
                    // example, ten failed tries take at least 50 seconds.
                    Thread.Sleep(5000);
                }
            }
        }

        /// <summary>
        /// AsyncState holds the delegate that was passed as the last BeginInvoke argument.
        /// EndInvoke completes the asynchronous call, and an exception that escaped ScanPort is
        /// rethrown here.
        /// </summary>
        private void ScanPortCancel(IAsyncResult ir)
        {
            DeleteIsConnect scanPort = ir.AsyncState as DeleteIsConnect;
            scanPort.EndInvoke(ir);
        }

        private void XmppCon_OnSaslStart(object sender, SaslEventArgs args)
        {
        }

        private void LoadChatServers()
        {
        }

        private void XmppCon_OnReadXml(object sender, string xml)
        {
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new XmlHandler(this.XmppCon_OnReadXml), new object[] { sender, xml });
            }
        }

        private void XmppCon_OnWriteXml(object sender, string xml)
        {
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new XmlHandler(this.XmppCon_OnWriteXml), new object[] { sender, xml });
            }
        }

        /// <summary>
        /// The server certificate is accepted only when SslPolicyErrors is None. A name mismatch, a
        /// chain error or a missing certificate returns false, and the TLS handshake fails.
        /// </summary>
        private bool ClientSocket_OnValidateCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }

        private void ClientSocket_OnReceive(object sender, byte[] data, int count)
        {
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new agsXMPP.net.BaseSocket.OnSocketDataHandler(this.ClientSocket_OnReceive), new object[] { sender, data, count });
            }
            else
            {
                try
                {
                }
                catch
                {
                }
            }
        }

        private void ClientSocket_OnSend(object sender, byte[] data, int count)
        {
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new agsXMPP.net.BaseSocket.OnSocketDataHandler(this.ClientSocket_OnSend), new object[] { sender, data, count });
            }
        }

        private void XmppCon_OnXmppConnectionStateChanged(object sender, XmppConnectionState state)
        {
        }

        private void OnBrowseIQ(object sender, IQ iq, object data)
        {
            Element element = iq.SelectSingleElement(typeof(agsXMPP.protocol.iq.browse.Service));
            if (element != null)
            {
                agsXMPP.protocol.iq.browse.Service service = element as agsXMPP.protocol.iq.browse.Service;
                string[] namespaces = service.GetNamespaces();
            }
        }

        /// <summary>
        /// Runs before any roster items arrive. It prepares the per-user database and suspends
        /// painting of the roster tree, and OnRosterEnd reverses this.
        /// </summary>
        private void XmppCon_OnRosterStart(object sender)
        {
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new ObjectHandler(this.XmppCon_OnRosterStart), new object[] { this });
            }
            else
            {
                // Each account gets its own folder, StartupPath/Users/<Username>, which holds that
                // account's msg.db.
                DirectoryInfo di = new DirectoryInfo(Application.StartupPath + "/Users/" + XmppCon.Username);
                if (!di.Exists)
                    di.Create();

                // A missing msg.db is created by copying the template msg.db from the startup
                // folder. If the copy fails, an error is shown, the connection is closed and the
                // application exits.
                if (!File.Exists(Application.StartupPath + "/Users/" + XmppCon.Username + "/msg.db"))
                {
                    try
                    {
                        File.Copy(Application.StartupPath + "/msg.db"
                            , Application.StartupPath + "/Users/" + XmppCon.Username + "/msg.db");
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("程序出错！" + ex.ToString());
                        this.XmppCon.Close();
                        Application.Exit();
                    }
                }

                // del is run on the friend table first. If constructing the table or running del
                // throws, the template is copied over the user's msg.db with overwrite set to
                // true, which replaces that database with a fresh one.
                Common.friend dbo_friend = null;
                try
                {
                    dbo_friend = new Common.friend(Application.StartupPath, XmppCon.Username);
                    dbo_friend.del();
                }
                catch
                {
                    File.Copy(Application.StartupPath + "/msg.db"
                , Application.StartupPath + "/Users/" + XmppCon.Username + "/msg.db", true);
                }
                // The group table is cleared outside any try block, so a failure here escapes the
                // handler.
                Common.group dbo_group = new Common.group(Application.StartupPath, XmppCon.Username);
                dbo_group.del();

                // BeginUpdate suspends tree painting while the item handlers add entries. The
                // matching EndUpdate is the first step of OnRosterEnd.
                friendList1.rosterControl.BeginUpdate();
            }
        }

        private void XmppCon_OnRosterEnd(object sender)
        {
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new ObjectHandler(this.XmppCon_OnRosterEnd), new object[] { this });
            }
            else
            {
                // EndUpdate runs before the try block, so the tree repaints even if loading the
                // stored lists below fails.
                friendList1.rosterControl.EndUpdate();
                try
                {
                    DirectoryInfo di = new DirectoryInfo(Application.StartupPath + "/Users/" + XmppCon.Username);
                    if (!di.Exists)
                        di.Create();

                    if (!File.Exists(Application.StartupPath + "/Users/" + XmppCon.Username + "/msg.db"))
                    {
                        try
                        {
                            File.Copy(Application.StartupPath + "/msg.db"
                                , Application.StartupPath + "/Users/" + XmppCon.Username + "/msg.db");
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("程序出错！" + ex.ToString());
                            this.XmppCon.Close();
                            Application.Exit();
                        }
                    }


                    Common.friend dbo_friend = new Common.friend(Application.StartupPath, XmppCon.Username);
                    // Each row returned here becomes a roster item with subscription both, JID
                    // <friendname>@localhost and FType "-1". It is placed under a fixed group name
                    // and added to the tree, onLineUser and FriendList. The online column is
                    // copied into OnLine, but it is not used to decide whether the item is added
                    // to onLineUser.
                    DataSet ds = dbo_friend.select(82, Common.config.StrangerCount);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            agsXMPP.protocol.iq.roster.RosterItem ri = new RosterItem();
                            ri.Name = Convert.ToString(dr["friendname"]).Trim();
                            ri.Subscription = SubscriptionType.both;
                            ri.Jid = new Jid(Convert.ToString(dr["friendname"]).Trim() + "@localhost");
                            ri.Header = dr["headernum"].ToString();
                            ri.UserId = dr["userid"].ToString();
                            ri.OnLine = dr["online"].ToString();
                            ri.FType = "-1";
                            ri.AddGroup("陌生人");
                            friendList1.rosterControl.AddRosterItem(ri, XmppCon.Username);
                            if (!FormAccess.onLineUser.ContainsKey(ri.UserName))
                            {
                                FormAccess.onLineUser.Add(ri.Name, ri);
                            }
                            if (!FormAccess.FriendList.ContainsKey(ri.UserName))
                            {
                                FormAccess.FriendList.Add(ri.UserName, ri);
                            }
                        }
                    }

                    dbo_friend = new Common.friend(Application.StartupPath, XmppCon.Username);
                    // Recent contacts fill tvRecent. Each node's Tag is a string[4] of friendid,
                    // friendname, headernum and groupid in that order, and its Name is the friend
                    // name, so a node can be found by that key.
                    ds = dbo_friend.select(83, Common.config.RecentCount);
                    if (ds.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            TreeNode tn = new TreeNode();
                            tn.Text = dr["friendname"].ToString();
                            string[] hTag = new string[4];
                            hTag[0] = dr["friendid"].ToString();
                            hTag[1] = dr["friendname"].ToString();
                            hTag[2] = dr["headernum"].ToString();
                            hTag[3] = dr["groupid"].ToString();
                            tn.Tag = hTag;
                            tn.Name = dr["friendname"].ToString();
                            this.friendList1.tvRecent.Nodes.Add(tn);
                        }
                    }

                    // Presence is sent only after the stored stranger and recent lists are in
                    // place.
                    SendPresn();

                    friendList1.Visible = true;
                    if (!plMidMid.Controls.Contains(panel1))
                    {
                        plMidMid.Controls.Add(panel1);
                    }
                    panel9.Hide();
                    panel1.Show();
                    // Setting IsLogin to true also changes ScanPort: from then on it no longer
                    // shows its timeout prompt after WM_SETTEXT attempts.
                    IsLogin = true;
                    this.plMidMid.Controls.Remove(this.panel9);
                    this.SetImage(0);
                    this.friendList1.rosterControl.CollapseAll();

                    Common.MessageLog dbo_MessageLog = new Common.MessageLog(Application.StartupPath, XmppCon.Username);
                    // Unread messages for the logged-in user are listed by sender. Each new sender
                    // gets one placeholder Message in NoReadMsg, keyed by the sender's user name,
                    // with From set to <sender>@localhost/Resource and an Auth that carries the
                    // sender's header and user id.
                    DataSet dbsNoReadMessge = dbo_MessageLog.NoReadUserId(CC.code.FormAccess.auth.Username);

                    if (dbsNoReadMessge.Tables[0].Rows.Count > 0)
                    {
                        foreach (DataRow RowmsgSend in dbsNoReadMessge.Tables[0].Rows)
                        {
                            if (!CC.code.FormAccess.NoReadMsg.ContainsKey(RowmsgSend["senderusername"].ToString()))
                            {
                                agsXMPP.protocol.client.Message Msg = new agsXMPP.protocol.client.Message();
                                Msg.From = new Jid(RowmsgSend["senderusername"].ToString(), "localhost", "Resource");
                                agsXMPP.protocol.iq.auth.Auth Auth = new agsXMPP.protocol.iq.auth.Auth();
                                Auth.Header = RowmsgSend["sendheadernum"].ToString();
                                Auth.UserId = RowmsgSend["sender"].ToString();
                                Msg.auth = Auth;
                                FormAccess.NoReadMsg.Add(RowmsgSend["senderusername"].ToString(), Msg);
                            }

                            // MsgId, headernum and the tray icon are overwritten for each row, so
                            // after the loop they reflect the last row. For rows from senders a, b
                            // and then a, NoReadMsg holds a and b, and MsgId ends as a.
                            this.MsgId = RowmsgSend["senderusername"].ToString();
                            blinkOn = true;
                            headernum = RowmsgSend["sendheadernum"].ToString();
                            try
                            {
                                // The blinking tray icon is loaded from
                                // StartupPath/icon/i<headernum>.ico, so headernum 5 reads
                                // icon/i5.ico. A missing file shows its error and the loop
                                // continues.
                                notifyIcon1.Icon = new Icon(Application.StartupPath + "/icon/i" + headernum + ".ico");
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show(ex.Message);
                            }
                            timeNoti.Start();
                        }
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
                // When a user name is waiting in OpenUserName, that chat window opens once the
                // roster has loaded.
                if (!string.IsNullOrEmpty(OpenUserName))
                {
                    this.OpenMsgWin(OpenUserName);
                }
            }
        }

        /// <summary>
        /// Posts itself to the UI thread, then handles only result IQs whose query is a Roster.
        /// Error IQs and other query types are ignored.
        /// </summary>
        private void VcardResult(object sender, IQ iq, object data)
        {
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new IqCB(this.VcardResult), new object[] { sender, iq, data });
            }
            else if (iq.Type == IqType.result)
            {
                if (iq.Query != null)
                {
                    agsXMPP.protocol.iq.roster.Roster roster = iq.Query as agsXMPP.protocol.iq.roster.Roster;
                    if (roster != null)
                    {
                        friendList1.rosterControl.BeginUpdate();
                        foreach (RosterItem item in roster.GetRoster())
                        {
                            // A user already in FriendList has the entry removed and added again,
                            // so the dictionary holds the fresh item. Users not yet in FriendList
                            // are drawn in the tree but not added to the dictionary.
                            if (FormAccess.FriendList.ContainsKey(item.UserName))
                            {
                                CC.code.FormAccess.FriendList.Remove(item.UserName);
                                CC.code.FormAccess.FriendList.Add(item.UserName, item);
                            }
                            friendList1.rosterControl.AddRosterItem(item, false);
                        }
                        friendList1.rosterControl.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Completion callback for the asynchronous SetRosterItem call. It takes the delegate from
        /// AsyncState and ends the call.
        /// </summary>
        private void cancelBackRosterItem(IAsyncResult ir)
        {
            DeleRosterItems dri = ir.AsyncState as DeleRosterItems;
            dri.EndInvoke(ir);
        }

        /// <summary>
        /// Handles one pushed roster item on the UI thread. Removals take the item out of the tree.
        /// Other items are added to the tree and, when named, saved to the local send list and
        /// added to the shared dictionaries.
        /// </summary>
        private void XmppCon_OnRosterItem(object sender, RosterItem item)
        {
            if (base.InvokeRequired)
            {

                base.BeginInvoke(new DeleRosterItem(this.XmppCon_OnRosterItem), new object[] { sender, item });
            }
            else
            {
                try
                {
                    DirectoryInfo di = new DirectoryInfo(Application.StartupPath + "/Users/" + XmppCon.Username);
                    if (!di.Exists)
                        di.Create();

                    // The database check is repeated here because SendMsgUser.Save below writes
                    // into the per-user msg.db.
                    if (!File.Exists(Application.StartupPath + "/Users/" + XmppCon.Username + "/msg.db"))
                    {
                        try
                        {
                            File.Copy(Application.StartupPath + "/msg.db"
                                , Application.StartupPath + "/Users/" + XmppCon.Username + "/msg.db");
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("程序出错！" + ex.ToString());
                            this.XmppCon.Close();
                            Application.Exit();
                        }
                    }

                    if (item.Subscription != SubscriptionType.remove)
                    {
                        // An item is drawn only when it has no user name or is not yet in
                        // FriendList. This keeps users already loaded, such as the stored
                        // strangers, from appearing twice.
                        if (item.UserName == null || !FormAccess.FriendList.ContainsKey(item.UserName))
                        {
                            friendList1.rosterControl.AddRosterItem(item, this.XmppCon.Username);
                        }

                        // Only named items are saved to the local send list. The item is filed
                        // under its first group only, and an item with no group under none.
                        if (!string.IsNullOrEmpty(item.Name))
                        {
                            SendMsgUser sendUser = new SendMsgUser(Application.StartupPath, XmppCon.Username);
                            // Items with no group get an empty Group, so GroupId and GroupName are
                            // saved with whatever defaults a new Group has.
                            agsXMPP.protocol.Base.Group g = item.GetGroups().Count > 0 ? item.GetGroups().Item(0) : new agsXMPP.protocol.Base.Group();
                            sendUser.GroupId = g.Id;
                            sendUser.GroupName = g.Name;
                            sendUser.friendName = item.Name;
                            sendUser.FriendId = item.UserId;
                            sendUser.Save();

                            Common.group group = new Common.group();
                            group.Id = g.Id;
                            group.GroupName = g.Name;
                            // OnLine values 1 through 6 count as online, and anything else leaves
                            // the user out of onLineUser. For example "3" is online, while "0" and
                            // "7" are not. A user already in onLineUser keeps the entry.
                            if (Convert.ToInt32(item.OnLine) > 0 && Convert.ToInt32(item.OnLine) < 7 && !FormAccess.onLineUser.ContainsKey(item.UserName))
                            {
                                FormAccess.onLineUser.Add(item.UserName, item);
                            }
                            if (!FormAccess.FriendList.ContainsKey(item.UserName))
                            {
                                FormAccess.FriendList.Add(item.UserName, item);
                            }
                        }
                    }
                    else
                    {
                        // A removed item leaves the tree, but its entries in FriendList and
                        // onLineUser stay in place.
                        friendList1.rosterControl.RemoveRosterItem(item);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// The batch overload does not post itself to the UI thread. After the database check, it
        /// hands the array to SetRosterItem on a thread-pool thread and returns before any item is
        /// shown.
        /// </summary>
        private void XmppCon_OnRosterItem(object sender, RosterItem[] items)
        {
            try
            {
                DirectoryInfo di = new DirectoryInfo(Application.StartupPath + "/Users/" + XmppCon.Username);
                if (!di.Exists)
                    di.Create();

                if (!File.Exists(Application.StartupPath + "/Users/" + XmppCon.Username + "/msg.db"))
                {
                    try
                    {
                        File.Copy(Application.StartupPath + "/msg.db"
                                , Application.StartupPath + "/Users/" + XmppCon.Username + "/msg.db");
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("程序出错！" + ex.ToString());
                        this.XmppCon.Close();
                        Application.Exit();
                    }
                }


                DeleRosterItems dri = new DeleRosterItems(this.SetRosterItem);
                AsyncCallback cancelBack = new AsyncCallback(this.cancelBackRosterItem);
                dri.BeginInvoke(items, cancelBack, dri);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Applies the same add, save and remove rules as the single-item handler to every item in
        /// the array. SetRosterItem is first reached off the UI thread, so it posts itself back to
        /// the UI thread before touching the tree.
        /// </summary>
        private void SetRosterItem(RosterItem[] items)
        {
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new DeleteSetRosterItem(this.SetRosterItem), new object[] { items });
            }
            else
            {
                // CheckForIllegalCrossThreadCalls is a static, process-wide setting. It is turned
                // off for the loop and turned back on after the loop finishes.
                Control.CheckForIllegalCrossThreadCalls = false;
                foreach (RosterItem item in items)
                {
                    if (item.Subscription != SubscriptionType.remove)
                    {
                        if (item.UserName == null || !FormAccess.FriendList.ContainsKey(item.UserName))
                        {
                            friendList1.rosterControl.AddRosterItem(item, this.XmppCon.Username);
                        }

                        if (!string.IsNullOrEmpty(item.Name))
                        {
                            SendMsgUser sendUser = new SendMsgUser(Application.StartupPath, XmppCon.Username);
                            agsXMPP.protocol.Base.Group g = item.GetGroups().Count > 0 ? item.GetGroups().Item(0) : new agsXMPP.protocol.Base.Group();
                            sendUser.GroupId = g.Id;
                            sendUser.GroupName = g.Name;
                            sendUser.friendName = item.Name;
                            sendUser.FriendId = item.UserId;
                            sendUser.Save();

                            Common.group group = new Common.group();
                            group.Id = g.Id;
                            group.GroupName = g.Name;
                            if (Convert.ToInt32(item.OnLine) > 0 && Convert.ToInt32(item.OnLine) < 7 && !FormAccess.onLineUser.ContainsKey(item.UserName))
                            {
                                FormAccess.onLineUser.Add(item.UserName, item);
                            }
                            if (!FormAccess.FriendList.ContainsKey(item.UserName))
                            {
                                FormAccess.FriendList.Add(item.UserName, item);
                            }
                        }
                    }
                    else
                    {
                        friendList1.rosterControl.RemoveRosterItem(item);
                    }
                }
                Control.CheckForIllegalCrossThreadCalls = true;
            }
        }

        /// <summary>
        /// Suspends painting of lvGroup while group items arrive. The matching EndUpdate runs in
        /// XmppCon_OnBusinessDistrictEnd.
        /// </summary>
        private void XmppCon_OnBusinessDistrictStart(object sender)
        {
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new ObjectHandler(this.XmppCon_OnBusinessDistrictStart), new object[] { this });
            }
            else
                this.friendList1.lvGroup.BeginUpdate();
        }

        private void XmppCon_OnBusinessDistrictEnd(object sender)
        {
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new ObjectHandler(this.XmppCon_OnBusinessDistrictEnd), new object[] { this });
            }
            else
            {
                this.friendList1.lvGroup.EndUpdate();
                // An empty group list hides lvGroup and shows groupPanel1 in its place. Any items
                // bring lvGroup back and hide the panel.
                if (this.friendList1.lvGroup.Items.Count <= 0)
                {
                    this.friendList1.lvGroup.Visible = false;
                    this.friendList1.groupPanel1.Visible = true;
                }
                else
                {
                    this.friendList1.lvGroup.Visible = true;
                    this.friendList1.groupPanel1.Visible = false;
                }

                DirectoryInfo di = new DirectoryInfo(Application.StartupPath + "/Users/" + XmppCon.Username);
                if (!di.Exists)
                    di.Create();

                if (!File.Exists(Application.StartupPath + "/Users/" + XmppCon.Username + "/msg.db"))
                {
                    try
                    {
                        File.Copy(Application.StartupPath + "/msg.db"
                            , Application.StartupPath + "/Users/" + XmppCon.Username + "/msg.db");
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("程序出错！" + ex.ToString());
                        this.XmppCon.Close();
                        Application.Exit();
                    }
                }
            }
        }

        /// <summary>
        /// Handles one group item on the UI thread. It adds new groups to the list and saves them,
        /// and refreshes the value of groups already listed.
        /// </summary>
        private void XmppCon_OnBusinessDistrictItem(object sender, agsXMPP.protocol.iq.businessdistrict.BusinessDistrictItem item)
        {
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new XmppClientConnection.BusinessDistrictHandler(this.XmppCon_OnBusinessDistrictItem), new object[] { this, item });
            }
            else
            {
                DirectoryInfo di = new DirectoryInfo(Application.StartupPath + "/Users/" + XmppCon.Username);
                if (!di.Exists)
                    di.Create();

                if (!File.Exists(Application.StartupPath + "/Users/" + XmppCon.Username + "/msg.db"))
                {
                    try
                    {
                        File.Copy(Application.StartupPath + "/msg.db"
                            , Application.StartupPath + "/Users/" + XmppCon.Username + "/msg.db");
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("程序出错！" + ex.ToString());
                        this.XmppCon.Close();
                        Application.Exit();
                    }
                }
                try
                {
                    if (item.Subscription != agsXMPP.protocol.iq.businessdistrict.SubscriptionType.remove)
                    {

                        // The lookup uses GroupName as the key and also searches subitems. A group
                        // with a matching key only has its Value replaced, and neither table is
                        // written again.
                        if (this.friendList1.lvGroup.Items.Find(item.GroupName, true).Length <= 0)
                        {
                            this.friendList1.lvGroup.Items.Add(new listViewItem(new BusinessDistrict(item.GroupId, item.GroupNum, item.GroupName, item.IsManage, item.IsShield), item.GroupName, 0));

                            // A new group is saved to both the group table and the msgGroup table
                            // with the same name, order, type, add time and id.
                            Common.group dbo_group = new Common.group(Application.StartupPath, XmppCon.Username);
                            dbo_group.GroupName = item.GroupName;
                            dbo_group.OrderId = item.OrderId;
                            dbo_group.Type = item.GroupType;
                            dbo_group.AddTime = item.AddTime;
                            dbo_group.GroupId = item.GroupId;
                            dbo_group.Save();

                            msgGroup dbo_msgigroup = new msgGroup(Application.StartupPath, XmppCon.Username);
                            dbo_msgigroup.GName = item.GroupName;
                            dbo_msgigroup.OId = item.OrderId;
                            dbo_msgigroup.GType = item.GroupType;
                            dbo_msgigroup.AddTime = item.AddTime;
                            dbo_msgigroup.GId = item.GroupId;
                            dbo_msgigroup.Save();
                        }
                        else
                        {
                            ((listViewItem)this.friendList1.lvGroup.Items.Find(item.GroupName, true)[0]).Value = new BusinessDistrict(item.GroupId, item.GroupNum, item.GroupName, item.IsManage, item.IsShield);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        private void XmppCon_OnAgentStart(object sender)
        {
        }

        private void XmppCon_OnAgentEnd(object sender)
        {
        }

        private void XmppCon_OnAgentItem(object sender, agsXMPP.protocol.iq.agent.Agent agent)
        {
        }

        /// <summary>
        /// Starts discovery on the server: it asks for its items, and OnDiscoServerResult then asks
        /// each item that has a JID for its info, whose answer goes to OnDiscoInfoResult.
        /// </summary>
        private void DiscoServer()
        {
            this.discoManager.DiscoverItems(new Jid(this.XmppCon.Server), new IqCB(this.OnDiscoServerResult), null);
        }

        private void OnDiscoServerResult(object sender, IQ iq, object data)
        {
            if (iq.Type == IqType.result)
            {
                Element element = iq.Query;
                // The exact type is compared, so only a query whose type is DiscoItems itself is
                // read. Items without a JID are skipped.
                if ((element != null) && (element.GetType() == typeof(DiscoItems)))
                {
                    DiscoItems items = element as DiscoItems;
                    DiscoItem[] discoItems = items.GetDiscoItems();
                    foreach (DiscoItem item in discoItems)
                    {
                        if (item.Jid != null)
                            this.discoManager.DiscoverInformation(item.Jid, new IqCB(this.OnDiscoInfoResult), item);
                    }
                }
            }
        }

        private void OnDiscoInfoResult(object sender, IQ iq, object data)
        {
            if ((iq.Type == IqType.result) && (iq.Query is DiscoInfo))
            {
                DiscoInfo info = iq.Query as DiscoInfo;
                // The search feature is checked first, so a service that offers both search and
                // bytestreams is recorded only as a search service. The Contains checks keep each
                // JID in a list once.
                if (info.HasFeature("jabber:iq:search"))
                {
                    Jid from = iq.From;
                    if (!Util.Services.Search.Contains(from))
                        Util.Services.Search.Add(from);
                }
                else if (info.HasFeature("http://jabber.org/protocol/bytestreams"))
                {
                    Jid proxy = iq.From;
                    if (!Util.Services.Proxy.Contains(proxy))
                        Util.Services.Proxy.Add(proxy);
                }
            }
        }


        /// <summary>
        /// Sets the tray icon back to the one GetIcon returns.
        /// </summary>
        public void GetNotiIcon()
        {
            notifyIcon1.Icon = new Icon(GetIcon());
        }
    }
}
