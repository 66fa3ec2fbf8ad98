/*
 * Shows and edits the signed-in user's profile card over XMPP in a borderless window with four
 * tabbed sections. The constructor sends a vCard get for the user's own JID. VcardResult, moved
 * onto the UI thread, fills the tab controls, the signature, the name and the header picture from
 * the reply. Edits in any tab or in the signature mark the card as changed through IsUpdate and
 * isUpdate, and Apply and OK both call Bind, which reads every field back into a new vCard and
 * sends it as a set. UpdateVcardResult then pushes the new signature and the sex-based icon to the
 * main window, and closes this form if OK asked for it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CC.UI.Forms;
using agsXMPP;
using agsXMPP.protocol.client;
using agsXMPP.protocol.iq.vcard;
using System.Drawing;
using CC.Common;
using agsXMPP.protocol.Base;
using CC.code;
using CC.Config;

namespace CC.Personal
{
    public partial class PersonalInfo : UFrom
    {
        private frmDefault frmdefault;
        /// <summary>
        /// Name and card value from the loaded card, kept so that Bind can send them back
        /// unchanged, since no control on this form edits them.
        /// </summary>
        private string UserName;
        private XmppClientConnection _connection;
        private string UserId="";
        /// <summary>
        /// Number of the built-in header picture, which is passed to frmHeaderImg. It is 25 until a
        /// card reply overwrites it.
        /// </summary>
        private int HearderNum=25;
        /// <summary>
        /// Id of the last IQ sent, either the get or the set. It is overwritten by each send and is
        /// used to clear any earlier grabber entry with the same id.
        /// </summary>
        private string packetId = "";
      
        private bool isMouseDown = false;
        /// <summary>
        /// Negated cursor position inside the title bar at the moment of mouse-down, added to the
        /// screen cursor position on every move.
        /// </summary>
        private Point mouseOffset;
        /// <summary>
        /// Index of the shown tab: 0 base, 1 contact, 2 job, 3 remark.
        /// </summary>
        private int currentTab = 0;
        /// <summary>
        /// Backing value for IsUpdate. Only "1" enables Apply.
        /// </summary>
        private string isupdate;
        /// <summary>
        /// True while edits exist that have not been sent. Unlike IsUpdate it is not cleared by
        /// switching tabs, so OK still saves them.
        /// </summary>
        private bool update = false;


        /// <summary>
        /// True from an Apply click until its reply arrives. It lets OK wait for that save instead
        /// of closing at once.
        /// </summary>
        private bool isAdd = false;

        /// <summary>
        /// Set by OK so that a successful save reply closes the form. An error reply clears it.
        /// </summary>
        private bool isOk = false;
        private frmHeaderImg fhi;
        /// <summary>
        /// Order matters here. Controls must exist before the handle is read and the events are
        /// wired, and the events are wired before the card is requested, so that edits made later
        /// reach the Apply logic.
        /// </summary>
        public PersonalInfo(XmppClientConnection con, frmDefault frmdefault)
        {
            
            InitializeComponent();
            //赋上句柄值
            ClassName.PersonalInfo = this.Handle.ToInt64();
            baseInfo1.Bind();
            // The base, contact and job tabs all share one handler. The remark tab has its own,
            // which does the same thing.
            baseInfo1.setApplyctrlEnable += new CC.Personal.control.BaseInfo.SetApplyCtrlEnable(baseInfo1_setApplyctrlEnable);
            contact1.setApplyctrlEnable += new CC.Personal.control.Contact.SetApplyCtrlEnable(baseInfo1_setApplyctrlEnable);
            jobInfo1.setApplyctrlEnable += new CC.Personal.control.JobInfo.SetApplyCtrlEnable(baseInfo1_setApplyctrlEnable);
            remark1.setApplyctrlEnable += new CC.Personal.control.Remark.SetApplyCtrlEnable(remark1_setApplyctrlEnable);
            
            ShowDetail(con);
            this.frmdefault = frmdefault;
            this.Closing += new System.ComponentModel.CancelEventHandler(PersonalInfo_Closing);
            
          


        }
        //关闭窗口时外部事件
        public void PersonalInfo_Closing(object sender, System.EventArgs e)
        {
            ClassName.PersonalInfo = -1;
        }

        /// <summary>
        /// Builds a vCard get for the connection's own JID and registers VcardResult as the
        /// callback for its id. Any grabber entry left with that id is removed first, so that only
        /// the new callback is registered.
        /// </summary>
        public void ShowDetail(XmppClientConnection con)
        {
            this._connection = con;
            agsXMPP.protocol.iq.vcard.VcardIq vc = new VcardIq(IqType.get, con.MyJID);
            packetId = vc.Id;
            vc.Type = IqType.get;
            if (_connection.IqGrabber != null)
                _connection.IqGrabber.Remove(packetId);
            _connection.IqGrabber.SendIq(vc, VcardResult, null);
            
        }

        /// <summary>
        /// The grabber can call back off the UI thread. In that case the same arguments are posted
        /// back through BeginInvoke, and the second call, now on the UI thread, does the work.
        /// Replies that are not results, or that carry no card, change nothing.
        /// </summary>
        private void VcardResult(object sender, agsXMPP.protocol.client.IQ iq, object data)
        {

           if (this.InvokeRequired)
            {
                // This is a worker thread so delegate the task.
                this.BeginInvoke(new IqCB(VcardResult), new object[] { sender, iq, data });
            }
            else
            {

                // This is the UI thread so perform the task.
                if (iq.Type == IqType.result)
                {
                    Vcard vc = iq.Vcard;
                    if (vc != null)
                    {

                        baseInfo1.tbName.Text = vc.Fullname;
                        baseInfo1.cbSex.SelectedItem = vc.Sex;
                        // Age is used directly as a list index, so an age of 25 selects index 25.
                        // A null Age converts to 0.
                        baseInfo1.cbAge.SelectedIndex = Convert.ToInt32(vc.Age);
                        // The year list counts back from the current year. Index 0 is this year,
                        // and a birthday 30 years back selects index 30. A card without a birthday
                        // (DateTime.MinValue) leaves the date unselected.
                        if (vc.Birthday != DateTime.MinValue)
                        {
                            baseInfo1.cbBirYear.SelectedIndex = DateTime.Now.Year - vc.Birthday.Year;
                            // Months and days are 1-based and the lists are 0-based: March 15
                            // selects month index 2 and day index 14.
                            baseInfo1.cbBirthMon.SelectedIndex = vc.Birthday.Month - 1;
                            baseInfo1.cbBirthDay.SelectedIndex = vc.Birthday.Day - 1;
                        }
                        baseInfo1.cbZodiac.Text = vc.Zodiac;
                        baseInfo1.cbConstellation.Text = vc.Constellation;
                        baseInfo1.cbBloodtype.SelectedItem = vc.BloodType;
                        baseInfo1.cbCountry.Text = vc.Country;
                        baseInfo1.cbProvince.Text = vc.Province;
                        baseInfo1.cbCity.Text = vc.City;
                        baseInfo1.BaseSet = vc.BasicsSet;

                        contact1.tbPMobile.Text = vc.PMobile;
                        contact1.tbPTel.Text = vc.PTel;
                        contact1.tbPEmail.Text = vc.PEmail;
                        contact1.tbFimalyCode.Text = vc.FamilyCode;
                        contact1.tbHomeAddress.Text = vc.HomeAddress;
                        contact1.tbPersonalHomePage.Text = vc.PersonlHomePage;
                        contact1.tbCollegeGraduate.Text = vc.Collegegraduate;
                        contact1.ContectSet = vc.ContactSet;

                        jobInfo1.cbPost.Text = vc.Post;
                        jobInfo1.tbDepartment.Text = vc.Department;
                        jobInfo1.tbJob.Text = vc.Job;
                        jobInfo1.tbCompanyInfo.Text = vc.CompanyName;
                        jobInfo1.tbStreatsAddress.Text = vc.CStreetAddress;
                        jobInfo1.cbTrade.Text = vc.Trade;
                        jobInfo1.tbCMobile.Text = vc.CMobile;
                        jobInfo1.tbFax.Text = vc.CFax;
                        jobInfo1.tbCPost.Text = vc.CPost;
                        jobInfo1.tbCEmail.Text = vc.CEmail;
                        jobInfo1.tbCHtp.Text = vc.CHtp;
                        jobInfo1.JobSet = vc.JobSet;

                        remark1.tbRemark.Text = vc.Remark;
                        // Setting the signature runs tbSig_TextChanged, which enables Apply and
                        // sets isUpdate.
                        tbSig.Text = vc.SigNatures;
                        lblUserName.Text = vc.UName;

                        // The built-in picture is picked by the card's HeaderNum. A value of 3
                        // loads resource "CC.UI.Resources.headerImg.tx3.jpg". A number with no
                        // matching resource gives a null stream and leaves the picture as it is.
                        System.IO.Stream header = CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.headerImg.tx" + vc.HeaderNum + ".jpg");
                        if (header != null)
                            picHeader.Image = ComImage.HandleImages(Image.FromStream(header), picHeader.Size);
                        this.HearderNum=Convert.ToInt32(vc.HeaderNum);
                        this.UserId = vc.Value;
                        this.UserName = vc.UName;
                       
                        // Loading the card can enable Apply through the signature box, so the
                        // button is turned off again here to show that nothing has been edited
                        // yet.
                        btnApply.Enabled = false;
                    }
                }
            }


        }

        private void picMin_Click(object sender, EventArgs e)
        {
            this.WindowState = FormWindowState.Minimized;
        }

        private void picMin_MouseEnter(object sender, EventArgs e)
        {
            // Hover image for the minimize button. picMin_MouseLeave puts back the normal image.
            picMin.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.jslt_ycAnniu02.gif"));
            picMin.Refresh();
        }

        private void picMin_MouseLeave(object sender, EventArgs e)
        {
            picMin.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.jslt_ycAnniu01.gif"));
            picMin.Refresh();
        }

        private void picClose_MouseEnter(object sender, EventArgs e)
        {
            // Hover image for the close button. picClose_MouseLeave puts back the normal image.
            picClose.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.jslt_gbAnniu02.gif"));
            picClose.Refresh();
        }

        private void picClose_MouseLeave(object sender, EventArgs e)
        {
            picClose.BackgroundImage = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.jslt_gbAnniu01.gif"));
            picClose.Refresh();
        }

        private void picClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// pictitle sits at the form's top-left corner, so the cursor offset inside it equals its
        /// offset inside the form. A press at (100, 10) stores (-100, -10).
        /// </summary>
        private void pictitle_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                //窗体的位置向左偏移某个数值
                int xOffset = -e.X;
                int yOffset = -e.Y;
                mouseOffset = new Point(xOffset, yOffset);
                //记录当前鼠标左键动作
                isMouseDown = true;
            }
        }

        /// <summary>
        /// The stored offset is added to the screen cursor position, so the form keeps the same
        /// position under the cursor. With the cursor at (600, 300), the form moves to (500, 290).
        /// </summary>
        private void pictitle_MouseMove(object sender, MouseEventArgs e)
        {
            if (isMouseDown)
            {
                //当鼠标左键按下时调整窗体的位置
                Point mousePos = Control.MousePosition;
                mousePos.Offset(mouseOffset.X, mouseOffset.Y);
                //设置窗体新的位置
                this.Location = mousePos;
            }
        }

        private void pictitle_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                //鼠标左键释放时记录动作
                isMouseDown = false;
            }
        }

        private void PersonalInfo_Load(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// When a different tab is chosen, every other section in panel1 is hidden and parked at
        /// y=500, below the 210-pixel panel. ConvertImage then shows the chosen section and swaps
        /// the label images. Clicking the current tab only disables Apply.
        /// </summary>
        private void lblBase_Click(object sender, EventArgs e)
        {
            if (!(currentTab == 0))
            {
                foreach (Control uc in panel1.Controls)
                {
                    if (!(uc.GetType() == typeof(CC.Personal.control.BaseInfo)))
                    {
                        uc.Visible = false;
                        uc.Location = new Point(0, 500);
                    }
                }
            }
                ConvertImage(0);
        }

        /// <summary>
        /// 把lable变成动态
        /// </summary>
        private void ConvertImage(int newTab)
        {
            // currentTab holds the shown tab, 0 to 3. Only the new tab gets the active label image and is
            // shown, and only the old one is switched back and parked.
            if (!(currentTab == newTab))
            {
                // The first switch lights the new label and brings its section to the top of
                // panel1. The second switch dims the old label and parks its section.
                switch (newTab)
                {
                    case 0:
                        lblBase.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.lxxx_dqbj.gif"));
                        baseInfo1.Location = new Point(0, 0);
                        baseInfo1.Visible = true;
                        lblBase.Refresh();
                        break;
                    case 1:
                        lblContact.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.lxxx_dqbj.gif"));
                        contact1.Location = new Point(0, 0);
                        contact1.Visible = true;
                        lblContact.Refresh();
                        break;
                    case 2:
                        lblJob.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.lxxx_dqbj.gif"));
                        jobInfo1.Location = new Point(0, 0);
                        jobInfo1.Visible = true;
                        lblJob.Refresh();
                        break;
                    case 3:
                        lblRemark.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.lxxx_dqbj.gif"));
                        remark1.Location = new Point(0, 0);
                        remark1.Visible = true;
                        lblRemark.Refresh();
                        break;
                }

                switch (currentTab)
                {
                    case 0:
                        lblBase.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.lxxx_fdqbj.gif"));
                        baseInfo1.Location = new Point(0, 500);
                        baseInfo1.Visible = false;
                        lblBase.Refresh();
                        break;
                    case 1:
                        lblContact.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.lxxx_fdqbj.gif"));
                        contact1.Location = new Point(0, 500);
                        contact1.Visible = false;
                        lblContact.Refresh();
                        break;
                    case 2:
                        lblJob.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.lxxx_fdqbj.gif"));
                        jobInfo1.Location = new Point(0, 500);
                        jobInfo1.Visible = false;
                        lblJob.Refresh();
                        break;
                    case 3:
                        lblRemark.Image = Image.FromStream(CC.UI.Shared.AssemblyWinUI.GetManifestResourceStream("CC.UI.Resources.From.lxxx_fdqbj.gif"));
                        remark1.Location = new Point(0, 500);
                        remark1.Visible = false;
                        lblRemark.Refresh();
                        break;
                }

                currentTab = newTab;
            }
            // Runs even when the tab does not change, so any tab click disables Apply. isUpdate
            // still keeps any unsaved edits.
            IsUpdate = "0";
        }

        /// <summary>
        /// String switch for the Apply button: setting it to "1" enables the button, and any other
        /// value disables it.
        /// </summary>
        public string IsUpdate
        {
            get { return isupdate; }
            set
            {
                isupdate = value;
                if (value == "1")
                    btnApply.Enabled = true;
                else
                    btnApply.Enabled = false;
            }
        }

        public bool isUpdate
        {
            get { return update; }

            set { update = value; }
        }
        
        //TAB标签资料卡是否更新
        public void baseInfo1_setApplyctrlEnable()
        {
            isUpdate = true;
            IsUpdate = "1";
        }

        public void remark1_setApplyctrlEnable()
        {
            isUpdate = true;
            IsUpdate = "1";
        }
        private void lblContact_Click(object sender, EventArgs e)
        {
            if (!(currentTab == 1))
            {
                foreach (Control uc in panel1.Controls)
                {
                    if (!(uc.GetType() == typeof(CC.Personal.control.Contact)))
                    {
                        uc.Visible = false;
                        uc.Location = new Point(0, 500);
                    }
                }
            }
            ConvertImage(1);
        }

        private void lblJob_Click(object sender, EventArgs e)
        {
            if (!(currentTab == 2))
            {
                foreach (Control uc in panel1.Controls)
                {
                    if (!(uc.GetType() == typeof(CC.Personal.control.JobInfo)))
                    {
                        uc.Visible = false;
                        uc.Location = new Point(0, 500);
                    }
                }
            }
            ConvertImage(2);
        }

        private void lblRemark_Click(object sender, EventArgs e)
        {
            if (!(currentTab == 3))
            {
                foreach (Control uc in panel1.Controls)
                {
                    if (!(uc.GetType() == typeof(CC.Personal.control.Remark)))
                    {
                        uc.Visible = false;
                        uc.Location = new Point(0, 500);
                    }
                }
            }
            ConvertImage(3);
        }

        //按机活按钮
        private void btnApply_Click(object sender, EventArgs e)
        {
            // The check uses the shared FormAccess.xmlConn, not the connection this form was
            // given. With no session, a message is shown and nothing is sent.
            if (FormAccess.xmlConn.XmppConnectionState != XmppConnectionState.SessionStarted)
            {
                CC.msgbox.MessageBox msg = new CC.msgbox.MessageBox("请您先登录服务器!");
                msg.ShowDialog();
                return;
            }
            // Apply is disabled before sending, so repeated clicks send nothing more until another
            // edit enables it again. isAdd marks the save as in flight until its reply clears it.
            btnApply.Enabled = false;
            
            this.isAdd = true;
            // isUpdate is cleared because these edits are now being sent. An error reply sets it
            // again.
            isUpdate = false;
            Bind();
        }

        /// <summary>
        /// Copies every field from the four tab controls and the signature into a new vCard, and
        /// sends it as a set IQ for the user's own JID. The reply goes to UpdateVcardResult. The
        /// sex, age, blood type and date combos are sent as their text, not their index.
        /// </summary>
        private void Bind()
        {
            agsXMPP.protocol.iq.vcard.Vcard vc = new Vcard();
            vc.Fullname = baseInfo1.tbName.Text;
            vc.Sex = baseInfo1.cbSex.Text;
            vc.Age = baseInfo1.cbAge.Text;
            // The combo texts carry a unit suffix, so "1990年", "3月" and "15日" read as 1990-03-15.
            // A date left unselected, or one that does not exist, is not sent.
            DateTime birthday;
            if (DateTime.TryParseExact(baseInfo1.cbBirYear.Text + baseInfo1.cbBirthMon.Text + baseInfo1.cbBirthDay.Text, "yyyy年M月d日", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out birthday))
                vc.Birthday = birthday;
            vc.Zodiac = baseInfo1.cbZodiac.Text;
            vc.Constellation = baseInfo1.cbConstellation.Text;
            vc.BloodType = baseInfo1.cbBloodtype.Text;
            vc.Country = baseInfo1.cbCountry.Text;
            vc.Province = baseInfo1.cbProvince.Text;
            vc.City = baseInfo1.cbCity.Text;
            vc.BasicsSet = baseInfo1.BaseSet;

            vc.PMobile = contact1.tbPMobile.Text;
            vc.PTel = contact1.tbPTel.Text;
            vc.PEmail = contact1.tbPEmail.Text;
            vc.FamilyCode = contact1.tbFimalyCode.Text;
            vc.HomeAddress = contact1.tbHomeAddress.Text;
            vc.PersonlHomePage = contact1.tbPersonalHomePage.Text;
            vc.Collegegraduate = contact1.tbCollegeGraduate.Text;
            vc.ContactSet = contact1.ContectSet;

            vc.Post = jobInfo1.cbPost.Text;
            vc.Department = jobInfo1.tbDepartment.Text;
            vc.Job = jobInfo1.tbJob.Text;
            vc.CompanyName = jobInfo1.tbCompanyInfo.Text;
            vc.CStreetAddress = jobInfo1.tbStreatsAddress.Text;
            vc.Trade = jobInfo1.cbTrade.Text;
            vc.CMobile = jobInfo1.tbCMobile.Text;
            vc.CFax = jobInfo1.tbFax.Text;
            jobInfo1.cbPost.Text = vc.Post;
            vc.CPost = jobInfo1.tbCPost.Text;
            vc.CEmail = jobInfo1.tbCEmail.Text;
            vc.CHtp = jobInfo1.tbCHtp.Text;
            vc.JobSet = jobInfo1.JobSet;

            vc.Remark = remark1.tbRemark.Text;
            vc.SigNatures = tbSig.Text;

            vc.UName = this.UserName;
            // The card value read in VcardResult goes back unchanged. If no card was loaded, it is
            // still an empty string.
            vc.Value = UserId;

            agsXMPP.protocol.iq.vcard.VcardIq vCardIq = new VcardIq(IqType.set, _connection.MyJID);
        
            
            packetId = vCardIq.Id;
            vCardIq.Type = IqType.set;
            vCardIq.Vcard = vc;
            if (_connection.IqGrabber != null)
                _connection.IqGrabber.Remove(packetId);
            _connection.IqGrabber.SendIq(vCardIq, UpdateVcardResult, null);
        }

        //设置个人说明后，企业片名页面同步
        private void UpdateVcardResult(object sender, agsXMPP.protocol.client.IQ iq, object data)
        {

            if (this.InvokeRequired)
            {
                // This is a worker thread so delegate the task.
                this.BeginInvoke(new IqCB(UpdateVcardResult), new object[] { sender, iq, data });
            }
            else
            {

                // This is the UI thread so perform the task.
                if (iq.Type == IqType.result)
                {
                    isAdd = false;
                    config.SigText = tbSig.Text;
                    if (ClassName.SystemManage != -1)
                    {
                        // Sends APP_WPARAM_ACTIVE to the stored handle, the same message this
                        // form's WndProc answers by restoring and activating itself.
                        Win32.SendMessage((IntPtr)ClassName.SystemManage, Windows.APP_WPARAM_ACTIVE, 0, 10);
                    }
                    #region “ 图像转换 ”
                    if (!string.IsNullOrEmpty(baseInfo1.cbSex.Text))
                    {
                        // Any sex text containing "男" selects the lIcon set, and any other
                        // non-empty text selects hIcon. An empty sex also gets lIcon.
                        if (baseInfo1.cbSex.Text.Contains("男"))
                        {
                            CC.UI.Shared.IsIcon = true;
                            FormAccess.defultIconGif = "CC.UI.Resources.From.lIcon.gif";
                            FormAccess.defaultIcon = "licon.ico";
                        }
                        else
                        {
                            CC.UI.Shared.IsIcon = false;
                            FormAccess.defultIconGif = "CC.UI.Resources.From.hIcon.gif";
                            FormAccess.defaultIcon = "hicon.ico";
                        }
                    }
                    else
                    {
                        CC.UI.Shared.IsIcon = true;
                        FormAccess.defultIconGif = "CC.UI.Resources.From.lIcon.gif";
                        FormAccess.defaultIcon = "licon.ico";
                    }
                    #endregion
                    #region “ 设置主面板Tip ”
                    // The main window is looked up first through the handle stored in
                    // ClassName.Default, and FormAccess.defaultFrom is used only if no control is
                    // found for that handle. Either way, the signature label shows the text cut by
                    // CutString to 25, or is hidden when config.IsSig is off.
                    if (Control.FromHandle((System.IntPtr)ClassName.Default) != null)
                    {
                        if (config.IsSig)
                        {
                            ((CC.frmDefault)Control.FromHandle((System.IntPtr)ClassName.Default)).lblSig.Text = Web.Common.StringUtil.CutString(tbSig.Text, 25, true);
                            ((CC.frmDefault)Control.FromHandle((System.IntPtr)ClassName.Default)).SetSigTip(tbSig.Text);
                            ((CC.frmDefault)Control.FromHandle((System.IntPtr)ClassName.Default)).lblSig.Visible = true;
                        }
                        else
                        {
                            ((CC.frmDefault)Control.FromHandle((System.IntPtr)ClassName.Default)).lblSig.Visible = false;
                        }
                        ((CC.frmDefault)Control.FromHandle((System.IntPtr)ClassName.Default)).SetIcon();
                        ((CC.frmDefault)Control.FromHandle((System.IntPtr)ClassName.Default)).GetNotiIcon();
                    }
                    else if (FormAccess.defaultFrom != null)
                    {
                        if (config.IsSig)
                        {
                            FormAccess.defaultFrom.lblSig.Text = Web.Common.StringUtil.CutString(tbSig.Text, 25, true);
                            FormAccess.defaultFrom.SetSigTip(tbSig.Text);
                            FormAccess.defaultFrom.lblSig.Visible = true;
                        }
                        else
                        {
                            FormAccess.defaultFrom.lblSig.Visible = false;
                        }
                        FormAccess.defaultFrom.SetIcon();
                        FormAccess.defaultFrom.GetNotiIcon();
                    } 
                    #endregion
                    if (isOk)
                        this.Close();
                }
                else
                {
                    // An error reply: the edits count as unsent again, Apply is enabled, and
                    // neither Apply nor OK waits for this save any more.
                    isAdd = false;
                    isOk = false;
                    isUpdate = true;
                    IsUpdate = "1";
                    CC.msgbox.MessageBox msg = new CC.msgbox.MessageBox("保存失败!");
                    msg.ShowDialog();
                }
            }

        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        //按确定按钮
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The close depends on what is pending. With unsaved edits, the card is sent and the
            // reply closes the form. With an Apply save still pending, the form waits for that
            // reply. Otherwise it closes at once. For example, after Apply, isUpdate is false and
            // Apply is disabled, so OK takes the isAdd branch.
            if (FormAccess.xmlConn.XmppConnectionState != XmppConnectionState.SessionStarted)
            {
                CC.msgbox.MessageBox msg = new CC.msgbox.MessageBox("请您先登录服务器!");
                msg.ShowDialog();
                return;
            }

            if (btnApply.Enabled || isUpdate)
            {
                isOk = true;
                Bind();
            }
            else
            {
                if (isAdd)
                {
                    isOk = true;
                    return;
                }
                this.Close();
            }

       
        }

        /// <summary>
        /// 个性签名的更新
        /// </summary>
        private void tbSig_TextChanged(object sender, EventArgs e)
        {
            // Any change to the signature, including the one made while loading the card, counts
            // as an unsaved edit.
            IsUpdate = "1";
            isUpdate = true;
        }

        private void lblUpdateHeader_Click(object sender, EventArgs e)
        {
            // A single header dialog is reused while it exists and is not disposed. A new one is
            // made only after the old one has been closed.
            if(fhi == null || fhi.IsDisposed)
            {
                fhi = new frmHeaderImg(HearderNum, this.frmdefault, this);
            }
            fhi.Show();
        }

        /// <summary>
        /// APP_WPARAM_ACTIVE restores a minimized window and brings it forward. The message is
        /// still passed on to the base handler, like every other message.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            switch (m.Msg)
            {
                case Windows.APP_WPARAM_ACTIVE:
                    {
                        if (this.WindowState == FormWindowState.Minimized)
                            WindowState = FormWindowState.Normal;
                        this.Show();
                        this.Activate();
                        break;
                    }
                default:
                    break;
            }
            base.WndProc(ref m);
        }

    }
}
