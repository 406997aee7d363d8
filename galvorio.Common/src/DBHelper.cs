using System.IO;
using System.Windows.Forms;

namespace galvorio.Common
{
    public class DBHelper
    {
        private static DBHelper instance_ = null;

        public static DBHelper Instance
        {
            get
            {
                lock (typeof(DBHelper))
                {
                    if (instance_ == null)
                        instance_ = new DBHelper();
                }
                return instance_;
            }
        }

        /// <summary>
        /// 启动时检查数据文件:读不出时用rescue的备份复原
        /// </summary>
        public void checkDbSame()
        {
            string backup = Application.StartupPath + "\\Config\\RemindBackup.config";
            try
            {
                if (Remind.Instance.readXml(Remind.m_pathRemind).Tables.Count > 0)
                    return;
            }
            catch { }
            if (File.Exists(backup))
                File.Copy(backup, Remind.m_pathRemind, true);
        }
    }
}
