/*
 * Shows a group's name, number and creator as labels, and its target and description in text
 * boxes. Bind fills them and sets read-only, Get reads back the two editable texts, and any text
 * change raises IsUpdate.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CC.Common.Model;

namespace CC.Groups.Ctrl
{
    /// <summary>
    /// 商圈资料 page of ViewGroupInfo: name, number and creator, and the target and description,
    /// which only a manager may edit. Every edit raises IsUpdate.
    /// </summary>
    public class GroupInfo : UserControl
    {
        /// <summary>
        /// Declared new because the name Update hides the Update method inherited from Control.
        /// </summary>
        public new delegate void Update();
        public event Update IsUpdate;

        private Label label1;
        private Label lblName;
        private Label label2;
        private Label lblNum;
        private Label label3;
        private Label lblUserName;
        private Label label4;
        private TextBox tbTarget;
        private Label label5;
        private TextBox tbDescript;

        public GroupInfo()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.lblName = new Label();
            this.label2 = new Label();
            this.lblNum = new Label();
            this.label3 = new Label();
            this.lblUserName = new Label();
            this.label4 = new Label();
            this.tbTarget = new TextBox();
            this.label5 = new Label();
            this.tbDescript = new TextBox();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(20, 20);
            this.label1.Name = "label1";
            this.label1.Text = "商圈名称:";
            this.lblName.AutoSize = true;
            this.lblName.Location = new Point(90, 20);
            this.lblName.Name = "lblName";
            this.label2.AutoSize = true;
            this.label2.Location = new Point(20, 46);
            this.label2.Name = "label2";
            this.label2.Text = "商圈号码:";
            this.lblNum.AutoSize = true;
            this.lblNum.Location = new Point(90, 46);
            this.lblNum.Name = "lblNum";
            this.label3.AutoSize = true;
            this.label3.Location = new Point(20, 72);
            this.label3.Name = "label3";
            this.label3.Text = "创建者:";
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new Point(90, 72);
            this.lblUserName.Name = "lblUserName";
            this.label4.AutoSize = true;
            this.label4.Location = new Point(20, 100);
            this.label4.Name = "label4";
            this.label4.Text = "商圈目标:";
            this.tbTarget.Location = new Point(90, 96);
            this.tbTarget.MaxLength = 100;
            this.tbTarget.Name = "tbTarget";
            this.tbTarget.Size = new Size(290, 21);
            this.tbTarget.TextChanged += new EventHandler(this.Changed);
            this.label5.AutoSize = true;
            this.label5.Location = new Point(20, 130);
            this.label5.Name = "label5";
            this.label5.Text = "商圈简介:";
            this.tbDescript.Location = new Point(90, 126);
            this.tbDescript.MaxLength = 500;
            this.tbDescript.Multiline = true;
            this.tbDescript.Name = "tbDescript";
            this.tbDescript.ScrollBars = ScrollBars.Vertical;
            this.tbDescript.Size = new Size(290, 170);
            this.tbDescript.TextChanged += new EventHandler(this.Changed);
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.tbDescript);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.tbTarget);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.lblUserName);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.lblNum);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.label1);
            this.Name = "GroupInfo";
            this.Size = new Size(403, 320);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public void Bind(BusinessDistrict model, bool readOnly)
        {
            lblName.Text = model.Name;
            lblNum.Text = model.Num;
            lblUserName.Text = model.UserName;
            // Setting these texts raises TextChanged, so Bind itself fires IsUpdate; ViewGroupInfo
            // clears its change flags afterward.
            tbTarget.Text = model.Target;
            tbDescript.Text = model.Descript;
            tbTarget.ReadOnly = readOnly;
            tbDescript.ReadOnly = readOnly;
        }

        public BusinessDistrict Get()
        {
            // Only Target and Descript are filled; the other fields stay at their defaults.
            BusinessDistrict model = new BusinessDistrict();
            model.Target = tbTarget.Text;
            model.Descript = tbDescript.Text;
            return model;
        }

        private void Changed(object sender, EventArgs e)
        {
            if (IsUpdate != null) IsUpdate();
        }
    }
}
