/*
 * Reads and writes rows of a statusinfo table in a per-user SQLite file, and also serves as the
 * record type for one row. Every database method first points the shared static CLink.Source and
 * SourceProviderName at this instance's connstr before calling Pols.Data, so each call runs
 * against whichever path this instance holds.
 */
using System;
using System.Data;
namespace CC.Common
{
    public class StatusInfo
    {
        private string name;
        private string onlinetype;
        private string type;
        private string connstr = "";
        private string source = "sqlite";
        public StatusInfo(string name,string onlinetype,string type)
        {
            this.name = name;
            this.onlinetype = onlinetype;
            this.type = type;

        }

        public string Name{
            set{name = value;}
            get{return name; }
        }

        public string OnLineType
        {
            set { onlinetype = value; }
            get { return onlinetype; }
        }

        public string Type
        {
            set { type = value; }
            get { return type; }
        }
        public StatusInfo(string connstr, string userName)
        {
            // Builds the file path from a base directory and user name, e.g. "C:/data" and "u1"
            // give "C:/data/Users/u1/msg.db".
            this.connstr = connstr + @"/Users/" + userName + @"/msg.db";           
        }
        /// <summary>
        /// Set-only and replaces the whole path, so unlike the constructor it needs the full file
        /// path.
        /// </summary>
        public string ConnStr
        {
            set { connstr = value; }
        }
        public DataTable GetOnLineStatus()
        {
            System.Data.CLink.Source = "Data Source=" + connstr;
            System.Data.CLink.SourceProviderName = source;
            // Rows whose type is -1 are left out of the result.
            return Pols.Data.ExecuteDataSet("select * from statusinfo where type!=-1 order by onlinetype asc").Tables[0];
        }
        public void Save()
        {
            System.Data.CLink.Source = "Data Source=" + connstr;
            System.Data.CLink.SourceProviderName = source;
            string sql = "";
            string[,] param;
            param = new string[,]
			{
				{ "@name",name },
				{ "@onlinetype",onlinetype },
				{ "@type",type}
			};
            sql = "insert into statusinfo(name,onlinetype,type) values(@name,@onlinetype,@type)";
            Pols.Data.ExecuteNonQuery(sql, param);
        }
        public void Save(StatusInfo si)
        {
            // Runs with si's own connstr and field values, not this instance's.
            si.Save();
        }
        public void Del()
        {
            System.Data.CLink.Source = "Data Source=" + connstr;
            System.Data.CLink.SourceProviderName = source;
            // Removes every row of the table, with no filter.
            Pols.Data.ExecuteNonQuery("delete from statusinfo");
        }
    }
}
