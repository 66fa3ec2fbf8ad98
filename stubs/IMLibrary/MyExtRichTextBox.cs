// Stands in for the outside IMLibrary's rich text box with inline pictures, written from its
// callers. The picture logic is the product's CC.UI.Forms.RichTextBoxEx, which callers cast it to.
using System.Drawing;

namespace IMLibrary.ExtRichTextBox
{
    public class MyExtRichTextBox : CC.UI.Forms.RichTextBoxEx
    {
        private RtfColor textColor = RtfColor.Black;
        public RtfColor HiglightColor = RtfColor.White;

        /// <summary>
        /// The default text colour.
        /// </summary>
        public RtfColor TextColor
        {
            get { return textColor; }
            set { textColor = value; ForeColor = Color.FromName(value.ToString()); }
        }

        /// <summary>
        /// Adds rtf (as from another box's Rtf) at the end, without its closing paragraph mark, so
        /// what is appended next goes on the same line. Mono writes a character above 0xFF as \' and
        /// four hex digits, which it reads back as a byte and text; it goes in as \u instead.
        /// </summary>
        public void AppendRtf(string rtf)
        {
            Select(TextLength, 0);
            SelectedRtf = System.Text.RegularExpressions.Regex.Replace(rtf, @"\\'([0-9A-F]{4})", m => "\\u" + (short)System.Convert.ToInt32(m.Groups[1].Value, 16) + "?");
            if (TextLength > 0 && base.Text.EndsWith("\n"))
            {
                Select(TextLength - 1, 1);
                SelectedText = "";
            }
        }
    }

    /// <summary>
    /// The 16 basic RTF colours; each name is also a known Color name.
    /// </summary>
    public enum RtfColor
    {
        Black, Maroon, Green, Olive, Navy, Purple, Teal, Gray,
        Silver, Red, Lime, Yellow, Blue, Fuchsia, Aqua, White
    }
}
