// Stands in for the product's server: the picture socket. A client names itself with a "Link"
// frame and leaves with "Close"; "GroupImg" frames go to the other members of the business district
// (with the district id as SendId), any other frame to its ReceverId (SendId stays the sender).
// Frames for a user whose picture connection is not linked in are kept until it links in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using agsXMPP.image;

namespace CCServer
{
    /// <summary>
    /// Accepts each picture connection and serves it on its own background thread. All threads
    /// share the linked streams and the kept frames under one lock. When a connection ends, its
    /// user's entry is removed only if it still points to that connection's stream, so a newer link
    /// by the same user is kept.
    /// </summary>
    public static class Pictures
    {
        static readonly Dictionary<string, Stream> linked = new Dictionary<string, Stream>();
        static readonly Dictionary<string, List<ImageMsg>> kept = new Dictionary<string, List<ImageMsg>>();

        public static void Start(string address, int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Parse(address), port);
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    new Thread(() => Serve(client)) { IsBackground = true }.Start();
                }
            }) { IsBackground = true }.Start();
        }

        static void Serve(TcpClient client)
        {
            Stream stream = client.GetStream();
            string me = null;
            try
            {
                for (ImageMsg m = ImageMsg.Read(stream); m != null; m = ImageMsg.Read(stream))
                {
                    Program.Log("picture <-", m.MsgHeader + " from " + m.SendId + " to " + m.ReceverId + " " + m.FileName + " " + m.MsgImage.Length + " bytes");
                    if (m.MsgHeader == "Link")
                    {
                        me = m.SendId;
                        List<ImageMsg> waiting;
                        lock (linked)
                        {
                            linked[me] = stream;
                            if (kept.TryGetValue(me, out waiting)) kept.Remove(me);
                        }
                        foreach (ImageMsg k in waiting ?? new List<ImageMsg>()) Relay(me, k);
                    }
                    else if (m.MsgHeader == "Close")
                        break;
                    else if (m.MsgHeader == "GroupImg")
                    {
                        List<string> to = new List<string>();
                        lock (Store.Lock)
                        {
                            District d = Store.FindDistrict(m.ReceverId);
                            if (d == null || d.Member(m.SendId) == null) continue;
                            foreach (Member x in d.Members)
                                if (x.User != m.SendId && x.IsShield != "1") to.Add(x.User);
                        }
                        m.SendId = m.ReceverId;
                        foreach (string user in to) Relay(user, m);
                    }
                    else
                    {
                        Account a;
                        lock (Store.Lock) a = Store.Find(m.ReceverId);
                        if (a != null) Relay(a.Name, m);
                    }
                }
            }
            catch (Exception ex)
            {
                Program.Log("picture", (me ?? "?") + " " + ex.Message);
            }
            lock (linked)
                if (me != null && linked.ContainsKey(me) && linked[me] == stream) linked.Remove(me);
            client.Close();
        }

        static void Relay(string user, ImageMsg m)
        {
            Stream s;
            bool sent = false;
            lock (linked)
            {
                byte[] frame = m.msgBytes;
                if (linked.TryGetValue(user, out s))
                    try { s.Write(frame, 0, frame.Length); sent = true; }
                    catch (IOException) { }
                if (!sent)
                {
                    if (!kept.ContainsKey(user)) kept[user] = new List<ImageMsg>();
                    kept[user].Add(m);
                }
            }
            Program.Log(sent ? "picture ->" : "picture kept", m.MsgHeader + " to " + user + " from " + m.SendId + " " + m.FileName);
        }
    }
}
