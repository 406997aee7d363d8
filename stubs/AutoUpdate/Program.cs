// Stand-in for AutoUpdate.exe, the updater program RemindService starts when a new version is
// found and the repo lacks: a plain window showing the argument it was started with.
using System;
using System.Windows.Forms;

namespace AutoUpdate
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Form form = new Form();
            form.Text = "AutoUpdate";
            Label label = new Label();
            label.Text = string.Join(" ", args);
            label.Dock = DockStyle.Fill;
            form.Controls.Add(label);
            Application.Run(form);
        }
    }
}
