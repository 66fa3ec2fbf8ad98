/*
 * Exercises the content library (ContentOP, RequestConfig, DataCache, ConfigInfo) against real
 * HTTP. Each network test calls Serve, which starts an HttpListener on a free loopback port and
 * answers a fixed number of requests on a background thread. The reply lambda records what the
 * client sent into captured locals, such as the user agent, cookie or body, and the test then
 * asserts on both those values and what ContentOP returned or wrote into the RequestConfig. The
 * remaining tests run the HTML-cleaning, regex extraction, stream and cookie-domain helpers on
 * fixed inputs.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using Web.Common;
using Web.Config;
using Web.NetContent;
using Web.NetContent.Config;
using Xunit;

namespace CC.Tests
{
    /// <summary>The library jobs L01–L10 of Web.NetContent and Web.Config.</summary>
    public class WebLibraryTests
    {
        /// <summary>
        /// One ContentOP per test class instance; xUnit creates a new instance for each test.
        /// </summary>
        private readonly ContentOP co = new ContentOP();

        /// <summary>
        /// Binding port 0 lets the system pick an unused port, which is read back and released so
        /// HttpListener can bind it.
        /// </summary>
        private static int FreePort()
        {
            TcpListener t = new TcpListener(IPAddress.Loopback, 0);
            t.Start();
            int port = ((IPEndPoint)t.LocalEndpoint).Port;
            t.Stop();
            return port;
        }

        /// <summary>Serves the next count requests on 127.0.0.1 with reply; returns the base URL.</summary>
        private static string Serve(Action<HttpListenerContext> reply, int count = 1)
        {
            // A trailing slash is needed, since HttpListener prefixes must end in "/".
            string url = "http://127.0.0.1:" + FreePort() + "/";
            HttpListener l = new HttpListener();
            l.Prefixes.Add(url);
            l.Start();
            new Thread(() =>
            {
                // The listener closes after count requests, so count must equal the number of
                // requests the test makes; a further request would be refused.
                for (int i = 0; i < count; i++)
                {
                    HttpListenerContext c = l.GetContext();
                    reply(c);
                    // Closing here finishes every reply, even when the reply lambda only sets
                    // status and headers.
                    c.Response.Close();
                }
                l.Close();
            }) { IsBackground = true }.Start();
            return url;
        }

        private static void Send(HttpListenerContext c, int status, byte[] body)
        {
            c.Response.StatusCode = status;
            // Asks the client to close the connection after each reply instead of keeping it open.
            c.Response.KeepAlive = false;
            c.Response.OutputStream.Write(body, 0, body.Length);
        }

        private static string Body(HttpListenerContext c)
        {
            // ASCII suffices because every posted body in these tests is plain ASCII.
            using (StreamReader r = new StreamReader(c.Request.InputStream, Encoding.ASCII))
                return r.ReadToEnd();
        }

        [Fact]
        public void L01_HtmlCleaning()
        {
            // Tags and their attributes are removed while the text between them stays, so "a
            // <b>b</b> c" becomes "a b c".
            Assert.Equal("a b c", co.regularExpressionsOfHTML("a <b class=\"x\">b</b> c"));
            // Outer div unwrapped, table and cell attributes dropped and the spaces around x
            // trimmed.
            Assert.Equal("<table><td>x</td></table>", co.ClearStyle("<div class=\"c\"><table border=1><td style=\"s\"> x </td></table></div>"));
            // By default the full-width colon and the space are removed along with the span,
            // leaving "ab".
            Assert.Equal("ab", co.ClearStyle("<span>a：</span> b"));
            // With the colon passed as the second argument it stays in the output.
            Assert.Equal("a：b", co.ClearStyle("a：b", "："));
            Assert.Equal("go here", co.ClearALink(" <a href=\"x.html\">go</a> here"));
            Assert.Equal("ab", co.ClearImg("a<img src=\"p.gif\"/>b"));
            // The alt text between <img> and </img> is removed along with the tags.
            Assert.Equal("xy", co.ClearImg("x<img src=q>alt</img>y"));
            Assert.Equal("ab", co.ClearScript("a<script type=\"text/javascript\">x()</script>b"));
            Assert.Equal("ab", co.ClearHtmlRem("a<!-- note -->b"));
            // Script content is dropped and &amp; becomes "&", while the escaped "&lt;b&gt;"
            // leaves only "b".
            Assert.Equal("Hi & bye b", co.StripHTML("<script>x()</script><p class=\"a\">Hi &amp; bye</p> &lt;b&gt;"));
        }

        [Fact]
        public void L02_GetHtml3FillsTheConfigFromTheReply()
        {
            string ua = null, cookie = null;
            string url = Serve(c =>
            {
                ua = c.Request.UserAgent;
                cookie = c.Request.Headers["Cookie"];
                c.Response.AddHeader("X-Page", "1");
                // The body is gb2312 and contains CR, LF and tab between tags, which the expected
                // Html lacks.
                Send(c, 200, Encoding.GetEncoding("gb2312").GetBytes("<b>价格</b>\r\n\t<i>100</i>"));
            });
            // No cookie is cached under this name, so the request must carry no Cookie header.
            RequestConfig rc = co.GetHtml3(new RequestConfig { Url = url, CookieName = "NoSuchCookie" });
            Assert.Equal("<b>价格</b><i>100</i>", rc.Html);
            Assert.Equal(HttpStatusCode.OK, rc.StatusCode);
            Assert.Equal("1", rc.Headers["X-Page"]);
            Assert.Equal("gb2312", rc.Encoding);
            // The user agent GetHtml3 sends when the config sets none.
            Assert.Equal("Mozilla/4.0 (compatible; MSIE 7.0; Windows NT 5.1)", ua);
            Assert.Null(cookie);
        }

        [Fact]
        public void L02_EncodingIsDetectedWhenNoneIsGiven()
        {
            // A longer text gives detection enough multi-byte sequences to settle on a Chinese
            // encoding.
            string text = "<p>北京市朝阳区的供应信息：钢材、水泥、木材，欢迎来电咨询价格。</p>";
            string url = Serve(c => Send(c, 200, Encoding.GetEncoding("gb2312").GetBytes(text)));
            // An empty Encoding makes GetHtml3 detect the charset from the bytes instead of using
            // a given one.
            RequestConfig rc = co.GetHtml3(new RequestConfig { Url = url, Encoding = "" });
            // gb2312 bytes are reported as gb18030, its superset, which decodes them to the same
            // text; ToLower ignores case in the name.
            Assert.Equal("gb18030", rc.Encoding.ToLower());
            Assert.Equal(text, rc.Html);
        }

        [Fact]
        public void L02_ClientErrorIsKeptNotThrown()
        {
            string url = Serve(c => { c.Response.StatusDescription = "Not Found"; Send(c, 404, new byte[0]); });
            RequestConfig rc = new RequestConfig { Url = url, Html = "before" };
            // On a 404 GetHtml2 returns the config's Html unchanged instead of throwing, and
            // records the status code and description.
            Assert.Equal("before", co.GetHtml2(rc));
            Assert.Equal(HttpStatusCode.NotFound, rc.StatusCode);
            Assert.Equal("Not Found", rc.StatusDescription);
        }

        [Fact]
        public void L02_RefusedConnectionIsTriedFiveTimesThenLogged()
        {
            // The connect-failure log is one file per day under the mapped /Error/Connect path; it
            // is deleted first so the assertion sees only this run's entries.
            string log = Path.Combine(Utils.GetMapPath("/Error/Connect"), DateTime.Now.ToString("yyyy-MM-dd") + ".log");
            File.Delete(log);
            // A freshly freed port with nothing listening gives a refused connection.
            RequestConfig rc = co.GetHtml2(new RequestConfig { Url = "http://127.0.0.1:" + FreePort() + "/" }, 0);
            Assert.Equal(WebExceptionStatus.ConnectFailure, rc.Status);
            Assert.Null(rc.Html);
            // "ReConnHttp:5" shows the request was tried five times before being logged.
            Assert.Contains("ReConnHttp:5", File.ReadAllText(log));
        }

        [Fact]
        public void L02_AnEmptyPageIsReadWithTheDefaultEncoding()
        {
            // Zero bytes give detection nothing to read.
            string url = Serve(c => Send(c, 200, new byte[0]));
            RequestConfig rc = co.GetHtml3(new RequestConfig { Url = url, Encoding = "" });
            Assert.Equal("", rc.Html);
            // With nothing to detect, the encoding falls back to Encoding.Default.
            Assert.Equal(Encoding.Default.WebName, rc.Encoding);
        }

        [Fact]
        public void L02_TheSameConfigFetchesAgainAndRedirectsGiveBackTheirConnection()
        {
            string url = Serve(c =>
            {
                if (c.Request.Url.AbsolutePath == "/moved")
                    c.Response.RedirectLocation = "/page";
                Send(c, c.Request.Url.AbsolutePath == "/moved" ? 302 : 200, Encoding.ASCII.GetBytes("page"));
            }, 5);
            RequestConfig rc = co.GetHtml3(new RequestConfig { Url = url + "page" });
            // Passing the returned config back in must fetch the page again, so a used config
            // stays reusable.
            Assert.Equal("page", co.GetHtml3(rc).Html);
            // Redirects are not followed; each one leaves its connection free for the next.
            for (int i = 0; i < 3; i++)
                Assert.Equal("/page", co.GetHtml3(new RequestConfig { Url = url + "moved", Timeout = 5000 }).Headers["Location"]);
        }

        [Fact]
        public void L03_PostHtml2KeepsTheLoginCookieForGetHtml2()
        {
            string posted = null, type = null, cookie = null;
            string url = Serve(c =>
            {
                if (c.Request.HttpMethod == "POST")
                {
                    type = c.Request.ContentType;
                    posted = Body(c);
                    c.Response.AddHeader("Set-Cookie", "sid=42");
                    Send(c, 200, Encoding.ASCII.GetBytes("welcome"));
                }
                else
                {
                    cookie = c.Request.Headers["Cookie"];
                    Send(c, 200, Encoding.ASCII.GetBytes("home"));
                }
            }, 2);
            // Taken before the login so the cached login time can be checked as not earlier.
            DateTime before = DateTime.Now;
            // IsGetCookie with a CookieName stores the Set-Cookie value in DataCache under that
            // name and the login time under the name plus "LoginTime".
            Assert.Equal("welcome", co.PostHtml2(new RequestConfig { Url = url + "login", PostInfo = "u=a&p=b", IsGetCookie = true, CookieName = "TestLogin" }));
            Assert.Equal("u=a&p=b", posted);
            Assert.Equal("application/x-www-form-urlencoded", type);
            Assert.Equal("sid=42", new DataCache().GetCache("TestLogin"));
            Assert.True((DateTime)new DataCache().GetCache("TestLoginLoginTime") >= before);
            // A later GetHtml3 with the same CookieName sends the cached "sid=42" back as its
            // Cookie header.
            Assert.Equal("home", co.GetHtml3(new RequestConfig { Url = url + "home", CookieName = "TestLogin" }).Html);
            Assert.Equal("sid=42", cookie);
        }

        [Fact]
        public void L03_PostHtml2ThrowsOnAnErrorReply()
        {
            string url = Serve(c => Send(c, 500, new byte[0]));
            // Unlike GetHtml2 on a 404, PostHtml2 lets the WebException for a 500 reply escape,
            // with ProtocolError status.
            WebException e = Assert.Throws<WebException>(() => co.PostHtml2(new RequestConfig { Url = url, PostInfo = "x=1" }));
            Assert.Equal(WebExceptionStatus.ProtocolError, e.Status);
        }

        [Fact]
        public void L04_UploadFileSendsHeadFileAndFoot()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "file-bytes");
            string received = null;
            string url = Serve(c => { received = Body(c); Send(c, 200, Encoding.ASCII.GetBytes("saved")); });
            RequestConfig rc = new RequestConfig
            {
                Url = url, FilePath = file, ContentType = "multipart/form-data; boundary=BB",
                HttpHeaderString = "--BB\r\nContent-Disposition: form-data; name=\"f\"; filename=\"a.txt\"\r\n\r\n",
                HttpFooterString = "\r\n--BB--\r\n"
            };
            Assert.Equal("saved", co.UploadFile(rc));
            // The body must be exactly header, file bytes, footer, with nothing added between
            // them.
            Assert.Equal(rc.HttpHeaderString + "file-bytes" + rc.HttpFooterString, received);
            File.Delete(file);
        }

        [Fact]
        public void L05_DownFileSavesUnderTheMappedPath()
        {
            // Two requests: /a.bin gets 200, anything else 404.
            string url = Serve(c => Send(c, c.Request.Url.AbsolutePath == "/a.bin" ? 200 : 404, new byte[] { 1, 2, 3 }), 2);
            // DownFile returns the virtual path it was given and writes the bytes under
            // Utils.GetMapPath of that path.
            Assert.Equal("/Down/a.bin", co.DownFile(url + "a.bin", "/Down/a.bin"));
            Assert.Equal(new byte[] { 1, 2, 3 }, File.ReadAllBytes(Utils.GetMapPath("/Down/a.bin")));
            // DownFiles returns null when the server answers 404.
            Assert.Null(co.DownFiles(url + "missing", "/Down/b.bin"));
        }

        [Fact]
        public void L06_GetContentRE()
        {
            string html = "<li>a</li><li>b2</li><li>c</li>";
            // Every match between <li> and </li> is joined, with the separator also after the last
            // one.
            Assert.Equal("a,b2,c,", co.GetContentRE(html, "<li>", "</li>", ","));
            // The fifth argument keeps only matches containing "2".
            Assert.Equal("b2;", co.GetContentRE(html, "<li>", "</li>", ";", "2"));
            // An integer count takes the first two matches and joins them with no separator.
            Assert.Equal("ab2", co.GetContentRE(html, "<li>", "</li>", 2));
            // True keeps the start and end markers in the result.
            Assert.Equal("<li>a</li><li>b2</li><li>c</li>", co.GetContentRE(html, "<li>", "</li>", true));
            // A pattern with a group number returns that group of the match, here the digit.
            Assert.Equal("2", co.GetContentRE(html, @"<li>b(\d)</li>", 1));
            Assert.Equal("<p x=\"1\">", co.GetContentRE("<p x=\"1\">", "<p x='", "'>", "(.*?)", true, true, "", "", -1, 1));
        }

        [Fact]
        public void L07_StreamHelpers()
        {
            string file = Path.GetTempFileName();
            byte[] utf8 = Encoding.UTF8.GetBytes("供应信息：钢材、水泥、木材，欢迎来电咨询。");
            File.WriteAllBytes(file, utf8);
            // The same stream goes through StreamToBytes and then MemoryToStream; the MemoryStream
            // must still hold every byte.
            Stream fs = ContentOP.FileToStream(file);
            Assert.Equal(utf8, ContentOP.StreamToBytes(fs));
            MemoryStream ms = co.MemoryToStream(fs);
            Assert.Equal(utf8, ms.ToArray());
            // Encoding.UTF8.GetBytes writes no byte-order mark, so UTF-8 is recognised from the
            // bytes alone.
            Assert.Equal("UTF-8", co.AutoGetEncoding(ms));
            File.Delete(file);
        }

        [Fact]
        public void L09_CookieDomainFollowsTheRequestHost()
        {
            ConfigInfo ci = new ConfigInfo();
            // Subdomains reduce to the last two labels, for example a.b.cn.host.example to
            // host.example; localhost gives an empty domain and an IP address is kept whole.
            string[,] hosts = { { "shop.tradesite.example", "tradesite.example" }, { "a.b.cn.host.example", "host.example" },
                                { "localhost", "" }, { "www.host.example", "host.example" }, { "127.0.0.1", "127.0.0.1" } };
            try
            {
                for (int i = 0; i < hosts.GetLength(0); i++)
                {
                    // CookieDomin reads the host from HttpContext.Current, so each case installs a
                    // request for that host.
                    HttpContext.Current = new HttpContext(new HttpRequest("", "http://" + hosts[i, 0] + "/", ""), new HttpResponse(null));
                    Assert.Equal(hosts[i, 1], ci.CookieDomin);
                }
            }
            finally
            {
                // Cleared in finally so a later test does not see this fake request.
                HttpContext.Current = null;
            }
        }
    }
}
