// Stands in for the agsXMPP library (the maker's customised build): the vCard with the maker's
// profile and group fields, one lower-case child element per property; Value carries an id.
using System;
using System.Globalization;
using agsXMPP.Xml.Dom;
using agsXMPP.protocol.client;

namespace agsXMPP.protocol.iq.vcard
{
    public class Vcard : Element
    {
        public Vcard()
        {
            TagName = "vCard";
            Namespace = Namespaces.VCARD;
        }

        /// <summary>yyyy-MM-dd on the wire; DateTime.MinValue when absent.</summary>
        public DateTime Birthday
        {
            get
            {
                DateTime d;
                return DateTime.TryParseExact(GetTag("birthday"), "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out d) ? d : DateTime.MinValue;
            }
            set => SetTag("birthday", value.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
        }

        public string Fullname { get => GetTag("fullname"); set => SetTag("fullname", value); }

        public string Sex { get => GetTag("sex"); set => SetTag("sex", value); }

        public string Age { get => GetTag("age"); set => SetTag("age", value); }

        public string Zodiac { get => GetTag("zodiac"); set => SetTag("zodiac", value); }

        public string Constellation { get => GetTag("constellation"); set => SetTag("constellation", value); }

        public string BloodType { get => GetTag("bloodtype"); set => SetTag("bloodtype", value); }

        public string Country { get => GetTag("country"); set => SetTag("country", value); }

        public string Province { get => GetTag("province"); set => SetTag("province", value); }

        public string City { get => GetTag("city"); set => SetTag("city", value); }

        public string BasicsSet { get => GetTag("basicsset"); set => SetTag("basicsset", value); }

        public string ContactSet { get => GetTag("contactset"); set => SetTag("contactset", value); }

        public string JobSet { get => GetTag("jobset"); set => SetTag("jobset", value); }

        public string PMobile { get => GetTag("pmobile"); set => SetTag("pmobile", value); }

        public string PTel { get => GetTag("ptel"); set => SetTag("ptel", value); }

        public string PEmail { get => GetTag("pemail"); set => SetTag("pemail", value); }

        public string FamilyCode { get => GetTag("familycode"); set => SetTag("familycode", value); }

        public string HomeAddress { get => GetTag("homeaddress"); set => SetTag("homeaddress", value); }

        public string PersonlHomePage { get => GetTag("personlhomepage"); set => SetTag("personlhomepage", value); }

        public string Collegegraduate { get => GetTag("collegegraduate"); set => SetTag("collegegraduate", value); }

        public string Post { get => GetTag("post"); set => SetTag("post", value); }

        public string Department { get => GetTag("department"); set => SetTag("department", value); }

        public string Job { get => GetTag("job"); set => SetTag("job", value); }

        public string CompanyName { get => GetTag("companyname"); set => SetTag("companyname", value); }

        public string CStreetAddress { get => GetTag("cstreetaddress"); set => SetTag("cstreetaddress", value); }

        public string Trade { get => GetTag("trade"); set => SetTag("trade", value); }

        public string CMobile { get => GetTag("cmobile"); set => SetTag("cmobile", value); }

        public string CFax { get => GetTag("cfax"); set => SetTag("cfax", value); }

        public string CPost { get => GetTag("cpost"); set => SetTag("cpost", value); }

        public string CEmail { get => GetTag("cemail"); set => SetTag("cemail", value); }

        public string CHtp { get => GetTag("chtp"); set => SetTag("chtp", value); }

        public string Remark { get => GetTag("remark"); set => SetTag("remark", value); }

        public string SigNatures { get => GetTag("signatures"); set => SetTag("signatures", value); }

        public string IsSig { get => GetTag("issig"); set => SetTag("issig", value); }

        public string UName { get => GetTag("uname"); set => SetTag("uname", value); }

        public string HeaderNum { get => GetTag("headernum"); set => SetTag("headernum", value); }

        public string Description { get => GetTag("description"); set => SetTag("description", value); }
    }

    /// <summary>An IQ carrying a vCard.</summary>
    public class VcardIq : IQ
    {
        public VcardIq() { AddChild(new Vcard()); }

        public VcardIq(IqType type, Jid to) : this()
        {
            Type = type;
            To = to;
        }

        public new Vcard Vcard { get => base.Vcard; set => ReplaceChild(typeof(Vcard), value); }
    }
}
