/*
 * Holds a site's basic settings: some values are read from the application's appSettings, others
 * are fixed defaults, and most can be overridden through setters. Field initializers run on each
 * new ConfigInfo, so every instance takes its own snapshot of appSettings, and a setter changes
 * only that instance. The cookie domain is not stored; it is worked out from the host of the
 * current HTTP request on every read.
 */
using System;
using System.Configuration;
using System.Xml.Serialization;
using System.Web;

namespace Web.Config
{
    /// <summary>
    /// 基本配置信息内容
    /// </summary>
    public class ConfigInfo
    {
        /// <summary>
        /// 从库连接字符串
        /// </summary>
        public string DbReadOnly
        {
            // Starts as the "DbReadOnly" appSettings value, which is null when that key is absent.
            get { return dbReadOnly; }
            set { dbReadOnly = value; }
        }

        /// <summary>
        /// Cookie域名
        /// </summary>
        public string CookieDomin
        {
            // Calls GetDomain on every read and caches nothing, so the result follows whichever
            // request is current and needs a live request.
            get
            { return GetDomain(); }
        }

        public string GetDomain()
        { 
            // HttpContext.Current is null outside a request, and dereferencing it here throws, so
            // call this only while a request is being handled.
            string currentdomaim = HttpContext.Current.Request.Url.Host;
           
            // The four fixed names are checked first and by substring, so any host containing one
            // of them, such as a subdomain, maps to that bare name even if it also contains
            // ".cn.".
            if (currentdomaim.Contains("tradesite.example"))
                return "tradesite.example";
            if (currentdomaim.Contains("bizportal.example"))
                return "bizportal.example";
            if (currentdomaim.Contains("clipsite.example"))
                return "clipsite.example";
            if (currentdomaim.Contains("inboxsite.example"))
                return "inboxsite.example";
            // Keeps only the text after the last ".cn.". For "a.b.cn.xyz", LastIndexOf gives 3,
            // and Substring(7) returns "xyz".
            if (currentdomaim.Contains(".cn."))
                return currentdomaim.Substring(currentdomaim.LastIndexOf(".cn.") + 4);
            else if (currentdomaim == "localhost")
                return "";
            else
            {
                int wwwIndex = currentdomaim.LastIndexOf("www.");
                return wwwIndex >= 0 ? currentdomaim.Substring(wwwIndex + 4) : currentdomaim;
            }
        }

        #region 变量定义
        /// <summary>
        /// These reads happen when the object is constructed, so later changes to appSettings reach
        /// only instances created after them.
        /// </summary>
        private string sitename = ConfigurationManager.AppSettings["SiteName"];         //站点名称
        private string siteurl = ConfigurationManager.AppSettings["SiteUrl"];           //站点地址
        private string defaultsiteurl = ConfigurationManager.AppSettings["DefaultSiteUrl"];//TaoSys默认地址
        /// <summary>
        /// Hard-coded defaults; the matching properties below can replace them per instance.
        /// </summary>
        private string tableprefix = "Mic_";//表前缀
        private string passwordkey = "CHANGE_ME_PASSWORD_KEY";                          //系统秘钥
        private string _SigninCookie = "WebClient";                                     //登录窗口问题
        private int _watermarkstatus = 9;                                               //图片水印状态
        private int _watermarktype = 0;                                                 //图片水印类型
        private int _watermarktransparency = 5;                                         //图片水印透明度
        private string _watermarktext = "www.tradesite.example";                        //图片水印文字
        private string _watermarkpic = "watermark.gif";                                 //图片水印文件
        private string _watermarkfontname = "Tahoma";                                   //图片水印字体
        private int _watermarkfontsize = 12;                                            //图片水印字体大小
        private int _watermarkquality = 90;                                            //图片水印质量
        private int _picbit = 102400;                                                    //图片大小限制
        private string _termsname = "tCon";                                            //分类条件属性名
        private string _productattribname = "pAtt";                                      //产品属性名
        private string _TempImgPath = "/TImgs/";                                      //温情水印 虚拟路径
        private string _ImgsPath = "/Imgs/";                                            //正公园水印 虚拟路径
        /// <summary>
        /// The smtp, username and password settings are read from appSettings in the same way as
        /// the site settings.
        /// </summary>
        private string smtp = ConfigurationManager.AppSettings["smtp"];                   //stmp服务器
        private string username = ConfigurationManager.AppSettings["username"];     //发送账户
        private string password = ConfigurationManager.AppSettings["password"];     //发送密码
        private string personal = "2200"; //个人会员认证年费
        private string enterprise = "2800"; //企业会员认证年费
        private string experience = "500"; //试用个人会员认证年费
        private string experience1 = "900"; //试用企业会员认证年费

        private string cookiedomin = ConfigurationManager.AppSettings["CookieDomin"];              //cookie条件属性名
        private string  dbReadOnly=ConfigurationManager.AppSettings["DbReadOnly"];              //从库连接字符串
        #endregion

