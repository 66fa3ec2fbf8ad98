/*
 * Edits four main-window options on one settings page. Bind copies them from config into the check
 * boxes. Each toggle raises IsUpdateRoutine, including toggles made by Bind when a value differs.
 * Save writes all four to config, persists it, then applies the top-most, docking and taskbar
 * settings to the main form if one can be found.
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
    /// 基本设置›常规设置: main window on top, taskbar button, edge docking and the exit prompt.
    /// Save writes config and applies the window settings to the main form at once.
    /// </summary>
    public class ucRoutine : UserControl
    {
        public delegate void UpdateRoutine();
        public event UpdateRoutine IsUpdateRoutine;

        private RoundPanel panel1;
        private Label label1;
        private CheckBox cbTop;
        private CheckBox cbShowIcon;
        private CheckBox cbHide;
        private Label label2;
        private CheckBox cbLogOut;
        private IContainer components = null;

        public ucRoutine()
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
            this.cbTop = new CheckBox();
            this.cbShowIcon = new CheckBox();
            this.cbHide = new CheckBox();
            this.label2 = new Label();
            this.cbLogOut = new CheckBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.panel1.BackColor = Color.White;
            this.panel1.BorderColor = Color.FromArgb(252, 192, 191);
            this.panel1.Controls.Add(this.cbLogOut);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.cbHide);
            this.panel1.Controls.Add(this.cbShowIcon);
            this.panel1.Controls.Add(this.cbTop);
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
            this.label1.Text = "主面板";
            this.cbTop.AutoSize = true;
            this.cbTop.Location = new Point(36, 48);
            this.cbTop.Name = "cbTop";
            this.cbTop.Text = "主面板总在最前面";
            this.cbTop.CheckedChanged += new EventHandler(this.Changed);
            this.cbShowIcon.AutoSize = true;
            this.cbShowIcon.Location = new Point(36, 74);
            this.cbShowIcon.Name = "cbShowIcon";
            this.cbShowIcon.Text = "在任务栏显示图标";
            this.cbShowIcon.CheckedChanged += new EventHandler(this.Changed);
            this.cbHide.AutoSize = true;
            this.cbHide.Location = new Point(36, 100);
            this.cbHide.Name = "cbHide";
            this.cbHide.Text = "停靠在桌面边缘时自动隐藏";
            this.cbHide.CheckedChanged += new EventHandler(this.Changed);
            this.label2.AutoSize = true;
            this.label2.Location = new Point(18, 138);
            this.label2.Name = "label2";
            this.label2.Text = "退出程序";
            this.cbLogOut.AutoSize = true;
            this.cbLogOut.Location = new Point(36, 165);
            this.cbLogOut.Name = "cbLogOut";
            this.cbLogOut.Text = "退出时提示，可选择最小化到系统托盘";
            this.cbLogOut.CheckedChanged += new EventHandler(this.Changed);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(253, 243, 242);
            this.Controls.Add(this.panel1);
            this.Name = "ucRoutine";
            this.Size = new Size(420, 366);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        public void Bind()
        {
            cbTop.Checked = config.IsTop;
            cbShowIcon.Checked = config.IsShowIcon;
            cbHide.Checked = config.IsHide;
            cbLogOut.Checked = config.LogOut;
        }

        private void Changed(object sender, EventArgs e)
        {
            if (IsUpdateRoutine != null) IsUpdateRoutine();
        }

        /// <summary>
        /// Applies the values as OnLogin does. Changing ShowInTaskbar gives the main form a new
        /// handle, so defaultFrom is kept as the fallback to reach it, as at login.
        /// </summary>
        public void Save()
        {
            config.IsTop = cbTop.Checked;
            config.IsShowIcon = cbShowIcon.Checked;
            config.IsHide = cbHide.Checked;
            config.LogOut = cbLogOut.Checked;
            config.Save();

            frmDefault frm = (frmDefault)Control.FromHandle((IntPtr)ClassName.Default) ?? FormAccess.defaultFrom;
            // If no main form is found, the options are only saved in config.
            if (frm == null) return;
            // Top-most is set on the dock manager as well as on the form; setting only the form
            // would leave the manager's IsTopMost at its old value.
            frm.autoDockManage1.IsTopMost = config.IsTop;
            frm.TopMost = config.IsTop;
            frm.autoDockManage1.DockForm = config.IsHide ? frm : null;
            // Assigning only when the value differs keeps the form from getting a new handle on a
            // save that leaves the taskbar option unchanged.
            if (frm.ShowInTaskbar != config.IsShowIcon)
            {
                FormAccess.defaultFrom = frm;
                frm.ShowInTaskbar = config.IsShowIcon;
            }
        }
    }
}
