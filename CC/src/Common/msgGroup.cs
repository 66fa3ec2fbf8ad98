/*
 * Keeps one row per group in the user's msg.db. The caller fills the properties and Save upserts
 * them by GId, while del removes a group by its id.
 */
using System;
using System.Data;
using System.IO;

namespace CC.Common
{
    /// <summary>
    /// The local list of the user's groups, one row per GId.
    /// </summary>
    public class msgGroup
    {
        private string connstr = "";
        private string source = "sqlite";

        public msgGroup(string connstr, string userName)
        {
            this.connstr = Path.Combine(connstr, "Users", userName, "msg.db");
        }

        public string GId { get; set; }

        public string GName { get; set; }

        public string GType { get; set; }

        public string OId { get; set; }

        public string AddTime { get; set; }

        public void Save()
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;
            string[,] param = new string[,] {
                { "@GId", GId },
                { "@GName", GName },
                { "@GType", GType },
                { "@OId", OId },
                { "@AddTime", AddTime } };
            // An update that matches no GId falls through to the insert. Saving the same group
            // twice therefore leaves one row holding the later name, type, OId and AddTime.
            if (Pols.Data.ExecuteNonQuery("update msgGroup set GName=@GName,GType=@GType,OId=@OId,AddTime=@AddTime where GId=@GId", param) == 0)
                Pols.Data.ExecuteNonQuery("insert into msgGroup(GId,GName,GType,OId,AddTime) values(@GId,@GName,@GType,@OId,@AddTime)", param);
        }

        public void del(string gid)
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;
            // Uses the id passed in and ignores the GId property, so no loaded instance is needed
            // to delete a group.
            Pols.Data.ExecuteNonQuery("delete from msgGroup where GId=@GId", new string[,] { { "@GId", gid } });
        }
    }
}
