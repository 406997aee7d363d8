using System.Windows.Forms;

namespace galvorio.Common
{
    /// <summary>
    /// 速记本用到的公共信息
    /// </summary>
    public class Common
    {
        private static Common instance_ = null;

        public static Common Instance
        {
            get
            {
                lock (typeof(Common))
                {
                    if (instance_ == null)
                        instance_ = new Common();
                }
                return instance_;
            }
        }

        /// <summary>
        /// 云子守护服务程序的路径
        /// </summary>
        public static string m_remindService = Application.StartupPath + "\\RemindService.exe";
        public static string titleName = "速记本";
        public static bool isIndependent = false;

        /// <summary>
        /// 该程序是否在运行
        /// </summary>
        public bool IsRun(string path)
        {
            return Remind.Instance.IsRun(path);
        }
    }
}
