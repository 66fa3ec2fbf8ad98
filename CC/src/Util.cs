using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using agsXMPP;

namespace CC
{
    /// <summary>
    /// The open windows of the session, keyed by user name or group id.
    /// </summary>
    public static class Util
    {
        /// <summary>
        /// User name → handle (IntPtr) of the chat window.
        /// </summary>
        public static Hashtable ChatForms = new Hashtable();

        /// <summary>
        /// Group id → handle (IntPtr) of the group chat window.
        /// </summary>
        public static Hashtable GroupChatForms = new Hashtable();

        /// <summary>
        /// Group id → handle (IntPtr) of the group's details window.
        /// </summary>
        public static Hashtable GroupInfoForms = new Hashtable();

        /// <summary>
        /// User name → the profile window's handle, or (from a group window) the window itself.
        /// </summary>
        public static Hashtable PersonalForms = new Hashtable();

        /// <summary>
        /// Shown in place of a picture still on its way, and of one that cannot be read.
        /// </summary>
        public static Image imageWait = new Bitmap(16, 16);
        public static Image imageError = new Bitmap(16, 16);

        /// <summary>
        /// The welcome window has been shown in this run.
        /// </summary>
        public static bool isOpenWin = false;

        /// <summary>
        /// The server's search and proxy services found by discovery.
        /// </summary>
        public static class Services
        {
            public static List<Jid> Search = new List<Jid>();
            public static List<Jid> Proxy = new List<Jid>();
        }
    }
}
