// Stands in for the agsXMPP library (the maker's customised build): the client connection.
//
// WIRE FORMAT (shared with the stand-in server; UTF-8 XML over TCP, no TLS, no SASL):
// - Stream open: client sends <?xml version='1.0'?><stream:stream to="SERVER" xmlns="jabber:client"
//   xmlns:stream="http://etherx.jabber.org/streams" version="1.0">; the server answers with its own
//   <stream:stream from="SERVER" id="..." ...>. Close: either side sends </stream:stream>, then the
//   socket is closed. A lost socket (EOF inside the stream, I/O error) is OnSocketError, a closed
//   stream OnClose.
// - Login: <iq type="set" id="ID"><query xmlns="jabber:iq:auth"><username/><password/><resource/>
//   </query></iq>, password DES-encoded as the client holds it. Success: <iq type="result" id="ID">
//   with a jabber:iq:auth query carrying the profile: <username/><userid/><header/><truename/><sex/>
//   <issig/><signatures/><setupinfo/>. Failure: <iq type="error" id="ID"/> (OnAuthError).
// - Password change (logged in): <iq type="set" id="ID"><query xmlns="jabber:iq:register"><username/>
//   <oldpassword/><password/></query></iq>, both DES-encoded; <iq type="result"/>, or type="error"
//   when the old password is wrong.
// - Roster: at login, before raising OnLogin, the library sends <iq type="get"><query xmlns="jabber:iq:roster"/></iq>;
//   a result raises OnRosterStart, the items, OnRosterEnd; an <iq type="set"> roster push raises only
//   the items. Item: <item jid name subscription username header headernum userid online ftype alias
//   isvalidate usertype isshield><group id orderid grouptype>NAME</group></item>.
// - Naming rule for the maker's fields: the property name in lower case (MsgType -> msgtype,
//   SigNatures -> signatures); as child elements on Message, Auth, Vcard, Rereplease and
//   BusinessDistrict (groupname, groupnum), as attributes on RosterItem, Group, BusinessDistrictItem
//   (<district .../> in cc:iq:businessdistrict) and x:data Field (min, max, groupid). Message.auth is an
//   embedded jabber:iq:auth query, Message.rosterItem an embedded jabber:iq:roster item.
//   Namespaces: cc:iq:businessdistrict, cc:iq:rereplease, vcard-temp (<vCard>), jabber:iq:search,
//   jabber:x:data, disco#info/#items (see Namespaces in Factory/ElementFactory.cs).
// - Value (an element's own text) is written as text before its child elements:
//   <iq type="get" id="cc_7">12<vCard xmlns="vcard-temp"/></iq>, <presence type="away"><status>2</status>
//   a|b|</presence>. Whitespace-only text is kept only in an element without child elements.
// - type attribute: the enum member name (iq: get set result error delete update apply rereleaseSale
//   rereleaseBuy; message: normal error chat groupchat system offline offline_msg roster; presence:
//   available unavailable invisible unsubscribe xa dnd away chat busy eat), a number for IqType values
//   without a name (type="13", "14", "16"). Absent: get / normal / available. Every stanza the library
//   writes has it.
// - x:data field types: hidden jid-single list-single text-single text-multi (both enum spellings).
// - Picture socket (FileClientConnection, FilePort): frames described in image/ImageMsg.cs.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using agsXMPP.Xml;
using agsXMPP.Xml.Dom;
using agsXMPP.net;
using agsXMPP.protocol.client;
using agsXMPP.protocol.iq.auth;
using agsXMPP.protocol.iq.businessdistrict;
using agsXMPP.protocol.iq.disco;
using agsXMPP.protocol.iq.roster;

namespace agsXMPP
{
    public delegate void ObjectHandler(object sender);
    public delegate void XmlHandler(object sender, string xml);
    public delegate void ErrorHandler(object sender, Exception ex);
    public delegate void XmppElementHandler(object sender, Element e);
    public delegate void XmppConnectionStateHandler(object sender, XmppConnectionState state);
    public delegate void IqCB(object sender, IQ iq, object data);

    /// <summary>Every "logged in" name the client tests is the same value.</summary>
    public enum XmppConnectionState
    {
        Disconnected = 0,
        Connecting = 1,
        Connected = 9,
        Bound = 9,
        SessionStarted = 9,
        Streaming = 9,
        OnLine = 9,
    }

    public class Capabilities
    {
        public string Node { get; set; }
    }

    /// <summary>Sends IQs and hands each reply, matched by id whatever its type, to its callback.</summary>
    public class IqGrabber
    {
        private readonly XmppClientConnection connection;
        private readonly Dictionary<string, KeyValuePair<IqCB, object>> pending = new Dictionary<string, KeyValuePair<IqCB, object>>();

        public IqGrabber(XmppClientConnection connection) { this.connection = connection; }

        public void SendIq(IQ iq, IqCB cb, object data)
        {
            lock (pending) pending[iq.Id] = new KeyValuePair<IqCB, object>(cb, data);
            connection.Send(iq);
        }

        public void Remove(string id)
        {
            lock (pending) pending.Remove(id);
        }

