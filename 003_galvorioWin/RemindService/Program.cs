using System;
using System.Windows.Forms;

namespace galvorio.Win
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            // A second copy closes itself in the constructor.
            RemindFrm frm = new RemindFrm();
            if (!frm.IsDisposed)
                Application.Run(frm);
        }
    }
}
