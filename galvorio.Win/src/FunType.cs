/*
 * Lists the purposes a shortcut-selection window can serve; 0, key selection, is the default.
 */
namespace galvorio.Win
{
    /// <summary>
    /// 快捷键选择窗口的用途;默认为选择快捷键
    /// </summary>
    public enum FunType
    {
        快捷键选择 = 0,
        股票行情 = 1,
        中英文翻译 = 2,
        天气预报 = 3,
        股票提醒 = 4
    }
}
