/*
 * A profile editor control: Bind fills the age, year, month and province lists; ShowDetail asks
 * the server for a user's vCard, and VcardResult copies its fields into the controls. Selection
 * handlers derive one field from another. Age picks the birth year, the year picks the zodiac and
 * rebuilds the day list, month and day pick the constellation, and the province refills the city
 * list. Every change, by the user or by code, raises setApplyctrlEnable. The public combo boxes
 * and BaseSet expose the edited values to other code.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CC.Common;
using agsXMPP.protocol.iq.vcard;
using agsXMPP;
using CC.code;
using agsXMPP.protocol.client;
using CC.UI.Misc;
using System.Data;
using agsXMPP.protocol.Base;

namespace CC.Personal.control
{
    public partial class BaseInfo : UserControl
    {
        /// <summary>
        /// Raised, with no arguments, after a change to the name, a list or the privacy choice,
        /// including changes made by VcardResult and by the handlers that derive one field from
        /// another, so loading one card can raise it many times.
        /// </summary>
        public delegate void SetApplyCtrlEnable();
        public event SetApplyCtrlEnable setApplyctrlEnable;

        /// <summary>
        /// Built from the application's startup path; supplies the province and city tables used by
        /// Bind and the province handler.
        /// </summary>
        private Country country;
        private string UserName;
        private XmppClientConnection _connection;

        /// <summary>
        /// Empty until the first ShowDetail.
        /// </summary>
        private string packetId = "";
        public BaseInfo()
        {
            InitializeComponent();
            country = new Country(Application.StartupPath);
        }
        /// <summary>
        /// Must run before a card arrives: VcardResult selects year, month and day by index into
        /// the lists built here. Index i of cbAge holds age i and index i of cbBirYear holds the
        /// year i years before now, so the two lists stay aligned. Only the province list is
        /// cleared first; the other lists are appended to.
        /// </summary>
        public void Bind()
        {
            for (int i = 0; i < 120; i++)
            {
                cbAge.Items.Add(i);
                cbBirYear.Items.Add(DateTime.Now.AddYears(-i).Year + "年");
            }
            for (int i = 1; i < 13; i++)
            {
                cbBirthMon.Items.Add(i + "月");
            }

            cbCountry.SelectedIndex = 0;

            DataTable dt = country.getProvide();
            cbProvince.Items.Clear();
            foreach (DataRow dr in dt.Rows)
            {
                // Each province item keeps its code beside its name; the province handler reads
                // the code back through itemEx.Value to look up cities.
                cbProvince.Items.Add(new itemEx(dr["code"].ToString(), dr["name"].ToString()));
            }
        }

        /// <summary>
        /// Asks the server for the bare JID's vCard and returns at once; VcardResult fills the
        /// fields later. The control is shown only while FormAccess.isLeave is false and the
        /// control is not disposed.
        /// </summary>
        public void ShowDetail(Jid jid, XmppClientConnection con)
        {
            this.UserName = jid.User;
            this._connection = con;
            VcardIq vi = new VcardIq(IqType.get, new Jid(jid.Bare));
            // The id of the last request is kept so that its callback, if still registered, is
            // dropped before sending.
            if (_connection.IqGrabber != null)
                _connection.IqGrabber.Remove(packetId);
            packetId = vi.Id;
            vi.Type = IqType.get;
            _connection.IqGrabber.SendIq(vi, new IqCB(VcardResult), null);
            if (!FormAccess.isLeave)
                if (!this.IsDisposed)
                    this.Show();

        }
        private void VcardResult(object sender, IQ iq, object data)
        {
            // The reply may arrive off the UI thread; BeginInvoke requeues the same call on the
            // control's thread, and the current call returns.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new IqCB(VcardResult), new object[] { sender, iq, data });
                return;
            }
            // Replies of any other type, and a result without a vCard, leave the fields unchanged.
            // Any exception while filling them is caught and dropped, so the form can be left
            // partly filled.
            if (iq.Type == IqType.result)
            {
                try
                {
                    Vcard vc = iq.Vcard;
                    if (vc != null)
                    {
                        tbName.Text = vc.Fullname;
                        cbSex.SelectedItem = vc.Sex;
                        cbAge.SelectedItem = vc.Age;
                        // Year, month and day must be set in this order. Setting the year index
                        // fires the zodiac derivation. Setting the month fires the handler that
                        // reads the selected year and rebuilds the day list, which is empty before
                        // that. Index n means the year n years before now, matching the list built
                        // in Bind. A card without a birthday (DateTime.MinValue) sets no date.
                        if (vc.Birthday != DateTime.MinValue)
                        {
                            // A birthday 30 years before the current year gives index 30, the item
                            // Bind built for that year.
                            cbBirYear.SelectedIndex = DateTime.Now.Year - vc.Birthday.Year;
                            cbBirthMon.SelectedIndex = vc.Birthday.Month - 1;
                            cbBirthDay.SelectedIndex = vc.Birthday.Day - 1;
                        }
                        cbZodiac.Text = vc.Zodiac;
                        cbConstellation.Text = vc.Constellation;
                        // The stored blood type is the item's text, such as "A型", as PersonalInfo
                        // saves it.
                        cbBloodtype.SelectedItem = vc.BloodType;
                        cbCountry.Text = vc.Country;
                        // The province is set before the city because, when this text selects a
                        // province, its handler refills cbCity, and the city text can only match
                        // items already in that list.
                        cbProvince.Text = vc.Province;
                        cbCity.Text = vc.City;
                        // Any value other than "0" or "1", null included, selects secrecy here,
                        // whereas the BaseSet setter falls back to full disclosure.
                        if (vc.BasicsSet == "0")
                        {
                            rbFulldisclosure.Checked = true;
                            rbOpenonlytoFriends.Checked = false;
                            rbSecrecy.Checked = false;
                        }
                        else if (vc.BasicsSet == "1")
                        {
                            rbFulldisclosure.Checked = false;
                            rbOpenonlytoFriends.Checked = true;
                            rbSecrecy.Checked = false;
                        }
                        else
                        {
                            rbFulldisclosure.Checked = false;
                            rbOpenonlytoFriends.Checked = false;
                            rbSecrecy.Checked = true;
                        }
                        this.Refresh();
                    }
                }
                catch (Exception)
                {
                }
            }
        }
        private string[] zodiac = new string[12] { "猴", "鸡", "狗", "猪", "鼠", "牛", "虎", "兔", "龙", "蛇", "马", "羊" };
        private int[] conste = new int[12] { 20, 19, 21, 21, 21, 22, 23, 23, 23, 23, 22, 22 };
        private void cbBirYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbBirYear.SelectedIndex < 0)
                return;
            // Items look like "1994年"; trimming the suffix leaves the number. The zodiac index is
            // (year - 4) % 12 + 1. For 2000, 1996 % 12 = 4, plus 1 gives 5, which is 龙 after the
            // blank item 0.
            int year = Convert.ToInt32(cbBirYear.Items[cbBirYear.SelectedIndex].ToString().Trim(new char[] { '年' }));
            cbZodiac.SelectedIndex = (year - 4) % 12 + 1;
            // The day list of a chosen month follows the year, so 29日 of February needs a leap year.
            if (cbBirthMon.SelectedIndex >= 0)
                cbBirthMon_SelectedIndexChanged(sender, e);
            if (setApplyctrlEnable != null)
            {
                setApplyctrlEnable();
            }
        }

        private void cbBirthMon_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The day list needs the year; the year handler builds it once a year is chosen.
            if (cbBirthMon.SelectedIndex < 0 || cbBirYear.SelectedIndex < 0)
                return;
            int year = Convert.ToInt32(cbBirYear.Items[cbBirYear.SelectedIndex].ToString().Trim(new char[] { '年' }));
            int mon = Convert.ToInt32(cbBirthMon.Items[cbBirthMon.SelectedIndex].ToString().Trim(new char[] { '月' }));
            // -1 marks that no day is chosen; the old day is read before the list is cleared so it
            // can be reselected afterwards.
            int dd = -1;
            if (cbBirthDay.SelectedIndex >= 0)
                dd = Convert.ToInt32(cbBirthDay.Items[cbBirthDay.SelectedIndex].ToString().Trim(new char[] { '日' }));
            cbBirthDay.Items.Clear();
            int n = DayCount(mon, year);
            for (int i = 1; i <= n; i++)
            {
                cbBirthDay.Items.Add(i + "日");
            }
            // A day the new month lacks falls back to day 1. For example, 31日 followed by April
            // (30 days) selects 1日, and 29日 with February of a non-leap year does the same.
            if (dd > n)
                dd = 1;
            if (dd != -1)
                cbBirthDay.SelectedIndex = dd - 1;
            cbConstellation.SelectedIndex = ConsteConvert(mon, dd);
            if (setApplyctrlEnable != null)
            {
                setApplyctrlEnable();
            }
        }
        /// <summary>
        /// Returns an index into cbConstellation, whose item 0 is blank. Example: March 10 gives 3
        /// (双鱼座), January 25 gives 2 (水瓶座). With no day chosen (-1), the test of the month
        /// itself passes, so month 5 gives 5.
        /// </summary>
        int ConsteConvert(int mon, int day)
        {
            if (mon < 1 || (mon == 1 && day <= 20))
                return 1;
            if (mon < 2 || (mon == 2 && day <= 19))
                return 2;
            if (mon < 3 || (mon == 3 && day <= 20))
                return 3;
            if (mon < 4 || (mon == 4 && day <= 20))
                return 4;
            if (mon < 5 || (mon == 5 && day <= 21))
                return 5;
            if (mon < 6 || (mon == 6 && day <= 21))
                return 6;
            if (mon < 7 || (mon == 7 && day <= 22))
                return 7;
            if (mon < 8 || (mon == 8 && day <= 23))
                return 8;
            if (mon < 9 || (mon == 9 && day <= 23))
                return 9;
            if (mon < 10 || (mon == 10 && day <= 23))
                return 10;
            if (mon < 11 || (mon == 11 && day <= 22))
                return 11;
            if (mon < 12 || (mon == 12 && day <= 21))
                return 12;
            return 1;
        }
        /// <summary>
        /// Gregorian month length. A year divisible by 4 is leap unless it is divisible by 100 but
        /// not by 400: 2000 gives 29 and 1900 gives 28. Any month outside 1 to 12 falls to the
        /// default 30.
        /// </summary>
        int DayCount(int mon, int year)
        {
            switch (mon)
            {
                case 1:
                case 3:
                case 5:
                case 7:
                case 8:
                case 10:
                case 12: return 31;
                case 2:
                    if ((year % 4 == 0) && ((year % 400 == 0) || (year % 100 != 0)))
                    {
                        return 29;
                    }
                    return 28;
                default: return 30;
            }
        }

        private void cbBirthDay_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Returns when nothing is selected, which is the state of the list after the month
            // handler empties it.
            if (cbBirthDay.SelectedIndex < 0)
                return;
            // The constellation comes from month and day together. For example, month 3 with day
            // 25 gives 4 (白羊座).
            int mon = Convert.ToInt32(cbBirthMon.Items[cbBirthMon.SelectedIndex].ToString().Trim(new char[] { '月' }));
            int day = Convert.ToInt32(cbBirthDay.Items[cbBirthDay.SelectedIndex].ToString().Trim(new char[] { '日' }));
            cbConstellation.SelectedIndex = ConsteConvert(mon, day);
            if (setApplyctrlEnable != null)
            {
                setApplyctrlEnable();
            }
        }

        private void cbAge_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbAge.SelectedIndex < 0)
                return;
            // Age index i and year index i name the same year, so picking an age selects that
            // year, and the year handler then sets the zodiac and rebuilds the day list.
            cbBirYear.SelectedIndex = cbAge.SelectedIndex;
            if (setApplyctrlEnable != null)
            {
                setApplyctrlEnable();
            }
        }

        private void cbProvince_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbProvince.SelectedIndex < 0)
                return;
            // Items come from Bind as itemEx; the stored code, not the shown name, is the key for
            // the city table. The city list is replaced, so an earlier city choice is lost.
            itemEx item = (itemEx)cbProvince.Items[cbProvince.SelectedIndex];
            DataTable dt = country.getCity(item.Value.ToString());
            cbCity.Items.Clear();
            foreach (DataRow dr in dt.Rows)
            {
                cbCity.Items.Add(new itemEx(dr["code"].ToString(), dr["name"].ToString()));
            }
            if (setApplyctrlEnable != null)
            {
                setApplyctrlEnable();
            }
        }
        /// <summary>
        /// The privacy choice as a code: "0" is full disclosure, "1" friends only, "2" secrecy.
        /// With no button checked the getter gives "0".
        /// </summary>
        public string BaseSet
        {
            get
            {
                if (rbFulldisclosure.Checked)
                    return "0";
                else if (rbOpenonlytoFriends.Checked)
                    return "1";
                else if (rbSecrecy.Checked)
                    return "2";
                else
                    return "0";
            }
            set
            {
                switch (value)
                {
                    case "0":
                        rbFulldisclosure.Checked = true;
                        rbOpenonlytoFriends.Checked = false;
                        rbSecrecy.Checked = false;
                        break;
                    case "1":
                        rbFulldisclosure.Checked = false;
                        rbOpenonlytoFriends.Checked = true;
                        rbSecrecy.Checked = false;
                        break;
                    case "2":
                        rbFulldisclosure.Checked = false;
                        rbOpenonlytoFriends.Checked = false;
                        rbSecrecy.Checked = true;
                        break;
                    default:
                        rbFulldisclosure.Checked = true;
                        rbOpenonlytoFriends.Checked = false;
                        rbSecrecy.Checked = false;
                        break;
                }
            }
        }

        /// <summary>
        /// This handler and the ones that follow only forward each change through
        /// setApplyctrlEnable.
        /// </summary>
        private void tbName_TextChanged(object sender, EventArgs e)
        {
            if (setApplyctrlEnable != null)
            {
                setApplyctrlEnable();
            }
        }

        private void cbSex_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (setApplyctrlEnable != null)
            {
                setApplyctrlEnable();
            }
        }

        private void cbZodiac_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (setApplyctrlEnable != null)
            {
                setApplyctrlEnable();
            }
        }

        private void cbConstellation_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (setApplyctrlEnable != null)
            {
                setApplyctrlEnable();
            }
        }

        private void cbBloodtype_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (setApplyctrlEnable != null)
            {
                setApplyctrlEnable();
            }
        }

        private void cbCountry_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (setApplyctrlEnable != null)
            {
                setApplyctrlEnable();
            }
        }

        private void cbCity_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (setApplyctrlEnable != null)
            {
                setApplyctrlEnable();
            }
        }

        /// <summary>
        /// Each privacy click sets all three buttons explicitly, so exactly one stays checked, and
        /// then raises the change event.
        /// </summary>
        private void rbFulldisclosure_Click(object sender, EventArgs e)
        {
            rbFulldisclosure.Checked = true;
            rbOpenonlytoFriends.Checked = false;
            rbSecrecy.Checked = false;
            if (setApplyctrlEnable != null)
            {
                setApplyctrlEnable();
            }
        }

        private void rbOpenonlytoFriends_Click(object sender, EventArgs e)
        {
            rbFulldisclosure.Checked = false;
            rbOpenonlytoFriends.Checked = true;
            rbSecrecy.Checked = false;
            if (setApplyctrlEnable != null)
            {
                setApplyctrlEnable();
            }
        }

        private void rbSecrecy_Click(object sender, EventArgs e)
        {
            rbFulldisclosure.Checked = false;
            rbOpenonlytoFriends.Checked = false;
            rbSecrecy.Checked = true;
            if (setApplyctrlEnable != null)
            {
                setApplyctrlEnable();
            }
        }
    }
}
