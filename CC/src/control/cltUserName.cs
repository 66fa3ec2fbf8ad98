/*
 * Builds the user-name field from three docked children: an avatar picture on the left, a drop
 * button on the right and a text box filling the space between them. The drop button is a plain
 * picture box that paints itself as a combo arrow. It has no click handler here, so the owner must
 * hook picBut to show the saved accounts.
 */
using System.Windows.Forms;

namespace CC.control
{
    /// <summary>
    /// User-name box of the login panel: the account's avatar, the text box and the button that
    /// drops down the saved accounts (LogIn hooks picBut).
    /// </summary>
    public class cltUserName : UserControl
    {
        public cltUserName()
        {
            this.picHeader = new System.Windows.Forms.PictureBox();
            this.tbUserName = new System.Windows.Forms.TextBox();
            this.picBut = new System.Windows.Forms.PictureBox();
            this.SuspendLayout();
            // 
            // picHeader
            // 
            this.picHeader.Dock = System.Windows.Forms.DockStyle.Left;
            this.picHeader.Name = "picHeader";
            this.picHeader.Size = new System.Drawing.Size(23, 23);
            this.picHeader.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // tbUserName
            // 
            this.tbUserName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbUserName.Name = "tbUserName";
            this.tbUserName.TabIndex = 0;
            // 
            // picBut
            // 
            this.picBut.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picBut.Dock = System.Windows.Forms.DockStyle.Right;
            this.picBut.Name = "picBut";
            this.picBut.Size = new System.Drawing.Size(17, 23);
            this.picBut.Paint += new PaintEventHandler(this.picBut_Paint);
            // 
            // cltUserName
            // 
            this.Controls.Add(this.tbUserName);
            this.Controls.Add(this.picBut);
            this.Controls.Add(this.picHeader);
            this.Name = "cltUserName";
            this.Size = new System.Drawing.Size(136, 23);
            this.ResumeLayout(false);
        }

        private void picBut_Paint(object sender, PaintEventArgs e)
        {
            // Draws a flat combo arrow over the whole 17x23 client area on every repaint, because
            // the picture box carries no image of its own.
            ControlPaint.DrawComboButton(e.Graphics, picBut.ClientRectangle, ButtonState.Flat);
        }

        public System.Windows.Forms.PictureBox picHeader;
        public System.Windows.Forms.TextBox tbUserName;
        public System.Windows.Forms.PictureBox picBut;
    }
}
