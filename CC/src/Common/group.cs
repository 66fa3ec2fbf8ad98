/*
 * Maps one row of the chatgroup table in a per-user SQLite database and reads or writes that
 * table. Each data method first points the static CLink.Source and CLink.SourceProviderName at
 * this instance's database path, then runs SQL through Pols.Data. Those settings are shared, so
 * whichever instance ran last decides where the next query goes. Save inserts a row, Save(bool)
 * updates or inserts by GroupId, del removes rows, and select reads the whole table.
 */
using System;
using System.Data;

namespace CC.Common
{
    public class group
    {
        private string id;
        private string groupname;
        private string type;
        private string addtime;
        private string orderid;
        private string groupid;

        private string connstr = "";
        private string source = "sqlite";//由于数据库使用了SQLITE数据库

        /// <summary>
        /// Builds the database file path from a base folder and a user name. For example, "C:/data"
        /// and "u1" give "C:/data/Users/u1/msg.db", which the data methods prefix with "Data
        /// Source=".
        /// </summary>
        public group(string connstr, string userName)
        {
            this.connstr = connstr + "/Users/" + userName + "/msg.db";
        }

        /// <summary>
        /// Leaves connstr as "", so any data method called on this instance sets the source to
        /// "Data Source=" with no file path.
        /// </summary>
        public group()
        {

        }

        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }


        public string GroupName
        {
            get
            {
                return groupname;
            }
            set
            {
                groupname = value;
            }
        }


        public string Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
            }
        }


        public string AddTime
        {
            get
            {
                return addtime;
            }
            set
            {
                addtime = value;
            }
        }


        public string OrderId
        {
            get
            {
                return orderid;
            }
            set
            {
                orderid = value;
            }
        }


        public string GroupId
        {
            get
            {
                return groupid;
            }
            set
            {
                groupid = value;
            }
        }

        /// <summary>
        /// Always inserts a row and never checks whether the GroupId is already present.
        /// </summary>
        public void Save()
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;
            string strsql = "";
            string[,] param;
            param = new string[5, 2] {
				
				{"@GroupId", GroupId},
				{"@GroupName", GroupName},
				{"@Type", Type},
				{"@AddTime", AddTime},
				{"@OrderId", OrderId}
			};
            strsql = "insert into chatgroup(GroupId,GroupName,[Type],AddTime,OrderId) values(@GroupId,@GroupName,@Type,@AddTime,@OrderId)";

            Pols.Data.ExecuteNonQuery(strsql, param);
        }

        /// <summary>
        /// Counts the rows that already carry this GroupId. If there are any, it rewrites every
        /// matching row from the properties; otherwise it inserts a new row.
        /// </summary>
        public void Save(bool upsert)
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;
            string strsql = "";
            string[,] param, countParam;
            param = new string[5, 2] {
				
				{"@GroupId", GroupId},
				{"@GroupName", GroupName},
				{"@Type", Type},
				{"@AddTime", AddTime},
				{"@OrderId", OrderId}
			};
            strsql = "select count(1) from chatgroup where GroupId=@GroupId";
            countParam = new string[1, 2] {
				
				{"@GroupId", GroupId}
			};
			// ExecuteScalar returns an object, so the count is converted to an int before the
			// comparison.
			if (Convert.ToInt32(Pols.Data.ExecuteScalar(strsql, countParam)) > 0)
			{
                strsql = "update chatgroup set GroupId=@GroupId,GroupName=@GroupName,[Type]=@Type,AddTime=@AddTime,OrderId=@OrderId where GroupId=@GroupId";
                Pols.Data.ExecuteNonQuery(strsql, param);
			}
			else
			{
				strsql = "insert into chatgroup(GroupId,GroupName,[Type],AddTime,OrderId) values(@GroupId,@GroupName,@Type,@AddTime,@OrderId)";
				Pols.Data.ExecuteNonQuery(strsql, param);
			}
        }


        public void del()
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;
            string strsql = "";
            // Removes every row whose id column is not 82.
            strsql = "delete from chatgroup where id<>82";

            Pols.Data.ExecuteNonQuery(strsql);
        }

        /// <summary>
        /// Returns all rows and columns of chatgroup as one DataSet.
        /// </summary>
        public DataSet select()
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;
            return Pols.Data.ExecuteDataSet("select * from chatgroup");
        }
    }
}
