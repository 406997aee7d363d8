/*
 * Starts the memo window in one of several ways, depending on the command-line arguments and on
 * whether the service named by Common.m_remindService is running. With no arguments, it opens
 * normally when that service runs; otherwise it opens as an independent build, but only within one
 * day of a fixed date. With an argument, it needs either the Remind.m_paraGalvoRio marker or an
 * existing file path, and it opens that file if it exists.
 */
using System;
using System.Windows.Forms;
using System.IO;
using galvorio.Common;

namespace FastMemo
{
    static class Program
    {
        /// <summary>
        /// 带参数运行：文件路径为云子守护传参,已运行后，二次运行（或是新窗口运行只是用来提示使用云子守护）-云子守护启动的参数通知速记本不用再提示用云子守护来打开
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (args.Length == 0)//直接运行
            {
                // IsRun alone decides between the normal start and the independent start.
                if (galvorio.Common.Common.Instance.IsRun(galvorio.Common.Common.m_remindService))//如果云子守护服务启动了，直接运行是正版，否则是独立版本
                { //正版：
                    Application.Run(new cForm1());
                }
                else//独立版本
                {
                    TimeSpan ts = DateTime.Now.Subtract(Convert.ToDateTime("2020-1-3"));
                    // Anything over one day past the fixed date counts as expired; for example, 36
                    // hours later gives 1.5 and no window opens.
                    if (ts.TotalDays > 1)//已过期
                    {
                        MessageBox.Show("速记本独立版已经过期，请使用云子守护打开速记本,网址 www.memoguard.example");
                    }
                    else
                    {
                        // The title and the independent flag are set on Common before the form is
                        // constructed.
                        Common.titleName = "云子守护-速记本-独立版";
                        Common.isIndependent = true;
                        Application.Run(new cForm1());
                    }
                }                
            }
            else//带参数运行,运行文件路径
            {
                // An existing path is accepted even without the marker argument.
                if (args[0].Contains(Remind.m_paraGalvoRio) || File.Exists(args[0]))//使用了云子守护调用
                {
                    if (File.Exists(args[0]))//运行文件路径
                    {
                        Application.Run(new cForm1(args[0]));
                    }
                    else//重复运行，未运行文件路径
                    {
                        // The marker without an existing file opens an empty form.
                        Application.Run(new cForm1());
                    }
                }
                else//未使用云子守护调用
                {
                    // Any other argument only shows this message and exits without a window.
                    MessageBox.Show("                     请使用云子守护调用,谢谢！\r\n\r\n默认alt+k可以打开速记本，具体见云子守护-快捷键管理", "云子守护-速记本");
                }
            }            
        }
    }
}
