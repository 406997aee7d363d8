using System.Configuration;

namespace galvorio.Configuration
{
    public static class ConfigurationHelper
    {
        /// <summary>
        /// 是否对照网络时间检查本机时钟(appSettings中的CheckWebDateTime)
        /// </summary>
        public static bool CheckWebDateTime()
        {
            return (ConfigurationManager.AppSettings["CheckWebDateTime"] ?? "").Trim().ToLower() == "true";
        }
    }
}
