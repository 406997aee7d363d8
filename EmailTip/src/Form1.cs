/*
 * Runs a single tray icon that passes control to other reminder programs when the icon is
 * double-clicked. If another process named EmailTip is already running, the constructor sends a
 * WM_COPYDATA "2" to that instance's window and closes before building any UI. Otherwise the first
 * timer tick hides the form and leaves only the tray icon. WndProc stores an incoming "2" in
 * m_message. The double-click handler then reads m_message, picks which program or window to
 * notify, and ends the application.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace EmailTip


{
    public class Form1 : Form
    {

        /// <summary>
        /// Message id used both when sending to other windows and when matching incoming messages
        /// in WndProc.
        /// </summary>
        public const int WM_COPYDATA = 0x004A;        //定义消息代码： 

        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.Timer timer1;
        /// <summary>
        /// Starts as the constructor argument; WndProc may overwrite it with "2". The double-click
        /// handler sends it on only when its trimmed text starts with "1".
        /// </summary>
        private string m_message;

        /// <summary>
        /// Returns 0 when no window matches, which every caller checks before sending.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "FindWindow")]        //1.使用API寻找一个已知窗口的“句柄”（任务管理器可以查看）
        public static extern int FindWindow(string lpClassName, string lpWindowName);

        [DllImport("User32.dll", EntryPoint = "SendMessage")]      //2.使用API向这个窗口发送一个消息
        public static extern int SendMessage(int hWnd, int Msg, int wParam, ref COPYDATASTRUCT lParam);

        /// <summary>
        /// Layout must match the Win32 COPYDATASTRUCT. lpData is marshalled as an ANSI string, so
        /// cbData counts bytes plus the terminating null.
        /// </summary>
        public struct COPYDATASTRUCT     //3.构造用以发送的数据类型
        {
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }

        //提醒类型
        public enum RemindKind
        {
            /// <summary>
            /// Only RECEIVEEMAIL is used in this file, and it is passed by its enum name, not by
            /// its description.
            /// </summary>
            [Description("强制关机")]
            FORECCLOSE = 0,
            [Description("系统报时")]
            SYSTEMREMIND = 1,
            [Description("收到邮件")]
            RECEIVEEMAIL = 2,
            [Description("收到短信")]
            RECEIVESMS = 3
        }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Prefix placed in front of the message text in the dialogFrm.exe argument string.
        /// </summary>
        public static readonly string m_paraGalvoRio = ",GalvoRio,云子守护";
        /// <summary>
        /// Expects dialogFrm.exe in the same folder as this program.
        /// </summary>
        public string m_dialogFrm = Application.StartupPath + "\\dialogFrm.exe";
        ///<summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        ///</summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "收到信息";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            // 
            // timer1
            // 
            this.timer1.Interval = 1;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(115, 0);
            this.Name = "Form1";
            this.Text = "EmailTip邮件提醒托盘";
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Load += new System.EventHandler(this.Form1_Load);
            this.ResumeLayout(false);

        }
        #endregion


        public Form1(string message)
        {
            if (isRepeatProcess("EmailTip"))
            {
                string sendMessage = "2";
                // This title must equal the Text set in InitializeComponent, or the running
                // instance is not found and nothing is sent.
                int WINDOW_HANDLER = FindWindow(null, "EmailTip邮件提醒托盘");
                if (WINDOW_HANDLER != 0)
                {
                    byte[] sarr = System.Text.Encoding.Default.GetBytes(sendMessage);
                    int len = sarr.Length;
                    COPYDATASTRUCT cds;
                    cds.dwData = (IntPtr)100;
                    cds.lpData = sendMessage;
                    // Adds one byte for the null terminator. For example, "2" encodes to 1 byte,
                    // so cbData is 2.
                    cds.cbData = len + 1;
                    SendMessage(WINDOW_HANDLER, WM_COPYDATA, 0, ref cds);
                }
                this.Close();
                return;
            }
            InitializeComponent();
            // The 1 ms timer moves hiding to the message loop, after the form has been created.
            timer1.Enabled = true;
            m_message = message;
        }

        private void Form1_Load(object sender, System.EventArgs e)
        {
        }

        private void notifyIcon1_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            string remindSet = "RemindSet.exe";
            string remindService = "RemindService.exe";
            try
            {
                //查找云子提醒服务是否正在运行
                if (!IsServiceRun(remindService))
                {
                    Process process = new Process();
                    // Runs dialogFrm.exe with the prefix and a warning that the reminder service
                    // is not running, so no window is contacted.
                    process.StartInfo = new System.Diagnostics.ProcessStartInfo(m_dialogFrm, m_paraGalvoRio + "云子提醒服务没有在运行！ remindTime:3");
                    process.Start();
                }
                else
                {
                    //查找云子提醒设置程序是否正在运行
                    if (IsServiceRun(remindSet))
                    {
                        // Same routing as in the branch below: a message starting with "1" goes to
                        // the reminder window whether or not RemindSet is running.
                        if (m_message.Trim().StartsWith("1"))
                        {
                            //如果是双击提醒窗口后的消息 则 定位到未提醒提醒窗口
                            CallRemindFrm(m_message.Trim());
                        }
                        else
                        {
                            // RemindSet is already open, so it is told by message to show its
                            // first tab instead of being started again.
                            CallRemindSetCtl("tabPage1");
                        }
                    }
                    else
                    {
                        if (m_message.Trim().StartsWith("1"))
                        {
                            //如果是双击提醒窗口后的消息 则 定位到未提醒提醒窗口
                            CallRemindFrm(m_message.Trim());
                        }
                        else
                        {
                            // Starts RemindSet.exe with the argument "RECEIVEEMAIL".
                            System.Diagnostics.Process.Start(Application.StartupPath + "\\" + remindSet, RemindKind.RECEIVEEMAIL.ToString());
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Failures only show a message box, and the application still exits below.
                MessageBox.Show(ex.Message);
            }

            Application.Exit();
        }

        private void timer1_Tick(object sender, System.EventArgs e)
        {
            // Checks for duplicates a second time, in case another instance started after the
            // constructor ran.
            if (isRepeatProcess("EmailTip"))
            {
                Application.Exit();
            }
            timer1.Enabled = false;
            this.Visible = false;
            notifyIcon1.Visible = true;
        }

        /// <summary>
        /// 判断进程是否存在 RemindService
        /// </summary>
        /// <returns></returns>
        public bool IsServiceRun(string ProcessName)
        {
            // Matches a process when its name plus ".exe" equals the argument, such as
            // "RemindService" against "RemindService.exe". Under Mono it instead splits
            // /proc/<pid>/cmdline on NUL and slashes, so "mono\0/opt/app/RemindSet.exe" yields a
            // "RemindSet.exe" segment that matches. Processes that throw while being inspected are
            // skipped.
            System.Diagnostics.Process[] Processes = System.Diagnostics.Process.GetProcesses();
            foreach (System.Diagnostics.Process process in Processes)
            {
                try
                {
                    // Under Mono a program runs as the mono binary with its exe among the arguments.
                    string cmdline = "/proc/" + process.Id + "/cmdline";
                    if (process.ProcessName + ".exe" == ProcessName || (File.Exists(cmdline) && Array.IndexOf(File.ReadAllText(cmdline).Split('\0', '/', '\\'), ProcessName) >= 0))
                    {
                        return true;
                    }
                }
                catch
                {
                }
            }

            return false;
        }

        /// <summary>
        /// 按程序集名称查找程序目录下对应的文件名
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public string getAssemblyName(string fileName)
        {
            // Loads each .exe in the startup folder as an assembly. It returns the file name of
            // the first one whose assembly name equals the argument, or "" if none match. Files
            // that fail to load are ignored.
            DirectoryInfo dir = new DirectoryInfo(Application.StartupPath);
            FileInfo[] files = dir.GetFiles("*.exe");
            foreach (FileInfo file in files)
            {
                try
                {
                    Assembly asm = Assembly.LoadFile(file.FullName);
                    if (asm.GetName().Name == fileName) return file.Name;
                }
                catch { }
            }
            return "";
        }

        public void CallRemindSetCtl(string sendMessage)
        {
            // The title must match exactly, including the two spaces, or FindWindow returns 0 and
            // the message is silently not sent.
            string winName = "提醒设置  - 服务正在运行...";
            int WINDOW_HANDLER = FindWindow(null, winName);
            if (WINDOW_HANDLER != 0)
            {
                byte[] sarr = System.Text.Encoding.Default.GetBytes(sendMessage);
                int len = sarr.Length;
                COPYDATASTRUCT cds;
                cds.dwData = (IntPtr)100;
                cds.lpData = sendMessage;
                cds.cbData = len + 1;
                SendMessage(WINDOW_HANDLER, WM_COPYDATA, 0, ref cds);
            }
        }

        public void CallRemindFrm(string sendMessage)
        {
            // Same send logic as CallRemindSetCtl, but aimed at the window with this title.
            string winName = "Galvorio_Remind:";
            int WINDOW_HANDLER = FindWindow(null, winName);
            if (WINDOW_HANDLER != 0)
            {
                byte[] sarr = System.Text.Encoding.Default.GetBytes(sendMessage);
                int len = sarr.Length;
                COPYDATASTRUCT cds;
                cds.dwData = (IntPtr)100;
                cds.lpData = sendMessage;
                cds.cbData = len + 1;
                SendMessage(WINDOW_HANDLER, WM_COPYDATA, 0, ref cds);
            }
        }

        /// <summary>
        /// 判断该进程是否已有两个及以上在运行
        /// </summary>
        /// <param name="ProcessName"></param>
        /// <returns></returns>
        public bool isRepeatProcess(string ProcessName)
        {
            int cnt = 0;
            System.Diagnostics.Process[] Processes = System.Diagnostics.Process.GetProcesses();
            foreach (System.Diagnostics.Process process in Processes)
            {
                try
                {
                    // Compares names case-insensitively, and the current process is counted too.
                    if (process.ProcessName.ToLower() == ProcessName.ToLower())
                    {
                        cnt++;
                    }
                }
                catch
                {
                }
            }
            // Because the current process is included, a count of 2 or more means at least one
            // other instance exists.
            if (cnt >= 2) return true;
            return false;

        }

        /// <summary>
        /// 如果收到信息 则显示
        /// </summary>
        /// <param name="SystemMessage"></param>
        protected override void WndProc(ref Message SystemMessage)
        {

            switch (SystemMessage.Msg)
            {
                case WM_COPYDATA:
                    {
                        COPYDATASTRUCT cds = new COPYDATASTRUCT();
                        Type mytype = cds.GetType();
                        // Copies the struct that lParam points to into managed memory, including
                        // the ANSI string.
                        cds = (COPYDATASTRUCT)SystemMessage.GetLParam(mytype);
                        // Only data starting with "2" changes m_message; any other copied data is
                        // read and ignored.
                        if (cds.lpData.StartsWith("2"))
                        {
                            m_message = "2";
                        }
                    }
                    // Returns without calling base.WndProc, so WM_COPYDATA never reaches default
                    // handling.
                    return;
            }
            base.WndProc(ref SystemMessage);
        }

    }
}
