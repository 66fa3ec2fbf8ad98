namespace Web.Common
{
    public class StringUtil
    {
        /// <summary>
        /// The first len characters of s, with "..." after them when tail is set and s was longer.
        /// </summary>
        public static string CutString(string s, int len, bool tail)
        {
            if (s == null || s.Length <= len)
                return s;
            return s.Substring(0, len) + (tail ? "..." : "");
        }
    }
}
