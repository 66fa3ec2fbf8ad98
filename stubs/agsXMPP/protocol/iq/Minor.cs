// Stands in for the agsXMPP library (the maker's customised build): element types the client only
// names in type tests and handler signatures.
using agsXMPP.Xml.Dom;

namespace agsXMPP.protocol.iq.agent
{
    public class Agent : Element
    {
        public Agent()
        {
            TagName = "agent";
            Namespace = Namespaces.IQ_AGENTS;
        }
    }
}

namespace agsXMPP.protocol.iq.browse
{
    /// <summary>A browsed service; its &lt;ns&gt; children name the namespaces it supports.</summary>
    public class Service : Element
    {
        public Service()
        {
            TagName = "service";
            Namespace = Namespaces.IQ_BROWSE;
        }

        public string[] GetNamespaces() { return SelectElements("ns").ConvertAll(e => e.Value).ToArray(); }
    }
}

namespace agsXMPP.protocol.extensions.si
{
    /// <summary>A stream-initiation offer.</summary>
    public class SI : Element
    {
        public SI()
        {
            TagName = "si";
            Namespace = Namespaces.SI;
        }
    }
}

namespace agsXMPP.sasl
{
    public delegate void SaslEventHandler(object sender, SaslEventArgs args);

    public class SaslEventArgs : System.EventArgs
    {
    }
}
