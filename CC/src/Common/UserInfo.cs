using System;
using System.Data;
using System.IO;

namespace CC.Common
{
    /// <summary>
    /// The accounts saved by the login box, in user.db beside the program; the newest saved first.
    /// PassWord is DES-encoded by the caller.
    /// </summary>
    public class UserInfo
    {
        private string connstr = "";
        private string source = "sqlite";

        public UserInfo(string connstr)
        {
            this.connstr = Path.Combine(connstr, "user.db");
        }

        public string UserName { get; set; }
        public string PassWord { get; set; }
        public string DefaultLogin { get; set; }
        public string HeaderNum { get; set; }
        public string IsSavePassWord { get; set; }
        public string IsAutoLogin { get; set; }
        public string IsLogin { get; set; }

        /// <summary>
        /// Inserts or replaces this account.
        /// </summary>
        public void Save()
        {
            Link();
            Pols.Data.ExecuteNonQuery("insert or replace into userinfo(UserName,password,DefaultLogin,IsSavePassword,IsAutoLogin,HeaderNum,isLogin)"
                + " values(@UserName,@password,@DefaultLogin,@IsSavePassword,@IsAutoLogin,@HeaderNum,@isLogin)",
                new string[,] {
                    { "@UserName", UserName },
                    { "@password", PassWord },
                    { "@DefaultLogin", DefaultLogin },
                    { "@IsSavePassword", IsSavePassWord },
                    { "@IsAutoLogin", IsAutoLogin },
                    { "@HeaderNum", HeaderNum },
                    { "@isLogin", IsLogin } });
        }

        /// <summary>
        /// Takes auto-login off every other account.
        /// </summary>
        public void UpdateAutoLogin()
        {
            Link();
            Pols.Data.ExecuteNonQuery("update userinfo set IsAutoLogin=0 where UserName<>@UserName", new string[,] { { "@UserName", UserName } });
        }

        /// <summary>
        /// Marks the account as no longer logged in.
        /// </summary>
        public void LogOut(string userName)
        {
            Link();
            Pols.Data.ExecuteNonQuery("update userinfo set isLogin=0 where UserName=@UserName", new string[,] { { "@UserName", userName } });
        }

        public DataTable isAutologin()
        {
            Link();
            return Pols.Data.ExecuteDataSet("select * from userinfo where IsAutoLogin=1 order by rowid desc").Tables[0];
        }

        /// <summary>
        /// The accounts with a saved password, for a start that names the user to open.
        /// </summary>
        public DataTable isAutoOpenlogin()
        {
            Link();
            return Pols.Data.ExecuteDataSet("select * from userinfo where IsSavePassword=1 order by rowid desc").Tables[0];
        }

        public DataTable select()
        {
            Link();
            return Pols.Data.ExecuteDataSet("select * from userinfo order by rowid desc").Tables[0];
        }

        private void Link()
        {
            CLink.Source = "Data Source=" + connstr;
            CLink.SourceProviderName = source;
        }
    }
}
