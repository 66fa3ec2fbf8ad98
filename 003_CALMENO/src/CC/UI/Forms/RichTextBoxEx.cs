using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using IMLibrary;

namespace CC.UI.Forms
{
    /// <summary>
    /// A rich text box with inline pictures. Each picture is a MyPicture child laid over a
    /// character of its own (its slot, from the private-use range), so it takes one position in
    /// the text; the slot's font is as tall as the picture, so its line makes room. Text leaves
    /// the slots out.
    /// </summary>
    public class RichTextBoxEx : RichTextBox
    {
        private const char FirstSlot = '\uE000', LastSlot = '\uF8FF';
        private char nextSlot = FirstSlot;
        public gifCollections gifs = new gifCollections();

        public new string Text
        {
            get
            {
                StringBuilder text = new StringBuilder();
                foreach (char c in base.Text)
                    if (c < FirstSlot || c > LastSlot)
                        text.Append(c);
                return text.ToString();
            }
            set { base.Text = value; }
        }

        /// <summary>
        /// Setting it keeps the pictures' slots as tall as their pictures.
        /// </summary>
        public new Font SelectionFont
        {
            get { return base.SelectionFont; }
            set
            {
                int start = SelectionStart, end = start + SelectionLength;
                base.SelectionFont = value;
                string text = base.Text;
                foreach (MyPicture pic in gifs)
                {
                    int at = text.IndexOf(pic.Slot);
                    if (at >= start && at < end)
                        SizeSlot(pic, at);
                }
                LayoutPictures();
            }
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
            pic.Slot = nextSlot;
            nextSlot = nextSlot == LastSlot ? FirstSlot : (char)(nextSlot + 1);
            gifs.Add(pic);
            SelectedText = pic.Slot.ToString();
            Controls.Add(pic);
            pic.Image = img;
        }

        /// <summary>
        /// "position,name|" for each picture in text order, positions counting each picture as one
        /// character (as a receiver rebuilds the text from Text and these).
        /// </summary>
        public string GetImageInfo()
        {
            StringBuilder info = new StringBuilder();
            int position = 0;
            foreach (char c in base.Text)
            {
                if (c >= FirstSlot && c <= LastSlot)
                {
                    MyPicture pic = PictureOf(c);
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
            foreach (char c in base.Text)
            {
                MyPicture pic = c >= FirstSlot && c <= LastSlot ? PictureOf(c) : null;
                if (pic != null)
                    pictures.Add(pic);
            }
            return pictures;
        }

        private MyPicture PictureOf(char slot)
        {
            foreach (MyPicture pic in gifs)
                if (pic.Slot == slot)
                    return pic;
            return null;
        }

        /// <summary>
        /// Sizes pic to its image, no wider than the box, and its slot and line to match.
        /// </summary>
        internal void FitPicture(MyPicture pic)
        {
            Size size = pic.Image == null ? new Size(16, 16) : pic.Image.Size;
            int widest = Math.Max(16, ClientSize.Width - 24);
            if (size.Width > widest)
                size = new Size(widest, size.Height * widest / size.Width);
            pic.Size = size;
            int at = base.Text.IndexOf(pic.Slot);
            if (at >= 0)
                SizeSlot(pic, at);
            LayoutPictures();
        }

        private void SizeSlot(MyPicture pic, int at)
        {
            int start = SelectionStart, length = SelectionLength;
            Select(at, 1);
            base.SelectionFont = new Font(Font.FontFamily, Math.Max(pic.Height, 1), GraphicsUnit.Pixel);
            Select(start, length);
        }

        private void LayoutPictures()
        {
            string text = base.Text;
            foreach (MyPicture pic in gifs)
            {
                int at = text.IndexOf(pic.Slot);
                if (at >= 0)
                    pic.Location = GetPositionFromCharIndex(at);
            }
        }

        /// <summary>
        /// A picture whose slot has gone from the text goes too.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            string text = base.Text;
            for (int i = gifs.Count - 1; i >= 0; i--)
                if (text.IndexOf(gifs[i].Slot) < 0)
                {
                    Controls.Remove(gifs[i]);
                    gifs.RemoveAt(i);
                }
            LayoutPictures();
            base.OnTextChanged(e);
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
