/*
 * Settings page for the idle switch. A checkbox and a minute count from 1 to 120 mirror
 * config.IsLock and config.minute. Bind loads them, and any edit raises IsUpdateAntiDsiturb so the
 * host can track unsaved changes. Save writes config, then starts or stops the main form's
 * timeSuoPing.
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
    /// 安全隐私›防打扰: switch to "不在电脑旁" after the given idle minutes (config.IsLock and
    /// config.minute, run by the main form's timeSuoPing).
    /// </summary>
    public class AntiDsiturb : UserControl
    {
        public delegate void UpdateAntiDsiturb();
        public event UpdateAntiDsiturb IsUpdateAntiDsiturb;

        private RoundPanel panel1;
        private Label label1;
        private CheckBox cbLock;
        private NumericUpDown numMinute;
        private Label label2;
        private IContainer components = null;

        public AntiDsiturb()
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
            this.cbLock = new CheckBox();
            this.numMinute = new NumericUpDown();
            this.label2 = new Label();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)(this.numMinute)).BeginInit();
            this.SuspendLayout();
            this.panel1.BackColor = Color.White;
            this.panel1.BorderColor = Color.FromArgb(252, 192, 191);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.numMinute);
            this.panel1.Controls.Add(this.cbLock);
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
            this.label1.Text = "防打扰";
            this.cbLock.AutoSize = true;
            this.cbLock.Location = new Point(36, 50);
            this.cbLock.Name = "cbLock";
            this.cbLock.Text = "无操作";
            this.cbLock.CheckedChanged += new EventHandler(this.Changed);
            this.numMinute.Location = new Point(100, 48);
            this.numMinute.Maximum = new decimal(new int[] { 120, 0, 0, 0 });
            this.numMinute.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numMinute.Name = "numMinute";
            this.numMinute.Size = new Size(48, 21);
            this.numMinute.Value = new decimal(new int[] { 10, 0, 0, 0 });
            this.numMinute.ValueChanged += new EventHandler(this.Changed);
            this.label2.AutoSize = true;
            this.label2.Location = new Point(152, 52);
            this.label2.Name = "label2";
            this.label2.Text = "分钟后，自动切换为“不在电脑旁”";
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(253, 243, 242);
            this.Controls.Add(this.panel1);
            this.Name = "AntiDsiturb";
            this.Size = new Size(420, 366);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((ISupportInitialize)(this.numMinute)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// A stored minute outside 1 to 120 keeps the default of 10.
        /// </summary>
        public void Bind()
        {
            // Setting Checked raises CheckedChanged, and so IsUpdateAntiDsiturb, when the value
            // differs.
            cbLock.Checked = config.IsLock;
            // Assigning a value outside Minimum and Maximum makes NumericUpDown throw
            // ArgumentOutOfRangeException, so the range is tested first; for example, a stored 0
            // is skipped.
            if (config.minute >= numMinute.Minimum && config.minute <= numMinute.Maximum)
                numMinute.Value = config.minute;
        }

        private void Changed(object sender, EventArgs e)
        {
            if (IsUpdateAntiDsiturb != null) IsUpdateAntiDsiturb();
        }

        /// <summary>
        /// Starts or stops the idle timer as OnLogin does.
        /// </summary>
        public void Save()
        {
            config.IsLock = cbLock.Checked;
            config.minute = (int)numMinute.Value;
            config.Save();

            // The main form is looked up by the window handle stored in ClassName.Default, with
            // FormAccess.defaultFrom as the fallback. If neither is found, only config is saved.
            frmDefault frm = (frmDefault)Control.FromHandle((IntPtr)ClassName.Default) ?? FormAccess.defaultFrom;
            if (frm != null)
            {
                if (config.IsLock) frm.timeSuoPing.Start();
                else frm.timeSuoPing.Stop();
            }
        }
    }
}
