// Stand-in for dialogFrm.exe, the notice program the suite starts and the repo lacks:
// it shows the text after the marker ",GalvoRio,云子守护" for remindTime:N seconds, then closes.
using System;
using System.Windows.Forms;

namespace dialogFrm
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            string text = string.Join(" ", args);
            int seconds = 3;
            int at = text.LastIndexOf("remindTime:");
            if (at >= 0)
            {
                int.TryParse(text.Substring(at + "remindTime:".Length).Trim(), out seconds);
                text = text.Substring(0, at).Trim();
            }
            text = text.Replace(",GalvoRio,云子守护", "");

            Form form = new Form();
            form.Text = "云子守护";
            form.Size = new System.Drawing.Size(320, 120);
            form.StartPosition = FormStartPosition.CenterScreen;
            form.TopMost = true;
            Label label = new Label();
            label.Text = text;
            label.Dock = DockStyle.Fill;
            label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            form.Controls.Add(label);
            Timer timer = new Timer();
            timer.Interval = Math.Max(1, seconds) * 1000;
            timer.Tick += delegate { form.Close(); };
            timer.Start();
            Application.Run(form);
        }
    }
}
