/*
 * Runs RemindFrm in the test process with hand-made reminder rows and checks what it pops up,
 * records and changes. Helpers reach the form's private fields and methods by reflection. Tick
 * stands in for the minute timer, Press clicks a toolbar button, and Send and HotKey feed WndProc
 * the messages other programs or the system would post. Each test resets the data, writes its rows
 * and calls Start, which loads them. Results are read back from the popup's labels or from the
 * file through Data.
 */
using System;
using System.Configuration;
using System.Data;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using galvorio.Common;
using galvorio.Win;
using NUnit.Framework;

namespace galvorio.Tests
{
    /// <summary>
    /// RemindFrm as RemindService builds it, on a fresh copy of the shipped data; minute ticks and
    /// the messages other programs send are given to it in-process.
    /// </summary>
    public class RemindFrmTests
    {
        /// <summary>
        /// Matches private as well as public instance members, which is how the helpers reach the
        /// form's fields and methods.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        RemindFrm m_frm;

        [SetUp]
        public void SetUp()
        {
            TestEnv.ResetConfig();
            // Not a first start since boot, so no start-up question and no record written meanwhile.
            Remind.Instance.AppStartTime = DateTime.Now.AddHours(-1);
            // Waits past the minute boundary when fewer than ten seconds remain, so rows stamped
            // with Now() and the following Tick fall in the same minute. At 12:00:55 it sleeps (61
            // - 55) = 6 s, to 12:01:01.
            if (DateTime.Now.Second > 50)
                Thread.Sleep((61 - DateTime.Now.Second) * 1000);
        }

        [TearDown]
        public void TearDown()
        {
            if (m_frm != null) m_frm.Dispose();
            // OpenForms is copied first because disposing a form removes it from the collection
            // being walked.
            foreach (Form form in new System.Collections.Generic.List<Form>(OpenForms()))
                form.Dispose();
            TestEnv.Kill("dialogFrm.exe");
        }

        static System.Collections.Generic.IEnumerable<Form> OpenForms()
        {
            foreach (Form form in Application.OpenForms) yield return form;
        }

        /// <summary>
        /// Field and Call look members up by name through Any; Call always searches RemindFrm,
        /// whatever type owner has.
        /// </summary>
        static T Field<T>(object owner, string name) { return (T)owner.GetType().GetField(name, Any).GetValue(owner); }
        static object Call(object owner, string method, params object[] args) { return typeof(RemindFrm).GetMethod(method, Any).Invoke(owner, args); }
        /// <summary>
        /// Minute precision matches the RemindTime format; Now(-10) is ten minutes ago.
        /// </summary>
        static string Now(int minutes = 0) { return DateTime.Now.AddMinutes(minutes).ToString("yyyy-MM-dd HH:mm"); }

        static DataSet Data() { return Remind.Instance.readXml(Remind.m_pathRemind); }

        static void AddReminder(string sub, string time, params string[] columnValues)
        {
            DataSet ds = Data();
            DataRow row = ds.Tables["RemindSet"].NewRow();
            // Every column starts as an empty string so none is left DBNull.
            foreach (DataColumn column in row.Table.Columns) row[column] = "";
            row["RemindSetId"] = sub;
            row["RemindSub"] = sub;
            row["RemindContent"] = sub + "的内容";
            row["RemindTime"] = time;
            row["IsUse"] = "1";
            // Extra arguments come as column name and value pairs: "Period", "1", "Unit", "时" sets
            // Period to 1 and Unit to 时.
            for (int i = 0; i < columnValues.Length; i += 2) row[columnValues[i]] = columnValues[i + 1];
            ds.Tables["RemindSet"].Rows.Add(row);
            Remind.Instance.writeXMLDs(ds, Remind.m_pathRemind);
        }

        RemindFrm Start()
        {
            m_frm = new RemindFrm();
            m_frm.Show();
            // Processes pending messages so work the form queued while showing has run.
            Application.DoEvents();
            return m_frm;
        }

