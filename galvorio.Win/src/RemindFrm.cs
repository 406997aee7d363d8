/*
 * A hidden, always-on-top toast runs the reminder service: a per-minute timer reloads the reminder
 * XML, gathers rows due this minute, second reminders and scheduled shutdown or five-minute
 * reminders, and fades them in at the bottom right with speech or a sound. Confirm, ignore or
 * timeout then writes records back through Save, which serializes writes under syncRoot. The same
 * form owns the global hotkeys, screen-corner triggers, right-button gestures and a mouse hook,
 * and WM_COPYDATA commands from sibling programs. Shared state is m_dsRemind (reloaded often),
 * m_dtToRemindSet (rows on screen), m_NewFrm (the one chooser) and the shutdown and five-minute
 * times. Load must finish reFreshData before the corner and gesture timers read the data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;
using System.Security.Principal;
using galvorio.Common;
using AutoUpdate;
using Microsoft.Win32;
using System.Collections;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Serialization.Formatters;
using galvorio.Syn;
using galvorio.Win.OfFrm;
using System.Security.Cryptography;
using galvorio.business;
using galvorio.Configuration;
using System.Drawing.Imaging;
using galvorio.Win.NewWeather;
using System.Runtime.Remoting;
using System.Threading;
using SpeechLib;

namespace galvorio.Win
{
    public class RemindFrm : CForm
    {
        #region winapi方法集合
        /// <summary>
        /// Static lock shared by both Save overloads, so a background thread such as
        /// threadIsNeedScreenTip2Method and the UI thread never write the reminder XML at the same
        /// time.
        /// </summary>
        private static readonly object syncRoot = new Object();
        /// <summary>
        /// Used in pairs: the foreground window is remembered when a toast or chooser opens and
        /// handed back afterwards, so the user's typing target is kept.
        /// </summary>
        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        public static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll")]
        private static extern int SetParent(IntPtr hWndChild, IntPtr hWndNewParent);
        [DllImport("USER32.DLL")]
        public static extern int GetSystemMenu(int hwnd, int bRevert);
        [DllImport("USER32.DLL")]
        public static extern int RemoveMenu(int hMenu, int nPosition, int wFlags);
        /// <summary>
        /// Synthesizes button presses for the delayed clicks in setCursorPos; the flag values come
        /// from MouseEventFlag near the end of the class.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern void mouse_event(MouseEventFlag flags, int dx, int dy, uint data, UIntPtr extraInfo);
       
        [DllImport("user32.dll")]
        public static extern int SetCursorPos(int x, int y);
        /// <summary>
        /// GetCurrentProcess, OpenProcessToken, LookupPrivilegeValue, AdjustTokenPrivileges and
        /// ExitWindowsEx are used together by DoExitWin to enable the shutdown privilege and then
        /// power the machine off.
        /// </summary>
        [DllImport("kernel32.dll", ExactSpelling = true)]
        internal static extern IntPtr GetCurrentProcess();
        [DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern bool OpenProcessToken(IntPtr h, int acc, ref IntPtr phtok);
        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern bool LookupPrivilegeValue(string host, string name, ref long pluid);
        /// <summary>
        /// Mirrors a token-privileges block that holds exactly one privilege; with Pack = 1 the
        /// fields sit at byte offsets 0, 4 and 12, which matches the native layout because the LUID
        /// is made of two 32-bit halves.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct TokPriv1Luid
        {
            /// <summary>
            /// Number of privilege entries that follow; DoExitWin always sets it to 1 because only
            /// the shutdown privilege is adjusted.
            /// </summary>
            public int Count;
            /// <summary>
            /// Filled in by LookupPrivilegeValue with the locally unique id of SE_SHUTDOWN_NAME.
            /// </summary>
            public long Luid;
            /// <summary>
            /// Set to SE_PRIVILEGE_ENABLED so AdjustTokenPrivileges switches the privilege on.
            /// </summary>
            public int Attr;
        }
        /// <summary>
        /// Standard Win32 access and privilege values passed to OpenProcessToken and
        /// AdjustTokenPrivileges.
        /// </summary>
        internal const int SE_PRIVILEGE_ENABLED = 0x00000002;
        internal const int TOKEN_QUERY = 0x00000008;
        internal const int TOKEN_ADJUST_PRIVILEGES = 0x00000020;
        internal const string SE_SHUTDOWN_NAME = "SeShutdownPrivilege";
        /// <summary>
        /// Flags for ExitWindowsEx, combinable with bitwise OR; the code here only ever passes
        /// EWX_POWEROFF.
        /// </summary>
        internal const int EWX_LOGOFF = 0x00000000;
        internal const int EWX_SHUTDOWN = 0x00000001;
        internal const int EWX_REBOOT = 0x00000002;
        internal const int EWX_FORCE = 0x00000004;
        internal const int EWX_POWEROFF = 0x00000008;
        internal const int EWX_FORCEIFHUNG = 0x00000010;
        /// <summary>
        /// Called with a zero buffer length and null previous-state pointers because the old
        /// privilege state is never restored.
        /// </summary>
        [DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern bool AdjustTokenPrivileges(IntPtr htok, bool disall, ref TokPriv1Luid newst, int len, IntPtr prev, IntPtr relen);
        [DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern bool ExitWindowsEx(int flg, int rea);
       #endregion

        /// <summary>
        /// Owns the WinForms timers created in InitializeComponent, so Dispose stops and releases
        /// all of them together.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblRemindSub;
        private System.Windows.Forms.Label lblRemindContent;
        private System.Windows.Forms.ToolStrip tsMain;
        private System.Windows.Forms.ToolStripButton btnClose;
        private System.Windows.Forms.ToolStripButton btnConfrim;
        private System.Windows.Forms.Button button1;
        /// <summary>
        /// Every 500 ms flips the content colour and polls the screen corners, so corner triggers
        /// keep working while the toast itself is hidden.
        /// </summary>
        private System.Windows.Forms.Timer timerRemindTxt;
        /// <summary>
        /// Has no interval set, so it ticks at the WinForms default of 100 ms; DoRemind enables it
        /// and timerFrm_Tick drives the fade and the end-of-show work from it.
        /// </summary>
        private System.Windows.Forms.Timer timerFrm;
        /// <summary>
        /// Ticks every 60 s to check due reminders; it is only switched on by
        /// timerRemindEnableControl at second 0, so its ticks stay aligned to minute starts.
        /// </summary>
        private System.Windows.Forms.Timer timerRemind;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ToolStripButton btnView;
        /// <summary>
        /// One-shot timer enabled at the end of reFreshData that hides the form on its first tick.
        /// </summary>
        private System.Windows.Forms.Timer timerLoad;
        /// <summary>
        /// Polls every 800 ms until the clock reaches second 0, then hands over to timerRemind.
        /// </summary>
        private System.Windows.Forms.Timer timerShortcutKey;
        /// <summary>
        /// Its interval is replaced in reFreshData with the SynPeriod setting in minutes; it only
        /// runs while the EmailSyn row is in use.
        /// </summary>
        private System.Windows.Forms.Timer timerSyn;
        private System.Windows.Forms.ToolStripButton btnNoRemind;
        /// <summary>
        /// Runs every 330 s from construction; the birthday check only happens from 10:00 on.
        /// </summary>
        private System.Windows.Forms.Timer timerBirthday;
        /// <summary>
        /// Runs every 310 s and fetches mail and SMS on a separate thread.
        /// </summary>
        private System.Windows.Forms.Timer timerReceiveEmail;
        /// <summary>
        /// Runs every 34 s and turns the static mail and SMS flags set by the fetch into a toast.
        /// </summary>
        private System.Windows.Forms.Timer timerReceiveEmailRemind;
        private System.Windows.Forms.Label lblTime;
        /// <summary>
        /// One-shot timer that stops the reminder sound after the number of seconds in the PlaySong
        /// row.
        /// </summary>
        private System.Windows.Forms.Timer timerPlaySong;
        /// <summary>
        /// When it fires it disables itself and installs the low-level mouse hook once.
        /// </summary>
        private System.Windows.Forms.Timer timerMouseHook;
        /// <summary>
        /// Polls the right mouse button every 3 ms to detect a right double click.
        /// </summary>
        private System.Windows.Forms.Timer timerMouse;
        /// <summary>
        /// Fires once, 90 s after start, to run the validity checks and start the report threads.
        /// </summary>
        private System.Windows.Forms.Timer timerValidate;
        /// <summary>
        /// Polls every 300 ms for a right-button hold that opens the gesture form.
        /// </summary>
        private System.Windows.Forms.Timer timerMouseGesture;
        /// <summary>
        /// Checks stock alerts every 10 s, limited to the hours accepted by checkStockTime.
        /// </summary>
        private System.Windows.Forms.Timer timerStockService;

        /// <summary>
        /// Key names of the last translation or multi-action hotkey; showTranslation presses the
        /// copy keys again with these values.
        /// </summary>
        private string m_KeyName1;
        private string m_KeyName2;
        /// <summary>
        /// In-memory copy of the reminder XML; it is replaced wholesale by reFreshData,
        /// timerRemind_Tick, timerBirthday_Tick and isNeedUpdate, so rows held from an earlier copy
        /// no longer belong to it after a reload.
        /// </summary>
        private DataSet m_dsRemind;
        private DataTable m_dtToRemindSet;
        /// <summary>
        /// Copy of the ShortcutKey rows for this system; its KeyId values are the hotkey ids
        /// registered with this window, and they are used again to unregister them.
        /// </summary>
        private DataTable m_dtShortcutKey;
        /// <summary>
        /// Moment the current toast started; timerFrm_Tick computes the fade position from it.
        /// </summary>
        private DateTime startTime;
        /// <summary>
        /// The single chooser dialog; code in this class treats a Tag of "Open" as meaning it is on
        /// screen, and closes or disposes the old one before creating another.
        /// </summary>
        private RemindShortcutKeyChoiceFrm m_NewFrm;
        private galvorio.Common.ScreenForm m_ScreenForm;
        /// <summary>
        /// Two voice objects, one for each branch of DoRemind; setFrmVisible pauses whichever
        /// exists when the toast hides.
        /// </summary>
        private SpVoice m_VoiceWin7;
        private SpeechLib.SpVoiceClass m_Voice;
        private Common.clsMCI m_player;
        /// <summary>
        /// Window that was in front when the toast or a gesture started; timerFrm_Tick gives focus
        /// back to it and the close-window corner action closes it.
        /// </summary>
        private IntPtr m_intPtr;
        private DateTime m_lastClick;
        private DataTable m_dtWeather;
        /// <summary>
        /// JustTimeFor stores here each computed reminder time that lies in the future.
        /// </summary>
        private DateTime m_dt;
        /// <summary>
        /// Latch set by ExeCommand; triggerCorner keeps returning false until the cursor leaves the
        /// 10-pixel edge band, so one visit to a corner fires its action only once.
        /// </summary>
        private bool m_istrigger;
        /// <summary>
        /// Threading timer for delayed callbacks: setCursorPos disposes it when it runs, and
        /// cancelShundown reuses it to re-arm m_blForceClose after five minutes.
        /// </summary>
        private System.Threading.Timer m_timer;
        /// <summary>
        /// Threading timer for setCursorPos2, scheduled 90 ms after a right-button hold is
        /// detected.
        /// </summary>
        private System.Threading.Timer m_timer2;
        private DateTime m_DtInitDate;

        private int iClose = 0;
        private int isClose = 0;
        /// <summary>
        /// Decimal forms of the standard WM_SYSCOMMAND (0x0112) and SC_CLOSE (0xF060) values
        /// compared in WndProc.
        /// </summary>
        const int WM_SYSCOMMAND = 274;
        const int SC_CLOSE = 61536;
        const int WM_HOTKEY = 0x312;
        const int WM_QUERYENDSESSION = 0x0011;
        /// <summary>
        /// True while hotkeys, corners and right-button gestures are active; the Alt+Esc hotkey (id
        /// 999) toggles it.
        /// </summary>
        private bool m_IsRegister = true;
        Random m_rd = new Random();
        /// <summary>
        /// Maps 0..n-1 to the file names in the Image folder, filled by reFreshImage so
        /// m_rd.Next(0, Count) can index it directly; with no files the lookup gives null,
        /// Image.FromFile fails and the caller's catch skips the rest of its try block.
        /// </summary>
        Hashtable m_ht = new Hashtable();
        Hashtable m_htBackgroundImage = new Hashtable();
        /// <summary>
        /// Window title restored after every hide.
        /// </summary>
        string m_FrmTip = "Galvorio_Remind:";
        /// <summary>
        /// Base toast size; DoRemind grows the form from it, and setFrmVisible and timerFrm_Tick
        /// restore it when the toast hides.
        /// </summary>
        int m_Width = 340;
        int m_Height = 120;
        /// <summary>
        /// Starts two minutes in the past so the minute comparison in timerRemind_Tick cannot match
        /// and the warning window is negative until a shortcut or the chooser sets a real time;
        /// cancelShundown puts the same kind of past value back.
        /// </summary>
        DateTime m_dtShutdown =System.DateTime.Now.AddMinutes(-2);
        /// <summary>
        /// Same past-time rule as m_dtShutdown, for the five-minute reminder set by a shortcut.
        /// </summary>
        DateTime m_dt5Remind =System.DateTime.Now.AddMinutes(-2);
        private bool highLight = false;
        /// <summary>
        /// Right double-click state for timerMouse_Tick: 0 idle, 1 first press seen, 2 first press
        /// released within the interval.
        /// </summary>
        private int m_countMouseRight = 0;
        private int m_twoClickInterval = 300; //两次点击的间隔时间

        /// <summary>
        /// True when AppStartTime still holds the marker value that OnFormClosing writes at Windows
        /// shutdown, i.e. this is the first start since the machine booted.
        /// </summary>
        private bool m_isFirstStart = false;

        /// <summary>
        /// Remoting proxy and event wrapper set up by broadCast.
        /// </summary>
        private Wayfarer.BroadCast.Common.IBroadCast watch = null;
        private Wayfarer.BroadCast.Common.EventWrapper wrapper = null;



        /// <summary>
        /// Stops a second detailed weather dialog from opening while one is already showing.
        /// </summary>
        private bool m_isWeaherOpen = false;
        /// <summary>
        /// Cleared by showStock while its own dialog runs, so the hotkey handler that called it
        /// skips disposing m_NewFrm, which by then points at the stock dialog.
        /// </summary>
        private bool m_isNeedNewFrmDispose = true;
        /// <summary>
        /// True while the toast shows the combined missed-reminder text built by JustTime rather
        /// than rows of m_dtToRemindSet; confirm, ignore and mail then write one combined record
        /// and clear it.
        /// </summary>
        private bool m_isMissRemind = false;

        //浏览器自动打开邮箱提醒
        private string m_isReceiveEmail = "";

        #region 变量方法
        /// <summary>
        /// Allows one focus handback per show in timerFrm_Tick; reset to true whenever the toast
        /// hides.
        /// </summary>
        private bool m_ForegroundWindow = true;
        /// <summary>
        /// Set back to true by setForceClose five minutes after cancelShundown, so the configured
        /// daily shutdown is skipped only during that time.
        /// </summary>
        private bool m_blForceClose = true;//已经过了首次设置的五分钟后，每次启动服务都可能定时关机

        /// <summary>
        /// Counts 300 ms gesture ticks with the right button held; m_ptOrign holds where the hold
        /// began, with (0, 0) meaning no hold yet.
        /// </summary>
        private int checkTimes = 0;
        private Point m_ptOrign = new Point(0, 0);
        /// <summary>
        /// Handle of the installed mouse hook; 0 means none is installed.
        /// </summary>
        private int hMouseHook = 0;

        #endregion

        /// <summary>
        /// Lets ImportDBFromEmail re-invoke itself on the UI thread.
        /// </summary>
        private delegate void SetValueEventHandler();

        public RemindFrm()
        {
            try//以防打开就出错,不能关闭
            {
                // isRepeatProcess counts this process too, so two matches mean another copy is
                // running; returning before InitializeComponent leaves this copy with no timers,
                // hotkeys or data.
                if (isRepeatProcess("RemindService"))
                {
                    this.Close();
                    return;
                }
                // Must come before the event wiring below because the control and timer fields are
                // null until it runs.
                InitializeComponent();
                Common.DBHelper.Instance.checkDbSame();

                this.Load += new EventHandler(RemindFrm_Load);
                btnClose.Click += new EventHandler(btnClose_Click);
                btnConfrim.Click += new EventHandler(btnConfrim_Click);
                timerRemindTxt.Tick += new EventHandler(timerRemindTxt_Tick);
                btnView.Click += new EventHandler(btnView_Click);
                btnNoRemind.Click += new EventHandler(btnNoRemind_Click);
                pictureBox1.Click += new EventHandler(pictureBox1_Click);
                lblRemindContent.Click += new EventHandler(lblRemindContent_Click);
                timerSyn.Tick += new EventHandler(timerSyn_Tick);
                // Starts the 500 ms colour and corner poll right away, before the form is shown.
                timerRemindTxt.Start();
                // Near-zero opacity keeps the form invisible until timerFrm_Tick fades a toast in.
                this.Opacity = 0.01;
                StartPosition = FormStartPosition.Manual;
                // Places the toast's bottom-right corner on the working area's corner; for a 1920
                // x 1040 working area the form starts at (1580, 920).
                this.Location = new Point(Screen.PrimaryScreen.WorkingArea.Width - m_Width, Screen.PrimaryScreen.WorkingArea.Height - m_Height);

                // Creates the sync and attachment folders that the mail and sync code writes into.
                CreateInitDir();
            }
            catch (Exception err)
            {
                // Any startup failure is only shown, so construction always completes and the form
                // can still be closed.
                Common.Remind.Instance.showMessageLocalAutoClose(err.Message, Common.Remind.m_name, 3);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// CForm hook that swaps the background for the embedded resource image.
        /// </summary>
        protected override void InitControls()
        {
            this.BackgroundImage = Properties.Resources.background;
        }

        [DllImport("user32.dll")]
        public static extern int GetWindowRect(int hwnd, ref System.Drawing.Rectangle lpRect);

        /// <summary>
        /// Removes the system-menu item at position 6 (1024 is MF_BYPOSITION), using this form's
        /// own handle; the iHWND argument is not read, and RemoveMenu's nonzero-on-success result
        /// is returned.
        /// </summary>
        public int RemoveXButton(int iHWND)
        {
            int hMenu;
            hMenu = GetSystemMenu(this.Handle.ToInt32(), 0);
            return RemoveMenu(hMenu, 6, 1024);
        }
        /// <summary>
        /// Central message dispatch: system close, copy-data commands from sibling programs and
        /// global hotkeys are handled here, and everything else goes to the base class.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message SystemMessage)
        {
            switch (SystemMessage.Msg)
            {
                #region
                // Routes the title-bar close to the ignore button, so closing counts as an ignored
                // reminder and only hides the form instead of ending the service.
                case WM_SYSCOMMAND:
                    //WPARAM不带0时 表示是由系统发生的消息.这句是禁止用户关闭窗体的.
                    if ((int)SystemMessage.WParam == SC_CLOSE)
                    {
                        btnClose.PerformClick();
                        return;
                    } 
                    base.WndProc(ref SystemMessage);
                    break;
                // Commands from sibling programs arrive as text in lpData and are tested in the
                // order below by exact match, prefix or substring; because the Contains tests come
                // first, a message holding "AddCloseRemindContent" is handled there even if it
                // also holds a later keyword.
                case Common.Remind.WM_COPYDATA: //自定义消息
                    // Brought to the front first so any dialog the command opens appears on top.
                    SetForegroundWindow(this.Handle);
                    Common.Remind.COPYDATASTRUCT mystr = new Common.Remind.COPYDATASTRUCT();
                    Type mytype = mystr.GetType();

                    // Marshals the COPYDATASTRUCT that lParam points to into a managed copy whose
                    // lpData holds the command text.
                    mystr = (Common.Remind.COPYDATASTRUCT)SystemMessage.GetLParam(mytype);
                    // "true" shows the current rows again without the don't-remind-again button;
                    // startTime and timerFrm are set after DoRemind so the fade restarts from this
                    // moment.
                    if (mystr.lpData.ToLower()=="true")
                    {
                        DoRemind();
                        btnNoRemind.Visible = false;
                        startTime = DateTime.Now;
                        timerFrm.Enabled = true;
                    }
                    else if(mystr.lpData.ToLower() == "false")
                    {
                        // "false" confirms the toast, which hides it and records the rows as
                        // confirmed.
                        btnConfrim.PerformClick();
                    }
                    else if (mystr.lpData.ToLower().StartsWith("test"))//测试主题
                    {
                        // "test" plus text shows a sample toast; the text is taken from the
                        // lowered string, so "TestHello" shows "hello".
                        string content = mystr.lpData.ToLower().Substring(4);
                        // Replaces the shown rows so a later confirm or ignore records this sample
                        // row.
                        m_dtToRemindSet = new DataTable();
                        DataColumn dc = new DataColumn("RemindSub");
                        m_dtToRemindSet.Columns.Add(dc);
                        dc = new DataColumn("RemindContent");
                        m_dtToRemindSet.Columns.Add(dc);
                        // 确认/忽略 record the shown rows, which needs these two columns as well.
                        m_dtToRemindSet.Columns.Add("RemindSetId");
                        m_dtToRemindSet.Columns.Add("IsHide");
                        DataRow dr = m_dtToRemindSet.NewRow();
                        dr["RemindSub"] = "afdsaf";
                        dr["RemindContent"] = content;
                        m_dtToRemindSet.Rows.Add(dr);
                        DoRemind();
                    }
                    else if (mystr.lpData == "SystemSet")
                    {
                        // Opens the system settings form; saving there reloads data through
                        // frm_OnSaveSuccess, and a visible toast is confirmed so it does not cover
                        // the form.
                        RemindSysSetFrm frm = new RemindSysSetFrm();
                        frm.OnSaveSuccess += new RemindSysSetFrm.SaveSuccessHandle(frm_OnSaveSuccess);
                        frm.Show();
                        if (this.Visible)
                            btnConfrim.PerformClick();
                    }
                    else if (mystr.lpData.StartsWith("reg"))
                    {
                        // "reg" plus a file path opens the mail form with that path and its file
                        // name; the body is two blank lines followed by the mail signature.
                        string RegPath = mystr.lpData.Substring(3);
                        string fileName = System.IO.Path.GetFileName(RegPath);
                        string content = "";
                        content += System.Environment.NewLine + System.Environment.NewLine;
                        content += Remind.Instance.EmailSign;
                        SendMailSelectFrm frm3 = new SendMailSelectFrm("", RegPath, fileName, content, false, true, false,false,false,false);
                        frm3.Show();
                    }
                    else if (mystr.lpData == "reFreshData")
                    {
                        // isFromOther is true, so JustTime saves without sending a refresh message
                        // back to the sender.
                        reFreshData(false,true);
                    }
                    else if (mystr.lpData.Contains("AddCloseRemindContent"))
                    {
                        // The setting has the form "flag|text"; new text is appended as a new line
                        // and the flag forced to true, e.g. "false|Bye" plus "Save work" gives
                        // "true|Bye\r\nSave work". Text already contained, even as part of a
                        // longer line, is skipped.
                        string[] strSp = mystr.lpData.Split(new string[] { "|" }, StringSplitOptions.None);
                        string content = strSp[1];
                        System.Configuration.Configuration cfa = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                        string strReason = cfa.AppSettings.Settings["CloseRemind"].Value;
                        string[] CloseRemind = strReason.Split(new string[] { "|" }, StringSplitOptions.None);
                        if (CloseRemind[1].Contains(content))
                            return;
                        content = "true|" + CloseRemind[1] + "\r\n" + content;
                        cfa.AppSettings.Settings["CloseRemind"].Value = content;
                        // RefreshSection makes ConfigurationManager.AppSettings re-read the saved
                        // file, so SetOpenRemind and OnFormClosing see the new value in this
                        // process.
                        cfa.Save(ConfigurationSaveMode.Full);
                        ConfigurationManager.RefreshSection("appSettings");
                        string message = "AddCloseRemindContentSuccess";
                        Common.Remind.Instance.CallRemindSetCtl(message);
                    }
                    else if (mystr.lpData.Contains("AddOpenRemindContent"))
                    {
                        // Same append rule as above for the OpenRemind setting.
                        string[] strSp = mystr.lpData.Split(new string[] { "|" }, StringSplitOptions.None);
                        string content = strSp[1];
                        System.Configuration.Configuration cfa = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                        string strReason = cfa.AppSettings.Settings["OpenRemind"].Value;
                        string[] OpenRemind = strReason.Split(new string[] { "|" }, StringSplitOptions.None);
                        if (OpenRemind[1].Contains(content))
                            return;
                        content = "true|" + OpenRemind[1] + "\r\n" + content;
                        cfa.AppSettings.Settings["OpenRemind"].Value = content;
                        cfa.Save(ConfigurationSaveMode.Full);
                        ConfigurationManager.RefreshSection("appSettings");
                        string message = "AddOpenRemindContentSuccess";
                        Common.Remind.Instance.CallRemindSetCtl(message);

                    }
                    else if (mystr.lpData.Contains("getConfigSecority"))
                    {
                        // Replies to both the settings program and fastMemo with the Security
                        // value, prefixed by the command name.
                        System.Configuration.Configuration cfa = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                        string strSecority = cfa.AppSettings.Settings["Security"].Value;
                        string message = "getConfigSecority" + strSecority;
                        Common.Remind.Instance.CallRemindSetCtl(message);
                        Common.Remind.Instance.CallFastMemo(message);
                    }
                    else if (mystr.lpData.Contains("getConfigVoiceType"))
                    {
                        // Replies to fastMemo with voice type and volume joined by a comma, e.g.
                        // "getConfigVoiceType3,100".
                        System.Configuration.Configuration cfa = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                        string voiceType = cfa.AppSettings.Settings["VoiceType"].Value;
                        string volume = cfa.AppSettings.Settings["Volume"].Value;
                        string message = "getConfigVoiceType" + voiceType+","+volume;
                        Common.Remind.Instance.CallFastMemo(message);
                    }
                    else if (mystr.lpData.Contains("backupDBToEmail"))
                    {
                        Remind.Instance.backupDBToEmail();
                    }
                    else if (mystr.lpData.StartsWith("1" + Remind.m_paraGalvoRio))
                    {
                        // Splitting on the separator must give exactly six parts (marker, id,
                        // subject, content, path, attachment flag) or the message is dropped; the
                        // subject loses any "@r " and an attachment flag of "0" means no
                        // attachment.
                        string strTemp = mystr.lpData;
                        string[] strSplit = strTemp.Split(new string[] { Remind.m_paraGalvoRio }, StringSplitOptions.None);
                        if (strSplit.Length != 6)
                            return;
                        string RemindId = strSplit[1];
                        string subject = strSplit[2].Replace("@r ","");
                        string content = strSplit[3];
                        string RegPath = strSplit[4].Trim();
                        bool isAttachment =(strSplit[5].Trim() == "0" ? false : true);
                        SendMailSelectFrm frm3 = new SendMailSelectFrm(RemindId, RegPath, subject, content, true, false, true, false, isAttachment,false);
                        frm3.Show();
                    }
                    else if (mystr.lpData.StartsWith("subject:") && mystr.lpData.Contains("email:"))
                    {
                        // Only stores the text in the static field; nothing else happens here.
                        Remind.m_clipBoardMessage = mystr.lpData;//插入剪贴板中的数据
                    }
                    else if (mystr.lpData.Equals("ImportDBFromEmail"))
                    {
                        // The thread lets WndProc return first; ImportDBFromEmail then invokes
                        // itself back on the UI thread, where the mailbox read and the list form
                        // run.
                        System.Threading.ThreadStart childref = new System.Threading.ThreadStart(() =>
                        {
                            ImportDBFromEmail();
                        });
                        System.Threading.Thread childThread = new System.Threading.Thread(childref);
                        childThread.SetApartmentState(System.Threading.ApartmentState.STA);
                        childThread.Start();
                    }
                    else if (mystr.lpData.Equals("noShutdown"))
                    {
                        cancelShundown();
                    }  
                    else if (mystr.lpData.Equals("restartFastMemo"))
                    {
                        // Kills any running fastMemo and starts a fresh one with the separator as
                        // its argument.
                        galvorio.Common.Remind.Instance.delProcess("fastMemo.exe");
                        System.Diagnostics.Process process1 = new System.Diagnostics.Process();
                        process1.StartInfo = new System.Diagnostics.ProcessStartInfo(Application.StartupPath + "/fastMemo.exe", Common.Remind.m_paraGalvoRio);
                        process1.Start();
                    }
                    else if (mystr.lpData.Equals("getShutdown")) {
                        // Replies with the pending one-off shutdown time; a time in the past means
                        // none is pending.
                        galvorio.Common.Remind.Instance.CallRemindSetCtl("getShutdown" + m_dtShutdown.ToString("yyyy-MM-dd HH:mm:ss"));
                    }
                    break;
                // WParam is the id given to RegisterHotKey: 999 is Alt+Esc (pause or resume), 998
                // is Alt+Enter (confirm), and any other value is a KeyId from the ShortcutKey
                // table.
                case WM_HOTKEY://快捷键有消息过来了
                    if (SystemMessage.WParam.ToString() == "999" && m_IsRegister)//在配置快捷键时停止快捷键
                    {
                        // Pausing unregisters 998 and every row's hotkey but keeps 999, so the
                        // same chord can resume.
                        galvorio.Common.HotKey.UnregisterHotKey(this.Handle, 998);
                        foreach (DataRow dr in m_dtShortcutKey.Rows)
                            galvorio.Common.HotKey.UnregisterHotKey(this.Handle, Convert.ToInt32(dr["KeyId"]));
                        m_IsRegister = false;
                        Common.Remind.Instance.showMessage("您现在暂停了快捷键和触发角功能!", 2);
                    }
                    else if (SystemMessage.WParam.ToString() == "999" && !m_IsRegister)
                    {
                        // Resuming re-registers all hotkeys from the current data.
                        registerAllHotkey();
                        m_IsRegister = true;
                        Common.Remind.Instance.showMessage("您现在启用了快捷键和触发角功能!", 2);
                    }
                    else if (SystemMessage.WParam.ToString() == "998") 
                    {
                        btnConfrim.PerformClick();
                    }
                    else if (m_IsRegister)
                    {
                        // One KeyId can be bound to several actions; a single enabled match runs
                        // directly, several matches open the chooser below.
                        DataRow[] drs = m_dtShortcutKey.Select("KeyId='" + SystemMessage.WParam.ToString() + "' and IsUse<>'0'");
                        if (drs.Length == 0)
                            return;
                        if (drs.Length == 1)//单快捷键
                        {
                            if (drs[0]["IsUse"].ToString() == "0")
                                return;
                            // Built-in actions are recognized by their exact Do text together with
                            // KeyType "S".
                            if (drs[0]["Do"].ToString() == "S.系统快捷键--界面取色" && drs[0]["KeyType"].ToString() == "S")
                            {
                                // The desktop bitmap is disposed straight after the pixel under
                                // the cursor is read.
                                Bitmap desk = galvorio.Common.Win32APICall.GetDesktop();
                                Color desktopColor = desk.GetPixel(Control.MousePosition.X, Control.MousePosition.Y);
                                desk.Dispose();
                                // Substring(2, 6) drops the first two characters of the colour's
                                // Name, the alpha part when Name is the eight-digit ARGB hex form,
                                // so "ff3366cc" becomes "3366cc".
                                string strColor = galvorio.Common.Win32APICall.RGB(galvorio.Common.Win32APICall.ParseRGB(desktopColor)).Name.Substring(2, 6);
                                Clipboard.SetText(strColor);
                                // The XML is re-read so the tip setting reflects the latest saved
                                // value.
                                DataSet dsTemp2 = Remind.Instance.readXml(Remind.m_pathRemind);
                                if (dsTemp2.Tables["CommonInfo"].Rows[0]["IsNeedColorTip"].ToString() == "1")
                                    Remind.Instance.showMessageColor("颜色值已经复制到剪贴板中", desktopColor);
                            }
                            else if (drs[0]["Do"].ToString() == "S.系统快捷键--屏幕截图" && drs[0]["KeyType"].ToString() == "S")
                            {
                                // Only one screenshot form exists at a time; the previous one is
                                // closed and disposed first.
                                if (m_ScreenForm != null)
                                {
                                    m_ScreenForm.Close();
                                    m_ScreenForm.Dispose();
                                }
                                m_ScreenForm = new galvorio.Common.ScreenForm();
                                m_ScreenForm.ShowDialog();
                            }
                            else if (drs[0]["Do"].ToString() == "S.系统快捷键--快速发送邮箱短信" && drs[0]["KeyType"].ToString() == "S")
                            {
                                // A visible toast is confirmed so it does not sit over the mail
                                // form.
                                WinMethod.Instance.showSendMailSelectFrm();
                                if (this.Visible)
                                    btnConfrim.PerformClick();
                            }
                            else if (drs[0]["Do"].ToString() == "S.系统快捷键--调用速记本" && drs[0]["KeyType"].ToString() == "S")
                            {
                                System.Diagnostics.Process process1 = new System.Diagnostics.Process();
                                process1.StartInfo = new System.Diagnostics.ProcessStartInfo(Application.StartupPath + "/fastMemo.exe", Common.Remind.m_paraGalvoRio);
                                process1.Start();
                            }
                            else if (drs[0]["Do"].ToString() == "S.系统快捷键--调用提醒设置界面" && drs[0]["KeyType"].ToString() == "S")
                            {
                                btnView.PerformClick();
                            }
                            else if (drs[0]["Do"].ToString() == "S.系统快捷键--停止提醒服务" && drs[0]["KeyType"].ToString() == "S")
                            {
                                // The toast is confirmed and the form brought forward so the
                                // question box appears on top.
                                btnConfrim.PerformClick();
                                SetForegroundWindow(this.Handle);
                                if (Common.Remind.Instance.showMessageQuestionLocalAutoClose("是否需要停止后台服务？", Common.Remind.m_name, 3))
                                {
                                    Remind.Instance.stopService();
                                }
                            }
                            else if (drs[0]["Do"].ToString() == "S.系统快捷键--10分钟后关机" && drs[0]["KeyType"].ToString() == "S")
                            {
                                // Passed by ref, so the new time lands directly in m_dtShutdown,
                                // which timerRemind_Tick compares every minute.
                                Remind.Instance.setDtShutdown(ref m_dtShutdown);
                            }
                            else if (drs[0]["Do"].ToString() == "S.系统快捷键--5分钟后提醒" && drs[0]["KeyType"].ToString() == "S")
                            {
                                // Passed by ref in the same way; timerRemind_Tick shows the
                                // five-minute reminder when the minute matches.
                                Remind.Instance.setDt5Remind(ref m_dt5Remind);
                            }
                            else if (drs[0]["Do"].ToString().StartsWith("S.系统快捷键--天气预报") && drs[0]["KeyType"].ToString() == "S")
                            {
                                // The isSimple setting picks the view: "0" opens the detailed
                                // weather form, anything else the compact one.
                                if (m_NewFrm != null)
                                    m_NewFrm.Dispose();
                                string isSimple = m_dsRemind.Tables["CommonInfo"].Rows[0]["isSimple"].ToString();
                                if (isSimple == "0")
                                    showWeatherDetail();
                                else
                                    showWeatherSimple();
                            }
                            else if (drs[0]["Do"].ToString().StartsWith("S.系统快捷键--股票行情") && drs[0]["KeyType"].ToString() == "S")
                            {
                                if (m_NewFrm != null)
                                    m_NewFrm.Dispose();
                                m_NewFrm = new RemindShortcutKeyChoiceFrm();
                                m_NewFrm.m_funType = FunType.股票行情;
                                m_NewFrm.SetParam("", null);
                                m_NewFrm.OnShowStockSet += new RemindShortcutKeyChoiceFrm.showStockSetHandle(showStockSet);
                                m_NewFrm.OnShowStock += new RemindShortcutKeyChoiceFrm.showStockHandle(showStock);
                                m_NewFrm.ShowDialog();
                            }
                            else if (drs[0]["Do"].ToString().StartsWith("S.系统快捷键--中英文翻译") && drs[0]["KeyType"].ToString() == "S")
                            {
                                if (m_NewFrm != null)
                                    m_NewFrm.Dispose();
                                // pressCopy is given the row's key names; the clipboard's Unicode
                                // text after it is what the translation dialog receives, and the
                                // key names are kept for showTranslation.
                                Common.Remind.Instance.beforeCopy();
                                m_KeyName1 = drs[0]["KeyName1"].ToString();
                                m_KeyName2 = drs[0]["KeyName2"].ToString();
                                Common.Remind.Instance.pressCopy(m_KeyName1, m_KeyName2);
                                System.Windows.Forms.IDataObject iData1 = Clipboard.GetDataObject();
                                string temp = (string)iData1.GetData(DataFormats.UnicodeText);
                                m_NewFrm = new RemindShortcutKeyChoiceFrm();
                                m_NewFrm.m_funType = FunType.中英文翻译;
                                m_NewFrm.m_translation = temp;
                                m_NewFrm.OnShowTranslation += new RemindShortcutKeyChoiceFrm.showTranslationHandle(showTranslation);
                                m_NewFrm.ShowDialog();
                                Common.Remind.Instance.afterCopy();
                            }
                            else if (!drs[0]["Do"].ToString().Contains(@"\") && !drs[0]["Do"].ToString().Contains("http://") && !drs[0]["Do"].ToString().Contains("https://"))
                            {
                                // Do text with no backslash and no http(s) prefix is treated as
                                // text to paste: it goes on the clipboard and pasteWin pastes it
                                // with the row's keys; anything else goes to doArray together with
                                // NeedClose.
                                Clipboard.SetText(drs[0]["Do"].ToString());
                                Remind.Instance.pasteWin(drs[0]["KeyName1"].ToString(), drs[0]["KeyName2"].ToString());
                            }
                            else
                                Remind.Instance.doArray(drs[0]["Do"].ToString(), drs[0]["NeedClose"].ToString());
                        }
                        else if (drs.Length > 1)
                        {
                            // An open chooser is closed before a new one is built.
                            if (m_NewFrm != null && m_NewFrm.Tag != null && m_NewFrm.Tag.ToString()=="Open")
                            {
                                m_NewFrm.Close();
                                m_NewFrm.Dispose();
                            }
                            // When the toast is showing a mail notice, EmailTip is launched with
                            // the pending mail text (spaces become "&nbsp" plus the separator)
                            // before the chooser opens; any other visible toast is simply
                            // confirmed.
                            if (this.Visible && lblRemindSub.Text == "【" + Common.FrameEnumHelper.GetEnumDescription(RemindKind.邮件提醒) + "】")
                            {
                                if (m_isReceiveEmail != "")
                                {
                                    string EmailTipFilePath = Application.StartupPath + "\\EmailTip.exe";
                                    if (System.IO.File.Exists(EmailTipFilePath))
                                    {
                                        System.Diagnostics.Process.Start(EmailTipFilePath, m_isReceiveEmail.Replace(" ", "&nbsp" + Common.Remind.m_paraGalvoRio));
                                    }
                                    m_isReceiveEmail = "";
                                }
                            }
                            else if (this.Visible)
                            {
                                btnConfrim.PerformClick();
                            }
                            // The previous foreground window is kept so cancelling the chooser
                            // (DialogResult.No) returns focus to it.
                            IntPtr old = GetForegroundWindow();
                            SetForegroundWindow(this.Handle);
                            Hashtable ht = new Hashtable();
                            // The KeyId travels to the chooser as a parameter string built from
                            // the hashtable.
                            ht["KeyId"] = SystemMessage.WParam.ToString();
                            string para = Common.ParamHelper.GetStrFromHastable(ht);
                            m_NewFrm = new RemindShortcutKeyChoiceFrm();
                            m_NewFrm.SetParam(para, m_dsRemind);
                            // The chooser starts from the current shutdown and five-minute times
                            // and reports changes back through OnDtShunDown and OnDt5Remind.
                            m_NewFrm.m_dtShutdown = m_dtShutdown;
                            m_NewFrm.m_dt5Remind = m_dt5Remind;
                            m_NewFrm.OnReFreshData += new RemindShortcutKeyChoiceFrm.reFreshDataHandle(frm_OnSaveSuccess);
                            m_NewFrm.OnShortcutKeyForSendMail += new RemindShortcutKeyChoiceFrm.shortcutKeyForSendMailHandle(m_NewFrm_OnShortcutKeyForSendMail);
                            m_NewFrm.OnDtShunDown += new RemindShortcutKeyChoiceFrm.dtShunDown(m_NewFrm_OnDtShunDown);
                            m_NewFrm.OnDt5Remind += new RemindShortcutKeyChoiceFrm.dt5Remind(m_NewFrm_On5DtRemind);
                            //winform 动态创建event 及事件处理函数
                            m_NewFrm.OnShowStock += new RemindShortcutKeyChoiceFrm.showStockHandle(showStock);
                            m_NewFrm.OnShowTranslation += new RemindShortcutKeyChoiceFrm.showTranslationHandle(showTranslation);
                            m_KeyName1 = drs[0]["KeyName1"].ToString();
                            m_KeyName2 = drs[0]["KeyName2"].ToString();
                            m_NewFrm.OnShowStockSet += new RemindShortcutKeyChoiceFrm.showStockSetHandle(showStockSet);
                            m_NewFrm.OnShowWeather += new RemindShortcutKeyChoiceFrm.showWeatherHandle(showWeatherDetail);
                            // ShowDialog blocks here until the user picks an action or cancels.
                            if (m_NewFrm.ShowDialog() == DialogResult.No)
                            {
                                SetForegroundWindow(old);
                            }
                            else
                            {
                                Thread.Sleep(500);
                                // m_drv is the row the user picked; rows already deleted are
                                // skipped.
                                DataRowView dr = m_NewFrm.m_drv;
                                if (dr != null && dr.Row.RowState!=System.Data.DataRowState.Deleted)//不需要对移除的行进行处理
                                {

                                    // Works on a fresh read of the file: drt finds the exact
                                    // picked row (quotes doubled for filter syntax) and drt2 lists
                                    // that KeyId's rows newest first. If the pick is already
                                    // newest nothing is saved; otherwise its lastTime becomes now,
                                    // so with rows A at 10:00 and B at 09:00, picking B makes B
                                    // first next time.
                                    DataSet dstemp = new DataSet();
                                    dstemp.Merge(getDataSet());
                                    DataRow[] drt = dstemp.Tables["ShortcutKey"].Select("KeyId='" + dr["KeyId"].ToString() + "' and  KeyName1='" + dr["KeyName1"].ToString() + "' and KeyName2='" + dr["KeyName2"].ToString() + "' and DO='" + dr["DO"].ToString().Replace("'", "''") + "'");
                                    DataRow[] drt2 = dstemp.Tables["ShortcutKey"].Select("KeyId='" + dr["KeyId"].ToString()+"'", "lastTime desc");
                                    if (drt.Length > 0 && drt2.Length>0)//这里说明没有更改，直接点的确定
                                    {
                                        if (drt[0]["DO"].ToString() == drt2[0]["DO"].ToString())
                                            return;
                                        drt[0]["lastTime"] = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");//后面的更早，说明最近修改过
                                        drt[0].EndEdit();
                                        dstemp.EndInit();
                                        // Writes the fresh copy, not m_dsRemind, and tells the
                                        // settings program to reload shortcut keys.
                                        Save(dstemp, "reFreshDataShortcutKey");
                                    }
                                     
                                }
                            }
                            // Skipped while showStock owns m_NewFrm.
                            if(m_isNeedNewFrmDispose)
                                m_NewFrm.Dispose();
                        }
                    }
                    break;
                default:
                    base.WndProc(ref SystemMessage);
                    break;
                #endregion
            }
        }

        /// <summary>
        /// Clears the one-off shutdown by putting a past time back, suspends the configured daily
        /// shutdown, schedules setForceClose in 300000 ms (5 minutes) with a 24-hour period, and
        /// reports the cleared time to the settings program.
        /// </summary>
        private void cancelShundown()
        {
            m_dtShutdown = System.DateTime.Now.AddMinutes(-2);
            m_blForceClose = false;
            m_timer = new System.Threading.Timer(new System.Threading.TimerCallback(setForceClose), null, 1000 * 60 * 5, 1000 * 60 * 60 * 24);
            Common.Remind.Instance.showMessage("已取消定时关机", 3);
            Common.Remind.Instance.CallRemindSetCtl("getShutdown" + m_dtShutdown.ToString("yyyy-MM-dd HH:mm:ss"));
        }
        /// <summary>
        /// Runs on a thread-pool thread; it only sets the flag that timerRemind_Tick reads.
        /// </summary>
        private void setForceClose(object o)
        {
            m_blForceClose = true;
        }
        /// <summary>
        /// Designer layout: intervals are in milliseconds, and timers marked Enabled here
        /// (birthday, mail fetch, mail notice, validate, gesture, stock) start running as soon as
        /// the form is constructed.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemindFrm));
            this.timerRemindTxt = new System.Windows.Forms.Timer(this.components);
            this.timerFrm = new System.Windows.Forms.Timer(this.components);
            this.timerRemind = new System.Windows.Forms.Timer(this.components);
            this.timerLoad = new System.Windows.Forms.Timer(this.components);
            this.timerShortcutKey = new System.Windows.Forms.Timer(this.components);
            this.timerSyn = new System.Windows.Forms.Timer(this.components);
            this.timerBirthday = new System.Windows.Forms.Timer(this.components);
            this.timerReceiveEmail = new System.Windows.Forms.Timer(this.components);
            this.timerReceiveEmailRemind = new System.Windows.Forms.Timer(this.components);
            this.timerPlaySong = new System.Windows.Forms.Timer(this.components);
            this.timerMouseHook = new System.Windows.Forms.Timer(this.components);
            this.timerMouse = new System.Windows.Forms.Timer(this.components);
            this.timerValidate = new System.Windows.Forms.Timer(this.components);
            this.lblTime = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.btnClose = new System.Windows.Forms.ToolStripButton();
            this.btnConfrim = new System.Windows.Forms.ToolStripButton();
            this.btnNoRemind = new System.Windows.Forms.ToolStripButton();
            this.btnView = new System.Windows.Forms.ToolStripButton();
            this.lblRemindContent = new System.Windows.Forms.Label();
            this.lblRemindSub = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.timerMouseGesture = new System.Windows.Forms.Timer(this.components);
            this.timerStockService = new System.Windows.Forms.Timer(this.components);
            this.tsMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // timerRemindTxt
            // 
            this.timerRemindTxt.Interval = 500;
            // 
            // timerFrm
            // 
            this.timerFrm.Tick += new System.EventHandler(this.timerFrm_Tick);
            // 
            // timerRemind
            // 
            this.timerRemind.Interval = 60000;
            this.timerRemind.Tick += new System.EventHandler(this.timerRemind_Tick);
            // 
            // timerLoad
            // 
            this.timerLoad.Tick += new System.EventHandler(this.timerLoad_Tick);
            // 
            // timerShortcutKey
            // 
            this.timerShortcutKey.Interval = 800;
            this.timerShortcutKey.Tick += new System.EventHandler(this.timerShortcutKey_Tick);
            // 
            // timerSyn
            // 
            this.timerSyn.Interval = 320000;
            // 
            // timerBirthday
            // 
            this.timerBirthday.Enabled = true;
            this.timerBirthday.Interval = 330000;
            this.timerBirthday.Tick += new System.EventHandler(this.timerBirthday_Tick);
            // 
            // timerReceiveEmail
            // 
            this.timerReceiveEmail.Enabled = true;
            this.timerReceiveEmail.Interval = 310000;
            this.timerReceiveEmail.Tick += new System.EventHandler(this.timerReceiveEmail_Tick);
            // 
            // timerReceiveEmailRemind
            // 
            this.timerReceiveEmailRemind.Enabled = true;
            this.timerReceiveEmailRemind.Interval = 34000;
            this.timerReceiveEmailRemind.Tick += new System.EventHandler(this.timerReceiveEmailRemind_Tick);
            // 
            // timerPlaySong
            // 
            this.timerPlaySong.Interval = 10000;
            this.timerPlaySong.Tick += new System.EventHandler(this.timerPlaySong_Tick);
            // 
            // timerMouseHook
            // 
            this.timerMouseHook.Tick += new System.EventHandler(this.timerMouseHook_Tick);
            // 
            // timerMouse
            // 
            this.timerMouse.Interval = 3;
            this.timerMouse.Tick += new System.EventHandler(this.timerMouse_Tick);
            // 
            // timerValidate
            // 
            this.timerValidate.Enabled = true;
            this.timerValidate.Interval = 90000;
            this.timerValidate.Tick += new System.EventHandler(this.timerValidate_Tick);
            // 
            // lblTime
            // 
            this.lblTime.AutoSize = true;
            this.lblTime.BackColor = System.Drawing.Color.Transparent;
            this.lblTime.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblTime.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.lblTime.Location = new System.Drawing.Point(267, 4);
            this.lblTime.Name = "lblTime";
            this.lblTime.Size = new System.Drawing.Size(53, 16);
            this.lblTime.TabIndex = 187;
            this.lblTime.Text = "20:00";
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(389, 140);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 185;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // tsMain
            // 
            this.tsMain.AutoSize = false;
            this.tsMain.BackColor = System.Drawing.Color.Transparent;
            this.tsMain.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnClose,
            this.btnConfrim,
            this.btnNoRemind,
            this.btnView});
            this.tsMain.Location = new System.Drawing.Point(82, 52);
            this.tsMain.Name = "tsMain";
            this.tsMain.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.tsMain.Size = new System.Drawing.Size(242, 30);
            this.tsMain.TabIndex = 184;
            // 
            // btnClose
            // 
            this.btnClose.AutoSize = false;
            this.btnClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnClose.Image = ((System.Drawing.Image)(resources.GetObject("btnClose.Image")));
            this.btnClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(60, 25);
            this.btnClose.Text = "忽略";
            // 
            // btnConfrim
            // 
            this.btnConfrim.AutoSize = false;
            this.btnConfrim.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnConfrim.Image = ((System.Drawing.Image)(resources.GetObject("btnConfrim.Image")));
            this.btnConfrim.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnConfrim.Name = "btnConfrim";
            this.btnConfrim.Size = new System.Drawing.Size(60, 25);
            this.btnConfrim.Text = "确认";
            // 
            // btnNoRemind
            // 
            this.btnNoRemind.AutoSize = false;
            this.btnNoRemind.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnNoRemind.Image = ((System.Drawing.Image)(resources.GetObject("btnNoRemind.Image")));
            this.btnNoRemind.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnNoRemind.Name = "btnNoRemind";
            this.btnNoRemind.Size = new System.Drawing.Size(60, 25);
            this.btnNoRemind.Text = "不再提示";
            // 
            // btnView
            // 
            this.btnView.AutoSize = false;
            this.btnView.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnView.Image = ((System.Drawing.Image)(resources.GetObject("btnView.Image")));
            this.btnView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnView.Name = "btnView";
            this.btnView.Size = new System.Drawing.Size(60, 25);
            this.btnView.Text = "设置";
            // 
            // lblRemindContent
            // 
            this.lblRemindContent.AutoSize = true;
            this.lblRemindContent.BackColor = System.Drawing.Color.Transparent;
            this.lblRemindContent.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblRemindContent.Location = new System.Drawing.Point(91, 30);
            this.lblRemindContent.Name = "lblRemindContent";
            this.lblRemindContent.Size = new System.Drawing.Size(76, 16);
            this.lblRemindContent.TabIndex = 2;
            this.lblRemindContent.Text = "提醒内容";
            this.lblRemindContent.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblRemindSub
            // 
            this.lblRemindSub.AutoSize = true;
            this.lblRemindSub.BackColor = System.Drawing.Color.Transparent;
            this.lblRemindSub.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblRemindSub.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.lblRemindSub.Location = new System.Drawing.Point(85, 4);
            this.lblRemindSub.Name = "lblRemindSub";
            this.lblRemindSub.Size = new System.Drawing.Size(76, 16);
            this.lblRemindSub.TabIndex = 1;
            this.lblRemindSub.Text = "提醒主题";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(82, 82);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 186;
            this.pictureBox1.TabStop = false;
            // 
            // timerMouseGesture
            // 
            this.timerMouseGesture.Enabled = true;
            this.timerMouseGesture.Interval = 300;
            this.timerMouseGesture.Tick += new System.EventHandler(this.timerMouseGesture_Tick);
            // 
            // timerStockService
            // 
            this.timerStockService.Enabled = true;
            this.timerStockService.Interval = 10000;
            this.timerStockService.Tick += new System.EventHandler(this.timerStockService_Tick);
            // 
            // RemindFrm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(324, 82);
            this.Controls.Add(this.lblTime);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.tsMain);
            this.Controls.Add(this.lblRemindContent);
            this.Controls.Add(this.lblRemindSub);
            this.Controls.Add(this.pictureBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainToolStrip = this.tsMain;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RemindFrm";
            this.ShowInTaskbar = false;
            this.Text = "Galvorio_Remind:";
            this.TopMost = true;
            this.DoubleClick += new System.EventHandler(this.RemindFrm_DoubleClick);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region 自定义方法
        /// <summary>
        /// Combined with the focus handback in timerFrm_Tick, the user's active window keeps the
        /// keyboard while a toast is on screen.
        /// </summary>
        protected override bool ShowWithoutActivation
        {
            get
            {
                //一定不要让他得到焦点,否则就会出现在backgournd中写出现行号的问题了.(如果隐藏后并再次显示会造成闪烁或产生问题.)
                return true;
            }
        }
        /// <summary>
        /// Builds the toast from m_dtToRemindSet: joins subjects and content, sizes the width from
        /// the longest content line and the height from the line count, moves to the bottom-right
        /// corner, starts the fade, picks random images, then speaks the text or plays the
        /// configured sound.
        /// </summary>
        private void DoRemind()
        {
            // Regular reminders offer the don't-remind-again button; DoRemind(kind, …) hides it or
            // turns it into cancel-shutdown.
            btnNoRemind.Visible = true;
            btnNoRemind.Text = "不再提示";
            // Remembered so timerFrm_Tick can give focus back to this window.
            m_intPtr = GetForegroundWindow();
            int  icount = 0;
            // With no rows the previous text stays, unless the subject is blank, in which case
            // placeholders are shown.
            if (m_dtToRemindSet == null || m_dtToRemindSet.Rows.Count == 0)
            {
                if (lblRemindSub.Text.Trim() == "")
                {
                    lblRemindSub.Text = "无主题";
                    lblRemindContent.Text = "无提醒内容";
                }
            }
            else
            {
                // Labels are cleared once and then appended, so several due rows show as "【A】【B】"
                // with one "^_^ " content line each.
                lblRemindSub.Text = lblRemindContent.Text = "";
                foreach (DataRow dr in m_dtToRemindSet.Rows)
                {
                    lblRemindSub.Text += "【" + dr["RemindSub"].ToString() + "】";
                    // Content stores line breaks as the literal characters
                    // backslash-r-backslash-n; they become real line breaks for display.
                    lblRemindContent.Text += "^_^ " + dr["RemindContent"].ToString().Replace(@"\r\n", "\r\n")+Environment.NewLine;
                    // Width is measured in bytes of the system default encoding per content line,
                    // so in a double-byte code page a Chinese character counts as 2, roughly its
                    // on-screen width.
                    string[] strC = dr["RemindContent"].ToString().Split(new string[] { @"\r\n" },StringSplitOptions.RemoveEmptyEntries);
                    for (int j = 0; j < strC.Length; j++)
                    {
                        if (Encoding.Default.GetBytes(strC[j]).Length > icount)
                            icount = Encoding.Default.GetBytes(strC[j]).Length;
                    }
                }
            }
            // 24 bytes or fewer keep the current width; 25 to 79 give 180 + bytes x 8.5, e.g. 40
            // bytes gives 180 + 340 = 520; 80 or more are capped at 860.
            if (icount > 24 && icount < 80)
            {
                this.Width = 180 + (int)(icount * 8.5);
            }
            else if (icount >= 80)
            {
                this.Width = 860;
            }
            // Lines are counted in the displayed content; each line after the first adds 16
            // pixels, so three lines add 32.
            int iHeight = lblRemindContent.Text.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Length;
            // Height is added to, not set, so the size restore in setFrmVisible and timerFrm_Tick
            // after each hide keeps it from growing across toasts.
            this.Height += (iHeight - 1) * 16;
            // Recomputed after resizing so the bottom-right corner stays on the working area's
            // corner.
            this.Location = new Point(Screen.PrimaryScreen.WorkingArea.Width - this.Width, Screen.PrimaryScreen.WorkingArea.Height - this.Height);

            lblTime.Text = System.DateTime.Now.ToString("HH:mm");
            // Keeps the clock label 20 pixels from the right edge of the resized form.
            lblTime.Left = this.Width - lblTime.Width - 20;
            try
            {
                // Restarts the fade from fully transparent.
                startTime = DateTime.Now;
                timerFrm.Enabled = true;
                // A missing folder or empty image list throws here and jumps to the catch, which
                // also skips the voice and sound below.
                pictureBox1.Image = Image.FromFile(Application.StartupPath + "/Image/" + m_ht[m_rd.Next(0, m_ht.Count)]);
                this.BackgroundImage= Image.FromFile(Application.StartupPath + "/Images/backgroundImage/" + m_htBackgroundImage[m_rd.Next(0, m_htBackgroundImage.Count)]);
                // Defaults when settings are absent: voice off, empty speaker name, volume 100 and
                // voice index 3.
                string VoiceUse = "";
                string WhoRemind = "";
                int iRate = 100;
                int VoiceID = 3;
                if (ConfigurationManager.AppSettings["VoiceUse"] != null)
                    VoiceUse = ConfigurationManager.AppSettings["VoiceUse"];
                if (ConfigurationManager.AppSettings["WhoRemind"] != null)
                    WhoRemind = ConfigurationManager.AppSettings["WhoRemind"];
                if (ConfigurationManager.AppSettings["VoiceType"] != null)
                    VoiceID = Convert.ToInt16(ConfigurationManager.AppSettings["VoiceType"]);
                if (ConfigurationManager.AppSettings["Volume"] != null)
                    iRate = Convert.ToInt16(ConfigurationManager.AppSettings["Volume"]);
                // Speech is asynchronous so the UI keeps running; the "^_^" markers are stripped
                // before the text is spoken.
                if (VoiceUse.ToLower() == "true")
                {
                    SpeechVoiceSpeakFlags VoiceFlags = SpeechVoiceSpeakFlags.SVSFlagsAsync;
                    if ((Common.Remind.Instance.system == "Windows 7") || Common.Remind.Instance.isWindows8())
                    {
                        m_VoiceWin7 = new SpVoiceClass();
                        m_VoiceWin7.Volume = iRate;
                        m_VoiceWin7.Speak(WhoRemind + "提醒您,现在是" + System.DateTime.Now.ToShortTimeString() + "," + lblRemindContent.Text.Replace("^_^", ""), VoiceFlags);
                    }
                    else
                    {
                        m_Voice = new SpeechLib.SpVoiceClass();
                        // On other systems the voice is chosen by index from the installed voices;
                        // an index beyond the list throws and is swallowed by the catch.
                        m_Voice.Voice = m_Voice.GetVoices(string.Empty, string.Empty).Item(VoiceID);
                        m_Voice.Volume = iRate;
                        m_Voice.Speak(WhoRemind + "提醒您,现在是" + System.DateTime.Now.Hour + "点" + System.DateTime.Now.Minute + "分," + lblRemindContent.Text.Replace("^_^", ""), VoiceFlags);
                    }
                }
                else
                {
                    // Without voice, the first PlaySong row plays its file when use is "1"; times
                    // is in seconds, so 15 gives a 15000 ms stop timer.
                    if (m_dsRemind.Tables["PlaySong"].Rows.Count > 0)
                    {
                        DataRow dr = m_dsRemind.Tables["PlaySong"].Rows[0];
                        if (dr["use"].ToString() == "1")
                        {
                            m_player = new Common.clsMCI();
                            m_player.FileName = dr["path"].ToString();
                            m_player.play();
                            timerPlaySong.Interval = Convert.ToInt32(dr["times"]) * 1000;
                            timerPlaySong.Enabled = true;
                        }
                    }
                }
            }
            catch { }
            // Lets pending paint messages run so the new text and size appear before the caller
            // continues.
            Application.DoEvents();
        }
        /// <summary>
        /// Toast for system notices (shutdown warning, missed reminders, mail, SMS, five-minute):
        /// content comes from the arguments, m_dtToRemindSet is left alone and the width is not
        /// computed from the text.
        /// </summary>
        private void DoRemind(string RemindKind, int Minute, string content)
        {
            // Hidden for system notices except shutdown, where it becomes the cancel-shutdown
            // button handled in btnNoRemind_Click.
            btnNoRemind.Visible = false;
            lblRemindSub.Text = "【" + RemindKind + "】";
            lblRemindContent.Text = content;
            // A shutdown warning replaces the content with the minute count and widens the form by
            // 80 pixels for the extra button.
            if (RemindKind == Common.FrameEnumHelper.GetEnumDescription(Common.RemindKind.关机提醒))
            {
                lblRemindContent.Text = "再过 " + Minute + " 分钟,您的计算机将定时关机";
                btnNoRemind.Visible = true;
                btnNoRemind.Text = "取消关机";
                this.Width += 80;
            }
            int iHeight = lblRemindContent.Text.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries).Length;
            // Each extra content line adds 17 pixels here.
            this.Height += (iHeight - 1) * 17;
            this.Location = new Point(Screen.PrimaryScreen.WorkingArea.Width - this.Width, Screen.PrimaryScreen.WorkingArea.Height - this.Height);

            lblTime.Text = System.DateTime.Now.ToString("HH:mm");
            lblTime.Left = this.Width - lblTime.Width - 20;
            try
            {
                startTime = DateTime.Now;
                timerFrm.Enabled = true;
                pictureBox1.Image = Image.FromFile(Application.StartupPath + "/Image/" + m_ht[m_rd.Next(0, m_ht.Count)]);
                this.BackgroundImage = Image.FromFile(Application.StartupPath + "/Images/backgroundImage/" + m_htBackgroundImage[m_rd.Next(0, m_htBackgroundImage.Count)]);
                string VoiceUse = "";
                string WhoRemind = "";
                int iRate = 100;
                int VoiceID = 3;
                if (ConfigurationManager.AppSettings["VoiceUse"] != null)
                    VoiceUse = ConfigurationManager.AppSettings["VoiceUse"];
                if (ConfigurationManager.AppSettings["WhoRemind"] != null)
                    WhoRemind = ConfigurationManager.AppSettings["WhoRemind"];
                if (ConfigurationManager.AppSettings["VoiceType"] != null)
                    VoiceID = Convert.ToInt16(ConfigurationManager.AppSettings["VoiceType"]);
                if (ConfigurationManager.AppSettings["Volume"] != null)
                    iRate = Convert.ToInt16(ConfigurationManager.AppSettings["Volume"]);
                if (VoiceUse.ToLower() == "true")
                {
                    SpeechVoiceSpeakFlags VoiceFlags = SpeechVoiceSpeakFlags.SVSFlagsAsync;
                    if ((Common.Remind.Instance.system == "Windows 7") || Common.Remind.Instance.isWindows8())
                    {
                        m_VoiceWin7 = new SpVoiceClass();
                        m_VoiceWin7.Volume = iRate;
                        // This variant speaks the date as well as the time.
                        m_VoiceWin7.Speak(WhoRemind + "提醒您,现在是" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm") + "," + lblRemindContent.Text.Replace("^_^", ""), VoiceFlags);
                    }
                    else
                    {
                        m_Voice = new SpeechLib.SpVoiceClass();
                        m_Voice.Voice = m_Voice.GetVoices(string.Empty, string.Empty).Item(VoiceID);
                        m_Voice.Volume = iRate;
                        m_Voice.Speak(WhoRemind + "提醒您,现在是" + System.DateTime.Now.Month+"月"+ System.DateTime.Now.Day + "号"+System.DateTime.Now.Hour + "点" + System.DateTime.Now.Minute + "分," + lblRemindContent.Text.Replace("^_^", ""), VoiceFlags);
                    }
                }
                else
                {
                    if (m_dsRemind.Tables["PlaySong"].Rows.Count > 0)
                    {
                        DataRow dr = m_dsRemind.Tables["PlaySong"].Rows[0];
                        if (dr["use"].ToString() == "1")
                        {
                            m_player = new Common.clsMCI();
                            m_player.FileName = dr["path"].ToString();
                            m_player.play();
                            timerPlaySong.Interval = Convert.ToInt32(dr["times"]) * 1000;
                            timerPlaySong.Enabled = true;
                        }
                    }
                }
            }
            catch
            {
            }
            Application.DoEvents();
        }
        /// <summary>
        /// Writes one RemindRec row per shown row, with IsConfirm "1" for confirm or "0" for
        /// ignore, the current minute as RemindTime and fixed no-mail, no-attachment values, then
        /// saves and notifies the settings program.
        /// </summary>
        private void addRemindRec(string IsConfirm)
        {
            //事件触发的
            if (m_dtToRemindSet == null)
                return;
            // The sample table built by the "test" command carries RemindSetId and IsHide too,
            // because both are read here.
            foreach (DataRow dr in m_dtToRemindSet.Rows)
            {
                DataRow DrRemindRec = m_dsRemind.Tables["RemindRec"].NewRow();
                DrRemindRec.BeginEdit();
                DrRemindRec["RemindRecId"] = System.Guid.NewGuid().ToString();
                DrRemindRec["RemindSetId"] = dr["RemindSetId"].ToString();
                DrRemindRec["RemindTime"] = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                DrRemindRec["IsConfirm"] = IsConfirm;
                DrRemindRec["IsEmail"] = "0";
                DrRemindRec["RemindSub"] = dr["RemindSub"].ToString();
                DrRemindRec["RemindContent"] = dr["RemindContent"].ToString();
                DrRemindRec["IsHide"] = dr["IsHide"].ToString();
                DrRemindRec["IsAttachment"] = "0";
                DrRemindRec["AttachmentPath"] = "";
                DrRemindRec["isHtml"] = "0";
                DrRemindRec.EndEdit();
                m_dsRemind.Tables["RemindRec"].Rows.Add(DrRemindRec);
            }
               // Only writes when the data actually changed.
               Save("reFreshDataRemindRec");
        }
        
        /// <summary>
        /// Waits 100 ms, then under syncRoot writes the whole m_dsRemind to the reminder XML if
        /// anything changed, accepts the changes and forwards a non-empty message to the settings
        /// program; an empty message saves silently.
        /// </summary>
        private void Save(string sendMessage)
        {
            Thread.Sleep(100);//防止文件操作过快
            lock (syncRoot) {
                m_dsRemind.EndInit();
                if (!Common.CUtility.Instance.DataHasChanged(m_dsRemind))
                    return;
                Remind.Instance.writeXMLDs(m_dsRemind, Common.Remind.m_pathRemind);
                // Accepting the changes after the write means the next DataHasChanged call sees
                // only edits made after this save.
                m_dsRemind.AcceptChanges();
                if (sendMessage != "")
                    Remind.Instance.CallRemindSetCtl(sendMessage);
            }
            m_dsRemind.AcceptChanges();
        }
        /// <summary>
        /// Same as the other overload but writes the given dataset, used when a fresh copy of the
        /// file was edited instead of m_dsRemind.
        /// </summary>
        private void Save(DataSet ds, string sendMessage)
        {
            lock (syncRoot)
            {
                m_dsRemind.EndInit();
                if (!Common.CUtility.Instance.DataHasChanged(ds))
                    return;
               
                Remind.Instance.writeXMLDs(ds, Common.Remind.m_pathRemind);
                ds.AcceptChanges();
                if (sendMessage != "")
                    Remind.Instance.CallRemindSetCtl(sendMessage);
            }
            m_dsRemind.AcceptChanges();
        }
        #endregion
        /// <summary>
        /// Each 500 ms tick alternates red and green, a full cycle every second; the corner poll
        /// follows with isDoubleClick false, and its exceptions, such as a missing TriggerCorner
        /// row, are swallowed.
        /// </summary>
        private void timerRemindTxt_Tick(object sender, System.EventArgs e)
        {
            if (highLight == true)
            {
                lblRemindContent.ForeColor = Color.Green;
                highLight = !highLight;
            }
            else
            {
                lblRemindContent.ForeColor = Color.Red;
                highLight = !highLight;
            }
            try
            {
                triggerCorner(false);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Detects a right double click by polling: a press in state 0 records the time, a release
        /// within 300 ms moves to state 2, and a press in state 2 within 300 ms of the first press
        /// fires. Press at 0, release at 80 and press at 200 fires; releasing after 300 ms resets
        /// to 0.
        /// </summary>
        private void timerMouse_Tick(object sender, System.EventArgs e)
        {
            if (!m_IsRegister)
               return;
            // Ignored while the chooser is open so a right click inside it is not taken as a
            // gesture.
            if (m_NewFrm != null && m_NewFrm.Tag != null && m_NewFrm.Tag.ToString() == "Open")
                return;
            if ((Control.MouseButtons & MouseButtons.Right) == MouseButtons.Right)
            {
                if (m_countMouseRight == 0)
                {
                    m_countMouseRight++;
                    m_lastClick = DateTime.Now;
                }
                else
                {
                    if (DateTime.Now.Subtract(m_lastClick).TotalMilliseconds <= m_twoClickInterval && m_countMouseRight == 2)
                    {
                        // In a corner the corner's action runs instead, with its Ctrl requirement
                        // waived.
                        if (triggerCorner(true))
                        {
                            return;
                        }
                        // The MRD row is read from a fresh copy of the file; if it is missing,
                        // dr[0] throws out of the tick.
                        DataSet dstemp = new DataSet();
                        dstemp.Merge(Remind.Instance.readXml(Common.Remind.m_pathRemind));
                        DataRow[] dr = dstemp.Tables["TriggerCorner"].Select("TriggerCornerType='MRD'");
                        DataRow row = dr[0];
                        TriggerCornerFunType funType = ((TriggerCornerFunType)Enum.Parse(typeof(TriggerCornerFunType), row["FunType"].ToString()));
                        if (funType == TriggerCornerFunType.显示桌面)
                        {
                            Remind.Instance.displayDesk();
                        }
                        else if (funType == TriggerCornerFunType.切换窗口)
                        {
                            Remind.Instance.switchWindows();
                        }
                        else if (funType == TriggerCornerFunType.组合快捷键)
                        {
                            shortcutKey(m_dsRemind.Tables["ShortcutKey"], row["KeyName1"].ToString(), row["KeyName2"].ToString());
                        }
                        else if (funType == TriggerCornerFunType.任务管理器)
                        {
                            Remind.Instance.taskMgr();
                        }
                        // The poll is paused for 100 ms while the state resets, so the second
                        // click is not counted again.
                        timerMouse.Enabled = false;
                        Thread.Sleep(100);
                        m_countMouseRight = 0;
                        timerMouse.Enabled = true;
                        int iTime;//这条不能绝对的等等人家，2秒时当前页面有alt来这  所以显示的是metro
                        // setCursorPos runs 260 ms later on Windows 8 and 900 ms later elsewhere,
                        // and pressAlt is called right after scheduling it.
                        if (Remind.Instance.isWindows8())
                            iTime = 260;
                        else
                            iTime = 900;
                        // The 24-hour period never matters because setCursorPos disposes the timer
                        // on its first run.
                        m_timer = new System.Threading.Timer(new System.Threading.TimerCallback(setCursorPos), null, iTime, 1000 * 60 * 60 * 24);
                        Remind.Instance.pressAlt();
                    }
                }
            }
            else if(DateTime.Now.Subtract(m_lastClick).TotalMilliseconds > m_twoClickInterval)
            {
                // A release after the interval ends any pending double click.
                if (m_countMouseRight != 0)
                    m_countMouseRight = 0;
            }
            else
            {
                // A release inside the interval arms the second press.
                if (m_countMouseRight == 1)
                {
                    m_countMouseRight = 2;
                }
            }
        }
        /// <summary>
        /// Order matters: reFreshData loads the data every later step and timer reads, and
        /// first-start detection must read AppStartTime before it is overwritten below.
        /// </summary>
        private void RemindFrm_Load(object sender, EventArgs e)
        {
            try
            {
                this.tsMain.BackgroundImage = null;
                reFreshData(true,false);

                this.pictureBox1.Image = Properties.Resources.别后__;//这个预载了一个图片
                regAttachAndShortcutKey();
                // The marker value is written by OnFormClosing at Windows shutdown, so seeing it
                // here means this is the first run since boot.
                if (Common.Remind.Instance.AppStartTime.ToString("yyyy-MM-dd") == "2000-01-01")
                    m_isFirstStart = true;
                // Boot time is now minus the milliseconds since boot, e.g. a TickCount of
                // 3,600,000 gives one hour ago.
                DateTime AppStartTime = System.DateTime.Now.AddMilliseconds(-System.Environment.TickCount);
                Common.Remind.Instance.AppStartTime = AppStartTime;
                // Open-remind, update check and web time check each run on their own STA thread so
                // the form finishes loading without waiting for them.
                System.Threading.ThreadStart childref = new System.Threading.ThreadStart(() =>
                {
                    SetOpenRemind();
                });
                System.Threading.Thread childThread = new System.Threading.Thread(childref);
                childThread.SetApartmentState(ApartmentState.STA);
                childThread.Start();

                System.Threading.ThreadStart childref2 = new System.Threading.ThreadStart(() =>
                {
                    threadUpdateMethod();
                });
                System.Threading.Thread childThread2 = new System.Threading.Thread(childref2);
                childThread2.SetApartmentState(ApartmentState.STA);
                childThread2.Start();

                System.Threading.ThreadStart childref3 = new System.Threading.ThreadStart(() =>
                {
                    checkWebDateTime();
                });
                System.Threading.Thread childThread3 = new System.Threading.Thread(childref3);
                childThread3.SetApartmentState(ApartmentState.STA);
                childThread3.Start();
                // Enabled only now because the double-click path reads m_dsRemind.
                this.timerMouse.Enabled = true;
                initWeatherTable();
            }
            catch (Exception ex)
            {
                Common.Remind.Instance.showMessageLocalAutoClose(ex.Message, Common.Remind.m_name, 3);
            }
        }
        /// <summary>
        /// Empty weather cache shared with the weather forms, with string columns cityCode, data
        /// and lastDate.
        /// </summary>
        private void initWeatherTable()
        {
            m_dtWeather = new DataTable();
            DataColumn dc = new DataColumn("cityCode");
            m_dtWeather.Columns.Add(dc);
            dc = new DataColumn("data");
            m_dtWeather.Columns.Add(dc);
            dc = new DataColumn("lastDate");
            m_dtWeather.Columns.Add(dc);
        }
        /// <summary>
        /// Registers an HTTP remoting channel once and subscribes to a broadcast object at a fixed
        /// local URL; its event reaches BroadCastingMessage through EventWrapper, and any failure
        /// is ignored.
        /// </summary>
        private void broadCast()
        {
            try
            {
                //指定通讯验证方式
                BinaryServerFormatterSinkProvider pvd = new BinaryServerFormatterSinkProvider();
                BinaryClientFormatterSinkProvider cpvd = new BinaryClientFormatterSinkProvider();
                // Low filter level limits which types the binary formatter deserializes on this
                // channel.
                pvd.TypeFilterLevel = TypeFilterLevel.Low;

                IDictionary IDict = new Hashtable();//注册HTTP通道
                // Port 0 lets the system pick a free port for the incoming callbacks.
                IDict["port"] = 0;
                // Registering a channel whose name is already registered throws, so an existing
                // "http" channel is reused.
                if (ChannelServices.GetChannel("http") == null)
                {
                    HttpChannel httpChannel = new HttpChannel(IDict, cpvd, pvd);
                    ChannelServices.RegisterChannel(httpChannel);//添加注册通道
                }
                watch = (Wayfarer.BroadCast.Common.IBroadCast)Activator.GetObject(typeof(Wayfarer.BroadCast.Common.IBroadCast), "http://localhost:8089/BroadCastMessage.soap");
                // The remote event is bound to the wrapper's method rather than to this form, and
                // the wrapper raises LocalBroadCastEvent locally.
                wrapper = new Wayfarer.BroadCast.Common.EventWrapper();
                wrapper.LocalBroadCastEvent += BroadCastingMessage;
                watch.BroadCastEvent += wrapper.BroadCasting;
            }
            catch { }
        }

        /// <summary>
        /// Empty broadcasts are ignored; anything else is shown as an auto-closing message.
        /// </summary>
        private void BroadCastingMessage(string message)
        {
            if (string.IsNullOrEmpty(message))
                return;
            Common.Remind.Instance.showMessageLocalAutoClose(message);
        }
        /// <summary>
        /// Runs once, then disables itself. Checks are skipped when isNeedScreenTip2 is "O"; Vista
        /// exits the program, Windows 8 checks the MathineInfo and CommonInfo values in the XML,
        /// and other systems use isValidate. The two report threads start whatever the outcome.
        /// </summary>
        private void timerValidate_Tick(object sender, EventArgs e)
        {
            timerValidate.Enabled = false;
            if (!checkIsNeedScreenTip2())
            {
                if (Common.Remind.Instance.system == "Vista")
                {
                    Common.Remind.Instance.showMessageLocalAutoClose("不支持vista操作系统！", Common.Remind.m_name, 3);
                    Application.Exit();
                    return;
                }
                if (Common.Remind.Instance.isWindows8())
                {
                    DataTable dtMathineInfo = m_dsRemind.Tables["MathineInfo"];
                    DataTable dtCommonInfo = m_dsRemind.Tables["CommonInfo"];
                    string InitDate = dtMathineInfo.Rows[0]["InitDate"].ToString();
                    string RegNo = dtMathineInfo.Rows[0]["RegNo"].ToString();

                    string ignoreVersionDate = dtCommonInfo.Rows[0]["ignoreVersionDate"].ToString();
                    // The stored registration number is compared with an MD5 form of m_sno joined
                    // with a fixed string.
                    string strReal = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(m_sno+Lanmevia, abc);
                    if (RegNo != strReal)
                    {
                        // First run is detected by an empty InitDate together with the initial
                        // ignoreVersionDate value.
                        if (InitDate == "" && ignoreVersionDate == "2011-1-1")//第一次
                        {
                            InitDate = DateTime.Now.ToString("yyyy-MM-dd");
                            // Records today and a date 138 days earlier; later runs require
                            // exactly this 138-day gap between the two stored values.
                            ignoreVersionDate = DateTime.Now.AddDays(-138).ToString("yyyy-MM-dd");
                            dtMathineInfo.Rows[0]["InitDate"] = InitDate;
                            dtCommonInfo.Rows[0]["ignoreVersionDate"] = ignoreVersionDate;
                            Save("");
                        }
                        else if (InitDate == "")//被修改过注册表
                        {
                            // With m_isValidate false, timerRemind_Tick closes the program at the
                            // next 12:00 or 00:00 check.
                            Remind.m_isValidate = false;
                            CMessageBox.ShowInformation(Common.Remind.m_inValidateTip);
                        }
                        else
                        {
                            m_DtInitDate = Convert.ToDateTime(InitDate);
                            TimeSpan ts = DateTime.Now.Subtract(m_DtInitDate);
                            TimeSpan ts2 = m_DtInitDate.Subtract(Convert.ToDateTime(ignoreVersionDate));
                            // Invalid when 2000 or more days have passed since InitDate, when the
                            // clock is earlier than InitDate, or when the gap between the two
                            // stored dates is not exactly 138 days.
                            if (ts.TotalDays >= 2000 || ts.TotalDays < 0||ts2.TotalDays!=138)
                            {
                                Remind.m_isValidate = false;
                                CMessageBox.ShowInformation(Common.Remind.m_inValidateTip);
                            }
                        }
                    }
                }
                else
                {
                    // isValidate keeps its state in profile strings rather than the reminder XML.
                    isValidate();
                }
            }
            // Reporting and the screen-tip query run on separate threads and do not affect the
            // checks above.
            Thread childref = new Thread(new ThreadStart(()=> {
                threadReportMethod();
            }));
            childref.SetApartmentState(System.Threading.ApartmentState.STA);
            childref.Start();

            Thread childref2 = new Thread(new ThreadStart(() => {
                threadIsNeedScreenTip2Method();
            }));
            childref2.SetApartmentState(System.Threading.ApartmentState.STA);
            childref2.Start();
        }
        /// <summary>
        /// Called from a worker thread, it first re-invokes itself on the UI thread; there it reads
        /// mails with the backup subject and, when any are found, opens the import form, whose save
        /// reloads the data.
        /// </summary>
        private void ImportDBFromEmail()
        {
            if (this.InvokeRequired)
            {
                SetValueEventHandler d = new SetValueEventHandler(ImportDBFromEmail);
                this.Invoke(d);
            }
            else
            {
                SendMail sm = new SendMail();
                DataTable dt = sm.receiveEmailForSubject("云子守护数据备份");
                if (dt == null)
                    return;
                frmDBFromEmail frm = new frmDBFromEmail(dt);
                frm.OnSaveSuccess += new frmDBFromEmail.SaveSuccessHandle(frm_OnSaveSuccess);
                frm.Show();
            }
        }
        /// <summary>
        /// Double-clicking the toast picks another random background.
        /// </summary>
        private void RemindFrm_DoubleClick(object sender, EventArgs e)
        {
            this.BackgroundImage = Image.FromFile(Application.StartupPath + "/Images/backgroundImage/" + m_htBackgroundImage[m_rd.Next(0, m_htBackgroundImage.Count)]);
        }

        /// <summary>
        /// Reloads local data, then tells the settings program and the calendar control to reload
        /// theirs.
        /// </summary>
        void frm_OnSaveSuccess()
        {
            reFreshData(false,false);
            string message = "reFreshData";
            Common.Remind.Instance.CallRemindSetCtl(message);
            MenologyCtl.Instance.reFreshData();
        }
        /// <summary>
        /// Each weather dialog runs on its own STA thread with its own message loop, so the hotkey
        /// handler that opened it returns immediately.
        /// </summary>
        private void showWeatherDetail()
        {
            System.Threading.Thread childref = new System.Threading.Thread(new System.Threading.ThreadStart(()=> {
                showWeatherDetail2();
            }));
            childref.SetApartmentState(ApartmentState.STA);
            childref.Start();
        }
        /// <summary>
        /// The guard flag stays set for the dialog's lifetime and is cleared when it closes or when
        /// opening fails, which is reported as a network or weather service problem.
        /// </summary>
        private void showWeatherDetail2()
        {
            if (m_isWeaherOpen)
                return;
            string city = m_dsRemind.Tables["CommonInfo"].Rows[0]["WeatherCity"].ToString();
            FrmWeather frm = new FrmWeather(city,m_dtWeather);
            try
            {
                frm.OnSaveSuccess += new FrmWeather.SaveSuccessHandle(frm_OnSaveSuccess);
                frm.OnShowWeatherSimple += new FrmWeather.showWeatherSimpleHandle(showWeatherSimple);
                m_isWeaherOpen = true;
                frm.ShowDialog();
                m_isWeaherOpen = false;
            }
            catch
            {
                m_isWeaherOpen = false;
                Common.Remind.Instance.showMessage("网络无法访问或者天气服务出现问题", 3);
                frm.Close();
                frm.Dispose();
            }
        }
        /// <summary>
        /// The compact weather view opens on its own STA thread; it can switch to the detailed form
        /// through OnShowWeatherDetail, and the detailed form switches back through
        /// OnShowWeatherSimple.
        /// </summary>
        private void showWeatherSimple()
        {
            System.Threading.ThreadStart childref = new System.Threading.ThreadStart(() =>
            {
                showWeatherSimple2();
            });
            System.Threading.Thread childThread = new System.Threading.Thread(childref);
            childThread.SetApartmentState(ApartmentState.STA);
            childThread.Start();
        }
        private void showWeatherSimple2()
        {
            try
            {
                // Cleared so the detailed form can open again from the compact view.
                m_isWeaherOpen = false;
                string city = m_dsRemind.Tables["CommonInfo"].Rows[0]["WeatherCity"].ToString();
                m_NewFrm = new RemindShortcutKeyChoiceFrm(city,m_dtWeather);
                m_NewFrm.OnShowWeatherDetail += new RemindShortcutKeyChoiceFrm.showWeatherDetailHandle(showWeatherDetail);
                m_NewFrm.m_funType = FunType.天气预报;
                m_NewFrm.SetParam("", null);
                m_NewFrm.ShowDialog();
            }
            catch
            {
                Common.Remind.Instance.showMessage("网络无法访问或者天气服务出现问题", 3);
                if (m_NewFrm != null && m_NewFrm.Tag != null && m_NewFrm.Tag.ToString() == "Open")
                {
                    m_NewFrm.Close();
                    m_NewFrm.Dispose();
                }
            }
        }
        /// <summary>
        /// Stock settings open on their own STA thread so the calling dialog is not blocked.
        /// </summary>
        private void showStockSet()
        {
            System.Threading.ThreadStart childref = new System.Threading.ThreadStart(() =>
            {
                showStockSet2();
            });
            System.Threading.Thread childThread = new System.Threading.Thread(childref);
            childThread.SetApartmentState(ApartmentState.STA);
            childThread.Start();
        }
        private void showStockSet2()
        {
            FrmStockSet frm = new FrmStockSet();
            frm.ShowDialog();
        }
        /// <summary>
        /// Runs on the caller's thread and replaces m_NewFrm; the dispose flag is cleared during
        /// ShowDialog so the outer hotkey handler does not dispose this dialog, and it disposes the
        /// dialog itself afterwards.
        /// </summary>
        private void showStock()
        {
            m_NewFrm = new RemindShortcutKeyChoiceFrm();
            m_NewFrm.m_funType = FunType.股票行情;
            m_NewFrm.SetParam("", null);
            m_NewFrm.OnShowStockSet += new RemindShortcutKeyChoiceFrm.showStockSetHandle(showStockSet);
            m_isNeedNewFrmDispose = false;
            m_NewFrm.ShowDialog();
            m_isNeedNewFrmDispose = true;
            m_NewFrm.Dispose();
          
        }

        /// <summary>
        /// Repeats the copy with the key names saved by the last hotkey and reads the clipboard as
        /// DataFormats.Text, where the hotkey path reads Unicode text.
        /// </summary>
        private void showTranslation()
        {
            Common.Remind.Instance.beforeCopy();
            Common.Remind.Instance.pressCopy(m_KeyName1, m_KeyName2);
            System.Windows.Forms.IDataObject iData1 = Clipboard.GetDataObject();
            string temp = (string)iData1.GetData(DataFormats.Text);
            m_NewFrm = new RemindShortcutKeyChoiceFrm();
            m_NewFrm.m_funType = FunType.中英文翻译;
            m_NewFrm.m_translation = temp;
            m_NewFrm.ShowDialog();
            Common.Remind.Instance.afterCopy();
        }

        /// <summary>
        /// Full reload: image lists, the XML, the sync timer, the hotkeys, then JustTime to roll
        /// reminder times forward. If this minute's reminders have no record yet they are shown at
        /// once, and timerLoad hides the form shortly after.
        /// </summary>
        private void reFreshData(bool isFirst,bool isFromOther)
        {
            try
            {
                reFreshImage();
                m_dsRemind = new DataSet();
                m_dsRemind.Merge(getDataSet());
                m_dsRemind.AcceptChanges();
                 // The Windows column is added when missing because registerAllHotkey filters rows
                 // on it.
                 if (!m_dsRemind.Tables["ShortcutKey"].Columns.Contains("Windows"))
                    m_dsRemind.Tables["ShortcutKey"].Columns.Add("Windows",typeof(string));
                 // Sync runs only when the first EmailSyn row has IsUse "1".
                 if (m_dsRemind.Tables["EmailSyn"].Rows.Count > 0 && m_dsRemind.Tables["EmailSyn"].Rows[0]["IsUse"].ToString() == "1")
                 {
                     // SynPeriod is in minutes; a missing setting converts to 0 and takes the
                     // too-short branch.
                     int iTime = Convert.ToInt32(ConfigurationManager.AppSettings["SynPeriod"]);
                     if (iTime < 1)
                     {
                         Common.Remind.Instance.showMessageLocalAutoClose("提醒周期设置太短!不能小于一分钟", Common.Remind.m_name, 3);
                         this.Close();
                     }
                     // Minutes to milliseconds, e.g. 5 gives 300000.
                     iTime = iTime * 1000 * 60;
                     timerSyn.Interval = iTime;
                     timerSyn.Enabled = true;
                 }
                 else
                 {
                     timerSyn.Enabled = false;
                 }
                // Old ids are unregistered first so keys of deleted or changed rows stop firing.
                if (m_dtShortcutKey != null)
                {
                    foreach (DataRow dr in m_dtShortcutKey.Rows)
                        Common.HotKey.UnregisterHotKey(this.Handle, Convert.ToInt32(dr["KeyId"]));
                }
                // Also registers the fixed Alt+Esc and Alt+Enter hotkeys.
                registerAllHotkey();
                JustTime(isFromOther);
                // Guards against a second toast for the same minute when the program is restarted
                // within it.
                if (!checkCurrentRemindIsReminded())
                {
                    // timerRemind is switched off so timerShortcutKey turns it back on at second
                    // 0, keeping its 60-second ticks aligned to minute starts.
                    timerRemind_Tick(null, null);
                    this.timerRemind.Enabled = false;
                    this.timerShortcutKey.Enabled = true;
                }
                // Hides the form on its first tick after loading.
                this.timerLoad.Enabled = true;
            }
            catch (Exception ex)
            {
                Common.Remind.Instance.showMessageLocalAutoClose(ex.Message, Common.Remind.m_name, 3);
            }
        }
        /// <summary>
        /// 看当前时间是否已经提醒过了，防止因为您不停的启动程序出现了重复提醒
        /// </summary>
        private bool checkCurrentRemindIsReminded()
        {
            // Compares exact "yyyy-MM-dd HH:mm" strings, so a reminder counts as already shown
            // only when both tables store this minute in that text form.
            DataRow[] drs = m_dsRemind.Tables["RemindSet"].Select("remindtime='"+System.DateTime.Now.ToString("yyyy-MM-dd HH:mm")+"'");
            if (drs.Length == 0)
                return false;
            DataRow[] drs1 = m_dsRemind.Tables["RemindRec"].Select("remindtime='" + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm") + "'");
            if (drs1.Length > 0)
                return true;
            return false;
        }
        /// <summary>
        /// Rebuilds both image maps with contiguous keys from 0: jpg first, then gif, then bmp, so
        /// 2 jpg files and 1 gif give {0: a.jpg, 1: b.jpg, 2: c.gif}.
        /// </summary>
        private void reFreshImage()
        {
            int i = 0;
            m_ht.Clear();
            DirectoryInfo dirDel = new DirectoryInfo(Application.StartupPath + "\\Image");
            // A missing folder throws here, and reFreshData's catch then skips the rest of the
            // reload.
            FileInfo[] files = dirDel.GetFiles("*.jpg");
            foreach (FileInfo file in files)
            {
                m_ht.Add(i, file.Name);
                i++;
            }
            files = dirDel.GetFiles("*.gif");
            foreach (FileInfo file in files)
            {
                m_ht.Add(i, file.Name);
                i++;
            }
            files = dirDel.GetFiles("*.bmp");
            foreach (FileInfo file in files)
            {
                m_ht.Add(i, file.Name);
                i++;
            }
            // Keys restart at 0 for the background map.
            i = 0;
            m_htBackgroundImage.Clear();
            dirDel = new DirectoryInfo(Application.StartupPath + "\\Images\\backgroundImage");
            files = dirDel.GetFiles("*.jpg");
            foreach (FileInfo file in files)
            {
                m_htBackgroundImage.Add(i, file.Name);
                i++;
            }
            files = dirDel.GetFiles("*.gif");
            foreach (FileInfo file in files)
            {
                m_htBackgroundImage.Add(i, file.Name);
                i++;
            }
            files = dirDel.GetFiles("*.bmp");
            foreach (FileInfo file in files)
            {
                m_htBackgroundImage.Add(i, file.Name);
                i++;
            }
        }
        /// <summary>
        /// Runs on a background thread at load: restores backups first, and only on the first start
        /// since boot records the boot time and asks the configured open-reminder question.
        /// </summary>
        private void SetOpenRemind()
        {
            Remind.Instance.rescueBackup();
            if (m_isFirstStart)//只是在第一次开机时，弹出窗口
            {
                // Stored through addRemindRecSingle rather than m_dsRemind.
                Remind.Instance.addRemindRecSingle("开机时间", "系统于 " + Common.Remind.Instance.AppStartTime.ToString("yyyy-MM-dd HH:mm") + " 开机.", "1", "0", "0", "");
                // The setting has the form "flag|text"; only "true" triggers the question.
                string strReason = System.Configuration.ConfigurationManager.AppSettings["OpenRemind"];
                string[] OpenRemind = strReason.Split(new string[] { "|" }, StringSplitOptions.None);
                if (OpenRemind[0].ToLower() == "true")
                {
                    if (!Remind.Instance.showMessageQuestionLocalAutoClose(OpenRemind[1] + ",\r\n 下次是否还需提醒?", Common.Remind.m_name, 3))
                    {
                        System.Configuration.Configuration cfa = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                        // Answering no keeps the text but turns the flag off in the exe config.
                        cfa.AppSettings.Settings["OpenRemind"].Value = "false|" + OpenRemind[1];
                        cfa.Save(ConfigurationSaveMode.Full);
                        ConfigurationManager.RefreshSection("appSettings");
                    }
                }
            }
            
        }
        /// <summary>
        /// Sends m_sno (with its prefix swapped for "N.") and the program version to the report
        /// service; the reply is ignored and errors are swallowed.
        /// </summary>
        private void threadReportMethod() {
            try
            {
                string url = "http://www.reminder-report.example/addReport.ashx?";
                
                string result;
                string strUrl = url;
                // The uuid sent is derived from m_sno, so it is the same on every run on the same
                // machine.
                url = strUrl + "uuid=" + m_sno.Replace("Lanmevia","N.")  + "&version=" + Common.Remind.m_version + "&checkCode=CHECK_CODE_PLACEHOLDER";
                result =Common.Remind.Instance.getFromWebResponse(url, false);
            }
            catch {}
        }
        /// <summary>
        /// After 20 seconds asks the service for the version's screen-tip state and mirrors it into
        /// CommonInfo.isNeedScreenTip2: an answer of "O" stores "O", any other non-empty answer
        /// replaces a stored "O" with "1", and an empty answer changes nothing.
        /// </summary>
        private void threadIsNeedScreenTip2Method()
        {
            try
            {
                Thread.Sleep(20000);
                string url = "http://www.reminder-report.example/addIdea.ashx?";
                url = url + "isNeedScreenTip2=" + Common.Remind.m_version + "&checkCode=CHECK_CODE_PLACEHOLDER";
                string result = Common.Remind.Instance.getFromWebResponse(url, false);
                if (result == "")
                    return;
                // Writes m_dsRemind from this background thread; Save takes syncRoot for the file
                // write.
                if (result != "O" && checkIsNeedScreenTip2())
                {
                    DataTable dtCommonInfo = m_dsRemind.Tables["CommonInfo"];
                    dtCommonInfo.Rows[0]["isNeedScreenTip2"] = "1";
                    Save("");
                }
                else if (result == "O" && !checkIsNeedScreenTip2())
                {
                    DataTable dtCommonInfo = m_dsRemind.Tables["CommonInfo"];
                    dtCommonInfo.Rows[0]["isNeedScreenTip2"] = "O";
                    Save("");
                }
            }
            catch { }
        }
        /// <summary>
        /// AutoUpdate.exe is started only when randomCheckUpdate allows a check this time and
        /// isNeedUpdate reports that the user accepted the new version.
        /// </summary>
        private void threadUpdateMethod()
        {
            if (Remind.Instance.randomCheckUpdate() && isNeedUpdate())
            {
                try
                {
                    Process process = new Process();
                    process.StartInfo = new ProcessStartInfo(Application.StartupPath + "\\AutoUpdate.exe", Remind.m_paraGalvoRio);
                    process.Start();//只启动更新程序吧。
                }
                catch (Exception err)
                {
                    Common.Remind.Instance.showMessageLocalAutoClose(err.Message, Common.Remind.m_name, 3);
                }
            }
        }
        /// <summary>
        /// Reads the update URL from the local UpdateList.xml, downloads the server list into a
        /// temp folder named after the applicationId, falling back to Url2 and a second folder,
        /// then compares the lists. Returns true only when newer files exist, the version is not
        /// the ignored one and the user picks Yes.
        /// </summary>
        private bool isNeedUpdate()
        {
            string updateXMLPath = Application.StartupPath + "\\UpdateList.xml";
            string serverFile = string.Empty;
            string newFilesPath = string.Empty;
            XmlFiles xmlFiles;
            try
            {
                xmlFiles = new XmlFiles(updateXMLPath);
            }
            catch
            {
                Common.Remind.Instance.showMessageLocalAutoClose("更新文件配置出错", Common.Remind.m_name, 3);
                return false;
            }
            string url = xmlFiles.GetNodeValue("//Url");
            AppUpdater updater = new AppUpdater();
            updater.UpdaterUrl = url + "/UpdateList.xml";
            try
            {
                // Download exceptions are swallowed by the catch below; whether the server list
                // arrived is decided afterwards by checking for the file.
                newFilesPath = Environment.GetEnvironmentVariable("Temp") + "\\_" + xmlFiles.FindNode("//Application").Attributes["applicationId"].Value + "_y_x_m_\\";
                if (!updater.DownAutoUpdateFile(newFilesPath))
                {
                    url = xmlFiles.GetNodeValue("//Url2");
                    updater.UpdaterUrl = url + "/UpdateList.xml";
                    newFilesPath = Environment.GetEnvironmentVariable("Temp") + "\\_" + xmlFiles.FindNode("//Application").Attributes["applicationId"].Value + "_y_x_m_2\\";
                    if (!updater.DownAutoUpdateFile(newFilesPath))
                    {
                        return false;
                    }
                }
            }
            catch { }
            Hashtable htSet = new Hashtable();
            serverFile = newFilesPath + "\\UpdateList.xml";
            if (!System.IO.File.Exists(serverFile))//没有进行网络下载，无法进行更新
            {
                return false;
            }
            // htSet receives the changed files; only the count is used here.
            int count = updater.CheckForUpdate(serverFile, updateXMLPath,out htSet);
            if (count > 0)
            {
               
                string strToShow = updater.Content;
                string newVersion = updater.Version;
                // A version the user chose to ignore earlier is not offered again.
                if (m_dsRemind.Tables["CommonInfo"].Rows[0]["ignoreVersion"].ToString().Trim() == newVersion)
                    return false;
                NewVersionFrm frm = new NewVersionFrm(newVersion, strToShow);
                DialogResult dr = frm.ShowDialog();
                if (dr == DialogResult.Yes)
                    return true;
                else if (dr == DialogResult.Ignore)
                {
                    // Ignore reloads m_dsRemind from disk instead of using the copy held before
                    // the dialog.
                    m_dsRemind = new DataSet();
                    m_dsRemind.Merge(getDataSet());
                    return false;
                }
                else
                    return false;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Keeps Explorer context-menu entries in step with this install: a folder and file entry
        /// that opens the settings program with the clicked path ("%1"), and a file entry that runs
        /// RemindService.exe with it. Existing entries are rewritten when their program path
        /// differs.
        /// </summary>
        private void regAttachAndShortcutKey()
        {
            try
            {
                string strAddShortcutKey = "";
                if (ConfigurationManager.AppSettings["addShortcutKey"] != null)
                    strAddShortcutKey = ConfigurationManager.AppSettings["addShortcutKey"];
                if (strAddShortcutKey.Trim().ToLower() == "true")
                {
                    string RemindSetName = Common.Remind.Instance.getAssemblyName("RemindSet");
                    string AttachShortcutKeyPath = "添加到云子快捷键";
                    if (!RegeditEdit.isDirReg(AttachShortcutKeyPath))
                        RegeditEdit.DirRegW(AttachShortcutKeyPath, Application.StartupPath + "\\" + RemindSetName + " \"%1\"");
                    else
                    {
                        string strReg = RegeditEdit.getDirRegValue(AttachShortcutKeyPath);
                        // The command ends in " \"%1\"", which has no space inside, so cutting at
                        // the last space leaves the program path, e.g. an entry under an old
                        // folder is cut to that folder's exe path and rewritten when the program
                        // now lives elsewhere.
                        int iIndex = strReg.LastIndexOf(" ");
                        strReg = strReg.Substring(0, iIndex);//去掉参数格式%1 
                        if (strReg != Application.StartupPath + "\\" + RemindSetName)
                            RegeditEdit.DirRegM(AttachShortcutKeyPath, Application.StartupPath + "\\" + RemindSetName + " \"%1\"");
                    }
                    if (!RegeditEdit.isFileReg(AttachShortcutKeyPath))
                        RegeditEdit.FileRegW(AttachShortcutKeyPath, Application.StartupPath + "\\" + RemindSetName + " \"%1\"");
                    else
                    {
                        string strReg = RegeditEdit.getFileRegValue(AttachShortcutKeyPath);
                        int iIndex = strReg.LastIndexOf(" ");
                        strReg = strReg.Substring(0, iIndex);//去掉参数格式%1 
                        if (strReg != Application.StartupPath + "\\" + RemindSetName)
                            RegeditEdit.FileRegM(AttachShortcutKeyPath, Application.StartupPath + "\\" + RemindSetName + " \"%1\"");
                    }
                }
                string strSendAttach = "";
                if (ConfigurationManager.AppSettings["sendAttach"] != null)
                    strSendAttach = ConfigurationManager.AppSettings["sendAttach"];
                if (strSendAttach.Trim().ToLower() == "true")
                {
                    string AttachSendAttach = "发送云子附件";
                    if (!RegeditEdit.isFileReg(AttachSendAttach))
                        RegeditEdit.FileRegW(AttachSendAttach, Application.StartupPath + "\\RemindService.exe \"%1\"");
                    else
                    {
                        string strReg = RegeditEdit.getFileRegValue(AttachSendAttach);
                        int iIndex = strReg.LastIndexOf(" ");
                        strReg = strReg.Substring(0, iIndex);//去掉参数格式%1 
                        // The stored program path is compared with the running executable's full
                        // path.
                        if (strReg != Application.ExecutablePath)
                            RegeditEdit.FileRegM(AttachSendAttach, Application.StartupPath + "\\RemindService.exe \"%1\"");
                    }
                }
            }
            catch {}
        }
        /// <summary>
        /// Each 800 ms tick checks whether the minute has just started.
        /// </summary>
        private void timerShortcutKey_Tick(object sender, System.EventArgs e)
        {
            timerRemindEnableControl();
        }
        /// <summary>
        /// Registers Alt+Esc (999) and Alt+Enter (998), then rebuilds m_dtShortcutKey from the
        /// ShortcutKey rows meant for this system and registers each enabled row's keys under its
        /// KeyId.
        /// </summary>
        private void registerAllHotkey()
        {
            try
            {
                galvorio.Common.HotKey.RegisterHotKey(this.Handle, 999, (int)Common.HotKey.KeyModifiers.Alt, (int)Keys.Escape);//两个快捷键都是全局的 按  alt+esc暂停
                galvorio.Common.HotKey.RegisterHotKey(this.Handle, 998, (int)Common.HotKey.KeyModifiers.Alt, (int)Keys.Enter);
                if (!m_dsRemind.Tables["ShortcutKey"].Columns.Contains("Windows"))
                    m_dsRemind.Tables["ShortcutKey"].Columns.Add("Windows", typeof(string));
                // Merge then Clear copies the column layout without rows.
                m_dtShortcutKey = new DataTable();
                m_dtShortcutKey.Merge(m_dsRemind.Tables["ShortcutKey"]);
                m_dtShortcutKey.Clear();
                // DataTable filters compare text case-insensitively by default, so 'windows 7' and
                // 'Windows 7' match the same rows; Windows 7 takes rows for it or for any system,
                // others take every row not marked for it.
                if (Common.Remind.Instance.system == "Windows 7")
                {
                    DataRow[] drs = m_dsRemind.Tables["ShortcutKey"].Select("windows is null or windows='Windows 7'");
                    foreach (DataRow dr in drs)
                    {
                        DataRow drTemp = m_dtShortcutKey.NewRow();
                        drTemp.ItemArray = dr.ItemArray;
                        m_dtShortcutKey.Rows.Add(drTemp);
                    }
                }
                else
                {
                    DataRow[] drs = m_dsRemind.Tables["ShortcutKey"].Select("windows<>'windows 7' or windows is null");
                    foreach (DataRow dr in drs)
                    {
                        DataRow drTemp = m_dtShortcutKey.NewRow();
                        drTemp.ItemArray = dr.ItemArray;
                        m_dtShortcutKey.Rows.Add(drTemp);
                    }
                }

                string KeyName1 = "";
                string KeyName2 = "";
                int keyFlag1 = 0;
                int keyFlag2 = 0;
                // Key names are turned into numbers through the enum views, ignoring case, e.g.
                // KeyName2 "B" gives Keys.B (66); a name not found leaves 0, meaning no modifier
                // or no key.
                DataView dvModifiers = FrameEnumHelper.GetEnumView(typeof(galvorio.Common.HotKey.KeyModifiers));
                DataView dvKeys = FrameEnumHelper.GetEnumView(typeof(System.Windows.Forms.Keys));
                DataTable dtModifiers = dvModifiers.Table;
                DataTable dtKeys = dvKeys.Table;
                foreach (DataRow dr in m_dtShortcutKey.Rows)
                {
                    // Disabled rows stay in m_dtShortcutKey, so they are still unregistered later,
                    // but are not registered now.
                    if (dr["IsUse"].ToString() == "0")
                        continue;
                    KeyName1 = dr["KeyName1"].ToString();
                    KeyName2 = dr["KeyName2"].ToString();
                    keyFlag1 = 0;
                    keyFlag2 = 0;
                    foreach (DataRow dr1 in dtModifiers.Rows)
                    {
                        if (KeyName1.ToLower() == dr1["value"].ToString().ToLower())
                        {
                            keyFlag1 = Convert.ToInt32(dr1["key"].ToString());
                            break;
                        }
                    }
                    foreach (DataRow dr2 in dtKeys.Rows)
                    {
                        if (KeyName2.ToLower() == dr2["value"].ToString().ToLower())
                        {
                            keyFlag2 = Convert.ToInt32(dr2["key"].ToString());
                            break;
                        }
                    }
                    Common.HotKey.RegisterHotKey(this.Handle, Convert.ToInt32(dr["KeyId"].ToString()), keyFlag1, keyFlag2);//ALT+CONTROL+B 

                }

            }
            catch(Exception err)
            {
                Common.Remind.Instance.showMessageLocalAutoClose(err.Message, Common.Remind.m_name, 3);
            }
        }
        /// <summary>
        /// An 800 ms poll normally lands at least once inside second 0; at that tick the poll
        /// stops, timerRemind starts and a check runs immediately instead of waiting a full minute.
        /// </summary>
        private void timerRemindEnableControl()
        {
            int second = System.DateTime.Now.Second;
            if (second < 1)
            {
                this.timerShortcutKey.Enabled = false;
                if (!this.timerRemind.Enabled)
                {
                    this.timerRemind.Enabled = true;
                    this.timerRemind_Tick(null, null);
                }
            }
        }
        /// <summary>
        /// Catch-up pass over RemindSet: periodic reminders more than a minute late roll forward,
        /// missed ones are gathered into one notice, one-off reminders that passed and any reminder
        /// past its EndTime are deleted, and the result is saved with a message chosen by the
        /// caller and by second-reminder changes.
        /// </summary>
        private void JustTime(bool isFromOther)
        {
            DateTime dt = new DateTime();
            DateTime dt2 = new DateTime();
            TimeSpan ts = new TimeSpan();
            TimeSpan ts2 = new TimeSpan();
            ArrayList al = new ArrayList();
            string WorkDate = "";
            DataTable dtWorkDate = m_dsRemind.Tables["WorkDate"];
            string workday = "";
            // Workdays are joined into one string such as "MondayTuesday", and DayOfWeek's English
            // name is searched in it.
            foreach (DataRow dr in dtWorkDate.Rows)
            {
                workday += dr["Day"].ToString();
            }
            foreach (DataRow dr in m_dsRemind.Tables["RemindSet"].Rows)
            {
                // Format and parse again to drop the seconds.
                dt = Convert.ToDateTime(Convert.ToDateTime(dr["RemindTime"]).ToString("yyyy-MM-dd HH:mm"));
                ts = dt.Subtract(DateTime.Now);
                if (ts.TotalMinutes < -1 && dr["Period"] != System.DBNull.Value && dr["Period"].ToString() != "" && dr["Period"].ToString() != "0.00")//这里要考虑提醒时间错过两分钟会显示弹窗返回
                {
                    // A reminder due in the current minute stays put so timerRemind_Tick can still
                    // show it; a Period of "0.00" counts as one-off.
                    dr["RemindTime"] = JustTimeFor(dt, dr).ToString("yyyy-MM-dd HH:mm");
                    // Only reminders more than 2.6 minutes late, marked MissRemind, in use and
                    // allowed on this weekday and time section are listed as missed.
                    if (ts.TotalMinutes < -2.6 && dr["MissRemind"].ToString() == "1"&& dr["IsUse"].ToString()=="1")
                    {                     
                        if (dr["WeekUse"].ToString() == "1"&&!workday.Contains(DateTime.Now.DayOfWeek.ToString()))//星期不在这边 在timer那边控制
                        {                           
                            continue;
                        }
                        if (!IsTimeSect(dr["TimeSect"].ToString()))
                        {                           
                            continue;
                        }                                       
                        // Each missed reminder adds one line to the combined notice text.
                        WorkDate += dr["RemindContent"].ToString() + "\r\n";
                    }
                }
                else if (ts.TotalMinutes < -1 && ( dr["Period"] == System.DBNull.Value || dr["Period"].ToString() == "" || dr["Period"].ToString() == "0.00"))
                    al.Add(dr["RemindSetId"].ToString());
                 if (dr["EndTime"].ToString() != "")
                {
                    dt2 = Convert.ToDateTime(Convert.ToDateTime(dr["EndTime"]).ToString("yyyy-MM-dd HH:mm"));
                    ts2 = dt2.Subtract(DateTime.Now);
                    if (ts2.TotalMinutes < 0 && !al.Contains(dr["RemindSetId"].ToString()))
                        al.Add(dr["RemindSetId"].ToString());
                }
            }
            // Ids gathered in al, without duplicates, are deleted after the loop; this marks the
            // rows deleted so Save removes them from the file.
            for (int i = 0; i < al.Count; i++)
            {
                DataRow[] drs = m_dsRemind.Tables["RemindSet"].Select("RemindSetId='" + al[i].ToString() + "'");
                if (drs.Length > 0)
                    drs[0].Delete();
            }
            // A change coming from another program saves silently; otherwise the message tells the
            // settings program whether second reminders changed too.
            if (isFromOther)//第二种情况是从分钟提醒修改进来的=
            {
                Save("");
            }
            else if (JustTimeRemindSet2(m_dsRemind))
            {
                Save("reFreshDataRemindSetRemindSet2");
            }
            else
                Save("reFreshDataRemindSet");
            // Shown as one combined toast; m_isMissRemind makes confirm or ignore write one record
            // for it.
            if (WorkDate != "")
            {
                m_isMissRemind = true;
                DoRemind("您错过的提醒", 0, WorkDate);
                startTime = DateTime.Now;
                timerFrm.Enabled = true;
            }
        }
        /// <summary>
        /// 计算提醒时间相对于当前时间的大小
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="row"></param>
        private DateTime JustTimeFor(DateTime dt, DataRow row)
        {
            // Moves a periodic time forward by one period: unit "时" adds Period hours, any other
            // unit adds the whole-number part of Period in months. Still in the past within 1000
            // hours, it repeats; further back it jumps via dealFixRemind. A 24-hour reminder three
            // days late steps day by day until it reaches the future.
            string UnitTemp = row["Unit"].ToString();
            TimeSpan ts;
            if (UnitTemp == "时")
            {
                dt = dt.AddHours(Convert.ToDouble(row["Period"]));
                ts = dt.Subtract(DateTime.Now);
                // The 1000-hour bound limits how many repeated steps run before switching to
                // dealFixRemind.
                if (ts.TotalHours < 0 && ts.TotalHours >= -1000)
                    dt = JustTimeFor(dt, row);
                else if (ts.TotalHours < -1000)
                {
                    dt = dealFixRemind(row);
                }
                ts = dt.Subtract(DateTime.Now);
                if (ts.TotalHours > 0)
                    m_dt = dt;
            }
            else
            {
                // Fractional month periods are truncated, so 1.5 adds one month.
                double period = Convert.ToDouble(row["Period"]);
                int months = (int)period;
                dt = dt.AddMonths(months);
                ts = dt.Subtract(DateTime.Now);
                if (ts.TotalHours < 0 && ts.TotalHours >= -1000)
                    dt = JustTimeFor(dt, row);
                else if (ts.TotalHours < -1000)
                {
                    dt = dealFixRemind(row);
                }
                ts = dt.Subtract(DateTime.Now);
                if (ts.TotalHours > 0)
                    m_dt = dt;
            }
            return dt;
        }
        /// <summary>
        /// Picks a fresh time for reminders that fell far behind, by content text: the hourly chime
        /// goes to the next full hour, the five daily greetings go to today at their stored HH:mm
        /// or tomorrow if that has passed, and anything else goes to today at its stored HH:mm even
        /// if already past.
        /// </summary>
        private DateTime dealFixRemind(DataRow row)
        {
            string RemindContent = row["RemindContent"].ToString();
            if (RemindContent == "整点报时")//整点报时
            {
                int hour =  System.DateTime.Now.Hour;
                DateTime dayTemp = System.DateTime.Now;
                // At 23:xx the next full hour is midnight of the following day; at 14:20 it is
                // 15:00.
                if (hour == 23)
                {
                    hour = 0;
                    dayTemp = dayTemp.AddDays(1);
                }
                else
                {
                    hour++;
                }
                // The hour is written without padding, e.g. "9:00", which Convert.ToDateTime still
                // accepts.
                string strYMD = dayTemp.ToString("yyyy-MM-dd")+" "+hour+":00";
                DateTime dtTemp = System.Convert.ToDateTime(strYMD);
                //取整点
                return dtTemp;
            }
            else if (RemindContent == "下班时间到了,路上注意安全" || RemindContent == "早上好,祝你一天上班快乐" || RemindContent == "午休时间到,休息更健康" || RemindContent == "时间不早了,该睡觉了"||RemindContent=="填写日报")
            {
                string YMDTemp = System.DateTime.Now.ToString("yyyy-MM-dd");
                string HM = System.Convert.ToDateTime(row["RemindTime"]).ToString("HH:mm");
                string temp = YMDTemp + " " + HM;
                DateTime dttemp = System.Convert.ToDateTime(temp);
                // A time earlier today moves to the same time tomorrow.
                if (dttemp.Subtract(System.DateTime.Now).TotalMinutes < 0)
                {
                    return dttemp.AddDays(1);
                }
                else
                {
                    return dttemp;
                }
            }
            else 
            {
                string YMDTemp = System.DateTime.Now.ToString("yyyy-MM-dd");
                string HM =System.Convert.ToDateTime(row["RemindTime"]).ToString("HH:mm");
                string temp = YMDTemp +" "+HM;
                return System.Convert.ToDateTime(temp);
            }
        }
        /// <summary>
        /// Keeps second reminders (RemindSet2) in step with their parent rows: orphans are deleted,
        /// and a second reminder whose time has passed is rebuilt from the parent's already
        /// rolled-forward time plus afterTime. Returns true when anything changed so the caller can
        /// send the matching save message.
        /// </summary>
        public  bool JustTimeRemindSet2(DataSet dsRemind)
        {
            bool result = false;
            DateTime dt = new DateTime();
            int timeUnit = 0;//0分钟 1天数 2月份
            double timeSpan = 0;
            string strTime=string.Empty;
            int iPos = -1;
            foreach (DataRow dr in dsRemind.Tables["RemindSet2"].Rows)
            {
                // Rows already marked deleted cannot be read and are skipped.
                if (dr.RowState == System.Data.DataRowState.Deleted)
                    continue;
                if (dr["remindSet2Id"].ToString().ToLower() == "nodelete")//这个为拼凑数据而无提醒时间所以进行跳过
                {
                    continue;
                }
                // A second reminder without a RemindSet parent is deleted.
                DataRow[] drs = dsRemind.Tables["RemindSet"].Select("RemindSetId='" + dr["RemindSetId"].ToString() + "'");
                if (drs.Length == 0)
                {
                    dr.Delete();
                    result = true;
                }
                else
                {
                    strTime = dr["remindTime"].ToString();
                    // Values shorter than 10 characters or without a date separator are left as
                    // they are.
                    if (strTime.Length < 10 || !(strTime.Contains("-") || strTime.Contains("/")))
                    {
                        continue;//新来无效值不进行计算
                    }
                    strTime = strTime.Replace("/", "-");
                    iPos = strTime.IndexOf("-");
                    // A value starting with a two-digit year gets "20" prefixed so it parses with
                    // a four-digit year.
                    if (iPos == 2)//只有19-10-24 这种格式的日期
                        strTime = "20" + strTime;
                    dt = Convert.ToDateTime(strTime);
                    if (System.DateTime.Now.Subtract(dt).TotalMinutes > 0)
                    {
                        dt = Convert.ToDateTime(drs[0]["remindTime"]);
                        // Unit 0 adds afterTime hours, 1 adds days, anything else adds whole
                        // months; a parent at 09:00 with unit 0 and afterTime 0.5 gives 09:30.
                        timeUnit = Convert.ToInt16(dr["unit"]);
                        timeSpan = Convert.ToDouble(dr["afterTime"]);
                        if (timeUnit == 0)
                            dt = dt.AddHours(timeSpan);
                        else if (timeUnit == 1)
                            dt = dt.AddDays(timeSpan);
                        else
                            dt = dt.AddMonths((int)timeSpan);
                        dr["remindTime"] = dt.ToString("yyyy-MM-dd HH:mm:ss");
                        result = true;
                    }
                } 

            }
            return result;
        }

        /// <summary>
        /// Hiding first stops any speech or sound; the rows are then recorded as confirmed, either
        /// as one combined missed-reminder record or one per shown row.
        /// </summary>
        private void btnConfrim_Click(object sender, System.EventArgs e)
        {
            setFrmVisible(false);

            if (m_isMissRemind)
            {
                Remind.Instance.addRemindRecSingle(lblRemindSub.Text, lblRemindContent.Text, "1", "0","0","");
                m_isMissRemind = false;
            }
            else
                addRemindRec("1");
        }
        /// <summary>
        /// Prefers the settings program named by getAssemblyName and falls back to RemindSet.exe.
        /// </summary>
        private void btnView_Click(object sender, System.EventArgs e)
        {
            string RemindSetName = Common.Remind.Instance.getAssemblyName("RemindSet");
            if (File.Exists(Application.StartupPath + "\\" + RemindSetName))
            {
                System.Diagnostics.Process.Start(Application.StartupPath + "\\" + RemindSetName);
            }
            else if (File.Exists(Application.StartupPath + "\\RemindSet.exe"))
            {
                System.Diagnostics.Process.Start(Application.StartupPath + "\\RemindSet.exe");
            }
            else
                Remind.Instance.showMessageLocalAutoClose("提醒设置文件不存在", Common.Remind.m_name, 3);
        }
        /// <summary>
        /// As cancel-shutdown it clears the pending shutdown; otherwise it sets IsUse to 0 on every
        /// shown reminder and records them as confirmed, and the save inside addRemindRec writes
        /// the IsUse change too.
        /// </summary>
        private void btnNoRemind_Click(object sender, System.EventArgs e)
        {
            setFrmVisible(false);
            if (btnNoRemind.Text == "取消关机")
            {
                cancelShundown();
            }
            else
            {
                string RemindSetId = "";
                if (m_dtToRemindSet == null)
                {
                    setFrmVisible(false);
                }
                else
                {
                    // Ids are joined as x','y',' and the last three characters are cut, giving
                    // x','y, which the filter wraps as IN ('x','y').
                    foreach (DataRow dr1 in m_dtToRemindSet.Rows)
                    {
                        RemindSetId += dr1["RemindSetId"].ToString() + "','";
                    }
                    if (m_dtToRemindSet.Rows.Count != 0)
                    {
                        RemindSetId = RemindSetId.Substring(0, RemindSetId.Length - 3);
                        DataRow[] drs = m_dsRemind.Tables["RemindSet"].Select("RemindSetId in ('" + RemindSetId + "')");
                        foreach (DataRow dr in drs)
                        {
                            dr["IsUse"] = 0;
                        }
                    }
                    addRemindRec("1");
                }
            }
        }
        /// <summary>
        /// Hiding pauses speech and stops the sound; size, title and the focus-handback flag are
        /// reset whatever the argument, and the fade timer follows the visibility.
        /// </summary>
        private void setFrmVisible(bool visible)
        {
            if (!visible)
            {
                if (m_Voice != null)
                    m_Voice.Pause();//安装很多语音 这样写有问题
                if (m_VoiceWin7 != null)
                    m_VoiceWin7.Pause();
                if (m_player != null)
                    m_player.Stop();
            }
            this.Visible = visible;
            timerFrm.Enabled = visible;
            this.Width = m_Width;
            this.Height = m_Height;
            this.Text = m_FrmTip;
            this.m_ForegroundWindow = true;
        }
        /// <summary>
        /// Clicking the picture picks another random image; failures are shown as messages.
        /// </summary>
        private void pictureBox1_Click(object sender, System.EventArgs e)
        {
            try
            {
                pictureBox1.Image = Image.FromFile(Application.StartupPath + "/Image/" + m_ht[m_rd.Next(0, m_ht.Count)]);
            }
            catch (Exception err)
            {
                Common.Remind.Instance.showMessageLocalAutoClose(err.Message, Common.Remind.m_name, 3);
            }
        }
        /// <summary>
        /// Same as confirm but records the rows with IsConfirm "0".
        /// </summary>
        private void btnClose_Click(object sender, System.EventArgs e)
        {
            setFrmVisible(false);
            if (m_isMissRemind)
            {
                Remind.Instance.addRemindRecSingle(lblRemindSub.Text, lblRemindContent.Text, "0", "0","0","");
                m_isMissRemind = false;
            }
            else
                addRemindRec("0");
        }
        private void lblRemindContent_Click(object sender, EventArgs e)
        {
            try
            {
                if (lblRemindContent.Text == "具体内容请 点击 查看提醒记录")
                {
                    setFrmVisible(false);
                    string RemindSetName = Common.Remind.Instance.getAssemblyName("RemindSet");
                    if (File.Exists(Application.StartupPath + "\\" + RemindSetName))
                    {
                        // A pending mail in the six-part separator format opens the mail form;
                        // otherwise the running settings program is asked to switch tabs or is
                        // started with the mail-reminder argument.
                        if (m_isReceiveEmail.StartsWith("1"+Remind.m_paraGalvoRio))
                        {
                            string strTemp = m_isReceiveEmail;
                            string[] strSplit = strTemp.Split(new string[] { Remind.m_paraGalvoRio }, StringSplitOptions.None);
                            if (strSplit.Length != 6)
                                return;
                            string RemindId = strSplit[1];
                            string subject = strSplit[2].Replace("@r ", "");
                            string content = strSplit[3];
                            string RegPath = strSplit[4].Trim();
                            bool isAttachment = (strSplit[5].Trim() == "0" ? false : true);
                            SendMailSelectFrm frm3 = new SendMailSelectFrm(RemindId, RegPath, subject, content, true, false, true, false, isAttachment,false);
                            frm3.Show();
                        }
                        else
                        {
                            if (Remind.Instance.IsServiceRun(RemindSetName))
                            {
                                Remind.Instance.CallRemindSetCtl("tabPage1");
                            }
                            else
                            {
                                System.Diagnostics.Process.Start(Application.StartupPath + "\\" + RemindSetName, RemindKind.邮件提醒.ToString());//参数没有说明，只打开提醒设置文件夹,邮件就不说了，因为有可能不止一封
                            }
                        }
                    }
                    else
                        Remind.Instance.showMessageLocalAutoClose("提醒设置 文件不存在", Common.Remind.m_name, 3);
                    m_isReceiveEmail = "";
                }
                else
                {
                    // With no shown table the Rows access throws and the outer catch ends the
                    // click quietly.
                    string sCmd = "";
                    if (m_dtToRemindSet.Rows.Count == 0)
                        return;
                    int j = 0;
                    foreach (DataRow dr in m_dtToRemindSet.Rows)
                    {
                        if (dr["ToDo"].ToString().Trim() == "")
                            continue;
                        // " /y" marks commands that autoToDo runs on its own; a click runs the
                        // command without that suffix, so "notepad.exe /y" runs "notepad.exe".
                        if (dr["ToDo"].ToString().Trim().ToLower().EndsWith(" /y"))//去掉默认选择yes
                            sCmd = dr["ToDo"].ToString().Trim().Substring(0, dr["ToDo"].ToString().Trim().Length - 3);
                        else
                            sCmd = dr["ToDo"].ToString().Trim();
                        Remind.Instance.ToDo(sCmd);
                        j++;
                    }
                    if (j > 0)
                        btnConfrim.PerformClick();
                }
            }
            catch { }

        }
        /// <summary>
        /// Hidden test button that runs one minute check by hand.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            timerRemind_Tick(null, null);
        }
        /// <summary>
        /// Called when a toast times out and for quiet reminders: with mail off, the rows are
        /// recorded as ignored; with mail on, missed-reminder text goes out as one mail, and each
        /// shown row is mailed when its EmailUse is "1" or else recorded.
        /// </summary>
        private void sendEmailAndAddRemindRec()
        {
            try
            {
                DataTable dtEmail = m_dsRemind.Tables["EmailSet"];
                // No EmailSet row counts the same as mail switched off.
                if (dtEmail.Rows.Count == 0 || dtEmail.Rows[0]["IsUse"].ToString() == "0")
                {
                    if (m_isMissRemind)
                    {
                        Remind.Instance.addRemindRecSingle(lblRemindSub.Text, lblRemindContent.Text, "0", "0", "0", "");
                        m_isMissRemind = false;
                    }
                    else
                        addRemindRec("0");
                    return;
                }
                DataRow dr2 = dtEmail.Rows[0];
                Common.Remind remind = new Remind();
                string content = "";
                // The missed-reminder mail clears the flag and returns before the per-row loop.
                if (m_isMissRemind)
                {
                    content = lblRemindContent.Text;
                    content = content + System.Environment.NewLine + System.Environment.NewLine;
                    content += Common.Remind.Instance.EmailSign;
                    remind.sendMail(lblRemindSub.Text, content, "", false, lblRemindSub.Text, lblRemindContent.Text);
                    m_isMissRemind = false;
                    return;
                }
                if (m_dtToRemindSet == null)
                    return;
                string title = "";
                string content2 = "";
                // Each row gets its own subject and body, with line-break markers turned into real
                // line breaks and the signature appended.
                foreach (DataRow dr in m_dtToRemindSet.Rows)
                {
                    title = dr["RemindSub"].ToString();
                    content = System.Environment.NewLine;
                    content += "  " + dr["Remindcontent"].ToString().Replace(@"\r\n", "\r\n") + System.Environment.NewLine + System.Environment.NewLine;
                    content += Common.Remind.Instance.EmailSign;

                    content2 = dr["Remindcontent"].ToString();
                    if (dr["EmailUse"].ToString() == "1")
                    {
                        remind.sendMail(title, content, "", false, title, content2);
                        // A one-second pause between mails when several rows are sent.
                        if (m_dtToRemindSet.Rows.Count > 1)
                            Thread.Sleep(1000);
                    }
                    else
                    {
                        remind.addRemindRecSingle(title, dr["Remindcontent"].ToString(), "0", "0", dr["isHide"].ToString(), "");
                    }
                }
            }
            catch (Exception ex)
            {
                Common.Remind.Instance.showMessageLocalAutoClose(ex.Message, Common.Remind.m_name, 3);
            }
        }
        private void autoToDo()
        {
            try
            {
                Common.Remind remind = new Remind();
                string sCmd;
                foreach (DataRow dr in m_dtToRemindSet.Rows)
                {
                    if (dr["ToDo"].ToString().Trim() == "" || !dr["ToDo"].ToString().Trim().ToLower().EndsWith(" /y"))
                        continue;
                    sCmd = dr["ToDo"].ToString().Trim().Substring(0, dr["ToDo"].ToString().Trim().Length - 3);
                    remind.ToDo(sCmd);
                    if (m_dtToRemindSet.Rows.Count > 1)
                        Thread.Sleep(1000);
                }
            }
            catch { }
        }
        /// <summary>
        /// Each tick keeps the toast on top and computes the fade: t is 5000 ms for "短", 10000 for
        /// "中" and 20000 for anything else. Opacity climbs linearly to 1 at t and falls back to 0
        /// at 2t; with t = 10000, 2500 ms gives 0.25 and 12500 ms gives 0.75.
        /// </summary>
        private void timerFrm_Tick(object sender, EventArgs e)
        {
            try
            {
                this.TopMost = true;
                System.TimeSpan ss = System.DateTime.Now - startTime;
                // Built from the Seconds and Milliseconds parts, which count within a minute;
                // since 2t is at most 40000 ms, the toast ends before that count would wrap at 60
                // seconds.
                int TotalMilliseconds = ss.Seconds * 1000 + ss.Milliseconds;
                int t = 10000;
                string delay = "";
                if (ConfigurationManager.AppSettings["Delay"] != null)
                    delay = ConfigurationManager.AppSettings["Delay"];
                if (delay == "短")
                    t = 5000;
                else if (delay == "中")
                    t = 10000;
                else
                    t = 20000;
                this.Opacity = (double)(t - Math.Abs(TotalMilliseconds - t)) / t;
                this.Visible = true;// 这个在后面强制显示
                // On the first tick after showing, focus goes back to the window that was active
                // when the toast appeared, once per show.
                if (m_intPtr != GetForegroundWindow() && m_ForegroundWindow)
                {
                    SetForegroundWindow(m_intPtr);//不是当屏的应用程序时跳转回去
                    m_ForegroundWindow = false;
                }
                // A toast nobody clicked ends here: auto commands run, the rows are mailed or
                // recorded as ignored, and a pending mail notice launches EmailTip.
                if (TotalMilliseconds > 2 * t)
                {
                    timerFrm.Enabled = false;
                    this.Visible = false;
                    autoToDo();
                    sendEmailAndAddRemindRec();
                    if (m_isReceiveEmail != "")
                    {
                        string EmailTipFilePath = Application.StartupPath + "\\EmailTip.exe";
                        if (File.Exists(EmailTipFilePath))
                        {
                            System.Diagnostics.Process.Start(EmailTipFilePath, m_isReceiveEmail.Replace(" ", "&nbsp" + Common.Remind.m_paraGalvoRio));
                        }
                        m_isReceiveEmail = "";
                    }
                    this.Width = m_Width;
                    this.Height = m_Height;
                    this.Text = m_FrmTip;
                    this.m_ForegroundWindow = true;
                }
            }
            catch
            { }
        }
        /// <summary>
        /// 三天提示生日
        /// </summary>
        private void timerBirthday_Tick(object sender, EventArgs e)
        {
            // From 10:00 on, every 330 s tick runs the birthday check and then reloads m_dsRemind.
            if (System.DateTime.Now.Hour >= 10)
            {
                LinkmanCtl.Instance.timerBirthday_Tick();
                m_dsRemind = new DataSet();
                m_dsRemind.Merge(getDataSet());
            }
        }

        /// <summary>
        /// 电子邮件提醒定时接收邮件。
        /// </summary>
        private void timerReceiveEmail_Tick(object sender, EventArgs e)
        {
            // Mail and SMS fetching runs on its own thread so the UI stays responsive.
            System.Threading.Thread childrc = new System.Threading.Thread(new System.Threading.ThreadStart(receiveEmail));
            childrc.Start();
        }
        /// <summary>
        /// One-shot: stops the sound and disables itself.
        /// </summary>
        private void timerPlaySong_Tick(object sender, EventArgs e)
        {
            timerPlaySong.Enabled = false;
            m_player.Stop();
        }
        /// <summary>
        /// Adds records for received mails, then checks for new SMS; the results reach the UI later
        /// through the static flags read by timerReceiveEmailRemind_Tick.
        /// </summary>
        private void receiveEmail()
        {
                Common.Remind.Instance.addRemindRecMultiple(Common.SendMail.Instance.receiveEmail());
                Common.SMSHelper.Instance.getNewSMS();
        }
        private void timerReceiveEmailRemind_Tick(object sender, EventArgs e)
        {
            // Mail takes precedence; an SMS flag set at the same time waits for the next 34 s
            // tick.
            string url = Common.Remind.m_isReceiveEmail;
            if (url != "")
            {
                m_isReceiveEmail = url;//不能直接从static传参，不然会有问题
                DoRemind(Common.FrameEnumHelper.GetEnumDescription(RemindKind.邮件提醒), 0, "具体内容请 点击 查看提醒记录");
                Common.Remind.m_isReceiveEmail = "";
            }
            else if (Common.Remind.m_isReceiveSMS)
            {
                DoRemind(Common.FrameEnumHelper.GetEnumDescription(RemindKind.SMS), 0, "具体内容请 点击 查看提醒记录");
                Common.Remind.m_isReceiveSMS = false;
            }
        }
        /// <summary>
        /// Per-minute core. At 12:00 and 00:00 an invalid licence closes the program; then the
        /// configured daily shutdown and the one-off shutdown are checked, the five-minute reminder
        /// may fire, and finally the data is reloaded and reminders due this minute are gathered
        /// and shown.
        /// </summary>
        public void timerRemind_Tick(object sender, System.EventArgs e)
        {
            try
            {
                string dateNow = DateTime.Now.ToString("HH:mm");
                //每天中午12:00验证一下是否能继续使用
                if (dateNow == "12:00")
                {
                    if (!Remind.m_isValidate)
                    {
                        CMessageBox.ShowInformation(Common.Remind.m_inValidateTip);
                        this.Close();
                        return;
                    }
                }
                else if (dateNow == "00:00")//过零点验证一次
                {
                    if (!Remind.m_isValidate)
                    {
                        CMessageBox.ShowInformation(Common.Remind.m_inValidateTip);
                        this.Close();
                        return;
                    }
                }
                // The configured daily shutdown is skipped during the five minutes after a cancel.
                if (m_blForceClose)
                {
                    DateTime dtShutdown = new DateTime();
                    System.Configuration.Configuration cfa = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                    string strShutdown = cfa.AppSettings.Settings["ForceClose"].Value.Trim();
                    string[] Shutdown = strShutdown.Split(new string[] { "|" }, StringSplitOptions.None);
                    // The setting has the form "flag|HH:mm"; a bare time parses as today, so
                    // "true|22:30" powers off in the 22:30 tick.
                    if (Shutdown[0].Trim().ToLower() == "true")
                    {
                        dtShutdown = Convert.ToDateTime(Shutdown[1]);
                        if (dateNow.Equals(dtShutdown.ToString("HH:mm")))
                        {
                            Remind.Instance.addRemindRecSingle("定时关机", "系统于 " + dateNow + " 被定时关机","0","0","0","");
                            DoExitWin(EWX_POWEROFF);
                            this.Close();
                            return;
                        }
                        TimeSpan ts3 = dtShutdown.Subtract(DateTime.Now);
                        // Warns from four minutes before, adding one to the truncated count: 3.5
                        // minutes left shows "4".
                        if (ts3.TotalMinutes <= 4 && ts3.TotalMinutes >= 0)
                        {
                            DoRemind(Common.FrameEnumHelper.GetEnumDescription(RemindKind.关机提醒), ((int)ts3.TotalMinutes + 1), "");
                        }
                    }

                }
                // From here dateNow includes the date, for the one-off times and for matching
                // RemindTime.
                dateNow = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                if (dateNow.Equals(m_dtShutdown.ToString("yyyy-MM-dd HH:mm")))
                {
                    Remind.Instance.addRemindRecSingle("定时关机", "系统于 " + dateNow + " 定时关机.","0","0","0","");
                    DoExitWin(EWX_POWEROFF);
                    this.Close();
                    return;
                }
                // Warns during the last three minutes; the count is truncated, so 2.7 minutes
                // shows "2".
                TimeSpan ts30min = m_dtShutdown.Subtract(DateTime.Now);
                if (ts30min.TotalMinutes <= 3 && ts30min.TotalMinutes >= 0)
                {
                    DoRemind(Common.FrameEnumHelper.GetEnumDescription(RemindKind.关机提醒), ((int)ts30min.TotalMinutes), "");
                }
                if (dateNow.Equals(m_dt5Remind.ToString("yyyy-MM-dd HH:mm")))
                {
                    Remind.Instance.addRemindRecSingle("5分钟提醒", "系统于 " + dateNow + " 提醒.","0","0","0","");
                    DoRemind(Common.FrameEnumHelper.GetEnumDescription(RemindKind.五分钟提醒), 0, "");
                }
                // Leftover rows from the previous minute are cleared; quiet rows gathered below
                // reuse this table.
                if (m_dtToRemindSet != null)
                    m_dtToRemindSet.Clear();
                //每次重新加载以立即查看更改
                m_dsRemind = new DataSet();
                // Reloaded every minute so edits made by the settings program take effect without
                // a message.
                m_dsRemind.Merge(getDataSet());
                m_dsRemind.AcceptChanges();
                //遍历所有RemindSet中的节点
                DataTable dtWorkDate = m_dsRemind.Tables["WorkDate"];
                string workday = "";
                foreach (DataRow dr in dtWorkDate.Rows)
                {
                    workday += dr["Day"].ToString();
                }
                // dtTemp gets the structure only and collects rows that pop up; drNew holds at
                // most one ParticularDisplay row (the last one wins) and is shown only when
                // nothing else is due.
                DataTable dtTemp = m_dsRemind.Tables["RemindSet"].Copy();
                dtTemp.Clear();
                DataRow drNew = dtTemp.NewRow();
                foreach (DataRow dr in m_dsRemind.Tables["RemindSet"].Rows)
                {
                    if (dr["IsUse"].ToString() != "1")
                    {
                       
                        continue;
                    }
                
                    string strtemp = dr["RemindTime"].ToString();
                     // RemindTime is cut to the minute and must equal the current minute exactly.
                     strtemp = System.Convert.ToDateTime(strtemp).ToString("yyyy-MM-dd HH:mm");                                                        //注意此时的非空的含义表示与系统时间相同
                    if (strtemp.Equals(dateNow))//不能 != dateNow
                    {
                        // With WeekUse "1" the reminder fires only on days listed in WorkDate.
                        if (dr["WeekUse"].ToString() == "1" && !workday.Contains(DateTime.Now.DayOfWeek.ToString()))
                        {
                            
                            continue;
                        }
                        if (!IsTimeSect(dr["TimeSect"].ToString()))
                        {
                            continue;
                        }
                        // Quiet rows go straight into m_dtToRemindSet and are handled below
                        // without showing a toast.
                        if (dr["ParticularDisplay"].ToString() == "1")
                        {
                            drNew.ItemArray = dr.ItemArray;
                        }
                        else if (dr["quietRemind"].ToString() == "1")
                        {
                            // Quiet rows collect apart from the rows that pop up.
                            if (m_dtToRemindSet == null || m_dtToRemindSet.Rows.Count == 0)
                                m_dtToRemindSet = dtTemp.Clone();
                            DataRow drTemp = m_dtToRemindSet.NewRow();
                            drTemp.ItemArray = dr.ItemArray;
                            m_dtToRemindSet.Rows.Add(drTemp);
                        }
                        else
                        {
                            DataRow drtemp = dtTemp.NewRow();
                            drtemp.ItemArray = dr.ItemArray;
                            dtTemp.Rows.Add(drtemp);
                        }

                    }
                }

                // Second reminders use their parent's switches, weekday and time section; quiet
                // parents are skipped, and shown copies get " * 二次提醒" appended to the content.
                foreach (DataRow dr in m_dsRemind.Tables["RemindSet2"].Rows)
                {
                    DataRow[] rs = m_dsRemind.Tables["RemindSet"].Select("RemindSetId='" + dr["RemindSetId"].ToString() + "'");
                    if (rs.Length == 0)
                    {
                        continue;
                    }

                    if (rs[0]["IsUse"].ToString() != "1")
                    {
                       
                        continue;
                    }
                    string strtemp = dr["RemindTime"].ToString();
                    strtemp = System.Convert.ToDateTime(strtemp).ToString("yyyy-MM-dd HH:mm");                                                        //注意此时的非空的含义表示与系统时间相同
                    if (strtemp.Equals(dateNow))//不能 != dateNow
                    {
                        if (rs[0]["WeekUse"].ToString() == "1" && !workday.Contains(DateTime.Now.DayOfWeek.ToString()))
                        {
                            
                            continue;
                        }
                        if (!IsTimeSect(rs[0]["TimeSect"].ToString()))
                        {
                            continue;
                        }
                        if (rs[0]["ParticularDisplay"].ToString() == "1")
                        {
                            drNew.ItemArray = rs[0].ItemArray;
                        }
                        else
                        {
                            if (rs[0]["quietRemind"].ToString() == "1")
                            {
                                continue;
                            }
                            DataRow drtemp = dtTemp.NewRow();
                            drtemp.ItemArray = rs[0].ItemArray;
                            drtemp["RemindContent"] = drtemp["RemindContent"] + " * 二次提醒";
                            dtTemp.Rows.Add(drtemp);
                        }
                    }
                }
                //发送没有提醒过的，已经到期的邮件
                if (m_dtToRemindSet != null && m_dtToRemindSet.Rows.Count>0)
                {
                    // Quiet rows run their auto commands and are mailed or recorded at once,
                    // before the popup rows replace m_dtToRemindSet.
                    try
                    {
                        autoToDo();
                        sendEmailAndAddRemindRec();
                    }
                    catch (Exception exSendMailFail)
                    {
                        Common.Remind.Instance.showMessageLocalAutoClose(exSendMailFail.Message, Common.Remind.m_name, 3);
                    }
                }
                // A fresh row's first field is empty until a row's values are copied in, so this
                // adds the ParticularDisplay row only when one was found.
                if (dtTemp.Rows.Count == 0&&drNew.ItemArray[0].ToString().Trim()!="")
                {
                    dtTemp.Rows.Add(drNew);
                }
                // The popup rows become the shown set; when nothing is due, JustTime rolls passed
                // reminders forward instead.
                if (dtTemp.Rows.Count != 0)
                {
                    m_dtToRemindSet = new DataTable();
                    m_dtToRemindSet.Merge(dtTemp);
                    DoRemind();
                }
                else
                {
                    JustTime(false);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// True when the current minute lies inside an "HH:mm-HH:mm" window, ends included; an
        /// empty string or anything unparsable counts as always allowed. "09:00-18:00" passes at
        /// 12:30 and fails at 18:01; both ends are taken on today, so a start later than the end
        /// matches no time.
        /// </summary>
        private bool IsTimeSect(string TimeSect)
        {
            try
            {
                if (TimeSect == "")
                    return true;
                string tempTime = System.DateTime.Now.ToString("HH:mm");
                DateTime d1 = System.Convert.ToDateTime(tempTime);
                DateTime d2, d3;
                TimeSpan ts1, ts2;
                string[] str = TimeSect.Split(new string[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                d2 = System.Convert.ToDateTime(str[0]);
                d3 = System.Convert.ToDateTime(str[1]);
                ts1 = d1.Subtract(d2);
                ts2 = d3.Subtract(d1);
                if (ts2.TotalMinutes >= 0 && ts1.TotalMinutes >= 0)
                    return true;
                return false;
            }
            catch
            {
                return true;
            }
        }
        /// <summary>
        /// One-shot hide after loading.
        /// </summary>
        private void timerLoad_Tick(object sender, System.EventArgs e)
        {
            this.Visible = false;
            this.timerLoad.Enabled = false;
        }
        /// <summary>
        /// Installs the hook once and stops its own timer.
        /// </summary>
        private void timerMouseHook_Tick(object sender, System.EventArgs e)
        {
            this.timerMouseHook.Enabled = false;
            StartHook();
        }
        /// <summary>
        /// Starts svchost.exe from the program folder when IsServiceRun reports it is not running.
        /// </summary>
        private void startSvchost()
        {
            Common.Remind remind = new Remind();
            if (!remind.IsServiceRun("svchost.exe"))
                System.Diagnostics.Process.Start(Application.StartupPath + "\\svchost.exe");
        }

        /// <summary>
        /// Merging into a new DataSet gives callers their own rows, which they can edit and save
        /// without touching the dataset readXml returned.
        /// </summary>
        private DataSet getDataSet()
        {
            DataSet dsRemind = new DataSet();
                dsRemind.Merge(Common.Remind.Instance.readXml(Common.Remind.m_pathRemind));
            return dsRemind;
        }

        //************************************************************************
        /// <summary>
        /// 关机代码
        /// 用于2000/XP/2003下关机或重启
        /// flg = 0   注销;
        /// flag = 1  关机
        /// flag = 2  重启
        /// flag = 4  强制关机
        /// </summary>
        /// <param name="flg"></param>
        //************************************************************************
        private void DoExitWin(int flg)
        {
            // The privilege must be enabled on the process token first, otherwise ExitWindowsEx is
            // refused; the steps are open the own token, look up the shutdown privilege's id,
            // enable it, then call ExitWindowsEx with flg and reason 0.
            bool ok;
            TokPriv1Luid tp;
            IntPtr hproc = GetCurrentProcess();
            IntPtr htok = IntPtr.Zero;
            ok = OpenProcessToken(hproc, TOKEN_ADJUST_PRIVILEGES | TOKEN_QUERY, ref htok);
            tp.Count = 1;
            tp.Luid = 0;
            tp.Attr = SE_PRIVILEGE_ENABLED;
            ok = LookupPrivilegeValue(null, SE_SHUTDOWN_NAME, ref tp.Luid);//修改进程上的权限
            ok = AdjustTokenPrivileges(htok, false, ref tp, 0, IntPtr.Zero, IntPtr.Zero);//通知系统修改进程权限
            ok = ExitWindowsEx(flg, 0);
        }

        /// <summary>
        /// A static busy flag prevents overlapping runs. The chain is export, then send when unsent
        /// files exist, then receive mail, then import attachments; each step's completion event
        /// starts the next on a new Synchronization object, and the flag is cleared only by the
        /// last handler or when mail sync is off.
        /// </summary>
        private void timerSyn_Tick(object sender, System.EventArgs e)
        {
            if (Synchronization.isBusy==true)
            {
                return;
            }
            Synchronization.isBusy=true;
            // Empty sync subfolders are removed before each run.
            Synchronization.Instance.DeleteEmptyDir(true);//清理空的子目录
            if (Common.Remind.Instance.isUseSynEmail())
            {
                galvorio.Syn.Synchronization syn = new galvorio.Syn.Synchronization();
                syn.onDelgSynExport += new galvorio.Syn.Synchronization.delgSynExport(syn_onDelgSynExport);
                syn.SynExport();
            }
            else
                Synchronization.isBusy = false;
        }
        /// <summary>
        /// Sends pending files when export left any; otherwise goes straight to receiving mail.
        /// </summary>
        private void syn_onDelgSynExport(ArrayList al)
        {
            galvorio.Syn.Synchronization syn = new galvorio.Syn.Synchronization();
            ArrayList alResult = syn.getNotSendFile();
            if (alResult.Count != 0)//有要发送的
            {
                Common.Remind.Instance.CallRemindSetCtl("reFreshDataSynExport");
                syn.onDelgSynSend+=new galvorio.Syn.Synchronization.delgSynSend(syn_onDelgSynSend);
                syn.SynSend(alResult);
            }
            else
            {
                syn.onDelgSynRecMail += new Synchronization.delgSynRecMail(syn_onDelgSynRecMail);
                syn.SynRecMail();
            }
        }

        /// <summary>
        /// After sending, the settings program refreshes its export view and receiving starts.
        /// </summary>
        private void syn_onDelgSynSend(bool bl)
        {
            Common.Remind.Instance.CallRemindSetCtl("reFreshDataSynExport");
            galvorio.Syn.Synchronization syn = new galvorio.Syn.Synchronization();
            syn.onDelgSynRecMail += new Synchronization.delgSynRecMail(syn_onDelgSynRecMail);
            syn.SynRecMail();
        }
        /// <summary>
        /// After receiving, attachments are imported and the settings program refreshes its import
        /// view.
        /// </summary>
        private void syn_onDelgSynRecMail(bool bl)
        {
            Common.Remind.Instance.CallRemindSetCtl("reFreshDataSynImport");
            galvorio.Syn.Synchronization syn = new galvorio.Syn.Synchronization();
            syn.onDelgSynImportAAttach += new Synchronization.delgSynImportAAttach(syn_onDelgSynImportAAttach);
            syn.SynImportAttach();
        }
        /// <summary>
        /// End of the chain: the last refresh, then the busy flag is cleared so the next tick can
        /// start.
        /// </summary>
        private void syn_onDelgSynImportAAttach(bool bl)
        {
            Common.Remind.Instance.CallRemindSetCtl("reFreshDataSynImport");
            Synchronization.isBusy = false;
        }
        #region 方法

        /// <summary>
        /// True only when the first EmailSet row exists and has IsUse "1".
        /// </summary>
        public bool isUseEmailSet()
        {
            DataTable dtEmail = m_dsRemind.Tables["EmailSet"];
            if (dtEmail.Rows.Count == 0 || dtEmail.Rows[0]["IsUse"].ToString() != "1")
                return false;
            return true;
        }
        /// <summary>
        /// 创建交换文件所需的附件。
        /// </summary>
        private void CreateInitDir()
        {
            // Creates the six working folders when missing; DirectoryInfo.Create also creates any
            // missing parent folders.
            DirectoryInfo dir_SynTempAttach = new DirectoryInfo(Common.Remind.Instance.m_pathSynTempAttach);
            if (!dir_SynTempAttach.Exists)
            {
                dir_SynTempAttach.Create();
            }
            DirectoryInfo dir_SynAttach = new DirectoryInfo(Common.Remind.Instance.m_pathSynAttach);
            if (!dir_SynAttach.Exists)
            {
                dir_SynAttach.Create();
            }
            DirectoryInfo dir_SynAttachRec = new DirectoryInfo(Common.Remind.Instance.m_pathSynAttachRec);
            if (!dir_SynAttachRec.Exists)
            {
                dir_SynAttachRec.Create();
            }
            DirectoryInfo dir_SynLog = new DirectoryInfo(Common.Remind.Instance.m_pathSynLog);
            if (!dir_SynLog.Exists)
            {
                dir_SynLog.Create();
            }
            DirectoryInfo dir_NotAllowModify = new DirectoryInfo(Common.Remind.m_pathNotAllowModify);
            if (!dir_NotAllowModify.Exists)
            {
                dir_NotAllowModify.Create();
            }
            DirectoryInfo dir_Attachment = new DirectoryInfo(Common.Remind.m_pathAttachment);
            if (!dir_Attachment.Exists)
            {
                dir_Attachment.Create();
            }
        }
        /// <summary>
        /// Runs a TriggerCorner row's action chosen by its FunType name; Enum.Parse throws for an
        /// unknown name and the caller's catch handles it.
        /// </summary>
        private void ExeCommand(DataRow row)
        {
            // Set before the action so triggerCorner does not fire again until the cursor leaves
            // the corner.
            m_istrigger = true;
            TriggerCornerFunType funType = ((TriggerCornerFunType)Enum.Parse(typeof(TriggerCornerFunType), row["FunType"].ToString()));
            if (funType == TriggerCornerFunType.显示桌面)
            {
                Remind.Instance.displayDesk();
            }
            else if (funType == TriggerCornerFunType.切换窗口)
            {
                Remind.Instance.switchWindows();
            }
            else if (funType == TriggerCornerFunType.组合快捷键)
            {
                shortcutKey(m_dsRemind.Tables["ShortcutKey"], row["KeyName1"].ToString(), row["KeyName2"].ToString());
            }
            else if (funType == TriggerCornerFunType.任务管理器)
            {
                Remind.Instance.taskMgr();
            }
            else if (funType == TriggerCornerFunType.关闭窗口)
            {
                // Closing the remembered window runs on its own thread.
                System.Threading.ThreadStart childref = new System.Threading.ThreadStart(() =>
                {
                    Remind.Instance.closeWin(m_intPtr);
                });
                System.Threading.Thread childThread = new System.Threading.Thread(childref);
                childThread.Start();
            }
        }
        /// <summary>
        /// Corners are 5-pixel squares of the primary screen's full bounds and the re-arm band is
        /// 10 pixels: on 1920 x 1080, (3, 2) is top-left and (1917, 1078) bottom-right. Rows with
        /// IsCtrl need Ctrl held unless called from a double click. Returns true when an action
        /// ran.
        /// </summary>
        public bool triggerCorner(bool isDoubleClick)
        {
            // While paused, only the double-click path may still use corners.
            if (!m_IsRegister&&!isDoubleClick)
                return false;
            Rectangle rect = Screen.PrimaryScreen.Bounds;
            int Screen_X = rect.Width;
            int Screen_Y = rect.Height;
            int iHot = 10;
            int iTriger = 5;
            int x = Cursor.Position.X;
            int y = Cursor.Position.Y;
            // The latch clears once x lies between 10 and width minus 10, or y between 10 and
            // height minus 10.
            if (m_istrigger)
            {
                if ((x >= iHot && Screen_X - x >= iHot) || (y >= iHot && Screen_Y - y >= iHot))
                {
                    m_istrigger = false;
                }
                return false;
            }
            else if (x <= iTriger && y <= iTriger)//判断是否为左上角
            {
                // Exactly one row per corner type is expected; a missing row makes dr[0] throw.
                DataRow[] dr = m_dsRemind.Tables["TriggerCorner"].Select("TriggerCornerType='LT'");
                DataRow row = dr[0];
                if (Convert.ToBoolean(row["IsCtrl"].ToString()) && (Control.ModifierKeys & Keys.Control) != Keys.Control && !isDoubleClick)
                    return false;
                ExeCommand(row);
                return true;
            }
            else if ((Screen_X - x) <= iTriger && y <= iTriger)//判断是否为右上角
            {
                DataRow[] dr = m_dsRemind.Tables["TriggerCorner"].Select("TriggerCornerType='RT'");
                DataRow row = dr[0];
                if (Convert.ToBoolean(row["IsCtrl"].ToString()) && (Control.ModifierKeys & Keys.Control) != Keys.Control && !isDoubleClick)
                    return false;
                ExeCommand(row);
                return true;
            }
            else if (x <= iTriger && (Screen_Y - y) <= iTriger)//判断是否为左下角
            {
                DataRow[] dr = m_dsRemind.Tables["TriggerCorner"].Select("TriggerCornerType='LB'");
                DataRow row = dr[0];
                if (Convert.ToBoolean(row["IsCtrl"].ToString()) && (Control.ModifierKeys & Keys.Control) != Keys.Control && !isDoubleClick)
                    return false;
                ExeCommand(row);
                return true;
            }
            else if ((Screen_X - x) <= iTriger && (Screen_Y - y) <= iTriger)//判断是否为右下角
            {
                DataRow[] dr = m_dsRemind.Tables["TriggerCorner"].Select("TriggerCornerType='RB'");
                DataRow row = dr[0];
                if (Convert.ToBoolean(row["IsCtrl"].ToString()) && (Control.ModifierKeys & Keys.Control) != Keys.Control && !isDoubleClick)
                    return false;
                ExeCommand(row);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Same action dispatcher as the hotkey branch of WndProc, but rows are found by key names,
        /// so corner and mouse-gesture actions can run a shortcut without a hotkey message; every
        /// exception is swallowed.
        /// </summary>
        public void shortcutKey(DataTable dt, string KeyName1, string KeyName2)
        {
            try
            {
                DataRow[] dr = dt.Select("KeyName1='" + KeyName1 + "' and KeyName2='" + KeyName2 + "' and IsUse<>'0'");
                if (dr.Length == 0)
                    return;
                if (dr.Length == 1)//单快捷键
                {
                    if (dr[0]["IsUse"].ToString() == "0")
                        return;

                    if (dr[0]["Do"].ToString() == "S.系统快捷键--界面取色" && dr[0]["KeyType"].ToString() == "S")
                    {
                        Bitmap desk = Common.Win32APICall.GetDesktop();
                        Color desktopColor = desk.GetPixel(Control.MousePosition.X, Control.MousePosition.Y);
                        // The colour text is built the same way as in WndProc, keeping six hex
                        // digits.
                        string strColor = Common.Win32APICall.RGB(Common.Win32APICall.ParseRGB(desktopColor)).Name.Substring(2, 6);
                        Clipboard.SetText(strColor);
                        DataSet dsTemp2 = Remind.Instance.readXml(Remind.m_pathRemind);
                        if (dsTemp2.Tables["CommonInfo"].Rows[0]["IsNeedColorTip"].ToString() == "1")
                            Remind.Instance.showMessageColor("颜色值已经复制到剪贴板中", desktopColor);
                    }
                    else if (dr[0]["Do"].ToString() == "S.系统快捷键--屏幕截图" && dr[0]["KeyType"].ToString() == "S")
                    {
                        if (m_ScreenForm != null)
                        {
                            m_ScreenForm.Close();
                            m_ScreenForm.Dispose();
                        }
                        m_ScreenForm = new galvorio.Common.ScreenForm();
                        m_ScreenForm.ShowDialog();
                    }
                    else if (dr[0]["Do"].ToString() == "S.系统快捷键--快速发送邮箱短信" && dr[0]["KeyType"].ToString() == "S")
                    {
                        WinMethod.Instance.showSendMailSelectFrm();
                        if (this.Visible)
                            btnConfrim.PerformClick();//鼠标点击不触发，需要设置焦点
                    }
                    else if (dr[0]["Do"].ToString() == "S.系统快捷键--调用速记本" && dr[0]["KeyType"].ToString() == "S")
                    {
                        System.Diagnostics.Process process1 = new System.Diagnostics.Process();
                        process1.StartInfo = new System.Diagnostics.ProcessStartInfo(Application.StartupPath + "/fastMemo.exe", Common.Remind.m_paraGalvoRio);
                        process1.Start();
                    }
                    else if (dr[0]["Do"].ToString() == "S.系统快捷键--调用提醒设置界面" && dr[0]["KeyType"].ToString() == "S")
                    {
                        btnView.PerformClick();
                    }
                    else if (dr[0]["Do"].ToString() == "S.系统快捷键--停止提醒服务" && dr[0]["KeyType"].ToString() == "S")
                    {
                        btnConfrim.PerformClick();
                        SetForegroundWindow(this.Handle);
                        if (Common.Remind.Instance.showMessageQuestionLocalAutoClose("是否需要停止后台服务？", Common.Remind.m_name, 3))
                        {
                            Remind.Instance.stopService();
                        }
                    }
                    else if (dr[0]["Do"].ToString() == "S.系统快捷键--10分钟后关机" && dr[0]["KeyType"].ToString() == "S")
                    {
                        Remind.Instance.setDtShutdown(ref m_dtShutdown);
                    }
                    else if (dr[0]["Do"].ToString() == "S.系统快捷键--5分钟后提醒" && dr[0]["KeyType"].ToString() == "S")
                    {
                        Remind.Instance.setDt5Remind(ref m_dt5Remind);
                    }
                    else if (dr[0]["Do"].ToString().StartsWith("S.系统快捷键--天气预报") && dr[0]["KeyType"].ToString() == "S")
                    {
                        if (m_NewFrm != null)
                            m_NewFrm.Dispose();
                        string isSimple = m_dsRemind.Tables["CommonInfo"].Rows[0]["isSimple"].ToString();
                        if (isSimple == "0")
                            showWeatherDetail();
                        else
                            showWeatherSimple();
                    }
                    else if (dr[0]["Do"].ToString().StartsWith("S.系统快捷键--股票行情") && dr[0]["KeyType"].ToString() == "S")
                    {
                        if (m_NewFrm != null)
                            m_NewFrm.Dispose();
                        m_NewFrm = new RemindShortcutKeyChoiceFrm();
                        m_NewFrm.m_funType = FunType.股票行情;
                        m_NewFrm.OnShowStockSet += new RemindShortcutKeyChoiceFrm.showStockSetHandle(showStockSet);
                        m_NewFrm.SetParam("", null);
                        m_NewFrm.ShowDialog();
                    }
                    else if (dr[0]["Do"].ToString().StartsWith("S.系统快捷键--中英文翻译") && dr[0]["KeyType"].ToString() == "S")
                    {
                        if (m_NewFrm != null)
                            m_NewFrm.Dispose();
                        Common.Remind.Instance.beforeCopy();
                        // Here the copy keys come straight from the matched row.
                        Common.Remind.Instance.pressCopy(dr[0]["KeyName1"].ToString(), dr[0]["KeyName2"].ToString());
                        System.Windows.Forms.IDataObject iData1 = Clipboard.GetDataObject();
                        string temp = (string)iData1.GetData(DataFormats.UnicodeText);
                        m_NewFrm = new RemindShortcutKeyChoiceFrm();
                        m_NewFrm.m_funType = FunType.中英文翻译;
                        m_NewFrm.m_translation = temp;
                        m_NewFrm.ShowDialog();
                        Common.Remind.Instance.afterCopy();
                    }
                    else if (!File.Exists(dr[0]["Do"].ToString()) && !Directory.Exists(dr[0]["Do"].ToString()) && !dr[0]["Do"].ToString().ToLower().StartsWith("http://") && !dr[0]["Do"].ToString().ToLower().StartsWith("https://"))
                    {
                        // Text that is not an existing file or folder and not an http(s) link is
                        // pasted; files, folders and links go to doArray.
                        Clipboard.SetText(dr[0]["Do"].ToString());
                        Remind.Instance.pasteWin(dr[0]["KeyName1"].ToString(), dr[0]["KeyName2"].ToString());
                    }
                    else
                    {
                        Common.Remind.Instance.doArray(dr[0]["Do"].ToString(), dr[0]["NeedClose"].ToString());
                    }
                }
                else if (dr.Length > 1)
                {
                    // With several matches and the chooser already open, the chooser is closed and
                    // nothing else happens, so the same keys toggle it.
                    if (m_NewFrm != null && m_NewFrm.Tag != null && m_NewFrm.Tag.ToString() == "Open")
                    {
                        m_NewFrm.Close();
                        m_NewFrm.Dispose();
                        return;//如果以打开一个窗口是不需要再显示的
                    }
                    // A visible mail notice launches EmailTip before the chooser opens; any other
                    // visible toast is confirmed.
                    if (this.Visible && lblRemindSub.Text == "【" + Common.FrameEnumHelper.GetEnumDescription(RemindKind.邮件提醒) + "】")
                    {
                        if (m_isReceiveEmail != "")
                        {
                            string EmailTipFilePath = Application.StartupPath + "\\EmailTip.exe";
                            if (File.Exists(EmailTipFilePath))
                            {
                                System.Diagnostics.Process.Start(EmailTipFilePath, m_isReceiveEmail.Replace(" ", "&nbsp" + Common.Remind.m_paraGalvoRio));
                            }
                            m_isReceiveEmail = "";
                        }
                    }
                    else if (this.Visible)
                    {
                        btnConfrim.PerformClick();//这个是确认的点击
                    }
                    // Cancelling the chooser returns focus to the window that was in front.
                    IntPtr old = GetForegroundWindow();
                    SetForegroundWindow(this.Handle);
                    Hashtable ht = new Hashtable();
                    ht["KeyId"] = dr[0]["KeyId"].ToString();
                    string para = Common.ParamHelper.GetStrFromHastable(ht);
                    m_NewFrm = new RemindShortcutKeyChoiceFrm();
                    m_NewFrm.m_isSetCursorPos = false;
                    m_NewFrm.SetParam(para, m_dsRemind);
                    m_NewFrm.m_dtShutdown = m_dtShutdown;
                    m_NewFrm.m_dt5Remind = m_dt5Remind;
                    m_NewFrm.OnShortcutKeyForSendMail += new RemindShortcutKeyChoiceFrm.shortcutKeyForSendMailHandle(m_NewFrm_OnShortcutKeyForSendMail);
                    m_NewFrm.OnDtShunDown += new RemindShortcutKeyChoiceFrm.dtShunDown(m_NewFrm_OnDtShunDown);
                    m_NewFrm.OnDt5Remind += new RemindShortcutKeyChoiceFrm.dt5Remind(m_NewFrm_On5DtRemind);
                    m_NewFrm.OnShowStockSet += new RemindShortcutKeyChoiceFrm.showStockSetHandle(showStockSet);
                    m_NewFrm.OnReFreshData += new RemindShortcutKeyChoiceFrm.reFreshDataHandle(frm_OnSaveSuccess);
                    m_NewFrm.OnShowWeather += new RemindShortcutKeyChoiceFrm.showWeatherHandle(showWeatherDetail);
                    m_NewFrm.OnShowStock += new RemindShortcutKeyChoiceFrm.showStockHandle(showStock);
                    m_NewFrm.OnShowTranslation += new RemindShortcutKeyChoiceFrm.showTranslationHandle(showTranslation);
                    // After a pick, the chosen row's lastTime is refreshed in a fresh copy of the
                    // file so it sorts first next time, unless it is already the newest for its
                    // KeyId.
                    if (m_NewFrm.ShowDialog() == DialogResult.No)
                    {
                        SetForegroundWindow(old);
                    }
                    else
                    {
                        Thread.Sleep(500);
                        DataRowView drv = m_NewFrm.m_drv;
                        if (drv != null)//这个就是在写时同时写了其他的进来了
                        {
                            DataSet dstemp = new DataSet();
                            dstemp.Merge(getDataSet());
                            DataRow[] drt = dstemp.Tables["ShortcutKey"].Select("KeyId='" + drv["KeyId"].ToString() + "' and  KeyName1='" + drv["KeyName1"].ToString() + "' and KeyName2='" + drv["KeyName2"].ToString() + "' and DO='" + drv["DO"].ToString().Replace("'", "''") + "'");
                            DataRow[] drt2 = dstemp.Tables["ShortcutKey"].Select("KeyId='" + drv["KeyId"].ToString() + "'", "lastTime desc");
                            if (drt.Length > 0&&drt2.Length>0)//这里说明没有更改，直接点的确定
                            {
                                if (drt[0]["DO"].ToString() == drt2[0]["DO"].ToString())
                                    return;
                                drt[0]["lastTime"] = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");//后面的更早，说明最近修改过
                                drt[0].EndEdit();
                                dstemp.EndInit();
                                Save(dstemp, "reFreshDataShortcutKey");
                            }
                        }
                    }
                    // Skipped while showStock owns m_NewFrm.
                    if (m_isNeedNewFrmDispose)
                        m_NewFrm.Dispose();
                }

            }
            catch 
            {
            }


        }
        /// <summary>
        /// Stores the shutdown time chosen in the chooser; timerRemind_Tick compares it each
        /// minute.
        /// </summary>
        private void m_NewFrm_OnDtShunDown(DateTime dtShutdown)
        {
            m_dtShutdown = dtShutdown;
        }
        /// <summary>
        /// Stores the five-minute reminder time chosen in the chooser.
        /// </summary>
        private void m_NewFrm_On5DtRemind(DateTime dt5Remind)
        {
            m_dt5Remind = dt5Remind;
        }
        /// <summary>
        /// Opens the quick mail form when the chooser asks for it.
        /// </summary>
        void m_NewFrm_OnShortcutKeyForSendMail()
        {
            WinMethod.Instance.showSendMailSelectFrm();
        }
        /// <summary>
        /// Runs on a threading-timer thread and disposes its timer first, so it fires once. It
        /// remembers the cursor, clicks at the top centre of the working area, then puts the cursor
        /// back and clicks there too when the chooser is open.
        /// </summary>
        private void setCursorPos(object obj)
        {
            if(m_timer!=null)
                m_timer.Dispose();
            int x1 = Control.MousePosition.X;//保存返回去的位置
            int y1 = Control.MousePosition.Y;
            SetCursorPos(Screen.GetWorkingArea(this).Width / 2, 0);//这里3个可以移动到原来的位置中去
            mouse_event(MouseEventFlag.LeftDown, 0, 0, 0, UIntPtr.Zero);
            mouse_event(MouseEventFlag.LeftUp, 0, 0, 0, UIntPtr.Zero);
            SetCursorPos(x1, y1);
            if (m_NewFrm != null && m_NewFrm.Tag != null && m_NewFrm.Tag.ToString()=="Open")
            {
                mouse_event(MouseEventFlag.LeftDown, 0 , 0, 0, UIntPtr.Zero);    
                mouse_event(MouseEventFlag.LeftUp, 0, 0, 0, UIntPtr.Zero);
            }
        }

        /// <summary>
        /// A right-button hold fires when the cursor has not moved by the third 300 ms tick.
        /// Because checkTimes keeps counting past 3, it fires once per hold; releasing resets the
        /// count and the origin.
        /// </summary>
        private void timerMouseGesture_Tick(object sender, EventArgs e)
        {
            if (!m_IsRegister)
                return;
            if ((Control.MouseButtons & MouseButtons.Right) == MouseButtons.Right)
            {
                // (0, 0) means no hold is recorded, so the origin is captured on the first tick
                // with the button down.
                if (m_ptOrign == new Point(0, 0))
                    m_ptOrign = new Point(Control.MousePosition.X, Control.MousePosition.Y);
                checkTimes++;
                if (checkTimes == 3 && m_ptOrign == new Point(Control.MousePosition.X, Control.MousePosition.Y))
                {
                    // setCursorPos2 runs 90 ms later, while the gesture form below is opening.
                    int iTime = 90;
                    m_timer2 = new System.Threading.Timer(new System.Threading.TimerCallback(setCursorPos2), null, iTime, 1000 * 60 * 60 * 24);
                    // The gesture form is bound to the window that was in front when the hold was
                    // detected.
                    m_intPtr = GetForegroundWindow();
                    MouseGestureForm frm = new MouseGestureForm(m_intPtr);
                    frm.OnShortKeyHandle += new MouseGestureForm.shortKeyHandle(shortcutKey);
                    // Gesture keys go through shortcutKey; a Yes result leads to pressAlt.
                    DialogResult dr=frm.ShowDialog();
                    if (dr == System.Windows.Forms.DialogResult.Yes)//yes表示需要锁定 否则解锁
                        Remind.Instance.pressAlt();
                }
            }
            else
            {
                checkTimes = 0;
                m_ptOrign = new Point(0, 0);
            }
        }

        /// <summary>
        /// Nudges the cursor two pixels up and left when it is not at the screen edge, sends a
        /// right-button down through MouseHelper, then puts the cursor back.
        /// </summary>
        public void setCursorPos2(object obj)
        {
            if (m_timer2 != null)
                m_timer2.Dispose();
            int x1 = Control.MousePosition.X;//保存返回去的位置
            int y1 = Control.MousePosition.Y;
            if (x1 > 1 && y1 > 1)
                MouseHelper.SetCursorPos(x1 - 2, y1 - 2);
            MouseHelper.mouse_event(MouseHelper.MouseEventFlag.RightDown, 0, 0, 0, UIntPtr.Zero);
            MouseHelper.SetCursorPos(x1, y1);
        }
        /// <summary>
        /// Like setCursorPos but through MouseHelper and without the second click.
        /// </summary>
        public void setCursorPos3(object obj)
        {
            if (m_timer2 != null)
                m_timer2.Dispose();
            int x1 = Control.MousePosition.X;//保存返回去的位置
            int y1 = Control.MousePosition.Y;
            MouseHelper.SetCursorPos(Screen.GetWorkingArea(this).Width / 2, 0);//这里3个可以移动到原来的位置中去
            MouseHelper.mouse_event(MouseHelper.MouseEventFlag.LeftDown, 0, 0, 0, UIntPtr.Zero);
            MouseHelper.mouse_event(MouseHelper.MouseEventFlag.LeftUp, 0, 0, 0, UIntPtr.Zero);
            MouseHelper.SetCursorPos(x1, y1);
        }
        #region 鼠标钩子

        #region 声明
        /// <summary>
        /// Only pt is read; for a low-level mouse hook the structure lParam points to also begins
        /// with the cursor point, so pt gets the right coordinates.
        /// </summary>
        public struct MOUSEHOOKSTRUCT
        {
            public Point pt;
            public int hwnd;
            public int wHitTestCode;
            public int dwExtraInfo;
        }
        /// <summary>
        /// Signature the hook procedure must match; returning nonzero from it swallows the event.
        /// </summary>
        public delegate int HookProc(int nCode, int wParam, IntPtr lParam);
        [DllImport("user32.dll")]
        public static extern int SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hInstance, int threadId);
        [DllImport("user32.dll")]
        public static extern bool UnhookWindowsHookEx(int hHook);
        //声明下一个钩子
        [DllImport("user32.dll")]
        public static extern int CallNextHookEx(int idHook, int nCode, Int32 wParam, IntPtr lParam);
        [DllImport("kernel32.dll")]
        public static extern int GetCurrentThreadId();
        [DllImport("kernel32.dll")]
        public static extern IntPtr GetModuleHandle(string name);
        #endregion
        #region 代理
        private HookProc MouseHookProcedure;//自定义委托对象
        #endregion

        #region 常量
        /// <summary>
        /// Standard Win32 values: 14 selects a low-level mouse hook, the other two are the
        /// right-button down and up messages.
        /// </summary>
        private const int WH_MOUSE_LL = 14;//WH_MOUSE_LL; //钩子类型
        private const int WM_RBUTTONDOWN = 0x0204;
        private const int WM_RBUTTONUP = 0x0205;
        #endregion
        /// <summary>
        /// Flag values for mouse_event's first argument; only the left-button pair is sent in this
        /// class.
        /// </summary>
        [Flags]
        private enum MouseEventFlag : uint
        {
            Move = 0x0001,
            LeftDown = 0x0002,
            LeftUp = 0x0004,
            RightDown = 0x0008,
            RightUp = 0x0010,
            MiddleDown = 0x0020,
            MiddleUp = 0x0040,
            XDown = 0x0080,
            XUp = 0x0100,
            Wheel = 0x0800,
            VirtualDesk = 0x4000,
            Absolute = 0x8000
        }

        /// <summary>
        /// Right-button events whose point lies inside this rectangle are swallowed by
        /// MouseHookProc.
        /// </summary>
        private System.Drawing.Rectangle newTaskBarRect;
        /// <summary>
        /// Time of the previous right-button down seen by the hook; two downs less than 400 ms
        /// apart count as a double click.
        /// </summary>
        private DateTime m_dtLast;
        /// <summary>
        /// Counts hook-driven double clicks; at 6 the hook is removed and installed again and the
        /// count resets.
        /// </summary>
        private int m_mouseHookCount=0;
        private void StartHook()
        {
            try
            {

                // Installs only when no hook exists, so repeated calls cannot stack hooks.
                if (hMouseHook == 0)
                {
                    // The delegate the installed hook calls is kept until the hook is removed.
                    MouseHookProcedure = new HookProc(MouseHookProc);//自定义钩子对象
                    // Thread id 0 makes the hook global; the handle of this process's main module
                    // is passed as the hook's module.
                    hMouseHook = SetWindowsHookEx(WH_MOUSE_LL, MouseHookProcedure, GetModuleHandle(Process.GetCurrentProcess().MainModule.ModuleName), 0);
                    // A 0 handle means installation failed; StopHook then leaves the state at 0.
                    if (hMouseHook == 0)//启动失败
                    {
                        StopHook();//停止钩子
                    }
                }
            }
            catch (Exception err)
            {
                Common.Remind.Instance.showMessageLocalAutoClose(err.Message,Common.Remind.m_name,3);
            }
        }

        /// <summary>
        /// Removes the hook when one is installed and always leaves hMouseHook at 0 afterwards.
        /// </summary>
        private void StopHook()
        {
            try
            {
                bool ret = true;
                if (hMouseHook != 0)
                {
                    ret = UnhookWindowsHookEx(hMouseHook);
                    hMouseHook = 0;
                }
            }
            catch (Exception err)
            {
                Common.Remind.Instance.showMessageLocalAutoClose(err.Message, Common.Remind.m_name, 3);
            }
        }
        /// <summary>
        /// Negative codes are passed on untouched. Right-button events inside newTaskBarRect are
        /// swallowed; otherwise two right-button downs within 400 ms run the MRD corner action.
        /// Every event except a swallowed one is passed to the next hook.
        /// </summary>
        private int MouseHookProc(int nCode, int wParam, IntPtr lParam)
        {
            if (nCode >= 0)
            {
                try
                {
                    // Copies the unmanaged structure that lParam points to.
                    MOUSEHOOKSTRUCT m = (MOUSEHOOKSTRUCT)Marshal.PtrToStructure(lParam, typeof(MOUSEHOOKSTRUCT));
                    if (wParam == WM_RBUTTONDOWN ||wParam == WM_RBUTTONUP)//右键按下
                    {
                        if (newTaskBarRect.Contains(m.pt))//判断它是否为指定的区域
                        {
                            return 1;//不激活任务栏
                        }
                    }
                    if (wParam == WM_RBUTTONDOWN)
                    {
                        TimeSpan ts = DateTime.Now.Subtract(m_dtLast);
                        // The action runs on the second down inside 400 ms; m_dtLast is updated on
                        // every down, so a third quick down fires again.
                        if (ts.TotalMilliseconds < 400)
                        {//双击才会拿到HOOK，单击的话绝对拿不到，
                            DataSet dstemp = new DataSet();
                            dstemp.Merge(Remind.Instance.readXml(Common.Remind.m_pathRemind));
                            DataRow[] dr = dstemp.Tables["TriggerCorner"].Select("TriggerCornerType='MRD'");
                            DataRow row = dr[0];
                            ExeCommand(row);
                            m_mouseHookCount++;
                            // Every sixth triggered action the hook is removed and installed
                            // again.
                            if (m_mouseHookCount >= 6)
                            {
                                StopHook();
                                StartHook();
                                m_mouseHookCount = 0;
                            }
                        }
                        m_dtLast = DateTime.Now;
                    }

                }
                catch (Exception err)
                {
                    // After an error StartHook is called, but it does nothing while hMouseHook
                    // still holds a handle.
                    Common.Remind.Instance.showMessageLocalAutoClose(err.Message, Common.Remind.m_name, 3);
                    StartHook();
                }
            }
            // Passing the event on lets other hooks and the target window still receive it.
            return CallNextHookEx(hMouseHook, nCode, wParam, lParam);
        }
        #endregion

        #region 关闭方法
        /// <summary>
        /// Only Windows shutdown does work: it records the shutdown, puts the marker back into
        /// AppStartTime so the next load counts as a first start, removes the autostart registry
        /// values listed in DelAutoStart and asks the configured close question.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            switch (e.CloseReason)
            {
                case CloseReason.ApplicationExitCall:

                    break;
                case CloseReason.FormOwnerClosing:

                    break;
                case CloseReason.MdiFormClosing:

                    break;
                case CloseReason.None:

                    break;
                case CloseReason.TaskManagerClosing:

                    break;
                case CloseReason.UserClosing:

                    break;
                case CloseReason.WindowsShutDown://这个是我自己加的,如果配置中心关闭时，所有的都要进去
                    // Returns at once when no data was ever loaded, e.g. after the constructor
                    // stopped a second copy.
                    if (m_dsRemind == null)
                        return;
                    Remind.Instance.addRemindRecSingle("关机时间", "系统于 " + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm") + " 关机.","1","0","0","");
                    Common.Remind.Instance.AppStartTime = System.Convert.ToDateTime("2000-01-01");
                    string DelReg = "";
                    string DelRegPath = "";
                    foreach (DataRow dr in m_dsRemind.Tables["DelAutoStart"].Rows)
                    {
                        // RegPath is split into key path and value name, so "A\\B\\C" deletes
                        // value C under key A\\B.
                        DelRegPath = System.IO.Path.GetDirectoryName(dr["RegPath"].ToString());
                        DelReg = System.IO.Path.GetFileName(dr["RegPath"].ToString());
                        RegeditEdit.DeleteRegistPath(DelRegPath, DelReg);
                    }
                    // Same "flag|text" format as OpenRemind; answering no keeps the text but turns
                    // the flag off.
                    string strReason = System.Configuration.ConfigurationManager.AppSettings["CloseRemind"];
                    string[] CloseRemind = strReason.Split(new string[] { "|" }, StringSplitOptions.None);
                    if (CloseRemind[0].ToLower() == "true")
                    {
                        if (!Remind.Instance.showMessageQuestionLocalAutoClose(CloseRemind[1] + ",\r\n 下次是否还需提醒?", Common.Remind.m_name,3))
                        {
                            System.Configuration.Configuration cfa = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                            cfa.AppSettings.Settings["CloseRemind"].Value = "false|" + CloseRemind[1];
                            cfa.Save(ConfigurationSaveMode.Full);
                            ConfigurationManager.RefreshSection("appSettings");
                        }
                    }
                    break;
            }
            base.OnFormClosing(e);
        }
        #endregion

        #region winapi声明
        /// <summary>
        /// Read and write values in the per-user profile (win.ini) by section and key; isValidate
        /// keeps its trial state there.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetProfileString")]
        private static extern bool GetProfileString(string lpApplicationName, string lpKeyName, string lpDefault, System.Text.StringBuilder lpReturnedString, int nSize);
        [DllImport("kernel32", EntryPoint = "WriteProfileString")]
        private static extern bool WriteProfileString(string lpApplicationName, string lpKeyName, string lpString);

        #endregion

        /// <summary>
        /// Section and key names under which isValidate stores its registration flag and start
        /// date.
        /// </summary>
        private string m_RegSub = "王五提醒注册信息";
        private string m_isReg = "是否注册";
        private string m_InitDate = "初始时间";
        private string Lanmevia ="Lanmevia.";

        /// <summary>
        /// Hash format name passed to HashPasswordForStoringInConfigFile.
        /// </summary>
        private string abc = "md5";
        /// <summary>
        /// Joins a fixed prefix with Remind.Instance.getCPUID; it feeds both the registration hash
        /// and the uuid sent by threadReportMethod.
        /// </summary>
        private string m_sno=("Lanmevia"+galvorio.Common.Remind.Instance.getCPUID);
        

        /// <summary>
        /// With no stored value it writes "false" and today's date and allows use; a value equal to
        /// the expected hash allows use; otherwise the stored start date decides. Any exception is
        /// shown and counted as valid.
        /// </summary>
        private bool isValidate()//验证是否激活和试用
        {
            try
            {
                StringBuilder regis = new StringBuilder(256);
                // The 256-character buffer is reused for the date read below, which overwrites it.
                GetProfileString(m_RegSub, m_isReg, "", regis, 256);
                string strReal = System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(m_sno + Lanmevia, abc);
                if (regis.ToString() == "")
                {
                    WriteProfileString(m_RegSub, m_isReg, "false");
                    WriteProfileString(m_RegSub, m_InitDate, DateTime.Now.ToShortDateString());
                    return true;
                }
                else if (regis.ToString() == strReal)
                {
                    return true;
                }
                GetProfileString(m_RegSub, m_InitDate, "", regis, 256);
                m_DtInitDate = Convert.ToDateTime(regis.ToString());
                TimeSpan ts = DateTime.Now.Subtract(m_DtInitDate);
                // 2000 or more days since the start date clears m_isValidate, so the per-minute
                // check also closes the program later.
                if (ts.TotalDays >= 2000)
                {
                    Remind.m_isValidate = false;//这里的目的是防止只关定时器无效，因为其他时候也会去验证
                    CMessageBox.ShowInformation(Common.Remind.m_inValidateTip);
                    return false;
                }
                // A start date later than today is treated as invalid and reported as a date
                // error.
                if (ts.TotalDays < 0)
                {
                    Remind.m_isValidate = false;
                    Common.Remind.Instance.showMessageLocalAutoClose("日期格式出错!", Common.Remind.m_name, 3);
                    return false;
                }
                return true;
            }
            catch (Exception err)
            {
                Common.Remind.Instance.showMessageLocalAutoClose(err.Message, Common.Remind.m_name, 3);
                return true;
            }
        }

        /// <summary>
        /// True only when CommonInfo.isNeedScreenTip2 is "O"; timerValidate_Tick skips all checks
        /// in that case.
        /// </summary>
        private bool checkIsNeedScreenTip2()
        {
            DataTable dtCommonInfo = m_dsRemind.Tables["CommonInfo"];
            if (dtCommonInfo.Rows[0]["isNeedScreenTip2"].ToString() == "O")
                return true;
            return false;
        }
        /// <summary>
        /// Runs only when ConfigurationHelper.CheckWebDateTime allows it; a clock more than 10 days
        /// away from the time server shows a message and exits. If no server answers,
        /// GetWebDataTime1 returns local time, the difference is 0 and nothing happens.
        /// </summary>
        private void checkWebDateTime()
        {
            if(!ConfigurationHelper.CheckWebDateTime())
                return;
            // Blocks this background thread for as long as the server connections take.
            DateTime webDateTime1234 = GetWebDataTime1();
            TimeSpan ts2 = webDateTime1234.Subtract(DateTime.Now);
            if (ts2.TotalDays > 10 || ts2.TotalDays < -10)
            {
                Remind.Instance.showMessageLocalAutoClose("本机系统时间设置错误，请更改!", Common.Remind.m_name, 3);
                Application.Exit();
            }
        }


        /// <summary>
         /// 通过授时服务器获取世界标准瞬时时刻(GMT时间)。
         /// </summary>
         /// <returns></returns>
        public DateTime GetWebDataTime1()
        {
            // Tries the servers in the order given by array on TCP port 13, the daytime service,
            // which answers with one line of text; the first server that connects and sends data
            // ends the loop. Fields 1 and 2 of that line, split on spaces, are parsed as date and
            // time; no reply or an unparsable one yields local time.
            int port = 0;
            int iserver = 0;
            string[,] serverarray = new string[14, 2];
            // 官方的IP
            int[] array = { 3, 2, 4, 8, 9, 6, 11, 5, 10, 0, 1, 7, 12, 13 };
            serverarray[0, 0] = "time-a.nist.gov";
            serverarray[0, 1] = "129.6.15.28";
            serverarray[1, 0] = "time-b.nist.gov";
            serverarray[1, 1] = "129.6.15.29";
            serverarray[2, 0] = "time-a.timefreq.bldrdoc.gov";
            serverarray[2, 1] = "132.163.4.101";
            serverarray[3, 0] = "time-b.timefreq.bldrdoc.gov";
            serverarray[3, 1] = "132.163.4.102";
            serverarray[4, 0] = "time-c.timefreq.bldrdoc.gov";
            serverarray[4, 1] = "132.163.4.103";
            serverarray[5, 0] = "utcnist.colorado.edu";
            serverarray[5, 1] = "128.138.140.44";
            serverarray[6, 0] = "time.nist.gov";
            serverarray[6, 1] = "192.43.244.18";
            serverarray[7, 0] = "time-nw.nist.gov";
            serverarray[7, 1] = "131.107.1.10";
            serverarray[8, 0] = "nist1.symmetricom.com";
            serverarray[8, 1] = "69.25.96.13";
            serverarray[9, 0] = "nist1-dc.glassey.com";
            serverarray[9, 1] = "216.200.93.8";
            serverarray[10, 0] = "nist1-ny.glassey.com";
            serverarray[10, 1] = "208.184.49.9";
            serverarray[11, 0] = "nist1-sj.glassey.com";
            serverarray[11, 1] = "207.126.98.204";
            serverarray[12, 0] = "nist1.aol-ca.truetime.com";
            serverarray[12, 1] = "207.200.81.113";
            serverarray[13, 0] = "nist1.aol-va.truetime.com";
            serverarray[13, 1] = "64.236.96.53";
            port = 13;//授时端口
            string server;
            Byte[] resultByte = new byte[1024];
            int recv = 0;

            // iserver records which position in the order is being tried.
            for (int i = 0; i < array.Length; i++)
            {
                server = serverarray[array[i], 1];
                iserver = i;
                // A client for each server, closed whether it answers or not.
                System.Net.Sockets.TcpClient myTcpClient = new System.Net.Sockets.TcpClient();
                try
                {
                    // A connection failure or a read error moves on to the next server.
                    myTcpClient.Connect(server, port);//连接授时服务器
                    System.Net.Sockets.NetworkStream tcpStream = myTcpClient.GetStream();//数据流
                    //连接授时服务器获得世界标准时间
                    recv = tcpStream.Read(resultByte, 0, resultByte.Length);
                    myTcpClient.Close();
                    break;
                }
                catch (Exception)
                {
                    //连接服务器异常
                    myTcpClient.Close();
                    continue;
                }
            }
            // recv stays 0 when no server connected or a server sent nothing.
            if (recv == 0)//没有一个授时服务器回答
            {
                return DateTime.Now;
            }
            char[] delimiters = new char[] { ' ' };
            DateTime outTime;
            outTime = new DateTime();
            //byte 转换 String
            String tempString = System.Text.Encoding.ASCII.GetString(resultByte, 0, recv);
            String[] temparray = tempString.Split(delimiters);
            // A reply with too few fields returns local time here or makes the parse below throw,
            // which also returns local time.
            if (temparray.Length < 2) return DateTime.Now;
            try
            {
                outTime = DateTime.Parse(temparray[1] + " " + temparray[2]);//格式化输出时间
                return outTime;
            }
            catch
            {
                return DateTime.Now;
            }
        }

        /// <summary>
        /// Counts running processes whose name matches, ignoring case and without the ".exe"
        /// extension; processes that cannot be inspected are skipped. The caller's own process is
        /// included, so 2 or more means another copy runs.
        /// </summary>
        private bool isRepeatProcess(string ProcessName)
        {
            Process[] processes = System.Diagnostics.Process.GetProcesses();
            int iNum = 0;
            foreach (Process process in processes)
            {
                try
                {
                    // Reading ProcessName can throw for processes that have already exited or
                    // cannot be accessed, hence the catch around each one.
                    if (process.ProcessName.ToLower() == ProcessName.ToLower())
                    {
                        iNum++;
                    }
                }
                catch
                {
                 //必须捕获异常进行继续运行
                }
            }
            // A count of 1 is this process alone.
            if (iNum >= 2)
                return true;
            return false;
        }
        /// <summary>
        /// Every 10 s during the hours accepted by checkStockTime, the watched stocks are evaluated
        /// and any alerts are shown in a modal chooser.
        /// </summary>
        private void timerStockService_Tick(object sender, System.EventArgs e)
        {
            if (!Remind.Instance.checkStockTime())
                return;

            System.Data.DataSet dstemp = new DataSet();
            dstemp.Merge(Common.Remind.Instance.readXml(Common.Remind.m_pathMyStock));
            DataSet dsStock = new DataSet();
            // runStockService returns the alert rows built from the MyStock table.
            DataTable dt = Common.Remind.Instance.runStockService(dstemp.Tables["MyStock"]);
            // The alert table is named ShortcutKey before the chooser receives it through
            // SetParam.
            dt.TableName = "ShortcutKey";
            dsStock.Tables.Add(dt);
            // No alert rows means no dialog.
            if (dt.Rows.Count > 0)
            {
                m_NewFrm = new RemindShortcutKeyChoiceFrm();
                m_NewFrm.m_funType = FunType.股票提醒;
                m_NewFrm.SetParam("", dsStock);
                m_NewFrm.OnShowStockSet += new RemindShortcutKeyChoiceFrm.showStockSetHandle(showStockSet);
                m_NewFrm.ShowDialog();
            }
        }
        #endregion
    }
}
