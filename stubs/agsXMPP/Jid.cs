// Stands in for the agsXMPP library (the maker's customised build): an address user@server/resource.
namespace agsXMPP
{
    public class Jid
    {
        public Jid(string jid)
        {
            string s = jid ?? "";
            int slash = s.IndexOf('/');
            if (slash >= 0) { Resource = s.Substring(slash + 1); s = s.Substring(0, slash); }
            int at = s.IndexOf('@');
            if (at >= 0) { User = s.Substring(0, at); s = s.Substring(at + 1); }
            Server = s;
        }

        public Jid(string user, string server, string resource)
        {
            User = user;
            Server = server;
            Resource = resource;
        }

        public string User { get; set; }

        public string Server { get; set; }

        public string Resource { get; set; }

        /// <summary>user@server without the resource.</summary>
        public string Bare { get { return string.IsNullOrEmpty(User) ? Server : User + "@" + Server; } }

        public override string ToString() { return string.IsNullOrEmpty(Resource) ? Bare : Bare + "/" + Resource; }

        public override bool Equals(object obj)
        {
            Jid other = obj as Jid;
            return other != null && other.ToString() == ToString();
        }

        public override int GetHashCode() { return ToString().GetHashCode(); }
    }
}