        string Subject() { return Field<Label>(m_frm, "lblRemindSub").Text; }
        string Content() { return Field<Label>(m_frm, "lblRemindContent").Text; }
        /// <summary>
        /// A running timerFrm is taken to mean the popup is showing.
        /// </summary>
        bool Popping() { return Field<System.Windows.Forms.Timer>(m_frm, "timerFrm").Enabled; }
        /// <summary>
        /// Calls the minute timer's handler directly, with null sender and args, instead of waiting
        /// for the timer.
        /// </summary>
        void Tick() { m_frm.timerRemind_Tick(null, null); }
        void Press(string button) { Field<ToolStripButton>(m_frm, button).PerformClick(); }

        /// <summary>
        /// sub is placed in the filter text inside single quotes.
        /// </summary>
        static DataRow[] Records(string sub) { return Data().Tables["RemindRec"].Select("RemindSub='" + sub + "'"); }

        [Test]
        public void DueReminderPopsUpAndIsRecorded()
        {
            Start();
            // This row is added after Start, and the next Tick still finds it due.
            AddReminder("开会", Now(), "ToDo", "");
            Tick();
            Assert.IsTrue(Popping());
            Assert.AreEqual("【开会】", Subject());
            StringAssert.Contains("开会的内容", Content());
            Assert.IsNotNull(Field<PictureBox>(m_frm, "pictureBox1").Image, "a picture from the Image folder");
            // btnConfrim hides the popup and records the row with IsConfirm 1; btnClose records 0;
            // btnNoRemind switches the reminder off.
            Press("btnConfrim");
            Assert.IsFalse(m_frm.Visible);
            Assert.AreEqual("1", Records("开会")[0]["IsConfirm"]);

            AddReminder("午休", Now());
            Tick();
            Press("btnClose");
            Assert.AreEqual("0", Records("午休")[0]["IsConfirm"], "忽略");

            AddReminder("喝水", Now());
            Tick();
            Press("btnNoRemind");
            Assert.AreEqual("0", Data().Tables["RemindSet"].Select("RemindSetId='喝水'")[0]["IsUse"], "不再提示 turns it off");
        }

        [Test]
        public void PeriodicRollsForwardOneShotGoes()
        {
            // Written before Start because loading is what moves overdue times. An hourly row 150
            // minutes old rolls to the first step after now, within 61 minutes. An overdue row
            // with no Period is deleted. A monthly row two months old rolls to less than a month
            // ahead.
            AddReminder("整点", Now(-150), "Period", "1", "Unit", "时");
            AddReminder("过期", Now(-10));
            AddReminder("每月", DateTime.Now.AddMonths(-2).AddMinutes(-5).ToString("yyyy-MM-dd HH:mm"), "Period", "1", "Unit", "月");
            Start();
            DataTable set = Data().Tables["RemindSet"];
            DateTime hourly = Convert.ToDateTime(set.Select("RemindSetId='整点'")[0]["RemindTime"]);
            Assert.That(hourly, Is.GreaterThan(DateTime.Now).And.LessThan(DateTime.Now.AddMinutes(61)), "the next hour step after now");
            Assert.AreEqual(0, set.Select("RemindSetId='过期'").Length, "an expired one-shot row is deleted");
            DateTime monthly = Convert.ToDateTime(set.Select("RemindSetId='每月'")[0]["RemindTime"]);
            Assert.That(monthly, Is.GreaterThan(DateTime.Now).And.LessThan(DateTime.Now.AddMonths(1)));
        }

        [Test]
        public void SecondReminderComesAtItsTime()
        {
            AddReminder("交报告", DateTime.Now.AddDays(1).ToString("yyyy-MM-dd HH:mm"));
            DataSet ds = Data();
            // Later in this minute: the load rolls only second reminders already past.
            ds.Tables["RemindSet2"].Rows.Add("r2", "交报告", DateTime.Now.ToString("yyyy-MM-dd HH:mm:59"), "0", "1");
            Remind.Instance.writeXMLDs(ds, Remind.m_pathRemind);
            Start();
            Tick();
            // The subject shows the main reminder's name, and the content is marked * 二次提醒 for the
            // RemindSet2 row linked to it.
            Assert.AreEqual("【交报告】", Subject());
            StringAssert.Contains("* 二次提醒", Content());
        }

