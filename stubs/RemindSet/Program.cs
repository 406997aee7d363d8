// Stand-in for RemindSet.exe, the reminder-settings program the suite starts and the repo lacks:
// a plain window with the settings program's title, showing the argument it was started with.
using System;
using System.Windows.Forms;

namespace RemindSet
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Form form = new Form();
            form.Text = "提醒设置  - 服务正在运行...";
            Label label = new Label();
            label.Text = string.Join(" ", args);
            label.Dock = DockStyle.Fill;
            form.Controls.Add(label);
            Application.Run(form);
        }
    }
}
