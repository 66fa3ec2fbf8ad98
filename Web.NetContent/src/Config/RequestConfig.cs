/*
 * Holds every setting for one outgoing HTTP request and the results read back from it, as plain
 * fields behind get/set properties with no checks or logic. Most properties share names with
 * HttpWebRequest settings; only Headers, ContentType and Timeout also exist on the WebRequest base
 * class. The class adds its own request text (header and footer strings, post body, URL, save
 * path, encoding name, cookie switches) and result slots (Html, status, status code, description).
 * Because no setter validates, every range or null rule is left to the code that consumes the
 * object.
 */
using System;
using System.Text;
using System.Net;
using System.Security.Cryptography.X509Certificates;

namespace Web.NetContent.Config
{
    /// <summary>
    /// 请求体配置
    /// </summary>
    public class RequestConfig : WebRequest
    {
        #region 辅助参数

        private string _Accept;
        /// <summary>
        /// Starts false, while HttpWebRequest follows redirects by default, so redirects stay off
        /// until a caller sets this true.
        /// </summary>
        private bool _AllowAutoRedirect = false;
        private bool _AllowWriteStreamBuffering;
        /// <summary>
        /// Left at its default of DecompressionMethods.None, which is zero, so no automatic
        /// decompression is asked for unless it is set.
        /// </summary>
        private DecompressionMethods _AutomaticDecompression;
        /// <summary>
        /// Null until assigned; no empty collection is created here, so readers must allow for
        /// null.
        /// </summary>
        private X509CertificateCollection _ClientCertificates;
        private string _Connection;
        private HttpContinueDelegate _ContinueDelegate;
        private CookieContainer _CookieContainer;
        private string _ContentType;
        /// <summary>
        /// Starts false, so no Expect: 100-continue handshake is requested unless a caller turns it
        /// on.
        /// </summary>
        private bool _Expect100Continue = false;
        /// <summary>
        /// Never assigned here, so it holds DateTime.MinValue until set; a reader can compare
        /// against that value to tell "unset" from a real date.
        /// </summary>
        private DateTime _IfModifiedSince;
        private bool _KeepAlive;
        /// <summary>
        /// Defaults to 0, as do the header-length and read/write-timeout ints below, so callers
        /// that need real limits must set them explicitly.
        /// </summary>
        private int _MaximumAutomaticRedirections;
        private int _MaximumResponseHeadersLength;
        private string _MediaType;
        private bool _Pipelined;
        /// <summary>
        /// Null until set, so no HTTP version is chosen by this class.
        /// </summary>
        private Version _ProtocolVersion;
        private int _ReadWriteTimeout;
        private string _Referer;
        /// <summary>
        /// Every instance carries this browser-style agent string unless a caller replaces it.
        /// </summary>
        private string _UserAgent = "Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.1)";
        private bool _SendChunked;
        private string _TransferEncoding;
        private bool _UnsafeAuthenticatedConnectionSharing;
        /// <summary>
        /// The only reference-typed setting created up front, so Headers.Add works on a new
        /// instance; the setter still accepts null and then loses that guarantee.
        /// </summary>
        private WebHeaderCollection _Headers = new WebHeaderCollection();
        /// <summary>
        /// Held exactly as assigned; nothing in this class builds it from Url, Headers or the other
        /// fields.
        /// </summary>
        private string _HttpHeaderString; //Http头内容（包含Url、Http定义与Headers）
        private string _HttpFooterString; //Http尾内容 （通常Post类型会有）
        private string _Url; //连接内容
        private string _FilePath; //文件本地保存路径
        /// <summary>
        /// Stored as an encoding name, not an Encoding object, so it has to be resolved to an
        /// Encoding before any bytes are read or written with it.
        /// </summary>
        private string _Encoding = "gb2312"; //编码字符串
        private bool _IsGetCookie = false; //是否获取Cookie（适用于首次请求）
        /// <summary>
        /// The key under which a fetched cookie is stored; it only matters when IsGetCookie is
        /// true.
        /// </summary>
        private string _CookieName = "LoginCookie"; //写入容器的名称
        private string _PostInfo; //Post类型中的请求内容。
        /// <summary>
        /// This field and the status fields below hold the outcome of a request rather than
        /// settings for it; until written they hold null and their enum defaults.
        /// </summary>
        private string _Html; //请求得到的Html
        /// <summary>
        /// Measured in milliseconds, so 30000 would mean 30 seconds.
        /// </summary>
        private int _Timeout = 60000; //请求超时时间（默认1分钟）
        private string _StatusDescription; //请求状态描述
        /// <summary>
        /// Zero-valued by default, which is WebExceptionStatus.Success, so an unset status cannot
        /// be told apart from a real success.
        /// </summary>
        private WebExceptionStatus _Status; //请求状态
        /// <summary>
        /// Defaults to 0, which is not a named HttpStatusCode member, so a zero here means no
        /// response code was stored.
        /// </summary>
        private HttpStatusCode _StatusCode; //请求状态
        /// <summary>
        /// Starts true, so the Html output is meant to be flattened onto one line unless this is
        /// turned off.
        /// </summary>
        private bool _ToOneLine = true;

