/*
 * Fetches web pages over HTTP and strips or extracts parts of the returned HTML with regular
 * expressions. GetHtml2 and GetHtml3 send a GET described by a RequestConfig, write the status,
 * response headers, decoded body and encoding back into that same object, and return it. PostHtml2
 * and UploadFile send a form body or a caller-built multipart body and return the response text.
 * All three request paths copy non-restricted RC.Headers and send any cookie string that DataCache
 * holds under RC.CookieName; PostHtml2 writes that entry when RC.IsGetCookie is set. The Clear*
 * methods and StripHTML are separate string filters, and every GetContentRE overload funnels into
 * one ten-argument method that builds a start+pattern+end regex and joins the selected groups.
 */
using Mozilla.NUniversalCharDet;
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Web.Common;
using Web.NetContent.Config;

namespace Web.NetContent
{
    /// <summary>
    /// Has no fields, so an instance carries no state between calls; state passes only through the
    /// RequestConfig argument and DataCache entries.
    /// </summary>
    public class ContentOP
    {
        public string regularExpressionsOfHTML(string TempContent)
        {
            // Removes each run from '<' to the next '>', so "1 < 2 > 0" becomes "1  0"; a '<' with
            // no later '>' stays.
            return Regex.Replace(TempContent, @"<[^>]*>", "");
        }
        public string ClearStyle(string strHtml)
        {
            // Passing "" means full-width colons are deleted as well, because "" is not the
            // full-width colon that keeps them.
            return ClearStyle(strHtml, "");
        }
        public string ClearStyle(string strHtml, string DeleteReplace)
        {
            // Patterns are lazy and case-insensitive, and '.' does not cross a newline, so a tag
            // split over lines is not matched. Order matters: for <td class="x" width="5">, the
            // class attribute goes first, then "<td.*?>" stops at the first '>' and leaves "<td>".
            string[] regexstr = { "class=\".*?\"",
                                  "style=\".*?\"" ,
                                  "bgcolor=\".*?\"",
                                  "<a href=\".*?\\.html\".*?>",
                                  "<div.*?>",
                                  "<td.*?>",
                                  "<table.*?>",
                                  "<span.*?>",
                                };
            // Each entry replaces the pattern at the same index in regexstr, so both arrays must
            // keep the same length and order.
            string[] regstr = {   "",
                                  "",
                                  "",
                                  "",
                                  "",
                                  "<td>",
                                  "<table>",
                                  "",
                                  };
            string resultStrNew = strHtml;
            for (int i = 0; i < regexstr.Length; i++)
            {

                Regex r = new Regex(regexstr[i], RegexOptions.IgnoreCase);
                resultStrNew = r.Replace(resultStrNew, regstr[i]);//解析后
            }

            resultStrNew = resultStrNew.Replace("<strong>", "");
            resultStrNew = resultStrNew.Replace("</strong>", "");
            resultStrNew = resultStrNew.Replace("</div>", "");
            resultStrNew = resultStrNew.Replace("<p>", "");
            resultStrNew = resultStrNew.Replace("</p>", "");
            // Only a closing anchor directly before a full-width colon is dropped here; other </a>
            // tags stay.
            resultStrNew = resultStrNew.Replace("</a>：", "：");

            resultStrNew = resultStrNew.Replace("</div>", "");

            // Trims the text and turns every whitespace run, including line breaks, into one
            // space. The next two replacements then remove single spaces next to tags, for example
            // "<td> a </td>" becomes "<td>a</td>".
            resultStrNew = System.Text.RegularExpressions.Regex.Replace(resultStrNew.Trim(), "\\s{1,}", " ");
            resultStrNew = resultStrNew.Replace(" <", "<");
            resultStrNew = resultStrNew.Replace("> ", ">");
            // Only the exact full-width colon keeps full-width colons; any other value, including
            // "", deletes them all.
            if (DeleteReplace != "：")
            {
                resultStrNew = resultStrNew.Replace("：", "");
            }

            resultStrNew = resultStrNew.Replace("</span>", "");
            return resultStrNew;
        }
        /// <summary>
        /// 清除链接
        /// </summary>
        /// <param name="strHtml"></param>
        /// <returns></returns>
        public string ClearALink(string strHtml)
        {
            //去除链接
            string[] regexstr = { "<a.*?>" };
            string[] regstr = { "" };
            string resultStrNew = strHtml;
            // "<a.*?>" also matches any tag whose name starts with a, such as <abbr> or <area
            // ...>, and removes it up to its first '>'.
            for (int i = 0; i < regexstr.Length; i++)
            {

                Regex r = new Regex(regexstr[i], RegexOptions.IgnoreCase);
                resultStrNew = r.Replace(resultStrNew, regstr[i]);//解析后
            }
            // This plain replace is case-sensitive, so "</A>" stays, while "<A ...>" was removed
            // by the case-insensitive regex.
            resultStrNew = resultStrNew.Replace("</a>", "");
            return resultStrNew.Trim();
        }
        /// <summary>
        /// 清除图片
        /// </summary>
        /// <param name="strHtml"></param>
        /// <returns></returns>
        public string ClearImg(string strHtml)
        {
            //去除图片
            string[] regexstr = { "<img[^>]*?>.*?</img>", 
                                  "<img[^>]*?/>" };
            string[] regstr = { "", "" };
            string resultStrNew = strHtml;
            // The first pattern removes <img ...>...</img> when both tags are on one line, and the
            // second removes self-closing <img .../>. A bare <img src="a.png"> with neither form
            // matches nothing and stays.
            for (int i = 0; i < regexstr.Length; i++)
            {

                Regex r = new Regex(regexstr[i], RegexOptions.IgnoreCase);
                resultStrNew = r.Replace(resultStrNew, regstr[i]);//解析后
            }
            return resultStrNew.Trim();
        }
        public string ClearScript(string strHtml)
        {
            //  去除JS
            string[] regexstr = { "<script[^>]*?>.*?</script>" };
            string[] regstr = { "" };
            string resultStrNew = strHtml;
            // Without Singleline, '.' stops at line breaks, so only script elements whose opening
            // and closing tags share a line are removed.
            for (int i = 0; i < regexstr.Length; i++)
            {

                Regex r = new Regex(regexstr[i], RegexOptions.IgnoreCase);
                resultStrNew = r.Replace(resultStrNew, regstr[i]);//解析后
            }
            return resultStrNew.Trim();
        }
        public string ClearHtmlRem(string strHtml)
        {
            //  去除注释
            string[] regexstr = { "<!--(.*?)-->" };
            string[] regstr = { "" };
            string resultStrNew = strHtml;
            // As with scripts, a comment that spans several lines is not matched and stays in the
            // text.
            for (int i = 0; i < regexstr.Length; i++)
            {

                Regex r = new Regex(regexstr[i], RegexOptions.IgnoreCase);
                resultStrNew = r.Replace(resultStrNew, regstr[i]);//解析后
            }
            return resultStrNew.Trim();
        }
        public string StripHTML(string strHtml)
        {
            // Scripts go first so their bodies leave with their tags, then any tag, then entities.
            // The angle brackets and line breaks left after that are removed at the end.
            // The closing \7 matches a quoted attribute value to its own quote, so '>' inside
            // quotes does not end the tag.
            string[] aryReg ={
            @"<script[^>]*?>.*?</script>",
            @"<(\/\s*)?!?((\w+:)?\w+)(\w+(\s*=?\s*(([""'])(\\[""'tbnr]|[^\7])*?\7|\w+)|.{0})|\s)*?(\/\s*)?>",
            @"([\r\n])[\s]+",
            @"&(quot|#34);",
            @"&(amp|#38);",
            @"&(lt|#60);",
            @"&(gt|#62);",
            @"&(nbsp|#160);",
            @"&(iexcl|#161);",
            @"&(cent|#162);",
            @"&(pound|#163);",
            @"&(copy|#169);",
            @"&#(\d+);",
            @"-->",
            @"<!--.*\n"
            };//过滤的字符规则

            // Each entry replaces the pattern at the same index in aryReg. Other numeric
            // references ("&#(\d+);") are deleted, not decoded, and &nbsp; becomes an ordinary
            // space. The "\r\n" put in place of "-->" gives the last pattern a line end: "<!--
            // note -->text" becomes "<!-- note \r\ntext" and then "text".
            string[] aryRep = {    "",
            "",
            "",
            "\"",
            "&",
            "<",
            ">",
            " ",
            "\xa1",//chr(161),
            "\xa2",//chr(162),
            "\xa3",//chr(163),
            "\xa9",//chr(169),
            "",
            "\r\n",
            ""
            };//过滤的规则


            string strOutput = strHtml;
            // Steps run in array order, and each works on the output of the one before. A line
            // break followed by whitespace is deleted outright, so "a\n  b" becomes "ab". &amp; is
            // decoded before &lt;, so "&amp;lt;" becomes "&lt;" and then "<".
            for (int i = 0; i < aryReg.Length; i++)
            {
                Regex regex = new Regex(aryReg[i], RegexOptions.IgnoreCase);
                strOutput = regex.Replace(strOutput, aryRep[i]);
            }
            // Angle brackets are removed after decoding, so brackets that came from &lt; and &gt;
            // are removed too: "&lt;b&gt;" ends as "b". A bare "\n" that is not part of "\r\n" is
            // kept.
            strOutput = strOutput.Replace("<", "");
            strOutput = strOutput.Replace(">", "");
            strOutput = strOutput.Replace("\r\n", "");
            return strOutput.Trim();
        }
        /// <summary> 
        /// 将 Stream 复制到 MemoryStream 
        /// </summary> 
        /// <param name="mystream">Stream</param>
        /// <returns></returns>
        public MemoryStream MemoryToStream(Stream mystream)
        {
            // Copies from the source's current position in 512-byte chunks until Read returns 0.
            // The returned stream's position is left at its end, so a caller must Seek to 0 before
            // reading it.
            MemoryStream memStream = new MemoryStream();
            int CurrentPos = 0;
            byte[] buffer = new byte[512];
            while ((CurrentPos = mystream.Read(buffer, 0, 512)) > 0)
            {
                memStream.Write(buffer, 0, CurrentPos);
            }
            return memStream;
        }
        [Obsolete("此方法已过时，请使用新的 GetHtml3(Config.RequestConfig RC)")]
        public string GetHtml2(RequestConfig RC)
        {
            // Starts the retry count at 0 and returns only RC.Html. Status, headers and encoding
            // still land on the RC object the caller passed in.
            return GetHtml2(RC, 0).Html;
        }
        public RequestConfig GetHtml3(RequestConfig RC)
        {
            // Returns the same RC instance that was passed in, not a copy, with the results of the
            // request written into it.
            return GetHtml2(RC, 0);
        }

