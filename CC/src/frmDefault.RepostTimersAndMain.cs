/*
 * Handles the roster group menu, a scheduled repost loop and program start-up. Renaming puts the
 * selected group node into label edit. Deleting sends a delete IQ and, when the reply comes, moves
 * the group's contacts to a fixed default group and drops the node. The repost loop is a cycle of
 * two timers and two IQ replies that share alRepeaterTime: timeRepeaterTime asks for a comma list
 * of times, and timeRepeaterId waits for the first time's minute and asks for ids. VcardResultId
 * then posts those ids in batches of 20 and restarts one of the timers.
 */
using agsXMPP;
using agsXMPP.Xml.Dom;
using System;
using System.IO;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using agsXMPP.protocol.client;
using agsXMPP.protocol.iq.vcard;
using agsXMPP.ui;
using agsXMPP.ui.roster;
using agsXMPP.protocol.iq.roster;
using agsXMPP.protocol.iq;
using CC.UI;
using CC.msgbox;
using CC.UI.Forms;
using static CC.UI.Shared;
using CC.Controls;
using CC.Config;
using CC.code;
using CC.Common;
using CC.control;
using Web.Common;
using Web.NetContent;
using Web.NetContent.Config;

namespace CC
{
    public partial class frmDefault : ParentDefault
    {
        private void tsmiReName_Click(object sender, EventArgs e)
        {
            // Marks this label edit as a rename rather than an add, so whatever handles the
            // finished edit can tell the two apart.
            isAddGroup = false;
            if (selectGroupNode != null)
            {
                // Selecting the node and turning LabelEdit on both have to happen before
                // BeginEdit, because the tree view refuses to edit labels while LabelEdit is off.
                friendList1.rosterControl.treeView.SelectedNode = selectGroupNode;
                friendList1.rosterControl.treeView.LabelEdit = true;
                // Resets the shown text to the stored group name, so the edit box starts from the
                // bare name rather than whatever the label was displaying.
                selectGroupNode.Text = selectGroupNode.Name;
                selectGroupNode.BeginEdit();
            }
        }

        private void tsmDeleteGroup_Click(object sender, EventArgs e)
        {
            if (selectGroupNode != null)
            {
                // Nothing is sent unless the user confirms with OK. Cancelling leaves the tree and
                // the server as they were.
                msgbox.MsgConfimBox msg = new msgbox.MsgConfimBox("选定的分组将被删除,组内联系人将会移至系统默认分组“未分组”。您确定要删除该分组吗？");
                if (msg.ShowDialog() == DialogResult.OK)
                {
                    // A vCard IQ of type delete addressed to the user's own JID carries the group
                    // id as its Value and the group name as a child tag.
                    VcardIq dgvi = new VcardIq();
                    dgvi.Type = IqType.delete;
                    dgvi.To = XmppCon.MyJID;
                    dgvi.Value = selectGroupNode.GroupId;
                    dgvi.AddTag("groupName", selectGroupNode.Name);
                    // A group with no id has never been stored on the server, so it is only taken
                    // out of the tree and no IQ is sent.
                    if (!string.IsNullOrEmpty(selectGroupNode.GroupId))
                    {
                        // Keeps the group id → node map so the reply handler can find the node
                        // again from iq.Value. A second delete of the same group overwrites the
                        // entry instead of failing on a duplicate key.
                        if (htNode.ContainsKey(selectGroupNode.GroupId)) htNode[selectGroupNode.GroupId] = selectGroupNode;
                        else htNode.Add(selectGroupNode.GroupId, selectGroupNode);
                    }
                    else
                    {
                        friendList1.rosterControl.treeView.Nodes.Remove(selectGroupNode);
                        return;
                    }
                    // Drops any handler already registered under this packet id before registering
                    // DeleteGroupVcardResult, so at most one callback answers the reply.
                    this.packetId = dgvi.Id;
                    if (this.XmppCon.IqGrabber != null)
                        this.XmppCon.IqGrabber.Remove(this.packetId);
                    this.XmppCon.IqGrabber.SendIq(dgvi, new IqCB(DeleteGroupVcardResult), null);
                }
            }
        }