        #endregion

        #region 辅助属性

        /// <summary>
        /// 接收类型
        /// </summary>
        public string Accept 
        {
            get { return _Accept; }
            set { _Accept = value; }
        }

        /// <summary>
        /// 允许自动跳转
        /// </summary>
        public bool AllowAutoRedirect {
            get { return _AllowAutoRedirect; }
            set { _AllowAutoRedirect = value; }
        }
        /// <summary>
        /// 内部缓存
        /// </summary>
        public bool AllowWriteStreamBuffering 
        {
            get { return _AllowWriteStreamBuffering; }
            set { _AllowWriteStreamBuffering = value; }
        }
        /// <summary>
        /// 解码方式
        /// </summary>
        public DecompressionMethods AutomaticDecompression 
        {
            get { return _AutomaticDecompression; }
            set { _AutomaticDecompression = value; }
        }
        /// <summary>
        /// 验证证书
        /// </summary>
        public X509CertificateCollection ClientCertificates 
        {
            get { return _ClientCertificates; }
            set { _ClientCertificates = value; }
        }

        /// <summary>
        /// 连接
        /// </summary>
        public string Connection 
        {
            get { return _Connection; }
            set { _Connection = value; }
        }
        /// <summary>
        /// 继续响应的方法
        /// </summary>
        public HttpContinueDelegate ContinueDelegate 
        {
            get { return _ContinueDelegate; }
            set { _ContinueDelegate = value; }
        }
        /// <summary>
        /// Cookie容器
        /// </summary>
        public CookieContainer CookieContainer 
        {
            get { return _CookieContainer; }
            set { _CookieContainer = value; }
        }
        /// <summary>
        /// 获取或设置 If-Modified-Since 标头的值。如果没有设置过，就返回最小值
        /// </summary>
        public DateTime IfModifiedSince 
        {
            get { return _IfModifiedSince; }
            set { _IfModifiedSince = value; }
        }
        /// <summary>
        /// 是否持久连接
        /// </summary>
        public bool KeepAlive 
        {
            get { return _KeepAlive; }
            set { _KeepAlive = value; }
        }
        /// <summary>
        /// 获取或设置请求将跟随的重定向的最大数目。
        /// </summary>
        public int MaximumAutomaticRedirections 
        {
            get { return _MaximumAutomaticRedirections; }
            set { _MaximumAutomaticRedirections = value; }
        }
        /// <summary>
        /// 最大返回大小
        /// </summary>
        public int MaximumResponseHeadersLength
        {
            get { return _MaximumResponseHeadersLength; }
            set { _MaximumResponseHeadersLength = value; }
        }
        /// <summary>
        /// 获取或设置 Content-type HTTP 标头的值。
        /// </summary>
        public string MediaType 
        {
            get { return _MediaType; }
            set { _MediaType = value; }
        }
        /// <summary>
        /// 获取或设置一个如果请求应管道传输则为 true _的 Boolean 值_。
        /// </summary>
        public bool Pipelined
        {
            get { return _Pipelined; }
            set { _Pipelined = value; }
        }
        /// <summary>
        /// Http版本
        /// </summary>
        public Version ProtocolVersion 
        {
            get { return _ProtocolVersion; }
            set { _ProtocolVersion = value; }
        }
        /// <summary>
        /// 读写超时时间
        /// </summary>
        public int ReadWriteTimeout 
        {
            get { return _ReadWriteTimeout; }
            set { _ReadWriteTimeout = value; }
        }
        /// <summary>
        /// 获取或设置 Referer 标头的值
        /// </summary>
        public string Referer 
        {
            get { return _Referer; }
            set { _Referer = value; }
        }

        /// <summary>
        /// 设置是否自动分割长度
        /// </summary>
        public bool SendChunked 
        {
            get { return _SendChunked; }
            set { _SendChunked = value; }
        }

