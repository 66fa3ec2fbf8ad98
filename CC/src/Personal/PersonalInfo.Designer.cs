namespace CC.Personal
{
    partial class PersonalInfo
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PersonalInfo));
            this.panel3 = new CC.UI.Misc.panel(this.components);
            this.panel2 = new CC.UI.Misc.panel(this.components);
            this.btnApply = new CC.UI.Misc.Button.Button();
            this.btnCancel = new CC.UI.Misc.Button.Button();
            this.btnOK = new CC.UI.Misc.Button.Button();
            this.panel1 = new CC.UI.Misc.panel(this.components);
            this.baseInfo1 = new CC.Personal.control.BaseInfo();
            this.remark1 = new CC.Personal.control.Remark();
            this.jobInfo1 = new CC.Personal.control.JobInfo();
            this.contact1 = new CC.Personal.control.Contact();
            this.lblRemark = new System.Windows.Forms.Label();
            this.lblJob = new System.Windows.Forms.Label();
            this.lblContact = new System.Windows.Forms.Label();
            this.lblBase = new System.Windows.Forms.Label();
            this.lblUpdateHeader = new System.Windows.Forms.Label();
            this.tbSig = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.lblUserName = new System.Windows.Forms.Label();
            this.picHeader = new System.Windows.Forms.PictureBox();
            this.pictitle = new CC.UI.Misc.panel(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.panel10 = new CC.UI.Misc.panel(this.components);
            this.picClose = new System.Windows.Forms.PictureBox();
            this.picMin = new System.Windows.Forms.PictureBox();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picHeader)).BeginInit();
            this.pictitle.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel10.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMin)).BeginInit();
            this.SuspendLayout();
            // 
            // panel3
            // 
            this.panel3.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel3.BackgroundImage")));
            this.panel3.Location = new System.Drawing.Point(0, 405);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(570, 19);
            this.panel3.TabIndex = 2;
            // 
            // panel2
            // 
            this.panel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel2.BackgroundImage")));
            this.panel2.Controls.Add(this.btnApply);
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.btnOK);
            this.panel2.Controls.Add(this.panel1);
            this.panel2.Controls.Add(this.lblRemark);
            this.panel2.Controls.Add(this.lblJob);
            this.panel2.Controls.Add(this.lblContact);
            this.panel2.Controls.Add(this.lblBase);
            this.panel2.Controls.Add(this.lblUpdateHeader);
            this.panel2.Controls.Add(this.tbSig);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.lblUserName);
            this.panel2.Controls.Add(this.picHeader);
            this.panel2.Location = new System.Drawing.Point(0, 30);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(570, 375);
            this.panel2.TabIndex = 1;
            // 
            // btnApply
            // 
            this.btnApply.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnApply.BackgroundImage")));
            this.btnApply.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnApply.Caption = "应用";
            this.btnApply.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnApply.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnApply.Location = new System.Drawing.Point(494, 345);
            this.btnApply.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnApply.MouseDownImage")));
            this.btnApply.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("btnApply.MouseMoveImage")));
            this.btnApply.Name = "btnApply";
            this.btnApply.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnApply.NormalImage")));
            this.btnApply.Size = new System.Drawing.Size(52, 22);
            this.btnApply.TabIndex = 12;
            this.btnApply.ToolTip = null;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.BackgroundImage")));
            this.btnCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCancel.Caption = "取消";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCancel.Location = new System.Drawing.Point(427, 345);
            this.btnCancel.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.MouseDownImage")));
            this.btnCancel.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.MouseMoveImage")));
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.NormalImage")));
            this.btnCancel.Size = new System.Drawing.Size(52, 22);
            this.btnCancel.TabIndex = 11;
            this.btnCancel.ToolTip = null;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOK.BackgroundImage")));
            this.btnOK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnOK.Caption = "确定";
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnOK.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnOK.Location = new System.Drawing.Point(359, 345);
            this.btnOK.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnOK.MouseDownImage")));
            this.btnOK.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("btnOK.MouseMoveImage")));
            this.btnOK.Name = "btnOK";
            this.btnOK.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnOK.NormalImage")));
            this.btnOK.Size = new System.Drawing.Size(52, 22);
            this.btnOK.TabIndex = 10;
            this.btnOK.ToolTip = null;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.baseInfo1);
            this.panel1.Controls.Add(this.remark1);
            this.panel1.Controls.Add(this.jobInfo1);
            this.panel1.Controls.Add(this.contact1);
            this.panel1.Location = new System.Drawing.Point(124, 127);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(432, 210);
            this.panel1.TabIndex = 9;
            // 
            // baseInfo1
            // 
            this.baseInfo1.BaseSet = "1";
            this.baseInfo1.Location = new System.Drawing.Point(0, 0);
            this.baseInfo1.Name = "baseInfo1";
            this.baseInfo1.Size = new System.Drawing.Size(432, 210);
            this.baseInfo1.TabIndex = 4;
            // 
            // remark1
            // 
            this.remark1.Location = new System.Drawing.Point(0, 500);
            this.remark1.Name = "remark1";
            this.remark1.Size = new System.Drawing.Size(432, 210);
            this.remark1.TabIndex = 3;
            this.remark1.Visible = false;
            // 
            // jobInfo1
            // 
            this.jobInfo1.JobSet = "1";
            this.jobInfo1.Location = new System.Drawing.Point(0, 500);
            this.jobInfo1.Name = "jobInfo1";
            this.jobInfo1.Size = new System.Drawing.Size(432, 210);
            this.jobInfo1.TabIndex = 2;
            this.jobInfo1.Visible = false;
            // 
            // contact1
            // 
            this.contact1.ContectSet = "1";
            this.contact1.Location = new System.Drawing.Point(0, 500);
            this.contact1.Name = "contact1";
            this.contact1.Size = new System.Drawing.Size(432, 210);
            this.contact1.TabIndex = 1;
            this.contact1.Visible = false;
            // 
            // lblRemark
            // 
            this.lblRemark.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblRemark.Image = ((System.Drawing.Image)(resources.GetObject("lblRemark.Image")));
            this.lblRemark.Location = new System.Drawing.Point(10, 260);
            this.lblRemark.Name = "lblRemark";
            this.lblRemark.Size = new System.Drawing.Size(102, 22);
            this.lblRemark.TabIndex = 8;
            this.lblRemark.Text = "备注说明";
            this.lblRemark.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblRemark.Click += new System.EventHandler(this.lblRemark_Click);
            // 
            // lblJob
            // 
            this.lblJob.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblJob.Image = ((System.Drawing.Image)(resources.GetObject("lblJob.Image")));
            this.lblJob.Location = new System.Drawing.Point(10, 227);
            this.lblJob.Name = "lblJob";
            this.lblJob.Size = new System.Drawing.Size(102, 22);
            this.lblJob.TabIndex = 7;
            this.lblJob.Text = "公司工作";
            this.lblJob.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblJob.Click += new System.EventHandler(this.lblJob_Click);
            // 
            // lblContact
            // 
            this.lblContact.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblContact.Image = ((System.Drawing.Image)(resources.GetObject("lblContact.Image")));
            this.lblContact.Location = new System.Drawing.Point(10, 192);
            this.lblContact.Name = "lblContact";
            this.lblContact.Size = new System.Drawing.Size(102, 22);
            this.lblContact.TabIndex = 6;
            this.lblContact.Text = "联系方式";
            this.lblContact.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblContact.Click += new System.EventHandler(this.lblContact_Click);
            // 
            // lblBase
            // 
            this.lblBase.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblBase.Image = ((System.Drawing.Image)(resources.GetObject("lblBase.Image")));
            this.lblBase.Location = new System.Drawing.Point(10, 155);
            this.lblBase.Name = "lblBase";
            this.lblBase.Size = new System.Drawing.Size(102, 22);
            this.lblBase.TabIndex = 5;
            this.lblBase.Text = "基本资料";
            this.lblBase.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblBase.Click += new System.EventHandler(this.lblBase_Click);
            // 
            // lblUpdateHeader
            // 
            this.lblUpdateHeader.AutoSize = true;
            this.lblUpdateHeader.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(243)))), ((int)(((byte)(242)))));
            this.lblUpdateHeader.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblUpdateHeader.Location = new System.Drawing.Point(30, 110);
            this.lblUpdateHeader.Name = "lblUpdateHeader";
            this.lblUpdateHeader.Size = new System.Drawing.Size(53, 12);
            this.lblUpdateHeader.TabIndex = 4;
            this.lblUpdateHeader.Text = "编辑头像";
            this.lblUpdateHeader.Click += new System.EventHandler(this.lblUpdateHeader_Click);
            // 
            // tbSig
            // 
            this.tbSig.Location = new System.Drawing.Point(124, 58);
            this.tbSig.MaxLength = 50;
            this.tbSig.Multiline = true;
            this.tbSig.Name = "tbSig";
            this.tbSig.Size = new System.Drawing.Size(433, 45);
            this.tbSig.TabIndex = 3;
            this.tbSig.TextChanged += new System.EventHandler(this.tbSig_TextChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(243)))), ((int)(((byte)(242)))));
            this.label3.Location = new System.Drawing.Point(124, 40);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 2;
            this.label3.Text = "个性签名";
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(243)))), ((int)(((byte)(242)))));
            this.lblUserName.Location = new System.Drawing.Point(122, 16);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(41, 12);
            this.lblUserName.TabIndex = 1;
            this.lblUserName.Text = "label2";
            // 
            // picHeader
            // 
            this.picHeader.Location = new System.Drawing.Point(12, 16);
            this.picHeader.Name = "picHeader";
            this.picHeader.Size = new System.Drawing.Size(88, 87);
            this.picHeader.TabIndex = 0;
            this.picHeader.TabStop = false;
            // 
            // pictitle
            // 
            this.pictitle.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictitle.BackgroundImage")));
            this.pictitle.Controls.Add(this.pictureBox1);
            this.pictitle.Controls.Add(this.label1);
            this.pictitle.Controls.Add(this.panel10);
            this.pictitle.Location = new System.Drawing.Point(0, 0);
            this.pictitle.Name = "pictitle";
            this.pictitle.Size = new System.Drawing.Size(570, 30);
            this.pictitle.TabIndex = 0;
            this.pictitle.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictitle_MouseMove);
            this.pictitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictitle_MouseDown);
            this.pictitle.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictitle_MouseUp);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
            this.pictureBox1.Location = new System.Drawing.Point(9, 6);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(31, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "个人资料";
            // 
            // panel10
            // 
            this.panel10.BackColor = System.Drawing.Color.Transparent;
            this.panel10.Controls.Add(this.picClose);
            this.panel10.Controls.Add(this.picMin);
            this.panel10.Location = new System.Drawing.Point(513, 5);
            this.panel10.Name = "panel10";
            this.panel10.Size = new System.Drawing.Size(45, 20);
            this.panel10.TabIndex = 1;
            // 
            // picClose
            // 
            this.picClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picClose.BackgroundImage")));
            this.picClose.Location = new System.Drawing.Point(25, 3);
            this.picClose.Name = "picClose";
            this.picClose.Size = new System.Drawing.Size(19, 15);
            this.picClose.TabIndex = 1;
            this.picClose.TabStop = false;
            this.picClose.MouseLeave += new System.EventHandler(this.picClose_MouseLeave);
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            this.picClose.MouseEnter += new System.EventHandler(this.picClose_MouseEnter);
            // 
            // picMin
            // 
            this.picMin.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picMin.BackgroundImage")));
            this.picMin.Location = new System.Drawing.Point(0, 3);
            this.picMin.Name = "picMin";
            this.picMin.Size = new System.Drawing.Size(19, 15);
            this.picMin.TabIndex = 0;
            this.picMin.TabStop = false;
            this.picMin.MouseLeave += new System.EventHandler(this.picMin_MouseLeave);
            this.picMin.Click += new System.EventHandler(this.picMin_Click);
            this.picMin.MouseEnter += new System.EventHandler(this.picMin_MouseEnter);
            // 
            // PersonalInfo
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(570, 424);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.pictitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "PersonalInfo";
            this.Text = "个人资料";
            this.Load += new System.EventHandler(this.PersonalInfo_Load);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picHeader)).EndInit();
            this.pictitle.ResumeLayout(false);
            this.pictitle.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel10.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMin)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private CC.UI.Misc.panel pictitle;
        private CC.UI.Misc.panel panel2;
        private CC.UI.Misc.panel panel3;
        private CC.UI.Misc.panel panel10;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.PictureBox picMin;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.PictureBox picHeader;
        private System.Windows.Forms.Label lblUserName;
        private CC.UI.Misc.panel panel1;
        private System.Windows.Forms.Label lblRemark;
        private System.Windows.Forms.Label lblJob;
        private System.Windows.Forms.Label lblContact;
        private System.Windows.Forms.Label lblBase;
        private System.Windows.Forms.Label lblUpdateHeader;
        private System.Windows.Forms.TextBox tbSig;
        private System.Windows.Forms.Label label3;
        private CC.Personal.control.JobInfo jobInfo1;
        private CC.Personal.control.Contact contact1;
        private CC.Personal.control.BaseInfo baseInfo1;
        private CC.UI.Misc.Button.Button btnApply;
        private CC.UI.Misc.Button.Button btnCancel;
        private CC.UI.Misc.Button.Button btnOK;
        private CC.Personal.control.Remark remark1;
    }
}
