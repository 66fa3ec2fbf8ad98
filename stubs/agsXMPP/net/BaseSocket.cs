// Stands in for the agsXMPP library (the maker's customised build): the connection's socket.
using System.Net.Security;
using System.Net.Sockets;

namespace agsXMPP.net
{
    public enum SocketConnectionType { Direct }

    public class BaseSocket
    {
        public delegate void OnSocketDataHandler(object sender, byte[] data, int count);

        /// <summary>Asked about a server certificate; this build speaks plain TCP only, so never raised.</summary>
        public event RemoteCertificateValidationCallback OnValidateCertificate;

        internal TcpClient Tcp { get; set; }

        public bool Connected { get { TcpClient t = Tcp; return t != null && t.Connected; } }
    }
}
