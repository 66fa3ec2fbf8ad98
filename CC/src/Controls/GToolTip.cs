using System.Drawing;
using System.Windows.Forms;

namespace CC.Controls
{
    /// <summary>
    /// Hover tips for controls; Icon and MaxTipWidth are kept for the native balloon, which this
    /// toolkit lacks.
    /// </summary>
    public class GToolTip : ToolTip
    {
        public Image Icon;
        public int MaxTipWidth;
    }
}
