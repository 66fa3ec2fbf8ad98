/*
 * Declares part of the main form: a static idle counter, and a message filter that resets that
 * counter when the user clicks, presses a key or moves a window. It also declares delegate
 * signatures for XMPP roster, message and presence callbacks and for other asynchronous callbacks.
 * UserObj is a plain holder of a user's name, avatar and id.
 */
using System.Net.Mail;
using System.Net.Sockets;
using System.Web.Services;
using System.Windows.Forms;
using System.CodeDom.Compiler;
using CC.UI.Forms;
using CC.code;
/*消息引入*/
using agsXMPP;
using agsXMPP.net;
using agsXMPP.Xml;
using agsXMPP.Xml.Dom;
using agsXMPP.protocol;
using agsXMPP.protocol.client;
using System.IO.Pipes;
using IMLibrary;
using CC;
using agsXMPP.protocol.iq.vcard;
using CC.UI.Controls;
using CC.Common;
using CC.UI;
using Web.Common;
using System.Data.OleDb;
using CC.control;

namespace CC
{
    public partial class frmDefault : ParentDefault
    {
        private static bool isOpenCCWin = false;
        /// <summary>
        /// Static so the nested filter, which holds no form reference, can reset it.
        /// </summary>
        static int iTimeLen = 0;

        /// <summary>
        /// Sees messages only once registered with Application.AddMessageFilter, and observes input
        /// without consuming it.
        /// </summary>
        internal class LockMessager : IMessageFilter
        {
            public bool PreFilterMessage(ref System.Windows.Forms.Message m)
            {
                // Win32 codes for left button down, key down, right button down, middle button
                // down and window moving.
                if (m.Msg == 0x201 || m.Msg == 0x100 || m.Msg == 0x204 || m.Msg == 0x207 || m.Msg == 0x216)
                {
                    if (m.Msg == 0x201 || m.Msg == 0x204 || m.Msg == 0x207)
                    {
                    }

                    iTimeLen = 0;
                }

                // Returning false lets each message continue to its target, so input is never
                // blocked here.
                return false;
            }
        }
        #region 声明
        /// <summary>
        /// Signatures matching the agsXMPP roster, message and presence event arguments.
        /// </summary>
        private delegate void DeleRosterItem(object sender, agsXMPP.protocol.iq.roster.RosterItem item);
        private delegate void DeleteSetRosterItem(agsXMPP.protocol.iq.roster.RosterItem[] items);
        private delegate void OnMessageDelegate(object sender, agsXMPP.protocol.client.Message msg);
        private delegate void OnPresenceDelegate(object sender, Presence pres);
        private delegate void DeleRosterItems(agsXMPP.protocol.iq.roster.RosterItem[] items);

        private delegate void UpdateCC(); /*自动更新回调函数原型*/
        public delegate void AnsyFsmIn(frmSendMessage fsm);/*消息卡异步回调函数原型*/
        public delegate void AnsyFgsmIn(frmGroupSendMsg fsm);//群消息/*群消息卡异步回调函数原型*/

        public delegate void AnyFrnDetailsHide();

        public delegate void openContent();//聊天记录

        private delegate void DeleteIsConnect();
        public delegate void AnsyPicImage(MyPicture pic);	            //传输图片的回调函数
        #endregion
    }

    /// <summary>
    /// The constructor stores the values as given without checks, and each property reads and
    /// writes its field directly.
    /// </summary>
    public class UserObj
    {

        //用户姓名
        string userName;
        //头像、
        string header;
        //用户id
        string userid;
        public UserObj(string username, string header, string userid)
        {
            this.userName = username;
            this.header = header;
            this.userid = userid;

        }

        /// <summary>
        /// 用户姓名
        /// </summary>
        public string UserName
        {
            get { return userName; }
            set { userName = value; }
        }

        /// <summary>
        /// 头像
        /// </summary>
        public string Header
        {
            get { return header; }
            set { header = value; }
        }

        /// <summary>
        /// 用户id
        /// </summary>
        public string UserId
        {
            get { return userid; }
            set { userid = value; }
        }
    }
}