        /// <summary>
        /// Handles the server reply to a group delete. Only a result reply changes anything, and
        /// the group is found by using iq.Value as the key in htNode. An error reply, or a value
        /// that is not in the map, leaves the tree untouched.
        /// </summary>
        private void DeleteGroupVcardResult(object sender, agsXMPP.protocol.client.IQ iq, object data)
        {
            // IQ callbacks can arrive off the UI thread. The call is re-posted to the form's
            // thread with BeginInvoke so that the tree and controls are only touched there.
            if (this.InvokeRequired) this.BeginInvoke(new IqCB(DeleteGroupVcardResult), new object[] { sender, iq, data });
            else
            {
                if (iq.Type == IqType.result)
                {
                    if (htNode.ContainsKey(iq.Value))
                    {
                        RosterNode rNode = (RosterNode)htNode[iq.Value];
                        if (rNode.Nodes.Count > 0)
                        {
                            // A copy: re-adding a contact takes its node out of rNode.Nodes.
                            foreach (TreeNode node in new System.Collections.ArrayList(rNode.Nodes))
                            {
                                // Only contacts that are still in FormAccess.FriendList are moved.
                                // A child node whose user name is missing there stays under the
                                // group and is removed together with it.
                                RosterNode rn = (node as RosterNode);
                                if (code.FormAccess.FriendList.ContainsKey(rn.RosterItem.UserName))
                                {
                                    RosterItem ri = (RosterItem)code.FormAccess.FriendList[rn.RosterItem.UserName];
                                    
                                    // Takes the contact's first group, renames it in place to the
                                    // fixed default name and id, and re-adds it with its old
                                    // OrderId and GroupType. AddRosterItem then files the node
                                    // under the new group.
                                    agsXMPP.protocol.Base.Group g = ri.GetGroups().Item(0);
                                    ri.RemoveGroup(g.Name);
                                    g.Name = "未分组";
                                    g.Id = "2";
                                    ri.AddGroup(g.Name, g.Id, g.OrderId, g.GroupType);
                                    friendList1.rosterControl.AddRosterItem(ri, false);
                                }
                            }
                        }
                        // Deletes the group from the local group store, which is opened under the
                        // start-up folder for the current user, so it does not come back from
                        // local data.
                        msgGroup gg = new msgGroup(Application.StartupPath, XmppCon.MyJID.User);
                        gg.del(iq.Value);
                        // The node is removed only after its contacts have been moved, so none of
                        // them disappear with it.
                        friendList1.rosterControl.treeView.Nodes.Remove(rNode);
                    }
                }
            }
        }

        private void tsmAddFriends1_Click(object sender, EventArgs e)
        {
            // SeardUser holds the handle of an open search window, or -1. An open window is reused
            // by sending it the message rather than opening a second one.
            if (CC.Config.ClassName.SeardUser != -1)
            {
                Win32.SendMessage((IntPtr)ClassName.SeardUser, ClassName.BussinessDistrictFind, 0, 0);
            }
            else
            {
                // Reading form.Handle forces the new form's window handle to be created, so the
                // message can be delivered even though the form is not shown here.
                frmSeardUser form = new frmSeardUser(this);
                Win32.SendMessage(form.Handle, ClassName.BussinessDistrictFind, 0, 0);
            }
        }

        private void picNowNews_Click(object sender, EventArgs e)
        {
            // CCOpenWin holds the handle of an open window, or -1. An existing window is shown
            // again with ShowWindow command 1 instead of creating another.
            if (CC.Config.ClassName.CCOpenWin != -1)
            {
                Win32.ShowWindow((IntPtr)ClassName.CCOpenWin, 1);
            }
            else
            {
                frmOpenCCWin openCCWin = new frmOpenCCWin();
                openCCWin.Show();
            }
        }

        private void picNowNews_MouseEnter(object sender, EventArgs e)
        {
            // Each hover swaps the background to another image decoded from an embedded resource.
            // A new Image is created on every enter and leave.
            this.picNowNews.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.dl_jryw_A3.gif"));
        }

        private void picNowNews_MouseLeave(object sender, EventArgs e)
        {
            this.picNowNews.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.dl_jryw_A1.gif"));
        }

        /// <summary>
        /// Advances FormAccess.LogTime by exactly one second per tick, whatever time has really
        /// passed, so it stays in step with the clock only while the timer ticks regularly.
        /// </summary>
        private void timeMsgTime_Tick(object sender, EventArgs e)
        {
            FormAccess.LogTime = FormAccess.LogTime.AddSeconds(1.0);
        }

