using System.Drawing;

namespace CC.Controls
{
    /// <summary>
    /// A button's images: Image always when set, else one per State (Normal, Actived, Pressed).
    /// </summary>
    public class GImage
    {
        public Image Image;
        public Image NormalImage;
        public Image ActiveImage;
        public Image PressedImage;
    }
}
