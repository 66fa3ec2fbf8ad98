/*
 * Keeps notification-sound records (name, music URL, type) in the tipMusic table of a per-user
 * SQLite msg.db, using the Pols CLink and Data classes. One constructor builds the database path
 * from a root and a user name, and the other fills the record fields. A record object therefore
 * gets its path through ConnStr before Save or Update. Every database method resets CLink to this
 * path and provider before calling Data.
 */
using System;
using System.Data;
using Pols;

namespace CC.Common
{
    public class TipMusic
    {
        private string type = null;
        private string id = null;
        private string name = null;
        private string musicurl = null;
        private string connstr = "";
        string source = "sqlite";

        /// <summary>
        /// 初始化tipmusic类
        /// </summary>
        /// <param name="connstr">db路径</param>
        /// <param name="userName">用户名</param>
        public TipMusic(string connstr, string userName)
        {
            // For example, root "D:/data" and user "u1" give "D:/data/Users/u1/msg.db".
            this.connstr = connstr + "/Users/" + userName + "/msg.db";
        }

        /// <summary>
        /// 实例化tipmusic类
        /// </summary>
        /// <param name="type">类型</param>
        /// <param name="id">编号</param>
        /// <param name="name">名称</param>
        /// <param name="musicurl">音乐地址</param>
        public TipMusic(string type, string id, string name, string musicurl)
        {
            this.type = type;
            this.id = id;
            this.name = name;
            this.musicurl = musicurl;
        }

        public string Type
        {
            set { type = value; }
            get { return type; }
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

        public string MusicUrl
        {
            set { musicurl = value; }
            get { return musicurl; }
        }

        /// <summary>
        /// Lets a record built with the four-argument constructor receive the path that the
        /// two-argument constructor computes.
        /// </summary>
        public string ConnStr
        {
            set { connstr = value; }
            get { return connstr; }
        }

        /// <summary>
        /// 保存记录
        /// </summary>
        public void Save()
        {
            // Reset on each call, since CLink is set through the class rather than an instance and
            // other code may have changed it.
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;

            string sqlstr = "";
            string[,] sqlparam;
            sqlparam = new string[,]{ 
                {"@name",name},
                {"@musicurl",musicurl},
                {"@type",type}};

            sqlstr = "insert into tipMusic(name,musicurl,type) values(@name,@musicurl,@type)";
            Data.ExecuteNonQuery(sqlstr, sqlparam);
        }

        public void Update()
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;

            string sqlstr = "";
            string[,] sqlparam;
            sqlparam = new string[,]{ 
                {"@name",name},
                {"@musicurl",musicurl},
                {"@type",type}};

            // The type value is both the match and the new value, so type works as the key. Every
            // row of that type gets this name and musicurl, and nothing is added if no row
            // matches.
            sqlstr = "update tipMusic set name=@name,musicurl=@musicurl,type=@type where type=@type";
            Data.ExecuteNonQuery(sqlstr, sqlparam);
        }

        public DataTable Sel()
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;
            // Rows come back with the highest id first.
            return Data.ExecuteDataSet("select * from tipMusic order by id desc").Tables[0];
        }
    }
}
