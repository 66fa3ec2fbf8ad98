// Stands in for the agsXMPP library (the maker's customised build): the login query; the server's
// reply carries the user's profile in the maker's extra fields.
using agsXMPP.Xml.Dom;

namespace agsXMPP.protocol.iq.auth
{
    public class Auth : Element
    {
        public Auth()
        {
            TagName = "query";
            Namespace = Namespaces.IQ_AUTH;
        }

        public string Username { get => GetTag("username"); set => SetTag("username", value); }

        /// <summary>As the client holds it: DES-encoded.</summary>
        public string Password { get => GetTag("password"); set => SetTag("password", value); }

        public string Resource { get => GetTag("resource"); set => SetTag("resource", value); }

        public string UserId { get => GetTag("userid"); set => SetTag("userid", value); }

        public string Header { get => GetTag("header"); set => SetTag("header", value); }

        public string TrueName { get => GetTag("truename"); set => SetTag("truename", value); }

        public string Sex { get => GetTag("sex"); set => SetTag("sex", value); }

        public string IsSig { get => GetTag("issig"); set => SetTag("issig", value); }

        public string Signatures { get => GetTag("signatures"); set => SetTag("signatures", value); }

        public string SetupInfo { get => GetTag("setupinfo"); set => SetTag("setupinfo", value); }
    }
}
