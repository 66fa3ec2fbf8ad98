/*
 * Edits the signature text and its display flag on one settings page. Bind fills the controls from
 * config. Every edit raises IsUpdateSigNatures, and so do Bind's own assignments when a value
 * differs. Save copies the controls into config and into the fields sigText and isSig, and updates
 * the main panel label. It then asks the server for the own vCard, and VcardResult writes the
 * saved values into the reply and sends it back with a set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using agsXMPP;
using agsXMPP.protocol.client;
using agsXMPP.protocol.iq.vcard;
using CC.Common;
using CC.Config;
using CC.code;
using CC.UI.Misc;

namespace CC.manage.control
{
    /// <summary>
    /// 个性设置›个性签名: the signature text and whether the main panel shows it. The profile
    /// window posts message 10000 with 10 to the settings window after it saved a signature, and
    /// that rebinds this page.
    /// </summary>
    public class Signatures : UserControl
    {
        public delegate void UpdateSigNatures();
        public event UpdateSigNatures IsUpdateSigNatures;

        private RoundPanel panel1;
        private Label label1;
        private CheckBox cbIsSig;
        private TextBox tbSig;
        private IContainer components = null;

        /// <summary>
        /// These fields hold the values as they were when Save ran. VcardResult reads them when the
        /// vCard reply arrives, so edits made in the text box after Save do not reach the server.
        /// </summary>
        private string sigText;
        private bool isSig;

        public Signatures()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panel1 = new RoundPanel();
            this.label1 = new Label();
            this.cbIsSig = new CheckBox();
            this.tbSig = new TextBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.panel1.BackColor = Color.White;
            this.panel1.BorderColor = Color.FromArgb(252, 192, 191);
            this.panel1.Controls.Add(this.tbSig);
            this.panel1.Controls.Add(this.cbIsSig);
            this.panel1.Controls.Add(this.label1);
            this.panel1.IsNeedBorder = true;
            this.panel1.IsNeedSmooth = false;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(420, 366);
            this.panel1.SmoothRadius = 8;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(18, 21);
            this.label1.Name = "label1";
            this.label1.Text = "个性签名";
            this.cbIsSig.AutoSize = true;
            this.cbIsSig.Location = new Point(36, 48);
            this.cbIsSig.Name = "cbIsSig";
            this.cbIsSig.Text = "在主面板上显示个性签名";
            this.cbIsSig.CheckedChanged += new EventHandler(this.Changed);
            this.tbSig.Location = new Point(36, 76);
            this.tbSig.MaxLength = 100;
            this.tbSig.Multiline = true;
            this.tbSig.Name = "tbSig";
            this.tbSig.Size = new Size(348, 80);
            this.tbSig.TextChanged += new EventHandler(this.Changed);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(253, 243, 242);
            this.Controls.Add(this.panel1);
            this.Name = "Signatures";
            this.Size = new Size(420, 366);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        public void Bind()
        {
            cbIsSig.Checked = config.IsSig;
            tbSig.Text = config.SigText;
        }

        private void Changed(object sender, EventArgs e)
        {
            if (IsUpdateSigNatures != null) IsUpdateSigNatures();
        }

        /// <summary>
        /// Updates config and the main panel as the profile window does, and stores both values
        /// on the server: the own vCard is fetched and sent back with them changed, so the other
        /// profile fields stay as they are.
        /// </summary>
        public void Save()
        {
            isSig = config.IsSig = cbIsSig.Checked;
            sigText = config.SigText = tbSig.Text;

            // If FromHandle gives null, defaultFrom is used instead. If both are null, only config
            // and the server are updated.
            frmDefault frm = (frmDefault)Control.FromHandle((IntPtr)ClassName.Default) ?? FormAccess.defaultFrom;
            if (frm != null)
            {
                frm.lblSig.Text = Web.Common.StringUtil.CutString(sigText, 25, true);
                frm.SetSigTip(sigText);
                frm.lblSig.Visible = isSig;
            }

            VcardIq vi = new VcardIq(IqType.get, FormAccess.xmlConn.MyJID);
            FormAccess.xmlConn.IqGrabber.SendIq(vi, new IqCB(VcardResult), null);
        }

        private void VcardResult(object sender, IQ iq, object data)
        {
            // An error reply, or a reply without a vCard, ends here. By then config and the main
            // panel have already changed, but nothing is sent to the server.
            if (iq.Type != IqType.result || iq.Vcard == null)
                return;
            Vcard vc = iq.Vcard;
            vc.SigNatures = sigText;
            vc.IsSig = isSig ? "0" : "1";
            VcardIq vi = new VcardIq(IqType.set, FormAccess.xmlConn.MyJID);
            vi.Vcard = vc;
            FormAccess.xmlConn.Send(vi);
        }
    }
}
