/*
 * Settings page that edits the list of status texts. listStatus and the items of lbStatus are kept
 * index for index: BindStatus fills both from the table, and the add, edit and delete handlers
 * change both at the same position. Save deletes the stored rows and writes listStatus back one
 * row at a time. Every change raises IsUpdateOnLineStatus so the host knows there is something to
 * save; nothing reaches the table before Save.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CC.Common;
using CC.code;
using CC.UI.Misc;

namespace CC.manage.control
{
    /// <summary>
    /// 聊天设置›在线状态: the status texts of the status menus (table statusinfo). Rows are edited
    /// in memory with the addStatus dialog; Save rewrites the table, and the menus pick it up at
    /// the next login.
    /// </summary>
    public class OnLineStatus : UserControl
    {
        public delegate void UpdateOnLineStatus();
        public event UpdateOnLineStatus IsUpdateOnLineStatus;

        private RoundPanel panel1;
        private Label label1;
        private ListBox lbStatus;
        private CC.UI.Misc.Button.Button btnAdd;
        private CC.UI.Misc.Button.Button btnEdit;
        private CC.UI.Misc.Button.Button btnDel;
        private IContainer components = null;

        /// <summary>
        /// Same order and count as lbStatus.Items. The handlers use the list box's SelectedIndex to
        /// index this list, so the two must always change together.
        /// </summary>
        private List<StatusInfo> listStatus = new List<StatusInfo>();

        public OnLineStatus()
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
            this.lbStatus = new ListBox();
            this.btnAdd = new CC.UI.Misc.Button.Button();
            this.btnEdit = new CC.UI.Misc.Button.Button();
            this.btnDel = new CC.UI.Misc.Button.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.panel1.BackColor = Color.White;
            this.panel1.BorderColor = Color.FromArgb(252, 192, 191);
            this.panel1.Controls.Add(this.btnDel);
            this.panel1.Controls.Add(this.btnEdit);
            this.panel1.Controls.Add(this.btnAdd);
            this.panel1.Controls.Add(this.lbStatus);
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
            this.label1.Text = "在线状态信息";
            this.lbStatus.Location = new Point(36, 48);
            this.lbStatus.Name = "lbStatus";
            this.lbStatus.Size = new Size(260, 280);
            this.lbStatus.DoubleClick += new EventHandler(this.btnEdit_Click);
            this.btnAdd.Caption = "添加";
            this.btnAdd.Location = new Point(316, 48);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(64, 22);
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            this.btnEdit.Caption = "修改";
            this.btnEdit.Location = new Point(316, 80);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new Size(64, 22);
            this.btnEdit.Click += new EventHandler(this.btnEdit_Click);
            this.btnDel.Caption = "删除";
            this.btnDel.Location = new Point(316, 112);
            this.btnDel.Name = "btnDel";
            this.btnDel.Size = new Size(64, 22);
            this.btnDel.Click += new EventHandler(this.btnDel_Click);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(253, 243, 242);
            this.Controls.Add(this.panel1);
            this.Name = "OnLineStatus";
            this.Size = new Size(420, 366);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        public void BindStatus()
        {
            // Both lists are cleared first, so a second call reloads the rows instead of adding
            // them again.
            listStatus.Clear();
            lbStatus.Items.Clear();
            // This instance is built from the startup path and the logged-in user name, and is
            // used only to read the rows.
            StatusInfo si = new StatusInfo(Application.StartupPath, FormAccess.auth.Username);
            foreach (DataRow dr in si.GetOnLineStatus().Rows)
            {
                listStatus.Add(new StatusInfo(dr["name"].ToString(), dr["onlinetype"].ToString(), dr["type"].ToString()));
                lbStatus.Items.Add(dr["name"].ToString());
            }
        }

        /// <summary>
        /// addStatus returns a category "1" to "5" (我有空 … 就餐中), which is also the presence
        /// the status sends, so it is stored as both onlinetype and type.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            addStatus dlg = new addStatus();
            dlg.StartPosition = FormStartPosition.CenterParent;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                listStatus.Add(new StatusInfo(dlg.Info, dlg.Type, dlg.Type));
                lbStatus.Items.Add(dlg.Info);
                if (IsUpdateOnLineStatus != null) IsUpdateOnLineStatus();
            }
        }

        /// <summary>
        /// Only the text can change; addStatus keeps the category fixed.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            int i = lbStatus.SelectedIndex;
            // The double-click handler also reaches this point. With nothing selected,
            // SelectedIndex is -1 and nothing happens.
            if (i < 0) return;
            // Type is parsed with Convert.ToInt32 to preset the dialog's category; for example,
            // "3" gives 3.
            addStatus dlg = new addStatus(Convert.ToInt32(listStatus[i].Type), listStatus[i].Name);
            dlg.StartPosition = FormStartPosition.CenterParent;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                listStatus[i].Name = dlg.Info;
                lbStatus.Items[i] = dlg.Info;
                if (IsUpdateOnLineStatus != null) IsUpdateOnLineStatus();
            }
        }

        private void btnDel_Click(object sender, EventArgs e)
        {
            int i = lbStatus.SelectedIndex;
            if (i < 0) return;
            // Removing at the same index from both lists keeps them aligned.
            listStatus.RemoveAt(i);
            lbStatus.Items.RemoveAt(i);
            if (IsUpdateOnLineStatus != null) IsUpdateOnLineStatus();
        }

        public void Save()
        {
            StatusInfo si = new StatusInfo(Application.StartupPath, FormAccess.auth.Username);
            // All stored rows are deleted first, then one row is written per list entry in list
            // order; an empty list leaves no rows.
            si.Del();
            foreach (StatusInfo s in listStatus)
            {
                // Each row gets a fresh instance with only the name, online type and type copied.
                StatusInfo row = new StatusInfo(Application.StartupPath, FormAccess.auth.Username);
                row.Name = s.Name;
                row.OnLineType = s.OnLineType;
                row.Type = s.Type;
                row.Save();
            }
        }
    }
}
