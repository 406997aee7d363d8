using System.Configuration;

namespace galvorio.Security
{
    public static class SecurityHelper
    {
        /// <summary>
        /// 数据备份(zip)的密码,appSettings中的Security
        /// </summary>
        public static string Password
        {
            get { return ConfigurationManager.AppSettings["Security"] ?? ""; }
        }
    }
}
