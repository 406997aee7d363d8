using System;
using System.Windows.Forms;

namespace EmailTip
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            // RemindFrm turned each space of the message into "&nbsp" + the marker; turn them back.
            Form1 form = new Form1(string.Join(" ", args).Replace("&nbsp" + Form1.m_paraGalvoRio, " "));
            if (!form.IsDisposed)
                Application.Run(form);
        }
    }
}
