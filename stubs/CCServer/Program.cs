// Stands in for the product's server, which can't be had: XMPP, the picture socket, the SOAP time
// service and the web endpoints the client posts to, all on 127.0.0.1, with the ports from
// CCServer.exe.config and the accounts from seed.txt beside the program.
using System;
using System.Configuration;
using System.IO;
using System.Threading;

namespace CCServer
{
    public static class Program
    {
        public static string Address;
        static readonly object logLock = new object();

        public static void Main(string[] args)
        {
            Address = ConfigurationManager.AppSettings["Address"];
            Store.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["Seed"]));
            Http.Start(Address, int.Parse(ConfigurationManager.AppSettings["HttpPort"]));
            Xmpp.Start(Address, int.Parse(ConfigurationManager.AppSettings["XmppPort"]));
            Pictures.Start(Address, int.Parse(ConfigurationManager.AppSettings["FilePort"]));
            Log("server", "started, " + Store.Accounts.Count + " accounts, " + Store.Districts.Count + " business districts");
            Thread.Sleep(Timeout.Infinite);
        }

        // One line per request and reply.
        public static void Log(string who, string text)
        {
            lock (logLock)
                Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + who + " " + text.Replace("\r", "").Replace("\n", " "));
        }
    }
}
