using System.Collections;

namespace Web.Common
{
    /// <summary>
    /// 进程内缓存: every instance sees the same store.
    /// </summary>
    public class DataCache
    {
        private static readonly Hashtable cache = Hashtable.Synchronized(new Hashtable());

        public object GetCache(string key)
        {
            return cache[key];
        }

        public void AddObject(string key, object value)
        {
            cache[key] = value;
        }
    }
}
