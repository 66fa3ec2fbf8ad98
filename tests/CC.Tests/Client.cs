using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

// One client and one server at a time: they share the ports and the program's statics.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace CC.Tests
{
    /// <summary>
    /// The client as the program starts it (frmDefault.Main on a UI thread of its own), against the
    /// stand-in server started beside it on free ports (a copy of the server, and the client's
    /// settings beside the tests, point at them). Code that touches the windows runs on the UI
    /// thread (Ui).
    /// </summary>
    public sealed class Client : IDisposable
    {
        static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));
        static readonly string ServerDir = Path.Combine(Path.GetTempPath(), "ccserver-" + Process.GetCurrentProcess().Id);
        readonly Process server;
        public readonly frmDefault Form;

        static Client()
        {
            // Each run starts with no user's data and no saved accounts.
            string users = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Users");
            if (Directory.Exists(users))
                Directory.Delete(users, true);
            File.Copy(Path.Combine(Root, "CC/obj/Debug/net48/user.db"), Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "user.db"), true);
            // Mono's file dialog opens in the folder it used last (~/.mono/mwf_config), or on the
            // desktop where that folder is gone; the tests type a full path and press Open, which
            // it refuses while that folder does not exist.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
            Directory.CreateDirectory(ServerDir);
            foreach (string f in Directory.GetFiles(Path.Combine(Root, "stubs/CCServer/bin/Debug/net48")))
                File.Copy(f, Path.Combine(ServerDir, Path.GetFileName(f)), true);
        }

        /// <summary>
        /// Every client gets a server on ports of its own, so that a connection an earlier client
        /// opened (it keeps the port it opened with) never reaches the next server, and a web
        /// connection left to an earlier server never holds up the next client's requests.
        /// </summary>
        static void Ports()
        {
            CC.code.FormAccess.ServicePort = FreePort();
            CC.code.FormAccess.FilePort = FreePort();
            int http = FreePort();
            string ini = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config/ini.config");
            File.WriteAllText(ini, Regex.Replace(File.ReadAllText(ini), @"127\.0\.0\.1:\d+", "127.0.0.1:" + http));
            foreach (FieldInfo url in typeof(CC.code.FormAccess).GetFields().Where(f => f.Name.EndsWith("Url")))
                url.SetValue(null, Regex.Replace((string)url.GetValue(null), @"127\.0\.0\.1:\d+", "127.0.0.1:" + http));
            string config = Path.Combine(ServerDir, "CCServer.exe.config");
            string text = Regex.Replace(File.ReadAllText(config), "(\"XmppPort\" value=\")\\d+", "${1}" + CC.code.FormAccess.ServicePort);
            text = Regex.Replace(text, "(\"FilePort\" value=\")\\d+", "${1}" + CC.code.FormAccess.FilePort);
            File.WriteAllText(config, Regex.Replace(text, "(\"HttpPort\" value=\")\\d+", "${1}" + http));
        }

        /// <summary>
        /// One UI thread makes every control of the tests and runs Main once for each client: Mono's
        /// WinForms marshals through a control made on the first thread that had one.
        /// </summary>
        internal static readonly System.Collections.Concurrent.BlockingCollection<Action> queue = new System.Collections.Concurrent.BlockingCollection<Action>();
        static readonly Thread ui = StartUi();

        static Thread StartUi()
        {
            Thread t = new Thread(() =>
            {
                foreach (Action a in queue.GetConsumingEnumerable())
                    a();
            });
            t.SetApartmentState(ApartmentState.STA);
            t.IsBackground = true;
            t.Start();
            return t;
        }

        /// <summary>Runs a test's own controls on the UI thread, when no client is running.</summary>
        public static void OnUiThread(Action a)
        {
            Exception error = null;
            ManualResetEvent done = new ManualResetEvent(false);
            queue.Add(() =>
            {
                try { a(); }
                catch (Exception e) { error = e; }
                done.Set();
            });
            done.WaitOne();
            if (error != null)
                throw new TargetInvocationException(error);
        }

        static int FreePort()
        {
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        static Client current;

        /// <summary>Set when Main has returned.</summary>
        public readonly ManualResetEvent Ended = new ManualResetEvent(false);

        public Client()
        {
            current = this;
            // A free port can be taken by another socket before the server binds it: the server
            // then exits, and it is started again on ports chosen again.
            Func<bool> started = () => { lock (Log) return Log.Any(l => l != null && l.Contains("server started")); };
            do
            {
                Ports();
                server = Process.Start(new ProcessStartInfo("mono", "CCServer.exe")
                {
                    WorkingDirectory = ServerDir,
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                });
                server.OutputDataReceived += (s, e) => { lock (Log) Log.Add(e.Data); };
                server.BeginOutputReadLine();
                Until(() => started() || server.HasExited);
            } while (!started());
            queue.Add(() =>
            {
                try { typeof(frmDefault).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { new string[0] }); }
                finally { Ended.Set(); }
            });
            try
            {
                Until(() => Application.OpenForms.OfType<frmDefault>().Any(f => f.Visible));
            }
            catch
            {
                server.Kill();
                throw;
            }
            Form = Application.OpenForms.OfType<frmDefault>().First();
        }

        /// <summary>The server's log lines.</summary>
        public readonly System.Collections.Generic.List<string> Log = new System.Collections.Generic.List<string>();

        public T Ui<T>(Func<T> f)
        {
            return (T)Form.Invoke(f);
        }

        public void Ui(Action a)
        {
            Form.Invoke(a);
        }

        /// <summary>A private field of a window or control.</summary>
        public static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        }

        /// <summary>Calls a private method, such as an event handler, of a window or control.</summary>
        public static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        /// <summary>Types the account into the login panel and presses the login button.</summary>
        public void Login(string user, string password)
        {
            Ui(() =>
            {
                CC.control.LogIn logIn = Field<CC.control.LogIn>(Form, "logIn1");
                logIn.cltUserName1.tbUserName.Text = user;
                logIn.tbPwd.Text = password;
                Call(logIn, "lbtnLogin_Click", logIn, EventArgs.Empty);
            });
        }

        public static void Until(Func<bool> condition, int ms = 20000)
        {
            for (int t = 0; t < ms; t += 100, Thread.Sleep(100))
                if (condition())
                    return;
            lock (current.Log)
                throw new TimeoutException("the server's last lines:\n" + string.Join("\n", current.Log.Skip(Math.Max(0, current.Log.Count - 15))));
        }

        public void Dispose()
        {
            // The window's timers would open the connection again (the poll, the idle and status
            // timers through SendPresn). The server goes before the window, so that the last
            // writes of the connection still reach it.
            if (!Ended.WaitOne(0))
                Ui(() =>
                {
                    foreach (FieldInfo f in typeof(frmDefault).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public))
                        if (f.FieldType == typeof(System.Windows.Forms.Timer))
                            ((System.Windows.Forms.Timer)f.GetValue(Form)).Stop();
                    Field<agsXMPP.XmppClientConnection>(Form, "XmppCon").Close();
                });
            server.Kill();
            server.WaitForExit();
            Thread.Sleep(500);
            // Dialogs a test left open (message boxes too) are closed on their own threads, then
            // the main window; Main has returned before the next client starts.
            for (int i = 0; i < 20 && !Ended.WaitOne(i == 0 ? 0 : 1000); i++)
                foreach (Form f in Application.OpenForms.Cast<Form>().ToArray().Reverse())
                    try { f.BeginInvoke(new Action(f.Close)); }
                    catch (InvalidOperationException) { }
            // The fonts and images of the closed windows are finalized now, while no window
            // draws: libgdiplus could crash (a double free in GdipDeleteFont) where its finalizer
            // thread deleted fonts while the next client drew.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }
}
