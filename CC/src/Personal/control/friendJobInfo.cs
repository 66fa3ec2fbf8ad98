using System.Drawing;
using System.Windows.Forms;

namespace CC.Personal.control
{
    /// <summary>
    /// Friend profile tab 公司工作. FriendPersonal only places it, hidden, and shows the friend's
    /// data through WebInfo instead, so it holds nothing.
    /// </summary>
    public class friendJobInfo : UserControl
    {
        public friendJobInfo()
        {
            this.Name = "friendJobInfo";
            this.Size = new Size(432, 210);
        }
    }
}
