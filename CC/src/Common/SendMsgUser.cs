/*
 * Writes one friend row into the user's own msg.db under Users/userName in the given folder. The
 * caller sets the properties first, and Save then upserts the row keyed on friendName.
 */
using System;
using System.Data;
using System.IO;

namespace CC.Common
{
    /// <summary>
    /// A roster entry saved into the local friend list (the msgFriend table), one row per name.
    /// </summary>
    public class SendMsgUser
    {
        private string connstr = "";
        private string source = "sqlite";

        public SendMsgUser(string connstr, string userName)
        {
            // Each user name gets its own database file, so rows from different accounts on one
            // machine never share a table.
            this.connstr = Path.Combine(connstr, "Users", userName, "msg.db");
        }

        public string GroupId { get; set; }

        public string GroupName { get; set; }

        public string friendName { get; set; }

        public string FriendId { get; set; }

        public void Save()
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;
            string[,] param = new string[,] {
                { "@fid", FriendId },
                { "@fname", friendName },
                { "@groupid", GroupId },
                { "@groupname", GroupName } };
            // The update runs first, and the row is inserted only when the update reports no row
            // changed. A friend saved twice therefore keeps one row, holding the newer fid and
            // group.
            if (Pols.Data.ExecuteNonQuery("update msgFriend set fid=@fid,groupid=@groupid,groupname=@groupname where fname=@fname", param) == 0)
                Pols.Data.ExecuteNonQuery("insert into msgFriend(fid,fname,groupid,groupname) values(@fid,@fname,@groupid,@groupname)", param);
        }
    }
}
