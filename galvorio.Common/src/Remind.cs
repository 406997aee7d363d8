using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

namespace galvorio.Common
{
    /// <summary>
    /// 云子守护的公共数据与方法：路径、数据文件、消息框、与其它程序的通讯、按键与窗口操作
    /// </summary>
    public class Remind
    {
        #region Singleton

        private static Remind instance_ = null;
        public Remind() { }

        public static Remind Instance
        {
            get
            {
                lock (typeof(Remind))
                {
                    if (instance_ == null)
                        instance_ = new Remind();
                }
                return instance_;
            }
        }

        #endregion

        #region winapi
        public const int WM_COPYDATA = 0x004A;
        private const int WM_CLOSE = 0x0010;
        private const uint KEYEVENTF_KEYUP = 0x0002;

        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        private static extern int FindWindow(string lpClassName, string lpWindowName);
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(int hWnd, int Msg, int wParam, ref COPYDATASTRUCT lParam);
        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);
        [DllImport("user32.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, UIntPtr dwExtraInfo);
        [DllImport("user32.dll")]
        private static extern short GetAsyncKeyState(int vKey);

        /// <summary>
        /// WM_COPYDATA 传送的数据
        /// </summary>
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            [MarshalAs(UnmanagedType.LPStr)]
            public string lpData;
        }
        #endregion

        #region 路径与固定值
        /// <summary>
        /// 程序目录下的路径;路径中的\\换成本系统的分隔符
        /// </summary>
        private static string startupPath(string relative)
        {
            return Path.Combine(Application.StartupPath, relative.Replace('\\', Path.DirectorySeparatorChar));
        }

        public static string m_name = "云子守护";
        public static readonly string m_paraGalvoRio = ",GalvoRio,云子守护";
        public static string m_version = "1.0";
        public static string m_inValidateTip = "云子守护的试用期已过，请注册后使用！";
        public static bool m_isValidate = true;
        public static string m_isReceiveEmail = "";
        public static bool m_isReceiveSMS = false;
        public static string m_clipBoardMessage = "";
        public static Image m_backgroundImage = null;
        public static Image m_backgroundImageToolStrip = null;
        public static string m_signName = "{姓名}";
        public static string m_signDate = "{日期}";
        public static string m_mailContentSplitFlag = "-------------- 原始邮件 --------------";
        public static Color m_ColorControlOnTsMainLight = Color.FromArgb(230, 244, 255);

        public static string m_pathRemind = startupPath("Config\\Remind.config");
        public static string m_pathMenology = startupPath("Config\\Menology.config");
        public static string m_pathMyStock = startupPath("Config\\MyStock.config");
        public static string m_pathAllStock = startupPath("Config\\AllStock.config");
        public static string m_pathAttachment = startupPath("Attachment\\");
        public static string m_pathNotAllowModify = startupPath("NotAllowModify\\");

        public string m_pathSyn = startupPath("Config\\Synchronization.config");
        public string m_pathSynTempAttach = startupPath("Synchronization\\Temp\\");
        public string m_pathSynAttach = startupPath("Synchronization\\Attach\\");
        public string m_pathSynAttachRec = startupPath("Synchronization\\AttachRec\\");
        public string m_pathSynLog = startupPath("Synchronization\\Log\\");
        public string m_pathSynNotAllowModifyDeleteSource = startupPath("Config\\DeleteFile.config");
        public string m_pathSynNotAllowModifyDeleteDest = startupPath("Synchronization\\DeleteFile.config");
        public string m_dialogFrm = startupPath("dialogFrm.exe");

        private string m_pathAppStartTime = startupPath("Config\\AppStartTime.txt");
        private Hashtable m_htFormText = new Hashtable();
        private Hashtable m_htDoArray = new Hashtable();
        private IDataObject m_clipboardData;
        #endregion

        #region 数据文件
        /// <summary>
        /// 读取XML数据文件,文件不存在时返回空的DataSet
        /// </summary>
        public DataSet readXml(string path)
        {
            DataSet ds = new DataSet();
            if (File.Exists(path))
                ds.ReadXml(path);
            return ds;
        }

        /// <summary>
        /// 连同架构一起保存,空表也保留
        /// </summary>
        public void writeXMLDs(DataSet ds, string path)
        {
            ds.WriteXml(path, XmlWriteMode.WriteSchema);
        }

        /// <summary>
        /// 文本文件每行一条记录,列名FullName
        /// </summary>
        public DataTable ReadTxtFile(string path)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("FullName");
            if (File.Exists(path))
                foreach (string line in File.ReadAllLines(path))
                    if (line.Trim() != "")
                        dt.Rows.Add(line.Trim());
            return dt;
        }
        #endregion

