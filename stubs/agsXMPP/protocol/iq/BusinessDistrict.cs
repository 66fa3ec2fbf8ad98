// Stands in for the agsXMPP library (the maker's customised build): the maker's "business
// district" (group) query. A list reply holds <district .../> items; a group's details reply holds
// <groupname/>, <groupnum/> and the members as roster items.
using agsXMPP.Xml.Dom;
using agsXMPP.protocol.client;
using agsXMPP.protocol.iq.roster;

namespace agsXMPP.protocol.iq.businessdistrict
{
    public enum SubscriptionType { none, remove }

    public class BusinessDistrict : Element
    {
        public BusinessDistrict()
        {
            TagName = "query";
            Namespace = Namespaces.BUSINESSDISTRICT;
        }

        public string GroupName { get => GetTag("groupname"); set => SetTag("groupname", value); }

        public string GroupNum { get => GetTag("groupnum"); set => SetTag("groupnum", value); }

        public RosterItem[] GetRoster() { return SelectElements<RosterItem>().ToArray(); }

        public BusinessDistrictItem[] GetItems() { return SelectElements<BusinessDistrictItem>().ToArray(); }
    }

    public class BusinessDistrictItem : Element
    {
        public BusinessDistrictItem()
        {
            TagName = "district";
            Namespace = Namespaces.BUSINESSDISTRICT;
        }

        public SubscriptionType Subscription { get => GetAttributeEnum<SubscriptionType>("subscription"); set => SetAttribute("subscription", value.ToString()); }

        public string GroupId { get => GetAttribute("groupid"); set => SetAttribute("groupid", value); }

        public string GroupNum { get => GetAttribute("groupnum"); set => SetAttribute("groupnum", value); }

        public string GroupName { get => GetAttribute("groupname"); set => SetAttribute("groupname", value); }

        public string IsManage { get => GetAttribute("ismanage"); set => SetAttribute("ismanage", value); }

        public string IsShield { get => GetAttribute("isshield"); set => SetAttribute("isshield", value); }

        public string OrderId { get => GetAttribute("orderid"); set => SetAttribute("orderid", value); }

        public string GroupType { get => GetAttribute("grouptype"); set => SetAttribute("grouptype", value); }

        public string AddTime { get => GetAttribute("addtime"); set => SetAttribute("addtime", value); }
    }

    public class BusinessDistrictIq : IQ
    {
        public BusinessDistrictIq(IqType type) : base(type) { AddChild(new BusinessDistrict()); }
    }
}
