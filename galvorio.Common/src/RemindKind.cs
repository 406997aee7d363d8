/*
 * Members carry explicit values 0 to 3, so the stored numbers stay fixed if members are reordered
 * or renamed.
 */
using System.ComponentModel;

namespace galvorio.Common
{
    /// <summary>
    /// 提醒类型,Description为提醒窗口的标题
    /// </summary>
    public enum RemindKind
    {
        [Description("关机提醒")]
        关机提醒 = 0,
        [Description("收到邮件")]
        邮件提醒 = 1,
        [Description("收到短信")]
        SMS = 2,
        [Description("五分钟提醒")]
        五分钟提醒 = 3
    }
}