        internal bool Handle(IQ iq)
        {
            KeyValuePair<IqCB, object> entry;
            lock (pending)
            {
                if (iq.Id == null || !pending.TryGetValue(iq.Id, out entry)) return false;
                pending.Remove(iq.Id);
            }
            if (entry.Key != null) entry.Key(connection, iq, entry.Value);
            return true;
        }
    }

    public class XmppClientConnection
    {
        public delegate void RosterHandler(object sender, RosterItem item);
        public delegate void RosterHandlers(object sender, RosterItem[] items);
        public delegate void BusinessDistrictHandler(object sender, BusinessDistrictItem item);
        public delegate void AgentHandler(object sender, protocol.iq.agent.Agent agent);

        private readonly object sendLock = new object();
        private NetworkStream stream;
        private string loginId;
        private SynchronizationContext uiContext;
        private int uiThread;

        public XmppClientConnection()
        {
            Port = 5222;
            Resource = "CC";
            IqGrabber = new IqGrabber(this);
        }

        public string Server { get; set; }
        public int Port { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Resource { get; set; }
        public int Priority { get; set; }
        public bool UseSSL { get; set; }
        public bool AutoResolveConnectServer { get; set; }
        public bool UseCompression { get; set; }
        public bool RegisterAccount { get; set; }
        public bool EnableCapabilities { get; set; }
        public string ClientVersion { get; set; }
        public SocketConnectionType SocketConnectionType { get; set; }
        public Capabilities Capabilities { get; } = new Capabilities();
        public DiscoInfo DiscoInfo { get; } = new DiscoInfo();
        public BaseSocket ClientSocket { get; } = new BaseSocket();
        public IqGrabber IqGrabber { get; private set; }
        public Jid MyJID { get; private set; }
        public XmppConnectionState XmppConnectionState { get; private set; }

        public event ObjectHandler OnLogin;
        public event ObjectHandler OnClose;
        public event ErrorHandler OnError;
        public event ErrorHandler OnSocketError;
        public event XmppElementHandler OnAuthError;
        public event XmppElementHandler OnStreamError;
        public event XmlHandler OnReadXml;
        public event XmlHandler OnWriteXml;
        public event BaseSocket.OnSocketDataHandler OnReadSocketData;
        public event BaseSocket.OnSocketDataHandler OnWriteSocketData;
        public event XmppConnectionStateHandler OnXmppConnectionStateChanged;
        public event sasl.SaslEventHandler OnSaslStart;
        public event ObjectHandler OnRosterStart;
        public event RosterHandler OnRosterItem;
        public event RosterHandlers OnRosterItems;
        public event ObjectHandler OnRosterEnd;
        public event ObjectHandler OnBusinessDistrictStart;
        public event BusinessDistrictHandler OnBusinessDistrictItem;
        public event ObjectHandler OnBusinessDistrictEnd;
        public event ObjectHandler OnAgentStart;
        public event AgentHandler OnAgentItem;
        public event ObjectHandler OnAgentEnd;
        public event PresenceHandler OnPresence;
        public event MessageHandler OnMessage;
        public event IqHandler OnIq;

        /// <summary>Connects and logs in on a background thread; an open connection is dropped first.</summary>
        public void Open()
        {
            TcpClient old = ClientSocket.Tcp;
            if (old != null) Drop(old);
            if (SynchronizationContext.Current != null)
            {
                uiContext = SynchronizationContext.Current;
                uiThread = Thread.CurrentThread.ManagedThreadId;
            }
            TcpClient tcp = new TcpClient();
            lock (this) ClientSocket.Tcp = tcp;
            SetState(XmppConnectionState.Connecting);
            new Thread(() => Run(tcp)) { IsBackground = true, Name = "xmpp" }.Start();
        }

        public void Close()
        {
            TcpClient tcp = ClientSocket.Tcp;
            if (tcp != null && Drop(tcp))
            {
                SetState(XmppConnectionState.Disconnected);
                OnClose?.Invoke(this);
            }
        }

        public void Send(Element e) { Send(e.ToString()); }

        /// <summary>Writes to the open socket; dropped when there is none (the reader reports a broken one).</summary>
        private void Send(string xml)
        {
            NetworkStream s = stream;
            if (s == null) return;
            byte[] bytes = Encoding.UTF8.GetBytes(xml);
            try
            {
                lock (sendLock) s.Write(bytes, 0, bytes.Length);
            }
            catch (Exception)
            {
                return;
            }
            OnOpenerThread(() =>
            {
                OnWriteXml?.Invoke(this, xml);
                OnWriteSocketData?.Invoke(this, bytes, bytes.Length);
            });
        }

        /// <summary>
        /// Runs an event raising on the thread that opened the connection (its SynchronizationContext),
        /// queued in order, so that a window re-making its handle meanwhile neither loses the event nor
        /// throws on the reader thread; here when there is no such thread or this is it.
        /// </summary>
        private void OnOpenerThread(Action raise)
        {
            SynchronizationContext ui = uiContext;
            if (ui == null || Thread.CurrentThread.ManagedThreadId == uiThread) raise();
            else ui.Post(o => raise(), null);
        }

        private void Run(TcpClient tcp)
        {
            try
            {
                tcp.Connect(Server, Port);
                lock (this)
                {
                    if (ClientSocket.Tcp != tcp) return;
                    stream = tcp.GetStream();
                }
                Send("<?xml version='1.0'?><stream:stream to=\"" + Element.Escape(Server) + "\" xmlns=\"" + Namespaces.CLIENT
                    + "\" xmlns:stream=\"" + Namespaces.STREAM + "\" version=\"1.0\">");
                StreamParser parser = new StreamParser(tcp.GetStream());
                parser.ReadStreamStart();
                IQ login = new IQ(IqType.set) { Query = new Auth { Username = Username, Password = Password, Resource = Resource } };
                loginId = login.Id;
                Send(login);
                Element e;
                while ((e = parser.ReadStanza()) != null)
                {
                    if (ClientSocket.Tcp != tcp) return;
                    Element read = e;
                    OnOpenerThread(() =>
                    {
                        if (ClientSocket.Tcp != tcp) return;
                        OnReadXml?.Invoke(this, read.ToString());
                        Dispatch(read, tcp);
                    });
                }
                OnOpenerThread(() =>
                {
                    if (Drop(tcp))
                    {
                        SetState(XmppConnectionState.Disconnected);
                        OnClose?.Invoke(this);
                    }
                });
            }
            catch (Exception ex)
            {
                OnOpenerThread(() =>
                {
                    if (Drop(tcp))
                    {
                        SetState(XmppConnectionState.Disconnected);
                        OnSocketError?.Invoke(this, ex);
                    }
                });
            }
        }

        /// <summary>Ends the stream and closes tcp if it is still the current connection; false if it was already dropped.</summary>
        private bool Drop(TcpClient tcp)
        {
            lock (this)
            {
                if (ClientSocket.Tcp != tcp) return false;
                Send("</stream:stream>");
                ClientSocket.Tcp = null;
                stream = null;
            }
            tcp.Close();
            return true;
        }

        private void SetState(XmppConnectionState state)
        {
            if (XmppConnectionState == state) return;
            XmppConnectionState = state;
            OnXmppConnectionStateChanged?.Invoke(this, state);
        }

        private void Dispatch(Element e, TcpClient tcp)
        {
            IQ iq = e as IQ;
            if (iq != null)
            {
                if (loginId != null && iq.Id == loginId)
                    LoginReply(iq, tcp);
                else if (IqGrabber.Handle(iq))
                    return;
                else if (iq.Query is Roster && (iq.Type == IqType.result || iq.Type == IqType.set))
                    RaiseRoster(((Roster)iq.Query).GetRoster(), iq.Type == IqType.result);
                else if (iq.Query is BusinessDistrict && iq.Type == IqType.result)
                {
                    OnBusinessDistrictStart?.Invoke(this);
                    foreach (BusinessDistrictItem item in ((BusinessDistrict)iq.Query).GetItems())
                        OnBusinessDistrictItem?.Invoke(this, item);
                    OnBusinessDistrictEnd?.Invoke(this);
                }
                else if (iq.Query is DiscoInfo && iq.Type == IqType.get)
                    Send(new IQ(IqType.result) { Id = iq.Id, To = iq.From, Query = DiscoInfo });
                else
                    OnIq?.Invoke(this, iq);
            }
            else if (e is Message)
                OnMessage?.Invoke(this, (Message)e);
            else if (e is Presence)
                OnPresence?.Invoke(this, (Presence)e);
            else if (e.TagName == "error" && e.Namespace == Namespaces.STREAM)
                OnStreamError?.Invoke(this, e);
        }

        private void LoginReply(IQ iq, TcpClient tcp)
        {
            loginId = null;
            if (iq.Type != IqType.result)
            {
                if (Drop(tcp))
                {
                    SetState(XmppConnectionState.Disconnected);
                    OnAuthError?.Invoke(this, iq);
                }
                return;
            }
            MyJID = new Jid(Username, Server, Resource);
            SetState(XmppConnectionState.Connected);
            Send(new IQ(IqType.get) { Query = new Roster() });
            OnLogin?.Invoke(iq);
        }

        /// <summary>
        /// On the thread that called Open (the UI thread, when it has one): OnRosterStart, one OnRosterItem
        /// per item, OnRosterEnd, in one go, so the client's single-item handler runs on its own thread and
        /// every item is in before OnRosterEnd. Without that thread: the same with the batch event OnRosterItems.
        /// A roster push (full false) raises only the items.
        /// </summary>
        private void RaiseRoster(RosterItem[] items, bool full)
        {
            if (uiContext != null && OnRosterItem != null)
                OnOpenerThread(() =>
                {
                    if (full) OnRosterStart?.Invoke(this);
                    foreach (RosterItem item in items) OnRosterItem?.Invoke(this, item);
                    if (full) OnRosterEnd?.Invoke(this);
                });
            else
            {
                if (full) OnRosterStart?.Invoke(this);
                OnRosterItems?.Invoke(this, items);
                if (full) OnRosterEnd?.Invoke(this);
            }
        }
    }
}
