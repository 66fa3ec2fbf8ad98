using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using IMLibrary;

namespace CC.UI.Forms
{
    /// <summary>
    /// A rich text box with inline pictures. Each picture is a MyPicture child laid over one
    /// character, its slot (an em space), so it takes one position in the text; it is shown at
    /// the height of a line (this toolkit's box can't size one character's line to a picture).
    /// Text leaves the slots out.
    /// </summary>
    public class RichTextBoxEx : RichTextBox
    {
        private const char Slot = '\u2003';
        public gifCollections gifs = new gifCollections();
        private List<MyPicture> slots = new List<MyPicture>();
        private string shown = "";
        private MyPicture adding;

        public new string Text
        {
            get { return base.Text.Replace(Slot.ToString(), ""); }
            set { base.Text = value; }
        }

        /// <summary>
        /// A picture named name in the box, or null.
        /// </summary>
        public MyPicture findPic(string name)
        {
            foreach (MyPicture pic in gifs)
                if (pic.ImageMD5 == name)
                    return pic;
            return null;
        }

        /// <summary>
        /// Puts img in at the caret as the picture named name.
        /// </summary>
        public void addGifControl(string name, Image img)
        {
            MyPicture pic = new MyPicture();
            pic.ImageMD5 = name;
            pic.Image = img;
            pic.Size = TextRenderer.MeasureText(Slot.ToString(), Font, Size.Empty, TextFormatFlags.NoPadding);
            adding = pic;
            Controls.Add(pic);
            SelectedText = Slot.ToString();
        }

        /// <summary>
        /// "position,name|" for each picture in text order, positions counting each picture as one
        /// character (as a receiver rebuilds the text from Text and these).
        /// </summary>
        public string GetImageInfo()
        {
            StringBuilder info = new StringBuilder();
            string text = base.Text;
            for (int at = 0, k = 0, position = 0; at < text.Length; at++)
            {
                if (text[at] == Slot)
                {
                    MyPicture pic = slots[k++];
                    if (pic == null)
                        continue;
                    info.Append(position).Append(',').Append(pic.ImageMD5).Append('|');
                }
                position++;
            }
            return info.ToString();
        }

        /// <summary>
        /// The pictures still in the text, in text order.
        /// </summary>
        public gifCollections GetExistGifs()
        {
            gifCollections pictures = new gifCollections();
            pictures.AddRange(gifs);
            return pictures;
        }

        /// <summary>
        /// Each picture over its slot (during an edit, before OnTextChanged, the new text may hold
        /// more slots than are filed).
        /// </summary>
        private void LayoutPictures()
        {
            string text = base.Text;
            for (int at = 0, k = 0; at < text.Length && k < slots.Count; at++)
                if (text[at] == Slot && slots[k++] != null)
                    slots[k - 1].Location = GetPositionFromCharIndex(at);
        }

        private static int SlotsIn(string text, int start, int length)
        {
            int count = 0;
            for (int at = start; at < start + length; at++)
                if (text[at] == Slot)
                    count++;
            return count;
        }

        /// <summary>
        /// Matches the slots to the edit: the changed stretch lies between the common start and end
        /// of the old and new text (its start no later than the caret); slots gone from it take
        /// their pictures with them, and a slot put in by addGifControl gets its picture.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            string text = base.Text;
            int start = 0, end = 0;
            while (start < shown.Length && start < text.Length && shown[start] == text[start])
                start++;
            start = Math.Max(0, Math.Min(start, SelectionStart - Math.Max(0, text.Length - shown.Length)));
            while (end < shown.Length - start && end < text.Length - start && shown[shown.Length - 1 - end] == text[text.Length - 1 - end])
                end++;
            int k = SlotsIn(shown, 0, start);
            for (int gone = SlotsIn(shown, start, shown.Length - start - end); gone > 0; gone--)
            {
                if (slots[k] != null)
                    Controls.Remove(slots[k]);
                slots.RemoveAt(k);
            }
            for (int added = SlotsIn(text, start, text.Length - start - end); added > 0; added--)
            {
                slots.Insert(k++, adding);
                adding = null;
            }
            adding = null;
            shown = text;
            gifs.Clear();
            foreach (MyPicture pic in slots)
                if (pic != null)
                    gifs.Add(pic);
            LayoutPictures();
            base.OnTextChanged(e);
        }

        /// <summary>
        /// Also after a change of font, which callers follow with a new selection.
        /// </summary>
        protected override void OnSelectionChanged(EventArgs e)
        {
            LayoutPictures();
            base.OnSelectionChanged(e);
        }

        protected override void OnVScroll(EventArgs e)
        {
            LayoutPictures();
            base.OnVScroll(e);
        }

        protected override void OnHScroll(EventArgs e)
        {
            LayoutPictures();
            base.OnHScroll(e);
        }

        protected override void OnResize(EventArgs e)
        {
            LayoutPictures();
            base.OnResize(e);
        }
    }
}
