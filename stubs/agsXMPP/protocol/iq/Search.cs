// Stands in for the agsXMPP library (the maker's customised build): the search query, carrying an
// x:data form (or, in old-style replies, search items).
using agsXMPP.Xml.Dom;
using agsXMPP.protocol.client;

namespace agsXMPP.protocol.iq.search
{
    public class Search : Element
    {
        public Search()
        {
            TagName = "query";
            Namespace = Namespaces.IQ_SEARCH;
        }

        public x.data.Data Data { get => SelectSingleElement<x.data.Data>(); set => ReplaceChild(typeof(x.data.Data), value); }

        public SearchItem[] GetItems() { return SelectElements<SearchItem>().ToArray(); }
    }

    public class SearchItem : Element
    {
        public SearchItem()
        {
            TagName = "item";
            Namespace = Namespaces.IQ_SEARCH;
        }

        public Jid Jid { get => GetAttributeJid("jid"); set => SetAttribute("jid", value); }

        public string Firstname { get => GetTag("firstname"); set => SetTag("firstname", value); }

        public string Lastname { get => GetTag("lastname"); set => SetTag("lastname", value); }

        public string Nickname { get => GetTag("nickname"); set => SetTag("nickname", value); }

        public string Email { get => GetTag("email"); set => SetTag("email", value); }
    }

    public class SearchIq : IQ
    {
        public SearchIq() { AddChild(new Search()); }

        public SearchIq(IqType type) : this() { Type = type; }

        public new Search Query => SelectSingleElement<Search>();
    }
}
