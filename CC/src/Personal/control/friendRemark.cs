/*
 * Shows one multiline note of up to 500 characters in a bordered round panel, and tells the host
 * page about each change of the text through updateIsRemark.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CC.UI.Misc;

namespace CC.Personal.control
{
    /// <summary>
    /// Remark tab of a friend's profile: my note about the friend in tbRemark. Every edit
    /// raises updateIsRemark.
    /// </summary>
    public class friendRemark : UserControl
    {
        public delegate void UpdateIsRemark();
        public event UpdateIsRemark updateIsRemark;

        private RoundPanel roundPanel1;
        private Label label1;
        public TextBox tbRemark;

        public friendRemark()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.roundPanel1 = new RoundPanel();
            this.label1 = new Label();
            this.tbRemark = new TextBox();
            this.roundPanel1.SuspendLayout();
            this.SuspendLayout();
            this.roundPanel1.BackColor = Color.FromArgb(253, 243, 243);
            this.roundPanel1.BorderColor = Color.FromArgb(225, 152, 151);
            this.roundPanel1.Controls.Add(this.tbRemark);
            this.roundPanel1.Controls.Add(this.label1);
            this.roundPanel1.IsNeedBorder = true;
            this.roundPanel1.IsNeedSmooth = false;
            this.roundPanel1.Location = new Point(0, 0);
            this.roundPanel1.Name = "roundPanel1";
            this.roundPanel1.Size = new Size(432, 210);
            this.roundPanel1.SmoothRadius = 8;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 14);
            this.label1.Name = "label1";
            this.label1.Text = "我对好友的备注:";
            this.tbRemark.Location = new Point(14, 36);
            this.tbRemark.MaxLength = 500;
            this.tbRemark.Multiline = true;
            this.tbRemark.Name = "tbRemark";
            this.tbRemark.ScrollBars = ScrollBars.Vertical;
            this.tbRemark.Size = new Size(400, 160);
            this.tbRemark.TextChanged += new EventHandler(this.tbRemark_TextChanged);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.roundPanel1);
            this.Name = "friendRemark";
            this.Size = new Size(432, 210);
            this.roundPanel1.ResumeLayout(false);
            this.roundPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Fires on any text change, including text set from code when the friend's note is loaded;
        /// with no subscriber nothing happens.
        /// </summary>
        private void tbRemark_TextChanged(object sender, EventArgs e)
        {
            if (updateIsRemark != null)
            {
                updateIsRemark();
            }
        }
    }
}
