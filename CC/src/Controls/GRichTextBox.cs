using System.Drawing;
using System.Windows.Forms;
using Brasavo.Controls;

namespace CC.Controls
{
    /// <summary>
    /// A rich text box with pictures put in from files and short notices shown over it.
    /// </summary>
    public class GRichTextBox : CC.UI.Forms.RichTextBoxEx
    {
        private RtfColor textColor = RtfColor.Black;
        public RtfColor HiglightColor = RtfColor.White;
        private ToolTip notice = new ToolTip();

        public GRichTextBox()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// The default text colour.
        /// </summary>
        public RtfColor TextColor
        {
            get { return textColor; }
            set { textColor = value; ForeColor = Color.FromName(value.ToString()); }
        }

        /// <summary>
        /// Puts the picture file in at the caret; throws if it can't be read as an image.
        /// </summary>
        public void InsertImage(string path)
        {
            addGifControl(path, Image.FromFile(path));
        }

        public void Notify(string msg)
        {
            notice.Show(msg, this, 0, 0, 2000);
        }
    }
}
