/*
 * Edits an automatic reply in a rich text box with a toolbar for font family, size, bold,
 * underline, italic and a face picker. RecordBoxFont is the shared state. The combo boxes and
 * style buttons rebuild it from RTBRecord's current font, and RTBRecord_TextChanged puts it back
 * on the whole box after every edit. The MouseLeave handlers read it to choose each style button's
 * image. The constructor calls SetFontName after InitializeComponent, so RecordBoxFont is set
 * before any text change. The face picker is a separate modeless window kept in frmface and placed
 * above its button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Remoting.Messaging;
using System.Windows.Forms;
using IMLibrary.ClientService;
using CC.UI.Misc;
using IMLibrary.ExtRichTextBox;
using System.Drawing.Text;
using static CC.UI.Shared;
using System.Web.Services.Protocols;
namespace CC.manage
{
    /// <summary>
    /// Dialog that edits an automatic reply in RTBRecord. Save returns OK and Cancel returns
    /// Cancel, so the caller reads RTBRecord afterwards. RecordBoxFont holds the style the toolbar
    /// images reflect.
    /// </summary>
    public class autoMsg : CC.UI.Forms.ParentFrom
    {
        /// <summary>
        /// Created on the first face click and reused until it is disposed.
        /// </summary>
        frmFace frmface;
        /// <summary>
        /// Last font built by any toolbar handler. Because RTBRecord_TextChanged copies it to the
        /// box, all text takes this font after the next edit.
        /// </summary>
        Font RecordBoxFont;

        private Label label1;
        private RoundPanel rpanel;
        private panel panel1;
        private PictureBox picItalic;
        private PictureBox picUnit;
        private PictureBox picbold;
        private ComboBox cbFontSize;
        private ComboBox cbFontName;
        private PictureBox picFace;
        private Label lblCancel;
        private Label lblSave;
        /// <summary>
        /// Public, so code outside the form can read the edited content once the dialog closes.
        /// </summary>
        public MyExtRichTextBox RTBRecord;
        private System.ComponentModel.IContainer components = null;
        public autoMsg()
        {
            // SetFontName must run after this call, because it fills cbFontName, which the
            // designer code creates.
            this.InitializeComponent();
            this.SetFontName();
        }
        private void picFace_Click(object sender, EventArgs e)
        {
            // One picker is reused and bound to RTBRecord. A new one is made only if none exists
            // yet or the last one was closed and disposed.
            if (frmface == null || frmface.IsDisposed)
                frmface = new frmFace(RTBRecord);
            // Sums the Top offsets of picFace and three ancestor levels plus the form's Top.
            // Subtracting the picker's height makes it open just above the button.
            int y = this.picFace.Top + this.picFace.Parent.Top + this.picFace.Parent.Parent.Top + this.picFace.Parent.Parent.Parent.Top + this.Top - frmface.Height;
            // Left offsets are summed over the same chain, so the picker lines up with the
            // button's left edge.
            int x = this.picFace.Left + this.picFace.Parent.Left + this.picFace.Parent.Parent.Left + this.picFace.Parent.Parent.Parent.Left + this.Left;
            // The parent chain is panel1, rpanel and plMidMid. For example, with picFace.Top 11,
            // panel1 at 0, rpanel at 34, plMidMid at 30 and the form at 200, y is 275 minus the
            // picker height.
            frmface.Refresh();
            frmface.Location = new Point(x, y);
            frmface.SetDesktopLocation(x, y);
            // Show, not ShowDialog, keeps the picker modeless, so this dialog stays usable while
            // it is open.
            frmface.Show();
        }
        /// <summary>
        /// Sets RecordBoxFont before any edit can happen. RTBRecord_TextChanged assigns it to the
        /// box, so it must not be null by then.
        /// </summary>
        public void SetFontName()
        {
            // Lists every installed font family, so cbFontName offers any of them.
            InstalledFontCollection IFC = new InstalledFontCollection();
            foreach (FontFamily FF in IFC.Families)
            {
                this.cbFontName.Items.Add(FF.Name);
            }
            // The box then shows the same family that RecordBoxFont gets on the next line.
            this.cbFontName.Text = "宋体";
            // This is 10 pt, while the designer font is 10.5 pt, so the first edit changes the box
            // to 10 pt.
            this.RecordBoxFont = new Font("宋体", 10);
        }
        /// <summary>
        /// The next text change spreads this font over all text through RTBRecord_TextChanged.
        /// </summary>
        private void cbFontName_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The new font takes size and style from the whole box's Font, not from the selection.
            this.RecordBoxFont = new Font(this.cbFontName.Text, this.RTBRecord.Font.Size, this.RTBRecord.Font.Style);    
            // SelectionFont applies to the selected text, or to the insertion point when nothing
            // is selected.
            this.RTBRecord.SelectionFont = this.RecordBoxFont;
        }
        /// <summary>
        /// Keeps the box's family and style and changes only the size. For example, picking "14"
        /// with 宋体 Bold gives 宋体 14 pt Bold.
        /// </summary>
        private void cbFontSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The list items are whole numbers from 8 to 36. Text that is not an integer would
            // make ToInt32 throw a FormatException.
            this.RecordBoxFont = new Font(this.RTBRecord.Font.FontFamily.Name, (float)Convert.ToInt32(this.cbFontSize.Text), this.RTBRecord.Font.Style);
            this.RTBRecord.SelectionFont = this.RecordBoxFont;
        }
        /// <summary>
        /// Toggles bold for the whole box and swaps the button image to match the new state.
        /// </summary>
        private void picbold_Click(object sender, EventArgs e)
        {
            // IsBold is the state after the click, the opposite of the current font.
            bool IsBold = this.RTBRecord.Font.Bold ? false : true;
            // xtsz_jc2 is shown while bold is on and xtsz_B while it is off, the same pair
            // picbold_MouseLeave chooses between.
            if (IsBold)
            {
                this.picbold.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.system.xtsz_jc2.gif"));
            }
            else
            {
                this.picbold.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.system.xtsz_B.gif"));
            }
            this.picbold.Refresh();
            // The style is rebuilt from scratch: the toggled flag plus the other two flags carried
            // over from the current font. Regular is 0, so the result is their union. For example,
            // clicking bold on an italic font gives Bold | Italic.
            FontStyle TempFontStyle = FontStyle.Regular;
            if (IsBold) TempFontStyle = FontStyle.Bold;
            if (this.RTBRecord.Font.Italic)
            {
                if (TempFontStyle != FontStyle.Regular)
                    TempFontStyle = TempFontStyle | FontStyle.Italic;
                else
                    TempFontStyle = FontStyle.Italic;
            }
            if (this.RTBRecord.Font.Underline)
            {
                if (TempFontStyle != FontStyle.Regular)
                    TempFontStyle = TempFontStyle | FontStyle.Underline;
                else
                    TempFontStyle = FontStyle.Underline;
            }
            // This constructor keeps the family and size of the current font and changes only the
            // style.
            this.RecordBoxFont = new Font(this.RTBRecord.Font, TempFontStyle);
            // Applies to the whole box, unlike the combo boxes, which set SelectionFont.
            this.RTBRecord.Font = this.RecordBoxFont;
        }
        private void picUnit_Click(object sender, EventArgs e)
        {
            // IsUnit is the underline state after the click. The style is then built the same way
            // as in picbold_Click.
            bool IsUnit = this.RTBRecord.Font.Underline ? false : true;
            if (IsUnit)
            {
                // xtsz_xhx2 marks underline on and xtsz_U marks it off, matching
                // picUnit_MouseLeave.
                this.picUnit.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.system.xtsz_xhx2.gif"));
            }
            else
            {
                this.picUnit.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.system.xtsz_U.gif"));
            }
            this.picUnit.Refresh();
            FontStyle TempFontStyle = FontStyle.Regular;
            if (IsUnit) TempFontStyle = FontStyle.Underline;
            if (this.RTBRecord.Font.Bold)
            {
                if (TempFontStyle != FontStyle.Regular)
                    TempFontStyle = TempFontStyle | FontStyle.Bold;
                else
                    TempFontStyle = FontStyle.Bold;
            }
            if (this.RTBRecord.Font.Italic)
            {
                if (TempFontStyle != FontStyle.Regular)
                    TempFontStyle = TempFontStyle | FontStyle.Italic;
                else
                    TempFontStyle = FontStyle.Italic;
            }
            // For example, clicking underline on a Bold Italic font gives Bold | Italic |
            // Underline in the same family and size.
            this.RecordBoxFont = new Font(RTBRecord.Font, TempFontStyle);
            this.RTBRecord.Font = this.RecordBoxFont;
        }
        private void picItalic_Click(object sender, EventArgs e)
        {
            // IsItalic is the italic state after the click. Bold and underline are carried over
            // from the current font.
            bool IsItalic = this.RTBRecord.Font.Italic ? false : true;
            if (IsItalic)
            {
                // xtsz_qx2 marks italic on and xtsz_I marks it off, matching picItalic_MouseLeave.
                this.picItalic.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.system.xtsz_qx2.gif"));
            }
            else
            {
                this.picItalic.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.system.xtsz_I.gif"));
            }
            this.picItalic.Refresh();
            FontStyle TempFontStyle = FontStyle.Regular;
            if (IsItalic) TempFontStyle = FontStyle.Italic;
            if (this.RTBRecord.Font.Bold)
            {
                if (TempFontStyle != FontStyle.Regular)
                    TempFontStyle = TempFontStyle | FontStyle.Bold;
                else
                    TempFontStyle = FontStyle.Bold;
            }
            if (this.RTBRecord.Font.Underline)
            {
                if (TempFontStyle != FontStyle.Regular)
                    TempFontStyle = TempFontStyle | FontStyle.Underline;
                else
                    TempFontStyle = FontStyle.Underline;
            }
            // For example, clicking italic on a Bold Italic font drops Italic and leaves Bold.
            this.RecordBoxFont = new Font( RTBRecord.Font,  TempFontStyle);
            this.RTBRecord.Font = RecordBoxFont;
        }
        /// <summary>
        /// Assigning Font replaces any SelectionFont set earlier, so a family or size picked for a
        /// selection covers all text after the next edit.
        /// </summary>
        private void RTBRecord_TextChanged(object sender, EventArgs e)
        {
            // Keeps the whole box in RecordBoxFont after every text change.
            this.RTBRecord.Font = RecordBoxFont;
        }

        private void lblSave_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes a dialog shown with ShowDialog and returns this value to
            // the caller.
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Returns Cancel to a caller using ShowDialog and leaves RTBRecord as it was edited.
        /// </summary>
        private void lblCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
        }

        private void picbold_MouseEnter(object sender, EventArgs e)
        {
            // The hover image does not depend on state. MouseLeave restores it from
            // RecordBoxFont.Bold, which the click handler keeps in step.
            this.picbold.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.system.xtsz_jc1.gif"));
            this.picbold.Refresh();
        }

        /// <summary>
        /// Reads RecordBoxFont, not RTBRecord.Font. The click handler sets both to the same font,
        /// so either gives the same image.
        /// </summary>
        private void picbold_MouseLeave(object sender, EventArgs e)
        {
            if (RecordBoxFont.Bold)
            {
                this.picbold.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.system.xtsz_jc2.gif"));
            }
            else
            {
                this.picbold.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.system.xtsz_B.gif"));
            }
            this.picbold.Refresh();
        }

        /// <summary>
        /// Hover image for underline. picUnit_MouseLeave restores the image for the current state.
        /// </summary>
        private void picUnit_MouseEnter(object sender, EventArgs e)
        {
            this.picUnit.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.system.xtsz_xhx1.gif"));
            this.picUnit.Refresh();
        }

        /// <summary>
        /// RecordBoxFont is never null here, because SetFontName sets it during construction.
        /// </summary>
        private void picUnit_MouseLeave(object sender, EventArgs e)
        {
            if (RecordBoxFont.Underline)
            {
                this.picUnit.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.system.xtsz_xhx2.gif"));
            }
            else
            {
                this.picUnit.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.system.xtsz_U.gif"));
            }
            this.picUnit.Refresh();
        }

        /// <summary>
        /// Hover image for italic. picItalic_MouseLeave restores the image for the current state.
        /// </summary>
        private void picItalic_MouseEnter(object sender, EventArgs e)
        {
            this.picItalic.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.system.xtsz_qx1.gif"));
            this.picItalic.Refresh();
        }

        /// <summary>
        /// Same choice as picbold_MouseLeave, keyed on RecordBoxFont.Italic.
        /// </summary>
        private void picItalic_MouseLeave(object sender, EventArgs e)
        {
            if (RecordBoxFont.Italic)
            {
                this.picItalic.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.system.xtsz_qx2.gif"));
            }
            else
            {
                this.picItalic.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.system.xtsz_I.gif"));
            }
            this.picItalic.Refresh();
        }

        private void picFace_MouseEnter(object sender, EventArgs e)
        {
            this.picFace.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.system.xtsz_bq1.gif"));
            this.picFace.Refresh();
        }

        /// <summary>
        /// The face button has no on or off state, so leaving always restores xtsz_bq.png.
        /// </summary>
        private void picFace_MouseLeave(object sender, EventArgs e)
        {
            this.picFace.BackgroundImage = Image.FromStream(AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.system.xtsz_bq.png"));
            this.picFace.Refresh();
        }
        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Nothing in this form assigns components, so it stays null and only base.Dispose
            // runs.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region 组件设计器生成的代码
        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(autoMsg));
            this.label1 = new System.Windows.Forms.Label();
            this.rpanel = new CC.UI.Misc.RoundPanel();
            this.RTBRecord = new MyExtRichTextBox();
            this.panel1 = new CC.UI.Misc.panel();
            this.picItalic = new System.Windows.Forms.PictureBox();
            this.picUnit = new System.Windows.Forms.PictureBox();
            this.picbold = new System.Windows.Forms.PictureBox();
            this.cbFontSize = new System.Windows.Forms.ComboBox();
            this.cbFontName = new System.Windows.Forms.ComboBox();
            this.picFace = new System.Windows.Forms.PictureBox();
            this.lblSave = new System.Windows.Forms.Label();
            this.lblCancel = new System.Windows.Forms.Label();
            this.plMidMid.SuspendLayout();
            this.rpanel.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picItalic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picUnit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picbold)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picFace)).BeginInit();
            this.SuspendLayout();
            // 
            // plMidMid
            // 
            this.plMidMid.Controls.Add(this.lblCancel);
            this.plMidMid.Controls.Add(this.lblSave);
            this.plMidMid.Controls.Add(this.rpanel);
            this.plMidMid.Controls.Add(this.label1);
            this.plMidMid.Size = new System.Drawing.Size(344, 185);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(71, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "请输入内容:";
            // 
            // rpanel
            // 
            this.rpanel.BorderColor = System.Drawing.Color.FromArgb(254, 190, 191);
            this.rpanel.Controls.Add(this.RTBRecord);
            this.rpanel.Controls.Add(this.panel1);
            this.rpanel.IsNeedBorder = true;
            this.rpanel.IsNeedSmooth = false;
            this.rpanel.Location = new System.Drawing.Point(12, 34);
            this.rpanel.Name = "rpanel";
            this.rpanel.Size = new System.Drawing.Size(320, 114);
            this.rpanel.SmoothRadius = 8;
            this.rpanel.TabIndex = 1;
            // 
            // RTBRecord
            // 
            this.RTBRecord.BackColor = System.Drawing.SystemColors.Window;
            this.RTBRecord.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.RTBRecord.Dock = System.Windows.Forms.DockStyle.Fill;
            this.RTBRecord.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.RTBRecord.HideSelection = false;
            this.RTBRecord.HiglightColor = IMLibrary.ExtRichTextBox.RtfColor.White;
            this.RTBRecord.Location = new System.Drawing.Point(0, 0);
            this.RTBRecord.Name = "RTBRecord";
            this.RTBRecord.Size = new System.Drawing.Size(320, 114);
            this.RTBRecord.TabIndex = 0;
            this.RTBRecord.Text = "";
            this.RTBRecord.TextColor = IMLibrary.ExtRichTextBox.RtfColor.Black;
            this.RTBRecord.TextChanged += new System.EventHandler(this.RTBRecord_TextChanged);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(253, 227, 228);
            this.panel1.Controls.Add(this.picItalic);
            this.panel1.Controls.Add(this.picUnit);
            this.panel1.Controls.Add(this.picbold);
            this.panel1.Controls.Add(this.cbFontSize);
            this.panel1.Controls.Add(this.cbFontName);
            this.panel1.Controls.Add(this.picFace);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(320, 41);
            this.panel1.TabIndex = 0;
            // 
            // picItalic
            // 
            this.picItalic.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picItalic.BackgroundImage")));
            this.picItalic.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.picItalic.Location = new System.Drawing.Point(290, 11);
            this.picItalic.Name = "picItalic";
            this.picItalic.Size = new System.Drawing.Size(24, 22);
            this.picItalic.TabIndex = 1;
            this.picItalic.TabStop = false;
            this.picItalic.MouseLeave += new System.EventHandler(this.picItalic_MouseLeave);
            this.picItalic.Click += new System.EventHandler(this.picItalic_Click);
            this.picItalic.MouseEnter += new System.EventHandler(this.picItalic_MouseEnter);
            // 
            // picUnit
            // 
            this.picUnit.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picUnit.BackgroundImage")));
            this.picUnit.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.picUnit.Location = new System.Drawing.Point(257, 11);
            this.picUnit.Name = "picUnit";
            this.picUnit.Size = new System.Drawing.Size(24, 22);
            this.picUnit.TabIndex = 5;
            this.picUnit.TabStop = false;
            this.picUnit.MouseLeave += new System.EventHandler(this.picUnit_MouseLeave);
            this.picUnit.Click += new System.EventHandler(this.picUnit_Click);
            this.picUnit.MouseEnter += new System.EventHandler(this.picUnit_MouseEnter);
            // 
            // picbold
            // 
            this.picbold.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picbold.BackgroundImage")));
            this.picbold.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.picbold.Location = new System.Drawing.Point(222, 11);
            this.picbold.Name = "picbold";
            this.picbold.Size = new System.Drawing.Size(24, 22);
            this.picbold.TabIndex = 4;
            this.picbold.TabStop = false;
            this.picbold.MouseLeave += new System.EventHandler(this.picbold_MouseLeave);
            this.picbold.Click += new System.EventHandler(this.picbold_Click);
            this.picbold.MouseEnter += new System.EventHandler(this.picbold_MouseEnter);
            // 
            // cbFontSize
            // 
            this.cbFontSize.FormattingEnabled = true;
            this.cbFontSize.Items.AddRange(new object[] {
            "8",
            "10",
            "12",
            "14",
            "18",
            "24",
            "36"});
            this.cbFontSize.Location = new System.Drawing.Point(135, 11);
            this.cbFontSize.Name = "cbFontSize";
            this.cbFontSize.Size = new System.Drawing.Size(81, 20);
            this.cbFontSize.TabIndex = 3;
            this.cbFontSize.Text = "10";
            this.cbFontSize.SelectedIndexChanged += new System.EventHandler(this.cbFontSize_SelectedIndexChanged);
            // 
            // cbFontName
            // 
            this.cbFontName.FormattingEnabled = true;
            this.cbFontName.Location = new System.Drawing.Point(43, 11);
            this.cbFontName.Name = "cbFontName";
            this.cbFontName.Size = new System.Drawing.Size(86, 20);
            this.cbFontName.TabIndex = 2;
            this.cbFontName.SelectedIndexChanged += new System.EventHandler(this.cbFontName_SelectedIndexChanged);
            // 
            // picFace
            // 
            this.picFace.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picFace.BackgroundImage")));
            this.picFace.Location = new System.Drawing.Point(18, 11);
            this.picFace.Name = "picFace";
            this.picFace.Size = new System.Drawing.Size(24, 22);
            this.picFace.TabIndex = 1;
            this.picFace.TabStop = false;
            this.picFace.MouseLeave += new System.EventHandler(this.picFace_MouseLeave);
            this.picFace.Click += new System.EventHandler(this.picFace_Click);
            this.picFace.MouseEnter += new System.EventHandler(this.picFace_MouseEnter);
            // 
            // lblSave
            // 
            this.lblSave.ForeColor = System.Drawing.Color.White;
            this.lblSave.Image = ((System.Drawing.Image)(resources.GetObject("lblSave.Image")));
            this.lblSave.Location = new System.Drawing.Point(220, 156);
            this.lblSave.Name = "lblSave";
            this.lblSave.Size = new System.Drawing.Size(52, 22);
            this.lblSave.TabIndex = 2;
            this.lblSave.Text = "保存";
            this.lblSave.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblSave.Click += new System.EventHandler(this.lblSave_Click);
            // 
            // lblCancel
            // 
            this.lblCancel.ForeColor = System.Drawing.Color.White;
            this.lblCancel.Image = ((System.Drawing.Image)(resources.GetObject("lblCancel.Image")));
            this.lblCancel.Location = new System.Drawing.Point(280, 156);
            this.lblCancel.Name = "lblCancel";
            this.lblCancel.Size = new System.Drawing.Size(52, 22);
            this.lblCancel.TabIndex = 3;
            this.lblCancel.Text = "取消";
            this.lblCancel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblCancel.Click += new System.EventHandler(this.lblCancel_Click);
            // 
            // autoMsg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.ClientSize = new System.Drawing.Size(346, 226);
            this.MinimizeBox = true;
            this.Name = "autoMsg";
            this.plMidMid.ResumeLayout(false);
            this.plMidMid.PerformLayout();
            this.rpanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picItalic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picUnit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picbold)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picFace)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
