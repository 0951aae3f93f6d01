// Stand-in for UnityEngine.Caching (Unity engine): the downloads kept by WWW.LoadFromCacheOrDownload, by url and version,
// for the life of the process.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Caching
    {
        private static readonly Dictionary<string, KeyValuePair<int, byte[]>> kept = new Dictionary<string, KeyValuePair<int, byte[]>>();

        public static bool CleanCache()
        {
            lock (kept)
                kept.Clear();
            return true;
        }

        internal static byte[] Get(string url, int version)
        {
            lock (kept)
            {
                KeyValuePair<int, byte[]> entry;
                if (kept.TryGetValue(url, out entry) && entry.Key == version)
                    return entry.Value;
                return null;
            }
        }

        internal static void Put(string url, int version, byte[] data)
        {
            lock (kept)
                kept[url] = new KeyValuePair<int, byte[]>(version, data);
        }
    }
}
