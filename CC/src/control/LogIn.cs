/*
 * Implements a login panel for a desktop client, with a user-name box, a password box, status
 * selection and saved-account recall. Bind runs first. It either auto-fills a saved login and
 * posts Connect, or falls back to BindUList. BindUList reads every stored account, fills the
 * fields from the first one and builds a drop-down list of rows for the others. Picking a row, or
 * changing the status through the context menu, writes into the same fields and into DefaultLog.
 * Login and Connect both end by casting the hosting form to frmDefault and calling OpenContent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace CC.control
{
    public class LogIn : UserControl
    {
        /// <summary>
        /// BeginInvoke needs a concrete delegate type, so this parameterless signature lets Connect
        /// be posted as (Connection)Connect.
        /// </summary>
        public delegate void Connection();

        public LogIn()
        {
            // Double buffering with all painting done in WM_PAINT reduces flicker when the panel
            // and its children are redrawn on resize.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
            InitializeComponent();

            // Any edit to the user name clears the password. Code that fills both fields must
            // therefore set the user name before the password, or the password is wiped.
            this.cltUserName1.tbUserName.TextChanged += new EventHandler(tbUserName_TextChanged);
            this.cltUserName1.picBut.Click += new EventHandler(lblBut_Click);
        }

        private void tbUserName_TextChanged(object sender, EventArgs e)
        {
            tbPwd.Text = "";
        }

        /// <summary>
        /// Backing field for IsOpen; Bind reads it to choose which saved-login query to run.
        /// </summary>
        private bool isOpen = false;
        /// <summary>
        /// Holds the last status code applied by SetStatus (1 to 7, or a raw out-of-range value),
        /// and Bind loads it from the DefaultLogin column.
        /// </summary>
        public int DefaultLog = 1;
        /// <summary>
        /// Stretches panel1 to the control, centres the logo horizontally and makes the input boxes
        /// 64 px narrower than the panel. The bottom link panel is kept only when its computed top
        /// clears 345 px. For example, a height of 496 gives panel2.Top = 496 - 60 - 76 = 360, so
        /// it is shown. A height of 480 gives 344, so it is hidden.
        /// </summary>
        private void LogIn_Resize(object sender,EventArgs e)
        {
            panel1.Width = this.Width;
            panel1.Height = this.Height;
            this.pictureBox1.Left = (this.panel1.Width - this.pictureBox1.Width) / 2;
            // The login button is centred using the logo's width rather than its own, so it lines
            // up with the logo's left edge.
            lbtnLogin.Left = (panel1.Width - pictureBox1.Width) / 2;
            cltUserName1.Width = this.panel1.Width - 64;
            tbPwd.Width = this.panel1.Width - 64;
            panel2.Top = panel1.Height - 60 - panel2.Height;
            if (panel2.Top > 345)
                this.panel2.Show();
            else
                panel2.Hide();
        }

        /// <summary>
        /// Toggles the account drop-down: it builds the list if it does not exist yet or was
        /// disposed, hides it if it is visible, and otherwise opens it directly under the user-name
        /// box.
        /// </summary>
        public void lblBut_Click(object sender, EventArgs e)
        {
            if (ul == null || ul.IsDisposed)
                BindUList();

            if (ul.Visible)
            {
                ul.Hide();
                return;
            }
            // Walks up the parent chain adding each ancestor's Left and Top. This turns the box's
            // position into desktop coordinates for the top-level list window. For example, a form
            // at (100, 50) with the box at (34, 161) and height 23 gives roughly (134, 234),
            // before any offsets from intermediate containers.
            Control con = cltUserName1.Parent;
            int x = 0, y = 0;
            while (con != null)
            {
                x += con.Left;
                y += con.Top;
                con = con.Parent;
            }
            x += cltUserName1.Left;
            y += cltUserName1.Top;
            y += cltUserName1.Height; 
            ul.Width = cltUserName1.Width;
            ul.TopMost = true;
            ul.Location = new Point(x, y);
            // The Location is set and then SetDesktopLocation is called with the same point, so
            // the window lands at the computed spot when it is shown.
            ul.SetDesktopLocation(x, y);
            // Sizes the window to its inner panel, which BindUList set to 21 px per account row.
            ul.Height = this.ul.panel1.Height;
            ul.Refresh();
            ul.Show();
        }

        /// <summary>
        /// Requires that the control sits on a frmDefault; FindForm returning null or another form
        /// type makes this throw.
        /// </summary>
        public void Connect()
        {
            frmDefault from = (frmDefault)FindForm();
            from.OpenContent();
        }

        public bool IsOpen
        {
            get
            {
                return isOpen;
            }
            set
            {
                isOpen = value;
            }
        }

        /// <summary>
        /// Loads the saved-login record; IsOpen selects isAutoOpenlogin, otherwise isAutologin is
        /// used.
        /// </summary>
        public void Bind()
        {
            CC.Common.UserInfo ui = new CC.Common.UserInfo(Application.StartupPath);
            System.Data.DataTable dt;
            if (this.IsOpen)
            {
                 dt = ui.isAutoOpenlogin();
            }
            else
            {
                 dt = ui.isAutologin();
            }
            // Only the first row is used. When its isLogin is anything but 1, the fields are
            // filled, both check boxes are ticked and Connect is queued. An empty table, or
            // isLogin equal to 1, falls through to building the account list.
            if (dt.Rows.Count > 0)
            {
                if (Convert.ToInt32(dt.Rows[0]["isLogin"]) != 1)
                {
                    cltUserName1.picHeader.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head100.gif"));
                    // The user name is set before the password because the TextChanged handler
                    // clears tbPwd.
                    cltUserName1.tbUserName.Text = dt.Rows[0]["UserName"].ToString();
                    tbPwd.Text = Web.Common.Encrypt.DES.Decode(dt.Rows[0]["password"].ToString());
                    DefaultLog = Convert.ToInt32(dt.Rows[0]["DefaultLogin"].ToString());
                    cbAutoLogin.Checked = true;
                    checkPassword.Checked = true;
                    // BeginInvoke queues Connect on the UI thread to run after Bind returns. It
                    // needs the control's window handle to exist already, and the early return
                    // skips building the account list.
                    this.BeginInvoke((Connection)Connect);
                    return;
                }
            }
            if (ul == null)
                BindUList();
        }

        /// <summary>
        /// 绑定账户列表
        /// </summary>
        UserList ul;
        /// <summary>
        /// Builds the account drop-down from every stored row. The first row also fills the login
        /// fields and status. Each row becomes a 21-px ctlUserList stacked by the panel's current
        /// child count, so three accounts sit at tops 0, 21 and 42, and the panel is 63 px tall.
        /// </summary>
        private void BindUList()
        {
            CC.Common.UserInfo ui = new CC.Common.UserInfo(Application.StartupPath);
            System.Data.DataTable dt = ui.select();
            ul = new UserList();
            ul.Height = 0;
            if (dt.Rows.Count > 0)
            {
                int i = 0;
                foreach (DataRow row in dt.Rows)
                {
                    
                    if (i == 0)
                    {
                        cltUserName1.picHeader.Image = CC.Common.ComImage.HandleImages(Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head100.gif")), new Size(21, 21));
                        cltUserName1.tbUserName.Text = row["UserName"].ToString();
                        // Either the save-password flag or the auto-login flag loads the decoded
                        // password. Auto-login also ticks both check boxes, so it implies a
                        // remembered password.
                        if (Convert.ToInt32(row["IsSavePassword"]) > 0)
                        {
                            tbPwd.Text = Web.Common.Encrypt.DES.Decode(row["password"].ToString());
                            checkPassword.Checked = true;
                        }
                        if (Convert.ToInt32(row["IsAutoLogin"]) > 0)
                        {
                            tbPwd.Text = Web.Common.Encrypt.DES.Decode(row["password"].ToString());
                            checkPassword.Checked = true;
                            cbAutoLogin.Checked = true;
                        }
                        SetStatus(Convert.ToInt32(row["DefaultLogin"]));

                    }
                    i++;
                    ctlUserList cul = new ctlUserList();
                    // Each row gets its own UserInfo carrying the decoded password and flags,
                    // which the click handlers read back without querying storage again.
                    CC.Common.UserInfo cui = new CC.Common.UserInfo(Application.StartupPath);
                    cui.UserName = row["UserName"].ToString(); ;
                    cui.PassWord = Web.Common.Encrypt.DES.Decode(row["password"].ToString());
                    cui.IsAutoLogin = row["IsAutoLogin"].ToString();
                    cui.HeaderNum = row["HeaderNum"].ToString();
                    cui.IsSavePassWord = row["IsSavePassword"].ToString();
                    cui.DefaultLogin = row["DefaultLogin"].ToString();
                    cul.UI = cui;


                    // HeaderNum indexes the shared image list; a non-numeric value or an index
                    // outside the list throws while the list is being built.
                    cul.picHeader.Image = new Bitmap(CC.code.FormAccess.imgList.Images[Convert.ToInt32(row["HeaderNum"])], new Size(21, 21));
                    cul.lblUserName.Text = row["UserName"].ToString();


                    cul.MouseClick += new MouseEventHandler(cul_MouseClick);
                    cul.Click += new EventHandler(cul_Click);
                    cul.lblUserName.Click += new EventHandler(lblUserName_Click);
                    cul.picHeader.Click += new EventHandler(picHeader_Click);
                    cul.MouseEnter += new System.EventHandler(cul_MouseEnter);
                    cul.MouseLeave += new System.EventHandler(cul_MouseLeave);
                    cul.Location = new Point(0, ul.panel1.Controls.Count * 21);
                    ul.panel1.Controls.Add(cul);
                }
                ul.panel1.Height = ul.panel1.Controls.Count * 21;
                ul.Height = ul.panel1.Height;
            }
            else
            {
                // With no stored accounts the list gets zero content height plus 2 px. Show
                // followed by Hide leaves the window created but not visible, so later Visible
                // checks see it hidden.
                cltUserName1.picHeader.Image = CC.Common.ComImage.HandleImages(Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.head100.gif")), new Size(21, 21));
                ul.panel1.Height = 0;
                ul.Height = ul.panel1.Height + 2;
                ul.Show();
                ul.Hide();
            }
        }

        /// <summary>
        /// Highlights the row under the mouse; the cast assumes the sender is a ctlUserList.
        /// </summary>
        public void cul_MouseEnter(object sender, EventArgs e)
        {
            ctlUserList cul = sender as ctlUserList;
            cul.BgColor = Color.Red;
        }

        public void cul_MouseLeave(object sender, EventArgs e)
        {
            ctlUserList cul = sender as ctlUserList;
            cul.BgColor = Color.White;
        }

        public void lblUserName_Click(object sender, EventArgs e)
        {
            // The label's parent is the ctlUserList row, whose UI object holds that account's
            // stored values.
            ctlUserList cul = (sender as Label).Parent as ctlUserList;
            cltUserName1.picHeader.Image = new Bitmap(CC.code.FormAccess.imgList.Images[Convert.ToInt32(cul.UI.HeaderNum)],new Size(21,21));
            cltUserName1.tbUserName.Text = cul.UI.UserName;
            // Both check boxes are cleared before the account flags are applied, so no ticks carry
            // over from a previously selected account. When the password was not saved, the
            // user-name change has already emptied tbPwd.
            checkPassword.Checked = false;
            cbAutoLogin.Checked = false;
            if (Convert.ToInt32(cul.UI.IsSavePassWord) > 0)
            {
                tbPwd.Text = cul.UI.PassWord;
                checkPassword.Checked = true;
            }
            if (Convert.ToInt32(cul.UI.IsAutoLogin) > 0)
            {
                tbPwd.Text = cul.UI.PassWord;
                checkPassword.Checked = true;
                cbAutoLogin.Checked = true;
            }
            SetStatus(Convert.ToInt32(cul.UI.DefaultLogin));
            ul.Hide();
        }

        public void picHeader_Click(object sender, EventArgs e)
        {
            // Applies the same account selection as clicking the row's name label, starting from
            // the row's picture box instead.
            ctlUserList cul = (sender as PictureBox).Parent as ctlUserList;
            cltUserName1.picHeader.Image = new Bitmap(CC.code.FormAccess.imgList.Images[Convert.ToInt32(cul.UI.HeaderNum)],new Size(21,21));
            cltUserName1.tbUserName.Text = cul.UI.UserName;
            checkPassword.Checked = false;
            cbAutoLogin.Checked = false;
            if (Convert.ToInt32(cul.UI.IsSavePassWord) > 0)
            {
                tbPwd.Text = cul.UI.PassWord;
                checkPassword.Checked = true;
            }
            if (Convert.ToInt32(cul.UI.IsAutoLogin) > 0)
            {
                tbPwd.Text = cul.UI.PassWord;
                checkPassword.Checked = true;
                cbAutoLogin.Checked = true;
            }
            SetStatus(Convert.ToInt32(cul.UI.DefaultLogin));
            ul.Hide();
        }


        public void cul_MouseClick(object sender, MouseEventArgs e)
        {
            ctlUserList cul = sender as ctlUserList;
        }

        public void cul_Click(object sender, EventArgs e)
        {
            ctlUserList cul = sender as ctlUserList;

        }

        /// <summary>
        /// Rejects a blank or whitespace-only user name or password with a message; otherwise it
        /// asks the hosting frmDefault to open its content.
        /// </summary>
        private void btnLogin_Click(object sender, EventArgs e)
        {
            if (cltUserName1.tbUserName.Text.Trim() == "")
            {
                MessageBox.Show("请您输入账号在登录!");
                return;
            }
            if (tbPwd.Text.Trim() == "")
            {
                MessageBox.Show("请您输入密码在登录!");
                return;
            }

            frmDefault from = (frmDefault)FindForm();
            from.OpenContent();
        }

        private void frmLogins_Resize(object sender, EventArgs e)
        {
            panel1.Left = (this.Width - panel1.Width) / 2;
            panel1.Top = (this.Height - panel1.Height) / 2;
        }
        /// <summary>
        /// 显示状态
        /// </summary>
        private void lblStatus_MouseClick(object sender, MouseEventArgs e)
        {
            // GetCursorPos yields screen coordinates, which is what ContextMenuStrip.Show(Point)
            // expects, so the menu opens at the pointer.
            Point pos = new Point();
            CC.Common.WinApi.GetCursorPos(ref pos);
            contextMenuStrip1.Show(pos);
        }

        /// <summary>
        /// Each of the seven menu handlers passes its own number to SetStatus. It then clears the
        /// icon from every non-separator item and puts the check image on the clicked item, so only
        /// one item is marked at a time.
        /// </summary>
        private void toolStripMenuItem1_Click(object sender, EventArgs e)
        {
            SetStatus(1);
            for (int i = 0; i < contextMenuStrip1.Items.Count; i++)
            {
                if (contextMenuStrip1.Items[i].GetType() != typeof(ToolStripSeparator))
                {
                    contextMenuStrip1.Items[i].Image = null;
                }
            }
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            item.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.szl_dh.png"));
        }

        private void toolStripMenuItem2_Click(object sender, EventArgs e)
        {
            SetStatus(2);
            for (int i = 0; i < contextMenuStrip1.Items.Count; i++)
            {
                if (contextMenuStrip1.Items[i].GetType() != typeof(ToolStripSeparator))
                {
                    contextMenuStrip1.Items[i].Image = null;
                }
            }
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            item.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.szl_dh.png"));
        }

        private void toolStripMenuItem3_Click(object sender, EventArgs e)
        {
            SetStatus(3);
            for (int i = 0; i < contextMenuStrip1.Items.Count; i++)
            {
                if (contextMenuStrip1.Items[i].GetType() != typeof(ToolStripSeparator))
                {
                    contextMenuStrip1.Items[i].Image = null;
                }
            }
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            item.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.szl_dh.png"));
        }

        private void toolStripMenuItem4_Click(object sender, EventArgs e)
        {
            SetStatus(4);
            for (int i = 0; i < contextMenuStrip1.Items.Count; i++)
            {
                if (contextMenuStrip1.Items[i].GetType() != typeof(ToolStripSeparator))
                {
                    contextMenuStrip1.Items[i].Image = null;
                }
            }
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            item.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.szl_dh.png"));
        }

        private void toolStripMenuItem5_Click(object sender, EventArgs e)
        {
            SetStatus(5);
            for (int i = 0; i < contextMenuStrip1.Items.Count; i++)
            {
                if (contextMenuStrip1.Items[i].GetType() != typeof(ToolStripSeparator))
                {
                    contextMenuStrip1.Items[i].Image = null;
                }
            }
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            item.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.szl_dh.png"));
        }

        private void toolStripMenuItem6_Click(object sender, EventArgs e)
        {
            SetStatus(6);
            for (int i = 0; i < contextMenuStrip1.Items.Count; i++)
            {
                if (contextMenuStrip1.Items[i].GetType() != typeof(ToolStripSeparator))
                {
                    contextMenuStrip1.Items[i].Image = null;
                }
            }
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            item.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.szl_dh.png"));
        }

        private void toolStripMenuItem7_Click(object sender, EventArgs e)
        {
            SetStatus(7);
            for (int i = 0; i < contextMenuStrip1.Items.Count; i++)
            {
                if (contextMenuStrip1.Items[i].GetType() != typeof(ToolStripSeparator))
                {
                    contextMenuStrip1.Items[i].Image = null;
                }
            }
            ToolStripMenuItem item = sender as ToolStripMenuItem;
            item.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.szl_dh.png"));
        }

        /// <summary>
        /// Stores the code in DefaultLog, then updates the label and the 10-px icon. Code 1 hides
        /// the icon and shifts the label left to 95; codes 2 to 7 show an icon and place the label
        /// at 105. Any other value shows the same as code 1, but DefaultLog keeps the raw number.
        /// </summary>
        public void SetStatus(int status)
        {
            DefaultLog = status;
            switch(status)
            {
                case 1:
                    picStatus.Visible = false;
                    lblStatus.Text = "我有空  "; 
                    lblStatus.Left =95;
                    break;
                case 2:
                    lblStatus.Text = "忙碌中  ";
                    picStatus.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Status.zxzt_ml.gif"));
                    lblStatus.Left = 105; 
                    picStatus.Visible = true;
                    break;
                case 3:
                    lblStatus.Text = "不在电脑旁  "; 
                    picStatus.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Status.zxzt_lk.gif"));
                    lblStatus.Left = 105; 
                    picStatus.Visible = true;
                    break;
                case 4:
                    lblStatus.Text = "接听电话中  "; 
                    picStatus.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Status.zxzt_ml.gif"));
                    lblStatus.Left = 105; 
                    picStatus.Visible = true;
                    break;
                case 5:
                    lblStatus.Text = "外出就餐  ";
                    picStatus.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Status.zxzt_lk.gif"));
                    lblStatus.Left = 105; 
                    picStatus.Visible = true;
                    break;
                case 6:
                    lblStatus.Text = "离开  ";
                    picStatus.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Status.zxzt_ml.gif"));
                    lblStatus.Left = 105; 
                    picStatus.Visible = true;
                    break;
                case 7:
                    lblStatus.Text = "隐身  ";
                    picStatus.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.Status.zxzt_ys.gif"));
                    lblStatus.Left = 105; 
                    picStatus.Visible = true;
                    break;
                default:
                    picStatus.Visible = false;
                    lblStatus.Text = "我有空  "; 
                    lblStatus.Left =95;
                    break;
            }
        }

        private void plUList_Leave(object sender, EventArgs e)
        {
            plUList.Hide();
        }

        private void lblRegister_Click(object sender, EventArgs e)
        {
            // Opens a page under the configured member site URL, using this control's handle as
            // the owner window.
            CC.Common.Utils.OpenUrl(this.Handle, CC.code.FormAccess.MemberUrl + "/member/registers2.aspx");
        }

        private void lblSearchPwd_Click(object sender, EventArgs e)
        {
            CC.Common.Utils.OpenUrl(this.Handle, CC.code.FormAccess.MemberUrl + "/member/PasswdHelp.html");
        }

        private void LogIn_Load(object sender, EventArgs e)
        {
        }

        private void button1_Click(object sender, EventArgs e)
        {
            CC.UI.Forms.ParentFrom from = new CC.UI.Forms.ParentFrom();
            from.Show();
        }

        private void lbtnLogin_Click(object sender, EventArgs e)
        {
            Login();
        }

        /// <summary>
        /// Shared by the login button and the Enter key. Whitespace-only input counts as empty, and
        /// the same frmDefault requirement as Connect applies.
        /// </summary>
        private void Login()
        {
            if (cltUserName1.tbUserName.Text.Trim() == "")
            {
                MessageBox.Show("请您输入账号在登录!");
                return;
            }
            if (tbPwd.Text.Trim() == "")
            {
                MessageBox.Show("请您输入密码在登录!");
                return;
            }

            frmDefault from = (frmDefault)FindForm();
            from.OpenContent();
        }

        private void tbPwd_KeyUp(object sender, KeyEventArgs e)
        {
            // KeyData includes modifiers, so only a plain Return triggers login; Shift+Return does
            // not.
            if (e.KeyData == Keys.Return)
                Login();
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer container, which owns the context menu and the custom panels, then
        /// lets the base class release the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every child control. It wires the seven status menu items, in display order, to
        /// the handlers that pass matching codes 1 to 7. It also hooks the register and
        /// password-help links, the login button, Enter in the password box, and the Load and
        /// Resize events.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogIn));
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.panel2 = new CC.UI.Misc.panel(this.components);
            this.lblRegister = new System.Windows.Forms.Label();
            this.lblSearchPwd = new System.Windows.Forms.Label();
            this.lblSet = new System.Windows.Forms.Label();
            this.panel1 = new CC.UI.Misc.panel(this.components);
            this.lbtnLogin = new CC.UI.Misc.Button.LButton();
            this.checkPassword = new System.Windows.Forms.CheckBox();
            this.picStatus = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.plUList = new CC.UI.Misc.panel(this.components);
            this.tbPwd = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbAutoLogin = new System.Windows.Forms.CheckBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.cltUserName1 = new cltUserName();
            this.contextMenuStrip1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(136, 22);
            this.toolStripMenuItem4.Text = "接听电话中";
            this.toolStripMenuItem4.Click += new System.EventHandler(this.toolStripMenuItem4_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(136, 22);
            this.toolStripMenuItem7.Text = "隐身";
            this.toolStripMenuItem7.Click += new System.EventHandler(this.toolStripMenuItem7_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(133, 6);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(136, 22);
            this.toolStripMenuItem6.Text = "稍后";
            this.toolStripMenuItem6.Click += new System.EventHandler(this.toolStripMenuItem6_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(136, 22);
            this.toolStripMenuItem5.Text = "外出就餐";
            this.toolStripMenuItem5.Click += new System.EventHandler(this.toolStripMenuItem5_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(136, 22);
            this.toolStripMenuItem3.Text = "不在电脑旁";
            this.toolStripMenuItem3.Click += new System.EventHandler(this.toolStripMenuItem3_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(136, 22);
            this.toolStripMenuItem2.Text = "忙碌中";
            this.toolStripMenuItem2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.toolStripMenuItem2.Click += new System.EventHandler(this.toolStripMenuItem2_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(133, 6);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripSeparator1,
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.toolStripMenuItem4,
            this.toolStripMenuItem5,
            this.toolStripMenuItem6,
            this.toolStripSeparator2,
            this.toolStripMenuItem7});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(137, 170);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(136, 22);
            this.toolStripMenuItem1.Text = "我有空";
            this.toolStripMenuItem1.Click += new System.EventHandler(this.toolStripMenuItem1_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.lblRegister);
            this.panel2.Controls.Add(this.lblSearchPwd);
            this.panel2.Controls.Add(this.lblSet);
            this.panel2.Location = new System.Drawing.Point(34, 388);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(83, 76);
            this.panel2.TabIndex = 18;
            // 
            // lblRegister
            // 
            this.lblRegister.AutoSize = true;
            this.lblRegister.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblRegister.Image = ((System.Drawing.Image)(resources.GetObject("lblRegister.Image")));
            this.lblRegister.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblRegister.Location = new System.Drawing.Point(0, 2);
            this.lblRegister.Name = "lblRegister";
            this.lblRegister.Size = new System.Drawing.Size(65, 12);
            this.lblRegister.TabIndex = 11;
            this.lblRegister.Text = "  免费注册";
            this.lblRegister.Click += new System.EventHandler(this.lblRegister_Click);
            // 
            // lblSearchPwd
            // 
            this.lblSearchPwd.AutoSize = true;
            this.lblSearchPwd.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblSearchPwd.Image = ((System.Drawing.Image)(resources.GetObject("lblSearchPwd.Image")));
            this.lblSearchPwd.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblSearchPwd.Location = new System.Drawing.Point(0, 24);
            this.lblSearchPwd.Name = "lblSearchPwd";
            this.lblSearchPwd.Size = new System.Drawing.Size(65, 12);
            this.lblSearchPwd.TabIndex = 12;
            this.lblSearchPwd.Text = "  找回密码";
            this.lblSearchPwd.Click += new System.EventHandler(this.lblSearchPwd_Click);
            // 
            // lblSet
            // 
            this.lblSet.AutoSize = true;
            this.lblSet.Image = ((System.Drawing.Image)(resources.GetObject("lblSet.Image")));
            this.lblSet.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblSet.Location = new System.Drawing.Point(3, 54);
            this.lblSet.Name = "lblSet";
            this.lblSet.Size = new System.Drawing.Size(41, 12);
            this.lblSet.TabIndex = 13;
            this.lblSet.Text = "  设置";
            this.lblSet.Visible = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.lbtnLogin);
            this.panel1.Controls.Add(this.checkPassword);
            this.panel1.Controls.Add(this.picStatus);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Controls.Add(this.lblStatus);
            this.panel1.Controls.Add(this.label3);
            this.panel1.Controls.Add(this.plUList);
            this.panel1.Controls.Add(this.tbPwd);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.cbAutoLogin);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.cltUserName1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(201, 496);
            this.panel1.TabIndex = 18;
            // 
            // lbtnLogin
            // 
            this.lbtnLogin.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("lbtnLogin.BackgroundImage")));
            this.lbtnLogin.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.lbtnLogin.Caption = "登陆";
            this.lbtnLogin.DialogResult = System.Windows.Forms.DialogResult.None;
            this.lbtnLogin.ForeColor = System.Drawing.Color.White;
            this.lbtnLogin.ImageTransparentColor = System.Drawing.Color.FromArgb(255, 0, 255);
            this.lbtnLogin.Location = new System.Drawing.Point(51, 327);
            this.lbtnLogin.MouseDownImage = ((System.Drawing.Image)(resources.GetObject("lbtnLogin.MouseDownImage")));
            this.lbtnLogin.MouseMoveImage = ((System.Drawing.Image)(resources.GetObject("lbtnLogin.MouseMoveImage")));
            this.lbtnLogin.Name = "lbtnLogin";
            this.lbtnLogin.NormalImage = ((System.Drawing.Image)(resources.GetObject("lbtnLogin.NormalImage")));
            this.lbtnLogin.Size = new System.Drawing.Size(78, 30);
            this.lbtnLogin.TabIndex = 19;
            this.lbtnLogin.ToolTip = null;
            this.lbtnLogin.Click += new System.EventHandler(this.lbtnLogin_Click);
            // 
            // checkPassword
            // 
            this.checkPassword.AutoSize = true;
            this.checkPassword.Location = new System.Drawing.Point(34, 269);
            this.checkPassword.Name = "checkPassword";
            this.checkPassword.Size = new System.Drawing.Size(72, 16);
            this.checkPassword.TabIndex = 9;
            this.checkPassword.Text = "记住密码";
            this.checkPassword.UseVisualStyleBackColor = true;
            // 
            // picStatus
            // 
            this.picStatus.Location = new System.Drawing.Point(94, 248);
            this.picStatus.Name = "picStatus";
            this.picStatus.Size = new System.Drawing.Size(10, 10);
            this.picStatus.TabIndex = 17;
            this.picStatus.TabStop = false;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(32, 141);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "用户名：";
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblStatus.Image = ((System.Drawing.Image)(resources.GetObject("lblStatus.Image")));
            this.lblStatus.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblStatus.Location = new System.Drawing.Point(105, 245);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(53, 12);
            this.lblStatus.TabIndex = 16;
            this.lblStatus.Text = "我有空  ";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblStatus.MouseClick += new System.Windows.Forms.MouseEventHandler(this.lblStatus_MouseClick);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(34, 246);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(59, 12);
            this.label3.TabIndex = 7;
            this.label3.Text = "登陆状态:";
            // 
            // plUList
            // 
            this.plUList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.plUList.Location = new System.Drawing.Point(34, 187);
            this.plUList.Name = "plUList";
            this.plUList.Size = new System.Drawing.Size(136, 10);
            this.plUList.TabIndex = 15;
            this.plUList.Visible = false;
            this.plUList.Leave += new System.EventHandler(this.plUList_Leave);
            // 
            // tbPwd
            // 
            this.tbPwd.Location = new System.Drawing.Point(34, 217);
            this.tbPwd.Name = "tbPwd";
            this.tbPwd.PasswordChar = '*';
            this.tbPwd.Size = new System.Drawing.Size(136, 21);
            this.tbPwd.TabIndex = 15;
            this.tbPwd.UseSystemPasswordChar = true;
            this.tbPwd.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbPwd_KeyUp);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(34, 198);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(41, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "密码：";
            // 
            // cbAutoLogin
            // 
            this.cbAutoLogin.AutoSize = true;
            this.cbAutoLogin.Location = new System.Drawing.Point(34, 292);
            this.cbAutoLogin.Name = "cbAutoLogin";
            this.cbAutoLogin.Size = new System.Drawing.Size(72, 16);
            this.cbAutoLogin.TabIndex = 10;
            this.cbAutoLogin.Text = "自动登录";
            this.cbAutoLogin.UseVisualStyleBackColor = true;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(51, 30);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(90, 95);
            this.pictureBox1.TabIndex = 6;
            this.pictureBox1.TabStop = false;
            // 
            // cltUserName1
            // 
            this.cltUserName1.BackColor = System.Drawing.Color.Transparent;
            this.cltUserName1.Location = new System.Drawing.Point(34, 161);
            this.cltUserName1.Name = "cltUserName1";
            this.cltUserName1.Size = new System.Drawing.Size(136, 23);
            this.cltUserName1.TabIndex = 14;
            // 
            // LogIn
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Name = "LogIn";
            this.Size = new System.Drawing.Size(201, 496);
            this.Load += new System.EventHandler(this.LogIn_Load);
            this.Resize += new System.EventHandler(this.LogIn_Resize);
            this.contextMenuStrip1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private System.Windows.Forms.PictureBox picStatus;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem7;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem5;
        /// <summary>
        /// Public so the hosting form can read whether the password should be remembered.
        /// </summary>
        public System.Windows.Forms.CheckBox checkPassword;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.Label label3;
        private CC.UI.Misc.panel plUList;
        /// <summary>
        /// Public so other code can read the entered password; it masks input with the system
        /// password character.
        /// </summary>
        public System.Windows.Forms.TextBox tbPwd;
        private CC.UI.Misc.panel panel1;
        /// <summary>
        /// Composite user-name control exposing tbUserName, picHeader and the drop-down trigger
        /// picBut used in the constructor.
        /// </summary>
        public cltUserName cltUserName1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblSet;
        /// <summary>
        /// Public auto-login check box, ticked by Bind and by account selection when the stored
        /// auto-login flag is set.
        /// </summary>
        public System.Windows.Forms.CheckBox cbAutoLogin;
        private System.Windows.Forms.Label lblSearchPwd;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lblRegister;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private CC.UI.Misc.panel panel2;
        private System.Windows.Forms.Label lblLogin;
        /// <summary>
        /// Custom image button whose Click runs Login.
        /// </summary>
        private CC.UI.Misc.Button.LButton lbtnLogin;

    }
}
