/*
 * Extracts a zip archive into a folder with SharpZipLib's FastZip. Both paths go through
 * ZipClass.fullPath, so backslash-separated paths also work off Windows.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace galvorio.Common
{
    /// <summary>
    /// 把zip解压到文件夹,恢复目录;密码错误时抛出异常
    /// </summary>
    public static class UnZipClass
    {
        public static void UnZip(string zipFile, string destFolder, string password)
        {
            FastZip fastZip = new FastZip();
            if (!string.IsNullOrEmpty(password))
                fastZip.Password = password;
            // Recreates empty folders, which ZipClass.Zip stores as entries ending in a slash.
            fastZip.CreateEmptyDirectories = true;
            fastZip.ExtractZip(ZipClass.fullPath(zipFile), ZipClass.fullPath(destFolder), null);
        }
    }
}
