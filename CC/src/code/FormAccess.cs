using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using agsXMPP;
using agsXMPP.image;
using agsXMPP.protocol.iq.auth;
using agsXMPP.ui.roster;
using CC.Common;

namespace CC.code
{
    /// <summary>
    /// What the windows share: the session, the lists of friends and unread messages, the avatar
    /// images, and the server's address read from config/ini.config beside the program.
    /// </summary>
    public static class FormAccess
    {
        public static XmppClientConnection xmlConn;
        /// <summary>
        /// The signed-in user's profile; an empty one before login.
        /// </summary>
        public static Auth auth = new Auth();
        public static FileClientConnection clientScoket;

        /// <summary>
        /// User name (or group id) → RosterItem.
        /// </summary>
        public static Hashtable FriendList = new Hashtable();
        /// <summary>
        /// User name → RosterItem of the friends online now.
        /// </summary>
        public static Hashtable onLineUser = new Hashtable();
        /// <summary>
        /// The unread messages: sender name, "&lt;group id&gt;|group" or a GUID → Message.
        /// </summary>
        public static Dictionary<string, object> NoReadMsg = new Dictionary<string, object>();
        public static List<TipMusic> listTM = new List<TipMusic>();
        public static List<AutoReplay> listAutoReplay = new List<AutoReplay>();

        public static ImageList imgList = new ImageList();
        public static List<Image> ImageListFace = new List<Image>();
        public static Font MsgFont;
        /// <summary>
        /// Enter sends (else Ctrl+Enter).
        /// </summary>
        public static bool IsEnter = true;
        /// <summary>
        /// The server's clock, taken at start and advanced each second.
        /// </summary>
        public static DateTime LogTime;
        public static string showMsgUName;
        public static frmDefault defaultFrom;
        public static frmSendMessage frmSM;
        /// <summary>
        /// The tray icon file in icon/, and the matching window icon resource.
        /// </summary>
        public static string defaultIcon = "licon.ico";
        public static string defultIconGif = "CC.UI.Resources.From.lIcon.gif";
        public static bool isLeave;
        public static RosterNode node;
        public static RosterNode priNode;
        public static System.Windows.Forms.Timer time;
        public static Control control;

        public static string ServerIp;
        public static int ServicePort;
        public static int FilePort;
        /// <summary>
        /// Base addresses of the web pages, without a trailing '/'.
        /// </summary>
        public static string WebUrl;
        public static string MemberUrl;
        public static string TimeServerUrl;
        /// <summary>
        /// The trade site's sign-in host and its member host, used by the scheduled repost.
        /// </summary>
        public static string TradeUrl;
        public static string MyTradeUrl;

        static FormAccess()
        {
            Dictionary<string, string> ini = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "ini.config")))
            {
                int i = line.IndexOf('=');
                if (i > 0 && !line.StartsWith("#"))
                    ini[line.Substring(0, i).Trim()] = line.Substring(i + 1).Trim();
            }
            ServerIp = ini["ServerIp"];
            ServicePort = Convert.ToInt32(ini["ServicePort"]);
            FilePort = Convert.ToInt32(ini["FilePort"]);
            WebUrl = ini["WebUrl"];
            MemberUrl = ini["MemberUrl"];
            TimeServerUrl = ini["TimeServerUrl"];
            TradeUrl = ini["TradeUrl"];
            MyTradeUrl = ini["MyTradeUrl"];
        }

        private static HotKeys hotKeys;

        /// <summary>
        /// Makes the key, with the modifiers named in keyText ("CtrlAltZ"), send WM_HOTKEY (786)
        /// with wParam id to the window whenever it is pressed in a window of the program.
        /// </summary>
        public static void RegisterKey(string keyText, int id, Keys key, IntPtr hWnd)
        {
            Keys keys = key;
            if (keyText.Contains("Ctrl"))
                keys |= Keys.Control;
            if (keyText.Contains("Alt"))
                keys |= Keys.Alt;
            if (keyText.Contains("Shift"))
                keys |= Keys.Shift;
            if (hotKeys == null)
            {
                hotKeys = new HotKeys();
                Application.AddMessageFilter(hotKeys);
            }
            hotKeys.Registered[id] = new KeyValuePair<Keys, IntPtr>(keys, hWnd);
        }

        private class HotKeys : IMessageFilter
        {
            public readonly Dictionary<int, KeyValuePair<Keys, IntPtr>> Registered = new Dictionary<int, KeyValuePair<Keys, IntPtr>>();

            public bool PreFilterMessage(ref Message m)
            {
                // WM_KEYDOWN, and WM_SYSKEYDOWN when Alt is held
                if (m.Msg != 0x100 && m.Msg != 0x104)
                    return false;
                Keys pressed = ((Keys)m.WParam.ToInt32() & Keys.KeyCode) | Control.ModifierKeys;
                foreach (KeyValuePair<int, KeyValuePair<Keys, IntPtr>> hotKey in Registered)
                {
                    if (hotKey.Value.Key == pressed)
                    {
                        Win32.SendMessage(hotKey.Value.Value, 786, hotKey.Key, 0);
                        return true;
                    }
                }
                return false;
            }
        }
    }
}