        [Test]
        public void WorkdayAndTimeSectionFiltersHold()
        {
            string today = DateTime.Now.DayOfWeek.ToString();
            DataSet ds = Data();
            // WorkDate is rewritten to hold every day except today, so a WeekUse row has no work
            // day to fire on today.
            ds.Tables["WorkDate"].Clear();
            foreach (DayOfWeek day in Enum.GetValues(typeof(DayOfWeek)))
                if (day.ToString() != today) ds.Tables["WorkDate"].Rows.Add(day.ToString());
            Remind.Instance.writeXMLDs(ds, Remind.m_pathRemind);
            // Ranges are HH:mm-HH:mm; at 14:20, inside is 14:15-14:25 and outside is 16:20-17:20.
            string outside = DateTime.Now.AddHours(2).ToString("HH:mm") + "-" + DateTime.Now.AddHours(3).ToString("HH:mm");
            string inside = DateTime.Now.AddMinutes(-5).ToString("HH:mm") + "-" + DateTime.Now.AddMinutes(5).ToString("HH:mm");
            AddReminder("工作日", Now(), "WeekUse", "1");
            AddReminder("时段外", Now(), "TimeSect", outside);
            Start();
            Tick();
            Assert.IsFalse(Popping(), "not a work day, outside its time section");
            // Added after the silent Tick; a row inside its time section pops on the next one.
            AddReminder("时段内", Now(), "TimeSect", inside);
            Tick();
            Assert.AreEqual("【时段内】", Subject());
        }

        [Test]
        public void MissedRemindersShowTogether()
        {
            // Hourly rows with MissRemind set, last due 65 and 70 minutes ago. Their steps at 5
            // and 10 minutes ago passed before Start, so loading gathers both into one popup.
            AddReminder("早报", Now(-65), "Period", "1", "Unit", "时", "MissRemind", "1");
            AddReminder("晚报", Now(-70), "Period", "1", "Unit", "时", "MissRemind", "1");
            Start();
            Assert.AreEqual("【您错过的提醒】", Subject());
            StringAssert.Contains("早报的内容", Content());
            StringAssert.Contains("晚报的内容", Content());
            Press("btnConfrim");
            // Confirming writes one record for the combined popup, not one per row.
            Assert.AreEqual(1, Records("【您错过的提醒】").Length);
        }

        [Test]
        public void QuietRemindersRecordWithoutAPopup()
        {
            Start();
            // Quiet rows are recorded as soon as they fire, with no popup; the normal row pops up
            // and is recorded only once confirmed.
            AddReminder("静一", Now(), "quietRemind", "1");
            AddReminder("静二", Now(), "quietRemind", "1");
            AddReminder("响", Now());
            Tick();
            Assert.AreEqual("【响】", Subject(), "only the normal row pops up");
            Assert.AreEqual(1, Records("静一").Length);
            Assert.AreEqual(1, Records("静二").Length, "every quiet row is recorded");
            Assert.AreEqual(0, Records("响").Length, "the popped row waits for 确认");
        }

        [Test]
        public void FiveMinuteReminderAndTimedShutdown()
        {
            Start();
            // Setting the private due time to now makes the next Tick treat the five-minute
            // reminder as due.
            typeof(RemindFrm).GetField("m_dt5Remind", Any).SetValue(m_frm, DateTime.Now);
            Tick();
            Assert.AreEqual("【五分钟提醒】", Subject());
            Assert.AreEqual(1, Records("5分钟提醒").Length);

            // The timed shutdown is brought due the same way; afterwards the form is closed or
            // hidden.
            typeof(RemindFrm).GetField("m_dtShutdown", Any).SetValue(m_frm, DateTime.Now);
            Tick();
            Assert.AreEqual(1, Records("定时关机").Length);
            Assert.IsTrue(m_frm.IsDisposed || !m_frm.Visible, "the service closes after ExitWindowsEx");
        }

