// Stands in for the agsXMPP library (the maker's customised build): the roster query and its items,
// with the maker's extra attributes.
using agsXMPP.Xml.Dom;
using agsXMPP.protocol.Base;

namespace agsXMPP.protocol.iq.roster
{
    public enum SubscriptionType { none, to, from, both, remove }

    public class Roster : Element
    {
        public Roster()
        {
            TagName = "query";
            Namespace = Namespaces.IQ_ROSTER;
        }

        public RosterItem[] GetRoster() { return SelectElements<RosterItem>().ToArray(); }
    }

    public class RosterItem : Element
    {
        public RosterItem()
        {
            TagName = "item";
            Namespace = Namespaces.IQ_ROSTER;
        }

        public Jid Jid { get => GetAttributeJid("jid"); set => SetAttribute("jid", value); }

        public string Name { get => GetAttribute("name"); set => SetAttribute("name", value); }

        public SubscriptionType Subscription { get => GetAttributeEnum<SubscriptionType>("subscription"); set => SetAttribute("subscription", value.ToString()); }

        /// <summary>The account name; the Jid's user when the server sent none.</summary>
        public string UserName
        {
            get => GetAttribute("username") ?? (Jid == null ? null : Jid.User);
            set => SetAttribute("username", value);
        }

        public string Header { get => GetAttribute("header"); set => SetAttribute("header", value); }

        public string HeaderNum { get => GetAttribute("headernum"); set => SetAttribute("headernum", value); }

        public string UserId { get => GetAttribute("userid"); set => SetAttribute("userid", value); }

        public string OnLine { get => GetAttribute("online"); set => SetAttribute("online", value); }

        public string FType { get => GetAttribute("ftype"); set => SetAttribute("ftype", value); }

        public string Alias { get => GetAttribute("alias"); set => SetAttribute("alias", value); }

        public string IsValidate { get => GetAttribute("isvalidate"); set => SetAttribute("isvalidate", value); }

        public string UserType { get => GetAttribute("usertype"); set => SetAttribute("usertype", value); }

        public string IsShield { get => GetAttribute("isshield"); set => SetAttribute("isshield", value); }

        public ElementList<Group> GetGroups() { return new ElementList<Group>(SelectElements<Group>()); }

        public void AddGroup(string name) { AddChild(new Group { Name = name }); }

        public void AddGroup(string name, string id, string orderId, string groupType)
        {
            AddChild(new Group { Name = name, Id = id, OrderId = orderId, GroupType = groupType });
        }

        public void RemoveGroup(string name)
        {
            foreach (Group g in SelectElements<Group>())
                if (g.Name == name) RemoveChild(g);
        }
    }
}
