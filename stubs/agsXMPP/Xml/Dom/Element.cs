// Stands in for the agsXMPP library (the maker's customised build): the XML element tree that every
// stanza and protocol class is built on. Value is the element's own text, kept beside its children.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using agsXMPP.Xml;

namespace agsXMPP.Xml.Dom
{
    public class Element
    {
        private readonly Dictionary<string, string> attributes = new Dictionary<string, string>();
        private readonly List<Element> children = new List<Element>();

        public Element() { }

        public Element(string tagName) { TagName = tagName; }

        public Element(string tagName, string text) : this(tagName) { Value = text; }

        public Element(string tagName, string text, string ns) : this(tagName, text) { Namespace = ns; }

        public string TagName { get; set; }

        public string Namespace { get; set; }

        public Element Parent { get; private set; }

        public string Value { get; set; }

        public IDictionary<string, string> Attributes { get { return attributes; } }

        public IList<Element> ChildNodes { get { return children.AsReadOnly(); } }

        internal void Reset(string tagName, string ns)
        {
            TagName = tagName;
            Namespace = ns;
            Value = null;
            attributes.Clear();
            children.Clear();
        }

        public string GetAttribute(string name)
        {
            string v;
            return attributes.TryGetValue(name, out v) ? v : null;
        }

        public void SetAttribute(string name, string value)
        {
            if (value == null) attributes.Remove(name);
            else attributes[name] = value;
        }

        public bool HasAttribute(string name) { return attributes.ContainsKey(name); }

        public Jid GetAttributeJid(string name)
        {
            string v = GetAttribute(name);
            return v == null ? null : new Jid(v);
        }

        public void SetAttribute(string name, Jid value) { SetAttribute(name, value == null ? null : value.ToString()); }

        protected T GetAttributeEnum<T>(string name) where T : struct
        {
            T v;
            return Enum.TryParse(GetAttribute(name), out v) ? v : default(T);
        }

        /// <summary>Adds e; it is not taken from another parent (Message.auth may be the login's Auth).</summary>
        public Element AddChild(Element e)
        {
            e.Parent = this;
            children.Add(e);
            return e;
        }

        public void RemoveChild(Element e)
        {
            if (children.Remove(e) && e.Parent == this) e.Parent = null;
        }

        public Element AddTag(string tag, string text) { return AddChild(new Element(tag, text)); }

        public Element AddTag(string tag) { return AddChild(new Element(tag)); }

        public Element SelectSingleElement(string tag) { return children.Find(e => e.TagName == tag); }

        public Element SelectSingleElement(Type type) { return children.Find(e => type.IsInstanceOfType(e)); }

        public T SelectSingleElement<T>() where T : Element { return (T)SelectSingleElement(typeof(T)); }

        public List<T> SelectElements<T>() where T : Element
        {
            List<T> list = new List<T>();
            foreach (Element e in children)
                if (e is T) list.Add((T)e);
            return list;
        }

        public List<Element> SelectElements(string tag) { return children.FindAll(e => e.TagName == tag); }

        public bool HasTag(string tag) { return SelectSingleElement(tag) != null; }

        public bool HasTag(Type type) { return SelectSingleElement(type) != null; }

        /// <summary>The text of the first child named tag: "" when it is empty, null when there is none.</summary>
        public string GetTag(string tag)
        {
            Element e = SelectSingleElement(tag);
            return e == null ? null : e.Value ?? "";
        }

        /// <summary>Sets the text of the first child named tag, creating it; null removes it.</summary>
        public void SetTag(string tag, string text)
        {
            Element e = SelectSingleElement(tag);
            if (text == null) { if (e != null) RemoveChild(e); }
            else if (e == null) AddTag(tag, text);
            else e.Value = text;
        }

        public void RemoveTag(string tag)
        {
            Element e = SelectSingleElement(tag);
            if (e != null) RemoveChild(e);
        }

        public void RemoveTag(Type type)
        {
            Element e = SelectSingleElement(type);
            if (e != null) RemoveChild(e);
        }

        /// <summary>Replaces the first child of the given type with e (null only removes).</summary>
        protected void ReplaceChild(Type type, Element e)
        {
            RemoveTag(type);
            if (e != null) AddChild(e);
        }

        public string InnerXml
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                WriteInner(sb);
                return sb.ToString();
            }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            Write(sb, Parent == null ? null : Parent.Namespace);
            return sb.ToString();
        }

        private void WriteInner(StringBuilder sb)
        {
            if (Value != null) sb.Append(Escape(Value));
            foreach (Element c in children) c.Write(sb, Namespace);
        }

        private void Write(StringBuilder sb, string parentNs)
        {
            sb.Append('<').Append(TagName);
            if (!string.IsNullOrEmpty(Namespace) && Namespace != parentNs)
                sb.Append(" xmlns=\"").Append(Escape(Namespace)).Append('"');
            foreach (KeyValuePair<string, string> a in attributes)
                sb.Append(' ').Append(a.Key).Append("=\"").Append(Escape(a.Value)).Append('"');
            if (Value == null && children.Count == 0)
            {
                sb.Append("/>");
                return;
            }
            sb.Append('>');
            WriteInner(sb);
            sb.Append("</").Append(TagName).Append('>');
        }

        public static string Escape(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            foreach (char c in s)
            {
                switch (c)
                {
                    case '&': sb.Append("&amp;"); break;
                    case '<': sb.Append("&lt;"); break;
                    case '>': sb.Append("&gt;"); break;
                    case '"': sb.Append("&quot;"); break;
                    case '\'': sb.Append("&apos;"); break;
                    default:
                        if (c >= 0x20 || c == '\t' || c == '\n' || c == '\r') sb.Append(c);
                        break;
                }
            }
            return sb.ToString();
        }
    }

    /// <summary>A list of child elements, read by index through Item.</summary>
    public class ElementList<T> : List<T> where T : Element
    {
        public ElementList(IEnumerable<T> items) : base(items) { }

        public T Item(int index) { return this[index]; }
    }

    /// <summary>An XML document read from a file or string into Elements built by the ElementFactory.</summary>
    public class Document
    {
        public Element RootElement { get; set; }

        public void LoadFile(string path)
        {
            using (XmlReader r = XmlReader.Create(path, StreamParser.Settings)) Load(r);
        }

        public void LoadXml(string xml)
        {
            using (XmlReader r = XmlReader.Create(new StringReader(xml), StreamParser.Settings)) Load(r);
        }

        private void Load(XmlReader r)
        {
            r.MoveToContent();
            RootElement = StreamParser.ReadElement(r);
        }

        public override string ToString() { return RootElement == null ? "" : RootElement.ToString(); }
    }
}
