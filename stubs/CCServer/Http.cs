// Stands in for the product's server: the SOAP time service (TimeServer.asmx, GetServerTime) and
// the web endpoints the scheduled repost posts to (sign.ashx, ManagePost.ashx) and the version the
// update check reads (update/version.txt, the setting Version), on plain HTTP.
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml;

namespace CCServer
{
    public static class Http
    {
        // A plain HTTP/1.1 listener (one request per connection) that answers whatever host name
        // the client puts in the Host header, on 127.0.0.1 only.
        public static void Start(string address, int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Parse(address), port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    ThreadPool.QueueUserWorkItem(_ => Serve(client));
                }
            }) { IsBackground = true }.Start();
        }

        static void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                string[] request = ReadLine(stream).Split(' ');
                NameValueCollection headers = new NameValueCollection();
                for (string h = ReadLine(stream); h.Length > 0; h = ReadLine(stream))
                {
                    int colon = h.IndexOf(':');
                    if (colon > 0) headers.Add(h.Substring(0, colon).Trim(), h.Substring(colon + 1).Trim());
                }
                if ((headers["Expect"] ?? "").StartsWith("100"))
                    stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"), 0, 25);
                // Only bodies sized by Content-Length are read, so a chunked request body arrives
                // here as empty. ASP.NET under IIS, which serves .asmx and .ashx pages, reads
                // chunked bodies.
                byte[] data = new byte[int.Parse(headers["Content-Length"] ?? "0")];
                for (int read = 0, n; read < data.Length; read += n)
                    if ((n = stream.Read(data, read, data.Length - read)) <= 0) break;
                string path = request.Length > 1 ? request[1].Split('?')[0] : "", body = Encoding.UTF8.GetString(data), cookie = null;
                Program.Log("http <-", request[0] + " " + path + " " + body);
                string reply, type = "text/plain; charset=utf-8", status = "200 OK";
                try
                {
                    if (path.EndsWith("/TimeServer.asmx", StringComparison.OrdinalIgnoreCase))
                    {
                        reply = TimeService(body);
                        type = "text/xml; charset=utf-8";
                    }
                    else if (path.EndsWith("/ctrl/ashx/sign.ashx", StringComparison.OrdinalIgnoreCase))
                        reply = Sign(HttpUtility.ParseQueryString(body), out cookie);
                    else if (path.EndsWith("/member/trade/ashx/ManagePost.ashx", StringComparison.OrdinalIgnoreCase))
                        reply = ManagePost(headers["Cookie"], HttpUtility.ParseQueryString(body));
                    else if (path.EndsWith("/update/version.txt", StringComparison.OrdinalIgnoreCase))
                        reply = ConfigurationManager.AppSettings["Version"];
                    else
                    {
                        status = "404 Not Found";
                        reply = "not found";
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, including a malformed SOAP body, returns plain text with the
                    // exception message. An ASP.NET web service answers a failed SOAP call with a
                    // soap:Fault envelope instead.
                    status = "500 Internal Server Error";
                    reply = ex.Message;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(reply);
                // Each connection gets exactly one response and is then closed, unlike IIS, which
                // keeps HTTP/1.1 connections open by default.
                string head = "HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + bytes.Length
                    + (cookie == null ? "" : "\r\nSet-Cookie: " + cookie) + "\r\nConnection: close\r\n\r\n";
                byte[] headBytes = Encoding.ASCII.GetBytes(head);
                stream.Write(headBytes, 0, headBytes.Length);
                stream.Write(bytes, 0, bytes.Length);
                Program.Log("http ->", status + " " + (cookie == null ? "" : "Set-Cookie: " + cookie + " ") + reply);
            }
        }

        static string ReadLine(Stream stream)
        {
            StringBuilder sb = new StringBuilder();
            for (int b = stream.ReadByte(); b >= 0 && b != '\n'; b = stream.ReadByte())
                if (b != '\r') sb.Append((char)b);
            return sb.ToString();
        }

        // SOAP 1.1, namespace http://tempuri.org/: GetServerTime answers the server's current time.
        static string TimeService(string body)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(body);
            if (doc.GetElementsByTagName("GetServerTime", "http://tempuri.org/").Count == 0)
                throw new InvalidOperationException("unknown SOAP operation");
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>"
                + "<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">"
                + "<soap:Body><GetServerTimeResponse xmlns=\"http://tempuri.org/\"><GetServerTimeResult>"
                + XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Local)
                + "</GetServerTimeResult></GetServerTimeResponse></soap:Body></soap:Envelope>";
        }

        // u=<user>&p=<plain password>: a cookie China1 when the account checks out.
        static string Sign(NameValueCollection form, out string cookie)
        {
            cookie = null;
            lock (Store.Lock)
            {
                Account a = Store.Find(form["u"]);
                if (a == null || a.Password != form["p"]) return "0";
                string token = Guid.NewGuid().ToString("N");
                Store.WebSessions[token] = a.Name;
                cookie = "China1=" + token + "; path=/";
                return "1";
            }
        }

        // type=repost&Page=1&keyword=&rid=<ids>&s=1, with the cookie from sign.ashx.
        static string ManagePost(string cookies, NameValueCollection form)
        {
            string user = null;
            lock (Store.Lock)
                foreach (string c in (cookies ?? "").Split(';'))
                {
                    string[] kv = c.Trim().Split(new[] { '=' }, 2);
                    if (kv[0] == "China1" && kv.Length == 2) Store.WebSessions.TryGetValue(kv[1], out user);
                }
            if (user == null) return "请先登录";
            if (form["type"] != "repost") return "未知操作";
            string[] ids = (form["rid"] ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            Program.Log("repost", user + " reposted " + string.Join(",", ids));
            return "重发成功" + ids.Length + "条";
        }
    }
}
