// Stand-in for the auto-updater library the client calls as Iyond.Utility.AutoUpdater, which no
// registry serves. It only asks the update source (UpdateUrl in config/ini.config beside the
// program) for the newest version number; there is nothing to download from the stand-in server.
using System;
using System.IO;
using System.Net;
using System.Reflection;

namespace Iyond.Utility
{
    public class AutoUpdater
    {
        /// <summary>
        /// Whether the update source offers a version newer than the running program's.
        /// </summary>
        public bool Update()
        {
            string url = null;
            foreach (string line in File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "ini.config")))
            {
                if (line.StartsWith("UpdateUrl="))
                    url = line.Substring("UpdateUrl=".Length).Trim();
            }
            using (WebClient client = new WebClient())
            {
                return new Version(client.DownloadString(url).Trim()) > Assembly.GetEntryAssembly().GetName().Version;
            }
        }
    }
}
