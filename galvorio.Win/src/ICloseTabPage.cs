/*
 * Lets a hosted panel ask its host form to close the tab page that shows it.
 */
using System.Windows.Forms;

namespace galvorio.Win
{
    /// <summary>
    /// 宿主窗体:关闭面板所在的TabPage
    /// </summary>
    public interface ICloseTabPage
    {
        void CloseTabPage(TabPage tab);
    }
}
