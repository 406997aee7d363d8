/*
 * Packs a folder tree into a zip archive with SharpZipLib. Entry names are relative to the folder,
 * so UnZipClass can restore the layout.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace galvorio.Common
{
    /// <summary>
    /// 把文件夹压缩成zip,保留相对目录;password为空时不加密
    /// </summary>
    public static class ZipClass
    {
        /// <summary>
        /// 完整路径;代码中的路径用\\分隔,在Linux下换成/
        /// </summary>
        internal static string fullPath(string path)
        {
            return Path.GetFullPath(path.Replace('\\', Path.DirectorySeparatorChar));
        }

        public static void Zip(string sourceFolder, string zipFile, string password)
        {
            // The trailing separator is trimmed, so Substring(root.Length + 1) below always skips
            // exactly one separator. Example: root C:\data and file C:\data\a\b.txt give the entry
            // a/b.txt after CleanName.
            string root = fullPath(sourceFolder).TrimEnd(Path.DirectorySeparatorChar);
            string target = fullPath(zipFile);
            string[] files = Directory.GetFiles(root, "*", SearchOption.AllDirectories);
            string[] dirs = Directory.GetDirectories(root, "*", SearchOption.AllDirectories);
            using (ZipOutputStream zip = new ZipOutputStream(File.Create(target)))
            {
                if (!string.IsNullOrEmpty(password))
                    zip.Password = password;
                // Only empty folders get an entry of their own, marked by a trailing slash;
                // folders holding files appear through their file entries.
                foreach (string dir in dirs)
                    if (Directory.GetFileSystemEntries(dir).Length == 0)
                        zip.PutNextEntry(new ZipEntry(ZipEntry.CleanName(dir.Substring(root.Length + 1)) + "/"));
                foreach (string file in files)
                {
                    // An archive written inside the source folder is not packed into itself.
                    if (file == target)
                        continue;
                    zip.PutNextEntry(new ZipEntry(ZipEntry.CleanName(file.Substring(root.Length + 1))));
                    using (FileStream input = File.OpenRead(file))
                        input.CopyTo(zip);
                }
            }
        }
    }
}
