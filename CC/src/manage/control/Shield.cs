/*
 * Settings page that blocks messages from chosen groups. Bind takes the BusinessDistrict objects
 * from the main form's group list into listGroup and shows one item per group at the same index,
 * checked when IsShield is "1". Save compares each check with the group's IsShield, updates the
 * object and sends a vCard set for each group that changed. Ticking a box only raises
 * IsUpdateShield.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using agsXMPP.protocol.client;
using agsXMPP.protocol.iq.vcard;
using CC.Common.Model;
using CC.Config;
using CC.code;
using CC.UI.Misc;

namespace CC.manage.control
{
    /// <summary>
    /// 安全隐私›屏蔽设置: which of the user's groups have their messages blocked. A checked group
    /// is blocked (IsShield "1"). Save sends each change the way the group list's context menu
    /// does.
    /// </summary>
    public class Shield : UserControl
    {
        public delegate void UpdateShield();
        public event UpdateShield IsUpdateShield;

        private RoundPanel panel1;
        private Label label1;
        private CheckedListBox clbGroup;
        private IContainer components = null;

        /// <summary>
        /// Index i matches item i of clbGroup; Save relies on this.
        /// </summary>
        private List<BusinessDistrict> listGroup = new List<BusinessDistrict>();

        public Shield()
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
            this.clbGroup = new CheckedListBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.panel1.BackColor = Color.White;
            this.panel1.BorderColor = Color.FromArgb(252, 192, 191);
            this.panel1.Controls.Add(this.clbGroup);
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
            this.label1.Text = "屏蔽以下商圈的消息";
            this.clbGroup.CheckOnClick = true;
            this.clbGroup.Location = new Point(36, 48);
            this.clbGroup.Name = "clbGroup";
            this.clbGroup.Size = new Size(348, 280);
            this.clbGroup.ItemCheck += new ItemCheckEventHandler(this.clbGroup_ItemCheck);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(253, 243, 242);
            this.Controls.Add(this.panel1);
            this.Name = "Shield";
            this.Size = new Size(420, 366);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The groups come from the main form's group list, whose items carry a BusinessDistrict.
        /// </summary>
        public void Bind()
        {
            listGroup.Clear();
            clbGroup.Items.Clear();
            // Without a main form the list stays empty, so Save has nothing to send.
            frmDefault frm = (frmDefault)Control.FromHandle((IntPtr)ClassName.Default) ?? FormAccess.defaultFrom;
            if (frm == null) return;
            foreach (ListViewItem item in frm.friendList1.lvGroup.Items)
            {
                BusinessDistrict bd = ((listViewItem)item).Value as BusinessDistrict;
                // Items whose Value is not a BusinessDistrict are skipped in both lists, which
                // keeps them aligned.
                if (bd == null) continue;
                listGroup.Add(bd);
                clbGroup.Items.Add(bd.Name, bd.IsShield == "1");
            }
        }

        private void clbGroup_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // ItemCheck fires before the check state changes. That does not matter here, because
            // this handler only raises the notice.
            if (IsUpdateShield != null) IsUpdateShield();
        }

        public void Save()
        {
            for (int i = 0; i < listGroup.Count; i++)
            {
                string shield = clbGroup.GetItemChecked(i) ? "1" : "0";
                // Unchanged groups send nothing, so saving with no edits sends no packets.
                if (listGroup[i].IsShield == shield) continue;
                listGroup[i].IsShield = shield;

                // The new flag goes in Job and Age is set to "0", while the IQ's Value carries the
                // group Id; for example, blocking a group sends Job "1".
                Vcard vcard = new Vcard();
                vcard.Job = shield;
                vcard.Age = "0";
                VcardIq vi = new VcardIq();
                vi.Value = listGroup[i].Id;
                vi.Type = IqType.set;
                vi.Vcard = vcard;
                // Sent directly on FormAccess.xmlConn with no reply handler; IsShield has already
                // been updated locally.
                FormAccess.xmlConn.Send(vi);
            }
        }
    }
}