        /// <summary>
        /// 获取和设置http 传输允许状态
        /// </summary>
        public string TransferEncoding 
        {
            get { return _TransferEncoding; }
            set { _TransferEncoding = value; }
        }
        /// <summary>
        /// 允许与多个连接共用已验证的公共链接
        /// </summary>
        public bool UnsafeAuthenticatedConnectionSharing 
        {
            get { return _UnsafeAuthenticatedConnectionSharing; }
            set { _UnsafeAuthenticatedConnectionSharing = value; }
        }
        /// <summary>
        /// 内容标识
        /// </summary>
        public string UserAgent 
        {
            get { return _UserAgent; }
            set { _UserAgent = value; }
        }
        /// <summary>
        /// Http头内容（包含Url、Http定义与Headers）
        /// </summary>
        public string HttpHeaderString 
        {
            get { return _HttpHeaderString; }
            set { _HttpHeaderString = value; }
        }
        /// <summary>
        /// Http尾内容 （通常Post类型会有）
        /// </summary>
        public string HttpFooterString
        {
            get { return _HttpFooterString; }
            set { _HttpFooterString = value; }
        }
        /// <summary>
        /// 连接内容
        /// </summary>
        public string Url
        {
            get { return _Url; }
            set { _Url = value; }
        }
        /// <summary>
        /// 文件本地保存路径
        /// </summary>
        public string FilePath 
        {
            get { return _FilePath; }
            set { _FilePath = value; }
        }
        /// <summary>
        /// Web头容器
        /// </summary>
        public WebHeaderCollection Headers 
        {
            // WebRequest.Headers is virtual but this property does not override it, so it hides
            // the base member; only code holding a RequestConfig-typed reference reaches this
            // collection, and calls through a WebRequest reference go to the base implementation.
            get { return _Headers; }
            set { _Headers = value; }
        }


        /// <summary>
        /// Content-Type与boundary转换的序列
        /// </summary>
        public string ContentType 
        {
            // Hides WebRequest.ContentType in the same way, so the value is seen only through a
            // RequestConfig reference; MediaType is a separate field, and setting one does not
            // change the other.
            get { return _ContentType; }
            set { _ContentType = value; }
        }
        /// <summary>
        /// 是否确定请求将包含指向应用程序的数据。
        /// </summary>
        public bool Expect100Continue 
        {
            get { return _Expect100Continue; }
            set { _Expect100Continue = value; }
        }


        /// <summary>
        /// 编码
        /// </summary>
        public string Encoding 
        {
            // Inside this class the simple name Encoding resolves to this string property, not
            // System.Text.Encoding, so encoding helpers must be written with the full
            // System.Text.Encoding name here.
            get { return _Encoding; }
            set { _Encoding = value; }
        }

        /// <summary>
        /// 是否获取Cookie（首次请求时使用）
        /// </summary>
        public bool IsGetCookie 
        {
            get { return _IsGetCookie; }
            set { _IsGetCookie = value; }
        }
        /// <summary>
        /// 写入容器的名称
        /// </summary>
        public string CookieName 
        {
            get { return _CookieName; }
            set { _CookieName = value; }
        }

        /// <summary>
        /// Post类型中的请求内容。
        /// </summary>
        public string PostInfo
        {
            get { return _PostInfo; }
            set { _PostInfo = value; }
        }

        /// <summary>
        /// 请求超时时间
        /// </summary>
        public int Timeout
        {
            // Also hides the virtual WebRequest.Timeout; a caller holding the object as WebRequest
            // does not see the 60000 default.
            get { return _Timeout; }
            set { _Timeout = value; }
        }
        /// <summary>
        /// 返回Html
        /// </summary>
        public string Html 
        {
            // Written and read like any other field, so a stale page from an earlier request stays
            // here until it is overwritten.
            get { return _Html; }
            set { _Html = value; }
        }
        /// <summary>
        /// 完成状态
        /// </summary>
        public WebExceptionStatus Status
        {
            get { return _Status; }
            set { _Status = value; }
        }
        /// <summary>
        /// Http状态
        /// </summary>
        public HttpStatusCode StatusCode
        {
            get { return _StatusCode; }
            set { _StatusCode = value; }
        }
        /// <summary>
        /// 状态描述
        /// </summary>
        public string StatusDescription 
        {
            get { return _StatusDescription; }
            set { _StatusDescription = value; }
        }
        /// <summary>
        /// Html是否格式化
        /// </summary>
        public bool ToOneLine 
        {
            // Only a flag; no formatting of Html happens in this class when it changes.
            get { return _ToOneLine; }
            set { _ToOneLine = value; }
        }
        #endregion
    }
}
