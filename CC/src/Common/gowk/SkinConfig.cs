using System;
using System.Drawing;

namespace CC.Common.gowk
{
    /// <summary>
    /// The skin the G controls take their images from. Its art is missing, so each image is a
    /// blank placeholder, and the skin never changes.
    /// </summary>
    public class SkinConfig
    {
        public static readonly SkinConfig Instance = new SkinConfig();
        public event EventHandler SkinChanged;

        public Image GetImage(string path)
        {
            return new Bitmap(16, 16);
        }
    }
}
