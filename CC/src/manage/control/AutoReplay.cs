/*
 * Shows and edits the two kinds of reply texts, keeping both types in replies and showing the
 * selected type in lbReply. Bind loads both types through CC.Common.AutoReplay. The add, edit and
 * delete buttons change replies and lbReply together and raise IsUpdateAutoReplay. Nothing reaches
 * the database until Save deletes each type's rows and writes the in-memory texts back. Bind must
 * run before the buttons are used, since they index replies by cbType's selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CC.code;
using CC.UI.Misc;

namespace CC.manage.control
{
    /// <summary>
    /// 聊天设置›自动回复: the texts of table autoReply, type 0 the automatic replies and type 1 the
    /// quick replies of the chat windows. Texts are edited in memory with the autoMsg dialog and
    /// written back by Save.
    /// </summary>
    public class AutoReplay : UserControl
    {
        /// <summary>
        /// Raised after each in-memory add, edit or delete, but not by Save.
        /// </summary>
        public delegate void UpdateAutoReplay();
        public event UpdateAutoReplay IsUpdateAutoReplay;

        private RoundPanel panel1;
        private Label label1;
        private ComboBox cbType;
        private ListBox lbReply;
        private CC.UI.Misc.Button.Button btnAdd;
        private CC.UI.Misc.Button.Button btnEdit;
        private CC.UI.Misc.Button.Button btnDel;
        private IContainer components = null;

        /// <summary>Indexed by reply type, which is also cbType's index.</summary>
        private List<string>[] replies = new List<string>[] { new List<string>(), new List<string>() };

        public AutoReplay()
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
            this.cbType = new ComboBox();
            this.lbReply = new ListBox();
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
            this.panel1.Controls.Add(this.lbReply);
            this.panel1.Controls.Add(this.cbType);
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
            this.label1.Text = "回复类型";
            this.cbType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbType.Items.AddRange(new object[] { "自动回复", "快捷回复" });
            this.cbType.Location = new Point(80, 18);
            this.cbType.Name = "cbType";
            this.cbType.Size = new Size(150, 20);
            this.cbType.SelectedIndexChanged += new EventHandler(this.cbType_SelectedIndexChanged);
            this.lbReply.HorizontalScrollbar = true;
            this.lbReply.Location = new Point(36, 48);
            this.lbReply.Name = "lbReply";
            this.lbReply.Size = new Size(260, 280);
            this.lbReply.DoubleClick += new EventHandler(this.btnEdit_Click);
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
            this.Name = "AutoReplay";
            this.Size = new Size(420, 366);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        public void Bind()
        {
            CC.Common.AutoReplay ar = new CC.Common.AutoReplay(Application.StartupPath, FormAccess.auth.Username);
            for (int type = 0; type < replies.Length; type++)
            {
                replies[type].Clear();
                foreach (DataRow dr in ar.Sel(type).Rows)
                {
                    replies[type].Add(dr["name"].ToString());
                }
            }
            // Resetting to -1 first makes the change to 0 raise SelectedIndexChanged even when 0
            // was already selected, so lbReply shows the freshly loaded texts.
            cbType.SelectedIndex = -1;
            cbType.SelectedIndex = 0;
        }

        private void cbType_SelectedIndexChanged(object sender, EventArgs e)
        {
            lbReply.Items.Clear();
            // -1 is reached during Bind's reset, and lbReply stays empty then.
            if (cbType.SelectedIndex < 0) return;
            foreach (string s in replies[cbType.SelectedIndex])
            {
                lbReply.Items.Add(s);
            }
        }

        /// <summary>
        /// Opens autoMsg on text; returns the edited text, or null when cancelled or left empty.
        /// </summary>
        private string EditText(string text)
        {
            autoMsg am = new autoMsg();
            am.StartPosition = FormStartPosition.CenterParent;
            am.RTBRecord.Text = text;
            // Whitespace-only text counts as empty, but accepted text is returned untrimmed.
            if (am.ShowDialog() == DialogResult.OK && am.RTBRecord.Text.Trim() != "")
                return am.RTBRecord.Text;
            return null;
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            string text = EditText("");
            if (text == null) return;
            replies[cbType.SelectedIndex].Add(text);
            lbReply.Items.Add(text);
            if (IsUpdateAutoReplay != null) IsUpdateAutoReplay();
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            // lbReply was filled from replies in order, and every change updates both at the same
            // index, so i also indexes the selected type's list.
            int i = lbReply.SelectedIndex;
            if (i < 0) return;
            string text = EditText(replies[cbType.SelectedIndex][i]);
            if (text == null) return;
            replies[cbType.SelectedIndex][i] = text;
            lbReply.Items[i] = text;
            if (IsUpdateAutoReplay != null) IsUpdateAutoReplay();
        }

        private void btnDel_Click(object sender, EventArgs e)
        {
            int i = lbReply.SelectedIndex;
            if (i < 0) return;
            replies[cbType.SelectedIndex].RemoveAt(i);
            lbReply.Items.RemoveAt(i);
            if (IsUpdateAutoReplay != null) IsUpdateAutoReplay();
        }

        /// <summary>
        /// Rewrites both types and refreshes FormAccess.listAutoReplay, which OnLogin filled
        /// with the type-0 texts.
        /// </summary>
        public void Save()
        {
            CC.Common.AutoReplay ar = new CC.Common.AutoReplay(Application.StartupPath, FormAccess.auth.Username);
            // The shared list is cleared first and gets back only the type-0 texts, so it matches
            // what this loop writes.
            FormAccess.listAutoReplay.Clear();
            for (int type = 0; type < replies.Length; type++)
            {
                // Each type's stored rows are deleted and rewritten from replies, so an edited or
                // removed text leaves no old row behind: a type with three stored rows and two
                // texts ends with two rows.
                ar.Del(type);
                foreach (string s in replies[type])
                {
                    CC.Common.AutoReplay row = new CC.Common.AutoReplay(s, type);
                    // The row is built from only the text and the type, so it is given the same
                    // connstr that the Del above used.
                    row.connstr = ar.connstr;
                    row.Save();
                    if (type == 0)
                        FormAccess.listAutoReplay.Add(new CC.Common.AutoReplay(s, 0));
                }
            }
        }
    }
}
