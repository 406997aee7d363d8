using System;
using System.Windows.Forms;

namespace galvorio.Win
{
    /// <summary>
    /// An example of the library screens that the reminder-settings program (not in this repository) opens:
    /// 屏幕触发角设置, 鼠标手势设置, then the date picker, whose picked date it prints.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            new TriggerCornerFrm().ShowDialog();
            new MouseGestureFrmSet().ShowDialog();
            DatePickerFrm picker = new DatePickerFrm();
            picker.SetParam("", null);
            if (picker.ShowDialog() == DialogResult.OK)
                Console.WriteLine(picker.ResultTable["DateTime"]);
        }
    }
}
