using System.Windows.Forms;
using System.Drawing.Design;

namespace CC.Controls
{
    public delegate void ItemEventHandler(object sender, ItemEventArgs e);
    /// <summary>
    /// Inside CC.Controls this name takes precedence over
    /// System.Windows.Forms.DrawItemEventHandler.
    /// </summary>
    public delegate void DrawItemEventHandler(object sender, GListViewDrawItemEventArgs e);
}
