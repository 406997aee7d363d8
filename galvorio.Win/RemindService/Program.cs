using System;
using System.Windows.Forms;

namespace galvorio.Win
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // A second copy closes itself in the constructor and hands the running copy the file it
            // was started with (the 发送云子附件 verb).
            RemindFrm frm = new RemindFrm();
            if (!frm.IsDisposed)
                Application.Run(frm);
            else if (args.Length > 0)
                galvorio.Common.Remind.Instance.CallRemindFrm("reg" + args[0]);
        }
    }
}