        [Test]
        public void TrialCheckWritesItsRecordAndRefusesWhenOver()
        {
            // The trial record is .galvorio-win.ini under HOME; any existing file is kept and
            // written back in finally.
            string ini = Path.Combine(Environment.GetEnvironmentVariable("HOME"), ".galvorio-win.ini");
            string saved = File.Exists(ini) ? File.ReadAllText(ini) : null;
            try
            {
                File.Delete(ini);
                Start();
                // ClosingMessageBoxes closes any message box the check shows so the tick cannot
                // block, and returns the texts shown.
                TestEnv.ClosingMessageBoxes(() => Call(m_frm, "timerValidate_Tick", null, EventArgs.Empty));
                StringAssert.Contains("初始时间=" + DateTime.Now.ToShortDateString(), File.ReadAllText(ini), "a first start writes the record");
                Assert.IsTrue(Remind.m_isValidate);

                // A record 2000 days old and not registered makes the check fail, clear
                // m_isValidate and show m_inValidateTip.
                File.WriteAllText(ini, "[王五提醒注册信息]\n是否注册=false\n初始时间=" + DateTime.Now.AddDays(-2000).ToShortDateString() + "\n");
                var shown = TestEnv.ClosingMessageBoxes(() => Call(m_frm, "timerValidate_Tick", null, EventArgs.Empty));
                Assert.IsFalse(Remind.m_isValidate);
                CollectionAssert.Contains(shown, Remind.m_inValidateTip);
            }
            finally
            {
                // m_isValidate is static, so it is set back for the tests that follow.
                Remind.m_isValidate = true;
                if (saved == null) File.Delete(ini); else File.WriteAllText(ini, saved);
            }
        }

        void Send(string text)
        {
            // copyData builds the COPYDATASTRUCT for the text. The struct is copied into unmanaged
            // memory whose address becomes the lParam of a WM_COPYDATA message, the form in which
            // another process would deliver it.
            Remind.COPYDATASTRUCT cds = Remind.copyData(text);
            IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(cds));
            try
            {
                // false because the freshly allocated block holds no earlier structure to release.
                Marshal.StructureToPtr(cds, lParam, false);
                object[] message = { Message.Create(m_frm.Handle, Remind.WM_COPYDATA, IntPtr.Zero, lParam) };
                Call(m_frm, "WndProc", message);
            }
            finally
            {
                // Freed only after WndProc has returned, because the handler reads through lParam.
                Marshal.FreeHGlobal(lParam);
            }
        }

        static T Opened<T>() where T : Form
        {
            // Returns the first open form of type T, or null when none is open.
            foreach (Form form in OpenForms())
                if (form is T) return (T)form;
            return null;
        }

