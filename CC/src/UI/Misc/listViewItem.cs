using System.Windows.Forms;

namespace CC.UI.Misc
{
    /// <summary>
    /// A list row carrying the objects it stands for in Value and Value2.
    /// </summary>
    public class listViewItem : ListViewItem
    {
        public object Value;
        public object Value2;

        /// <summary>
        /// Name is the text too, so Items.Find(text) finds the row.
        /// </summary>
        public listViewItem(object value, string text, int imageIndex) : base(text, imageIndex)
        {
            Value = value;
            Name = text;
        }

        /// <summary>
        /// items are the row's cells; the first shows text.
        /// </summary>
        public listViewItem(string text, object value, string[] items) : base(items)
        {
            Text = text;
            Value = value;
        }
    }
}
