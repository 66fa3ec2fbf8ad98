using System.Windows.Forms;

namespace CC.control
{
    /// <summary>
    /// Drop-down of the saved accounts under the login user-name box. LogIn fills panel1 with
    /// ctlUserList rows and sizes, places, shows and hides the window.
    /// </summary>
    public class UserList : Form
    {
        public UserList()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(136, 0);
            this.panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ClientSize = new System.Drawing.Size(136, 0);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "UserList";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.ResumeLayout(false);
        }

        public System.Windows.Forms.Panel panel1;
    }
}