        [Test]
        public void CommandsFromOtherProgramsReachTheirCode()
        {
            Start();
            // Commands are matched on a prefix or the whole text: test previews the text after it,
            // false confirms and hides, true pops up again.
            Send("test预览的内容");
            StringAssert.Contains("预览的内容", Content());
            Send("false");
            Assert.IsFalse(m_frm.Visible, "false confirms");
            Send("true");
            Assert.IsTrue(Popping());

            Send("SystemSet");
            Assert.IsNotNull(Opened<RemindSysSetFrm>());
            // reg followed by a file path opens the mail window to send that file.
            Send("reg" + Remind.m_pathMenology);
            Assert.IsNotNull(Opened<SendMailSelectFrm>(), "a file to send opens the mail window");
            Opened<SendMailSelectFrm>().Dispose();
            string p = Remind.m_paraGalvoRio;
            // Six parts joined by m_paraGalvoRio, shaped like the received-mail text
            // addRemindRecMultiple leaves, open the reply view.
            Send("1" + p + "id" + p + "@r 周报" + p + "正文" + p + "" + p + "0");
            Assert.IsNotNull(Opened<SendMailSelectFrm>(), "a received mail opens in the reply view");
            // Text made of subject:, content:, email:, mobile: and attachPath: parts is kept in
            // m_clipBoardMessage, which is then cleared for later tests.
            Send("subject:题" + p + "content:文" + p + "email:a@galvorio.test" + p + "mobile:" + p + "attachPath:");
            StringAssert.StartsWith("subject:题", Remind.m_clipBoardMessage);
            Remind.m_clipBoardMessage = "";

            TestEnv.KeepingAppConfig(() =>
            {
                // The text after | goes into the CloseRemind and OpenRemind app settings, and
                // OpenRemind keeps a true| prefix.
                Send("AddCloseRemindContent|关好窗");
                Send("AddOpenRemindContent|开窗通风");
                KeyValueConfigurationCollection settings = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings;
                StringAssert.EndsWith("关好窗", settings["CloseRemind"].Value);
                StringAssert.StartsWith("true|", settings["OpenRemind"].Value);
                StringAssert.EndsWith("开窗通风", settings["OpenRemind"].Value);
            });

            AddReminder("新加的", Now(5));
            // reFreshData reloads m_dsRemind from the file, picking up the row just written.
            Send("reFreshData");
            Assert.AreEqual(1, Field<DataSet>(m_frm, "m_dsRemind").Tables["RemindSet"].Select("RemindSetId='新加的'").Length);

            typeof(RemindFrm).GetField("m_dtShutdown", Any).SetValue(m_frm, DateTime.Now.AddMinutes(3));
            // noShutdown moves m_dtShutdown into the past, so the timed shutdown is no longer
            // ahead.
            Send("noShutdown");
            Assert.Less(Field<DateTime>(m_frm, "m_dtShutdown"), DateTime.Now, "the timed shutdown is called off");

            TestEnv.Kill("fastMemo.exe");
            Send("restartFastMemo");
            // restartFastMemo starts fastMemo.exe with text, as WaitRunning reports it, that holds
            // m_paraGalvoRio; the process is ended again afterwards.
            StringAssert.Contains(Remind.m_paraGalvoRio, TestEnv.WaitRunning("fastMemo.exe"));
            TestEnv.Kill("fastMemo.exe");
            // These commands show nothing the test can check here, so it only requires that none
            // throws.
            foreach (string quiet in new[] { "getConfigSecority", "getConfigVoiceType", "getShutdown", "backupDBToEmail", "ImportDBFromEmail" })
                Assert.DoesNotThrow(() => Send(quiet), quiet);
            // ImportDBFromEmail's thread hands its work back to the window's thread.
            for (int i = 0; i < 20; i++) { Application.DoEvents(); Thread.Sleep(50); }
        }

        [Test]
        public void ReceivedMailIsRepliedToItsSender()
        {
            // Only receiving is configured here; sending uses SendMail.Smtp, which is set
            // directly.
            TestEnv.SetRow(Remind.m_pathRemind, "EmailSet", "IsUse", "1", "pop", Servers.MailHost,
                "serverusername", "a@galvorio.test", "pwd", "apass");
            Servers.EmptyMailbox("a@galvorio.test", "apass");
            SendMail.Smtp = Servers.MailHost;
            SendMail.Instance.sendmail("b@galvorio.test", "小陈", "聚餐", new System.Collections.ArrayList(),
                new System.Collections.ArrayList { "a@galvorio.test" }, "周五晚上六点见", new System.Collections.ArrayList());
            Servers.WaitForMail("a@galvorio.test", "apass", 1);
            Remind.Instance.addRemindRecMultiple(SendMail.Instance.receiveEmail());
            Start();
            // Passing the recorded mail text back as a command opens a reply addressed to the
            // sender and containing the received body.
            Send(Remind.m_isReceiveEmail);
            Remind.m_isReceiveEmail = "";
            SendMailSelectFrm reply = Opened<SendMailSelectFrm>();
            Assert.AreEqual("b@galvorio.test", Field<ComboBox>(reply, "cbxToEmailR").Text);
            StringAssert.Contains("周五晚上六点见", Field<RichTextBox>(reply, "rtxtContent").Text);
        }

