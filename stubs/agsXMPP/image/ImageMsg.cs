// Stands in for the agsXMPP library (the maker's customised build): one frame on the picture
// socket. Framing (little-endian):
//   int32 length of everything after this field
//   int32 length of the header
//   UTF-8 header: MsgHeader \n SendId \n ReceverId \n FileName \n Length
//   the picture bytes (MsgImage)
using System;
using System.IO;
using System.Text;

namespace agsXMPP.image
{
    public class ImageMsg
    {
        public string MsgHeader { get; set; }

        public string SendId { get; set; }

        public string ReceverId { get; set; }

        public string FileName { get; set; }

        public byte[] MsgImage { get; set; } = new byte[0];

        public int Length { get; set; }

        public int getMsgLength { get { return MsgImage.Length; } }

        /// <summary>The whole frame, ready to send.</summary>
        public byte[] msgBytes
        {
            get
            {
                byte[] header = Encoding.UTF8.GetBytes(string.Join("\n", MsgHeader, SendId, ReceverId, FileName, Length.ToString()));
                MemoryStream ms = new MemoryStream();
                BinaryWriter w = new BinaryWriter(ms);
                w.Write(4 + header.Length + MsgImage.Length);
                w.Write(header.Length);
                w.Write(header);
                w.Write(MsgImage);
                w.Flush();
                return ms.ToArray();
            }
        }

        /// <summary>Reads one frame; null when the stream ends before a new frame starts.</summary>
        public static ImageMsg Read(Stream s)
        {
            byte[] len = ReadFully(s, 4);
            if (len == null) return null;
            byte[] body = ReadFully(s, BitConverter.ToInt32(len, 0));
            if (body == null) throw new EndOfStreamException();
            int headerLength = BitConverter.ToInt32(body, 0);
            string[] h = Encoding.UTF8.GetString(body, 4, headerLength).Split('\n');
            ImageMsg m = new ImageMsg { MsgHeader = h[0], SendId = h[1], ReceverId = h[2], FileName = h[3], Length = int.Parse(h[4]) };
            m.MsgImage = new byte[body.Length - 4 - headerLength];
            Array.Copy(body, 4 + headerLength, m.MsgImage, 0, m.MsgImage.Length);
            return m;
        }

        private static byte[] ReadFully(Stream s, int count)
        {
            byte[] buf = new byte[count];
            for (int done = 0; done < count;)
            {
                int n = s.Read(buf, done, count - done);
                if (n <= 0) return null;
                done += n;
            }
            return buf;
        }
    }
}
