using System;
using System.Data;
using System.IO;

namespace CC.Common
{
    /// <summary>
    /// The local friend table: strangers (group 82) and recent contacts (group 83).
    /// </summary>
    public class friend
    {
        private string connstr = "";
        private string source = "sqlite";

        public friend(string connstr, string userName)
        {
            this.connstr = Path.Combine(connstr, "Users", userName, "msg.db");
        }

        /// <summary>
        /// Runs at every roster start. The strangers (82) and recent contacts (83), which the client
        /// writes itself, stay for the next login, as group.del keeps the stranger group.
        /// </summary>
        public void del()
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;
            Pols.Data.ExecuteNonQuery("delete from friend where groupid not in ('82','83')");
        }

        /// <summary>
        /// Keeps the user in the group once, as its newest row.
        /// </summary>
        public void Save(string groupId, string userId, string friendName, string headerNum)
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;
            string[,] param = new string[,] {
                { "@groupid", groupId },
                { "@userid", userId },
                { "@friendname", friendName },
                { "@headernum", headerNum } };
            Pols.Data.ExecuteNonQuery("delete from friend where groupid=@groupid and friendname=@friendname", param);
            Pols.Data.ExecuteNonQuery("insert into friend(friendid,friendname,headernum,userid,online,groupid) values(@userid,@friendname,@headernum,@userid,'1',@groupid)", param);
        }

        public void del(string groupId, string userId)
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;
            Pols.Data.ExecuteNonQuery("delete from friend where groupid=@groupid and userid=@userid",
                new string[,] { { "@groupid", groupId }, { "@userid", userId } });
        }

        /// <summary>
        /// The newest top rows of a group.
        /// </summary>
        public DataSet select(int groupId, int top)
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;
            return Pols.Data.ExecuteDataSet("select * from friend where groupid=@groupid order by id desc limit @top",
                new string[,] { { "@groupid", groupId.ToString() }, { "@top", top.ToString() } });
        }

        public void updateOnLine(string userName, string status)
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;
            Pols.Data.ExecuteNonQuery("update friend set online=@online where friendname=@friendname",
                new string[,] { { "@online", status }, { "@friendname", userName } });
        }
    }
}
