/*
 * Uses OpenExeConfiguration rather than the cached AppSettings collection, so a value saved to the
 * file after startup is seen; a missing Security key gives an empty string.
 */
using System.Configuration;

namespace galvorio.Security
{
    public static class SecurityHelper
    {
        /// <summary>
        /// 数据备份(zip)的密码,appSettings中的Security;每次从配置文件读出,设置密码后立即生效
        /// </summary>
        public static string Password
        {
            get
            {
                KeyValueConfigurationElement security = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings["Security"];
                return security == null ? "" : security.Value;
            }
        }
    }
}
