// Stands in for the agsXMPP library (the maker's customised build): reads an XMPP-style stream
// incrementally from a socket, one stanza at a time, as typed Elements from the ElementFactory.
// Used by XmppClientConnection and by the stand-in server.
using System.IO;
using System.Text;
using System.Xml;
using agsXMPP.Factory;
using agsXMPP.Xml.Dom;

namespace agsXMPP.Xml
{
    public class StreamParser
    {
        public const string StreamNamespace = "http://etherx.jabber.org/streams";

        internal static XmlReaderSettings Settings
        {
            get
            {
                return new XmlReaderSettings
                {
                    DtdProcessing = DtdProcessing.Prohibit,
                    IgnoreComments = true,
                    IgnoreProcessingInstructions = true,
                    CloseInput = false,
                };
            }
        }

        private readonly XmlReader reader;

        public StreamParser(Stream stream)
        {
            reader = XmlReader.Create(new StreamReader(stream, new UTF8Encoding(false)), Settings);
        }

        /// <summary>Reads up to the opening &lt;stream:stream&gt; tag and returns it (attributes only).</summary>
        public Element ReadStreamStart()
        {
            reader.MoveToContent();
            if (reader.NodeType != XmlNodeType.Element || reader.LocalName != "stream" || reader.NamespaceURI != StreamNamespace)
                throw new XmlException("expected stream:stream, got " + reader.Name);
            Element e = new Element("stream", null, StreamNamespace);
            ReadAttributes(reader, e);
            return e;
        }

        /// <summary>The next stanza; null once the peer sent &lt;/stream:stream&gt;. A socket that ends inside the stream throws.</summary>
        public Element ReadStanza()
        {
            while (reader.Read())
            {
                if (reader.NodeType == XmlNodeType.Element) return ReadElement(reader);
                if (reader.NodeType == XmlNodeType.EndElement) return null;
            }
            return null;
        }

        /// <summary>Reads the element the reader stands on, with its subtree.</summary>
        public static Element ReadElement(XmlReader r)
        {
            Element e = ElementFactory.GetElement(r.LocalName, r.NamespaceURI);
            ReadAttributes(r, e);
            if (r.IsEmptyElement) return e;
            StringBuilder text = new StringBuilder();
            while (r.Read())
            {
                switch (r.NodeType)
                {
                    case XmlNodeType.Element:
                        e.AddChild(ReadElement(r));
                        break;
                    case XmlNodeType.Text:
                    case XmlNodeType.CDATA:
                    case XmlNodeType.Whitespace:
                    case XmlNodeType.SignificantWhitespace:
                        text.Append(r.Value);
                        break;
                    case XmlNodeType.EndElement:
                        string s = text.ToString();
                        if (s.Trim().Length > 0 || s.Length > 0 && e.ChildNodes.Count == 0) e.Value = s;
                        return e;
                }
            }
            throw new EndOfStreamException("stream ended inside <" + e.TagName + ">");
        }

        private static void ReadAttributes(XmlReader r, Element e)
        {
            if (!r.MoveToFirstAttribute()) return;
            do
            {
                if (r.Name != "xmlns" && r.Prefix != "xmlns") e.SetAttribute(r.Name, r.Value);
            } while (r.MoveToNextAttribute());
            r.MoveToElement();
        }
    }
}
