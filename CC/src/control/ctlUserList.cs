using System.Drawing;
using System.Windows.Forms;

namespace CC.control
{
    /// <summary>
    /// One saved account in the login drop-down: avatar and user name, 21 pixels high. UI holds
    /// the saved row; LogIn hooks the clicks and sets BgColor on hover.
    /// </summary>
    public class ctlUserList : UserControl
    {
        public CC.Common.UserInfo UI;

        public ctlUserList()
        {
            this.picHeader = new System.Windows.Forms.PictureBox();
            this.lblUserName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // picHeader
            // 
            this.picHeader.Location = new System.Drawing.Point(0, 0);
            this.picHeader.Name = "picHeader";
            this.picHeader.Size = new System.Drawing.Size(21, 21);
            // 
            // lblUserName
            // 
            this.lblUserName.Location = new System.Drawing.Point(24, 0);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(200, 21);
            this.lblUserName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ctlUserList
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.picHeader);
            this.Controls.Add(this.lblUserName);
            this.Name = "ctlUserList";
            this.Size = new System.Drawing.Size(224, 21);
            this.ResumeLayout(false);
        }

        public Color BgColor
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        public System.Windows.Forms.PictureBox picHeader;
        public System.Windows.Forms.Label lblUserName;
    }
}
