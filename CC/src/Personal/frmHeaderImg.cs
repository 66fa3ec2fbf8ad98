/*
 * Builds a 5 by 5 grid of clickable avatar boxes and keeps exactly one of them highlighted as the
 * current pick. When the user confirms, it sends the pick to the server and updates the open
 * windows without waiting for a reply. The constructor marks the box for the incoming number, and
 * clicks move the highlight through Choose. btnOk_Click reads the number back from the highlighted
 * box's Tag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using agsXMPP.protocol.client;
using agsXMPP.protocol.iq.vcard;
using CC.Common;

namespace CC.Personal
{
    /// <summary>
    /// Avatar picker of the profile window: the 25 avatars of the shared image list. OK sends
    /// the new number in a vCard set that carries only HeaderNum and shows it in the profile
    /// window and on the main panel.
    /// </summary>
    public class frmHeaderImg : CC.UI.Forms.ParentFrom
    {
        /// <summary>
        /// Grid pitch in pixels; each box is 4 pixels smaller than this, which leaves a gap between
        /// neighbours.
        /// </summary>
        private const int Cell = 44;
        private int headerNum;
        private frmDefault frmdefault;
        private PersonalInfo owner;
        /// <summary>
        /// The highlighted box, or null while nothing is picked; in that state OK does nothing.
        /// </summary>
        private PictureBox selected;

        public frmHeaderImg(int headerNum, frmDefault frmdefault, PersonalInfo owner)
        {
            this.headerNum = headerNum;
            this.frmdefault = frmdefault;
            this.owner = owner;
            InitializeComponent();
            this.TitleName = "更换头像";
            // Starts at 1 so the box number, image index and Tag all agree; for example i = 7
            // gives column 6 % 5 = 1 and row 6 / 5 = 1, so the box sits at (54, 54).
            for (int i = 1; i <= 25; i++)
            {
                PictureBox pic = new PictureBox();
                pic.Image = CC.code.FormAccess.imgList.Images[i];
                pic.Tag = i;
                pic.Location = new Point(10 + ((i - 1) % 5) * Cell, 10 + ((i - 1) / 5) * Cell);
                pic.Size = new Size(Cell - 4, Cell - 4);
                pic.SizeMode = PictureBoxSizeMode.StretchImage;
                // The padding leaves a margin around the stretched image where the back color
                // shows, which is how the red highlight becomes visible.
                pic.Padding = new Padding(2);
                pic.Click += new EventHandler(pic_Click);
                plMidMid.Controls.Add(pic);
                // A headerNum outside 1..25 matches no box, so the window opens with nothing
                // selected.
                if (i == headerNum)
                    Choose(pic);
            }
        }

        private void Choose(PictureBox pic)
        {
            // Clears the previous box first so that only one box is ever red.
            if (selected != null)
                selected.BackColor = Color.Transparent;
            selected = pic;
            selected.BackColor = Color.Red;
        }

        private void pic_Click(object sender, EventArgs e)
        {
            Choose((PictureBox)sender);
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (selected == null)
                return;
            // Tag holds the boxed int set in the constructor, so this cast always matches.
            headerNum = (int)selected.Tag;
            Vcard vc = new Vcard();
            vc.HeaderNum = headerNum.ToString();
            VcardIq viq = new VcardIq(IqType.set, CC.code.FormAccess.xmlConn.MyJID);
            viq.Vcard = vc;
            // The reply is taken off the connection here; nothing waits for it.
            CC.code.FormAccess.xmlConn.IqGrabber.SendIq(viq, new agsXMPP.IqCB(delegate { }), null);
            // The local copies change at once, even if the server's reply reports an error,
            // because the callback ignores it; resource names are built from the number, so 7
            // gives tx7.jpg and head7.gif.
            CC.code.FormAccess.auth.Header = headerNum.ToString();
            owner.picHeader.Image = ComImage.HandleImages(Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.tx" + headerNum + ".jpg")), owner.picHeader.Size);
            frmdefault.picHeader.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head" + headerNum + ".gif"));
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.btnOk = new CC.UI.Misc.Button.Button();
            this.btnCancel = new CC.UI.Misc.Button.Button();
            this.plMidMid.SuspendLayout();
            this.SuspendLayout();
            // 
            // plMidMid
            // 
            this.plMidMid.Controls.Add(this.btnOk);
            this.plMidMid.Controls.Add(this.btnCancel);
            this.plMidMid.Size = new System.Drawing.Size(240, 270);
            // 
            // btnOk
            // 
            this.btnOk.Caption = "确定";
            this.btnOk.Location = new System.Drawing.Point(96, 238);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(60, 22);
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Caption = "取消";
            this.btnCancel.Location = new System.Drawing.Point(164, 238);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(60, 22);
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // frmHeaderImg
            // 
            this.ClientSize = new System.Drawing.Size(242, 311);
            this.MaximizeBox = false;
            this.Name = "frmHeaderImg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "更换头像";
            this.plMidMid.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private CC.UI.Misc.Button.Button btnOk;
        private CC.UI.Misc.Button.Button btnCancel;
    }
}
