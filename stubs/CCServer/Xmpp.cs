// Stands in for the product's server: the XMPP side. It speaks the XML that stubs/agsXMPP writes
// and reads (wire format atop stubs/agsXMPP/XmppClientConnection.cs), parsing and building every
// stanza with that library's classes: log in, roster, presence routing, one-to-one and group
// messages (kept as offline messages for users not logged in), and a forced logout of the older
// connection when a user logs in twice. The IQ requests are answered in Requests.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using agsXMPP;
using agsXMPP.Xml;
using agsXMPP.Xml.Dom;
using agsXMPP.protocol.client;
using agsXMPP.protocol.iq.auth;
using agsXMPP.protocol.iq.roster;

namespace CCServer
{
    public class Session
    {
        public TcpClient Tcp;
        public Account Account;
        // The status friends see in roster items: 1-6 online, 7 invisible, 0 offline.
        public string Status = "0";
        // The names listed in the user's last presence.
        public List<string> Listeners = new List<string>();
        readonly object sendLock = new object();

        public string Name { get { return Account == null ? "?" : Account.Name; } }

        public void Send(Element e) { Send(e.ToString()); }

        public void Send(string xml)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(xml);
            try
            {
                lock (sendLock) Tcp.GetStream().Write(bytes, 0, bytes.Length);
                Program.Log("xmpp -> " + Name, xml);
            }
            catch (Exception ex)
            {
                Program.Log("xmpp -> " + Name, "not sent: " + ex.Message);
            }
        }
    }

    public static partial class Xmpp
    {
        public static readonly Dictionary<string, Session> Online = new Dictionary<string, Session>();
        static int lastId;

        public static void Start(string address, int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Parse(address), port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(new Session { Tcp = client })) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        static void Serve(Session s)
        {
            try
            {
                StreamParser parser = new StreamParser(s.Tcp.GetStream());
                parser.ReadStreamStart();
                s.Send("<?xml version='1.0'?><stream:stream from=\"" + Program.Address + "\" id=\"" + NewId()
                    + "\" xmlns=\"" + Namespaces.CLIENT + "\" xmlns:stream=\"" + Namespaces.STREAM + "\" version=\"1.0\">");
                for (Element e = parser.ReadStanza(); e != null; e = parser.ReadStanza())
                {
                    Program.Log("xmpp <- " + s.Name, e.ToString());
                    try
                    {
                        lock (Store.Lock) Handle(s, e);
                    }
                    catch (Exception ex)
                    {
                        Program.Log("xmpp " + s.Name, "request failed: " + ex.Message);
                    }
                }
                s.Send("</stream:stream>");
            }
            catch (Exception ex)
            {
                Program.Log("xmpp " + s.Name, ex.GetType().Name + ": " + ex.Message);
            }
            s.Tcp.Close();
            lock (Store.Lock) Leave(s);
        }

        static void Handle(Session s, Element e)
        {
            IQ iq = e as IQ;
            if (iq != null && iq.Query is Auth)
                Login(s, iq);
            else if (s.Account == null)
                return;
            else if (iq != null)
                Requests.Handle(s, iq);
            else if (e is Presence)
                OnPresence(s, (Presence)e);
            else if (e is Message)
                OnMessage(s, (Message)e);
        }

        // Ids of stanzas the server starts, apart from the client's own "cc_" ids.
        public static string NewId() { return "srv_" + Interlocked.Increment(ref lastId); }

        public static Jid JidOf(string user) { return new Jid(user, Program.Address, "CC"); }

        public static Auth AuthOf(Account a)
        {
            return new Auth { Username = a.Name, UserId = a.UserId, Header = a.Header, TrueName = a.TrueName, Sex = a.Sex, IsSig = a.IsSig, Signatures = a.Signatures, SetupInfo = a.SetupInfo };
        }

        public static string StatusOf(string user)
        {
            Session s;
            return Online.TryGetValue(user, out s) ? s.Status : "0";
        }

        public static RosterItem ItemOf(Account owner, Friend f)
        {
            Account a = Store.Accounts[f.User];
            ContactGroup g = owner.Group(f.GroupId) ?? new ContactGroup { Id = f.GroupId, OrderId = "0", Name = "未分组" };
            RosterItem ri = new RosterItem
            {
                Jid = new Jid(a.Name, Program.Address, null), Name = a.Name, UserName = a.Name, Subscription = SubscriptionType.both,
                UserId = a.UserId, Header = a.Header, HeaderNum = a.Header, OnLine = StatusOf(a.Name), FType = g.Id == "81" ? "0" : "1",
                Alias = f.Alias, IsValidate = a.IsValidate, UserType = "0",
            };
            ri.AddGroup(g.Name, g.Id, g.OrderId, g.GroupType);
            return ri;
        }

        /// <summary>Sends to the user when logged in, otherwise keeps it for the next login.</summary>
        public static void Deliver(string user, Element e)
        {
            Session s;
            if (Online.TryGetValue(user, out s)) s.Send(e);
            else
            {
                Store.Keep(user, e);
                Program.Log("xmpp kept for " + user, e.ToString());
            }
        }

        public static T Copy<T>(T e) where T : Element
        {
            Document d = new Document();
            d.LoadXml(e.ToString());
            return (T)d.RootElement;
        }

        // The password arrives DES-encoded.
        static void Login(Session s, IQ iq)
        {
            Auth q = (Auth)iq.Query;
            Account a;
            string password;
            try { password = Web.Common.Encrypt.DES.Decode(q.Password); }
            catch (Exception) { password = null; }
            if (s.Account != null || q.Username == null || !Store.Accounts.TryGetValue(q.Username, out a) || a.Password != password)
            {
                s.Send(new IQ(IqType.error) { Id = iq.Id });
                return;
            }
            Session old;
            if (Online.TryGetValue(a.Name, out old))
            {
                old.Send(new IQ(IqType.set) { Id = NewId(), To = JidOf(a.Name) });
                old.Send("</stream:stream>");
                old.Account = null;
                // The old socket may be gone already (closed, not yet left).
                try { old.Tcp.Client.Shutdown(SocketShutdown.Send); }
                catch (Exception) { }
            }
            s.Account = a;
            Online[a.Name] = s;
            s.Send(new IQ(IqType.result) { Id = iq.Id, To = JidOf(a.Name), Query = AuthOf(a) });
        }

        static void Leave(Session s)
        {
            Session current;
            if (s.Account == null || !Online.TryGetValue(s.Account.Name, out current) || current != s) return;
            Online.Remove(s.Account.Name);
            if (s.Status != "0") Route(s, PresenceType.unavailable, null);
            s.Status = "0";
        }

        // The client lists the recipients in the presence's text ("a|b|"); the server adds everyone
        // who has the user among their friends.
        static void OnPresence(Session s, Presence p)
        {
            if (p.Value != null)
                s.Listeners = p.Value.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            PresenceType type = p.Type == PresenceType.unsubscribe ? PresenceType.unavailable : p.Type;
            switch (type)
            {
                case PresenceType.unavailable: s.Status = "0"; break;
                case PresenceType.invisible: s.Status = "7"; break;
                case PresenceType.busy: s.Status = "2"; break;
                case PresenceType.xa: s.Status = "3"; break;
                case PresenceType.dnd: s.Status = "4"; break;
                case PresenceType.away: s.Status = "5"; break;
                case PresenceType.chat: s.Status = "6"; break;
                default: s.Status = "1"; break;
            }
            Route(s, type, p.Status);
        }

        static void Route(Session s, PresenceType type, string status)
        {
            string me = s.Account.Name;
            IEnumerable<string> to = s.Listeners.Concat(Store.Accounts.Values.Where(a => a.Friend(me) != null).Select(a => a.Name));
            foreach (string user in to.Distinct())
            {
                Session r;
                if (user != me && Online.TryGetValue(user, out r))
                    r.Send(new Presence { Type = type, From = JidOf(me), To = JidOf(user), Status = status });
            }
        }

        static void OnMessage(Session s, Message m)
        {
            if (m.Type == MessageType.offline_msg || (m.Type == MessageType.chat && m.To == null))
            {
                foreach (Element e in Store.TakeOffline(s.Account.Name)) s.Send(e);
                return;
            }
            if (m.To == null) return;
            m.From = JidOf(s.Account.Name);
            m.auth = AuthOf(s.Account);
            if (m.Type == MessageType.groupchat)
            {
                District d = Store.FindDistrict(m.To.User);
                if (d == null || d.Member(s.Account.Name) == null) return;
                m.From = new Jid(d.Id, Program.Address, null);
                foreach (Member x in d.Members)
                    if (x.User != s.Account.Name && x.IsShield != "1")
                    {
                        Message c = Copy(m);
                        c.To = JidOf(x.User);
                        Deliver(x.User, c);
                    }
                return;
            }
            Account to = Store.Find(m.To.User);
            if (to == null) return;
            m.To = JidOf(to.Name);
            if (!Online.ContainsKey(to.Name) && m.Type == MessageType.chat) m.Type = MessageType.offline;
            Deliver(to.Name, m);
        }
    }
}
