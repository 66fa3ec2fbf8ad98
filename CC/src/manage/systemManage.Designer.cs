namespace CC.manage
{
    partial class systemManage
    {
        private CC.UI.Misc.panel panel1;
        private CC.UI.Misc.panel panel2;
        private CC.UI.Misc.panel plBase;
        private CC.UI.Misc.panel plChat;
        private CC.UI.Misc.panel plPersonality;
        private CC.UI.Misc.panel plSafe;
        private CC.UI.Misc.panel panel3;
        private CC.manage.control.ucRoutine ucRoutine1;
        private CC.manage.control.General general1;
        private CC.manage.control.AutoReplay autoReplay1;
        private CC.manage.control.OnLineStatus onLineStatus1;
        private CC.manage.control.HotKey hotKey1;
        private CC.manage.control.Shield shield1;
        private CC.manage.control.Signatures signatures1;
        private System.Windows.Forms.Label lblBase;
        private System.Windows.Forms.Label lblSafe;
        private System.Windows.Forms.Label lblPersonality;
        private System.Windows.Forms.Label lblChat;
        private System.Windows.Forms.Label lblMsgLog;
        private System.Windows.Forms.Label lblOnline;
        private System.Windows.Forms.Label lblGeneral;
        private System.Windows.Forms.Label lblRoutine;
        private System.Windows.Forms.Label lblAutoReply;
        private System.Windows.Forms.Label lblSignatures;
        private System.Windows.Forms.Label lblHotKey;
        private System.Windows.Forms.Label lblAnti;
        private System.Windows.Forms.Label lblShield;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblTip;
        private CC.manage.control.MsgLog msgLog1;
        private CC.UI.Misc.panel plHeader;
        private CC.UI.Misc.panel panel6;
        private CC.UI.Misc.panel panel5;
        private System.Windows.Forms.PictureBox picMin;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox picIcon;
        private CC.manage.control.updatePwd updatePwd1;
        private CC.manage.control.AntiDsiturb antiDsiturb1;
        private CC.manage.control.Reminder reminder1;
        private CC.UI.Misc.Button.Button btnApply;
        private CC.UI.Misc.Button.Button btnCancel;
        private CC.UI.Misc.Button.Button btnOK;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(systemManage));
            this.panel1 = new CC.UI.Misc.panel(this.components);
            this.panel6 = new CC.UI.Misc.panel(this.components);
            this.panel5 = new CC.UI.Misc.panel(this.components);
            this.btnApply = new CC.UI.Misc.Button.Button();
            this.btnCancel = new CC.UI.Misc.Button.Button();
            this.btnOK = new CC.UI.Misc.Button.Button();
            this.panel2 = new CC.UI.Misc.panel(this.components);
            this.lblSafe = new System.Windows.Forms.Label();
            this.lblPersonality = new System.Windows.Forms.Label();
            this.lblChat = new System.Windows.Forms.Label();
            this.lblBase = new System.Windows.Forms.Label();
            this.plSafe = new CC.UI.Misc.panel(this.components);
            this.lblAnti = new System.Windows.Forms.Label();
            this.lblShield = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.plChat = new CC.UI.Misc.panel(this.components);
            this.lblAutoReply = new System.Windows.Forms.Label();
            this.lblTip = new System.Windows.Forms.Label();
            this.lblOnline = new System.Windows.Forms.Label();
            this.lblGeneral = new System.Windows.Forms.Label();
            this.lblMsgLog = new System.Windows.Forms.Label();
            this.plPersonality = new CC.UI.Misc.panel(this.components);
            this.lblSignatures = new System.Windows.Forms.Label();
            this.lblHotKey = new System.Windows.Forms.Label();
            this.plBase = new CC.UI.Misc.panel(this.components);
            this.lblRoutine = new System.Windows.Forms.Label();
            this.panel3 = new CC.UI.Misc.panel(this.components);
            this.reminder1 = new CC.manage.control.Reminder();
            this.antiDsiturb1 = new CC.manage.control.AntiDsiturb();
            this.updatePwd1 = new CC.manage.control.updatePwd();
            this.msgLog1 = new CC.manage.control.MsgLog();
            this.signatures1 = new CC.manage.control.Signatures();
            this.shield1 = new CC.manage.control.Shield();
            this.hotKey1 = new CC.manage.control.HotKey();
            this.onLineStatus1 = new CC.manage.control.OnLineStatus();
            this.autoReplay1 = new CC.manage.control.AutoReplay();
            this.general1 = new CC.manage.control.General();
            this.ucRoutine1 = new CC.manage.control.ucRoutine();
            this.plHeader = new CC.UI.Misc.panel(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.picIcon = new System.Windows.Forms.PictureBox();
            this.picMin = new System.Windows.Forms.PictureBox();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.panel1.SuspendLayout();
            this.panel5.SuspendLayout();
            this.panel2.SuspendLayout();
            this.plSafe.SuspendLayout();
            this.plChat.SuspendLayout();
            this.plPersonality.SuspendLayout();
            this.plBase.SuspendLayout();
            this.panel3.SuspendLayout();
            this.plHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.panel6);
            this.panel1.Controls.Add(this.panel5);
            this.panel1.Controls.Add(this.plHeader);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(600, 454);
            this.panel1.TabIndex = 0;
            // 
            // panel6
            // 
            this.panel6.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel6.BackgroundImage")));
            this.panel6.Location = new System.Drawing.Point(0, 436);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(600, 18);
            this.panel6.TabIndex = 4;
            // 
            // panel5
            // 
            this.panel5.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel5.BackgroundImage")));
            this.panel5.Controls.Add(this.btnApply);
            this.panel5.Controls.Add(this.btnCancel);
            this.panel5.Controls.Add(this.btnOK);
            this.panel5.Controls.Add(this.panel2);
            this.panel5.Controls.Add(this.panel3);
            this.panel5.Location = new System.Drawing.Point(0, 30);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(600, 406);
            this.panel5.TabIndex = 3;
            // 
            // btnApply
            // 
            this.btnApply.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnApply.BackgroundImage")));
            this.btnApply.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnApply.Caption = "应用";
            this.btnApply.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnApply.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))));
            this.btnApply.Location = new System.Drawing.Point(524, 381);
            this.btnApply.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnApply.MouseDownImage")));
            this.btnApply.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("btnApply.MouseMoveImage")));
            this.btnApply.Name = "btnApply";
            this.btnApply.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnApply.NormalImage")));
            this.btnApply.Size = new System.Drawing.Size(65, 22);
            this.btnApply.TabIndex = 60;
            this.btnApply.ToolTip = null;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.BackgroundImage")));
            this.btnCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCancel.Caption = "取消";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnCancel.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))));
            this.btnCancel.Location = new System.Drawing.Point(451, 381);
            this.btnCancel.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.MouseDownImage")));
            this.btnCancel.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.MouseMoveImage")));
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.NormalImage")));
            this.btnCancel.Size = new System.Drawing.Size(65, 22);
            this.btnCancel.TabIndex = 59;
            this.btnCancel.ToolTip = null;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOK.BackgroundImage")));
            this.btnOK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnOK.Caption = "确定";
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnOK.ImageTransparentColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(0)))), ((int)(((byte)(255)))));
            this.btnOK.Location = new System.Drawing.Point(377, 381);
            this.btnOK.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnOK.MouseDownImage")));
            this.btnOK.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("btnOK.MouseMoveImage")));
            this.btnOK.Name = "btnOK";
            this.btnOK.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnOK.NormalImage")));
            this.btnOK.Size = new System.Drawing.Size(65, 22);
            this.btnOK.TabIndex = 58;
            this.btnOK.ToolTip = null;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(243)))), ((int)(((byte)(242)))));
            this.panel2.Controls.Add(this.lblSafe);
            this.panel2.Controls.Add(this.lblPersonality);
            this.panel2.Controls.Add(this.lblChat);
            this.panel2.Controls.Add(this.lblBase);
            this.panel2.Controls.Add(this.plSafe);
            this.panel2.Controls.Add(this.plChat);
            this.panel2.Controls.Add(this.plPersonality);
            this.panel2.Controls.Add(this.plBase);
            this.panel2.Location = new System.Drawing.Point(2, 6);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(168, 400);
            this.panel2.TabIndex = 0;
            // 
            // lblSafe
            // 
            this.lblSafe.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblSafe.Image = ((System.Drawing.Image)(resources.GetObject("lblSafe.Image")));
            this.lblSafe.Location = new System.Drawing.Point(0, 96);
            this.lblSafe.Name = "lblSafe";
            this.lblSafe.Size = new System.Drawing.Size(168, 32);
            this.lblSafe.TabIndex = 7;
            this.lblSafe.Text = "安全隐私";
            this.lblSafe.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblSafe.Click += new System.EventHandler(this.lblSafe_Click);
            // 
            // lblPersonality
            // 
            this.lblPersonality.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblPersonality.Image = ((System.Drawing.Image)(resources.GetObject("lblPersonality.Image")));
            this.lblPersonality.Location = new System.Drawing.Point(0, 64);
            this.lblPersonality.Name = "lblPersonality";
            this.lblPersonality.Size = new System.Drawing.Size(168, 32);
            this.lblPersonality.TabIndex = 7;
            this.lblPersonality.Text = "个性设置";
            this.lblPersonality.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblPersonality.Click += new System.EventHandler(this.lblPersonality_Click);
            // 
            // lblChat
            // 
            this.lblChat.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblChat.Image = ((System.Drawing.Image)(resources.GetObject("lblChat.Image")));
            this.lblChat.Location = new System.Drawing.Point(0, 32);
            this.lblChat.Name = "lblChat";
            this.lblChat.Size = new System.Drawing.Size(168, 32);
            this.lblChat.TabIndex = 7;
            this.lblChat.Text = "聊天设置";
            this.lblChat.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblChat.Click += new System.EventHandler(this.lblChat_Click);
            // 
            // lblBase
            // 
            this.lblBase.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblBase.Image = ((System.Drawing.Image)(resources.GetObject("lblBase.Image")));
            this.lblBase.Location = new System.Drawing.Point(0, 0);
            this.lblBase.Name = "lblBase";
            this.lblBase.Size = new System.Drawing.Size(168, 32);
            this.lblBase.TabIndex = 7;
            this.lblBase.Text = "基本设置";
            this.lblBase.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblBase.Click += new System.EventHandler(this.lblBase_Click);
            // 
            // plSafe
            // 
            this.plSafe.Controls.Add(this.lblAnti);
            this.plSafe.Controls.Add(this.lblShield);
            this.plSafe.Controls.Add(this.label4);
            this.plSafe.Location = new System.Drawing.Point(0, 305);
            this.plSafe.Name = "plSafe";
            this.plSafe.Size = new System.Drawing.Size(168, 78);
            this.plSafe.TabIndex = 7;
            // 
            // lblAnti
            // 
            this.lblAnti.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblAnti.Image = ((System.Drawing.Image)(resources.GetObject("lblAnti.Image")));
            this.lblAnti.Location = new System.Drawing.Point(0, 0);
            this.lblAnti.Name = "lblAnti";
            this.lblAnti.Size = new System.Drawing.Size(168, 26);
            this.lblAnti.TabIndex = 13;
            this.lblAnti.Text = "防打扰";
            this.lblAnti.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblAnti.Click += new System.EventHandler(this.lblAnti_Click);
            // 
            // lblShield
            // 
            this.lblShield.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblShield.Image = ((System.Drawing.Image)(resources.GetObject("lblShield.Image")));
            this.lblShield.Location = new System.Drawing.Point(0, 26);
            this.lblShield.Name = "lblShield";
            this.lblShield.Size = new System.Drawing.Size(168, 26);
            this.lblShield.TabIndex = 12;
            this.lblShield.Text = "屏蔽设置";
            this.lblShield.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblShield.Click += new System.EventHandler(this.lblShield_Click);
            // 
            // label4
            // 
            this.label4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.label4.Image = ((System.Drawing.Image)(resources.GetObject("label4.Image")));
            this.label4.Location = new System.Drawing.Point(0, 52);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(168, 26);
            this.label4.TabIndex = 11;
            this.label4.Text = "密码安全";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label4.Click += new System.EventHandler(this.label4_Click);
            // 
            // plChat
            // 
            this.plChat.Controls.Add(this.lblAutoReply);
            this.plChat.Controls.Add(this.lblTip);
            this.plChat.Controls.Add(this.lblOnline);
            this.plChat.Controls.Add(this.lblGeneral);
            this.plChat.Controls.Add(this.lblMsgLog);
            this.plChat.Location = new System.Drawing.Point(0, 500);
            this.plChat.Name = "plChat";
            this.plChat.Size = new System.Drawing.Size(168, 130);
            this.plChat.TabIndex = 5;
            this.plChat.Visible = false;
            // 
            // lblAutoReply
            // 
            this.lblAutoReply.Image = ((System.Drawing.Image)(resources.GetObject("lblAutoReply.Image")));
            this.lblAutoReply.Location = new System.Drawing.Point(0, 104);
            this.lblAutoReply.Name = "lblAutoReply";
            this.lblAutoReply.Size = new System.Drawing.Size(168, 26);
            this.lblAutoReply.TabIndex = 16;
            this.lblAutoReply.Text = "自动回复";
            this.lblAutoReply.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblAutoReply.Click += new System.EventHandler(this.lblAutoReply_Click);
            // 
            // lblTip
            // 
            this.lblTip.Image = ((System.Drawing.Image)(resources.GetObject("lblTip.Image")));
            this.lblTip.Location = new System.Drawing.Point(0, 52);
            this.lblTip.Name = "lblTip";
            this.lblTip.Size = new System.Drawing.Size(168, 26);
            this.lblTip.TabIndex = 17;
            this.lblTip.Text = "消息提醒";
            this.lblTip.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblTip.Click += new System.EventHandler(this.lblTip_Click);
            // 
            // lblOnline
            // 
            this.lblOnline.Image = ((System.Drawing.Image)(resources.GetObject("lblOnline.Image")));
            this.lblOnline.Location = new System.Drawing.Point(0, 26);
            this.lblOnline.Name = "lblOnline";
            this.lblOnline.Size = new System.Drawing.Size(168, 26);
            this.lblOnline.TabIndex = 10;
            this.lblOnline.Text = "在线状态";
            this.lblOnline.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblOnline.Click += new System.EventHandler(this.lblOnline_Click);
            // 
            // lblGeneral
            // 
            this.lblGeneral.Image = ((System.Drawing.Image)(resources.GetObject("lblGeneral.Image")));
            this.lblGeneral.Location = new System.Drawing.Point(0, 0);
            this.lblGeneral.Name = "lblGeneral";
            this.lblGeneral.Size = new System.Drawing.Size(168, 26);
            this.lblGeneral.TabIndex = 11;
            this.lblGeneral.Text = "常规设置";
            this.lblGeneral.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblGeneral.Click += new System.EventHandler(this.lblGeneral_Click);
            // 
            // lblMsgLog
            // 
            this.lblMsgLog.Image = ((System.Drawing.Image)(resources.GetObject("lblMsgLog.Image")));
            this.lblMsgLog.Location = new System.Drawing.Point(0, 78);
            this.lblMsgLog.Name = "lblMsgLog";
            this.lblMsgLog.Size = new System.Drawing.Size(168, 26);
            this.lblMsgLog.TabIndex = 9;
            this.lblMsgLog.Text = "聊天记录";
            this.lblMsgLog.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblMsgLog.Click += new System.EventHandler(this.lblMsgLog_Click);
            // 
            // plPersonality
            // 
            this.plPersonality.Controls.Add(this.lblSignatures);
            this.plPersonality.Controls.Add(this.lblHotKey);
            this.plPersonality.Location = new System.Drawing.Point(2, 193);
            this.plPersonality.Name = "plPersonality";
            this.plPersonality.Size = new System.Drawing.Size(168, 52);
            this.plPersonality.TabIndex = 6;
            // 
            // lblSignatures
            // 
            this.lblSignatures.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblSignatures.Image = ((System.Drawing.Image)(resources.GetObject("lblSignatures.Image")));
            this.lblSignatures.Location = new System.Drawing.Point(1, 0);
            this.lblSignatures.Name = "lblSignatures";
            this.lblSignatures.Size = new System.Drawing.Size(168, 26);
            this.lblSignatures.TabIndex = 15;
            this.lblSignatures.Text = "个性签名";
            this.lblSignatures.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblSignatures.Click += new System.EventHandler(this.lblSignatures_Click);
            // 
            // lblHotKey
            // 
            this.lblHotKey.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblHotKey.Image = ((System.Drawing.Image)(resources.GetObject("lblHotKey.Image")));
            this.lblHotKey.Location = new System.Drawing.Point(0, 26);
            this.lblHotKey.Name = "lblHotKey";
            this.lblHotKey.Size = new System.Drawing.Size(168, 26);
            this.lblHotKey.TabIndex = 14;
            this.lblHotKey.Text = "热键设置";
            this.lblHotKey.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblHotKey.Click += new System.EventHandler(this.lblHotKey_Click);
            // 
            // plBase
            // 
            this.plBase.Controls.Add(this.lblRoutine);
            this.plBase.Location = new System.Drawing.Point(0, 130);
            this.plBase.Name = "plBase";
            this.plBase.Size = new System.Drawing.Size(168, 26);
            this.plBase.TabIndex = 4;
            // 
            // lblRoutine
            // 
            this.lblRoutine.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblRoutine.Image = ((System.Drawing.Image)(resources.GetObject("lblRoutine.Image")));
            this.lblRoutine.Location = new System.Drawing.Point(0, 0);
            this.lblRoutine.Name = "lblRoutine";
            this.lblRoutine.Size = new System.Drawing.Size(168, 26);
            this.lblRoutine.TabIndex = 7;
            this.lblRoutine.Text = "常规设置";
            this.lblRoutine.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblRoutine.Click += new System.EventHandler(this.lblRoutine_Click);
            // 
            // panel3
            // 
            this.panel3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(243)))), ((int)(((byte)(242)))));
            this.panel3.Controls.Add(this.reminder1);
            this.panel3.Controls.Add(this.antiDsiturb1);
            this.panel3.Controls.Add(this.updatePwd1);
            this.panel3.Controls.Add(this.msgLog1);
            this.panel3.Controls.Add(this.signatures1);
            this.panel3.Controls.Add(this.shield1);
            this.panel3.Controls.Add(this.hotKey1);
            this.panel3.Controls.Add(this.onLineStatus1);
            this.panel3.Controls.Add(this.autoReplay1);
            this.panel3.Controls.Add(this.general1);
            this.panel3.Controls.Add(this.ucRoutine1);
            this.panel3.Location = new System.Drawing.Point(170, 6);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(420, 366);
            this.panel3.TabIndex = 1;
            // 
            // reminder1
            // 
            this.reminder1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(243)))), ((int)(((byte)(242)))));
            this.reminder1.Location = new System.Drawing.Point(0, 500);
            this.reminder1.Name = "reminder1";
            this.reminder1.Size = new System.Drawing.Size(420, 400);
            this.reminder1.TabIndex = 10;
            // 
            // antiDsiturb1
            // 
            this.antiDsiturb1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(243)))), ((int)(((byte)(242)))));
            this.antiDsiturb1.Location = new System.Drawing.Point(0, 500);
            this.antiDsiturb1.Name = "antiDsiturb1";
            this.antiDsiturb1.Size = new System.Drawing.Size(420, 366);
            this.antiDsiturb1.TabIndex = 9;
            // 
            // updatePwd1
            // 
            this.updatePwd1.Location = new System.Drawing.Point(0, 500);
            this.updatePwd1.Name = "updatePwd1";
            this.updatePwd1.Size = new System.Drawing.Size(420, 366);
            this.updatePwd1.TabIndex = 8;
            // 
            // msgLog1
            // 
            this.msgLog1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(243)))), ((int)(((byte)(242)))));
            this.msgLog1.Location = new System.Drawing.Point(0, 500);
            this.msgLog1.Name = "msgLog1";
            this.msgLog1.Size = new System.Drawing.Size(420, 366);
            this.msgLog1.TabIndex = 7;
            // 
            // signatures1
            // 
            this.signatures1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(243)))), ((int)(((byte)(242)))));
            this.signatures1.Location = new System.Drawing.Point(0, 500);
            this.signatures1.Name = "signatures1";
            this.signatures1.Size = new System.Drawing.Size(420, 366);
            this.signatures1.TabIndex = 6;
            // 
            // shield1
            // 
            this.shield1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(243)))), ((int)(((byte)(242)))));
            this.shield1.Location = new System.Drawing.Point(0, 500);
            this.shield1.Name = "shield1";
            this.shield1.Size = new System.Drawing.Size(420, 366);
            this.shield1.TabIndex = 5;
            // 
            // hotKey1
            // 
            this.hotKey1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(243)))), ((int)(((byte)(242)))));
            this.hotKey1.Location = new System.Drawing.Point(0, 500);
            this.hotKey1.Name = "hotKey1";
            this.hotKey1.Size = new System.Drawing.Size(420, 366);
            this.hotKey1.TabIndex = 4;
            // 
            // onLineStatus1
            // 
            this.onLineStatus1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(243)))), ((int)(((byte)(242)))));
            this.onLineStatus1.Location = new System.Drawing.Point(0, 500);
            this.onLineStatus1.Name = "onLineStatus1";
            this.onLineStatus1.Size = new System.Drawing.Size(420, 366);
            this.onLineStatus1.TabIndex = 3;
            // 
            // autoReplay1
            // 
            this.autoReplay1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(243)))), ((int)(((byte)(242)))));
            this.autoReplay1.Location = new System.Drawing.Point(0, 500);
            this.autoReplay1.Name = "autoReplay1";
            this.autoReplay1.Size = new System.Drawing.Size(420, 366);
            this.autoReplay1.TabIndex = 2;
            this.autoReplay1.Visible = false;
            // 
            // general1
            // 
            this.general1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(243)))), ((int)(((byte)(242)))));
            this.general1.Location = new System.Drawing.Point(0, 500);
            this.general1.Name = "general1";
            this.general1.Size = new System.Drawing.Size(533, 457);
            this.general1.TabIndex = 1;
            this.general1.Visible = false;
            // 
            // ucRoutine1
            // 
            this.ucRoutine1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(253)))), ((int)(((byte)(243)))), ((int)(((byte)(242)))));
            this.ucRoutine1.Location = new System.Drawing.Point(0, 0);
            this.ucRoutine1.Name = "ucRoutine1";
            this.ucRoutine1.Size = new System.Drawing.Size(420, 366);
            this.ucRoutine1.TabIndex = 0;
            this.ucRoutine1.Visible = false;
            // 
            // plHeader
            // 
            this.plHeader.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("plHeader.BackgroundImage")));
            this.plHeader.Controls.Add(this.label1);
            this.plHeader.Controls.Add(this.picIcon);
            this.plHeader.Controls.Add(this.picMin);
            this.plHeader.Controls.Add(this.picClose);
            this.plHeader.Location = new System.Drawing.Point(0, 1);
            this.plHeader.Name = "plHeader";
            this.plHeader.Size = new System.Drawing.Size(600, 30);
            this.plHeader.TabIndex = 2;
            this.plHeader.MouseMove += new System.Windows.Forms.MouseEventHandler(this.plHeader_MouseMove);
            this.plHeader.MouseDown += new System.Windows.Forms.MouseEventHandler(this.plHeader_MouseDown);
            this.plHeader.MouseUp += new System.Windows.Forms.MouseEventHandler(this.plHeader_MouseUp);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(228)))), ((int)(((byte)(228)))));
            this.label1.Location = new System.Drawing.Point(29, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 3;
            this.label1.Text = "系统设置";
            // 
            // picIcon
            // 
            this.picIcon.Location = new System.Drawing.Point(4, 4);
            this.picIcon.Name = "picIcon";
            this.picIcon.Size = new System.Drawing.Size(18, 19);
            this.picIcon.TabIndex = 2;
            this.picIcon.TabStop = false;
            // 
            // picMin
            // 
            this.picMin.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picMin.BackgroundImage")));
            this.picMin.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picMin.Location = new System.Drawing.Point(544, 8);
            this.picMin.Name = "picMin";
            this.picMin.Size = new System.Drawing.Size(19, 15);
            this.picMin.TabIndex = 1;
            this.picMin.TabStop = false;
            this.picMin.Click += new System.EventHandler(this.picMin_Click);
            // 
            // picClose
            // 
            this.picClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picClose.BackgroundImage")));
            this.picClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picClose.Location = new System.Drawing.Point(569, 8);
            this.picClose.Name = "picClose";
            this.picClose.Size = new System.Drawing.Size(19, 15);
            this.picClose.TabIndex = 0;
            this.picClose.TabStop = false;
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            // 
            // systemManage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new System.Drawing.Size(600, 454);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "systemManage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "系统设置";
            this.Load += new System.EventHandler(this.systemManage_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.systemManage_Paint);
            this.panel1.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.plSafe.ResumeLayout(false);
            this.plChat.ResumeLayout(false);
            this.plPersonality.ResumeLayout(false);
            this.plBase.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.plHeader.ResumeLayout(false);
            this.plHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picIcon)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
