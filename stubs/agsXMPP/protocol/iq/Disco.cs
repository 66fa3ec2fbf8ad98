// Stands in for the agsXMPP library (the maker's customised build): service discovery (disco#info,
// disco#items) and the DiscoManager that asks for them.
using agsXMPP.Xml.Dom;
using agsXMPP.protocol.client;

namespace agsXMPP.protocol.iq.disco
{
    public class DiscoInfo : Element
    {
        public DiscoInfo()
        {
            TagName = "query";
            Namespace = Namespaces.DISCO_INFO;
        }

        public void AddIdentity(DiscoIdentity identity) { AddChild(identity); }

        public void AddFeature(DiscoFeature feature) { AddChild(feature); }

        public bool HasFeature(string var) { return SelectElements<DiscoFeature>().Exists(f => f.Var == var); }
    }

    public class DiscoIdentity : Element
    {
        public DiscoIdentity()
        {
            TagName = "identity";
            Namespace = Namespaces.DISCO_INFO;
        }

        public DiscoIdentity(string type, string name, string category) : this()
        {
            SetAttribute("category", category);
            SetAttribute("type", type);
            SetAttribute("name", name);
        }
    }

    public class DiscoFeature : Element
    {
        public DiscoFeature()
        {
            TagName = "feature";
            Namespace = Namespaces.DISCO_INFO;
        }

        public DiscoFeature(string var) : this() { Var = var; }

        public string Var { get => GetAttribute("var"); set => SetAttribute("var", value); }
    }

    public class DiscoItems : Element
    {
        public DiscoItems()
        {
            TagName = "query";
            Namespace = Namespaces.DISCO_ITEMS;
        }

        public DiscoItem[] GetDiscoItems() { return SelectElements<DiscoItem>().ToArray(); }
    }

    public class DiscoItem : Element
    {
        public DiscoItem()
        {
            TagName = "item";
            Namespace = Namespaces.DISCO_ITEMS;
        }

        public Jid Jid { get => GetAttributeJid("jid"); set => SetAttribute("jid", value); }
    }

    public class DiscoManager
    {
        private readonly XmppClientConnection connection;

        public DiscoManager(XmppClientConnection connection) { this.connection = connection; }

        public void DiscoverItems(Jid to, IqCB cb, object data) { Ask(new DiscoItems(), to, cb, data); }

        public void DiscoverInformation(Jid to, IqCB cb, object data) { Ask(new DiscoInfo(), to, cb, data); }

        private void Ask(Element query, Jid to, IqCB cb, object data)
        {
            IQ iq = new IQ(IqType.get) { To = to, Query = query };
            connection.IqGrabber.SendIq(iq, cb, data);
        }
    }
}
