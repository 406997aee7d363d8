/*
 * Lists the actions a trigger corner or mouse gesture can run; each Description attribute repeats
 * the member name as display text.
 */
using System.ComponentModel;

namespace galvorio.Common
{
    /// <summary>
    /// 触发角与鼠标手势的功能
    /// </summary>
    public enum TriggerCornerFunType
    {
        [Description("显示桌面")]
        显示桌面 = 0,
        [Description("切换窗口")]
        切换窗口 = 1,
        [Description("组合快捷键")]
        组合快捷键 = 2,
        [Description("任务管理器")]
        任务管理器 = 3,
        [Description("关闭窗口")]
        关闭窗口 = 4
    }
}
