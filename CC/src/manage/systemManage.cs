/*
 * Runs the borderless system settings window. The left column holds four group headers, each with
 * a collapsible list of sub-items, and the right-hand area stacks eleven settings controls and
 * shows one at a time. Each settings control loads its values in Bind and raises an update event.
 * The handlers for those events set a matching flag in the shared CC.Common.config and enable
 * Apply. Save walks the flags, calls each flagged control's Save, clears the flag and refreshes
 * the main window. Other code can reach this window through the handle stored in
 * ClassName.SystemManage and a custom message that WndProc turns into a ShowPanel selection.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CC.Common;
using CC.Config;
using CC.code;
using CC.manage.control;
using static CC.UI.Shared;


namespace CC.manage
{
    public partial class systemManage : CC.UI.Forms.UFrom
    {
        /// <summary>
        /// Container the designer adds its custom panels to; Dispose releases it along with the
        /// form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// True only between a left-button press and release on the header strip;
        /// plHeader_MouseMove moves the window only while it is set.
        /// </summary>
        private Boolean isMouseDown = false;
        private Boolean isAdd = false;
        
        public systemManage()
        {
            InitializeComponent();
            // Publishes this window's handle in the shared ClassName.SystemManage so other code
            // can find it and send it the message handled in WndProc; the Closing handler resets
            // the value to -1.
            ClassName.SystemManage = (int)Handle;
            Closing += new CancelEventHandler(systemManage_Closing);
            // Loads the title-bar icon from an embedded GIF resource of AssemblyWinUI, named by
            // FormAccess.defultIconGif.
            picIcon.Image = System.Drawing.Image.FromStream(AssemblyWinUI.GetManifestResourceStream(CC.code.FormAccess.defultIconGif));

        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void systemManage_Closing(object sender, CancelEventArgs e)
        {
            // Resets the published handle as the window closes, so other code no longer holds this
            // window's handle in ClassName.SystemManage.
            ClassName.SystemManage = -1;
            
        }

        /// <summary>
        /// 绑定
        /// </summary>
        private void Bind()
        {
            // Each control first loads its current values with Bind and only afterwards gets its
            // update event wired. So an update event raised while a control fills itself does not
            // reach these handlers and does not mark that section as changed.
            ucRoutine1.Bind();
            ucRoutine1.IsUpdateRoutine += new ucRoutine.UpdateRoutine(ucRoutine1_IsUpdateRoutine);

            general1.Bind();
            general1.IsUpdateGeneral += new General.UpdateGeneral(general1_IsUpdateGeneral);

            onLineStatus1.BindStatus();
            onLineStatus1.IsUpdateOnLineStatus += new OnLineStatus.UpdateOnLineStatus(onLineStatus1_IsUpdateOnLineStatus);

            msgLog1.Bind();
            msgLog1.IsUpdateMsgLog += new MsgLog.UpdateMsgLog(msgLog1_IsUpdateMsgLog);

            autoReplay1.Bind();
            autoReplay1.IsUpdateAutoReplay += new CC.manage.control.AutoReplay.UpdateAutoReplay(autoReplay1_IsUpdateAutoReplay);

            signatures1.Bind();
            signatures1.IsUpdateSigNatures += new Signatures.UpdateSigNatures(signatures1_IsUpdateSigNatures);

            hotKey1.Bind();
            hotKey1.IsUpdateHotKey += new HotKey.UpdateHotKey(hotKey1_IsUpdateHotKey);

            antiDsiturb1.Bind();
            antiDsiturb1.IsUpdateAntiDsiturb += new AntiDsiturb.UpdateAntiDsiturb(antiDsiturb1_IsUpdateAntiDsiturb);
            
            shield1.Bind();
            shield1.IsUpdateShield += new Shield.UpdateShield(shield1_IsUpdateShield);

            reminder1.Bind();
            reminder1.isUpdateReminder += new Reminder.IsUpdateReminder(reminder1_isUpdateReminder);
        }

        /// <summary>
        /// Hides all four group sub-panels; ShowNum then reopens only the one belonging to the
        /// chosen group.
        /// </summary>
        private void plHide()
        {
            plBase.Hide();
            plChat.Hide();
            plPersonality.Hide();
            plSafe.Hide();
        }


        /// <summary>
        /// Selects group i (1 base, 2 chat, 3 personality, 4 safety) in the left column. It
        /// collapses every sub-panel, hides every settings control and shows the group's first
        /// control. It then restacks the four 32-pixel headers so the chosen group's sub-panel sits
        /// directly under its header, with the later headers below that panel.
        /// </summary>
        public void ShowNum(int i)
        {
            plHide();
            // Each control is hidden and also parked at y=500, below panel3's 366-pixel height, so
            // it stays out of view; the chosen control is then moved back to the origin.
            foreach (Control p in panel3.Controls)
            {
                p.Visible = false;
                p.Location = new Point(0, 500); 
            }
            switch (i)
            { 
                case 1:
                    ucRoutine1.Location = new Point(0, 0);
                    ucRoutine1.Visible = true;
                    lblBase.Top = 0;
                    // With the designer sizes (headers 32 high, plBase 26 high), lblChat lands at
                    // 58, lblPersonality at 90 and lblSafe at 122. That leaves room for plBase,
                    // placed at 31 under lblBase.
                    lblSafe.Top = lblBase.Top + lblBase.Height * 3 + plBase.Height;
                    lblPersonality.Top = lblBase.Top + lblBase.Height * 2 + plBase.Height;
                    lblChat.Top = lblBase.Top + lblBase.Height + plBase.Height;
                    plBase.Location = new Point(0, 31);
                    plBase.Show();
                    break;
                case 2:
                    general1.Location = new Point(0, 0);
                    general1.Visible = true;
                    lblBase.Top = 0;
                    lblChat.Top = 31;
                    // With lblChat at 31, height 32, and plChat 130 high, lblPersonality lands at
                    // 193 and lblSafe at 225; the chat items sit between them at 62.
                    lblSafe.Top = lblChat.Top + lblChat.Height * 2 + plChat.Height;
                    lblPersonality.Top = lblChat.Top + lblChat.Height + plChat.Height;
                    plChat.Location = new Point(0,62);
                    plChat.Show();
                    break;
                case 3:
                    signatures1.Location = new Point(0, 0);
                    signatures1.Visible = true;
                    lblBase.Top = 0;
                    lblChat.Top = 31;
                    lblPersonality.Top = 62;
                    // 62 + 32 + 52 (the plPersonality height) puts lblSafe at 146, below the
                    // personality items shown at 93.
                    lblSafe.Top = lblPersonality.Top + lblPersonality.Height + plPersonality.Height;
                    plPersonality.Location = new Point(0,93);
                    plPersonality.Show();
                    break;
                case 4:
                    antiDsiturb1.Location = new Point(0, 0);
                    antiDsiturb1.Visible = true;
                    lblBase.Top = 0;
                    lblChat.Top = 31;
                    lblPersonality.Top = 62;
                    // Safety is the last group, so the headers take fixed slots at 0, 31, 62 and
                    // 93 and its items go beneath them at 124.
                    lblSafe.Top = 93;
                    plSafe.Location = new Point(0,124);
                    plSafe.Show();
                    break;
                // Any other value, including 0 and negatives, shows the base group with the same
                // header positions as case 1, but with plBase placed at 25 instead of 31.
                default:
                    ucRoutine1.Location = new Point(0, 0);
                    ucRoutine1.Visible = true;
                    lblBase.Top = 0;
                    lblSafe.Top = lblBase.Top + lblBase.Height * 3 + plBase.Height;
                    lblPersonality.Top = lblBase.Top + lblBase.Height * 2 + plBase.Height;
                    lblChat.Top = lblBase.Top + lblBase.Height + plBase.Height;
                    plBase.Location = new Point(0, 25);
                    plBase.Show();
                    break;

            }
        }
        
        #region  panel2处理
        /// <summary>
        /// Header clicks map to ShowNum group numbers 1 to 4; ShowPanel uses the same numbering
        /// when a code needs only the group.
        /// </summary>
        private void lblBase_Click(object sender, EventArgs e)
        {
            ShowNum(1);
            
        }

        private void lblChat_Click(object sender, EventArgs e)
        {
            ShowNum(2);
        }

        private void lblPersonality_Click(object sender, EventArgs e)
        {
            ShowNum(3);
        }

        private void lblSafe_Click(object sender, EventArgs e)
        {
            ShowNum(4);
        }
        #endregion


        #region plBase
        /// <summary>
        /// Sub-item handlers show their control at the origin first, then hide and park every other
        /// control in panel3. The loop keeps the chosen one by exact type comparison, which singles
        /// it out because panel3 holds one control of each settings type. These handlers leave the
        /// left column as it is.
        /// </summary>
        private void lblGeneral_Click(object sender, EventArgs e)
        {
            general1.Location = new Point(0, 0);
            general1.Visible = true;
            foreach (Control p in panel3.Controls)
            {
                if (p.GetType() != typeof(CC.manage.control.General))
                {
                    p.Visible = false;
                    p.Location = new Point(0, 500); 
                }
            }
        }
        private void lblOnline_Click(object sender, EventArgs e)
        {
            onLineStatus1.Location = new Point(0, 0);
            onLineStatus1.Visible = true;
            foreach (Control p in panel3.Controls)
            {
                if (p.GetType() != typeof(CC.manage.control.OnLineStatus))
                {
                    p.Visible = false;
                    p.Location = new Point(0, 500); 
                }
            }
        }
        private void lblMsgLog_Click(object sender, EventArgs e)
        {
            msgLog1.Location = new Point(0, 0);
            msgLog1.Visible = true;
            foreach (Control p in panel3.Controls)
            {
                if (p.GetType() != typeof(CC.manage.control.MsgLog))
                {
                    p.Visible = false;
                    p.Location = new Point(0, 500);
                }
            }
        }

        private void lblAutoReply_Click(object sender, EventArgs e)
        {
            autoReplay1.Location = new Point(0, 0);
            autoReplay1.Visible = true;
            foreach (Control p in panel3.Controls)
            {
                if (p.GetType() != typeof(CC.manage.control.AutoReplay))
                {
                    p.Visible = false;
                    p.Location = new Point(0, 500);
                }
            }
        }
        private void lblTip_Click(object sender, EventArgs e)
        {
            reminder1.Location = new Point(0, 0);
            reminder1.Visible = true;
            foreach (Control p in panel3.Controls)
            {
                if (p.GetType() != typeof(CC.manage.control.Reminder))
                {
                    p.Visible = false;
                    p.Location = new Point(0, 500);
                }
            }
        }
        private void lblSignatures_Click(object sender, EventArgs e)
        {
            signatures1.Location = new Point(0, 0);
            signatures1.Visible = true;
            foreach (Control p in panel3.Controls)
            {
                if (p.GetType() != typeof(CC.manage.control.Signatures))
                {
                    p.Visible = false;
                    p.Location = new Point(0, 500);
                }
            }
        }
        private void lblHotKey_Click(object sender, EventArgs e)
        {
            hotKey1.Location = new Point(0, 0);
            hotKey1.Visible = true;
            foreach (Control p in panel3.Controls)
            {
                if (p.GetType() != typeof(CC.manage.control.HotKey))
                {
                    p.Visible = false;
                    p.Location = new Point(0, 500);
                }
            }
        }

        /// <summary>
        /// lblRoutine is the only item in the base group and brings back ucRoutine1, the control
        /// ShowNum(1) shows by default.
        /// </summary>
        private void lblRoutine_Click(object sender, EventArgs e)
        {
            ucRoutine1.Location = new Point(0, 0);
            ucRoutine1.Visible = true;
            foreach (Control p in panel3.Controls)
            {
                if (p.GetType() != typeof(CC.manage.control.ucRoutine))
                {
                    p.Visible = false;
                    p.Location = new Point(0, 500);
                }
            }
        }
        #endregion
       

        #region 平面控制
        /// <summary>
        /// Negated position of the click inside the header, recorded on mouse down; adding it to
        /// the screen cursor position gives the window's new top-left corner.
        /// </summary>
        private Point mouseOffset;
        private void plHeader_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                int xOffset = -e.X;
                int yOffset = -e.Y;
                mouseOffset = new Point(xOffset, yOffset);
                isMouseDown = true;

            }
        }
        private void systemManage_Paint(object sender, PaintEventArgs e)
        {
        }
        /// <summary>
        /// Only a left-button release ends the drag; releasing another button leaves isMouseDown
        /// set.
        /// </summary>
        private void plHeader_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                isMouseDown = false;

            }
        }
        /// <summary>
        /// The window has no border (FormBorderStyle.None), so it has no caption buttons, and
        /// minimizing is done here through WindowState.
        /// </summary>
        private void picMin_Click(object sender, EventArgs e)
        {

            WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Close raises Closing, whose handler resets ClassName.SystemManage.
        /// </summary>
        private void picClose_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion

        #region 安全
        /// <summary>
        /// label4 is the password item of the safety group; Show() sets Visible like the other
        /// handlers before the loop parks the remaining controls.
        /// </summary>
        private void label4_Click(object sender, EventArgs e)
        {
            updatePwd1.Location = new Point(0, 0);
            updatePwd1.Show();
            foreach (Control p in panel3.Controls)
            {
                if (p.GetType() != typeof(CC.manage.control.updatePwd))
                {
                    p.Visible = false;
                    p.Location = new Point(0, 500);
                }
            }
        }

        private void lblShield_Click(object sender, EventArgs e)
        {
            shield1.Location = new Point(0, 0);
            shield1.Show();
            foreach (Control p in panel3.Controls)
            {
                if (p.GetType() != typeof(CC.manage.control.Shield))
                {
                    p.Visible = false;
                    p.Location = new Point(0, 500);
                }
            }
        }

        private void lblAnti_Click(object sender, EventArgs e)
        {
            antiDsiturb1.Location = new Point(0, 0);
            antiDsiturb1.Show();
            foreach (Control p in panel3.Controls)
            {
                if (p.GetType() != typeof(CC.manage.control.AntiDsiturb))
                {
                    p.Visible = false;
                    p.Location = new Point(0, 500);
                }
            }
        }
        #endregion

        private void plHeader_MouseMove(object sender, MouseEventArgs e)
        {
            if (isMouseDown)
            {
                // Example: pressing at (100, 10) in the header stores (-100, -10); with the cursor
                // at screen (500, 300), the window's top-left moves to (400, 290).
                Point mousePos = Control.MousePosition;
                mousePos.Offset(mouseOffset.X, mouseOffset.Y);
                Location = mousePos;
            }
        }

        #region 更新项
        /// <summary>
        /// Each update handler records a pending change in its shared CC.Common.config flag and
        /// enables Apply; Save and btnOK_Click read and clear these flags.
        /// </summary>
        private void ucRoutine1_IsUpdateRoutine()
        {
            CC.Common.config.IsRoutine = true;
            btnApply.Enabled = true;
        }

        private void general1_IsUpdateGeneral()
        {
            CC.Common.config.IsGeneral = true;
            btnApply.Enabled = true;
        }

        private void onLineStatus1_IsUpdateOnLineStatus()
        {
            CC.Common.config.IsUpdateOnLineStatus = true;
            btnApply.Enabled = true;
        }

       public void msgLog1_IsUpdateMsgLog()
        {
            CC.Common.config.IsMsgLog = true;
            btnApply.Enabled = true;
        }

        public void autoReplay1_IsUpdateAutoReplay()
        {
            CC.Common.config.IsAutoReplay = true;
            btnApply.Enabled = true;
        }

       public void signatures1_IsUpdateSigNatures()
        {
            CC.Common.config.IsSignaturess = true;
            btnApply.Enabled = true;
        }

       public void hotKey1_IsUpdateHotKey()
        {
            CC.Common.config.IsHotKey = true;
            btnApply.Enabled = true;
        }

       public void antiDsiturb1_IsUpdateAntiDsiturb()
       {
           CC.Common.config.IsAntiDsiturb = true;
           btnApply.Enabled = true;
       }

       public void shield1_IsUpdateShield()
       {
           CC.Common.config.IsShield = true;
           btnApply.Enabled = true;
       }
       public void reminder1_isUpdateReminder()
       {
           CC.Common.config.IsReminder = true;
           btnApply.Enabled = true;
       }
        #endregion
        /// <summary>
        /// 保存方法
        /// </summary>
        public void Save()
        {

            // Each flagged section is saved and its flag cleared, so a later Save or OK skips
            // sections already written; sections whose flag is false are skipped entirely.
            if (CC.Common.config.IsRoutine)
            {
                ucRoutine1.Save();
                CC.Common.config.IsRoutine = false;
            }

            if (CC.Common.config.IsGeneral)
            {
                general1.Save();
                CC.Common.config.IsGeneral = false;
            }

            if (CC.Common.config.IsUpdateOnLineStatus)
            {
                // Some sections clear their flag before calling Save and others after. If a
                // control's Save throws, the sections that cleared first lose their pending mark
                // while the others keep theirs.
                CC.Common.config.IsUpdateOnLineStatus = false;
                onLineStatus1.Save();
            }

            if (CC.Common.config.IsMsgLog)
            {
                CC.Common.config.IsMsgLog = false;
                msgLog1.Save();
            }

            if (CC.Common.config.IsAutoReplay)
            {
                CC.Common.config.IsAutoReplay = false;
                autoReplay1.Save();
            }

            if (CC.Common.config.IsSignaturess)
            {
                CC.Common.config.IsSignaturess = false;
                signatures1.Save();
            }

            if (CC.Common.config.IsHotKey)
            {
                CC.Common.config.IsHotKey = false;
                hotKey1.Save();
            }

            if (CC.Common.config.IsAntiDsiturb)
            {
                CC.Common.config.IsAntiDsiturb = false;
                antiDsiturb1.Save();
            }
            if (CC.Common.config.IsShield)
            {
                CC.Common.config.IsShield = false;
                shield1.Save();
            }

            if (CC.Common.config.IsReminder)
            {
                reminder1.Save();
                CC.Common.config.IsReminder = false;
            }

            // Refreshes the main window. It prefers the control found from the handle in
            // ClassName.Default and falls back to FormAccess.defaultFrom when that handle resolves
            // to no control; if both are null, nothing is refreshed.
            if ((frmDefault)Control.FromHandle((IntPtr)ClassName.Default) != null)
            {
                 ((frmDefault)Control.FromHandle((IntPtr)ClassName.Default)).Refresh();
            }
            else if (FormAccess.defaultFrom != null)
                FormAccess.defaultFrom.Refresh();
        }

        /// <summary>
        /// 根据传入参数序号显示对应的Panel
        /// </summary>
        /// <param name="num">显示Panelde 参数序号</param>
        private void ShowPanel(int num)
        {
            // Maps external selection codes onto the left column. 1 and 2 open the base and chat
            // groups; 4, 7 and 9 open the chat, personality and safety groups with their first
            // control. 3, 5, 6, 8, 10 and 11 open a group and then switch to online status, chat
            // log, auto-reply, hot keys, blocking or password. Codes outside 1 to 11 match no case
            // and change nothing.
            switch (num)
            { 
                case 1://常规
                    ShowNum(num);
                    break;
                case 2:
                    ShowNum(num);
                    break;
                case 3://在线状态
                    // ShowNum(2) must run first because it hides every control; the online status
                    // control is then brought back in place of the group's default one.
                    ShowNum(2);
                    this.onLineStatus1.Location = new System.Drawing.Point(0, 0);
                    this.onLineStatus1.Visible = true;
                    foreach (Control p in panel3.Controls)
                    {
                        if (p.GetType() != typeof(OnLineStatus))
                        {
                            p.Visible = false;
                            p.Location = new Point(0, 500);
                        }
                    }
                    break;
                case 4://聊天设置
                    ShowNum(2);
                    break;
                case 5://聊天记录
                    ShowNum(2);
                    this.msgLog1.Location = new System.Drawing.Point(0, 0);
                    this.msgLog1.Visible = true;
                    foreach (Control p in panel3.Controls)
                    {
                        if (p.GetType() != typeof(MsgLog))
                        {
                            p.Visible = false;
                            p.Location = new Point(0, 500);
                        }
                    }
                    break;
                case 6://自动回复
                    ShowNum(2);
                    this.autoReplay1.Location = new System.Drawing.Point(0, 0);
                    this.autoReplay1.Visible = true;
                    foreach (Control p in panel3.Controls)
                    {
                        if (p.GetType() != typeof(CC.manage.control.AutoReplay))
                        {
                            p.Visible = false;
                            p.Location = new Point(0, 500);
                        }
                    }
                    break;
                case 7:
                    ShowNum(3);
                    break;
                case 8://热键
                    ShowNum(3);
                    this.hotKey1.Location = new System.Drawing.Point(0, 0);
                    this.hotKey1.Visible = true;
                    foreach (Control p in panel3.Controls)
                    {
                        if (p.GetType() != typeof(HotKey))
                        {
                            p.Visible = false;
                            p.Location = new Point(0, 500);
                        }
                    }
                    break;
                case 9:
                    ShowNum(4);
                    break;
                case 10://屏蔽
                    ShowNum(4);
                    this.shield1.Location = new System.Drawing.Point(0, 0);
                    this.shield1.Show();
                    foreach (Control p in panel3.Controls)
                    {
                        if (p.GetType() != typeof(Shield))
                        {
                            p.Visible = false;
                            p.Location = new Point(0, 500);
                        }
                    }
                    break;
                case 11:
                    ShowNum(4);
                    this.updatePwd1.Location = new System.Drawing.Point(0, 0);
                    this.updatePwd1.Show();
                    foreach (Control p in panel3.Controls)
                    {
                        if (p.GetType() != typeof(updatePwd))
                        {
                            p.Visible = false;
                            p.Location = new Point(0, 500);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Bind runs on Load, so the update handlers are attached once for each window instance.
        /// </summary>
        private void systemManage_Load(object sender, EventArgs e)
        {
            Bind();
        }

        /// <summary>
        /// Declares the user32 SendMessage entry point with integer wParam and lParam values.
        /// </summary>
        [System.Runtime.InteropServices.DllImportAttribute("user32.dll", EntryPoint = "SendMessage")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wparam, int lparam);
        protected override void WndProc(ref   Message  m)   
        {  
            // Windows.APP_WPARAM_ACTIVE is a custom message whose LParam carries a selection code.
            // The value 10 only reloads the signature control and does not restore or activate the
            // window.
            if (m.Msg==Windows.APP_WPARAM_ACTIVE)//监听发送过来的窗口消息
            {
                if ((int)(m.LParam) == 10)
                {
                    signatures1.Bind();
                }
                else
                {
                    // The window is restored first so that Show and Activate bring a minimized
                    // window back into view; base.WndProc still runs afterwards for every message.
                    if (this.WindowState == FormWindowState.Minimized)
                        this.WindowState = FormWindowState.Normal; //还原窗体
                    ShowPanel((int)m.LParam);
                    this.Show();
                    this.Activate();
                }
            }              
            base.WndProc(ref m);   
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // Saving is refused with a message box unless the agsXMPP connection reports
            // Connected.
            if (CC.code.FormAccess.xmlConn.XmppConnectionState != agsXMPP.XmppConnectionState.Connected)
            {
                CC.msgbox.MessageBox mbox = new CC.msgbox.MessageBox("请您先登录服务器!");
                mbox.ShowDialog();
                return;
            }
            // Apply is disabled before Save, so it stays off until another update handler enables
            // it again.
            btnApply.Enabled = false;
            Save();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (CC.code.FormAccess.xmlConn.XmppConnectionState != agsXMPP.XmppConnectionState.Connected)
            {

                CC.msgbox.MessageBox mbox = new CC.msgbox.MessageBox("请您先登录服务器!");
                mbox.ShowDialog();
                return;
            }
            // OK stays disabled from here on. Save runs only while Apply is still enabled; each
            // Apply disables it, and every update handler enables it again.
            btnOK.Enabled = false;
            if (btnApply.Enabled)
            {
                Save();
            }
            // The loop runs on the UI thread and returns only after the nine flags it tests are
            // all false, then closes the window; IsReminder is not among them. Save clears each
            // flag it handles, so after a Save that has run, the first pass closes.
            while (true)
            {
                if ((!CC.Common.config.IsRoutine) && (!CC.Common.config.IsGeneral) && (!CC.Common.config.IsUpdateOnLineStatus) && (!CC.Common.config.IsMsgLog) && (!CC.Common.config.IsAutoReplay)
                    && (!CC.Common.config.IsSignaturess) && (!CC.Common.config.IsHotKey) && (!CC.Common.config.IsAntiDsiturb) && (!CC.Common.config.IsShield))
                {                 
                    Close();
                    break;
                }
            }
        }
    }
}