        #region 消息
        /// <summary>
        /// 用dialogFrm.exe显示提示,seconds秒后自动关闭
        /// </summary>
        public void showMessage(string text, int seconds)
        {
            Process process = new Process();
            process.StartInfo = new ProcessStartInfo(m_dialogFrm, m_paraGalvoRio + text + " remindTime:" + seconds);
            process.Start();
        }

        public void showMessageLocalAutoClose(string text)
        {
            showMessageLocalAutoClose(text, m_name, 3);
        }

        public void showMessageLocalAutoClose(string text, string caption, int seconds)
        {
            showBox(text, caption, seconds, MessageBoxButtons.OK, Color.Empty);
        }

        /// <summary>
        /// 询问框,seconds秒内没有回答则按"否"关闭
        /// </summary>
        public bool showMessageQuestionLocalAutoClose(string text, string caption, int seconds)
        {
            return showBox(text, caption, seconds, MessageBoxButtons.YesNo, Color.Empty) == DialogResult.Yes;
        }

        public void showMessageColor(string text, Color color)
        {
            showBox(text, m_name, 3, MessageBoxButtons.OK, color);
        }

        private DialogResult showBox(string text, string caption, int seconds, MessageBoxButtons buttons, Color color)
        {
            using (Form frm = new Form())
            {
                frm.Text = caption;
                frm.FormBorderStyle = FormBorderStyle.FixedDialog;
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.MaximizeBox = frm.MinimizeBox = frm.ShowInTaskbar = false;
                frm.TopMost = true;
                frm.ClientSize = new Size(320, 110);
                Label lbl = new Label();
                lbl.Text = text;
                lbl.SetBounds(color.IsEmpty ? 12 : 56, 12, color.IsEmpty ? 296 : 252, 56);
                frm.Controls.Add(lbl);
                if (!color.IsEmpty)
                {
                    Panel swatch = new Panel();
                    swatch.BackColor = color;
                    swatch.SetBounds(12, 12, 32, 32);
                    frm.Controls.Add(swatch);
                }
                DialogResult[] results = buttons == MessageBoxButtons.YesNo ? new[] { DialogResult.Yes, DialogResult.No } : new[] { DialogResult.OK };
                string[] texts = buttons == MessageBoxButtons.YesNo ? new[] { "是", "否" } : new[] { "确定" };
                for (int i = 0; i < results.Length; i++)
                {
                    Button btn = new Button();
                    btn.Text = texts[i];
                    btn.DialogResult = results[i];
                    btn.SetBounds(320 - 84 * (results.Length - i), 76, 75, 23);
                    frm.Controls.Add(btn);
                }
                // 超时按最后一个按钮(确定或否)关闭
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                timer.Interval = Math.Max(1, seconds) * 1000;
                timer.Tick += delegate { timer.Stop(); frm.DialogResult = results[results.Length - 1]; frm.Close(); };
                frm.Shown += delegate { timer.Start(); };
                DialogResult result = frm.ShowDialog();
                timer.Dispose();
                return result;
            }
        }

        public void setTimerTip(Form owner, string text)
        {
            setTimerTip(owner, text, 3);
        }

