// Stands in for the agsXMPP library (the maker's customised build): the three stanzas with the
// maker's extra fields and enum members. Wire format: see the comment atop XmppClientConnection.cs.
using System;
using System.Threading;
using agsXMPP.Xml.Dom;
using agsXMPP.protocol.iq.auth;
using agsXMPP.protocol.iq.rereplease;
using agsXMPP.protocol.iq.roster;
using agsXMPP.protocol.iq.vcard;

namespace agsXMPP.protocol.client
{
    public delegate void IqHandler(object sender, IQ iq);
    public delegate void MessageHandler(object sender, Message msg);
    public delegate void PresenceHandler(object sender, Presence pres);

    public enum IqType { get = 0, set = 1, result = 2, error = 3, delete = 4, update = 5, apply = 6, rereleaseSale = 7, rereleaseBuy = 8 }

    public enum MessageType { normal, error, chat, groupchat, system, offline, offline_msg, roster }

    public enum PresenceType { available, unavailable, invisible, unsubscribe, xa, dnd, away, chat, busy, eat }

    /// <summary>A stanza: to, from, type and id attributes.</summary>
    public class Stanza : Element
    {
        public Jid To { get => GetAttributeJid("to"); set => SetAttribute("to", value); }

        public Jid From { get => GetAttributeJid("from"); set => SetAttribute("from", value); }

        public string Id { get => GetAttribute("id"); set => SetAttribute("id", value); }
    }

    public class IQ : Stanza
    {
        private static int lastId;

        public IQ()
        {
            TagName = "iq";
            Namespace = Namespaces.CLIENT;
            Id = "cc_" + Interlocked.Increment(ref lastId);
            Type = IqType.get;
        }

        public IQ(IqType type) : this() { Type = type; }

        /// <summary>On the wire: the member name, or the number for values without a name ("13").</summary>
        public IqType Type { get => GetAttributeEnum<IqType>("type"); set => SetAttribute("type", value.ToString()); }

        /// <summary>The first child element.</summary>
        public Element Query
        {
            // Returns the first child whatever its tag, and the setter removes that first child;
            // agsXMPP's own IQ looks up the child named query instead.
            get => ChildNodes.Count > 0 ? ChildNodes[0] : null;
            set
            {
                Element q = Query;
                if (q != null) RemoveChild(q);
                if (value != null) AddChild(value);
            }
        }

        public Vcard Vcard => SelectSingleElement<Vcard>();

        public Rereplease Rereplease => SelectSingleElement<Rereplease>();
    }

    public class Message : Stanza
    {
        public Message()
        {
            TagName = "message";
            Namespace = Namespaces.CLIENT;
        }

        public MessageType Type { get => GetAttributeEnum<MessageType>("type"); set => SetAttribute("type", value.ToString()); }

        public string Body { get => GetTag("body"); set => SetTag("body", value); }

        /// <summary>The sender's identity and profile.</summary>
        public Auth auth { get => SelectSingleElement<Auth>(); set => ReplaceChild(typeof(Auth), value); }

        /// <summary>The friend a "roster" message announces.</summary>
        public RosterItem rosterItem { get => SelectSingleElement<RosterItem>(); set => ReplaceChild(typeof(RosterItem), value); }

        public string MsgType { get => GetTag("msgtype"); set => SetTag("msgtype", value); }

        public string face { get => GetTag("face"); set => SetTag("face", value); }

        public string SendDate { get => GetTag("senddate"); set => SetTag("senddate", value); }

        public string FontName { get => GetTag("fontname"); set => SetTag("fontname", value); }

        public string SenderId { get => GetTag("senderid"); set => SetTag("senderid", value); }

        public string SendHead { get => GetTag("sendhead"); set => SetTag("sendhead", value); }

        public string OnLine { get => GetTag("online"); set => SetTag("online", value); }

        public string ReceverId { get => GetTag("receverid"); set => SetTag("receverid", value); }

        public string SetupInfo { get => GetTag("setupinfo"); set => SetTag("setupinfo", value); }
    }

    public class Presence : Stanza
    {
        public Presence()
        {
            TagName = "presence";
            Namespace = Namespaces.CLIENT;
        }

        /// <summary>
        /// Writes "available" into the type attribute, whereas agsXMPP removes the type attribute
        /// for available presence, as XMPP expects.
        /// </summary>
        public PresenceType Type { get => GetAttributeEnum<PresenceType>("type"); set => SetAttribute("type", value.ToString()); }

        public string Status { get => GetTag("status"); set => SetTag("status", value); }
    }
}
