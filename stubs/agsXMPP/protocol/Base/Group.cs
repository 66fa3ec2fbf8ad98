// Stands in for the agsXMPP library (the maker's customised build): a roster item's group,
// <group id="" orderid="" grouptype="">Name</group>.
using agsXMPP.Xml.Dom;

namespace agsXMPP.protocol.Base
{
    public class Group : Element
    {
        public Group()
        {
            TagName = "group";
            Namespace = Namespaces.IQ_ROSTER;
        }

        public string Name { get => Value; set => Value = value; }

        public string Id { get => GetAttribute("id"); set => SetAttribute("id", value); }

        public string OrderId { get => GetAttribute("orderid"); set => SetAttribute("orderid", value); }

        public string GroupType { get => GetAttribute("grouptype"); set => SetAttribute("grouptype", value); }
    }
}
