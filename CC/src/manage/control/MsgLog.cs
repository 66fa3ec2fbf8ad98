/*
 * Settings page with one checkbox that mirrors config.IsSaveLog. Bind loads it, and toggling it
 * raises IsUpdateMsgLog so the host can track unsaved changes. Save writes the value back and
 * saves config.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CC.Common;
using CC.UI.Misc;

namespace CC.manage.control
{
    /// <summary>
    /// 聊天设置›聊天记录: whether sent chat texts are written to the message log (config.IsSaveLog).
    /// </summary>
    public class MsgLog : UserControl
    {
        public delegate void UpdateMsgLog();
        public event UpdateMsgLog IsUpdateMsgLog;

        private RoundPanel panel1;
        private Label label1;
        private CheckBox cbSaveLog;
        private IContainer components = null;

        public MsgLog()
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
            this.cbSaveLog = new CheckBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.panel1.BackColor = Color.White;
            this.panel1.BorderColor = Color.FromArgb(252, 192, 191);
            this.panel1.Controls.Add(this.cbSaveLog);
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
            this.label1.Text = "聊天记录";
            this.cbSaveLog.AutoSize = true;
            this.cbSaveLog.Location = new Point(36, 48);
            this.cbSaveLog.Name = "cbSaveLog";
            this.cbSaveLog.Text = "保存聊天记录";
            this.cbSaveLog.CheckedChanged += new EventHandler(this.cbSaveLog_CheckedChanged);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(253, 243, 242);
            this.Controls.Add(this.panel1);
            this.Name = "MsgLog";
            this.Size = new Size(420, 366);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        public void Bind()
        {
            // This raises CheckedChanged, and so IsUpdateMsgLog, when the stored value differs
            // from the checkbox.
            cbSaveLog.Checked = config.IsSaveLog;
        }

        private void cbSaveLog_CheckedChanged(object sender, EventArgs e)
        {
            if (IsUpdateMsgLog != null) IsUpdateMsgLog();
        }

        public void Save()
        {
            config.IsSaveLog = cbSaveLog.Checked;
            config.Save();
        }
    }
}
