using Microsoft.Win32;

namespace galvorio.Common
{
    /// <summary>
    /// 资源管理器右键菜单(文件夹与文件)的注册表项
    /// </summary>
    public class RegeditEdit
    {
        private const string DirShell = "Directory\\shell\\";
        private const string FileShell = "*\\shell\\";

        private static bool isReg(string shell, string name)
        {
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(shell + name + "\\command"))
                return key != null;
        }

        private static void regW(string shell, string name, string cmd)
        {
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(shell + name + "\\command"))
                key.SetValue("", cmd);
        }

        private static string getRegValue(string shell, string name)
        {
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(shell + name + "\\command"))
                return key == null ? "" : (key.GetValue("") ?? "").ToString();
        }

        private static void delReg(string shell, string name)
        {
            Registry.ClassesRoot.DeleteSubKeyTree(shell + name, false);
        }

        public static bool isDirReg(string name) { return isReg(DirShell, name); }
        public static void DirRegW(string name, string cmd) { regW(DirShell, name, cmd); }
        public static string getDirRegValue(string name) { return getRegValue(DirShell, name); }
        public static void DirRegM(string name, string cmd) { regW(DirShell, name, cmd); }
        public static void delDirReg(string name) { delReg(DirShell, name); }

        public static bool isFileReg(string name) { return isReg(FileShell, name); }
        public static void FileRegW(string name, string cmd) { regW(FileShell, name, cmd); }
        public static string getFileRegValue(string name) { return getRegValue(FileShell, name); }
        public static void FileRegM(string name, string cmd) { regW(FileShell, name, cmd); }
        public static void delFileReg(string name) { delReg(FileShell, name); }

        /// <summary>
        /// 删除注册表值,keyPath以根键开头,如HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\Run
        /// </summary>
        public static void DeleteRegistPath(string keyPath, string valueName)
        {
            int at = keyPath.IndexOf('\\');
            RegistryKey root;
            switch (keyPath.Substring(0, at).ToUpper())
            {
                case "HKEY_CLASSES_ROOT": root = Registry.ClassesRoot; break;
                case "HKEY_CURRENT_USER": root = Registry.CurrentUser; break;
                case "HKEY_USERS": root = Registry.Users; break;
                default: root = Registry.LocalMachine; break;
            }
            using (RegistryKey key = root.OpenSubKey(keyPath.Substring(at + 1), true))
                if (key != null)
                    key.DeleteValue(valueName, false);
        }
    }
}
