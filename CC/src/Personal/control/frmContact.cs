using System.Drawing;
using System.Windows.Forms;

namespace CC.Personal.control
{
    /// <summary>
    /// Friend profile tab 联系方式. FriendPersonal only places it, hidden, and shows the friend's
    /// data through WebInfo instead, so it holds nothing.
    /// </summary>
    public class frmContact : UserControl
    {
        public frmContact()
        {
            this.Name = "frmContact";
            this.Size = new Size(432, 210);
        }
    }
}
