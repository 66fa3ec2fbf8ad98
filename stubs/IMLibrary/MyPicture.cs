// Stands in for the outside IMLibrary's inline picture and picture list, written from their
// callers.
using System.Collections.Generic;
using System.Windows.Forms;

namespace IMLibrary
{
    /// <summary>
    /// One picture in a rich text box, named ImageMD5.
    /// </summary>
    public class MyPicture : PictureBox
    {
        public string ImageMD5 { get; set; }

        public MyPicture()
        {
            SizeMode = PictureBoxSizeMode.Zoom;
        }
    }

    public class gifCollections : List<MyPicture>
    {
    }
}

namespace IMLibrary.ClientService { }
