/*
 * Settings page for two global hotkeys. Each is held as display text in a read-only box plus a
 * Keys value in msgKey or cutKey. Bind loads both from config, and the shared KeyDown handler
 * rewrites the box that sent the key and raises IsUpdateHotKey. Save stores the texts and keys in
 * config, then registers each non-empty key on the main form's window handle.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CC.Common;
using CC.Config;
using CC.code;
using CC.UI.Misc;

namespace CC.manage.control
{
    /// <summary>
    /// 个性设置›热键设置: the global keys that show the main panel (id 5001) and take a screenshot
    /// (id 5002). A key is set by pressing it with Ctrl, Alt or Shift in its box; Backspace or
    /// Delete clears it. The text reads like "Ctrl+Alt+Z".
    /// </summary>
    public class HotKey : UserControl
    {
        public delegate void UpdateHotKey();
        public event UpdateHotKey IsUpdateHotKey;

        private RoundPanel panel1;
        private Label label1;
        private Label label2;
        private TextBox tbMsgKey;
        private Label label3;
        private TextBox tbCutKey;
        private IContainer components = null;

        /// <summary>
        /// Holds only the key code, without modifier flags; the modifiers are kept only in the
        /// text, for example "Ctrl+Alt+Z" with Keys.Z.
        /// </summary>
        private Keys msgKey;
        private Keys cutKey;

        public HotKey()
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
            this.label2 = new Label();
            this.tbMsgKey = new TextBox();
            this.label3 = new Label();
            this.tbCutKey = new TextBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.panel1.BackColor = Color.White;
            this.panel1.BorderColor = Color.FromArgb(252, 192, 191);
            this.panel1.Controls.Add(this.tbCutKey);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.tbMsgKey);
            this.panel1.Controls.Add(this.label2);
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
            this.label1.Text = "热键设置";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(36, 52);
            this.label2.Name = "label2";
            this.label2.Text = "提取消息/显示主面板：";
            this.tbMsgKey.Location = new Point(180, 48);
            this.tbMsgKey.Name = "tbMsgKey";
            this.tbMsgKey.ReadOnly = true;
            this.tbMsgKey.Size = new Size(160, 21);
            this.tbMsgKey.KeyDown += new KeyEventHandler(this.tbKey_KeyDown);
            this.label3.AutoSize = true;
            this.label3.Location = new Point(36, 84);
            this.label3.Name = "label3";
            this.label3.Text = "屏幕截图：";
            this.tbCutKey.Location = new Point(180, 80);
            this.tbCutKey.Name = "tbCutKey";
            this.tbCutKey.ReadOnly = true;
            this.tbCutKey.Size = new Size(160, 21);
            this.tbCutKey.KeyDown += new KeyEventHandler(this.tbKey_KeyDown);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(253, 243, 242);
            this.Controls.Add(this.panel1);
            this.Name = "HotKey";
            this.Size = new Size(420, 366);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        public void Bind()
        {
            tbMsgKey.Text = config.MsgKeyStr;
            msgKey = config.MsgKey;
            tbCutKey.Text = config.CutKeyStr;
            cutKey = config.CutKey;
        }

        private void tbKey_KeyDown(object sender, KeyEventArgs e)
        {
            // SuppressKeyPress keeps the key from reaching the box, so the typed character never
            // appears; only the code below sets the text.
            e.SuppressKeyPress = true;
            TextBox tb = (TextBox)sender;
            string text;
            if (e.Modifiers == Keys.None && (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete))
            {
                text = "";
            }
            else
            {
                // A key without a modifier is ignored, and so is Ctrl, Alt or Shift pressed alone.
                // The box therefore waits until a main key comes with its modifiers.
                if (e.Modifiers == Keys.None || e.KeyCode == Keys.ControlKey || e.KeyCode == Keys.Menu || e.KeyCode == Keys.ShiftKey)
                    return;
                // Modifiers are always written in the order Ctrl, Alt, Shift, whatever order they
                // were pressed in; for example, Shift+Ctrl+F1 gives "Ctrl+Shift+F1".
                text = (e.Control ? "Ctrl+" : "") + (e.Alt ? "Alt+" : "") + (e.Shift ? "Shift+" : "") + e.KeyCode;
            }
            tb.Text = text;
            // A cleared box stores Keys.None, which matches its empty text.
            Keys key = text == "" ? Keys.None : e.KeyCode;
            // The sender decides which field changes; any box other than tbMsgKey is treated as
            // the screenshot key.
            if (tb == tbMsgKey)
                msgKey = key;
            else
                cutKey = key;
            if (IsUpdateHotKey != null) IsUpdateHotKey();
        }

        /// <summary>
        /// Registers the keys on the main form again, as OnLogin does, so they work at once.
        /// </summary>
        public void Save()
        {
            config.MsgKeyStr = tbMsgKey.Text;
            config.MsgKey = msgKey;
            config.CutKeyStr = tbCutKey.Text;
            config.CutKey = cutKey;
            config.Save();

            frmDefault frm = (frmDefault)Control.FromHandle((IntPtr)ClassName.Default) ?? FormAccess.defaultFrom;
            if (frm == null) return;
            // An empty text skips registration. Plus signs are removed from the text passed on, so
            // "Ctrl+Alt+Z" becomes "CtrlAltZ".
            if (!string.IsNullOrEmpty(config.MsgKeyStr))
                FormAccess.RegisterKey(config.MsgKeyStr.Replace("+", ""), 5001, config.MsgKey, frm.Handle);
            if (!string.IsNullOrEmpty(config.CutKeyStr))
                FormAccess.RegisterKey(config.CutKeyStr.Replace("+", ""), 5002, config.CutKey, frm.Handle);
        }
    }
}
