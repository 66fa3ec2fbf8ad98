/*
 * Builds the sign-in progress panel. It holds a message label, which the main form rewrites as the
 * sign-in goes on, and a clickable cancel label that hands control back to the hosting frmDefault.
 */
using System;
using System.Windows.Forms;

namespace CC.control
{
    /// <summary>
    /// Panel shown on the main form while signing in. The main form writes the progress into
    /// lblMsg; the cancel link returns to the login panel.
    /// </summary>
    public class Loging : UserControl
    {
        private Label lblCancel;

        public Loging()
        {
            this.lblMsg = new System.Windows.Forms.Label();
            this.lblCancel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblMsg
            // 
            this.lblMsg.Location = new System.Drawing.Point(0, 200);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new System.Drawing.Size(250, 40);
            this.lblMsg.Text = "正在登录...";
            this.lblMsg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // The anchor keeps the message centred across the panel when the host resizes it. The
            // cancel label has no anchor, so it keeps its fixed 250-pixel width.
            this.lblMsg.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            // 
            // lblCancel
            // 
            this.lblCancel.Location = new System.Drawing.Point(0, 250);
            this.lblCancel.Name = "lblCancel";
            this.lblCancel.Size = new System.Drawing.Size(250, 20);
            this.lblCancel.Text = "取消";
            this.lblCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblCancel.Click += new System.EventHandler(this.lblCancel_Click);
            // 
            // Loging
            // 
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.lblMsg);
            this.Controls.Add(this.lblCancel);
            this.Name = "Loging";
            this.Size = new System.Drawing.Size(250, 533);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Casts the containing form to frmDefault, so this panel works only when hosted on that
        /// form. LoginCancel then restores the login layout and closes the connection if its socket
        /// is connected.
        /// </summary>
        private void lblCancel_Click(object sender, EventArgs e)
        {
            ((frmDefault)FindForm()).LoginCancel();
        }

        /// <summary>
        /// Public so the main form can write the progress text straight into it.
        /// </summary>
        public System.Windows.Forms.Label lblMsg;
    }
}
