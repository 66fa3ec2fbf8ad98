/*
 * Shows a choice of five status categories and a text box, and passes the chosen category and text
 * back to the caller through the public fields. The parameterless constructor lets the user pick
 * any category and starts on the first one. The other two constructors lock the category to a
 * given number, and one of them also fills in existing text. OK validates the text before copying
 * both values and setting DialogResult. Cancel sets DialogResult only, so Type and Info are not
 * touched.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CC.UI.Misc.Button;
using static CC.UI.Shared;

namespace CC.manage
{
    /// <summary>
    /// Dialog for a status category and a short text. Type and Info are set only when OK is
    /// accepted.
    /// </summary>
    public class addStatus : CC.UI.Forms.ParentFrom
    {
        private Label label1;
        private ComboBox cbStatus;
        private TextBox tbInfo;
        private Label label2;
        private CC.UI.Misc.Button.Button button1;
        private CC.UI.Misc.Button.Button butOK;

        /// <summary>
        /// Null until OK is accepted; it then holds the string form of the selected item's Value.
        /// </summary>
        public String Type;
        /// <summary>
        /// Typed input is capped at 32 characters by tbInfo.MaxLength.
        /// </summary>
        public String Info;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(addStatus));
            this.label1 = new System.Windows.Forms.Label();
            this.cbStatus = new System.Windows.Forms.ComboBox();
            this.tbInfo = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.button1 = new CC.UI.Misc.Button.Button();
            this.butOK = new CC.UI.Misc.Button.Button();
            this.plMidMid.SuspendLayout();
            this.SuspendLayout();
            // 
            // plMidMid
            // 
            this.plMidMid.Controls.Add(this.butOK);
            this.plMidMid.Controls.Add(this.button1);
            this.plMidMid.Controls.Add(this.label2);
            this.plMidMid.Controls.Add(this.tbInfo);
            this.plMidMid.Controls.Add(this.cbStatus);
            this.plMidMid.Controls.Add(this.label1);
            this.plMidMid.Size = new System.Drawing.Size(320, 195);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(26, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "选择状态类别\r\n";
            // 
            // cbStatus
            // 
            this.cbStatus.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbStatus.FormattingEnabled = true;
            this.cbStatus.Location = new System.Drawing.Point(109, 12);
            this.cbStatus.Name = "cbStatus";
            this.cbStatus.Size = new System.Drawing.Size(121, 20);
            this.cbStatus.TabIndex = 1;
            // 
            // tbInfo
            // 
            this.tbInfo.Location = new System.Drawing.Point(26, 62);
            this.tbInfo.MaxLength = 32;
            this.tbInfo.Multiline = true;
            this.tbInfo.Name = "tbInfo";
            this.tbInfo.Size = new System.Drawing.Size(271, 100);
            this.tbInfo.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(27, 43);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(113, 12);
            this.label2.TabIndex = 3;
            this.label2.Text = "文字内容(32字以内)";
            // 
            // button1
            // 
            this.button1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("button1.BackgroundImage")));
            this.button1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.button1.Caption = "取消";
            this.button1.DialogResult = System.Windows.Forms.DialogResult.None;
            this.button1.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))));
            this.button1.Location = new System.Drawing.Point(222, 168);
            this.button1.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("button1.MouseDownImage")));
            this.button1.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("button1.MouseMoveImage")));
            this.button1.Name = "button1";
            this.button1.NormalImage = ((System.Drawing.Image)(resources.GetObject("button1.NormalImage")));
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 4;
            this.button1.ToolTip = null;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // butOK
            // 
            this.butOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("butOK.BackgroundImage")));
            this.butOK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.butOK.Caption = "确定";
            this.butOK.DialogResult = System.Windows.Forms.DialogResult.None;
            this.butOK.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))));
            this.butOK.Location = new System.Drawing.Point(128, 168);
            this.butOK.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("butOK.MouseDownImage")));
            this.butOK.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("butOK.MouseMoveImage")));
            this.butOK.Name = "butOK";
            this.butOK.NormalImage = ((System.Drawing.Image)(resources.GetObject("butOK.NormalImage")));
            this.butOK.Size = new System.Drawing.Size(75, 23);
            this.butOK.TabIndex = 5;
            this.butOK.ToolTip = null;
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // addStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(322, 236);
            this.Name = "addStatus";
            this.Text = "状态信息设置";
            this.Load += new System.EventHandler(this.addStatus_Load);
            this.plMidMid.ResumeLayout(false);
            this.plMidMid.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Nothing in this form assigns it, so it stays null and Dispose goes straight to
        /// base.Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public addStatus()
        {
            this.InitializeComponent();
            cbStatus.Items.Clear();
            // Item values "1" to "5" follow list order, so a type number maps to index type - 1.
            cbStatus.Items.Add(new itemEx("1", "我有空"));
            cbStatus.Items.Add(new itemEx("2", "忙碌中"));
            cbStatus.Items.Add(new itemEx("3", "不在电脑旁"));
            cbStatus.Items.Add(new itemEx("4", "接听电话中"));
            cbStatus.Items.Add(new itemEx("5", "就餐中"));
            // The combo box is a DropDownList that starts on index 0, so SelectedItem is set when
            // OK reads it.
            cbStatus.SelectedIndex = 0;
        }

        /// <summary>
        /// The category is fixed to type, so the user can only enter the text.
        /// </summary>
        public addStatus(int type)
        {
            InitializeComponent();
            cbStatus.Items.Clear();
            cbStatus.Items.Add(new itemEx("1", "我有空"));
            cbStatus.Items.Add(new itemEx("2", "忙碌中"));
            cbStatus.Items.Add(new itemEx("3", "不在电脑旁"));
            cbStatus.Items.Add(new itemEx("4", "接听电话中"));
            cbStatus.Items.Add(new itemEx("5", "就餐中"));

            // type must be 1 to 5, or setting SelectedIndex throws. Disabling the combo box fixes
            // the category.
            cbStatus.SelectedIndex = type - 1;
            cbStatus.Enabled = false;
        }

        /// <summary>
        /// Works like the single-argument constructor but also prefills the existing text, trimmed,
        /// for editing.
        /// </summary>
        public addStatus(int type,string text)
        {
            InitializeComponent();
            cbStatus.Items.Clear();
            cbStatus.Items.Add(new itemEx("1", "我有空"));
            cbStatus.Items.Add(new itemEx("2", "忙碌中"));
            cbStatus.Items.Add(new itemEx("3", "不在电脑旁"));
            cbStatus.Items.Add(new itemEx("4", "接听电话中"));
            cbStatus.Items.Add(new itemEx("5", "就餐中"));

            cbStatus.SelectedIndex = type - 1;
            cbStatus.Enabled = false;

            // text must not be null, because Trim is called on it.
            tbInfo.Text = text.Trim();
        }

        private void addStatus_Load(object sender, EventArgs e)
        {

        }

        private void butOK_Click(object sender, EventArgs e)
        {
            // Empty or whitespace-only text is rejected. The dialog stays open and DialogResult is
            // left unchanged.
            if (tbInfo.Text.Trim() == "")
            {
                MessageBox.Show("状态信息不能为空!");
            }
            else
            {
                // The cast holds because only itemEx objects are added to cbStatus.
                Type = ((itemEx)cbStatus.SelectedItem).Value.ToString();
                // Info keeps the text as typed, including surrounding spaces. Only the emptiness
                // check trims it.
                Info = tbInfo.Text;
                this.DialogResult = DialogResult.OK;
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Type and Info keep whatever they held before.
            this.DialogResult = DialogResult.Cancel;
        }

    }
}
