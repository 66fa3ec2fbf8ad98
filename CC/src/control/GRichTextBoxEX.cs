/*
 * Builds a message compose box from a toolbar strip, a send-button panel and a rich text box `r`
 * that fills the rest. Typing happens in `r`. Ctrl+Enter (caught on key-up) and the send button
 * both go through InvokeSendMessage, which raises SendMessage with the plain text and the RTF,
 * then clears the box. The font, emoticon and insert-image buttons change `r` through a dialog or
 * picker. Toolbar icons come from the shared SkinConfig singleton, both at construction and on
 * each SkinChanged event, and Dispose detaches that subscription.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Resources;
using System.Windows.Forms;
using CC.Common.gowk;
using CC.Controls;
using CC.Utility.Diagnostics;

#endregion

namespace CC.control
{
    /// <summary>
    /// 支持基本富文本功能的文本编辑器
    /// </summary>
    public class GRichTextBoxEX : GPanel
    {


        /// <summary>
        /// Raised only from InvokeSendMessage, after the empty-text check, with this control as
        /// sender.
        /// </summary>
        public event SendMessageEventHandler SendMessage;

        #region UI

        private System.ComponentModel.IContainer components;
        private GPanel gPanel1;
        private GButton btncapture;
        private GButton btninsertimage;
        private GButton btnshortcup;
        private GButton btnfont;
        private GButton btnemotion;
        private GButton btnscene;
        private GButton btnsms;
        private GButton btnbackgroud;
        private GPanel gPanel2;
        /// <summary>
        /// The only store of the message being composed; it is also exposed through the
        /// GRichTextBox property.
        /// </summary>
        private GRichTextBox r;
        private GButton btnsend;
        private GButton btnexpand;
        /// <summary>
        /// Holds the send button's normal, active and pressed images read from the resource file;
        /// InitialSkin separately sets the same button's BackgroundImage.
        /// </summary>
        private GImage gImage1;
        private GToolTip gToolTip1;
        #endregion

        /// <summary>
        /// InitializeComponent must run before the lines after it, because it creates every button
        /// and `r` that they use.
        /// </summary>
        public GRichTextBoxEX()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
            // With no anchor, the send button stays centred in its panel when the panel is
            // resized.
            btnsend.Anchor = AnchorStyles.None;
            // KeyDown is wired in InitializeComponent, but sending is driven by this KeyUp
            // handler.
            r.KeyUp += new KeyEventHandler(r_KeyUp);
            InitialSkin();
            // The handler is attached to the shared skin instance, which keeps a reference to this
            // control until Dispose detaches it.
            SkinConfig.Instance.SkinChanged += new EventHandler(Instance_SkinChanged);
        }

        /// <summary>
        /// 初始化皮肤属性
        /// </summary>
        private void InitialSkin()
        {
            // All toolbar icons are loaded from the current skin, at construction and again on
            // SkinChanged.
            SkinConfig skin = SkinConfig.Instance;

            btncapture.BackgroundImage = skin.GetImage("/gowk_skin/images/xTextBox/capture");
            btninsertimage.BackgroundImage = skin.GetImage("/gowk_skin/images/xTextBox/insert");
            btnshortcup.BackgroundImage = skin.GetImage("/gowk_skin/images/xTextBox/shortcup");
            btnfont.BackgroundImage = skin.GetImage("/gowk_skin/images/xTextBox/font");
            btnemotion.BackgroundImage = skin.GetImage("/gowk_skin/images/xTextBox/emotion");
            btnscene.BackgroundImage = skin.GetImage("/gowk_skin/images/xTextBox/scene");
            btnsms.BackgroundImage = skin.GetImage("/gowk_skin/images/xTextBox/sms");
            btnbackgroud.BackgroundImage = skin.GetImage("/gowk_skin/images/xTextBox/background");
            btnsend.BackgroundImage = skin.GetImage("/gowk_skin/images/xTextBox/send");
        }

        /// <summary>
        /// Reloads every icon, so a box that is already open follows a skin switch.
        /// </summary>
        private void Instance_SkinChanged(object sender, EventArgs e)
        {
            InitialSkin();
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing with a new delegate instance works because delegates compare equal by
                // target and method. Without this, the singleton would keep the control alive and
                // call InitialSkin on disposed buttons.
                SkinConfig.Instance.SkinChanged -= new EventHandler(Instance_SkinChanged);
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #region 组件设计器生成的代码



        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器 
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(GRichTextBoxEX));
            this.gPanel1 = new CC.Controls.GPanel();
            this.btnexpand = new CC.Controls.GButton();
            this.btnbackgroud = new CC.Controls.GButton();
            this.btnsms = new CC.Controls.GButton();
            this.btnscene = new CC.Controls.GButton();
            this.btncapture = new CC.Controls.GButton();
            this.btninsertimage = new CC.Controls.GButton();
            this.btnshortcup = new CC.Controls.GButton();
            this.btnfont = new CC.Controls.GButton();
            this.btnemotion = new CC.Controls.GButton();
            this.gPanel2 = new CC.Controls.GPanel();
            this.btnsend = new CC.Controls.GButton();
            this.gImage1 = new CC.Controls.GImage();
            this.r = new CC.Controls.GRichTextBox();
            this.gToolTip1 = new CC.Controls.GToolTip();
            this.gPanel1.SuspendLayout();
            this.gPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // gPanel1
            // 
            this.gPanel1.BackColor = System.Drawing.Color.Transparent;
            this.gPanel1.Controls.Add(this.btnexpand);
            this.gPanel1.Controls.Add(this.btnbackgroud);
            this.gPanel1.Controls.Add(this.btnsms);
            this.gPanel1.Controls.Add(this.btnscene);
            this.gPanel1.Controls.Add(this.btncapture);
            this.gPanel1.Controls.Add(this.btninsertimage);
            this.gPanel1.Controls.Add(this.btnshortcup);
            this.gPanel1.Controls.Add(this.btnfont);
            this.gPanel1.Controls.Add(this.btnemotion);
            this.gPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.gPanel1.GBorderStyle = CC.Controls.GBorderStyle.None;
            this.gPanel1.IsRound = false;
            this.gPanel1.Location = new System.Drawing.Point(0, 0);
            this.gPanel1.Name = "gPanel1";
            this.gPanel1.Size = new System.Drawing.Size(320, 26);
            this.gPanel1.TabIndex = 0;
            // 
            // btnexpand
            // 
            this.btnexpand.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnexpand.GBorderStyle = CC.Controls.GBorderStyle.None;
            this.btnexpand.IsRound = true;
            this.btnexpand.Location = new System.Drawing.Point(288, 3);
            this.btnexpand.Name = "btnexpand";
            this.btnexpand.Size = new System.Drawing.Size(20, 20);
            this.btnexpand.TabIndex = 9;
            this.gToolTip1.SetToolTip(this.btnexpand, "展开");
            this.btnexpand.Click += new System.EventHandler(this.btnexpand_Click);
            // 
            // btnbackgroud
            // 
            this.btnbackgroud.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnbackgroud.GBorderStyle = CC.Controls.GBorderStyle.None;
            this.btnbackgroud.IsRound = true;
            this.btnbackgroud.Location = new System.Drawing.Point(168, 3);
            this.btnbackgroud.Name = "btnbackgroud";
            this.btnbackgroud.Size = new System.Drawing.Size(20, 20);
            this.btnbackgroud.TabIndex = 8;
            this.gToolTip1.SetToolTip(this.btnbackgroud, "背景");
            // 
            // btnsms
            // 
            this.btnsms.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnsms.GBorderStyle = CC.Controls.GBorderStyle.None;
            this.btnsms.IsRound = true;
            this.btnsms.Location = new System.Drawing.Point(192, 3);
            this.btnsms.Name = "btnsms";
            this.btnsms.Size = new System.Drawing.Size(20, 20);
            this.btnsms.TabIndex = 7;
            this.gToolTip1.SetToolTip(this.btnsms, "短信");
            // 
            // btnscene
            // 
            this.btnscene.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnscene.GBorderStyle = CC.Controls.GBorderStyle.None;
            this.btnscene.IsRound = true;
            this.btnscene.Location = new System.Drawing.Point(136, 3);
            this.btnscene.Name = "btnscene";
            this.btnscene.Size = new System.Drawing.Size(20, 20);
            this.btnscene.TabIndex = 6;
            this.gToolTip1.SetToolTip(this.btnscene, "场景");
            // 
            // btncapture
            // 
            this.btncapture.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btncapture.GBorderStyle = CC.Controls.GBorderStyle.None;
            this.btncapture.IsRound = true;
            this.btncapture.Location = new System.Drawing.Point(112, 3);
            this.btncapture.Name = "btncapture";
            this.btncapture.Size = new System.Drawing.Size(20, 20);
            this.btncapture.TabIndex = 5;
            this.gToolTip1.SetToolTip(this.btncapture, "捕捉屏幕");
            this.btncapture.Click += new System.EventHandler(this.btncapture_Click);
            // 
            // btninsertimage
            // 
            this.btninsertimage.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btninsertimage.GBorderStyle = CC.Controls.GBorderStyle.None;
            this.btninsertimage.IsRound = true;
            this.btninsertimage.Location = new System.Drawing.Point(88, 3);
            this.btninsertimage.Name = "btninsertimage";
            this.btninsertimage.Size = new System.Drawing.Size(20, 20);
            this.btninsertimage.TabIndex = 3;
            this.gToolTip1.SetToolTip(this.btninsertimage, "插入图片");
            this.btninsertimage.Click += new System.EventHandler(this.btninsertimage_Click);
            // 
            // btnshortcup
            // 
            this.btnshortcup.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnshortcup.GBorderStyle = CC.Controls.GBorderStyle.None;
            this.btnshortcup.IsRound = true;
            this.btnshortcup.Location = new System.Drawing.Point(56, 3);
            this.btnshortcup.Name = "btnshortcup";
            this.btnshortcup.Size = new System.Drawing.Size(20, 20);
            this.btnshortcup.TabIndex = 1;
            this.gToolTip1.SetToolTip(this.btnshortcup, "快捷回复");
            // 
            // btnfont
            // 
            this.btnfont.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnfont.GBorderStyle = CC.Controls.GBorderStyle.None;
            this.btnfont.IsRound = true;
            this.btnfont.Location = new System.Drawing.Point(8, 3);
            this.btnfont.Name = "btnfont";
            this.btnfont.Size = new System.Drawing.Size(20, 20);
            this.btnfont.TabIndex = 0;
            this.gToolTip1.SetToolTip(this.btnfont, "字体");
            this.btnfont.Click += new System.EventHandler(this.btnfont_Click);
            // 
            // btnemotion
            // 
            this.btnemotion.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnemotion.GBorderStyle = CC.Controls.GBorderStyle.None;
            this.btnemotion.IsRound = true;
            this.btnemotion.Location = new System.Drawing.Point(32, 3);
            this.btnemotion.Name = "btnemotion";
            this.btnemotion.Size = new System.Drawing.Size(20, 20);
            this.btnemotion.TabIndex = 1;
            this.gToolTip1.SetToolTip(this.btnemotion, "表情");
            this.btnemotion.Click += new System.EventHandler(this.btnemotion_Click);
            // 
            // gPanel2
            // 
            this.gPanel2.BackColor = System.Drawing.Color.Transparent;
            this.gPanel2.Controls.Add(this.btnsend);
            this.gPanel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.gPanel2.GBorderStyle = CC.Controls.GBorderStyle.None;
            this.gPanel2.IsRound = false;
            this.gPanel2.Location = new System.Drawing.Point(256, 26);
            this.gPanel2.Name = "gPanel2";
            this.gPanel2.Size = new System.Drawing.Size(64, 70);
            this.gPanel2.TabIndex = 1;
            // 
            // btnsend
            // 
            this.btnsend.GBorderStyle = CC.Controls.GBorderStyle.Line;
            this.btnsend.GImage = this.gImage1;
            this.btnsend.IsRound = true;
            this.btnsend.Location = new System.Drawing.Point(12, 15);
            this.btnsend.Name = "btnsend";
            this.btnsend.Size = new System.Drawing.Size(40, 40);
            this.btnsend.TabIndex = 1;
            this.btnsend.Click += new System.EventHandler(this.btnsend_Click);
            // 
            // gImage1
            // 
            this.gImage1.ActiveImage = ((System.Drawing.Image)(resources.GetObject("gImage1.ActiveImage")));
            this.gImage1.Image = null;
            this.gImage1.NormalImage = ((System.Drawing.Image)(resources.GetObject("gImage1.NormalImage")));
            this.gImage1.PressedImage = ((System.Drawing.Image)(resources.GetObject("gImage1.PressedImage")));
            // 
            // r
            // 
            this.r.BackColor = System.Drawing.Color.Transparent;
            this.r.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.r.Dock = System.Windows.Forms.DockStyle.Fill;
            this.r.HiglightColor = Brasavo.Controls.RtfColor.White;
            this.r.Location = new System.Drawing.Point(0, 26);
            this.r.Name = "r";
            this.r.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.r.Size = new System.Drawing.Size(256, 70);
            this.r.TabIndex = 2;
            this.r.Text = "";
            this.r.TextColor = Brasavo.Controls.RtfColor.Black;
            this.r.KeyDown += new System.Windows.Forms.KeyEventHandler(this.r_KeyDown);
            // 
            // gToolTip1
            // 
            this.gToolTip1.BackColor = System.Drawing.Color.Empty;
            this.gToolTip1.Icon = null;
            this.gToolTip1.MaxTipWidth = 0;
            // 
            // GRichTextBoxEX
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.r);
            this.Controls.Add(this.gPanel2);
            this.Controls.Add(this.gPanel1);
            this.Name = "GRichTextBoxEX";
            this.Size = new System.Drawing.Size(320, 96);
            this.gPanel1.ResumeLayout(false);
            this.gPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private void btnfont_Click(object sender, EventArgs e)
        {
            // The dialog's font is not seeded from the current selection, so it opens with its own
            // defaults.
            FontDialog fd = new FontDialog();
            fd.ShowColor = true;

            // Passing the containing form as owner keeps the dialog modal over that form.
            if (fd.ShowDialog(this.FindForm()) == DialogResult.OK)
            {
                // Both colour and font apply only to the current selection, or to text typed after
                // the caret when nothing is selected.
                r.SelectionColor = fd.Color;
                r.SelectionFont = fd.Font;
            }
        }

        private void btnemotion_Click(object sender, EventArgs e)
        {
            EmotionForm form = new EmotionForm();
            // Keeps the picker above other windows while it is shown.
            form.TopMost = true;
            // The picker opens just below and to the right of the emoticon button, in screen
            // coordinates.
            form.Location = this.PointToScreen(new Point(btnemotion.Right, btnemotion.Bottom));

            // The dialog result is never checked. Whether anything is inserted depends only on the
            // form having a chosen emotion with an image.
            DialogResult result = form.ShowDialog(this.FindForm());
            if (form.Emotion != null && form.Emotion.Image != null)
            {
                try
                {
                    // The emotion is inserted by its file path. If the file cannot be loaded, the
                    // exception is shown to the user and the rest of the handler still runs, so
                    // the form is still disposed.
                    r.InsertImage(form.Emotion.Path);
                }
                catch (Exception ex)
                {
                    Debug.Write(ex);
                    MessageBox.Show(ex.Message);
                }

            }
            form.Dispose();
        }



        private void r_KeyDown(object sender, KeyEventArgs e)
        {

        }

        /// <summary>
        /// Shared by the send button and Ctrl+Enter, so both paths apply the same empty check and
        /// the same style-preserving clear.
        /// </summary>
        private void InvokeSendMessage()
        {
            // Only a truly empty box is refused. Whitespace alone or newlines alone still count as
            // content and are sent.
            if (r.Text == null || r.Text == string.Empty)
            {
                r.Notify("输入内容不能为空!");
                return;
            }

            // Handlers get both the plain text and the RTF. With no handler attached the box is
            // still cleared, so the input is dropped.
            if (SendMessage != null)
                SendMessage(this, new SendMessageEventArgs(r.Text, r.Rtf));
            // The selection font and colour are saved before Clear and put back after, so the next
            // message keeps the user's chosen style.
            Font f = r.SelectionFont;
            Color c = r.SelectionColor;
            r.Clear();
            r.SelectionColor = c;
            r.SelectionFont = f;
        }

        private void btnsend_Click(object sender, System.EventArgs e)
        {
            InvokeSendMessage();
        }

        private void btninsertimage_Click(object sender, System.EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();
            // Entries come in description|pattern pairs, with patterns within one pair separated
            // by semicolons. That gives two choices: the four image types together, or all files.
            ofd.Filter = "*.gif/*.bmp/*.jpg/*.png|*.gif;*.bmp;*.jpg;*.png|所有文件|*.*";

            // Unlike the font dialog, no owner is passed here.
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The file is inserted at the caret. If loading fails, the error message is
                    // shown and the box is left unchanged.
                    r.InsertImage(ofd.FileName);
                }
                catch(Exception ex)
                {
                    Debug.Write(ex);
                    MessageBox.Show(ex.Message);
                    return;
                }

            }
        }

        private void btncapture_Click(object sender, EventArgs e)
        {
        }

        private void btnexpand_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Shows the message through the inner box, the same way the empty-input warning is shown.
        /// </summary>
        public void Notify(string msg)
        {
            r.Notify(msg);
        }


        /// <summary>
        /// Callers can read or change Text and Rtf directly here; doing so bypasses the send flow
        /// and its empty check.
        /// </summary>
        public GRichTextBox GRichTextBox
        {
            get { return this.r; }
        }

        private void r_KeyUp(object sender, KeyEventArgs e)
        {
            // The send runs on key-up, so the Enter has already reached the box and added a
            // newline before this handler sees it.
            if (e.Control && e.KeyCode == Keys.Return)
            {
                // Trailing newlines are deleted so the Enter that arrives with Ctrl is not sent;
                // the rest of the box, its formatting and pictures, stays as it is.
                while (((RichTextBox)r).Text.EndsWith("\n"))
                {
                    // For example, with Text "hi\n" of length 3, index 2 is selected and deleted,
                    // leaving "hi" and ending the loop. If the box held only newlines, it ends up
                    // empty and InvokeSendMessage then shows the empty-input notice.
                    r.Select(r.TextLength - 1, 1);
                    r.SelectedText = "";
                }
                InvokeSendMessage();
            }
        }

        /// <summary>
        /// Both fields are read before the box is cleared, so they describe the same message: Text
        /// without formatting, Rtf with it.
        /// </summary>
        public class SendMessageEventArgs : EventArgs
        {
            public string Text;
            public string Rtf;

            public SendMessageEventArgs(string txt, string rtf)
            {
                this.Text = txt;
                this.Rtf = rtf;
            }
        }

        /// <summary>
        /// Nested in the control, so outside code refers to it as
        /// GRichTextBoxEX.SendMessageEventHandler.
        /// </summary>
        public delegate void SendMessageEventHandler(object sender, SendMessageEventArgs se);
    }
}
