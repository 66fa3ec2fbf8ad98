/*
 * Stores and reads auto-reply rows in a per-user SQLite msg.db through the Pols CLink and Data
 * classes. Each database method first points CLink at this object's connstr with the "sqlite"
 * provider, then runs its SQL through Data. The Data calls take no connection argument, so CLink
 * must be set before each query.
 */
using System;
using System.Data;
using Pols;

namespace CC.Common
{
    public class AutoReplay
    {
        private string id = null;
        private string name = null;
        private string type = null;
        /// <summary>
        /// Full path to msg.db. Only the (connstr, userName) constructor builds it, so an object
        /// made from a name and type needs this field assigned before Save.
        /// </summary>
        public string connstr = "";
        string source = "sqlite";

        public AutoReplay(string name, int type)
        {
            this.name = name;
            this.type = type.ToString();
        }
        public AutoReplay(string connstr, string userName)
        {
            // For example, root "C:/app" and user "u1" give "C:/app/Users/u1/msg.db".
            this.connstr = connstr + "/Users/" + userName + "/msg.db";
        }

        public string Id
        {
            set { id = value; }
            get { return id; }
        }

        public string Name
        {
            set { name = value; }
            get { return name; }
        }

        public string Type
        {
            set { type = value; }
            get { return type; }
        }

        public void Save()
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;


            string sqlstr = "";
            string[,] sqlparam;
            sqlparam = new string[,]{
                {"@name",name},
                {"@type",type}
            };

            sqlstr = "insert into autoReply(name,type) values(@name,@type)";

            Data.ExecuteNonQuery(sqlstr, sqlparam);
        }

        public void Del()
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;

            // Removes every auto-reply row, whatever its type.
            Data.ExecuteNonQuery("delete from autoreply");
        }

        /// <summary>
        /// 清空指定回复类型
        /// </summary>
        /// <param name="type">类型</param>
        public void Del(int type)
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;
            string sqlstr = "delete from autoreply where type=@type";
            string[,] sqlparam = new string[,]{
                {"@type",type.ToString()}
            };

            Data.ExecuteNonQuery(sqlstr, sqlparam);
        }

        public DataTable Sel(int type)
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;
            // type is an int, so only its digits enter the query; for example, 2 gives "where
            // type=2". Tables[0] is the first result set.
            return Data.ExecuteDataSet("select * from autoreply where type=" + type.ToString()).Tables[0];
        }
    }
}
