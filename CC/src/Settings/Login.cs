using System;
using agsXMPP.Xml.Dom;

namespace CC.Settings
{
    /// <summary>
    /// The &lt;Login/&gt; element of Settings.xml.
    /// </summary>
    public class Login : Element
    {
        public Login()
        {
            TagName = "Login";
        }
    }
}