        /// <summary>
        /// Starts one cycle of the repost loop by sending a get IQ to the user's own JID.
        /// VcardResultRT handles the reply, which holds the list of times.
        /// </summary>
        public void repeaterTime()
        {
            VcardIq viTime = new VcardIq();
            viTime.Type = IqType.get;
            viTime.To = new agsXMPP.Jid(this.XmppCon.Username);
            // Clears any handler left under this id before sending, so only one VcardResultRT
            // receives the reply.
            this.timeIqId = viTime.Id;
            if (this.XmppCon.IqGrabber != null)
                this.XmppCon.IqGrabber.Remove(this.timeIqId);
            this.XmppCon.IqGrabber.SendIq(viTime, new IqCB(VcardResultRT), null);
        }

        /// <summary>
        /// Fills alRepeaterTime from the reply and chooses which timer runs next. If at least one
        /// time was added, timeRepeaterId starts watching for it. Otherwise timeRepeaterTime
        /// starts, which asks again later. A non-result reply also falls back to timeRepeaterTime.
        /// </summary>
        private void VcardResultRT(object sender, agsXMPP.protocol.client.IQ iq, object data)
        {
            if (this.InvokeRequired) this.BeginInvoke(new IqCB(VcardResultRT), new object[] { sender, iq, data });
            else
            {
                if (iq.Type == IqType.result)
                {
                    try
                    {
                        string strTime = iq.Value;
                        if (!string.IsNullOrEmpty(strTime))
                        {
                            // Trimming the outer commas first stops a leading or trailing comma
                            // from adding an empty time. For example, ",08:30,14:00," gives two
                            // entries.
                            strTime = strTime.Trim(',');
                            string[] times = strTime.Split(',');
                            foreach (string time in times)
                            {
                                // Times are appended without clearing, so entries left over from
                                // an earlier cycle stay at the front of the list.
                                alRepeaterTime.Add(time);
                            }
                            if (alRepeaterTime.Count > 0)
                            {
                                timeRepeaterId.Enabled = true;
                                timeRepeaterId.Start();
                            }
                            else
                            {
                                timeRepeaterTime.Enabled = true;
                                timeRepeaterTime.Start();
                            }
                        }
                        else
                        {
                            timeRepeaterTime.Enabled = true;
                            timeRepeaterTime.Start();
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
                else
                {
                    timeRepeaterTime.Enabled = true;
                    timeRepeaterTime.Start();
                }
            }
        }

        /// <summary>
        /// Looks only at the first pending time. When the current hour and minute match it, the set
        /// IQ is sent with that time as its Value. That entry is removed and this timer stops, so
        /// the same minute cannot fire twice. VcardResultId restarts the loop afterwards.
        /// </summary>
        private void timeRepeaterId_Tick(object sender, EventArgs e)
        {
            if (alRepeaterTime.Count > 0)
            {
                // A time-only string converts to that time on today's date, so the comparison
                // below is against today.
                DateTime dt = Convert.ToDateTime(alRepeaterTime[0]);
                if (DateTime.Now.Hour == dt.Hour && DateTime.Now.Minute == dt.Minute)
                {
                    VcardIq viId = new VcardIq();
                    viId.Type = IqType.set;
                    viId.To = new agsXMPP.Jid(this.XmppCon.Username);
                    viId.Value = alRepeaterTime[0].ToString();
                    this.repostIqId = viId.Id;
                    if (this.XmppCon.IqGrabber != null)
                        this.XmppCon.IqGrabber.Remove(this.repostIqId);
                    this.XmppCon.IqGrabber.SendIq(viId, new IqCB(VcardResultId), null);
                    alRepeaterTime.RemoveAt(0);
                    timeRepeaterId.Enabled = false;
                    timeRepeaterId.Stop();
                }
                else
                {
                    // A time that has already passed today is discarded without being sent. For
                    // example, at 14:31 an entry "14:30" is removed, while "15:00" stays and is
                    // checked again on later ticks.
                    if (DateTime.Now.CompareTo(dt) > 0)
                    {
                        alRepeaterTime.RemoveAt(0);
                    }
                }
            }
            else
            {
                // Once no times remain, control goes back to timeRepeaterTime so that a fresh list
                // is asked for.
                this.timeRepeaterId.Enabled = false;
                this.timeRepeaterId.Stop();
                this.timeRepeaterTime.Enabled = true;
                this.timeRepeaterTime.Start();
            }
        }

        /// <summary>
        /// Handles the reply to the set IQ. iq.Value is a comma list of ids. The handler signs in,
        /// posts the ids in batches, and then restarts whichever timer suits what is left in
        /// alRepeaterTime.
        /// </summary>
        private void VcardResultId(object sender, agsXMPP.protocol.client.IQ iq, object data)
        {
            if (this.InvokeRequired) this.BeginInvoke(new IqCB(VcardResultId), new object[] { sender, iq, data });
            else
            {
                if (iq.Type == IqType.result)
                {
                    try
                    {
                        string id = iq.Value;
                        if (!string.IsNullOrEmpty(id))
                        {
                            DataCache dc = new DataCache();
                            RequestConfig rc = new RequestConfig();
                            ContentOP co = new ContentOP();
                            rc.Url = FormAccess.TradeUrl + "/ctrl/ashx/sign.ashx";
                            rc.CookieName = "China1";
                            rc.IsGetCookie = true;
                            // The sign-in post comes first with IsGetCookie set, so the repost
                            // requests below can send the session cookie. The stored password is
                            // DES-encoded and is decoded, and form-encoded, only for this post. A
                            // failed sign-in is ignored like a failed batch, so the timers below
                            // still resume.
                            rc.PostInfo = "u=" + this.XmppCon.Username + "&p=" + System.Web.HttpUtility.UrlEncode(Web.Common.Encrypt.DES.Decode(this.XmppCon.Password));
                            try
                            {
                                co.PostHtml2(rc);
                            }
                            catch (Exception ex)
                            {
                            }
                            // Rounds the batch count up. For example, 45 ids give 45 / 20 = 2 and
                            // a remainder of 5, so 3 batches are sent: indexes 0–19, 20–39 and
                            // 40–44.
                            string[] ids = id.Split(',');
                            int batchCount = ids.Length / 20;
                            if (ids.Length % 20 > 0)
                            {
                                batchCount = batchCount + 1;
                            }
                            int batchEnd = 20;
                            int batchStart = 0;
                            string rids = "";
                            for (int i = 0; i < batchCount; i++)
                            {
                                batchStart = i * 20;
                                batchEnd = (i + 1) * 20;
                                // Clamps the last batch to the array length so the inner loop
                                // never reads past the final id.
                                if (batchEnd > ids.Length)
                                {
                                    batchEnd = ids.Length;
                                }
                                rids = "";
                                for (int j = batchStart; j < batchEnd; j++)
                                {
                                    // Builds "a,b,c," and the trailing comma is trimmed when the
                                    // post body is built.
                                    rids += ids[j] + ",";
                                }
                                // The same RequestConfig is reused for every batch. IsGetCookie is
                                // switched off and Url, PostInfo and Referer are overwritten each
                                // time, so every repost goes to the same endpoint.
                                rc.IsGetCookie = false;
                                rc.Url = FormAccess.MyTradeUrl + "/member/trade/ashx/ManagePost.ashx";
                                rc.PostInfo = "type=repost&Page=1&keyword=&rid=" + rids.Trim(',') + "&s=1";
                                rc.Referer = FormAccess.MyTradeUrl + "/member/trade/SpeedPost-ReInfo10.html";
                                string html = "";
                                // Each batch has its own try, so one failed post does not stop the
                                // later batches.
                                try
                                {
                                    html = co.PostHtml2(rc).ToString();
                                }
                                catch (Exception ex)
                                {
                                }
                            }
                        }

                        // Runs after every result reply, including one with no ids, so the loop
                        // keeps going. If times remain it waits for the next one; otherwise it
                        // asks for a fresh list.
                        if (alRepeaterTime.Count > 0)
                        {
                            this.timeRepeaterId.Enabled = true;
                            this.timeRepeaterId.Start();
                        }
                        else
                        {
                            this.timeRepeaterTime.Enabled = true;
                            this.timeRepeaterTime.Start();
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Stops itself before calling repeaterTime, so only one list request is made per tick. The
        /// reply handler starts a timer again.
        /// </summary>
        private void timeRepeaterTime_Tick(object sender, EventArgs e)
        {
            this.timeRepeaterTime.Enabled = false;
            this.timeRepeaterTime.Stop();
            this.repeaterTime();
        }


        [STAThread]
        static void Main(string[] args)
        {
            // Visual styles are enabled before any form or control is created, which WinForms
            // needs for them to take effect.
            Application.EnableVisualStyles();
            Application.DoEvents();
            #region GetAllFaceImage
            // Loads face images 1 to 63 from embedded resources. A missing or unreadable one is
            // skipped, so later faces move down one place in ImageListFace.
            for (int i = 1; i < 64; i++)
            {
                try
                {
                    Image img = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.face." + i.ToString() + ".gif"));
                    FormAccess.ImageListFace.Add(img);
                }
                catch
                {

                }
            }
            InitImagelist();
            #endregion
            try
            {
                // Makes sure the config folder exists before the moves below, because File.Move
                // does not create the target folder.
                if (!Directory.Exists(Application.StartupPath + "/config"))
                {
                    Directory.CreateDirectory(Application.StartupPath + "/config");
                }
                #region 判断配置文件是否已移到config文件夹
                // Moves each config file from the face folder only when the config folder lacks
                // it, so an existing file in config is never overwritten.
                if (!File.Exists(Application.StartupPath + "/config/ini.config"))
                {
                    if (File.Exists(Application.StartupPath + "/face/ini.config"))
                    {
                        File.Move(Application.StartupPath + "/face/ini.config", Application.StartupPath + "/config/ini.config");
                    }
                }
                if (!File.Exists(Application.StartupPath + "/config/Path.config"))
                {
                    if (File.Exists(Application.StartupPath + "/face/Path.config"))
                    {
                        File.Move(Application.StartupPath + "/face/Path.config", Application.StartupPath + "/config/Path.config");
                    }
                }
                #endregion


                // The batch file runs hidden, and startup does not wait for it to finish, nor
                // stops where it cannot be started.
                Process process = new Process();
                process.StartInfo.FileName = Application.StartupPath + "/regActiveX.bat";
                process.StartInfo.UseShellExecute = false;
                process.StartInfo.CreateNoWindow = true;
                process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                // The batch file is started only if it exists, and any failure to start it is
                // ignored.
                if (File.Exists(process.StartInfo.FileName))
                    try
                    {
                        process.Start();
                    }
                    catch
                    {
                    }
                // Both branches run the same main form, so command-line arguments do not change
                // start-up.
                if (args.Length > 0)
                {
                    Application.Run(new frmDefault());
                }
                else
                {
                    Application.Run(new frmDefault());
                }
            }
            catch (Exception ex)
            {
                // Any exception from setting up the config folder or from the form's message loop
                // is shown in a message box, after which Main returns and the program ends.
                System.Windows.Forms.MessageBox.Show("程序出错！" + ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds FormAccess.imgList from embedded resources in a fixed order, so each image's
        /// index is set by its position here. head100 is at 0, head1–head25 are at 1–25,
        /// head01–head025 are at 26–50, and the last three are at 51–53. Adding or reordering a
        /// line moves every later index.
        /// </summary>
        private static void InitImagelist()
        {
            // Clearing first means that calling this again gives the same list rather than adding
            // a second copy.
            FormAccess.imgList.Images.Clear();
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head100.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head1.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head2.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head3.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head4.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head5.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head6.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head7.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head8.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head9.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head10.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head11.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head12.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head13.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head14.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head15.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head16.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head17.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head18.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head19.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head20.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head21.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head22.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head23.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head24.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head25.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head01.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head02.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head03.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head04.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head05.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head06.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head07.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head08.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head09.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head010.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head011.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head012.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head013.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head014.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head015.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head016.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head017.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head018.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head019.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head020.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head021.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head022.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head023.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head024.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head025.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.button.xiglq_dx2.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.button.xxglq_dr2.gif")));
            FormAccess.imgList.Images.Add(Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.xm2.png")));
        }

        /// <summary>
        /// Disposes the designer's component container only when called from Dispose(), not from
        /// the finaliser, and then lets the base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
