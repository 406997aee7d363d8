/*
 * Lets a panel ask its host to open or switch to another panel by Id, passing a string and a
 * DataSet.
 */
using System.Data;

namespace galvorio.Win
{
    /// <summary>
    /// 宿主窗体:打开或激活Id标识的面板,返回它的结果
    /// </summary>
    public interface IGotoForm
    {
        object GotoForm(string Id, string strParam, DataSet dsParam);
    }
}
