/*
 * Implements a tabbed contact panel with three tabs: a roster tree of contacts, a list of
 * business-district groups, and a recent-contacts tree. Hovering a contact node in a narrow
 * horizontal band near the left edge of the window opens a floating frmUserDetails popup beside
 * the panel. Leaving that node fires onHideDetails, which starts a 500 ms timer whose tick hides
 * the popup. Hover state lives in the static FormAccess fields node, priNode, isLeave and time, so
 * other code sees the same values. The group list's right-click menu and double-click send XMPP IQ
 * requests or open group windows; each group window's handle is cached in Util dictionaries keyed
 * by group Id, so a second request reopens the existing window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Threading;
using CC.code;
using System.Resources;
using CC.Common;

using agsXMPP;
using agsXMPP.protocol.iq.vcard;
using agsXMPP.protocol.client;
using CC.msgbox;
using agsXMPP.protocol.iq.agent;
using agsXMPP.Xml.Dom;
using CC.Common.Model;
using static CC.UI.Shared;
using CC.UI.Misc;
using agsXMPP.protocol.iq.disco;
using MessageBox = CC.msgbox.MessageBox;

namespace CC.control
{
    public class FriendList : UserControl
    {
        private IContainer components = null;
        /// <summary>
        /// Signature used to marshal DetailHide onto the control's UI thread through Invoke.
        /// </summary>
        public delegate void AnyFrnDetailsHide();
        public delegate void FormShow(CC.Groups.ViewGroupInfo vgi);  //显示方法的委托
        /// <summary>
        /// True once details have been requested for the hovered node; hover events, leaving the
        /// tree and hide requests reset it, so each hovered contact loads details only once.
        /// </summary>
        private bool isGetDetail = false;

        public FriendList()
        {
            InitializeComponent();
            // Double buffering with all painting done in WM_PAINT reduces flicker when the tab
            // contents are redrawn.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            rosterControl.treeView.MouseMove += new MouseEventHandler(treeView_MouseMove);
            rosterControl.treeView.MouseLeave += new EventHandler(treeView_MouseLeave);
            rosterControl.treeView.NodeMouseHover += new TreeNodeMouseHoverEventHandler(treeView_NodeMouseHover);
            // The roster tree uses the shared image list, so its node image indexes refer to
            // FormAccess.imgList.
            rosterControl.treeView.ImageList = FormAccess.imgList;
            // Every hide request raised by the hover handlers goes through
            // hideDetails_pDetailsHide, which starts the delayed-hide timer.
            onHideDetails += new DelegateHideDetails(hideDetails_pDetailsHide);
            // Publishes this control's timer through the shared FormAccess.time;
            // hideDetails_pDetailsHide stores it again before each hide.
            FormAccess.time = this.timerDisPDetails;
        }

        public delegate void DelegateHideDetails(object sender);
        public event DelegateHideDetails onHideDetails;
        private TreeNode node = null;
        private TreeNode priNode = null;

        /// <summary>
        /// Group chosen by the last right-click or left double-click on lvGroup; other clicks clear
        /// it, and then the menu handlers do nothing.
        /// </summary>
        private CC.Common.Model.BusinessDistrict businessDistrict;
        /// <summary>
        /// List item for businessDistrict, kept so the shield handlers can change the IsShield
        /// value stored on the item itself.
        /// </summary>
        private CC.UI.Misc.listViewItem listVItem;
        /// <summary>
        /// Id of the last IQ sent from this control, removed from the IqGrabber before the packet
        /// is sent.
        /// </summary>
        private string packetId;

        private frmDefault frmdefault;
        public frmDefault FrmDefault
        {
            // Each assignment creates a new details popup owned by the given main form.
            set
            {
                this.frmdefault = value;
                frmuser = new frmUserDetails(value);
            }
        }
        public frmUserDetails frmuser;

        public static void GetCursorPos(ref Point p) { CC.Common.WinApi.GetCursorPos(ref p); }

        /// <summary>
        /// Positions the popup the same way ShowDetail does, then loads the signed-in user's own
        /// details (MyJID) rather than a roster contact's.
        /// </summary>
        private void picHeader_MouseEnter(object sender, EventArgs e)
        {
            FormAccess.isLeave = false;
            Point curPoint = new Point();
            GetCursorPos(ref curPoint);
            // When the parent is nearer the left screen edge than the popup's width, the popup
            // goes to the right of the parent; otherwise it goes to its left.
            if (Parent.Left < frmuser.Width)
                frmuser.Left = Parent.Left + Parent.Width;
            else
                frmuser.Left = Parent.Left + this.Left - frmuser.Width;
            int dHeight = Screen.PrimaryScreen.Bounds.Height;
            // Keeps the popup on the primary screen: with a screen height of 1080, a popup height
            // of 300 and Parent.Top 900, 1200 exceeds 1080, so Top becomes 780.
            if ((Parent.Top + frmuser.Height) > dHeight)
            {
                frmuser.Top = dHeight - frmuser.Height;
            }
            else
            {
                if (FormAccess.control != null)
                {
                    // Aligns the popup 25 pixels below the FormAccess.control entry, measured from
                    // that control's grandparent top.
                    this.frmuser.Top = FormAccess.control.Parent.Parent.Top + FormAccess.control.Top + 25;
                }
                else
                {
                    this.frmuser.Top = curPoint.Y;
                }
            }
            this.frmuser.SetDesktopLocation(frmuser.Left, frmuser.Top);
            this.frmuser.ShowDetail(FormAccess.xmlConn.MyJID, FormAccess.xmlConn);
        }

        private void picHeader_MouseLeave(object sender, EventArgs e)
        {
            // Re-enabling the timer hides the popup 500 ms later unless the hover logic starts
            // showing it again.
            timerDisPDetails.Enabled = true;
            FormAccess.isLeave = true;
        }

        private void timerDisPDetails_Tick(object sender, EventArgs e)
        {
            // The timer is stopped first so the hide runs only once per start.
            timerDisPDetails.Stop();
            // Timer ticks arrive on the UI thread; the Invoke branch handles a popup owned by
            // another thread.
            if (frmuser.InvokeRequired)
            {
                AnyFrnDetailsHide afdHide = new AnyFrnDetailsHide(this.DetailHide);
                this.Invoke(afdHide);
            }
            else
            {
                this.frmuser.Hide();
            }
            timerDisPDetails.Enabled = false;
            FormAccess.isLeave = true;
        }
        public void DetailHide()
        {
            // Any exception thrown by hides() is swallowed, so a popup that is already closed or
            // disposed does not break the timer tick.
            try
            {
                this.frmuser.hides();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 鼠标停止的判断
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView_MouseMove(object sender, MouseEventArgs e)
        {
            // Top-level nodes (Parent == null) are group headers, not contacts, so pointing at one
            // or at empty tree space clears the hovered node and requests a hide.
            agsXMPP.ui.roster.RosterNode rosterNode = rosterControl.treeView.GetNodeAt(e.X, e.Y) as agsXMPP.ui.roster.RosterNode;
            if (rosterNode != null)
            {
                if (rosterNode.Parent == null)
                {
                    FormAccess.node = null;
                    onHideDetails(this);
                }
            }
            else
            {
                FormAccess.node = null;
                onHideDetails(this);
            }
        }
        /// <summary>
        /// 鼠标移出树列表
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView_MouseLeave(object sender, EventArgs e)
        {
            // Clearing both shared node references lets the next hover over any node, including
            // the same one, count as a new node.
            isGetDetail = false;
            FormAccess.priNode = null;
            FormAccess.node = null;
        }
        /// <summary>
        /// 下次进入控件，重绑定时间
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void hideDetails_pDetailsHide(object sender)
        {
            // Starts the hide timer only if it is not already running, so repeated hide requests
            // during the 500 ms wait do not restart the countdown.
            FormAccess.time = this.timerDisPDetails;
            if (!timerDisPDetails.Enabled)
            {
                timerDisPDetails.Enabled = true;
                timerDisPDetails.Start();
            }
            isGetDetail = false;
            FormAccess.isLeave = true;
        }
        /// <summary>
        /// 当鼠标指向树节点并停止
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void treeView_NodeMouseHover(object sender, TreeNodeMouseHoverEventArgs e)
        {
            // Only child nodes are contacts. Hovering the same node again does nothing; hovering a
            // different one keeps the previous node in priNode and shows the new one.
            if (e.Node.Parent != null)
            {
                FormAccess.priNode = null;
                if (FormAccess.node == null)
                {
                    FormAccess.node = (agsXMPP.ui.roster.RosterNode)e.Node;
                    isGetDetail = false;
                    ShowDetail();
                }
                else if (FormAccess.node != (agsXMPP.ui.roster.RosterNode)e.Node)
                {
                    FormAccess.priNode = FormAccess.node;
                    FormAccess.node = (agsXMPP.ui.roster.RosterNode)e.Node;

                    isGetDetail = false;
                    ShowDetail();
                }
            }
            else
            {
                FormAccess.node = null;
                onHideDetails(this);
            }
        }
        //显示详细资料
        private void ShowDetail()
        {
            // Shows contact details only while the cursor is in a 40-pixel band. For example, with
            // an outermost ancestor Left of 300, X = 360 lies inside 350..390 and shows the popup,
            // while X = 400 fires onHideDetails instead.
            if (FormAccess.node != null)
            {
                Point curPoint = new Point();
                GetCursorPos(ref curPoint);
                
                Control faControl = this.Parent;
                int left = 0;
                // After this loop, left holds the Left of the outermost ancestor only, because
                // each pass overwrites it.
                while (faControl != null)
                {
                    left = faControl.Left;
                    faControl = faControl.Parent;
                }

                if (left + 50 < curPoint.X && curPoint.X < left + 90)
                {
                    FormAccess.isLeave = false;
                    if (!isGetDetail)
                    {
                        isGetDetail = true;
                        // The popup may have been closed and disposed by the user, so it is
                        // recreated with the owning main form.
                        if (frmuser == null || frmuser.IsDisposed)
                            frmuser = new frmUserDetails((frmDefault)this.FindForm());

                        try
                        {
                            Control control = this.Parent;
                            int parentScreenLeft = 0;
                            // This loop sums Left over every ancestor, unlike the loop above. A
                            // parent at 10 inside a form at 300 gives parentScreenLeft = 310.
                            while (control != null)
                            {
                                parentScreenLeft += control.Left;
                                control = control.Parent;
                            }
                            // Same side choice as picHeader_MouseEnter, but using the summed
                            // ancestor offset. With parentScreenLeft 100 and popup width 250, the
                            // popup is placed at 100 plus the parent's width.
                            if (parentScreenLeft < frmuser.Width)
                                frmuser.Left = parentScreenLeft + this.Parent.Width;
                            else
                                frmuser.Left = parentScreenLeft + this.Left - frmuser.Width;
                        }
                        catch (Exception)
                        {
                        }
                        int dHeight = Screen.PrimaryScreen.Bounds.Height;
                        if((Parent.Top + frmuser.Height) > dHeight)
                        {
                            frmuser.Top = dHeight - frmuser.Height;
                        }
                        else
                        {
                            if(FormAccess.control != null)
                            {
                                frmuser.Top = FormAccess.control.Parent.Parent.Top + FormAccess.control.Top + 25;
                            }
                            else
                            {
                                this.frmuser.Top = curPoint.Y;
                            }
                        }
                        // Builds the contact's Jid from the roster item's user name and a fixed
                        // host, then asks the popup to load and show that contact's vCard over the
                        // shared connection.
                        this.frmuser.ShowDetail(new Jid(FormAccess.node.RosterItem.UserName + "@127.0.0.1"), FormAccess.xmlConn);
                    }
                }
                else
                {
                    onHideDetails(this);
                }
            }
        }
        /// <summary>
        /// Handler actually wired to the timer by InitializeComponent. It hides through hides() and
        /// also clears FormAccess.node, so hovering the same contact afterwards shows its details
        /// again.
        /// </summary>
        private void timerDisPDetails_Tick_1(object sender, EventArgs e)
        {
            timerDisPDetails.Stop();
            if (frmuser.InvokeRequired)
            {
                AnyFrnDetailsHide afdHide = new AnyFrnDetailsHide(this.DetailHide);
                this.Invoke(afdHide);
            }
            else
            {
                this.frmuser.hides();
            }
            timerDisPDetails.Enabled = false;
            FormAccess.isLeave = true;
            FormAccess.node = null;
        }
        private void lvGroup_MouseClick(object sender, MouseEventArgs e)
        {
            // Right-click caches the selected group and shows the context menu at the cursor; a
            // left click or a click with no selection clears the cache.
            if (lvGroup.SelectedItems.Count > 0)
            {
                if (e.Button == MouseButtons.Right)
                {
                    businessDistrict = (CC.Common.Model.BusinessDistrict)((listViewItem)lvGroup.SelectedItems[0]).Value;
                    listVItem = (CC.UI.Misc.listViewItem)lvGroup.SelectedItems[0];
                    Point pot = new Point();
                    WinApi.GetCursorPos(ref pot);
                    try
                    {
                        // Marks whichever shield submenu item matches the stored state: IsShield
                        // "0" marks the receive item, and any other value marks the shield item.
                        if (businessDistrict.IsShield == "0")
                        {
                            tsmGroupMsgNoShield.Image = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.szl_dh.png"));
                            tsmGroupMsgShield.Image = null;
                        }
                        else
                        {
                            tsmGroupMsgShield.Image = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.szl_dh.png"));
                            tsmGroupMsgNoShield.Image = null;
                        }
                    }
                    catch (Exception)
                    {
                    }
                    // Shown in screen coordinates from GetCursorPos, so the menu opens under the
                    // mouse pointer.
                    cmsGroupRight.Show(pot);
                }
                else
                {
                    businessDistrict = null;
                    listVItem = null;
                }
            }
            else
            {
                businessDistrict = null;
                listVItem = null;
            }
        }
        private void tsmSendGroupMsg_Click(object sender, EventArgs e)
        {
            // Every group action first requires an XMPP stream in the Streaming state and
            // otherwise shows a login prompt.
            if (FormAccess.xmlConn.XmppConnectionState != XmppConnectionState.Streaming)
            {
                MessageBox msg = new MessageBox("请您先登录服务器!");
                msg.ShowDialog();
                return;
            }
            if (businessDistrict != null)
            {
                // Opening the group's chat counts its pending messages as read, so the group's
                // unread entry is dropped.
                if (FormAccess.NoReadMsg.ContainsKey(businessDistrict.Id))
                {
                    FormAccess.NoReadMsg.Remove(businessDistrict.Id);
                }
                // Util.GroupChatForms maps group Id to window handle, so a group that already has
                // a chat window gets that window shown instead of a second one.
                if (Util.GroupChatForms.ContainsKey(businessDistrict.Id))
                {
                    Win32.ShowWindow((IntPtr)Util.GroupChatForms[businessDistrict.Id], 1);
                }
                else
                {
                    frmGroupSendMsg sendmsg = new frmGroupSendMsg(FormAccess.xmlConn, businessDistrict.Id, (frmDefault)this.ParentForm);
                    // Registering the handle before Show means a second request for this group
                    // finds the window.
                    Util.GroupChatForms.Add(businessDistrict.Id, sendmsg.Handle);
                    sendmsg.Show();
                }
            }
        }
        private void tmsLooKGroupInfo_Click(object sender, EventArgs e)
        {
            if (businessDistrict != null)
            {
                if (FormAccess.xmlConn.XmppConnectionState != XmppConnectionState.Streaming)
                {
                    MessageBox msg = new MessageBox("请您先登录服务器!");
                    msg.ShowDialog();
                    return;
                }
                // Same one-window-per-group rule as the chat window, using Util.GroupInfoForms.
                if (Util.GroupInfoForms.ContainsKey(businessDistrict.Id))
                {
                    Win32.ShowWindow((IntPtr)Util.GroupInfoForms[businessDistrict.Id], 1);
                }
                else
                {
                    CC.Groups.ViewGroupInfo vGroupInfo = new CC.Groups.ViewGroupInfo(businessDistrict.Id);
                    Util.GroupInfoForms.Add(businessDistrict.Id, vGroupInfo.Handle);

                    vGroupInfo.Show();
                }
            }
        }

        private void formShow(CC.Groups.ViewGroupInfo vgi)
        {
            vgi.Show();
        }

        /// <summary>
        /// Updates the local menu mark and the cached group's IsShield to "1" before the server
        /// answers, then sends a vCard set IQ whose target value is the group Id.
        /// </summary>
        private void tsmGroupMsgShield_Click(object sender, EventArgs e)
        {
            if (businessDistrict != null)
            {
                if (FormAccess.xmlConn.XmppConnectionState != XmppConnectionState.Streaming)
                {
                    MessageBox msg = new MessageBox("请您先登录服务器!");
                    msg.ShowDialog();
                    return;
                }
                // Image set from an embedded resource as the check mark; clearing the other item's
                // image keeps exactly one option marked.
                tsmGroupMsgShield.Image = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.szl_dh.png"));
                tsmGroupMsgNoShield.Image = null;
                ((BusinessDistrict)listVItem.Value).IsShield = "1";

                Vcard vcard = new Vcard();//（不做修改）
                vcard.Job = "1";            //是否屏蔽商圈消息 1：是0：不是
                vcard.Age = "0";
                VcardIq vi = new VcardIq();
                vi.Value = businessDistrict.Id;
                vi.Type = IqType.set;
                packetId = vi.Id;
                vi.Vcard = vcard;

                // Drops any callback already registered under this packet id, so SendIq registers
                // a single VcardUpdateResult handler.
                if (FormAccess.xmlConn.IqGrabber != null)
                    FormAccess.xmlConn.IqGrabber.Remove(this.packetId);
                FormAccess.xmlConn.IqGrabber.SendIq(vi, new IqCB(this.VcardUpdateResult), null);
            }
        }
        /// <summary>
        /// Server replies arrive off the UI thread; this re-posts the call with the same arguments
        /// through BeginInvoke.
        /// </summary>
        private void VcardUpdateResult(object sender, IQ iq, object data)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new IqCB(this.VcardUpdateResult), new object[] { sender, iq, data });
            }
        }
        /// <summary>
        /// Mirror of tsmGroupMsgShield_Click: it stores IsShield "0" locally and sends Job "0".
        /// </summary>
        private void tsmGroupMsgNoShield_Click(object sender, EventArgs e)
        {
            if (businessDistrict != null)
            {
                if (FormAccess.xmlConn.XmppConnectionState != XmppConnectionState.Streaming)
                {
                    MessageBox msg = new MessageBox("请您先登录服务器!");
                    msg.ShowDialog();
                    return;
                }
                tsmGroupMsgNoShield.Image = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.szl_dh.png"));
                tsmGroupMsgShield.Image = null;
                ((BusinessDistrict)listVItem.Value).IsShield = "0";
                Vcard vcard = new Vcard();//（不做修改）
                vcard.Job = "0";            //是否屏蔽商圈消息 1：是0：不是
                vcard.Age = "0";
                VcardIq vi = new VcardIq();
                vi.Value = businessDistrict.Id;
                vi.Type = IqType.set;
                packetId = vi.Id;
                vi.Vcard = vcard;

                if (FormAccess.xmlConn.IqGrabber != null)
                    FormAccess.xmlConn.IqGrabber.Remove(this.packetId);
                FormAccess.xmlConn.IqGrabber.SendIq(vi, new IqCB(this.VcardUpdateResult), null);
            }
        }
        /// <summary>
        /// 处理用户退出商圈的请求
        /// </summary>
        private void tsmLogoutGroup_Click(object sender, EventArgs e)
        {
            // Asks for confirmation, then sends an update-type vCard IQ carrying only the group
            // Id; VcardLogOutResult handles the reply.
            if (businessDistrict != null)
            {
                if (FormAccess.xmlConn.XmppConnectionState != XmppConnectionState.Streaming)
                {
                    MessageBox msg = new MessageBox("请您先登录服务器!");
                    msg.ShowDialog();
                    return;
                }
                MsgConfimBox msgCB = new MsgConfimBox("您确定要退出该商圈吗?");
                if (msgCB.ShowDialog() == DialogResult.OK)
                {
                    VcardIq vi = new VcardIq();
                    vi.Value = businessDistrict.Id;
                    vi.Type = IqType.update;
                    packetId = vi.Id;

                    if (FormAccess.xmlConn.IqGrabber != null)
                        FormAccess.xmlConn.IqGrabber.Remove(this.packetId);
                    FormAccess.xmlConn.IqGrabber.SendIq(vi, new IqCB(this.VcardLogOutResult), null);
                }
            }
        }
        private void VcardLogOutResult(object sender, IQ iq, object data)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new IqCB(this.VcardLogOutResult), new object[] { sender, iq, data });
            }
            else
            {
                // A result's Value has the form "groupId|code". Code "1" means the leave failed
                // and "-1" means an administrator must be set first. Any other code, for example
                // "g42|0", removes the list item whose group Id is g42 and drops its unread entry.
                if (iq.Type == IqType.result)
                {
                    string[] reply = iq.Value.Split('|');
                    if (reply[1] == "1")
                    {
                        MessageBox msg1 = new MessageBox("退出失败!");
                        msg1.ShowDialog();
                        return;
                    }
                    if (reply[1] == "-1")
                    {
                        MessageBox msg1 = new MessageBox("请先设置一个管理员再退出该群！");
                        msg1.ShowDialog();
                        return;
                    }
                    // Stops at the first group with a matching Id, so removing the item during the
                    // loop skips no other comparison.
                    for (int i = 0; i < lvGroup.Items.Count; i++)
                    {
                        if (((CC.Common.Model.BusinessDistrict)((listViewItem)lvGroup.Items[i]).Value).Id == reply[0])
                        {
                            lvGroup.Items.Remove(lvGroup.Items[i]);
                            break;
                        }
                    }
                    if (FormAccess.NoReadMsg.ContainsKey(reply[0]))
                    {
                        FormAccess.NoReadMsg.Remove(reply[0]);
                    }
                }
            }
        }

        private void rosterControl_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Left double-click caches the group like the right-click handler, then opens or reuses
        /// its chat window and marks its messages read.
        /// </summary>
        private void lvGroup_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (lvGroup.SelectedItems.Count > 0)
            {
                if (e.Button == MouseButtons.Left)
                {
                    businessDistrict = (CC.Common.Model.BusinessDistrict)((listViewItem)lvGroup.SelectedItems[0]).Value;
                    listVItem = (CC.UI.Misc.listViewItem)lvGroup.SelectedItems[0];
                    if (FormAccess.NoReadMsg.ContainsKey(businessDistrict.Id))
                    {
                        FormAccess.NoReadMsg.Remove(businessDistrict.Id);
                    }
                    if (Util.GroupChatForms.ContainsKey(businessDistrict.Id))
                    {
                        Win32.ShowWindow((IntPtr)Util.GroupChatForms[businessDistrict.Id], 1);
                    }
                    else
                    {
                        frmGroupSendMsg sendmsg = new frmGroupSendMsg(FormAccess.xmlConn, businessDistrict.Id, (frmDefault)this.ParentForm);
                        Util.GroupChatForms.Add(businessDistrict.Id, sendmsg.Handle);
                        sendmsg.Show();
                    }
                }
            }
        }

        /// <summary>
        /// When the tab control repaints its scroll arrows, the three tab contents are invalidated
        /// so they redraw with it.
        /// </summary>
        private void tcUserList_PaintUpDownButton(object sender, UI.Misc.UpDownButtonPaintEventArgs e)
        {
            rosterControl.Invalidate();
            lvGroup.Invalidate();
            groupPanel1.Invalidate();
        }
        private void tsmGroupMsgSet_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Disposes the designer components (timer, image list, context menu) along with the
        /// control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The 500 ms timer's Tick goes to timerDisPDetails_Tick_1. The context
        /// menu holds send message, view info, a settings submenu containing shield and receive,
        /// and leave group. groupPanel1 starts hidden over lvGroup in the group tab.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FriendList));
            this.timerDisPDetails = new System.Windows.Forms.Timer(this.components);
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tcUserList = new CC.UI.Misc.tabControl();
            this.tpLinkMan = new System.Windows.Forms.TabPage();
            this.rosterControl = new agsXMPP.ui.roster.RosterControl();
            this.tpGroup = new System.Windows.Forms.TabPage();
            this.groupPanel1 = new GroupPanel();
            this.lvGroup = new System.Windows.Forms.ListView();
            this.tpRecent = new System.Windows.Forms.TabPage();
            this.tvRecent = new System.Windows.Forms.TreeView();
            this.cmsGroupRight = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmSendGroupMsg = new System.Windows.Forms.ToolStripMenuItem();
            this.tmsLooKGroupInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmGroupMsgSet = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmGroupMsgShield = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmGroupMsgNoShield = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmLogoutGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.tcUserList.SuspendLayout();
            this.tpLinkMan.SuspendLayout();
            this.tpGroup.SuspendLayout();
            this.tpRecent.SuspendLayout();
            this.cmsGroupRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // timerDisPDetails
            // 
            this.timerDisPDetails.Interval = 500;
            this.timerDisPDetails.Tick += new System.EventHandler(this.timerDisPDetails_Tick_1);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "sqtx01.gif");
            // 
            // tcUserList
            // 
            this.tcUserList.ArrowColor = System.Drawing.Color.FromArgb(252, 156, 157);
            this.tcUserList.BackColor = System.Drawing.Color.Transparent;
            this.tcUserList.BaseColor = System.Drawing.Color.FromArgb(252, 221, 222);
            this.tcUserList.BorderColor = System.Drawing.Color.FromArgb(252, 156, 157);
            this.tcUserList.Controls.Add(this.tpLinkMan);
            this.tcUserList.Controls.Add(this.tpGroup);
            this.tcUserList.Controls.Add(this.tpRecent);
            this.tcUserList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tcUserList.ItemSize = new System.Drawing.Size(65, 18);
            this.tcUserList.Location = new System.Drawing.Point(0, 0);
            this.tcUserList.Margin = new System.Windows.Forms.Padding(0);
            this.tcUserList.Name = "tcUserList";
            this.tcUserList.SelectedIndex = 0;
            this.tcUserList.Size = new System.Drawing.Size(212, 342);
            this.tcUserList.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tcUserList.TabIndex = 3;
            this.tcUserList.PaintUpDownButton += new CC.UI.Misc.UpDownButtonPaintEventHandler(this.tcUserList_PaintUpDownButton);
            // 
            // tpLinkMan
            // 
            this.tpLinkMan.Controls.Add(this.rosterControl);
            this.tpLinkMan.Location = new System.Drawing.Point(4, 22);
            this.tpLinkMan.Margin = new System.Windows.Forms.Padding(0);
            this.tpLinkMan.Name = "tpLinkMan";
            this.tpLinkMan.Padding = new System.Windows.Forms.Padding(3);
            this.tpLinkMan.Size = new System.Drawing.Size(204, 316);
            this.tpLinkMan.TabIndex = 0;
            this.tpLinkMan.Text = "联系人";
            this.tpLinkMan.UseVisualStyleBackColor = true;
            // 
            // rosterControl
            // 
            this.rosterControl.ColorGroup = System.Drawing.Color.FromArgb(153, 0, 0);
            this.rosterControl.ColorResource = System.Drawing.SystemColors.ControlText;
            this.rosterControl.ColorRoot = System.Drawing.Color.FromArgb(255, 219, 219);
            this.rosterControl.ColorRoster = System.Drawing.SystemColors.ControlText;
            this.rosterControl.DefaultGroupName = "陌生人";
            this.rosterControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rosterControl.HideEmptyGroups = false;
            this.rosterControl.Location = new System.Drawing.Point(3, 3);
            this.rosterControl.Name = "rosterControl";
            this.rosterControl.Size = new System.Drawing.Size(198, 310);
            this.rosterControl.TabIndex = 0;
            this.rosterControl.Load += new System.EventHandler(this.rosterControl_Load);
            // 
            // tpGroup
            // 
            this.tpGroup.Controls.Add(this.groupPanel1);
            this.tpGroup.Controls.Add(this.lvGroup);
            this.tpGroup.Location = new System.Drawing.Point(4, 22);
            this.tpGroup.Name = "tpGroup";
            this.tpGroup.Padding = new System.Windows.Forms.Padding(3);
            this.tpGroup.Size = new System.Drawing.Size(204, 316);
            this.tpGroup.TabIndex = 1;
            this.tpGroup.Text = "我的群";
            this.tpGroup.UseVisualStyleBackColor = true;
            // 
            // groupPanel1
            // 
            this.groupPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupPanel1.Location = new System.Drawing.Point(3, 3);
            this.groupPanel1.Name = "groupPanel1";
            this.groupPanel1.Size = new System.Drawing.Size(198, 310);
            this.groupPanel1.TabIndex = 1;
            this.groupPanel1.Visible = false;
            // 
            // lvGroup
            // 
            this.lvGroup.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lvGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lvGroup.FullRowSelect = true;
            this.lvGroup.LargeImageList = this.imageList1;
            this.lvGroup.Location = new System.Drawing.Point(3, 3);
            this.lvGroup.Name = "lvGroup";
            this.lvGroup.Size = new System.Drawing.Size(198, 310);
            this.lvGroup.SmallImageList = this.imageList1;
            this.lvGroup.TabIndex = 0;
            this.lvGroup.UseCompatibleStateImageBehavior = false;
            this.lvGroup.View = System.Windows.Forms.View.List;
            this.lvGroup.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvGroup_MouseDoubleClick);
            this.lvGroup.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lvGroup_MouseClick);
            // 
            // tpRecent
            // 
            this.tpRecent.Controls.Add(this.tvRecent);
            this.tpRecent.Location = new System.Drawing.Point(4, 22);
            this.tpRecent.Name = "tpRecent";
            this.tpRecent.Size = new System.Drawing.Size(204, 316);
            this.tpRecent.TabIndex = 2;
            this.tpRecent.Text = "最近";
            this.tpRecent.UseVisualStyleBackColor = true;
            // 
            // tvRecent
            // 
            this.tvRecent.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tvRecent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvRecent.Location = new System.Drawing.Point(0, 0);
            this.tvRecent.Name = "tvRecent";
            this.tvRecent.ShowLines = false;
            this.tvRecent.ShowRootLines = false;
            this.tvRecent.Size = new System.Drawing.Size(204, 316);
            this.tvRecent.TabIndex = 0;
            // 
            // cmsGroupRight
            // 
            this.cmsGroupRight.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmSendGroupMsg,
            this.tmsLooKGroupInfo,
            this.tsmGroupMsgSet,
            this.tsmLogoutGroup});
            this.cmsGroupRight.Name = "cmsGroupRight";
            this.cmsGroupRight.Size = new System.Drawing.Size(153, 114);
            // 
            // tsmSendGroupMsg
            // 
            this.tsmSendGroupMsg.Name = "tsmSendGroupMsg";
            this.tsmSendGroupMsg.Size = new System.Drawing.Size(152, 22);
            this.tsmSendGroupMsg.Text = "发送群消息";
            this.tsmSendGroupMsg.Click += new System.EventHandler(this.tsmSendGroupMsg_Click);
            // 
            // tmsLooKGroupInfo
            // 
            this.tmsLooKGroupInfo.Name = "tmsLooKGroupInfo";
            this.tmsLooKGroupInfo.Size = new System.Drawing.Size(152, 22);
            this.tmsLooKGroupInfo.Text = "查看群资料";
            this.tmsLooKGroupInfo.Click += new System.EventHandler(this.tmsLooKGroupInfo_Click);
            // 
            // tsmGroupMsgSet
            // 
            this.tsmGroupMsgSet.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmGroupMsgShield,
            this.tsmGroupMsgNoShield});
            this.tsmGroupMsgSet.Name = "tsmGroupMsgSet";
            this.tsmGroupMsgSet.Size = new System.Drawing.Size(152, 22);
            this.tsmGroupMsgSet.Text = "群消息设置";
            // 
            // tsmGroupMsgShield
            // 
            this.tsmGroupMsgShield.Name = "tsmGroupMsgShield";
            this.tsmGroupMsgShield.Size = new System.Drawing.Size(152, 22);
            this.tsmGroupMsgShield.Text = "屏蔽商圈消息";
            this.tsmGroupMsgShield.Click += new System.EventHandler(this.tsmGroupMsgShield_Click);
            // 
            // tsmGroupMsgNoShield
            // 
            this.tsmGroupMsgNoShield.Name = "tsmGroupMsgNoShield";
            this.tsmGroupMsgNoShield.Size = new System.Drawing.Size(152, 22);
            this.tsmGroupMsgNoShield.Text = "接收商圈消息";
            this.tsmGroupMsgNoShield.Click += new System.EventHandler(this.tsmGroupMsgNoShield_Click);
            // 
            // tsmLogoutGroup
            // 
            this.tsmLogoutGroup.Name = "tsmLogoutGroup";
            this.tsmLogoutGroup.Size = new System.Drawing.Size(152, 22);
            this.tsmLogoutGroup.Text = "退出该商圈";
            this.tsmLogoutGroup.Click += new System.EventHandler(this.tsmLogoutGroup_Click);
            // 
            // FriendList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tcUserList);
            this.Name = "FriendList";
            this.Size = new System.Drawing.Size(212, 342);
            this.tcUserList.ResumeLayout(false);
            this.tpLinkMan.ResumeLayout(false);
            this.tpGroup.ResumeLayout(false);
            this.tpRecent.ResumeLayout(false);
            this.cmsGroupRight.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Public so owning forms can fill the roster tree and read its nodes, which the hover
        /// handlers cast to RosterNode.
        /// </summary>
        public agsXMPP.ui.roster.RosterControl rosterControl;
        /// <summary>
        /// Delay timer between a hide request and the popup actually closing; the hover handlers
        /// start it and its tick stops it.
        /// </summary>
        private System.Windows.Forms.Timer timerDisPDetails;
        public System.Windows.Forms.TreeView tvRecent;
        public CC.UI.Misc.tabControl tcUserList;
        public System.Windows.Forms.TabPage tpLinkMan;
        public System.Windows.Forms.TabPage tpGroup;
        public System.Windows.Forms.TabPage tpRecent;
        /// <summary>
        /// Items are listViewItem instances whose Value is a BusinessDistrict; the click and leave
        /// handlers cast them that way.
        /// </summary>
        public System.Windows.Forms.ListView lvGroup;
        private System.Windows.Forms.ImageList imageList1;
        public GroupPanel groupPanel1;
        private System.Windows.Forms.ContextMenuStrip cmsGroupRight;
        private System.Windows.Forms.ToolStripMenuItem tsmSendGroupMsg;
        private System.Windows.Forms.ToolStripMenuItem tmsLooKGroupInfo;
        private System.Windows.Forms.ToolStripMenuItem tsmGroupMsgSet;
        private System.Windows.Forms.ToolStripMenuItem tsmGroupMsgShield;
        private System.Windows.Forms.ToolStripMenuItem tsmGroupMsgNoShield;
        private System.Windows.Forms.ToolStripMenuItem tsmLogoutGroup;
    }
}
