// Stands in for the agsXMPP library (the maker's customised build): x:data forms. A field is
// <field var="" label="" type="text-single" min="" max="" groupid=""><value>..</value></field>.
using agsXMPP.Xml.Dom;

namespace agsXMPP.protocol.x.data
{
    /// <summary>
    /// This enum has no cancel form type, unlike agsXMPP's XDataFormType, which has one.
    /// </summary>
    public enum XDataFormType { form, submit, result, Submit = submit }

    /// <summary>
    /// Only six wire types are known in this stub, so boolean, fixed, list-multi, jid-multi and
    /// text-private fields read as Unknown, unlike agsXMPP, whose FieldType names each of them.
    /// </summary>
    public enum FieldType { Unknown, hidden, Jid, list_single, text_single, text_multi, TextSingle = text_single, TextMulti = text_multi }

    /// <summary>An element holding fields: the form itself, its reported header and its items.</summary>
    public class FieldContainer : Element
    {
        public FieldContainer() { Namespace = Namespaces.X_DATA; }

        public Field AddField(Field field) { return (Field)AddChild(field); }

        public Field[] GetFields() { return SelectElements<Field>().ToArray(); }

        public Field GetField(string var) { return SelectElements<Field>().Find(f => f.Var == var); }
    }

    public class Data : FieldContainer
    {
        public Data() { TagName = "x"; }

        public Data(XDataFormType type) : this() { Type = type; }

        public XDataFormType Type { get => GetAttributeEnum<XDataFormType>("type"); set => SetAttribute("type", value.ToString().ToLowerInvariant()); }

        public Reported Reported { get => SelectSingleElement<Reported>(); set => ReplaceChild(typeof(Reported), value); }

        public Item[] GetItems() { return SelectElements<Item>().ToArray(); }

        public Item AddItem(Item item) { return (Item)AddChild(item); }
    }

    public class Reported : FieldContainer
    {
        public Reported() { TagName = "reported"; }
    }

    public class Item : FieldContainer
    {
        public Item() { TagName = "item"; }
    }

    public class Field : Element
    {
        private static readonly string[] wireTypes = { "", "hidden", "jid-single", "list-single", "text-single", "text-multi" };

        public Field()
        {
            TagName = "field";
            Namespace = Namespaces.X_DATA;
        }

        public Field(string var, string label, FieldType type) : this()
        {
            Var = var;
            Label = label;
            Type = type;
        }

        public string Var { get => GetAttribute("var"); set => SetAttribute("var", value); }

        public string Label { get => GetAttribute("label"); set => SetAttribute("label", value); }

        public FieldType Type
        {
            get
            {
                int i = System.Array.IndexOf(wireTypes, GetAttribute("type") ?? "");
                return i < 0 ? FieldType.Unknown : (FieldType)i;
            }
            set => SetAttribute("type", wireTypes[(int)value]);
        }

        /// <summary>The field's &lt;value/&gt;.</summary>
        public new string Value { get => GetTag("value"); set => SetTag("value", value); }

        public string Min { get => GetAttribute("min"); set => SetAttribute("min", value); }

        public string Max { get => GetAttribute("max"); set => SetAttribute("max", value); }

        public string GroupId { get => GetAttribute("groupid"); set => SetAttribute("groupid", value); }
    }
}