        /// <summary>
        /// 自动识别编码
        /// </summary>
        /// <param name="msTemp"></param>
        /// <returns></returns>
        public string AutoGetEncoding(MemoryStream msTemp)
        {
            // Rewinds first, so the caller's position does not matter. Blocks of 4096 bytes go to
            // the detector until the stream ends or the detector reports it is done. The stream is
            // left wherever reading stopped, and GetHtml2 treats a null result as nothing
            // detected.
            msTemp.Seek(0, SeekOrigin.Begin);
            int ReadSize = 0;
            byte[] buffer = new byte[4096];
            UniversalDetector detector = new UniversalDetector(null);
            while ((ReadSize = msTemp.Read(buffer, 0, buffer.Length)) > 0 && !detector.IsDone())
            {
                detector.HandleData(buffer, 0, ReadSize);
            }
            detector.DataEnd();
            return detector.GetDetectedCharset();
        }

        /// <summary>
        /// HTTP通讯
        /// </summary>
        /// <param name="RC"></param>
        /// <param name="ReConnHttp">重新连接次数</param>
        /// <returns></returns>
        public RequestConfig GetHtml2(RequestConfig RC, int ReConnHttp)
        {


            HttpWebRequest req = null;
            HttpWebResponse res = null;
            Stream resstrem = null;
            string Encodings;
            // The default encoding's WebName is used only when detection gives null.
            Encoding defaultEncoding = System.Text.Encoding.Default;//初始化编码
            DataCache oDataCache = new DataCache();

            try
            {
                // RC.Encoding must not be null, because it is trimmed later on the success path.
                Encodings = RC.Encoding;
                req = (HttpWebRequest)WebRequest.Create(RC.Url);
                // Restricted headers such as Referer, User-Agent or Host are skipped, since
                // Headers.Add rejects them. Referer and UserAgent are set through their properties
                // below. RC.Headers must not be null.
                foreach (string key in RC.Headers.AllKeys)
                    if (!WebHeaderCollection.IsRestricted(key)) req.Headers.Add(key, RC.Headers[key]);

                if (RC.Referer != null && RC.Referer != "")
                {
                    req.Referer = RC.Referer;
                }

                // The cached value is sent verbatim as the Cookie header, in whatever form
                // PostHtml2 stored it.
                if (oDataCache.GetCache(RC.CookieName) != null)
                {
                    req.Headers.Add("Cookie", oDataCache.GetCache(RC.CookieName).ToString());
                }
                req.Accept = "*/*";
                req.Headers.Add("Accept-Language", "zh-cn");
                req.UserAgent = RC.UserAgent;
                req.Headers.Add("Cache-Control", "no-cache");
                req.Timeout = RC.Timeout;
                req.AllowAutoRedirect = RC.AllowAutoRedirect;
                req.Method = "GET";
                req.KeepAlive = false;

                // A 4xx or 5xx reply makes GetResponse throw a WebException with ProtocolError
                // status, which the catch block handles.
                res = (HttpWebResponse)req.GetResponse();
                RC.StatusCode = res.StatusCode;
                // From here RC.Headers holds the response headers, so passing the same RC to
                // another request sends them as its request headers, less those that only the
                // request's own properties set (Date, Content-Length and the like).
                RC.Headers = res.Headers;
                // Only 200 reads the body. Any other status that GetResponse returns without
                // throwing reaches the final return, so RC.Html keeps whatever it held before.
                if (res.StatusCode == HttpStatusCode.OK)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        int CurrentPos = 0;
                        byte[] buffer = new byte[512];
                        resstrem = res.GetResponseStream();
                        while ((CurrentPos = resstrem.Read(buffer, 0, 512)) > 0)
                        {
                            ms.Write(buffer, 0, CurrentPos);
                        }

                        // The whole body is copied into buf before decoding, so multibyte
                        // characters split across 512-byte reads are decoded whole.
                        ms.Seek(0, SeekOrigin.Begin);
                        byte[] buf = new byte[ms.Length];
                        ms.Read(buf, 0, buf.Length);


                        // An empty or whitespace-only RC.Encoding triggers detection from the
                        // bytes, and the detected name (or the default encoding's, where the
                        // detector decides nothing) is written back to RC.Encoding.
                        if (Encodings.Trim().Length == 0)
                        {
                            // AutoGetEncoding rewinds ms itself, so the Seek above is not needed
                            // for detection.
                            Encodings = AutoGetEncoding(ms) ?? defaultEncoding.WebName;
                        }
                        // A non-empty RC.Encoding such as "gb2312" skips detection. The name must
                        // be one Encoding.GetEncoding accepts, or it throws an ArgumentException
                        // that the WebException handler does not catch.
                        string strHtml = System.Text.Encoding.GetEncoding(Encodings).GetString(buf);

                        if (RC.ToOneLine)
                        {
                            // Removes CR, LF and tab (char 9) with nothing put in their place, so
                            // "a\r\nb" becomes "ab". This also lets GetContentRE's "(.*?)" match
                            // content that was on several lines.
                            strHtml = strHtml.Replace("\r", "").Replace("\n", "").Replace(System.Convert.ToChar(9).ToString(), "");
                        }
                        res.Close();
                        ms.Close();
                        RC.Html = strHtml;
                        RC.Encoding = Encodings;
                        return RC;
                    }
                }
            }
            catch (WebException e)
            {
                // The server answered with an error status. Its code and description go into RC.
                // RC.Headers still holds the request headers here, because the copy from the
                // response had not been reached.
                if (e.Status == WebExceptionStatus.ProtocolError)
                {
                    RC.StatusDescription = ((HttpWebResponse)e.Response).StatusDescription;
                    RC.StatusCode = ((HttpWebResponse)e.Response).StatusCode;
                    e.Response.Close();
                    return RC;
                }
                else if (e.Status == WebExceptionStatus.ConnectFailure)
                {
                    // A connection failure retries by recursion, with no delay between tries.
                    // Calls with counts 0 to 4 each fail, and the fifth failure raises the count
                    // to 5, logs it, stores the status and returns. That makes five attempts in
                    // all.
                    ReConnHttp = ReConnHttp + 1;
                    if (ReConnHttp >= 5)
                    {
                        Utils.WriteLogFile("/Error/Connect", "ReConnHttp:" + ReConnHttp);
                        RC.Status = e.Status;
                        return RC;
                    }
                    else
                    {
                        return GetHtml2(RC, ReConnHttp);
                    }
                }

                // Any other WebException status, such as a timeout or a name resolution failure,
                // goes to the caller.
                throw e;
            }
            finally
            {
                // Runs on every exit, including the returns inside try and catch, so the response
                // is always released.
                if (res != null) res.Close();
            }
            return RC;
        }
        public string PostHtml2(RequestConfig RC)
        {
        
            HttpWebRequest req = null;
            HttpWebResponse res = null;
            StreamReader sr = null;
            Encoding EncodingData = System.Text.Encoding.Default;   //初始化编码
            string Encodings;

            Encodings = RC.Encoding;
            // Only "utf8" (no hyphen) picks UTF-8, compared without regard to case. "gb2312",
            // "utf-8" and any other name all keep Encoding.Default. RC.Encoding must not be null.
            if (Encodings.ToLower() == "utf8")
            {
                EncodingData = System.Text.Encoding.UTF8;
            }
            else if (Encodings.ToLower() == "gb2312")
            {
                EncodingData = System.Text.Encoding.Default;
            }
            DataCache oDataCache = new DataCache();
            req = (HttpWebRequest)WebRequest.Create(RC.Url);
            foreach (string key in RC.Headers.AllKeys)
                if (!WebHeaderCollection.IsRestricted(key)) req.Headers.Add(key, RC.Headers[key]);

            if (RC.Referer != null && RC.Referer != "")
            {
                req.Referer = RC.Referer;
            }

            if (oDataCache.GetCache(RC.CookieName) != null)
            {
                req.Headers.Add("Cookie", oDataCache.GetCache(RC.CookieName).ToString());
            }
            req.Accept = "*/*";
            req.Headers.Add("Accept-Language", "zh-cn");
            req.UserAgent = RC.UserAgent;
            req.Headers.Add("Cache-Control", "no-cache");

            // ASCII turns every non-ASCII character into '?', so RC.PostInfo must already be
            // URL-encoded form data.
            byte[] byteArray = Encoding.ASCII.GetBytes(RC.PostInfo);
            req.Method = "POST";
            req.ContentType = "application/x-www-form-urlencoded";
            // ContentLength comes from the encoded byte count and matches exactly what is written
            // below.
            req.ContentLength = byteArray.Length;
            req.Timeout = RC.Timeout;
            // With redirects off, the response read below, including its Set-Cookie, is the direct
            // reply to this POST rather than a followed redirect target.
            req.AllowAutoRedirect = false;
            // The body is sent at once, without waiting for a 100 Continue reply.
            req.ServicePoint.Expect100Continue = false;
            Stream newStream = req.GetRequestStream();
            newStream.Write(byteArray, 0, byteArray.Length);
            newStream.Close();
            // There is no try/catch in this method, so a WebException from an error status goes
            // straight to the caller, unlike GetHtml2.
            res = (HttpWebResponse)req.GetResponse();
            if (RC.IsGetCookie)
            {
                // Get joins repeated Set-Cookie headers into one comma-separated string. That raw
                // text, attributes included, is what all three request methods later send as the
                // Cookie header.
                string Cookie = res.Headers.Get("Set-Cookie");
                oDataCache.AddObject(RC.CookieName, Cookie);
                // The login time is stored beside the cookie under CookieName + "LoginTime";
                // nothing in this class reads it.
                oDataCache.AddObject(RC.CookieName + "LoginTime", DateTime.Now);
            }
            // The body is decoded with the encoding chosen above; no charset detection happens on
            // this path.
            sr = new StreamReader(res.GetResponseStream(), EncodingData);
            string strHtml = sr.ReadToEnd();
            if (res != null)
            {
                res.Close();
                res = null;
            }
            if (sr != null) sr.Close();
            if (req != null) req = null;

            return strHtml;
        }
        /// <summary>
        /// 上传文件
        /// </summary>
        /// <param name="RC"></param>
        /// <returns></returns>
        public string UploadFile(RequestConfig RC)
        {
            DataCache oDataCache = new DataCache();
            string Results = "";

            // The whole file is read into memory. The body is HttpHeaderString bytes, then the
            // file bytes, then HttpFooterString bytes. So the caller must supply the multipart
            // boundary text and a RC.ContentType that matches it. The header is encoded with
            // Encoding.Default and the footer with ASCII.
            byte[] FormData = StreamToBytes(FileToStream(RC.FilePath));//获取表单数据
            BinaryReader br = null;

            byte[] FooterData = System.Text.Encoding.ASCII.GetBytes(RC.HttpFooterString);          //获得表尾数据
            byte[] HeaderData = System.Text.Encoding.Default.GetBytes(RC.HttpHeaderString); //获得表头数据

            HttpWebRequest req = (HttpWebRequest)WebRequest.Create(new Uri(RC.Url));
            foreach (string key in RC.Headers.AllKeys)
                if (!WebHeaderCollection.IsRestricted(key)) req.Headers.Add(key, RC.Headers[key]);
            req.Accept = "image/jpeg, application/x-ms-application, image/gif, application/xaml+xml, image/pjpeg, application/x-ms-xbap, application/x-shockwave-flash, application/vnd.ms-excel, application/vnd.ms-powerpoint, application/msword, */*";
            // The Referer is the upload URL itself.
            req.Referer = RC.Url;
            req.ContentType = RC.ContentType;
            req.UserAgent = RC.UserAgent;
            req.Headers.Add("Accept-Language", "zh-cn");
            req.Headers.Add("Cache-Control", "no-cache");
            if (oDataCache.GetCache(RC.CookieName) != null)
            {
                req.Headers.Add("Cookie", oDataCache.GetCache(RC.CookieName).ToString());
            }
            req.Method = "POST";
            // With write buffering off, ContentLength must be set before GetRequestStream; the
            // assignment further down does that.
            req.AllowWriteStreamBuffering = false;
            req.ServicePoint.Expect100Continue = RC.Expect100Continue;
            req.Timeout = RC.Timeout;



            try
            {
                ArrayList Data = new ArrayList();
                Data.AddRange(HeaderData);
                Data.AddRange(FormData);
                Data.AddRange(FooterData);

                // The ArrayList boxes each byte before ToArray rebuilds a byte array, so memory
                // use grows with file size several times over.
                byte[] allData = (byte[])Data.ToArray(typeof(byte));
                System.IO.MemoryStream ms = new System.IO.MemoryStream(allData);
                br = new System.IO.BinaryReader(ms);

                req.ContentLength = allData.Length;



                int Readsize = 4096;
                byte[] buffer = new byte[Readsize];

                Readsize = br.Read(buffer, 0, Readsize);
                Stream sendStream = req.GetRequestStream();
                while (Readsize > 0)
                {
                    sendStream.Write(buffer, 0, Readsize);
                    // Readsize doubles as the request size and the count read, so after a short
                    // read the next request asks for fewer bytes. From a MemoryStream a short read
                    // only comes at the end: 10000 bytes go as 4096, 4096 and 1808, then Read
                    // returns 0.
                    Readsize = br.Read(buffer, 0, Readsize);
                }
                sendStream.Close();
                WebResponse httpWResp = req.GetResponse();

                Stream responseStream = httpWResp.GetResponseStream();
                // The reply is always decoded with Encoding.Default, whatever RC.Encoding says,
                // and its status is not checked here.
                StreamReader myStreamReader = new StreamReader(responseStream, System.Text.Encoding.Default);
                Results = myStreamReader.ReadToEnd();

                responseStream.Close();
                myStreamReader.Close();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                br.Close();
            }
            return Results;

        }

        #region Myfunction
        /// <summary>
        /// Stream转byte
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public static byte[] StreamToBytes(System.IO.Stream stream)
        {
            // Takes Length bytes from the current position in a single Read, then rewinds to 0.
            // That needs a seekable stream, such as the one FileToStream returns.
            byte[] bytes = new byte[stream.Length];
            stream.Read(bytes, 0, bytes.Length);

            // 设置当前流的位置为流的开始 
            stream.Seek(0, System.IO.SeekOrigin.Begin);
            return bytes;
        }

        /// <summary>
        /// File转Stream
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public static System.IO.Stream FileToStream(string fileName)
        {
            // FileShare.Read lets other readers in but blocks writers while the file is open. The
            // file is closed before returning, and the MemoryStream starts at position 0.
            FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
            byte[] bytes = new byte[fileStream.Length];
            fileStream.Read(bytes, 0, bytes.Length);
            fileStream.Close();
            return new MemoryStream(bytes);

        }
        #endregion Myfunction

        public string DownFile(string URL, string SaveName)
        {
            return DownFiles(URL, SaveName);
        }
        public string DownFiles(string URL, string SaveName)
        {
            string DownLoadUrl = URL;


            System.Net.WebClient wc = new WebClient();
            string autoName = SaveName == null ? "" : SaveName;

            // A null SaveName becomes "", and that name is returned on success.
            string DownloadPath = Utils.GetMapPath("" + autoName);

            if (!System.IO.File.Exists(DownloadPath))
            {
                Utils.CreateDir(DownloadPath);
            }
            try
            {
                // Any failure in the download is caught, and it returns null instead of a name.
                wc.DownloadFile(DownLoadUrl, DownloadPath);
                wc.Dispose();
            }
            catch
            {
                wc.Dispose();
                return null;
            }
            return autoName;
        }

        #region 正则提取指定内容
        /// <summary>
        /// 正则提取指定内容
        /// </summary>
        /// <param name="str">提取范围</param>
        /// <param name="start">开始</param>
        /// <param name="last">结束</param>
        /// <param name="Separator">分割符</param>
        /// <param name="IndexOf">检查不包含该字符的，略过</param>
        /// <returns></returns>
        public string GetContentRE(string str, string start, string last, string Separator, string IndexOf)
        {
            // Takes every "(.*?)" match between start and last, keeps group 1, adds Separator
            // after each value, and skips values that lack IndexOf.
            return GetContentRE(str, start, last, "(.*?)", false, false, Separator, IndexOf, -1, 1);
        }
        /// <summary>
        /// 正则提取指定内容
        /// </summary>
        /// <param name="str">提取范围</param>
        /// <param name="REx">正则</param>
        /// <param name="RegexGroup">匹配组</param>
        /// <returns></returns>
        public string GetContentRE(string str, string REx, int RegexGroup)
        {
            // REx is the whole pattern, since start and last are empty. Every match's group is
            // joined with no separator.
            return GetContentRE(str, "", "", REx, false, false, "", "", -1, RegexGroup);
        }
        /// <summary>
        /// 正则提取指定内容
        /// </summary>
        /// <param name="str">提取范围</param>
        /// <param name="REx">正则</param>
        /// <param name="McCount">重复匹配次数</param>
        /// <param name="RegexGroup">匹配组</param>
        /// <returns></returns>
        public string GetContentRE(string str, string REx, int McCount, int RegexGroup)
        {
            // Like the overload above, but takes only the first McCount matches.
            return GetContentRE(str, "", "", REx, false, false, "", "", McCount, RegexGroup);
        }
        /// <summary>
        /// 正则提取指定内容
        /// </summary>
        /// <param name="str">提取范围</param>
        /// <param name="start">开始</param>
        /// <param name="last">结束</param>
        /// <returns></returns>
        public string GetContentRE(string str, string start, string last, string Separator)
        {
            // The separator follows each value, the last one too, so two matches give "a,b," and
            // not "a,b".
            return GetContentRE(str, start, last, "(.*?)", false, false, Separator, "", -1, 1);
        }
        /// <summary>
        /// 正则提取指定内容
        /// </summary>
        /// <param name="str">提取范围</param>
        /// <param name="start">开始</param>
        /// <param name="last">结束</param>
        /// <param name="wrapInMarkers">是否提取第一个</param>
        /// <returns></returns>
        public string GetContentRE(string str, string start, string last, bool wrapInMarkers)
        {
            // wrapInMarkers = true wraps each match in its markers. It does not limit the result to
            // the first match.
            return GetContentRE(str, start, last, "(.*?)", wrapInMarkers, false, "", "", -1, 1);
        }
        /// <summary>
        /// 正则提取指定内容
        /// </summary>
        /// <param name="str">提取范围</param>
        /// <param name="start">开始</param>
        /// <param name="last">结束</param>
        /// <returns></returns>
        public string GetContentRE(string str, string start, string last)
        {
            // All matches are joined with no separator, so "a" and "bc" come out as "abc".
            return GetContentRE(str, start, last, "(.*?)", false, false, "", "", -1, 1);
        }
        /// <summary>
        /// 正则提取指定内容
        /// </summary>
        /// <param name="str">提取范围</param>
        /// <param name="start">开始，</param>
        /// <param name="last">结束</param>
        /// <returns></returns>
        public string GetContentRE(string str, string start, string last, int McCount, int RegexGroup)
        {
            // Stops after McCount matches and returns RegexGroup of each. Group 1 is the "(.*?)"
            // between start and last.
            return GetContentRE(str, start, last, "(.*?)", false, false, "", "", McCount, RegexGroup);
        }
        /// <summary>
        /// 正则提取指定内容
        /// </summary>
        /// <param name="str">提取范围</param>
        /// <param name="start">开始，</param>
        /// <param name="last">结束</param>
        /// <returns></returns>
        public string GetContentRE(string str, string start, string last, int McCount)
        {
            // Keeps group 1 of at most McCount matches, joined with no separator.
            return GetContentRE(str, start, last, "(.*?)", false, false, "", "", McCount, 1);
        }
        /// <summary>
        /// 匹配指定内容并存储被匹配内容
        /// </summary>
        /// <param name="str">匹配范围</param>
        /// <param name="start">开始范围</param>
        /// <param name="last">结束范围</param>
        /// <param name="REx">要匹配的正则表达式</param>
        /// <param name="wrapInMarkers">是否全部返回</param>
        /// <param name="Dstr">是否单引号换成双引号，IE下写函数换一下</param>
        /// <param name="Separator">存储的分割符，string.Empty为只匹配第一个</param>
        /// <param name="IndexOf">检查不包含该字符的，略过</param>
        /// <param name="McCount">循化匹配次数，为-1全部页显示</param>
        /// <param name="RegexGroup">返回哪个匹配组</param>
        /// <returns>返回匹配到的内容，并添加到字符串</returns>
        public string GetContentRE(string str, string start, string last, string REx, bool wrapInMarkers, bool Dstr, string Separator, string IndexOf, int McCount, int RegexGroup)
        {
            string newstart;
            string Rex = REx;//第一个定义为正则表达式
            string newlast;
            string pattern;
            Regex regex;
            string Source;
            MatchCollection matches;
            int i;
            if (Dstr)
            {
                // Dstr changes only start and last, so the quotes also change in the wrapped
                // output; REx stays as given.
                newstart = start.Replace("'", "\"");
                newlast = last.Replace("'", "\"");
            }
            else
            {
                newstart = start;
                newlast = last;
            }
            // start and last are joined in as regex text without escaping, so characters such as
            // '(', '.' or '?' in them act as regex syntax.
            pattern = newstart + Rex + newlast;
            string result = "";
            // There are no options, so matching is case-sensitive and '.' does not cross line
            // breaks.
            regex = new Regex(pattern);
            Source = str;
            matches = regex.Matches(Source);
            // McCount is limited to the number of matches, and -1 or below means all of them. With
            // 2 matches, 5 becomes 2 and 1 keeps only the first; 0 gives "".
            if ((McCount) >= matches.Count)
            {
                McCount = matches.Count;
            }
            if (McCount <= -1)
            {
                McCount = matches.Count;
            }
            if (wrapInMarkers == false)
            {
                for (i = 0; i <= (McCount - 1); i++)
                {
                    // Skipped matches still count toward McCount: with McCount 2 and a first match
                    // that lacks IndexOf, at most one value is returned. A RegexGroup beyond the
                    // pattern's groups gives empty values, so only separators are added.
                    if (IndexOf == "")
                    {
                        result = (result + matches[i].Groups[RegexGroup].Value.Trim() + Separator);
                    }
                    else
                    {
                        if (matches[i].Groups[RegexGroup].Value.Trim().IndexOf(IndexOf) != -1)
                        {
                            result = (result + matches[i].Groups[RegexGroup].Value.Trim() + Separator);
                        }
                    }
                }
            }
            else if (wrapInMarkers)
            {
                for (i = 0; i <= (McCount - 1); i++)
                {
                    if (IndexOf == "")
                    {
                        result = (result + newstart + matches[i].Groups[RegexGroup].Value.Trim() + Separator + newlast);
                    }
                    else
                    {
                        if (matches[i].Groups[RegexGroup].Value.Trim().IndexOf(IndexOf) != -1)
                        {
                            result = (result + newstart + matches[i].Groups[RegexGroup].Value.Trim() + Separator + newlast);
                        }
                    }
                }
            }
            return result;
        }
  
        #endregion
    }
}