        #region 属性
        /// <summary>
        /// 个人会员认证年费
        /// </summary>
        public string Personal
        {
            // The four fee values are read-only strings, so callers must parse them to compute
            // with them.
            get { return personal; }
        }
        /// <summary>
        /// 企业会员认证年费
        /// </summary>
        public string Enterprise
        {
            get { return enterprise; }
        }
        /// <summary>
        /// 试用个人会员认证年费
        /// </summary>
        public string Experience
        {
            get { return experience; }
        }
        /// <summary>
        /// 试用企业会员认证年费
        /// </summary>
        public string Experience1
        {
            get { return experience1; }
        }
        /// <summary>
        /// 图片大小限制
        /// </summary>
        public int PicBit
        {
            // The size limit is an int that starts at the fixed default and can be changed through
            // the setter.
            get { return _picbit; }
            set { _picbit = value; }
        }

        /// <summary>
        /// 站点名称
        /// </summary>
        public string SiteName
        {
            // Site name and URL come from appSettings and are null when their keys are missing,
            // until a setter assigns them.
            get { return sitename; }
            set { sitename = value; }
        }

        /// <summary>
        /// 站点地址
        /// </summary>
        public string SiteUrl
        {
            get { return siteurl; }
            set { siteurl = value; }
        }

        /// <summary>
        /// TaoSys默认地址
        /// </summary>
        public string DefaultSiteUrl
        {
            get { return defaultsiteurl; }
            set { defaultsiteurl = value; }
        }

        /// <summary>
        /// 表前辍
        /// </summary>
        public string Tableprefix
        {
            // The table prefix defaults to a fixed literal and is not read from configuration.
            get { return tableprefix; }
            set { tableprefix = value; }
        }

        /// <summary>
        /// 密匙
        /// </summary>
        public string Passwordkey
        {
            // The key defaults to a fixed literal in code, not a configuration value, and can be
            // replaced per instance.
            get { return passwordkey; }
            set { passwordkey = value; }
        }

        /// <summary>
        /// 登录Cookie
        /// </summary>
        public string SigninCookie
        {
            // The sign-in cookie name defaults to a fixed literal and can be replaced per
            // instance.
            get { return _SigninCookie; }
            set { _SigninCookie = value; }
        }
        /// <summary>
        /// 图片水印状态
        /// </summary>
        public int Watermarkstatus
        {
            // The watermark settings are plain stored values with no range checks, so any int or
            // string assigned is kept as given.
            get { return _watermarkstatus; }
            set { _watermarkstatus = value; }
        }

        /// <summary>
        /// 图片水印类型
        /// </summary>
        public int Watermarktype
        {
            get { return _watermarktype; }
            set { _watermarktype = value; }
        }

        /// <summary>
        /// 图片水印透明度
        /// </summary>
        public int Watermarktransparency
        {
            get { return _watermarktransparency; }
            set { _watermarktransparency = value; }
        }

        /// <summary>
        /// 图片水印文字
        /// </summary>
        public string Watermarktext
        {
            get { return _watermarktext; }
            set { _watermarktext = value; }
        }

        /// <summary>
        /// 图片水印文件
        /// </summary>
        public string Watermarkpic
        {
            get { return _watermarkpic; }
            set { _watermarkpic = value; }
        }

        /// <summary>
        /// 图片水印字体
        /// </summary>
        public string Watermarkfontname
        {
            get { return _watermarkfontname; }
            set { _watermarkfontname = value; }
        }

        /// <summary>
        /// 图片水印字体大小
        /// </summary>
        public int Watermarkfontsize
        {
            get { return _watermarkfontsize; }
            set { _watermarkfontsize = value; }
        }        
   
        /// <summary>
        /// 图片水印质量
        /// </summary>
        public int Watermarkquality
        {
            get { return _watermarkquality; }
            set { _watermarkquality = value; }
        }

        /// <summary>
        /// 分类条件属性名
        /// </summary>
        public string Termsname
        {
            // Both attribute names are fixed short strings by default and can be replaced through
            // the setters.
            get { return _termsname; }
            set { _termsname = value; }
        }
        /// <summary>
        /// 产品属性名
        /// </summary>
        public string Productattribname
        {
            get { return _productattribname; }
            set { _productattribname = value; }
        }

        /// <summary>
        /// 温情水印 虚拟路径
        /// </summary>
        public string TempImgPath
        {
            // The two image paths default to root-relative virtual paths that begin and end with
            // "/".
            get { return _TempImgPath; }
	        set { _TempImgPath = value; }
        }

        /// <summary>
        /// 正公园 虚拟路径
        /// </summary>
        public string ImgsPath
        {
            get { return _ImgsPath; }
	        set { _ImgsPath = value; }
        }

        /// <summary>
        /// 邮件服务器
        /// </summary>
        public string Smtp
        {
            // Starts as the "smtp" appSettings value; the setter replaces it for this instance
            // only.
            get { return smtp; }
            set { smtp = value; }
        }
        #endregion
    }
}
