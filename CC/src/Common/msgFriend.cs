/*
 * Reads and edits the user's friend rows in their own msg.db, the same table that SendMsgUser
 * fills. Every change is matched by the friend's name (fname), not by the id. The single-column
 * setters all go through Update, which first points the shared connection at this database.
 */
using System;
using System.Data;
using System.IO;

namespace CC.Common
{
    /// <summary>
    /// The local copy of the friend list (written by SendMsgUser); presence goes to its names.
    /// Group "81" is the blacklist.
    /// </summary>
    public class msgFriend
    {
        private string connstr = "";
        private string source = "sqlite";

        public msgFriend(string connstr, string userName)
        {
            this.connstr = Path.Combine(connstr, "Users", userName, "msg.db");
        }

        /// <summary>
        /// The friends on the blacklist, or (false) all the others; column fname.
        /// </summary>
        public DataSet select(bool black)
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;
            // ifnull is needed because groupid<>'81' is null when groupid is null, which would
            // drop friends with no group from the non-blacklist list.
            string sql = black ? "select * from msgFriend where groupid='81'" : "select * from msgFriend where ifnull(groupid,'')<>'81'";
            return Pols.Data.ExecuteDataSet(sql);
        }

        public void updateOnLine(string userName, string status)
        {
            Update("update msgFriend set online=@value where fname=@fname", userName, status);
        }

        public void UpdateHeader(string userName, string header)
        {
            Update("update msgFriend set header=@value where fname=@fname", userName, header);
        }

        public void updateGroup(string userName, string groupId)
        {
            // Setting the group to "81" moves the friend onto the list that select(true) returns.
            Update("update msgFriend set groupid=@value where fname=@fname", userName, groupId);
        }

        public void delFriend(string userName)
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;
            // A name with no row leaves the table unchanged.
            Pols.Data.ExecuteNonQuery("delete from msgFriend where fname=@fname", new string[,] { { "@fname", userName } });
        }

        private void Update(string sql, string userName, string value)
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;
            Pols.Data.ExecuteNonQuery(sql, new string[,] { { "@fname", userName }, { "@value", value } });
        }
    }
}