        /// <summary>
        /// 正显示提示的窗体自己的标题
        /// </summary>
        private Dictionary<Form, string> m_tipTitles = new Dictionary<Form, string>();

        /// <summary>
        /// 在窗体标题上显示提示,seconds秒后恢复窗体自己的标题(前一个提示未消失时也是)
        /// </summary>
        public void setTimerTip(Form owner, string text, int seconds)
        {
            string title;
            if (!m_tipTitles.TryGetValue(owner, out title) || !owner.Text.StartsWith(title + "  "))
                title = m_tipTitles[owner] = owner.Text;
            string tip = title + "  " + text;
            owner.Text = tip;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = Math.Max(1, seconds) * 1000;
            timer.Tick += delegate
            {
                timer.Dispose();
                if (owner.Text != tip)
                    return;
                m_tipTitles.Remove(owner);
                if (!owner.IsDisposed)
                    owner.Text = title;
            };
            timer.Start();
        }
        #endregion

        #region 其它程序
        /// <summary>
        /// 进程是否是该exe:Windows下进程名即程序名,Mono下进程是mono,程序在它的参数中
        /// </summary>
        private static bool isProcessOf(Process process, string exeName)
        {
            try
            {
                if (process.ProcessName.ToLower() + ".exe" == exeName.ToLower())
                    return true;
                string cmdline = "/proc/" + process.Id + "/cmdline";
                if (!File.Exists(cmdline))
                    return false;
                foreach (string part in File.ReadAllText(cmdline).Split('\0', '/', '\\'))
                    if (part.ToLower() == exeName.ToLower())
                        return true;
            }
            catch { }
            return false;
        }

