// Stands in for the agsXMPP library (the maker's customised build): the picture socket, a second
// TCP connection to the server's FilePort carrying ImageMsg frames (framing in image/ImageMsg.cs).
// The XMPP-style settings are kept as set; only Server and Port are used.
using System;
using System.Net.Sockets;
using System.Threading;
using agsXMPP.image;

namespace agsXMPP
{
    public class FileClientConnection
    {
        public delegate void jieTuImage(ImageMsg imsg);
        public delegate void loginImage();

        /// <summary>A picture frame arrived (raised on the socket thread).</summary>
        public event jieTuImage JieTuImage;

        /// <summary>The socket is connected: time to send the "Link" frame.</summary>
        public event loginImage LoginImage;

        private readonly object sendLock = new object();
        private TcpClient current;

        public string Server { get; set; }
        public int Port { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Resource { get; set; }
        public int Priority { get; set; }
        public bool UseSSL { get; set; }
        public bool AutoResolveConnectServer { get; set; }
        public bool UseCompression { get; set; }
        public bool RegisterAccount { get; set; }
        public bool EnableCapabilities { get; set; }
        public string ClientVersion { get; set; }
        public Capabilities Capabilities { get; } = new Capabilities();

        /// <summary>Connects on a background thread; an open connection is closed first.</summary>
        public void Open()
        {
            TcpClient tcp = new TcpClient();
            TcpClient old = Interlocked.Exchange(ref current, tcp);
            if (old != null) old.Close();
            new Thread(() => Run(tcp)) { IsBackground = true, Name = "picture socket" }.Start();
        }

        /// <summary>Writes a frame; dropped while there is no connection.</summary>
        public void Send(byte[] data)
        {
            TcpClient tcp = current;
            try
            {
                if (tcp != null && tcp.Connected)
                    lock (sendLock) tcp.GetStream().Write(data, 0, data.Length);
            }
            catch (Exception)
            {
            }
        }

        private void Run(TcpClient tcp)
        {
            try
            {
                tcp.Connect(Server, Port);
                LoginImage?.Invoke();
                ImageMsg msg;
                while ((msg = ImageMsg.Read(tcp.GetStream())) != null && current == tcp)
                    JieTuImage?.Invoke(msg);
            }
            catch (Exception)
            {
            }
            Interlocked.CompareExchange(ref current, null, tcp);
            tcp.Close();
        }
    }
}
