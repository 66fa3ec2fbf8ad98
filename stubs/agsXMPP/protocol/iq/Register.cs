// Stands in for the agsXMPP library (the maker's customised build): the password change the
// settings page sends while logged in. Both passwords DES-encoded as the client holds them; the
// server answers with a result, or an error when the old password is wrong.
using agsXMPP.Xml.Dom;

namespace agsXMPP.protocol.iq.register
{
    public class Register : Element
    {
        public Register()
        {
            TagName = "query";
            Namespace = Namespaces.IQ_REGISTER;
        }

        public string Username { get => GetTag("username"); set => SetTag("username", value); }

        public string OldPassword { get => GetTag("oldpassword"); set => SetTag("oldpassword", value); }

        public string Password { get => GetTag("password"); set => SetTag("password", value); }
    }
}
