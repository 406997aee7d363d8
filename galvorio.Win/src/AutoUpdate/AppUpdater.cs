/*
 * Checks for application updates. DownAutoUpdateFile saves the server's UpdateList.xml into a
 * folder. CheckForUpdate then compares that list with the local one file by file, records every
 * new or newer file, and reads the new version and release notes. CheckForUpdate reads both lists
 * from disk, so the server list must be downloaded first.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Xml;

namespace AutoUpdate
{
    /// <summary>
    /// 检查更新:下载服务器上的UpdateList.xml,与本地的比较文件版本
    /// </summary>
    public class AppUpdater
    {
        /// <summary>
        /// 服务器上UpdateList.xml的地址
        /// </summary>
        public string UpdaterUrl { get; set; }

        /// <summary>
        /// 新版本的说明与版本号(CheckForUpdate之后)
        /// </summary>
        public string Content { get; private set; }
        public string Version { get; private set; }

        /// <summary>
        /// 把服务器的UpdateList.xml下载到folder;失败时返回false
        /// </summary>
        public bool DownAutoUpdateFile(string folder)
        {
            try
            {
                // Converting backslashes lets the same folder string work outside Windows.
                folder = folder.Replace('\\', Path.DirectorySeparatorChar);
                Directory.CreateDirectory(folder);
                using (WebClient client = new WebClient())
                    client.DownloadFile(UpdaterUrl, Path.Combine(folder, "UpdateList.xml"));
                return true;
            }
            catch (Exception)
            {
                // Any failure, from the network or the disk, comes back as false with no detail.
                return false;
            }
        }

        /// <summary>
        /// 服务器上比本地新的文件数;files为这些文件名与新版本号
        /// </summary>
        public int CheckForUpdate(string serverXml, string localXml, out Hashtable files)
        {
            files = new Hashtable();
            XmlFiles server = new XmlFiles(serverXml.Replace('\\', Path.DirectorySeparatorChar));
            XmlFiles local = new XmlFiles(localXml);
            foreach (XmlNode file in server.GetNodeList("//Files"))
            {
                // Each node needs Name and Ver attributes; if either is missing, reading Value
                // throws.
                string name = file.Attributes["Name"].Value;
                string version = file.Attributes["Ver"].Value;
                XmlNode localFile = local.FindNode("//Files/File[@Name='" + name + "']");
                // A file absent from the local list always counts. Otherwise System.Version
                // compares part by part, so 1.10.0 is newer than 1.9.0 even though it sorts lower
                // as text.
                if (localFile == null || new Version(version) > new Version(localFile.Attributes["Ver"].Value))
                    files[name] = version;
            }
            // Set even when no file is newer.
            Version = server.GetNodeValue("//Application/Version");
            Content = server.GetNodeValue("//Content");
            return files.Count;
        }
    }
}
