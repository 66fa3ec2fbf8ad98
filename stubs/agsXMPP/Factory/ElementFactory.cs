// Stands in for the agsXMPP library (the maker's customised build): maps tag + namespace to the
// protocol classes, so parsed XML comes back as typed IQ, Message, Auth, Vcard, ... instances.
using System;
using System.Collections.Generic;
using agsXMPP.Xml.Dom;

namespace agsXMPP.Factory
{
    public static class ElementFactory
    {
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        static ElementFactory()
        {
            AddElementType("iq", Namespaces.CLIENT, typeof(protocol.client.IQ));
            AddElementType("message", Namespaces.CLIENT, typeof(protocol.client.Message));
            AddElementType("presence", Namespaces.CLIENT, typeof(protocol.client.Presence));
            AddElementType("query", Namespaces.IQ_AUTH, typeof(protocol.iq.auth.Auth));
            AddElementType("query", Namespaces.IQ_REGISTER, typeof(protocol.iq.register.Register));
            AddElementType("query", Namespaces.IQ_ROSTER, typeof(protocol.iq.roster.Roster));
            AddElementType("item", Namespaces.IQ_ROSTER, typeof(protocol.iq.roster.RosterItem));
            AddElementType("group", Namespaces.IQ_ROSTER, typeof(protocol.Base.Group));
            AddElementType("vCard", Namespaces.VCARD, typeof(protocol.iq.vcard.Vcard));
            AddElementType("query", Namespaces.IQ_SEARCH, typeof(protocol.iq.search.Search));
            AddElementType("item", Namespaces.IQ_SEARCH, typeof(protocol.iq.search.SearchItem));
            AddElementType("x", Namespaces.X_DATA, typeof(protocol.x.data.Data));
            AddElementType("field", Namespaces.X_DATA, typeof(protocol.x.data.Field));
            AddElementType("reported", Namespaces.X_DATA, typeof(protocol.x.data.Reported));
            AddElementType("item", Namespaces.X_DATA, typeof(protocol.x.data.Item));
            AddElementType("query", Namespaces.DISCO_INFO, typeof(protocol.iq.disco.DiscoInfo));
            AddElementType("identity", Namespaces.DISCO_INFO, typeof(protocol.iq.disco.DiscoIdentity));
            AddElementType("feature", Namespaces.DISCO_INFO, typeof(protocol.iq.disco.DiscoFeature));
            AddElementType("query", Namespaces.DISCO_ITEMS, typeof(protocol.iq.disco.DiscoItems));
            AddElementType("item", Namespaces.DISCO_ITEMS, typeof(protocol.iq.disco.DiscoItem));
            AddElementType("query", Namespaces.BUSINESSDISTRICT, typeof(protocol.iq.businessdistrict.BusinessDistrict));
            AddElementType("district", Namespaces.BUSINESSDISTRICT, typeof(protocol.iq.businessdistrict.BusinessDistrictItem));
            AddElementType("query", Namespaces.REREPLEASE, typeof(protocol.iq.rereplease.Rereplease));
            AddElementType("agent", Namespaces.IQ_AGENTS, typeof(protocol.iq.agent.Agent));
            AddElementType("service", Namespaces.IQ_BROWSE, typeof(protocol.iq.browse.Service));
            AddElementType("si", Namespaces.SI, typeof(protocol.extensions.si.SI));
        }

        private static string Key(string tag, string ns) { return tag + " " + (ns ?? ""); }

        public static void AddElementType(string tag, string ns, Type type)
        {
            lock (types) types[Key(tag, ns)] = type;
        }

        /// <summary>A new, empty instance of the class registered for tag + ns (plain Element if none).</summary>
        public static Element GetElement(string tag, string ns)
        {
            Type t;
            lock (types) types.TryGetValue(Key(tag, ns), out t);
            Element e = t == null ? new Element() : (Element)Activator.CreateInstance(t);
            e.Reset(tag, string.IsNullOrEmpty(ns) ? null : ns);
            return e;
        }
    }
}

namespace agsXMPP
{
    /// <summary>The namespaces on the wire.</summary>
    public static class Namespaces
    {
        public const string CLIENT = "jabber:client";
        public const string STREAM = "http://etherx.jabber.org/streams";
        public const string IQ_AUTH = "jabber:iq:auth";
        public const string IQ_REGISTER = "jabber:iq:register";
        public const string IQ_ROSTER = "jabber:iq:roster";
        public const string IQ_SEARCH = "jabber:iq:search";
        public const string IQ_AGENTS = "jabber:iq:agents";
        public const string IQ_BROWSE = "jabber:iq:browse";
        public const string VCARD = "vcard-temp";
        public const string X_DATA = "jabber:x:data";
        public const string DISCO_INFO = "http://jabber.org/protocol/disco#info";
        public const string DISCO_ITEMS = "http://jabber.org/protocol/disco#items";
        public const string SI = "http://jabber.org/protocol/si";
        public const string BUSINESSDISTRICT = "cc:iq:businessdistrict";
        public const string REREPLEASE = "cc:iq:rereplease";
    }
}
