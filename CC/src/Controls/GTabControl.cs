using System;
using System.Windows.Forms;

namespace CC.Controls
{
    /// <summary>
    /// A tab control whose pages are GTabPages; the toolkit draws its tabs, so GBorderStyle and
    /// IsRound are only kept.
    /// </summary>
    public class GTabControl : TabControl
    {
        public GBorderStyle GBorderStyle = GBorderStyle.None;
        public bool IsRound;

        public TabPageCollection GTabPages
        {
            get { return TabPages; }
        }

        public new GAlignment Alignment
        {
            get { return (GAlignment)Enum.Parse(typeof(GAlignment), base.Alignment.ToString()); }
            set { base.Alignment = (TabAlignment)Enum.Parse(typeof(TabAlignment), value.ToString()); }
        }
    }

    public class GTabPage : TabPage
    {
    }
}
