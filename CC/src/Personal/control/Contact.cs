using System;
using System.Windows.Forms;

namespace CC.Personal.control
{
    /// <summary>
    /// Profile tab 联系方式. The host fills and reads the public boxes and ContectSet; every edit
    /// raises setApplyctrlEnable.
    /// </summary>
    public partial class Contact : UserControl
    {
        public delegate void SetApplyCtrlEnable();
        public event SetApplyCtrlEnable setApplyctrlEnable;

        public Contact()
        {
            InitializeComponent();
        }

        private void Changed(object sender, EventArgs e)
        {
            if (setApplyctrlEnable != null)
            {
                setApplyctrlEnable();
            }
        }

        /// <summary>
        /// "0" full disclosure, "1" friends only, "2" secret, as BaseInfo.BaseSet; any other
        /// value selects full disclosure.
        /// </summary>
        public string ContectSet
        {
            get
            {
                if (rbOpenonlytoFriends.Checked)
                    return "1";
                else if (rbSecrecy.Checked)
                    return "2";
                else
                    return "0";
            }
            set
            {
                if (value == "1")
                    rbOpenonlytoFriends.Checked = true;
                else if (value == "2")
                    rbSecrecy.Checked = true;
                else
                    rbFulldisclosure.Checked = true;
            }
        }
    }
}
