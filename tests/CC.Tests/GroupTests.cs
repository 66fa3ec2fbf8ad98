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
            public readonly XmppClientConnection Conn = new XmppClientConnection();
            public readonly List<Message> Got = new List<Message>();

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

            public Message Wait(Func<Message, bool> match)
            {
                Client.Until(() => { lock (Got) return Got.Any(match); });
                lock (Got) return Got.First(match);
            }

            public void Dispose()
            {
                Conn.Close();
            }
        }

        static Client LoggedIn(string user)
        {
            Client c = new Client();
            c.Login(user, "123456");
            Client.Until(() => c.Ui(() => Client.Field<FriendList>(c.Form, "friendList1").lvGroup.Items.Count > 0));
            return c;
        }

        static FriendList Friends(Client c)
        {
            return c.Ui(() => Client.Field<FriendList>(c.Form, "friendList1"));
        }

        /// <summary>Selects the group's row as a click would.</summary>
        static void Select(Client c, string groupId)
        {
            c.Ui(() =>
            {
                Friends(c).tcUserList.SelectedTab = Friends(c).tpGroup;
                ListView lv = Friends(c).lvGroup;
                foreach (ListViewItem i in lv.Items)
                    i.Selected = ((CC.Common.Model.BusinessDistrict)((listViewItem)i).Value).Id == groupId;
            });
        }

        /// <summary>Double-clicks the group's row; returns its window once the details have come.</summary>
        static frmGroupSendMsg Open(Client c, string groupId)
        {
            Select(c, groupId);
            c.Ui(() => Client.Call(Friends(c), "lvGroup_MouseDoubleClick", Friends(c).lvGroup, new MouseEventArgs(MouseButtons.Left, 2, 10, 10, 0)));
            frmGroupSendMsg f = c.Ui(() => (frmGroupSendMsg)Control.FromHandle((IntPtr)Util.GroupChatForms[groupId]));
            Client.Until(() => c.Ui(() => f.Visible && Client.Field<ListView>(f, "lvFriendList").Items.Count > 0));
            return f;
        }

        static Message GroupMessage(string groupId, string body)
        {
            return new Message
            {
                Type = MessageType.groupchat, To = new Jid(groupId + "@127.0.0.1"), Body = body, MsgType = "14", SendDate = DateTime.Now.ToString(),
                face = "", FontName = "Arial|255|0|0|255|9.75|0|0|1|",
            };
        }

        [Fact]
        public void J40DoubleClickOpensTheGroupWindowOnce()
        {
            using (Client c = LoggedIn("alice"))
            {
                frmGroupSendMsg f = Open(c, "9001");
                c.Ui(() => Client.Call(Friends(c), "lvGroup_MouseDoubleClick", Friends(c).lvGroup, new MouseEventArgs(MouseButtons.Left, 2, 10, 10, 0)));

                Assert.Equal(1, c.Ui(() => Application.OpenForms.OfType<frmGroupSendMsg>().Count()));
                Assert.Equal("五金商圈(80001)", c.Ui(() => f.Text));
                Assert.Equal("商圈成员(1/3)", c.Ui(() => Client.Field<Label>(f, "lblGroupCount").Text));
                Assert.Equal(new[] { "爱丽丝(激活者)", "鲍勃", "卡萝尔" }, c.Ui(() => Client.Field<ListView>(f, "lvFriendList").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray()));
                lock (c.Log)
                    Assert.Single(c.Log, l => l != null && l.Contains("xmpp <- alice") && l.Contains("type=\"get\">9001<query xmlns=\"cc:iq:businessdistrict\""));

                c.Ui(() => f.Close());
                Assert.False(Util.GroupChatForms.ContainsKey("9001"));
            }
        }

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
                DataTable log = new CC.Common.MessageLog(Application.StartupPath, "alice").GroupLog("9001").Tables[0];
                Assert.Contains(log.Rows.Cast<DataRow>(), r => r["message"].ToString() == "hello circle" && r["messtype"].ToString() == "14");
            }
        }

        [Fact]
        public void J42MessageArrivesInTheOpenWindowAndAsUnreadWhenClosed()
        {
            using (Client c = LoggedIn("alice"))
            using (Member bob = new Member("bob"))
            {
                frmGroupSendMsg f = Open(c, "9001");
                bob.Conn.Send(GroupMessage("9001", "from bob"));
                Client.Until(() => c.Ui(() => f.RTBRecord.Text.Contains("from bob")));
                Assert.Contains("鲍勃(", c.Ui(() => f.RTBRecord.Text));

                c.Ui(() => f.Close());
                bob.Conn.Send(GroupMessage("9001", "while closed"));
                Client.Until(() => CC.code.FormAccess.NoReadMsg.ContainsKey("9001|group"));

                c.Ui(() => c.Form.ShowForm());
                frmGroupSendMsg g = c.Ui(() => (frmGroupSendMsg)Control.FromHandle((IntPtr)Util.GroupChatForms["9001"]));
                Client.Until(() => c.Ui(() => g.Visible));
                Assert.Contains("while closed", c.Ui(() => g.RTBRecord.Text));
                Assert.False(CC.code.FormAccess.NoReadMsg.ContainsKey("9001|group"));
            }
        }
    }
}