        internal static string fileName(string path)
        {
            return path.Substring(path.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
        }

        /// <summary>
        /// 判断该程序是否在运行
        /// </summary>
        public bool IsServiceRun(string exeName)
        {
            foreach (Process process in Process.GetProcesses())
                if (isProcessOf(process, exeName))
                    return true;
            return false;
        }

        public bool IsRun(string exePath)
        {
            return IsServiceRun(fileName(exePath));
        }

        /// <summary>
        /// 结束该程序的所有进程
        /// </summary>
        public void delProcess(string exeName)
        {
            foreach (Process process in Process.GetProcesses())
                if (isProcessOf(process, exeName))
                    process.Kill();
        }

        /// <summary>
        /// 按程序集名称查找程序目录下对应的文件名
        /// </summary>
        public string getAssemblyName(string asmName)
        {
            DirectoryInfo dir = new DirectoryInfo(Application.StartupPath);
            foreach (FileInfo file in dir.GetFiles("*.exe"))
            {
                try
                {
                    Assembly asm = Assembly.LoadFile(file.FullName);
                    if (asm.GetName().Name == asmName) return file.Name;
                }
                catch { }
            }
            return "";
        }

        public void stopService()
        {
            Application.Exit();
        }

        public void CallRemindSetCtl(string sendMessage)
        {
            sendCopyData("提醒设置  - 服务正在运行...", sendMessage);
        }

        public void CallRemindFrm(string sendMessage)
        {
            sendCopyData("Galvorio_Remind:", sendMessage);
        }

        public void CallFastMemo(string sendMessage)
        {
            sendCopyData("速记本", sendMessage);
        }

        public static COPYDATASTRUCT copyData(string sendMessage)
        {
            COPYDATASTRUCT cds;
            cds.dwData = (IntPtr)100;
            cds.lpData = sendMessage;
            cds.cbData = System.Text.Encoding.Default.GetBytes(sendMessage).Length + 1;
            return cds;
        }

        private void sendCopyData(string winName, string sendMessage)
        {
            int WINDOW_HANDLER = FindWindow(null, winName);
            if (WINDOW_HANDLER != 0)
            {
                COPYDATASTRUCT cds = copyData(sendMessage);
                SendMessage(WINDOW_HANDLER, WM_COPYDATA, 0, ref cds);
            }
        }

        /// <summary>
        /// 运行提醒的命令:文件、文件夹、网址,或者 程序 参数
        /// </summary>
        public void ToDo(string cmd)
        {
            cmd = cmd.Trim();
            if (File.Exists(cmd) || Directory.Exists(cmd) || cmd.Contains("://"))
            {
                Process.Start(cmd);
                return;
            }
            string[] parts = cmd.Split(new char[] { ' ' }, 2);
            Process.Start(parts[0], parts.Length > 1 ? parts[1] : "");
        }

        /// <summary>
        /// 打开快捷键的文件、文件夹或网址(多个以|分隔);needClose为1时,再按一次关闭上次打开的程序
        /// </summary>
        public void doArray(string target, string needClose)
        {
            List<Process> opened = m_htDoArray[target] as List<Process>;
            if (needClose == "1" && opened != null)
            {
                m_htDoArray.Remove(target);
                bool closed = false;
                foreach (Process process in opened)
                {
                    if (process.HasExited) continue;
                    if (!process.CloseMainWindow()) process.Kill();
                    closed = true;
                }
                if (closed) return;
            }
            opened = new List<Process>();
            foreach (string item in target.Split('|'))
            {
                if (item.Trim() == "") continue;
                Process process = Process.Start(item.Trim());
                if (process != null) opened.Add(process);
            }
            m_htDoArray[target] = opened;
        }
        #endregion

        #region 记录
        /// <summary>
        /// 添加一条提醒记录并保存
        /// </summary>
        public void addRemindRecSingle(string sub, string content, string isConfirm, string isEmail, string isHide, string attachPath)
        {
            DataSet ds = readXml(m_pathRemind);
            DataRow dr = ds.Tables["RemindRec"].NewRow();
            dr["RemindRecId"] = Guid.NewGuid().ToString();
            dr["RemindSetId"] = "";
            dr["RemindTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            dr["IsConfirm"] = isConfirm;
            dr["IsEmail"] = isEmail;
            dr["RemindSub"] = sub;
            dr["RemindContent"] = content;
            dr["IsHide"] = isHide;
            dr["IsAttachment"] = attachPath == "" ? "0" : "1";
            dr["AttachmentPath"] = attachPath;
            dr["isHtml"] = "0";
            ds.Tables["RemindRec"].Rows.Add(dr);
            writeXMLDs(ds, m_pathRemind);
        }

        /// <summary>
        /// 邮件签名,保存在EmailSet中
        /// </summary>
        public string EmailSign
        {
            get
            {
                DataTable dt = readXml(m_pathRemind).Tables["EmailSet"];
                if (dt == null || dt.Rows.Count == 0 || !dt.Columns.Contains("Sign"))
                    return "";
                return dt.Rows[0]["Sign"].ToString();
            }
        }
        #endregion

        #region 邮件
        /// <summary>
        /// 下次sendMail的收件人,多个以;分隔;为空时发给自己
        /// </summary>
        public string m_toEmail = "";

        public delegate void reFreshRemindRecHandle();
        /// <summary>
        /// 发送的邮件记入提醒记录后
        /// </summary>
        public event reFreshRemindRecHandle onReFreshRemindRec;

        /// <summary>
        /// 邮箱设置(EmailSet第一行),没有时为null
        /// </summary>
        internal DataRow emailSet()
        {
            DataTable dt = readXml(m_pathRemind).Tables["EmailSet"];
            return dt == null || dt.Rows.Count == 0 ? null : dt.Rows[0];
        }

        /// <summary>
        /// 用EmailSet的邮箱发给m_toEmail,并记一条提醒记录;isConfirm为真时记录为已确认(手动发送)
        /// </summary>
        public void sendMail(string subject, string body, string attachPath, bool isConfirm, string recSub, string recContent)
        {
            DataRow set = emailSet();
            if (set == null || set["email"].ToString() == "")
                throw new Exception("请先设置邮箱!");
            ArrayList toEmails = new ArrayList((m_toEmail == "" ? set["email"].ToString() : m_toEmail).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries));
            ArrayList attachments = new ArrayList();
            if (attachPath != "")
                attachments.Add(attachPath);
            SendMail.Smtp = set["smtp"].ToString();
            SendMail.UserName = set["serverusername"].ToString();
            SendMail.Pwd = set["pwd"].ToString();
            SendMail.Instance.sendmail(set["email"].ToString(), set["email"].ToString(), subject, toEmails, toEmails, body, attachments);
            addRemindRecSingle(recSub, recContent, isConfirm ? "1" : "0", "1", "0", attachPath);
            if (onReFreshRemindRec != null)
                onReFreshRemindRec();
        }

        /// <summary>
        /// 发送记录中的正文摘要
        /// </summary>
        public string getSendContent(string body)
        {
            return body.Length > 100 ? body.Substring(0, 100) + "..." : body;
        }

        /// <summary>
        /// 在正文后加上发送信息
        /// </summary>
        public string insertEmailInfo(string body, bool withAttachment, string to, string subject)
        {
            return body + Environment.NewLine + Environment.NewLine + "---- " + m_name + " 于 " + DateTime.Now.ToString("yyyy-MM-dd HH:mm")
                + " 发送给 " + to + (withAttachment ? ", 含附件" : "") + ": " + subject;
        }

        /// <summary>
        /// 收到的邮件记为提醒记录(主题前加"@r "),最后一封交给提醒窗口
        /// </summary>
        public void addRemindRecMultiple(DataTable mails)
        {
            if (mails == null || mails.Rows.Count == 0)
                return;
            DataSet ds = readXml(m_pathRemind);
            string last = "";
            foreach (DataRow mail in mails.Rows)
            {
                DataRow dr = ds.Tables["RemindRec"].NewRow();
                dr["RemindRecId"] = mail["Id"];
                dr["RemindSetId"] = "";
                dr["RemindTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                dr["IsConfirm"] = "0";
                dr["IsEmail"] = "1";
                dr["RemindSub"] = "@r " + mail["Subject"];
                dr["RemindContent"] = mail["Content"];
                dr["IsHide"] = "0";
                dr["IsAttachment"] = mail["AttachmentPath"].ToString() == "" ? "0" : "1";
                dr["AttachmentPath"] = mail["AttachmentPath"];
                dr["isHtml"] = mail["IsHtml"];
                ds.Tables["RemindRec"].Rows.Add(dr);
                last = "1" + m_paraGalvoRio + mail["From"] + m_paraGalvoRio + dr["RemindSub"] + m_paraGalvoRio + mail["Content"]
                    + m_paraGalvoRio + mail["AttachmentPath"] + m_paraGalvoRio + mail["IsHtml"];
            }
            writeXMLDs(ds, m_pathRemind);
            m_isReceiveEmail = last;
        }

        /// <summary>
        /// 把Remind与Menology数据文件用Security密码压缩后发到自己的邮箱;没有设置邮箱时返回false
        /// </summary>
        public bool backupDBToEmail()
        {
            DataRow set = emailSet();
            if (set == null || set["IsUse"].ToString() != "1" || set["email"].ToString() == "")
                return false;
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            try
            {
                File.Copy(m_pathRemind, Path.Combine(folder, "Remind.config"));
                if (File.Exists(m_pathMenology))
                    File.Copy(m_pathMenology, Path.Combine(folder, "Menology.config"));
                string rd = Path.Combine(Path.GetTempPath(), DateTime.Now.ToString("yyyyMMdd") + "_RemindDB.RD");
                ZipClass.Zip(folder, rd, galvorio.Security.SecurityHelper.Password);
                Remind remind = new Remind();
                remind.sendMail("云子守护数据备份", "云子守护数据备份 " + DateTime.Now.ToString("yyyy-MM-dd HH:mm"), rd, false, "@s 云子守护数据备份", rd);
                return true;
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// 用Security密码解压备份(.RD),还原Remind与Menology数据文件;成功时返回"还原成功"
        /// </summary>
        public string importDB(string rdPath)
        {
            if (!File.Exists(rdPath))
                return "备份文件不存在!";
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            try
            {
                UnZipClass.UnZip(rdPath, folder, galvorio.Security.SecurityHelper.Password);
                string remind = Path.Combine(folder, "Remind.config");
                if (!File.Exists(remind))
                    return "备份文件中没有提醒数据!";
                File.Copy(remind, m_pathRemind, true);
                if (File.Exists(Path.Combine(folder, "Menology.config")))
                    File.Copy(Path.Combine(folder, "Menology.config"), m_pathMenology, true);
                return "还原成功";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
            finally
            {
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }

        /// <summary>
        /// 是否设置了邮件同步
        /// </summary>
        public bool isUseSynEmail()
        {
            DataTable dt = readXml(m_pathRemind).Tables["EmailSyn"];
            if (dt == null || dt.Rows.Count == 0)
                return false;
            DataRow dr = dt.Rows[0];
            return dr["IsUse"].ToString() == "1" && dr["smtp"].ToString() != "" && dr["email"].ToString() != "" && dr["ToEmail"].ToString() != "";
        }
        #endregion

        #region 网络与股票
        /// <summary>
        /// 股票行情地址,后接"sh"或"sz"加6位代码(appSettings中的StockUrl)
        /// </summary>
        public static string m_AddressStock = System.Configuration.ConfigurationManager.AppSettings["StockUrl"] ?? "";

        /// <summary>
        /// 取网页文字;isPost为真时用POST;出错时返回""
        /// </summary>
        public string getFromWebResponse(string url, bool isPost)
        {
            try
            {
                using (System.Net.WebClient client = new System.Net.WebClient())
                {
                    client.Encoding = System.Text.Encoding.UTF8;
                    return isPost ? client.UploadString(url, "") : client.DownloadString(url);
                }
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 取网页文字,出错时返回""
        /// </summary>
        public string getWebsource(string url)
        {
            return getFromWebResponse(url, false);
        }

        /// <summary>
        /// 行情的各项:名称,今开,昨收,现价,最高,最低,...;没有该股票时为空
        /// </summary>
        public string[] getStockQuote(string marketCode)
        {
            string reply = getWebsource(m_AddressStock + marketCode);
            int left = reply.IndexOf('"'), right = reply.LastIndexOf('"');
            if (left < 0 || right <= left + 1)
                return new string[0];
            return reply.Substring(left + 1, right - left - 1).Split(',');
        }

        /// <summary>
        /// 是否在交易时间:周一至周五 9:30-11:30, 13:00-15:00
        /// </summary>
        public bool checkStockTime()
        {
            DateTime now = DateTime.Now;
            if (now.DayOfWeek == DayOfWeek.Saturday || now.DayOfWeek == DayOfWeek.Sunday)
                return false;
            TimeSpan time = now.TimeOfDay;
            return (time >= new TimeSpan(9, 30, 0) && time <= new TimeSpan(11, 30, 0)) || (time >= new TimeSpan(13, 0, 0) && time <= new TimeSpan(15, 0, 0));
        }

        /// <summary>
        /// 股票是否还在交易(行情有内容),如sh600000
        /// </summary>
        public bool checkStockValid(string marketCode)
        {
            return getStockQuote(marketCode).Length > 10;
        }

        /// <summary>
        /// 股票现在的名称,查不到时为""
        /// </summary>
        public string getStockNameByCode(string marketCode)
        {
            string[] quote = getStockQuote(marketCode);
            return quote.Length > 10 ? quote[0] : "";
        }

        /// <summary>
        /// 股票提醒:在监视中(status为2)且现价达到上限或下限的股票,每行的Do为提醒文字;
        /// 提醒过的股票status改为1,不再提醒
        /// </summary>
        public DataTable runStockService(DataTable myStock)
        {
            DataTable alerts = new DataTable();
            foreach (string column in new string[] { "type", "code", "name", "price", "Do" })
                alerts.Columns.Add(column);
            if (myStock == null)
                return alerts;
            foreach (DataRow dr in myStock.Rows)
            {
                if (dr["status"].ToString() != "2" || (dr["upValue"].ToString() == "" && dr["downValue"].ToString() == ""))
                    continue;
                string[] quote = getStockQuote(dr["type"].ToString() + dr["code"].ToString());
                decimal price, limit;
                if (quote.Length <= 10 || !decimal.TryParse(quote[3], out price))
                    continue;
                string text = null;
                if (decimal.TryParse(dr["upValue"].ToString(), out limit) && price >= limit)
                    text = " 现价 " + price + " 已达到上限 " + limit;
                else if (decimal.TryParse(dr["downValue"].ToString(), out limit) && price <= limit)
                    text = " 现价 " + price + " 已达到下限 " + limit;
                if (text == null)
                    continue;
                alerts.Rows.Add(dr["type"], dr["code"], quote[0], price.ToString(), quote[0] + "(" + dr["type"] + dr["code"] + ")" + text);
                dr["status"] = "1";
            }
            if (alerts.Rows.Count > 0 && myStock.DataSet != null)
                writeXMLDs(myStock.DataSet, m_pathMyStock);
            return alerts;
        }

        /// <summary>
        /// 汉字的拼音首字母(大写),如"浦发银行"为"PFYH";其它字符照原样
        /// </summary>
        public static string GetSpellCode(string text)
        {
            int[] areas = { -20319, -20283, -19775, -19218, -18710, -18526, -18239, -17922, -17417, -16474, -16212, -15640, -15165, -14922, -14914, -14630, -14149, -14090, -13318, -12838, -12556, -11847, -11055, -10247 };
            string letters = "ABCDEFGHJKLMNOPQRSTWXYZ";
            System.Text.Encoding gb2312 = System.Text.Encoding.GetEncoding("gb2312");
            System.Text.StringBuilder code = new System.Text.StringBuilder();
            foreach (char c in text)
            {
                byte[] bytes = gb2312.GetBytes(c.ToString());
                int value = bytes.Length == 2 ? bytes[0] * 256 + bytes[1] - 65536 : 0;
                int area = Array.FindLastIndex(areas, a => value >= a);
                code.Append(bytes.Length == 2 && area >= 0 && area < letters.Length ? letters[area] : c);
            }
            return code.ToString();
        }
        #endregion

        #region 系统
        public string system
        {
            get
            {
                OperatingSystem os = Environment.OSVersion;
                if (os.Platform != PlatformID.Win32NT)
                    return os.Platform.ToString();
                if (os.Version.Major == 5)
                    return "Windows XP";
                if (os.Version.Major == 6 && os.Version.Minor == 0)
                    return "Vista";
                if (os.Version.Major == 6 && os.Version.Minor == 1)
                    return "Windows 7";
                return "Windows 8";
            }
        }

        public bool isWindows8()
        {
            return system == "Windows 8";
        }

        /// <summary>
        /// 机器码:CPU序列号,取不到时用机器名
        /// </summary>
        public string getCPUID
        {
            get
            {
                try
                {
                    using (System.Management.ManagementClass mc = new System.Management.ManagementClass("Win32_Processor"))
                        foreach (System.Management.ManagementObject mo in mc.GetInstances())
                            return mo.Properties["ProcessorId"].Value.ToString();
                }
                catch { }
                return Environment.MachineName;
            }
        }

        /// <summary>
        /// 开机时间,保存在文件中;2000-01-01表示下次启动是开机后的首次启动
        /// </summary>
        public DateTime AppStartTime
        {
            get
            {
                DateTime dt;
                if (File.Exists(m_pathAppStartTime) && DateTime.TryParse(File.ReadAllText(m_pathAppStartTime), out dt))
                    return dt;
                return Convert.ToDateTime("2000-01-01");
            }
            set
            {
                File.WriteAllText(m_pathAppStartTime, value.ToString("yyyy-MM-dd HH:mm:ss"));
            }
        }

        /// <summary>
        /// 备份数据文件,供rescue复原
        /// </summary>
        public void rescueBackup()
        {
            if (File.Exists(m_pathRemind))
                File.Copy(m_pathRemind, startupPath("Config\\RemindBackup.config"), true);
            if (File.Exists(m_pathMenology))
                File.Copy(m_pathMenology, startupPath("Config\\MenologyBackup.config"), true);
        }

        /// <summary>
        /// 随机决定本次是否检查更新
        /// </summary>
        public bool randomCheckUpdate()
        {
            return new Random().Next(3) == 0;
        }

        /// <summary>
        /// 记录窗体类型与标题
        /// </summary>
        public void setHsFormText(string formTypeFullName, string text)
        {
            m_htFormText[formTypeFullName] = text;
        }

        public void setDtShutdown(ref DateTime dt)
        {
            dt = DateTime.Now.AddMinutes(10);
            showMessage("系统将于" + dt.ToString("HH:mm") + "关机", 3);
        }

        public void setDt5Remind(ref DateTime dt)
        {
            dt = DateTime.Now.AddMinutes(5);
            showMessage("将于" + dt.ToString("HH:mm") + "提醒您", 3);
        }
        #endregion

        #region 按键与窗口
        private static void keyDown(Keys key) { keybd_event((byte)key, 0, 0, UIntPtr.Zero); }
        private static void keyUp(Keys key) { keybd_event((byte)key, 0, KEYEVENTF_KEYUP, UIntPtr.Zero); }

        private static void pressKeys(params Keys[] keys)
        {
            foreach (Keys key in keys) keyDown(key);
            for (int i = keys.Length - 1; i >= 0; i--) keyUp(keys[i]);
        }

        /// <summary>
        /// 等待快捷键的两个键松开(最多一秒)
        /// </summary>
        private static void waitKeysUp(string keyName1, string keyName2)
        {
            List<int> keys = new List<int>();
            keys.Add(keyName1.ToUpper() == "CTRL" ? (int)Keys.ControlKey : keyName1.ToUpper() == "ALT" ? (int)Keys.Menu : (int)Keys.LWin);
            try { keys.Add((int)(Keys)Enum.Parse(typeof(Keys), keyName2, true)); }
            catch { }
            for (int waited = 0; waited < 1000; waited += 20)
            {
                bool down = false;
                foreach (int key in keys)
                    down |= (GetAsyncKeyState(key) & 0x8000) != 0;
                if (!down) return;
                Thread.Sleep(20);
            }
        }

        public void beforeCopy()
        {
            m_clipboardData = Clipboard.GetDataObject();
        }

        public void pressCopy(string keyName1, string keyName2)
        {
            waitKeysUp(keyName1, keyName2);
            pressKeys(Keys.ControlKey, Keys.C);
            Thread.Sleep(200);
        }

        public void afterCopy()
        {
            if (m_clipboardData != null)
                Clipboard.SetDataObject(m_clipboardData, true);
        }

        public void pasteWin(string keyName1, string keyName2)
        {
            waitKeysUp(keyName1, keyName2);
            pressKeys(Keys.ControlKey, Keys.V);
        }

        public void displayDesk()
        {
            pressKeys(Keys.LWin, Keys.D);
        }

        public void switchWindows()
        {
            pressKeys(Keys.LWin, Keys.Tab);
        }

        public void taskMgr()
        {
            pressKeys(Keys.ControlKey, Keys.ShiftKey, Keys.Escape);
        }

        public void pressAlt()
        {
            pressKeys(Keys.Menu);
        }

        public void closeWin(IntPtr hWnd)
        {
            PostMessage(hWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
        }
        #endregion
    }
}
