// Stands in for the outside IMLibrary's inline picture and picture list, written from their
// callers.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace IMLibrary
{
    /// <summary>
    /// One picture in a rich text box, named ImageMD5.
    /// </summary>
    public class MyPicture : PictureBox
    {
        public string ImageMD5 { get; set; }
        internal char Slot { get; set; }

        public MyPicture()
        {
            SizeMode = PictureBoxSizeMode.Zoom;
        }

        /// <summary>
        /// A new image resizes the picture and its place in the box.
        /// </summary>
        public new Image Image
        {
            get { return base.Image; }
            set
            {
                base.Image = value;
                CC.UI.Forms.RichTextBoxEx box = Parent as CC.UI.Forms.RichTextBoxEx;
                if (box != null)
                    box.FitPicture(this);
            }
        }
    }

    public class gifCollections : List<MyPicture>
    {
    }
}

namespace IMLibrary.ClientService { }
