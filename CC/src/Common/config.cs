/*
 * Holds the signed-in user's chat-client settings in static fields and moves them between memory
 * and that user's own SQLite database. Get and Save both call Link first, which points CLink at
 * the user's msg.db, so ConnStr and UserName must be set before either runs. Get copies the config
 * row into the fields, and Save writes all of them back in one parameterized update, storing
 * booleans as "1"/"0" and hotkeys as integer key codes. The three page-specific save methods all
 * call Save.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;

namespace CC.Common
{
    /// <summary>
    /// The signed-in user's settings, kept in the one row of the config table of
    /// ConnStr/Users/UserName/msg.db. The values below hold until Get() reads the user's own.
    /// </summary>
    public static class config
    {
        /// <summary>
        /// Base folder for the per-user databases; Link joins it with "Users", UserName and
        /// "msg.db".
        /// </summary>
        public static string ConnStr;
        public static string UserName;

        public static bool IsTop = false;
        public static bool IsShowIcon = true;
        public static bool IsHide = false;
        public static bool IsLock = false;
        public static int minute = 10;
        /// <summary>
        /// Get and Save neither read nor write IsSig or SigText, so these two keep their values
        /// only in memory.
        /// </summary>
        public static bool IsSig = false;
        public static string SigText = "";
        public static string MsgKeyStr = "";
        /// <summary>
        /// Stored as the integer value of the Keys enum, so the default Keys.None is written as 0.
        /// </summary>
        public static Keys MsgKey = Keys.None;
        public static string CutKeyStr = "";
        public static Keys CutKey = Keys.None;
        public static bool Shortcut = false;
        public static bool IsSound = true;
        public static bool IsNowWinSound = false;
        public static int RemindMode = 0;
        public static bool IsChatWin = true;
        public static int ChatWinCount = 10;
        public static bool IsAutoMsg = false;
        public static string AutoMsgTitle = "";
        public static bool IsMap = false;
        public static int StrangerCount = 20;
        public static int RecentCount = 20;
        public static bool IsSaveLog = true;
        public static bool LogOut = true;

        // Settings pages changed since the last save (in memory only).
        public static bool IsRoutine, IsGeneral, IsUpdateOnLineStatus, IsMsgLog, IsAutoReplay,
            IsSignaturess, IsHotKey, IsAntiDsiturb, IsShield, IsReminder;

        /// <summary>
        /// Reads Rows[0], so an empty config table throws. A DBNull column makes Convert.ToBoolean
        /// or Convert.ToInt32 throw, while the string columns become "" through ToString().
        /// </summary>
        public static void Get()
        {
            Link();
            DataRow row = Pols.Data.ExecuteDataSet("select * from config").Tables[0].Rows[0];
            IsTop = Convert.ToBoolean(row["IsTop"]);
            IsShowIcon = Convert.ToBoolean(row["IsShowIcon"]);
            IsHide = Convert.ToBoolean(row["IsHide"]);
            IsLock = Convert.ToBoolean(row["IsLock"]);
            minute = Convert.ToInt32(row["minute"]);
            MsgKeyStr = row["MsgKeyStr"].ToString();
            // Any stored integer is cast as it stands, with no check that it names a defined Keys
            // member.
            MsgKey = (Keys)Convert.ToInt32(row["MsgKey"]);
            CutKeyStr = row["CutKeyStr"].ToString();
            CutKey = (Keys)Convert.ToInt32(row["CutKey"]);
            Shortcut = Convert.ToBoolean(row["Shortcut"]);
            IsSound = Convert.ToBoolean(row["IsSound"]);
            IsNowWinSound = Convert.ToBoolean(row["IsNowWinSound"]);
            RemindMode = Convert.ToInt32(row["RemindMode"]);
            IsChatWin = Convert.ToBoolean(row["IsChatWin"]);
            ChatWinCount = Convert.ToInt32(row["ChatWinCount"]);
            IsAutoMsg = Convert.ToBoolean(row["IsAutoMsg"]);
            AutoMsgTitle = row["AutoMsgTitle"].ToString();
            IsMap = Convert.ToBoolean(row["IsMap"]);
            StrangerCount = Convert.ToInt32(row["StrangerCount"]);
            RecentCount = Convert.ToInt32(row["RecentCount"]);
            IsSaveLog = Convert.ToBoolean(row["IsSaveLog"]);
            LogOut = Convert.ToBoolean(row["LogOut"]);
        }

        /// <summary>
        /// Writes every stored setting.
        /// </summary>
        public static void Save()
        {
            Link();
            // The update has no where clause, so it changes every row, which fits the one-row
            // table. Parameters go as name/value string pairs, one pair per row of the 2D array.
            Pols.Data.ExecuteNonQuery("update config set IsTop=@IsTop,IsShowIcon=@IsShowIcon,IsHide=@IsHide,IsLock=@IsLock,minute=@minute,"
                + "MsgKeyStr=@MsgKeyStr,MsgKey=@MsgKey,CutKeyStr=@CutKeyStr,CutKey=@CutKey,Shortcut=@Shortcut,IsSound=@IsSound,"
                + "IsNowWinSound=@IsNowWinSound,RemindMode=@RemindMode,IsChatWin=@IsChatWin,ChatWinCount=@ChatWinCount,IsAutoMsg=@IsAutoMsg,"
                + "AutoMsgTitle=@AutoMsgTitle,IsMap=@IsMap,StrangerCount=@StrangerCount,RecentCount=@RecentCount,IsSaveLog=@IsSaveLog,LogOut=@LogOut",
                new string[,] {
                    { "@IsTop", Flag(IsTop) },
                    { "@IsShowIcon", Flag(IsShowIcon) },
                    { "@IsHide", Flag(IsHide) },
                    { "@IsLock", Flag(IsLock) },
                    { "@minute", minute.ToString() },
                    { "@MsgKeyStr", MsgKeyStr },
                    { "@MsgKey", ((int)MsgKey).ToString() },
                    { "@CutKeyStr", CutKeyStr },
                    { "@CutKey", ((int)CutKey).ToString() },
                    { "@Shortcut", Flag(Shortcut) },
                    { "@IsSound", Flag(IsSound) },
                    { "@IsNowWinSound", Flag(IsNowWinSound) },
                    { "@RemindMode", RemindMode.ToString() },
                    { "@IsChatWin", Flag(IsChatWin) },
                    { "@ChatWinCount", ChatWinCount.ToString() },
                    { "@IsAutoMsg", Flag(IsAutoMsg) },
                    { "@AutoMsgTitle", AutoMsgTitle },
                    { "@IsMap", Flag(IsMap) },
                    { "@StrangerCount", StrangerCount.ToString() },
                    { "@RecentCount", RecentCount.ToString() },
                    { "@IsSaveLog", Flag(IsSaveLog) },
                    { "@LogOut", Flag(LogOut) } });
        }

        /// <summary>
        /// Writes every setting, not only the general page, because it just calls Save, as do
        /// SaveRemind and SaveEnter.
        /// </summary>
        public static void SaveGeneral()
        {
            Save();
        }

        public static void SaveRemind()
        {
            Save();
        }

        public static void SaveEnter()
        {
            Save();
        }

        /// <summary>
        /// Writes true as "1" and false as "0", the same form Get reads back with
        /// Convert.ToBoolean.
        /// </summary>
        private static string Flag(bool value)
        {
            return value ? "1" : "0";
        }

        private static void Link()
        {
            CLink.Source = "Data Source=" + Path.Combine(ConnStr, "Users", UserName, "msg.db");
            CLink.SourceProviderName = "sqlite";
        }
    }
}
