// Stands in for the agsXMPP library (the maker's customised build): the maker's query for
// reposting buy/sell offers, one lower-case child element per property.
using agsXMPP.Xml.Dom;
using agsXMPP.protocol.client;

namespace agsXMPP.protocol.iq.rereplease
{
    public class Rereplease : Element
    {
        public Rereplease()
        {
            TagName = "query";
            Namespace = Namespaces.REREPLEASE;
        }

        public string Total { get => GetTag("total"); set => SetTag("total", value); }

        public string Sale { get => GetTag("sale"); set => SetTag("sale", value); }

        public string Buy { get => GetTag("buy"); set => SetTag("buy", value); }

        public string SalePage { get => GetTag("salepage"); set => SetTag("salepage", value); }

        public string SalePageSize { get => GetTag("salepagesize"); set => SetTag("salepagesize", value); }

        public string SaleId { get => GetTag("saleid"); set => SetTag("saleid", value); }

        public string BuyPage { get => GetTag("buypage"); set => SetTag("buypage", value); }

        public string BuyPageSize { get => GetTag("buypagesize"); set => SetTag("buypagesize", value); }
    }

    public class RerepleaseIq : IQ
    {
        public RerepleaseIq() { AddChild(new Rereplease()); }

        public new Rereplease Rereplease { get => base.Rereplease; set => ReplaceChild(typeof(Rereplease), value); }
    }
}
