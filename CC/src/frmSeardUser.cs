/*
 * Runs a search window for a chat client with two tabs. One tab finds contacts by user name or
 * company name, the other finds business circles by number or name, and each search goes to the
 * server as an XMPP search IQ carrying a data form. Replies arrive on IQ callbacks, are moved to
 * the UI thread, and are rebuilt into the shared _dataTable that dgvResult binds to; the results
 * panel then takes the tab control's place. Contact results are paged through PageIndex, PageCount
 * and a Min/Max window in each request, while circle results hide the page links. The text of
 * btnAddFriend records which kind of result is on screen and so what a selected row triggers: a
 * friend window, an activation page, or a join request whose reply writes local records. Only one
 * pending reply is tracked, through _IdSearchRequest, and the window publishes its handle so
 * posted messages can raise it on a chosen tab.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using CC.UI.Forms;
using CC.UI.Misc.Button;
using CC.Common;
using CC.Config;
using CC.code;
using CC.UI.Misc;

namespace CC
{
	/// <summary>
	/// Takes plMidMid, which hosts every control built below, and TitleName, which the tab and
	/// result handlers rewrite, from ParentFrom.
	/// </summary>
	public class frmSeardUser : ParentFrom
	{
		#region 消息定义
		/// <summary>
		/// Owns the custom panels, which are created with this container, and is disposed along
		/// with the form.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		public int Min = 0;
		public int Max = 10;
		/// <summary>
		/// Rows per page in both the contact and circle requests, and the divisor for PageCount in
		/// ShowData, so it must stay above zero.
		/// </summary>
		public int PageSize = 10;
		/// <summary>
		/// One-based page of contact results to ask for next. CreateResponse turns it into the
		/// Min/Max window, and the page links move it by one.
		/// </summary>
		public int PageIndex = 1;
		/// <summary>
		/// Page total from the last contact reply. ShowData sets it and lblNext_Click stops at it.
		/// </summary>
		private int PageCount = 1;
		/// <summary>
		/// Backing table for whichever result set is on screen. Its columns are recreated on every
		/// reply, and btnAddFriend_Click looks rows up in it by column name, so it must hold the
		/// columns the last reply reported.
		/// </summary>
		private System.Data.DataTable _dataTable = new System.Data.DataTable();
		/// <summary>
		/// These request types are sent as raw numbers, not named IqType members. Changing a number
		/// changes the request the server receives.
		/// </summary>
		private const agsXMPP.protocol.client.IqType GroupNumSearchIqType = (agsXMPP.protocol.client.IqType)13;
		private const agsXMPP.protocol.client.IqType GroupNameSearchIqType = (agsXMPP.protocol.client.IqType)14;
		private const agsXMPP.protocol.client.IqType AddGroupIqType = (agsXMPP.protocol.client.IqType)16;
		#endregion

		#region 声明控件
        private CC.UI.Misc.Button.Button btnClose;
        private System.Windows.Forms.DataGridView dgvResult;
        private System.Windows.Forms.DataGridViewTextBoxColumn uid;
        private System.Windows.Forms.DataGridViewTextBoxColumn unickname;
        private System.Windows.Forms.DataGridViewTextBoxColumn usex;
        private System.Windows.Forms.DataGridViewTextBoxColumn uaddress;
        /// <summary>
        /// Results panel, hidden at start. ShowData and ShowGroupData move it onto the tab
        /// control's spot and swap visibility, and btnLast_Click swaps it back.
        /// </summary>
        private  panel pnlResult;
        private Label label7;
        /// <summary>
        /// Its Text and Caption double as the mode that decides what the selected row triggers: add
        /// friend, join circle or activate circle.
        /// </summary>
        private CC.UI.Misc.Button.Button btnAddFriend;
        private CC.UI.Misc.Button.Button btnLast;
		private panel pnlSearch;
		private System.Windows.Forms.TextBox tbCompanyName;
		private System.Windows.Forms.Label lblCompany;
		private System.Windows.Forms.TextBox txtNickName;
		private System.Windows.Forms.Label lblUser;
		private System.Windows.Forms.RadioButton radioButton1;
		private System.Windows.Forms.RadioButton radioButton2;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label lblNext;
		private System.Windows.Forms.Label lblpri;
		private panel pnlCompany;
		private panel pnlUserName;
        private CC.UI.Misc.Button.Button btnCancel;
        private CC.UI.Misc.Button.Button btnOK;
        private tabControl tabControlEx1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private panel panel4;
        private panel panel7;
        private CC.UI.Misc.Button.Button lGroupCancel;
        private CC.UI.Misc.Button.Button lGroupSearch;
        private panel plGroup;
        private ComboBox tbGroupName;
        private Label label2;
        private TextBox tbGroupNum;
        private Label label1;
        private RadioButton rbGroupAccurate;
        private RadioButton rbGroupConditions;
        private Label label6;
        private Label lblSearchMsg;
        private Panel plAd;
        private WebBrowser webBrowser1;
        private Label lblPage;
		#endregion

		#region 窗体设计器生成的代码
		/// <summary>
		/// Disposes the designer container, and with it the panels registered in it, before the
		/// base form releases the rest.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the two search tabs, the hidden results panel and the side browser inside
		/// plMidMid, and wires every event handler this form uses. A handler that is not hooked up
		/// here is never called by the controls.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSeardUser));
			this.btnClose = new CC.UI.Misc.Button.Button();
			this.pnlResult = new panel(this.components);
			this.lblSearchMsg = new System.Windows.Forms.Label();
			this.dgvResult = new System.Windows.Forms.DataGridView();
			this.uid = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.unickname = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.usex = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.uaddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.lblNext = new System.Windows.Forms.Label();
			this.lblpri = new System.Windows.Forms.Label();
			this.btnLast = new CC.UI.Misc.Button.Button();
			this.btnAddFriend = new CC.UI.Misc.Button.Button();
			this.label7 = new System.Windows.Forms.Label();
			this.pnlSearch = new panel(this.components);
			this.btnCancel = new CC.UI.Misc.Button.Button();
			this.btnOK = new CC.UI.Misc.Button.Button();
			this.pnlCompany = new panel(this.components);
			this.tbCompanyName = new System.Windows.Forms.TextBox();
			this.lblCompany = new System.Windows.Forms.Label();
			this.pnlUserName = new panel(this.components);
			this.txtNickName = new System.Windows.Forms.TextBox();
			this.lblUser = new System.Windows.Forms.Label();
			this.radioButton1 = new System.Windows.Forms.RadioButton();
			this.radioButton2 = new System.Windows.Forms.RadioButton();
			this.label4 = new System.Windows.Forms.Label();
			this.tabControlEx1 = new tabControl();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.panel4 = new panel(this.components);
			this.panel7 = new panel(this.components);
			this.lGroupCancel = new CC.UI.Misc.Button.Button();
			this.lGroupSearch = new CC.UI.Misc.Button.Button();
			this.plGroup = new panel(this.components);
			this.tbGroupName = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbGroupNum = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.rbGroupAccurate = new System.Windows.Forms.RadioButton();
			this.rbGroupConditions = new System.Windows.Forms.RadioButton();
			this.label6 = new System.Windows.Forms.Label();
			this.plAd = new System.Windows.Forms.Panel();
			this.webBrowser1 = new CC.control.SafeWebBrowser();
			this.lblPage = new System.Windows.Forms.Label();
			this.plMidMid.SuspendLayout();
			this.pnlResult.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvResult)).BeginInit();
			this.pnlSearch.SuspendLayout();
			this.pnlCompany.SuspendLayout();
			this.pnlUserName.SuspendLayout();
			this.tabControlEx1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			this.panel4.SuspendLayout();
			this.panel7.SuspendLayout();
			this.plGroup.SuspendLayout();
			this.plAd.SuspendLayout();
			this.SuspendLayout();
			// 
			// plMidMid
			// 
			this.plMidMid.Controls.Add(this.plAd);
			this.plMidMid.Controls.Add(this.pnlResult);
			this.plMidMid.Controls.Add(this.tabControlEx1);
			this.plMidMid.Size = new System.Drawing.Size(598, 344);
			// 
			// btnClose
			// 
			this.btnClose.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnClose.BackgroundImage")));
			this.btnClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnClose.Caption = "关闭";
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.None;
			this.btnClose.ImageTransparentColor = System.Drawing.Color.FromArgb(255, 0, 255);
			this.btnClose.Location = new System.Drawing.Point(320, 306);
			this.btnClose.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnClose.MouseDownImage")));
			this.btnClose.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("btnClose.MouseMoveImage")));
			this.btnClose.Name = "btnClose";
			this.btnClose.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnClose.NormalImage")));
			this.btnClose.Size = new System.Drawing.Size(63, 22);
			this.btnClose.TabIndex = 15;
			this.btnClose.ToolTip = null;
			this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
			// 
			// pnlResult
			// 
			this.pnlResult.BackColor = System.Drawing.SystemColors.ButtonHighlight;
			this.pnlResult.Controls.Add(this.lblPage);
			this.pnlResult.Controls.Add(this.lblSearchMsg);
			this.pnlResult.Controls.Add(this.dgvResult);
			this.pnlResult.Controls.Add(this.lblNext);
			this.pnlResult.Controls.Add(this.lblpri);
			this.pnlResult.Controls.Add(this.btnLast);
			this.pnlResult.Controls.Add(this.btnAddFriend);
			this.pnlResult.Controls.Add(this.label7);
			this.pnlResult.Controls.Add(this.btnClose);
			this.pnlResult.Location = new System.Drawing.Point(190, 6);
			this.pnlResult.Name = "pnlResult";
			this.pnlResult.Size = new System.Drawing.Size(404, 337);
			this.pnlResult.TabIndex = 13;
			this.pnlResult.Visible = false;
			// 
			// lblSearchMsg
			// 
			this.lblSearchMsg.AutoSize = true;
			this.lblSearchMsg.Location = new System.Drawing.Point(142, 8);
			this.lblSearchMsg.Name = "lblSearchMsg";
			this.lblSearchMsg.Size = new System.Drawing.Size(0, 12);
			this.lblSearchMsg.TabIndex = 18;
			// 
			// dgvResult
			// 
			this.dgvResult.AllowUserToAddRows = false;
			this.dgvResult.AllowUserToDeleteRows = false;
			this.dgvResult.BackgroundColor = System.Drawing.Color.White;
			this.dgvResult.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.dgvResult.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.uid,
			this.unickname,
			this.usex,
			this.uaddress});
			this.dgvResult.Location = new System.Drawing.Point(6, 28);
			this.dgvResult.MultiSelect = false;
			this.dgvResult.Name = "dgvResult";
			this.dgvResult.ReadOnly = true;
			this.dgvResult.RowTemplate.Height = 23;
			this.dgvResult.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.dgvResult.Size = new System.Drawing.Size(392, 255);
			this.dgvResult.TabIndex = 4;
			this.dgvResult.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvResult_CellClick);
			this.dgvResult.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvResult_CellContentClick);
			// 
			// uid
			// 
			this.uid.DataPropertyName = "uid";
			this.uid.HeaderText = "MyQQ号码";
			this.uid.Name = "uid";
			this.uid.ReadOnly = true;
			this.uid.Width = 82;
			// 
			// unickname
			// 
			this.unickname.DataPropertyName = "unickname";
			this.unickname.HeaderText = "用户昵称";
			this.unickname.Name = "unickname";
			this.unickname.ReadOnly = true;
			this.unickname.Width = 85;
			// 
			// usex
			// 
			this.usex.DataPropertyName = "usex";
			this.usex.HeaderText = "用户性别";
			this.usex.Name = "usex";
			this.usex.ReadOnly = true;
			this.usex.Width = 80;
			// 
			// uaddress
			// 
			this.uaddress.DataPropertyName = "uaddress";
			this.uaddress.HeaderText = "地址";
			this.uaddress.Name = "uaddress";
			this.uaddress.ReadOnly = true;
			this.uaddress.Width = 80;
			// 
			// lblNext
			// 
			this.lblNext.AutoSize = true;
			this.lblNext.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lblNext.Location = new System.Drawing.Point(316, 286);
			this.lblNext.Name = "lblNext";
			this.lblNext.Size = new System.Drawing.Size(41, 12);
			this.lblNext.TabIndex = 17;
			this.lblNext.Text = "下一页";
			this.lblNext.Click += new System.EventHandler(this.lblNext_Click);
			// 
			// lblpri
			// 
			this.lblpri.AutoSize = true;
			this.lblpri.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.lblpri.Location = new System.Drawing.Point(259, 286);
			this.lblpri.Name = "lblpri";
			this.lblpri.Size = new System.Drawing.Size(41, 12);
			this.lblpri.TabIndex = 16;
			this.lblpri.Text = "上一页";
			this.lblpri.Click += new System.EventHandler(this.lblpri_Click);
			// 
			// btnLast
			// 
			this.btnLast.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnLast.BackgroundImage")));
			this.btnLast.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnLast.Caption = "上一步";
			this.btnLast.DialogResult = System.Windows.Forms.DialogResult.None;
			this.btnLast.ImageTransparentColor = System.Drawing.Color.FromArgb(255, 0, 255);
			this.btnLast.Location = new System.Drawing.Point(163, 307);
			this.btnLast.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnLast.MouseDownImage")));
			this.btnLast.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("btnLast.MouseMoveImage")));
			this.btnLast.Name = "btnLast";
			this.btnLast.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnLast.NormalImage")));
			this.btnLast.Size = new System.Drawing.Size(63, 22);
			this.btnLast.TabIndex = 12;
			this.btnLast.ToolTip = null;
			this.btnLast.Click += new System.EventHandler(this.btnLast_Click);
			// 
			// btnAddFriend
			// 
			this.btnAddFriend.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnAddFriend.BackgroundImage")));
			this.btnAddFriend.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnAddFriend.Caption = "加为好友";
			this.btnAddFriend.DialogResult = System.Windows.Forms.DialogResult.None;
			this.btnAddFriend.ImageTransparentColor = System.Drawing.Color.FromArgb(255, 0, 255);
			this.btnAddFriend.Location = new System.Drawing.Point(239, 307);
			this.btnAddFriend.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnAddFriend.MouseDownImage")));
			this.btnAddFriend.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("btnAddFriend.MouseMoveImage")));
			this.btnAddFriend.Name = "btnAddFriend";
			this.btnAddFriend.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnAddFriend.NormalImage")));
			this.btnAddFriend.Size = new System.Drawing.Size(63, 22);
			this.btnAddFriend.TabIndex = 14;
			this.btnAddFriend.ToolTip = null;
			this.btnAddFriend.Click += new System.EventHandler(this.btnAddFriend_Click);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(12, 10);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(125, 12);
			this.label7.TabIndex = 2;
			this.label7.Text = "以下为查找到的结果：";
			// 
			// pnlSearch
			// 
			this.pnlSearch.Controls.Add(this.btnCancel);
			this.pnlSearch.Controls.Add(this.btnOK);
			this.pnlSearch.Controls.Add(this.pnlCompany);
			this.pnlSearch.Controls.Add(this.pnlUserName);
			this.pnlSearch.Controls.Add(this.radioButton1);
			this.pnlSearch.Controls.Add(this.radioButton2);
			this.pnlSearch.Controls.Add(this.label4);
			this.pnlSearch.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlSearch.Location = new System.Drawing.Point(3, 3);
			this.pnlSearch.Name = "pnlSearch";
			this.pnlSearch.Size = new System.Drawing.Size(385, 297);
			this.pnlSearch.TabIndex = 10;
			// 
			// btnCancel
			// 
			this.btnCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.BackgroundImage")));
			this.btnCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnCancel.Caption = "取消";
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.None;
			this.btnCancel.ImageTransparentColor = System.Drawing.Color.FromArgb(255, 0, 255);
			this.btnCancel.Location = new System.Drawing.Point(317, 257);
			this.btnCancel.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.MouseDownImage")));
			this.btnCancel.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.MouseMoveImage")));
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnCancel.NormalImage")));
			this.btnCancel.Size = new System.Drawing.Size(52, 22);
			this.btnCancel.TabIndex = 19;
			this.btnCancel.ToolTip = null;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnOK
			// 
			this.btnOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnOK.BackgroundImage")));
			this.btnOK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.btnOK.Caption = "确定";
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.None;
			this.btnOK.ImageTransparentColor = System.Drawing.Color.FromArgb(255, 0, 255);
			this.btnOK.Location = new System.Drawing.Point(250, 257);
			this.btnOK.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("btnOK.MouseDownImage")));
			this.btnOK.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("btnOK.MouseMoveImage")));
			this.btnOK.Name = "btnOK";
			this.btnOK.NormalImage = ((System.Drawing.Image)(resources.GetObject("btnOK.NormalImage")));
			this.btnOK.Size = new System.Drawing.Size(52, 22);
			this.btnOK.TabIndex = 18;
			this.btnOK.ToolTip = null;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// pnlCompany
			// 
			this.pnlCompany.Controls.Add(this.tbCompanyName);
			this.pnlCompany.Controls.Add(this.lblCompany);
			this.pnlCompany.Location = new System.Drawing.Point(33, 195);
			this.pnlCompany.Name = "pnlCompany";
			this.pnlCompany.Size = new System.Drawing.Size(284, 49);
			this.pnlCompany.TabIndex = 13;
			this.pnlCompany.Visible = false;
			// 
			// tbCompanyName
			// 
			this.tbCompanyName.Location = new System.Drawing.Point(18, 25);
			this.tbCompanyName.Name = "tbCompanyName";
			this.tbCompanyName.Size = new System.Drawing.Size(200, 21);
			this.tbCompanyName.TabIndex = 3;
			this.tbCompanyName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbCompanyName_KeyDown);
			// 
			// lblCompany
			// 
			this.lblCompany.AutoSize = true;
			this.lblCompany.Location = new System.Drawing.Point(16, 8);
			this.lblCompany.Name = "lblCompany";
			this.lblCompany.Size = new System.Drawing.Size(125, 12);
			this.lblCompany.TabIndex = 1;
			this.lblCompany.Text = "输入好友的公司名称：";
			// 
			// pnlUserName
			// 
			this.pnlUserName.Controls.Add(this.txtNickName);
			this.pnlUserName.Controls.Add(this.lblUser);
			this.pnlUserName.Location = new System.Drawing.Point(33, 126);
			this.pnlUserName.Name = "pnlUserName";
			this.pnlUserName.Size = new System.Drawing.Size(284, 54);
			this.pnlUserName.TabIndex = 12;
			// 
			// txtNickName
			// 
			this.txtNickName.Location = new System.Drawing.Point(18, 30);
			this.txtNickName.Name = "txtNickName";
			this.txtNickName.Size = new System.Drawing.Size(200, 21);
			this.txtNickName.TabIndex = 2;
			this.txtNickName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtNickName_KeyDown);
			// 
			// lblUser
			// 
			this.lblUser.AutoSize = true;
			this.lblUser.Location = new System.Drawing.Point(16, 8);
			this.lblUser.Name = "lblUser";
			this.lblUser.Size = new System.Drawing.Size(113, 12);
			this.lblUser.TabIndex = 0;
			this.lblUser.Text = "输入好友的用户名：";
			// 
			// radioButton1
			// 
			this.radioButton1.AutoSize = true;
			this.radioButton1.Location = new System.Drawing.Point(30, 71);
			this.radioButton1.Name = "radioButton1";
			this.radioButton1.Size = new System.Drawing.Size(95, 16);
			this.radioButton1.TabIndex = 8;
			this.radioButton1.Text = "按公司名查找";
			this.radioButton1.UseVisualStyleBackColor = true;
			this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
			// 
			// radioButton2
			// 
			this.radioButton2.AutoSize = true;
			this.radioButton2.Checked = true;
			this.radioButton2.Location = new System.Drawing.Point(30, 39);
			this.radioButton2.Name = "radioButton2";
			this.radioButton2.Size = new System.Drawing.Size(95, 16);
			this.radioButton2.TabIndex = 7;
			this.radioButton2.TabStop = true;
			this.radioButton2.Text = "按用户名查找";
			this.radioButton2.UseVisualStyleBackColor = true;
			this.radioButton2.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(28, 12);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(173, 12);
			this.label4.TabIndex = 5;
			this.label4.Text = "可以设置精确查询条件查找好友";
			// 
			// tabControlEx1
			// 
			this.tabControlEx1.ArrowColor = System.Drawing.Color.FromArgb(255, 192, 192);
			this.tabControlEx1.BackColor = System.Drawing.Color.Transparent;
			this.tabControlEx1.BaseColor = System.Drawing.Color.FromArgb(252, 221, 222);
			this.tabControlEx1.BorderColor = System.Drawing.Color.FromArgb(252, 156, 157);
			this.tabControlEx1.Controls.Add(this.tabPage1);
			this.tabControlEx1.Controls.Add(this.tabPage2);
			this.tabControlEx1.Location = new System.Drawing.Point(190, 5);
			this.tabControlEx1.Name = "tabControlEx1";
			this.tabControlEx1.SelectedIndex = 0;
			this.tabControlEx1.Size = new System.Drawing.Size(399, 333);
			this.tabControlEx1.TabIndex = 20;
			this.tabControlEx1.SelectedIndexChanged += new System.EventHandler(this.tabControlEx1_SelectedIndexChanged);
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add(this.pnlSearch);
			this.tabPage1.Location = new System.Drawing.Point(4, 26);
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(391, 303);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "搜索商友";
			this.tabPage1.UseVisualStyleBackColor = true;
			this.tabPage1.Click += new System.EventHandler(this.tabPage1_Click);
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.panel4);
			this.tabPage2.Location = new System.Drawing.Point(4, 26);
			this.tabPage2.Name = "tabPage2";
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(391, 303);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "搜索商圈";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// panel4
			// 
			this.panel4.Controls.Add(this.panel7);
			this.panel4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel4.Location = new System.Drawing.Point(3, 3);
			this.panel4.Name = "panel4";
			this.panel4.Size = new System.Drawing.Size(385, 297);
			this.panel4.TabIndex = 0;
			// 
			// panel7
			// 
			this.panel7.Controls.Add(this.lGroupCancel);
			this.panel7.Controls.Add(this.lGroupSearch);
			this.panel7.Controls.Add(this.plGroup);
			this.panel7.Controls.Add(this.rbGroupAccurate);
			this.panel7.Controls.Add(this.rbGroupConditions);
			this.panel7.Controls.Add(this.label6);
			this.panel7.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panel7.Location = new System.Drawing.Point(0, 0);
			this.panel7.Name = "panel7";
			this.panel7.Size = new System.Drawing.Size(385, 297);
			this.panel7.TabIndex = 11;
			// 
			// lGroupCancel
			// 
			this.lGroupCancel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lGroupCancel.BackgroundImage")));
			this.lGroupCancel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.lGroupCancel.Caption = "取消";
			this.lGroupCancel.DialogResult = System.Windows.Forms.DialogResult.None;
			this.lGroupCancel.ImageTransparentColor = System.Drawing.Color.FromArgb(255, 0, 255);
			this.lGroupCancel.Location = new System.Drawing.Point(319, 257);
			this.lGroupCancel.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("lGroupCancel.MouseDownImage")));
			this.lGroupCancel.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("lGroupCancel.MouseMoveImage")));
			this.lGroupCancel.Name = "lGroupCancel";
			this.lGroupCancel.NormalImage = ((System.Drawing.Image)(resources.GetObject("lGroupCancel.NormalImage")));
			this.lGroupCancel.Size = new System.Drawing.Size(52, 22);
			this.lGroupCancel.TabIndex = 19;
			this.lGroupCancel.ToolTip = null;
			this.lGroupCancel.Click += new System.EventHandler(this.lGroupCancel_Click);
			// 
			// lGroupSearch
			// 
			this.lGroupSearch.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lGroupSearch.BackgroundImage")));
			this.lGroupSearch.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.lGroupSearch.Caption = "确定";
			this.lGroupSearch.DialogResult = System.Windows.Forms.DialogResult.None;
			this.lGroupSearch.ImageTransparentColor = System.Drawing.Color.FromArgb(255, 0, 255);
			this.lGroupSearch.Location = new System.Drawing.Point(250, 257);
			this.lGroupSearch.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("lGroupSearch.MouseDownImage")));
			this.lGroupSearch.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("lGroupSearch.MouseMoveImage")));
			this.lGroupSearch.Name = "lGroupSearch";
			this.lGroupSearch.NormalImage = ((System.Drawing.Image)(resources.GetObject("lGroupSearch.NormalImage")));
			this.lGroupSearch.Size = new System.Drawing.Size(52, 22);
			this.lGroupSearch.TabIndex = 18;
			this.lGroupSearch.ToolTip = null;
			this.lGroupSearch.Click += new System.EventHandler(this.lGroupSearch_Click);
			// 
			// plGroup
			// 
			this.plGroup.Controls.Add(this.tbGroupName);
			this.plGroup.Controls.Add(this.label2);
			this.plGroup.Controls.Add(this.tbGroupNum);
			this.plGroup.Controls.Add(this.label1);
			this.plGroup.Location = new System.Drawing.Point(14, 108);
			this.plGroup.Name = "plGroup";
			this.plGroup.Size = new System.Drawing.Size(374, 119);
			this.plGroup.TabIndex = 13;
			this.plGroup.Visible = false;
			// 
			// tbGroupName
			// 
			this.tbGroupName.ItemHeight = 12;
			this.tbGroupName.Items.AddRange(new object[] {
			"",
			" 照明工业",
			"电子元器件",
			"传媒、广电",
			"安全、防护",
			"包装",
			"纸业",
			"办公、文教",
			"数码、电脑",
			"电工电气",
			"纺织、皮革",
			"服装",
			"服饰",
			"机械及行业设备",
			"五金、工具",
			"化工",
			"精细化学品",
			"橡塑",
			"环保",
			"仪器仪表",
			"家居用品",
			"家用电器",
			"建筑、建材",
			"交通运输",
			"礼品、工艺品、饰品",
			"能源",
			"农业",
			"汽摩及配件",
			"食品、饮料",
			"通信产品",
			"冶金矿产",
			"医药、保养",
			"印刷",
			"运动、休闲",
			"商务服务",
			"项目合作",
			"二手设备转让",
			"加工",
			"代理",
			"库存积压"});
			this.tbGroupName.Location = new System.Drawing.Point(82, 54);
			this.tbGroupName.Name = "tbGroupName";
			this.tbGroupName.Size = new System.Drawing.Size(200, 20);
			this.tbGroupName.TabIndex = 5;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(17, 57);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(59, 12);
			this.label2.TabIndex = 4;
			this.label2.Text = "商圈名称:";
			// 
			// tbGroupNum
			// 
			this.tbGroupNum.Location = new System.Drawing.Point(84, 20);
			this.tbGroupNum.Name = "tbGroupNum";
			this.tbGroupNum.Size = new System.Drawing.Size(197, 21);
			this.tbGroupNum.TabIndex = 3;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(16, 23);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(59, 12);
			this.label1.TabIndex = 1;
			this.label1.Text = "商圈号码:";
			// 
			// rbGroupAccurate
			// 
			this.rbGroupAccurate.AutoSize = true;
			this.rbGroupAccurate.Location = new System.Drawing.Point(30, 71);
			this.rbGroupAccurate.Name = "rbGroupAccurate";
			this.rbGroupAccurate.Size = new System.Drawing.Size(71, 16);
			this.rbGroupAccurate.TabIndex = 8;
			this.rbGroupAccurate.Text = "精确查找";
			this.rbGroupAccurate.UseVisualStyleBackColor = true;
			this.rbGroupAccurate.Click += new System.EventHandler(this.rbGroupAccurate_Click);
			// 
			// rbGroupConditions
			// 
			this.rbGroupConditions.AutoSize = true;
			this.rbGroupConditions.Checked = true;
			this.rbGroupConditions.Location = new System.Drawing.Point(30, 39);
			this.rbGroupConditions.Name = "rbGroupConditions";
			this.rbGroupConditions.Size = new System.Drawing.Size(83, 16);
			this.rbGroupConditions.TabIndex = 7;
			this.rbGroupConditions.TabStop = true;
			this.rbGroupConditions.Text = "按条件查找";
			this.rbGroupConditions.UseVisualStyleBackColor = true;
			this.rbGroupConditions.Click += new System.EventHandler(this.rbGroupConditions_Click);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(28, 12);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(173, 12);
			this.label6.TabIndex = 5;
			this.label6.Text = "可以设置精确查询条件查找好友";
			// 
			// plAd
			// 
			this.plAd.Controls.Add(this.webBrowser1);
			this.plAd.Location = new System.Drawing.Point(6, 9);
			this.plAd.Name = "plAd";
			this.plAd.Size = new System.Drawing.Size(178, 280);
			this.plAd.TabIndex = 21;
			// 
			// webBrowser1
			// 
			this.webBrowser1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.webBrowser1.Location = new System.Drawing.Point(0, 0);
			this.webBrowser1.MinimumSize = new System.Drawing.Size(20, 20);
			this.webBrowser1.Name = "webBrowser1";
			this.webBrowser1.ScrollBarsEnabled = false;
			this.webBrowser1.Size = new System.Drawing.Size(178, 280);
			this.webBrowser1.TabIndex = 0;
			this.webBrowser1.NewWindow += new System.ComponentModel.CancelEventHandler(this.webBrowser1_NewWindow);
			// 
			// lblPage
			// 
			this.lblPage.AutoSize = true;
			this.lblPage.Location = new System.Drawing.Point(14, 286);
			this.lblPage.Name = "lblPage";
			this.lblPage.Size = new System.Drawing.Size(41, 12);
			this.lblPage.TabIndex = 19;
			this.lblPage.Text = "label3";
			// 
			// frmSeardUser
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(600, 385);
			this.Name = "frmSeardUser";
			this.Text = "查找好友";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmSeardUser_KeyDown);
			this.plMidMid.ResumeLayout(false);
			this.pnlResult.ResumeLayout(false);
			this.pnlResult.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.dgvResult)).EndInit();
			this.pnlSearch.ResumeLayout(false);
			this.pnlSearch.PerformLayout();
			this.pnlCompany.ResumeLayout(false);
			this.pnlCompany.PerformLayout();
			this.pnlUserName.ResumeLayout(false);
			this.pnlUserName.PerformLayout();
			this.tabControlEx1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			this.panel4.ResumeLayout(false);
			this.panel7.ResumeLayout(false);
			this.panel7.PerformLayout();
			this.plGroup.ResumeLayout(false);
			this.plGroup.PerformLayout();
			this.plAd.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private frmDefault frm;
		/// <summary>
		/// Contact searches need frm to carry a connected XmppCon, because GetSearch reads
		/// frm.XmppCon.MyJID. The circle paths use FormAccess.xmlConn instead, and OnAddGroupResult
		/// checks frm for null before touching the main window's list.
		/// </summary>
		public frmSeardUser(frmDefault frm)
		{
			// Must come first, because the title, handle and browser set below all act on controls
			// that this call creates.
			InitializeComponent();
			this.frm = frm;
            TitleName = "查找好友";
			// Publishes this window's handle so other parts can post messages to it. Closing
			// resets it to -1.
			ClassName.SeardUser = (int)Handle;
			this.Closing += new System.ComponentModel.CancelEventHandler(frmSeardUser_Closing);
            MaximizeBox = false;
            MinimizeBox = true;
            // Loads the side panel from a page under the configured web address as soon as the
            // form is built.
            webBrowser1.Url = new Uri(FormAccess.WebUrl + "/chatweb/searchuser.aspx");
		}
		/// <summary>
		/// Runs on every close, including the Close calls in the button handlers and in
		/// OnAddGroupResult, so the handle is cleared however the window goes away.
		/// </summary>
		private void frmSeardUser_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ClassName.SeardUser = -1;
		}

		private void radioButton1_CheckedChanged(object sender, System.EventArgs e)
		{
			// The button that becomes unchecked also raises CheckedChanged and falls through here,
			// so each switch changes the mode once.
			if (radioButton1.Checked)
			{
				radioButton2.Checked = false;
				pnlUserName.Visible = false;
				pnlCompany.Visible = true;
				// The hidden panel is moved out of the shared slot at (30,126) so it cannot
				// overlap the visible one.
				pnlCompany.Location = new Point(30,126);
				// With the designer width of 284, this puts the user-name panel at y = 410, below
				// the bottom of the 297-pixel-high search panel.
				pnlUserName.Location = new Point(30,126 + pnlCompany.Width);
				// true means search by company name; false means search by user name.
				searchType = true;
			}
		}

		private void radioButton2_CheckedChanged(object sender, System.EventArgs e)
		{
			if (radioButton2.Checked)
			{
				// Mirror of radioButton1_CheckedChanged. It switches to user-name mode and pushes
				// the company panel to y = 126 + 284 = 410.
				searchType = false;
				radioButton1.Checked = false;
				pnlUserName.Visible = true;
				pnlUserName.Location = new Point(30,126);
				pnlCompany.Visible = false;
				pnlCompany.Location = new Point(30,126 + pnlUserName.Width);
			}
		}
		private void btnSearch_Click(object sender, System.EventArgs e)
		{
			// Only the box for the current mode is checked. The other box may be empty or still
			// hold old text, and CreateResponse ignores it.
			if (searchType && tbCompanyName.Text.Trim() == "")
			{
				MessageBox.Show("请输入搜索条件!");
				return;
			}
			if (!searchType && txtNickName.Text.Trim() == "")
			{
				MessageBox.Show("请输入搜索条件!");
				return;
			}
			// A new search always starts from page 1. The other search triggers keep the current
			// PageIndex.
			PageIndex = 1;
			GetSearch();
		}
        /// <summary>
        /// IQ callback registered by GetSearch. Only a result reply is shown, so an error or any
        /// other type leaves the current view unchanged and tells the user nothing.
        /// </summary>
        void OnSearchResult(object sender, agsXMPP.protocol.client.IQ iq, object data)
        {
			// IQ callbacks arrive off the UI thread. Re-posting to the form thread keeps all grid
			// and control access on the thread that owns them.
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new agsXMPP.IqCB(OnSearchResult), new object[3]{sender,iq,data});
				return;
			}
			if (iq.Type == agsXMPP.protocol.client.IqType.result)
			{
				if (iq.Query is agsXMPP.protocol.iq.search.Search)
				{
					
					agsXMPP.protocol.x.data.Data xdata = (iq.Query as agsXMPP.protocol.iq.search.Search).Data;

					// A reply with a data form goes to the paged grid builder. A plain search
					// query without one goes to the fixed-column fallback.
					if (xdata != null)
					{
					    ShowData(xdata);
					}
                    else
                    {
                        ShowData(iq.Query as agsXMPP.protocol.iq.search.Search);
					}
                }
                
			}
		}
		/// <summary>
		/// Sends one page of the contact search. It checks the connection, builds the data form
		/// from the current mode and PageIndex, sends it as a set IQ, and leaves rendering to
		/// OnSearchResult. It checks no input itself, so callers validate the search box first.
		/// </summary>
		public void GetSearch()
		{
            // Shows a login prompt and sends nothing while the connection is not online.
            if (FormAccess.xmlConn.XmppConnectionState != agsXMPP.XmppConnectionState.OnLine)
            {
                msgbox.MessageBox mb = new CC.msgbox.MessageBox("请您先登录服务器!");
                mb.ShowDialog();
                return;
            }

			agsXMPP.protocol.client.IQ iq = null;


			iq = new agsXMPP.protocol.iq.search.SearchIq();
            (iq as agsXMPP.protocol.iq.search.SearchIq).Query.Data = CreateResponse();
			// The search is addressed to the user's own JID.
			iq.To = frm.XmppCon.MyJID;
			iq.Type = agsXMPP.protocol.client.IqType.set;
            // Only one reply is awaited at a time. Dropping the previous id from IqGrabber keeps a
            // late reply to an earlier request from firing its callback over newer results.
            if (_IdSearchRequest != null) FormAccess.xmlConn.IqGrabber.Remove(_IdSearchRequest);
            _IdSearchRequest = iq.Id;
			// The callback is bound to this IQ's id, and null is passed as its data, so
			// OnSearchResult gets null in data.
			FormAccess.xmlConn.IqGrabber.SendIq(iq, new agsXMPP.IqCB(OnSearchResult), null);

		}
		/// <summary>
		/// Builds the submit form for a contact search: one field built with "sh" and a mode name,
		/// whose value is the box text as typed, untrimmed, and whose Min and Max carry the page
		/// window.
		/// </summary>
		public agsXMPP.protocol.x.data.Data CreateResponse()
		{
			agsXMPP.protocol.x.data.Data result = new agsXMPP.protocol.x.data.Data(agsXMPP.protocol.x.data.XDataFormType.submit);
            agsXMPP.protocol.x.data.Field f;
		    // Company mode sends a single-line field and user-name mode a multi-line one, so the
		    // two modes differ in field type as well as in name.
		    if(searchType){
                f = new agsXMPP.protocol.x.data.Field("sh", "compamyname", agsXMPP.protocol.x.data.FieldType.text_single);
                f.Value = tbCompanyName.Text;
            }
            else{
                f = new agsXMPP.protocol.x.data.Field("sh", "username", agsXMPP.protocol.x.data.FieldType.text_multi);
                f.Value = txtNickName.Text;
            }
            // Asks for one page as a Min/Max window. For example, PageSize 10 and PageIndex 3 send
            // Min "20" and Max "30".
            f.Min =(PageSize * (PageIndex-1)).ToString();
            f.Max = (PageSize * PageIndex).ToString();
			result.AddField(f);
            
			return result;
		}
		/// <summary>
		/// Adds a grid column and a string table column under the same name, so binding later
		/// matches them through DataPropertyName.
		/// </summary>
		private void AddColumnHeader(string name, string label)
		{
			DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
			column.DataPropertyName = name;
			column.HeaderText = label;
			column.Name = name;

			dgvResult.Columns.Add(column);
			_dataTable.Columns.Add(name, typeof(string));
		}
		/// <summary>
		/// Rebuilds the grid from a contact-search data form. Columns come from Reported, one row
		/// comes from each item, and paging comes from the total in FORM_TYPE. The results panel
		/// then replaces the tabs.
		/// </summary>
		private void ShowData(agsXMPP.protocol.x.data.Data xdata)
		{
			lock(this)
			{

				dgvResult.SuspendLayout();


				// Each reply defines its own columns, so rows, table columns and grid columns are
				// all cleared before rebuilding; the grid lets go of the table first, or Mono keeps
				// the old binding and shows a later page empty.
				dgvResult.DataSource = null;
				_dataTable.Rows.Clear();
				_dataTable.Columns.Clear();
				dgvResult.Columns.Clear();

				// add the columns
				agsXMPP.protocol.x.data.Reported reported = xdata.Reported;
				// Without Reported the table gets no columns, so setting the value of any item
				// field below would throw.
				if (reported != null)
				{
					foreach (agsXMPP.protocol.x.data.Field field in reported.GetFields())
					{
                        // These columns are hidden in the grid but still added to _dataTable,
                        // because btnAddFriend_Click reads "header" and "isvalidate" from the
                        // table rows.
                        if (field.Var == "header" || field.Var == "isvalidate")
                        {
                            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                            column.DataPropertyName = field.Var;
                            column.HeaderText = field.Label;
                            column.Name = field.Var;
                            column.Visible = false;
                            dgvResult.Columns.Add(column);
                        }
					    else
					    {
					        
					        DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
					        column.DataPropertyName = field.Var;
					        column.HeaderText = field.Label;
					        column.Name = field.Var;

					        dgvResult.Columns.Add(column);
					    }
                        // Both branches end here, so every reported field, hidden or shown, gets a
                        // table column to match its grid column.
                        _dataTable.Columns.Add(field.Var, typeof(string));

					}
				}

                // fill the datatable
                foreach (agsXMPP.protocol.x.data.Item item in xdata.GetItems())
                {
                    // Adds an empty row, then fills it by field name. A field whose Var was not
                    // listed in Reported throws here, because the table has no such column.
                    DataRow row = _dataTable.Rows.Add(new object[0]);

                    foreach (agsXMPP.protocol.x.data.Field field in item.GetFields())
                    {
                        row[field.Var] = field.Value;
                    }
                }
                //分页
				agsXMPP.protocol.x.data.Field formType = xdata.GetField("FORM_TYPE");
				// The server reports the total hit count as the value of the FORM_TYPE field. For
				// example, total 25 with PageSize 10 gives 2 full pages plus 1 for the remainder,
				// so 3 pages.
				int total = System.Convert.ToInt32(formType.Value);
				// A total of 0 gives PageCount 0, which disables the next link and shows zero
				// pages. A missing FORM_TYPE field, or a value that is not a number, throws before
				// this line.
				PageCount = total / PageSize;
				if (total % PageSize > 0) PageCount++;
				// Shown again because ShowGroupData hides both links.
				lblpri.Visible = true;
				lblNext.Visible = true;
				// With PageCount 3, for example, page 1 enables only the next link, page 2 enables
				// both, and page 3 enables only the previous one.
				if (PageCount > PageIndex)
					lblNext.Enabled = true;
				else
				{
					lblNext.Enabled = false;
				}
				if (PageIndex == 1)
					lblpri.Enabled = false;
				else
					lblpri.Enabled = true;
                if (_dataTable.Rows.Count > 0)
                {
                    lblSearchMsg.Text = "";
                }
                else
                {
                    lblSearchMsg.Text = "未找到符合条件的商友,请重新搜索!";
                }
				lblPage.Text = "共" + PageCount + "页 当前第" + PageIndex + "页";
                // Sets the action back to adding a friend, since an earlier circle result may have
                // left it on join or activate.
                btnAddFriend.Text = "加为好友";
                btnAddFriend.Caption = "加为好友";
				// Binding comes after the columns and rows are complete, so the grid pairs its
				// columns with table columns by name in one pass.
				dgvResult.DataSource = _dataTable;
				dgvResult.Refresh();

				dgvResult.ResumeLayout();
				pnlSearch.Visible = false;
				// The panel takes the tab control's spot and the tab control is hidden, leaving
				// only the results in view.
				pnlResult.Location = tabControlEx1.Location;
                tabControlEx1.Visible = false;
				pnlResult.Visible = true;
			}
		}
		/// <summary>
		/// Fallback for replies without a data form. It uses fixed columns, does not update paging,
		/// and does not switch panels, so the caller's view stays as it was.
		/// </summary>
		private void ShowData(agsXMPP.protocol.iq.search.Search search)
		{
			lock (this)
			{

				dgvResult.SuspendLayout();


				// Every call replaces the table and grid columns with the five fixed ones added
				// below.
				_dataTable.Rows.Clear();
				_dataTable.Columns.Clear();
				dgvResult.Columns.Clear();

				// add the columns
				AddColumnHeader("jid", "Jid");
				AddColumnHeader("last", "Lastname");
				AddColumnHeader("first", "Firstname");
				AddColumnHeader("nick", "Nickname");
				AddColumnHeader("email", "Email");


				// Each search item becomes one row in the fixed columns.
				agsXMPP.protocol.iq.search.SearchItem[] items = search.GetItems();

				foreach (agsXMPP.protocol.iq.search.SearchItem item in items)
				{
					DataRow row = _dataTable.Rows.Add(new object[0]);
					// A null field stays DBNull in the row, and the grid shows it as an empty
					// cell.
					if (item.Jid != null)
						row["jid"] = item.Jid;
					if (item.Lastname != null)
						row["last"] = item.Lastname;
					if (item.Firstname != null)
						row["first"] = item.Firstname;
					if (item.Nickname != null)
						row["nick"] = item.Nickname;
					if (item.Email != null)
						row["email"] = item.Email;
				}
				dgvResult.ResumeLayout();
			}
		}

		/// <summary>
		/// Closes the window from the contact tab. The Closing handler then clears the published
		/// handle.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// ShowData disables this link on page 1 and the next link on the last page, so the bound
		/// checks only guard repeated clicks.
		/// </summary>
		private void lblpri_Click(object sender, System.EventArgs e)
		{
			PageIndex--;
			if (PageIndex < 1) return;
			// Asks for the earlier page, and the reply resets the link states through ShowData.
			GetSearch();
		}
		private void lblNext_Click(object sender, System.EventArgs e)
		{
			PageIndex++;
			// For example, with PageCount 3, PageIndex 3 goes to 4 and stops here without sending
			// anything.
			if (PageIndex > PageCount) return;
			GetSearch();
		}

		private void btnClose_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void btnLast_Click(object sender, System.EventArgs e)
		{
			// Returns from the results panel to the search tabs. The grid contents are kept until
			// the next reply, which starts again from page 1.
			PageIndex = 1;
			pnlResult.Visible = false;
			pnlSearch.Visible = true;
            tabControlEx1.Visible = true;
        }
        //加群和加好友
		private void btnAddFriend_Click(object sender, System.EventArgs e)
		{
		    // Dispatches on the button text. ShowData, ShowGroupData and dgvResult_CellClick set
		    // Text and Caption together, and the strings here must match those exactly.
		    if (btnAddFriend.Text == "加为好友")
		    {
		        // The grid allows only one selected row, so SelectedRows[0] is the whole
		        // selection.
		        if (dgvResult.SelectedRows.Count > 0)
		        {
                    if (FormAccess.xmlConn.XmppConnectionState != agsXMPP.XmppConnectionState.OnLine)
                    {
                        msgbox.MessageBox mb = new CC.msgbox.MessageBox("请您先登录服务器!");
                        mb.ShowDialog();
                        return;
                    }
		            // Finds the record by the value in the second grid column and compares it with
		            // the "un" field. This relies on the server listing "un" second in Reported.
		            // Every row with that "un" is acted on, so duplicate rows open one window
		            // each.
		            string un = dgvResult.SelectedRows[0].Cells[1].Value.ToString();
                    // Each matching table row must have un, isvalidate, header and id columns, or
                    // the lookups below throw.
                    foreach(DataRow r in _dataTable.Rows)
                    {
                        if(r["un"].ToString()==un)
                        {
                            // "0" adds without verification and "1" passes true to fgroup to ask
                            // for it. "2" is a refusal, and any other value does nothing.
                            if(r["isvalidate"].ToString()=="0")//不需验证
                            {
                                // The friend record is built from the matched table row, not from
                                // the grid cells.
                                UserObj obj = new UserObj(r["un"].ToString(),r["header"].ToString(),r["id"].ToString());
                                fgroup f1 = new fgroup(obj,false);
                                f1.Show();
                            }
                            else if(r["isvalidate"].ToString()=="1")//需要验证
                            {
                                UserObj obj = new UserObj(r["un"].ToString(), r["header"].ToString(), r["id"].ToString());
                                fgroup f1 = new fgroup(obj,true);
                                f1.Show();
                            }
                            else if(r["isvalidate"].ToString()=="2")//拒绝
                            {
                                MessageBox.Show("对方拒绝被添加!");
                            }
                        }
                    }
                }
                else
		        {
                    MessageBox.Show("请选择您要添加的好友!");
                }
		    }
            else if (btnAddFriend.Text == "激活商圈")
            {
                if (dgvResult.SelectedRows.Count > 0)
                {
                    // The id for activation comes from the second grid column, while joining below
                    // uses the first. Both depend on the reply's column order.
                    string id = dgvResult.SelectedRows[0].Cells[1].Value.ToString();
                    // The id is URL-escaped before it goes into the query string.
                    CC.Common.Utils.OpenUrl(Handle, FormAccess.MemberUrl + "/member/BusinessDistrict/ActivateBusinessPage.aspx?BId=" + Uri.EscapeDataString(id));
                }
                else
                {
                    MessageBox.Show("请选择您要激活的商圈");
                }
            }
            else if (btnAddFriend.Text == "加入商圈")
            {
                if (dgvResult.SelectedRows.Count > 0)
                {
                    if (FormAccess.xmlConn.XmppConnectionState != agsXMPP.XmppConnectionState.OnLine)
                    {
                        msgbox.MessageBox mb = new CC.msgbox.MessageBox("请您先登录服务器!");
                        mb.ShowDialog();
                        return;
                    }
                    string id = dgvResult.SelectedRows[0].Cells[0].Value.ToString();
                    // Cells[0] and Cells[6] are positions, not names. They depend on the server's
                    // Reported field order, and on the extra "ac" column ShowGroupData inserts
                    // right after "active".
                    string verification = dgvResult.SelectedRows[0].Cells[6].Value.ToString();//是否需要验证
                    // "2" refuses everyone, "1" opens the verification form, and any other value
                    // sends the join request directly.
                    if (verification == "2")
                    {
                        MessageBox.Show("该商圈不允许任何人加入!");
                    }
                    else if (verification == "1")
                    {
                        // The verification form opens without blocking, so this window stays open
                        // behind it.
                        frmGroupVerification fo = new frmGroupVerification(id);
                        fo.Show();
                    }
                    else
                    {
                        // Builds a join request in the same shape as a search: a submit form with
                        // one list_single field carrying the circle id.
                        agsXMPP.protocol.client.IQ iq = null;
                        iq = new agsXMPP.protocol.iq.search.SearchIq();
                        agsXMPP.protocol.x.data.Data xdata = new agsXMPP.protocol.x.data.Data(agsXMPP.protocol.x.data.XDataFormType.submit);

                        agsXMPP.protocol.x.data.Field f;
                        f = new agsXMPP.protocol.x.data.Field("sh", "addGroup", agsXMPP.protocol.x.data.FieldType.list_single);
                        f.Value = id;
                        xdata.AddField(f);

                        (iq as agsXMPP.protocol.iq.search.SearchIq).Query.Data = xdata;
                        iq.To = FormAccess.xmlConn.MyJID;
                        // The join request is told apart from searches only by this type and by
                        // its callback.
                        iq.Type = AddGroupIqType;
                        // Shares _IdSearchRequest with the searches, so joining cancels any search
                        // reply still pending, and the reverse.
                        if (_IdSearchRequest != null) FormAccess.xmlConn.IqGrabber.Remove(_IdSearchRequest);
                        _IdSearchRequest = iq.Id;
                        // OnAddGroupResult handles the reply and may close this window.
                        FormAccess.xmlConn.IqGrabber.SendIq(iq, new agsXMPP.IqCB(OnAddGroupResult), null);
                    }
                }
                else
                {
                    MessageBox.Show("请选择您要加入的商圈");
                }
            }
		    
		}
		//查找商友确认
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Applies the same checks as the Enter-key handlers, then sends with the current
			// PageIndex, which is 1 on first use and after btnLast_Click.
			if (searchType && tbCompanyName.Text.Trim() == "")
			{
				MessageBox.Show("请输入搜索条件!");
				return;
			}
			if (!searchType && txtNickName.Text.Trim() == "")
			{
				MessageBox.Show("请输入搜索条件!");
				return;
			}
			GetSearch();

		}

		private void frmSeardUser_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Pressing Enter where the form receives keys runs the same checks and search as
			// btnOK_Click.
			if (e.KeyCode == System.Windows.Forms.Keys.Return)
			{
				if (searchType && tbCompanyName.Text.Trim() == "")
				{
					MessageBox.Show("请输入搜索条件!");
					return;
				}
				if (!searchType && txtNickName.Text.Trim() == "")
				{
					MessageBox.Show("请输入搜索条件!");
					return;
				}
				GetSearch();
			}
		}

		private void txtNickName_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Enter in the user-name box. The check still follows the mode, which is user name
			// while this box is visible.
			if (e.KeyCode == System.Windows.Forms.Keys.Return)
			{
				if (searchType && tbCompanyName.Text.Trim() == "")
				{
					MessageBox.Show("请输入搜索条件!");
					return;
				}
				if (!searchType && txtNickName.Text.Trim() == "")
				{
					MessageBox.Show("请输入搜索条件!");
					return;
				}
				GetSearch();
			}
		}

		private void tbCompanyName_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Enter in the company box, with the same checks and search as the other Enter
			// handlers.
			if (e.KeyCode == System.Windows.Forms.Keys.Return)
			{
				if (searchType && tbCompanyName.Text.Trim() == "")
				{
					MessageBox.Show("请输入搜索条件!");
					return;
				}
				if (!searchType && txtNickName.Text.Trim() == "")
				{
					MessageBox.Show("请输入搜索条件!");
					return;
				}
				GetSearch();
			}
		}
		//是否按公司名查找
		private bool searchType;
		/// <summary>
		/// Id of the one reply this form still waits for. Contact searches, circle searches and
		/// join requests all share it, and it is null until the first send.
		/// </summary>
		private string _IdSearchRequest;

        private void tabPage1_Click(object sender, EventArgs e)
        {

        }

        private void rbGroupConditions_Click(object sender, EventArgs e)
        {
            // Condition mode hides the number and name boxes, because lGroupSearch_Click opens a
            // web page in that mode instead of reading them.
            plGroup.Visible = false;
        }

        private void rbGroupAccurate_Click(object sender, EventArgs e)
        {
            // Exact mode shows the boxes that lGroupSearch_Click reads.
            plGroup.Visible = true;
        }
        //商圈查找确定
        private void lGroupSearch_Click(object sender, EventArgs e)
        {
            // Condition mode does not query the chat server. It opens the circle list page in the
            // browser instead.
            if (rbGroupConditions.Checked)
            {
                // Needs no login. The list page opens through Utils.OpenUrl with this window's
                // handle.
                CC.Common.Utils.OpenUrl(Handle, FormAccess.MemberUrl + "/member/BusinessDistrict/BusinessList");
            }
            else
            {
                if (FormAccess.xmlConn.XmppConnectionState != agsXMPP.XmppConnectionState.OnLine)
                {
                    msgbox.MessageBox mb = new CC.msgbox.MessageBox("请您先登录服务器!");
                    mb.ShowDialog();
                    return;
                }
                // Both inputs are trimmed. The name combo box also accepts typed text, and its
                // first list entry is the empty string.
                string num = tbGroupNum.Text.Trim();
                string name = tbGroupName.Text.Trim();
                // 0 selects the number field and number IQ type, and 1 selects the name field and
                // name IQ type.
                int type = 0;//商圈查找类型
                if (num == "" && name == "")
                {
                    MessageBox.Show("请至少输入一项查询条件!");
                    return;
                }
                // When both number and name are filled in, the number wins and the name is
                // ignored.
                if (num != "")
                {
                    type = 0;
                }
                else
                {
                    type = 1;
                }
                agsXMPP.protocol.x.data.Data xdata = new agsXMPP.protocol.x.data.Data(agsXMPP.protocol.x.data.XDataFormType.submit);
                agsXMPP.protocol.x.data.Field f;
                if (type == 0)
                {
                    // The number goes as a single-line field and the name as a multi-line one,
                    // mirroring the contact search.
                    f = new agsXMPP.protocol.x.data.Field("sh", "num", agsXMPP.protocol.x.data.FieldType.text_single);
                    f.Value = num;
                }
                else
                {
                    f = new agsXMPP.protocol.x.data.Field("sh", "name", agsXMPP.protocol.x.data.FieldType.text_multi);
                    f.Value = name;
                }
                // Reuses the contact-search PageIndex, which is 1 whenever the search tabs show
                // (btnLast_Click sets it back), so this is Min "0" and Max "10".
                f.Min = (PageSize * (PageIndex - 1)).ToString();
                f.Max = (PageSize * PageIndex).ToString();
                xdata.AddField(f);
                agsXMPP.protocol.client.IQ iq = null;
                iq = new agsXMPP.protocol.iq.search.SearchIq();
                (iq as agsXMPP.protocol.iq.search.SearchIq).Query.Data = xdata;
                iq.To = FormAccess.xmlConn.MyJID;
                // The IQ type tells the server the search mode as well as the field does.
                if(type==0)
                {
                    iq.Type = GroupNumSearchIqType;
                }
                else
                iq.Type = GroupNameSearchIqType;
                // A group search also replaces any pending contact search or join reply.
                if (_IdSearchRequest != null) FormAccess.xmlConn.IqGrabber.Remove(_IdSearchRequest);
                _IdSearchRequest = iq.Id;
                // OnSearchGroupResult renders the reply.
                FormAccess.xmlConn.IqGrabber.SendIq(iq, new agsXMPP.IqCB(OnSearchGroupResult), null);

            }

        }

        /// <summary>
        /// IQ callback for circle searches. A reply without a data form is dropped, whereas
        /// OnSearchResult has a fallback for that case.
        /// </summary>
        void OnSearchGroupResult(object sender, agsXMPP.protocol.client.IQ iq, object data)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new agsXMPP.IqCB(OnSearchGroupResult), new object[3] { sender, iq, data });
                return;
            }
            if (iq.Type == agsXMPP.protocol.client.IqType.result)
            {
                if (iq.Query is agsXMPP.protocol.iq.search.Search)
                {

                    agsXMPP.protocol.x.data.Data xdata = (iq.Query as agsXMPP.protocol.iq.search.Search).Data;

                    if (xdata != null)
                    {
                        ShowGroupData(xdata);
                    }
                }

            }
        }
        /// <summary>
        /// Rebuilds the grid from a circle-search data form. id and validate become hidden columns,
        /// active gets display text plus a hidden ac copy, and the other fields are shown. The page
        /// links are hidden and the action starts out disabled.
        /// </summary>
        private void ShowGroupData(agsXMPP.protocol.x.data.Data xdata)
        {
            lock (this)
            {

                dgvResult.SuspendLayout();


                dgvResult.DataSource = null;
                _dataTable.Rows.Clear();
                _dataTable.Columns.Clear();
                dgvResult.Columns.Clear();

                // add the columns
                agsXMPP.protocol.x.data.Reported reported = xdata.Reported;
                if (reported != null)
                {
                    foreach (agsXMPP.protocol.x.data.Field field in reported.GetFields())
                    {
                        // validate and id are kept in the table for row lookups but are hidden in
                        // the grid.
                        if (field.Var == "validate")
                        {

                            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                            column.DataPropertyName = field.Var;
                            column.HeaderText = field.Label;
                            column.Name = field.Var;
                            column.Visible = false;
                            dgvResult.Columns.Add(column);
                            _dataTable.Columns.Add(field.Var, typeof(string));
                        }
                        else if (field.Var == "id")
                        {
                            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                            column.DataPropertyName = field.Var;
                            column.HeaderText = field.Label;
                            column.Name = field.Var;
                            column.Visible = false;
                            dgvResult.Columns.Add(column);
                            _dataTable.Columns.Add(field.Var, typeof(string));
                        }
                        else if (field.Var == "active")
                        {

                            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                            column.DataPropertyName = field.Var;
                            column.HeaderText = field.Label;
                            column.Name = field.Var;
                            column.Width = 85;

                            dgvResult.Columns.Add(column);
                            _dataTable.Columns.Add(field.Var, typeof(string));
                            // Adds a hidden companion column "ac" that holds the raw activation
                            // code. The visible "active" column gets display text instead.
                            DataGridViewTextBoxColumn acColumn = new DataGridViewTextBoxColumn();
                            acColumn.DataPropertyName = "ac";
                            acColumn.HeaderText = "激活状态";
                            acColumn.Name ="ac";
                            acColumn.Visible = false;
                            dgvResult.Columns.Add(acColumn);
                            _dataTable.Columns.Add("ac", typeof(string));
                        }
                        else
                        {

                            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                            column.DataPropertyName = field.Var;
                            column.HeaderText = field.Label;
                            column.Name = field.Var;
                            column.Width = 85;
                            dgvResult.Columns.Add(column);
                            _dataTable.Columns.Add(field.Var, typeof(string));
                        }

                    }
                }

                // fill the datatable
                foreach (agsXMPP.protocol.x.data.Item item in xdata.GetItems())
                {
                    DataRow row = _dataTable.Rows.Add(new object[0]);

                    foreach (agsXMPP.protocol.x.data.Field field in item.GetFields())
                    {
                        // For example, a raw active of "0" stores "0" in ac and the not-activated
                        // text in active, and a later row click then offers activation.
                        if (field.Var == "active")
                        {
                            // "ac" keeps the server's raw value. Only "2" shows as activated; any
                            // other value shows as not activated.
                            row["ac"]=field.Value;
                            if (field.Value == "2")
                            {
                                row[field.Var] = "已激活";
                            }
                            else
                            {
                                row[field.Var] = "未激活";
                            }
                        }
                        else
                        {
                        row[field.Var] = field.Value;
                        }
                        
                    }
                }
                //分页
                lblpri.Visible = false;
                // Circle results have no paging, so the page text is cleared and PageIndex keeps
                // whatever value it had.
                lblNext.Visible = false;
                lblPage.Text = "";
                // Joining is the default until a row click chooses between join and activate.
                btnAddFriend.Text = "加入商圈";
                btnAddFriend.Caption = "加入商圈";
                TitleName = "查找商圈";
                // Stays disabled until a row is clicked, because the action depends on the clicked
                // row's activation code.
                btnAddFriend.Enabled = false;
                if (_dataTable.Rows.Count > 0)
                {
                    lblSearchMsg.Text = "";
                }
                else
                {
                    lblSearchMsg.Text = "未找到符合条件的商圈,请重新搜索!";
                }
                // Bound only after all columns exist, including the extra ac column, so each one
                // finds its table column.
                dgvResult.DataSource = _dataTable;
                dgvResult.Refresh();

                // "ac" must stay out of view after binding. dgvResult_CellClick reads it to choose
                // between joining and activating.
                if (dgvResult.Columns["ac"] != null)
                {
                    dgvResult.Columns["ac"].Visible = false;
                }
                dgvResult.ResumeLayout();
                pnlSearch.Visible = false;
                pnlResult.Location = tabControlEx1.Location;
                tabControlEx1.Visible = false;
                pnlResult.Visible = true;
            }
        }

        private void dgvResult_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {

        }

        private void dgvResult_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // A caption other than the add-friend text means circle results are showing. Only then
            // does a row click switch between join and activate.
            if (btnAddFriend.Caption != "加为好友" && dgvResult.Columns.Contains("ac"))
            {
                TitleName = "查找商圈";
                // Header clicks have RowIndex -1 and change nothing.
                if (e.RowIndex >= 0)
                {
                    btnAddFriend.Enabled = true;
                    string ac = (string)dgvResult.Rows[e.RowIndex].Cells["ac"].Value;
                    // "2" allows joining and "0" offers activation. Any other code leaves the
                    // button as it was.
                    if (ac == "2")
                    {
                        btnAddFriend.Text = "加入商圈";
                        btnAddFriend.Caption = "加入商圈";
                    }
                    else if (ac == "0")
                    {
                        btnAddFriend.Text = "激活商圈";
                        btnAddFriend.Caption = "激活商圈";
                    }
                }
            }
            else
            {
                // With contact results, any row click enables the button again after ShowGroupData
                // may have disabled it.
                if (e.RowIndex >= 0)
                {
                    btnAddFriend.Enabled = true;
                }
            }
        }
        /// <summary>
        /// Reply to a join request. Only a result that carries a data form is handled, and only
        /// then does the window close; an error reply leaves it open.
        /// </summary>
        void OnAddGroupResult(object sender, agsXMPP.protocol.client.IQ iq, object data)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new agsXMPP.IqCB(OnAddGroupResult), new object[3] { sender, iq, data });
                return;
            }
            if (iq.Type == agsXMPP.protocol.client.IqType.result)
            {
                if (iq.Query is agsXMPP.protocol.iq.search.Search)
                {

                    agsXMPP.protocol.x.data.Data xdata = (iq.Query as agsXMPP.protocol.iq.search.Search).Data;

                    if (xdata != null)
                    {
                    // The outcome code comes back in FORM_TYPE. A value above 0 means joined, "0"
                    // means failed and "-1" means already a member. The window closes whatever the
                    // value.
                    agsXMPP.protocol.x.data.Field f = xdata.GetField("FORM_TYPE");
                    int code = System.Convert.ToInt32(f.Value);
                    if (code > 0)
                    {
                        // Only the first returned item is used. Its id, nm, name and ismanage
                        // fields must all be present, or the lookups below throw.
                        agsXMPP.protocol.x.data.Item[] items = xdata.GetItems();
                        if (items.Length > 0)
                        {
                            if (frm != null)
                            {
                                // Updates the main window's circle list only when this form was
                                // opened with a main window. The local records below are written
                                // either way.
                                frm.friendList1.lvGroup.Items.Add(new listViewItem(new Common.Model.BusinessDistrict(items[0].GetField("id").Value, items[0].GetField("nm").Value, items[0].GetField("name").Value, items[0].GetField("ismanage").Value), items[0].GetField("name").Value, 0));
                            }
                            // Persists the joined circle per user under the application folder.
                            // Both the group record and the message-group record use type "11" and
                            // order "-1".
                            new group(Application.StartupPath, FormAccess.auth.Username)
                            {
                                GroupName = items[0].GetField("name").Value,
                                OrderId = "-1",
                                Type = "11",
                                AddTime = DateTime.Now.ToString("yyyy-MM-dd"),
                                GroupId = items[0].GetField("id").Value,
                            }.Save();
                            //跟新本地群消息记录表
                            new msgGroup(Application.StartupPath, FormAccess.auth.Username)
                            {
                                GName = items[0].GetField("name").Value,
                                OId = "-1",
                                GType = "11",//11--系统群
                                AddTime = DateTime.Now.ToString("yyyy-MM-dd"),
                                GId = items[0].GetField("id").Value,
                            }.Save();

                        }
                        // Shown for any positive code, even when no item came back and nothing was
                        // recorded.
                        MessageBox.Show("添加成功!");
                    }
                    else if(f.Value=="0")
                    {
                        MessageBox.Show("添加失败!");
                    }
                    else if (f.Value == "-1")
                    {
                        MessageBox.Show("您已经加入该商圈!");
                    }
                    Close();
                    }
                }

            }
        }
        #region 处理wndproc
        /// <summary>
        /// Message hook for messages posted to the handle that the constructor publishes.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                // Custom window messages bring the form forward. BussinessDistrictHandle opens the
                // circles tab and BussinessDistrictFind opens the contacts tab. base.WndProc still
                // runs for every message.
                case ClassName.BussinessDistrictHandle:
                    // A minimized window is restored first so that Activate brings it forward on
                    // screen.
                    if (WindowState == FormWindowState.Minimized)
                        WindowState = FormWindowState.Normal;
                    Show();
                    // Selecting the circles tab also fires tabControlEx1_SelectedIndexChanged,
                    // which updates the title. If results are showing, the tab control stays
                    // hidden behind the results panel.
                    tabControlEx1.SelectedIndex = 1;
                    Activate();
                    break;
                case ClassName.BussinessDistrictFind:
                    if (WindowState == FormWindowState.Minimized)
                        WindowState = FormWindowState.Normal;
                    // Contacts tab, set before the window is shown.
                    tabControlEx1.SelectedIndex = 0;
                    Show();
                    Activate();
                    break;
            }
            base.WndProc(ref m);
        }
        #endregion

        public void lGroupCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Keeps the title in step with the tab: index 1 is circles and anything else is contacts.
        /// </summary>
        private void tabControlEx1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only the title follows the tab; the panels and the action button are left as they
            // are.
            if (tabControlEx1.SelectedIndex == 1)
            {
                TitleName = "查找商圈";
            }
            else
            {
                TitleName = "查找好友";
            }
        }

        private void webBrowser1_NewWindow(object sender, CancelEventArgs e)
        {
            // The embedded browser never opens its own window. The active element's href goes to
            // Utils.OpenUrl, and any failure, such as no active element, is swallowed.
            e.Cancel = true;
            try
            {
                // Uses the href of whichever element has focus in the page as the link to open.
                string newtab = this.webBrowser1.Document.ActiveElement.GetAttribute("href");
                CC.Common.Utils.OpenUrl(this.Handle, newtab);
            }
            catch
            {
            }
        }
    }
}