        [Test]
        public void ChooserRunsTheSystemRowPicked()
        {
            DataSet ds = Data();
            // Two rows share ALT+K; the second is a system row that calls the fast memo and
            // carries the later date.
            ds.Tables["ShortcutKey"].Rows.Add("9", "ALT", "K", "1", "hello", "", "0", "2020-01-01 00:00:00");
            ds.Tables["ShortcutKey"].Rows.Add("9", "ALT", "K", "1", "S.系统快捷键--调用速记本", "S", "0", "2021-01-01 00:00:00");
            Remind.Instance.writeXMLDs(ds, Remind.m_pathRemind);
            Start();
            TestEnv.Kill("fastMemo.exe");
            // shortcutKey does not return while the chooser is open, so a timer on this thread
            // finds the visible chooser and presses 1 to pick its first item.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                RemindShortcutKeyChoiceFrm chooser = Opened<RemindShortcutKeyChoiceFrm>();
                if (chooser == null || !chooser.Visible) return;
                timer.Stop();
                chooser.GetType().GetMethod("lstShortcutKey_KeyDown", Any).Invoke(chooser, new object[] { null, new KeyEventArgs(Keys.D1) });
            };
            timer.Start();
            m_frm.shortcutKey(Data().Tables["ShortcutKey"], "ALT", "K");
            timer.Dispose();
            // fastMemo.exe running shows that the system row, newest by date, was listed first.
            StringAssert.Contains(Remind.m_paraGalvoRio, TestEnv.WaitRunning("fastMemo.exe"), "调用速记本, the latest row, is listed first");
            TestEnv.Kill("fastMemo.exe");
        }

        void HotKey(int id)
        {
            // A hotkey message carrying the id in wParam; id 7 selects the row whose first column
            // is 7, and id 999 toggles a pause.
            object[] message = { Message.Create(m_frm.Handle, 0x312, (IntPtr)id, IntPtr.Zero) };
            Call(m_frm, "WndProc", message);
        }

        [Test]
        public void HotkeyCornerAndShortcutRowsRunTheirText()
        {
            DataSet ds = Data();
            ds.Tables["ShortcutKey"].Rows.Add("7", "ALT", "F7", "1", "热键的文字", "", "0", "2020-01-01 00:00:00");
            ds.Tables["ShortcutKey"].Rows.Add("8", "CTRL", "F8", "1", "角落的文字", "", "0", "2020-01-01 00:00:00");
            // The top-left corner is set to send CTRL+F8, which runs row 8's text.
            DataRow corner = ds.Tables["TriggerCorner"].Select("TriggerCornerType='LT'")[0];
            corner["FunType"] = ((int)TriggerCornerFunType.组合快捷键).ToString();
            corner["IsCtrl"] = "False";
            corner["KeyName1"] = "CTRL";
            corner["KeyName2"] = "F8";
            Remind.Instance.writeXMLDs(ds, Remind.m_pathRemind);
            Start();

            HotKey(7);
            Assert.AreEqual("热键的文字", Clipboard.GetText());
            // Sending 999 pauses every hotkey until it is sent again, so the x set meanwhile stays
            // on the clipboard.
            HotKey(999);
            Clipboard.SetText("x");
            HotKey(7);
            Assert.AreEqual("x", Clipboard.GetText(), "Alt+Esc pauses the hotkeys");
            HotKey(999);
            // Ends any running dialogFrm.exe before the next step.
            TestEnv.Kill("dialogFrm.exe");

            // A key pair that matches one row runs that row's text straight away.
            m_frm.shortcutKey(Data().Tables["ShortcutKey"], "ALT", "F7");
            Assert.AreEqual("热键的文字", Clipboard.GetText());

            // The corner check runs on the window's 500 ms timer.
            Cursor.Position = new System.Drawing.Point(0, 0);
            // Polls up to 20 times at 50 ms, about a second, pumping messages so the window's
            // timer can see the cursor in the corner.
            for (int i = 0; i < 20 && Clipboard.GetText() != "角落的文字"; i++) { Application.DoEvents(); Thread.Sleep(50); }
            Assert.AreEqual("角落的文字", Clipboard.GetText());
            // Moves the cursor out of the corner so it does not trigger again.
            Cursor.Position = new System.Drawing.Point(400, 400);
        }
    }
}
