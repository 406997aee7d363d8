using System.ComponentModel;

namespace galvorio.Common
{
    /// <summary>
    /// 触发角与鼠标手势的功能;同一功能的各个名称共用一个值和一个Description
    /// </summary>
    public enum TriggerCornerFunType
    {
        [Description("显示桌面")]
        显示桌面 = 0,
        [Description("显示桌面")]
        DisplayDesk = 0,
        [Description("切换窗口")]
        切换窗口 = 1,
        [Description("切换窗口")]
        ApplySwitchWindows = 1,
        [Description("组合快捷键")]
        组合快捷键 = 2,
        [Description("组合快捷键")]
        快捷键操作 = 2,
        [Description("组合快捷键")]
        ShortKeyCenter = 2,
        [Description("组合快捷键")]
        CTRL_NAME_1 = 2,
        [Description("任务管理器")]
        任务管理器 = 3,
        [Description("任务管理器")]
        TaskMgr = 3,
        [Description("关闭窗口")]
        关闭窗口 = 4,
        [Description("关闭窗口")]
        CloseForm = 4
    }
}
