/*
 * Shows a borderless, top-most contact card and fills it from a vCard reply. ShowDetail resets the
 * labels to the bare user name, sends a vCard get through the connection's IqGrabber and keeps the
 * request id. VcardResult may run off the UI thread, so it moves itself onto the UI thread and
 * fills the card only from the reply whose id matches the latest request. The mouse handlers on
 * the form and on every child control share FormAccess.isLeave and FormAccess.time with the
 * callers: entering the card stops the hide timer, and leaving it starts the timer again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using agsXMPP;
using agsXMPP.protocol.client;
using agsXMPP.protocol.iq.vcard;
using CC.code;

namespace CC
{
    /// <summary>
    /// Contact card shown beside the main panel while the mouse rests on an avatar or a contact.
    /// The callers place it and hide it through FormAccess.time; while the mouse is on the card
    /// that timer is stopped, so the card stays.
    /// </summary>
    public class frmUserDetails : Form
    {
        /// <summary>
        /// Id of the latest vCard request. A reply to an earlier hover carries an older id and is
        /// dropped, so a slow answer cannot fill the card with the wrong contact.
        /// </summary>
        private string packetId = "";

        public frmUserDetails(frmDefault frmdefault)
        {
            InitializeComponent();
            // Child controls raise their own MouseEnter and MouseLeave, not the form's, so each
            // one is hooked too; otherwise moving onto a label would not stop the hide timer.
            foreach (Control c in this.Controls)
            {
                c.MouseEnter += new EventHandler(frmUserDetails_MouseEnter);
                c.MouseLeave += new EventHandler(frmUserDetails_MouseLeave);
            }
        }

        /// <summary>
        /// Returning true keeps the card from taking focus when it is shown, so the window the user
        /// was working in stays active.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get { return true; }
        }

        /// <summary>
        /// Asks for the contact's vCard and shows the card unless the mouse has already left.
        /// </summary>
        public void ShowDetail(Jid jid, XmppClientConnection con)
        {
            // The labels and picture are cleared first so the previous contact's company,
            // signature and picture do not show while the new reply is pending.
            lblName.Text = jid.User;
            lblSig.Text = "";
            lblCompany.Text = "";
            picHeader.Image = null;
            VcardIq vi = new VcardIq(IqType.get, new Jid(jid.Bare));
            packetId = vi.Id;
            con.IqGrabber.SendIq(vi, new IqCB(VcardResult), null);
            // The request is sent either way; only showing the card is skipped if the mouse has
            // already left or the form is disposed.
            if (!FormAccess.isLeave && !this.IsDisposed)
                this.Show();
        }

        private void VcardResult(object sender, IQ iq, object data)
        {
            // The IqGrabber callback can arrive on another thread; BeginInvoke runs this method
            // again on the UI thread with the same arguments.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new IqCB(VcardResult), new object[] { sender, iq, data });
                return;
            }
            // Errors, stale replies and replies without a vCard leave the card as ShowDetail set
            // it.
            if (iq.Type != IqType.result || iq.Id != packetId || iq.Vcard == null)
                return;
            Vcard vc = iq.Vcard;
            lblName.Text = vc.Fullname + "(" + vc.UName + ")";
            lblCompany.Text = vc.CompanyName;
            // The signature is shown only when IsSig is "0"; any other value leaves lblSig empty.
            if (vc.IsSig == "0")
                lblSig.Text = vc.SigNatures;
            try
            {
                // The picture resource name is built from HeaderNum; for example, HeaderNum 3
                // gives CC.UI.Resources.headerImg.tx3.jpg. If the resource is missing or cannot be
                // read, the exception is caught and the picture stays empty.
                picHeader.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.tx" + vc.HeaderNum + ".jpg"));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Hides the card unless the mouse is on it.
        /// </summary>
        public void hides()
        {
            // If the mouse came back onto the card after the timer started, isLeave is false and
            // the card stays.
            if (FormAccess.isLeave)
                Hide();
        }

        private void frmUserDetails_MouseEnter(object sender, EventArgs e)
        {
            FormAccess.isLeave = false;
            if (FormAccess.time != null)
                FormAccess.time.Stop();
        }

        private void frmUserDetails_MouseLeave(object sender, EventArgs e)
        {
            // MouseLeave also fires when the mouse moves from the form onto one of its child
            // controls. Testing the screen bounds keeps that move from starting the hide timer.
            if (!Bounds.Contains(Control.MousePosition))
            {
                FormAccess.isLeave = true;
                if (FormAccess.time != null)
                    FormAccess.time.Start();
            }
        }

        private void InitializeComponent()
        {
            this.picHeader = new System.Windows.Forms.PictureBox();
            this.lblName = new System.Windows.Forms.Label();
            this.lblSig = new System.Windows.Forms.Label();
            this.lblCompany = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // picHeader
            // 
            this.picHeader.Location = new System.Drawing.Point(8, 8);
            this.picHeader.Name = "picHeader";
            this.picHeader.Size = new System.Drawing.Size(60, 60);
            this.picHeader.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            // 
            // lblName
            // 
            this.lblName.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Bold);
            this.lblName.Location = new System.Drawing.Point(76, 8);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(180, 18);
            // 
            // lblCompany
            // 
            this.lblCompany.Location = new System.Drawing.Point(76, 28);
            this.lblCompany.Name = "lblCompany";
            this.lblCompany.Size = new System.Drawing.Size(180, 18);
            // 
            // lblSig
            // 
            this.lblSig.ForeColor = System.Drawing.Color.Gray;
            this.lblSig.Location = new System.Drawing.Point(8, 74);
            this.lblSig.Name = "lblSig";
            this.lblSig.Size = new System.Drawing.Size(248, 34);
            // 
            // frmUserDetails
            // 
            this.BackColor = System.Drawing.Color.FromArgb(254, 243, 243);
            this.ClientSize = new System.Drawing.Size(264, 112);
            this.Controls.Add(this.picHeader);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.lblCompany);
            this.Controls.Add(this.lblSig);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frmUserDetails";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.TopMost = true;
            this.MouseEnter += new System.EventHandler(this.frmUserDetails_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.frmUserDetails_MouseLeave);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.PictureBox picHeader;
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.Label lblSig;
        private System.Windows.Forms.Label lblCompany;
    }
}
