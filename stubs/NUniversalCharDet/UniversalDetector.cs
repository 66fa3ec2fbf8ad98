// Stand-in for Mozilla.NUniversalCharDet (the C# port of Mozilla's universal charset detector),
// which no registry serves. It hands the bytes on to the served package Ude.NetStandard.
using Ude;

namespace Mozilla.NUniversalCharDet
{
    public class UniversalDetector
    {
        private readonly CharsetDetector detector = new CharsetDetector();

        /// <param name="listener">not used: the detected charset is read with GetDetectedCharset</param>
        public UniversalDetector(object listener)
        {
        }

        public void HandleData(byte[] buf, int offset, int length)
        {
            detector.Feed(buf, offset, length);
        }

        public bool IsDone()
        {
            return detector.IsDone();
        }

        public void DataEnd()
        {
            detector.DataEnd();
        }

        /// <summary>The charset's name, or null when nothing was detected.</summary>
        public string GetDetectedCharset()
        {
            return detector.Charset;
        }
    }
}
