/*
 * Drives the reminder settings windows, the shortcut-key chooser and the mouse-gesture form, then
 * checks what they write to the executable's app config and to the reminder data at
 * Remind.m_pathRemind. Private controls are read with Field and private handlers are run with
 * Call, so every test depends on the exact member names inside those forms. SetUp runs
 * TestEnv.ResetConfig before each test, and tests that save into the app config do their work
 * inside TestEnv.KeepingAppConfig. Modal dialogs go through Showing, whose timer acts on the form
 * once ShowDialog's message loop is running.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using galvorio.Common;
using galvorio.Win;
using NUnit.Framework;

namespace galvorio.Tests
{
    public class SettingsTests
    {
        /// <summary>
        /// Matches public and private instance members, so Field and Call can reach controls and
        /// event handlers that the forms keep private.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        [SetUp]
        public void SetUp()
        {
            TestEnv.ResetConfig();
        }

        /// <summary>
        /// Reads an instance field by name and casts it. A misspelt or renamed field makes GetField
        /// return null, so the test throws NullReferenceException on this line rather than failing
        /// an assertion.
        /// </summary>
        static T Field<T>(object owner, string name) { return (T)owner.GetType().GetField(name, Any).GetValue(owner); }
        /// <summary>
        /// Invokes an instance method by name, even a private one. Event handlers are passed the
        /// (sender, EventArgs) pair they declare, and any exception they raise arrives wrapped in
        /// TargetInvocationException.
        /// </summary>
        static void Call(object owner, string method, params object[] args) { owner.GetType().GetMethod(method, Any).Invoke(owner, args); }
        /// <summary>
        /// Every call goes back to readXml on m_pathRemind, so an assertion sees the data as it
        /// stands at that moment rather than a DataSet the test kept from earlier.
        /// </summary>
        static DataSet Data() { return Remind.Instance.readXml(Remind.m_pathRemind); }

        [Test]
        public void SystemSettingsSavedAreLoadedAgain()
        {
            // An empty file is enough here, because the test only checks that this path survives a
            // save and a reload.
            string song = Path.Combine(TestEnv.PathOf("Config"), "铃声.mp3");
            File.WriteAllText(song, "");
            TestEnv.KeepingAppConfig(() =>
            {
                using (RemindSysSetFrm form = new RemindSysSetFrm())
                {
                    // The form is shown before any control is set, so its load logic runs first
                    // and cannot overwrite the values assigned below.
                    form.Show();
                    Field<CheckBox>(form, "chkCloseRemind").Checked = true;
                    Field<TextBox>(form, "txtCloseRemind").Text = "下班关电脑";
                    Field<CheckBox>(form, "chkForceClose").Checked = true;
                    Field<TextBox>(form, "txtForceClose").Text = "22:45";
                    Field<NumericUpDown>(form, "nudSynPeriod").Value = 12;
                    Field<TextBox>(form, "txtWhoRemind").Text = "小云";
                    Field<ComboBox>(form, "cbxVoiceType").SelectedIndex = 2;
                    Field<ComboBox>(form, "cbxDelay").Text = "短";
                    Field<NumericUpDown>(form, "nudVolume").Value = 40;
                    Field<CheckBox>(form, "chk6").Checked = true;
                    Field<CheckBox>(form, "chk1").Checked = false;
                    Field<CheckBox>(form, "chkPlaySong").Checked = true;
                    Field<TextBox>(form, "txtSongPath").Text = song;
                    Field<NumericUpDown>(form, "nudPlayTimes").Value = 7;
                    Field<CheckBox>(form, "chkIsNeedColorTip").Checked = false;
                    // Saving goes through the toolbar button's click, the same path a user takes.
                    // The using block then disposes the form, so the second instance below can
                    // only get these values back from storage.
                    Field<ToolStripButton>(form, "btnConfrim").PerformClick();
                }
                // Checks the stored formats directly. ForceClose joins the checkbox state and the
                // time as "true|22:45", and Volume holds the number as text.
                KeyValueConfigurationCollection settings = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings;
                Assert.AreEqual("true|22:45", settings["ForceClose"].Value);
                Assert.AreEqual("40", settings["Volume"].Value);
                // Working days are stored as DayOfWeek names in the WorkDate table. By these two
                // assertions, chk6 is saved as Saturday and chk1 as Monday.
                CollectionAssert.Contains(Days(), DayOfWeek.Saturday.ToString(), "Saturday is written as RemindFrm looks for it");
                CollectionAssert.DoesNotContain(Days(), "Monday");

                // A fresh instance has to load every value saved above, including the combo box
                // index, the delay text and the song path.
                using (RemindSysSetFrm form = new RemindSysSetFrm())
                {
                    form.Show();
                    Assert.IsTrue(Field<CheckBox>(form, "chkCloseRemind").Checked);
                    Assert.AreEqual("下班关电脑", Field<TextBox>(form, "txtCloseRemind").Text);
                    Assert.AreEqual("22:45", Field<TextBox>(form, "txtForceClose").Text);
                    Assert.AreEqual(12, Field<NumericUpDown>(form, "nudSynPeriod").Value);
                    Assert.AreEqual("小云", Field<TextBox>(form, "txtWhoRemind").Text);
                    Assert.AreEqual(2, Field<ComboBox>(form, "cbxVoiceType").SelectedIndex);
                    Assert.AreEqual("短", Field<ComboBox>(form, "cbxDelay").Text);
                    Assert.AreEqual(40, Field<NumericUpDown>(form, "nudVolume").Value);
                    Assert.IsTrue(Field<CheckBox>(form, "chk6").Checked);
                    Assert.IsFalse(Field<CheckBox>(form, "chk1").Checked);
                    Assert.IsTrue(Field<CheckBox>(form, "chkPlaySong").Checked);
                    Assert.AreEqual(song, Field<TextBox>(form, "txtSongPath").Text);
                    Assert.AreEqual(7, Field<NumericUpDown>(form, "nudPlayTimes").Value);
                    Assert.IsFalse(Field<CheckBox>(form, "chkIsNeedColorTip").Checked);

                    // Clears every day and the timed shutdown, then saves. The assertions below
                    // expect the Saturday row and "true|22:45" to remain, so a refused save must
                    // leave both the WorkDate table and the app config untouched.
                    Field<CheckBox>(form, "chkForceClose").Checked = false;
                    foreach (string day in new[] { "chk1", "chk2", "chk3", "chk4", "chk5", "chk6", "chk7" })
                        Field<CheckBox>(form, day).Checked = false;
                    Field<ToolStripButton>(form, "btnConfrim").PerformClick();
                    CollectionAssert.Contains(Days(), DayOfWeek.Saturday.ToString(), "no working day at all is refused without timed shutdown too");
                    Assert.AreEqual("true|22:45", ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).AppSettings.Settings["ForceClose"].Value);
                }
            });
        }

        [Test]
        public void DialogSavesOutliveALaterSaveAndTheirTipsGo()
        {
            TestEnv.KeepingAppConfig(() =>
            {
                // Both windows stay open together, so the settings form saves after the password
                // has changed. That save must not put back the isPChange value the form read when
                // it opened.
                using (RemindSysSetFrm form = new RemindSysSetFrm())
                using (SetPasswordFrm password = new SetPasswordFrm())
                {
                    form.Show();
                    password.Show();
                    // The first click has entries that do not match and the second has entries
                    // that match. Each click leaves a tip, and the final assertion expects both
                    // tips to be gone, with the title back to "设置密码".
                    Field<TextBox>(password, "txtNew").Text = "新密码";
                    Field<TextBox>(password, "txtConfirm").Text = "别的";
                    Field<Button>(password, "btnSave").PerformClick();
                    Field<TextBox>(password, "txtConfirm").Text = "新密码";
                    Field<Button>(password, "btnSave").PerformClick();
                    Field<ToolStripButton>(form, "btnConfrim").PerformClick();
                    Assert.AreEqual("1", Data().Tables["CommonInfo"].Rows[0]["isPChange"], "the password set after the window opened stays");
                    // Pumps messages for 3.5 seconds in 50 ms steps so the password form's
                    // WinForms timers can fire. Those timers run on this thread's message loop, so
                    // a bare Sleep would block them.
                    for (DateTime end = DateTime.Now.AddSeconds(3.5); DateTime.Now < end; System.Threading.Thread.Sleep(50))
                        Application.DoEvents();
                    Assert.AreEqual("设置密码", password.Text, "the tip before the last goes too");
                }
            });
        }

        /// <summary>
        /// Collects the Day column of every WorkDate row as a string, for example "Saturday" after
        /// chk6 was saved, so CollectionAssert can test membership.
        /// </summary>
        static ArrayList Days()
        {
            ArrayList days = new ArrayList();
            foreach (DataRow row in Data().Tables["WorkDate"].Rows) days.Add(row["Day"].ToString());
            return days;
        }

        [Test]
        public void BackupToAFileNeedsThePasswordAndRestores()
        {
            // One .RD path serves as both the export target and the import source, and it is
            // handed to the handlers through TestEnv.ChoosingFile.
            string rd = Path.Combine(TestEnv.PathOf("Config"), "备份.RD");
            TestEnv.KeepingAppConfig(() =>
            {
                using (RemindSysSetFrm form = new RemindSysSetFrm())
                {
                    form.Show();
                    // Runs the export handler directly with a null sender. While no password has
                    // been set, no file may appear.
                    TestEnv.ChoosingFile(rd, () => Call(form, "btnSaveDB_Click", null, EventArgs.Empty));
                    Assert.IsFalse(File.Exists(rd), "no backup before a password is set");

                    using (SetPasswordFrm password = new SetPasswordFrm())
                    {
                        password.Show();
                        Field<TextBox>(password, "txtNew").Text = "新密码";
                        Field<TextBox>(password, "txtConfirm").Text = "新密码";
                        Field<Button>(password, "btnSave").PerformClick();
                    }
                    Assert.AreEqual("1", Data().Tables["CommonInfo"].Rows[0]["isPChange"]);
                    // WeatherCity works as a marker. It is "杭州" when the backup is taken and is
                    // changed to "广州" afterwards, so reading "杭州" after the import shows that the
                    // import replaced the live data.
                    TestEnv.SetRow(Remind.m_pathRemind, "CommonInfo", "WeatherCity", "杭州");
                    TestEnv.ChoosingFile(rd, () => Call(form, "btnSaveDB_Click", null, EventArgs.Empty));
                    Assert.IsTrue(File.Exists(rd));

                    TestEnv.SetRow(Remind.m_pathRemind, "CommonInfo", "WeatherCity", "广州");
                    TestEnv.ChoosingFile(rd, () => Call(form, "btnImportDB_Click", null, EventArgs.Empty));
                    Assert.AreEqual("杭州", Data().Tables["CommonInfo"].Rows[0]["WeatherCity"]);
                }
            });
            // Runs after the KeepingAppConfig block has returned and ends any dialogFrm.exe
            // process through TestEnv.Kill before the next test starts.
            TestEnv.Kill("dialogFrm.exe");
        }

        [Test]
        public void ChooserListsOneKeysRowsAndRunsTheChosen()
        {
            // Four rows are added: two rows of KeyId 5 with "1" in the fourth column, one with
            // "0", and one row of KeyId 6. Only the two "1" rows of KeyId 5 may be listed.
            DataSet ds = Data();
            DataTable keys = ds.Tables["ShortcutKey"];
            keys.Rows.Add("5", "ALT", "Q", "1", "一段文字", "", "0", "2020-01-01 00:00:00");
            keys.Rows.Add("5", "ALT", "Q", "1", "S.系统快捷键--10分钟后关机", "S", "0", "2021-01-01 00:00:00");
            keys.Rows.Add("5", "ALT", "Q", "0", "停用的", "", "0", "2022-01-01 00:00:00");
            keys.Rows.Add("6", "ALT", "W", "1", "别的键", "", "0", "2022-01-01 00:00:00");

            DateTime shutdown = DateTime.MinValue;
            RemindShortcutKeyChoiceFrm chooser = new RemindShortcutKeyChoiceFrm();
            // The DataSet is passed in directly, so these rows never have to be written to disk.
            // The param string picks KeyId 5.
            chooser.SetParam("KeyId=5;", ds);
            chooser.OnDtShunDown += dt => shutdown = dt;
            ListBox list = Field<ListBox>(chooser, "lstShortcutKey");
            // Items are numbered from 1 in display order, newest date first. The 2021 row is
            // therefore "1. …" and the 2020 row is "2. …".
            Assert.AreEqual(new[] { "1. S.系统快捷键--10分钟后关机", "2. 一段文字" }, new[] { list.Items[0], list.Items[1] }, "the KeyId's rows in use, latest first");
            Assert.AreEqual(2, list.Items.Count);
            object tagWhileShown = null;
            // Inside the modal loop, Tag must read "Open" and pressing D1 picks item 1. That row's
            // Do text names a shutdown in ten minutes, so OnDtShunDown must report a time about
            // ten minutes from now, checked to within one minute.
            DialogResult result = Showing(chooser, () => { tagWhileShown = chooser.Tag; Press(chooser, Keys.D1); });
            Assert.AreEqual("Open", tagWhileShown);
            Assert.AreEqual(DialogResult.OK, result);
            Assert.AreEqual("S.系统快捷键--10分钟后关机", chooser.m_drv["Do"]);
            Assert.That(shutdown, Is.EqualTo(DateTime.Now.AddMinutes(10)).Within(TimeSpan.FromMinutes(1)));
            TestEnv.Kill("dialogFrm.exe");

            // A fresh chooser on the same data. Escape must close it with DialogResult.No and
            // leave m_drv null, which tells a cancel apart from a choice.
            chooser = new RemindShortcutKeyChoiceFrm();
            chooser.SetParam("KeyId=5;", ds);
            Assert.AreEqual(DialogResult.No, Showing(chooser, () => Press(chooser, Keys.Escape)), "cancelled");
            Assert.IsNull(chooser.m_drv);
        }

        static void Press(RemindShortcutKeyChoiceFrm chooser, Keys key)
        {
            // Calls the list's KeyDown handler directly with the list as sender, so the result
            // does not depend on which window has keyboard focus.
            Call(chooser, "lstShortcutKey_KeyDown", Field<ListBox>(chooser, "lstShortcutKey"), new KeyEventArgs(key));
        }

        static DialogResult Showing(Form form, Action whileShown)
        {
            // A WinForms Timer ticks on the UI thread, which lets whileShown work on the form from
            // the same thread while ShowDialog blocks. The tick stops the timer first so the
            // action runs only once. The action has to close the form, because ShowDialog returns
            // only then.
            Timer timer = new Timer();
            timer.Interval = 100;
            timer.Tick += delegate { timer.Stop(); whileShown(); };
            timer.Start();
            DialogResult result = form.ShowDialog();
            timer.Dispose();
            return result;
        }

        [Test]
        public void EachStrokeRunsItsConfiguredGesture()
        {
            // Sets six gesture rows to a combined key, ALT+F1 through ALT+F6 in direction order,
            // so the key name reported later shows which row a stroke was matched to.
            DataSet ds = Data();
            string[] directions = { "Right", "Left", "Up", "Down", "DownRight", "RightDown" };
            for (int i = 0; i < directions.Length; i++)
            {
                DataRow row = ds.Tables["MouseGesture"].Select("MouseGestureType='" + directions[i] + "'")[0];
                row["FunType"] = ((int)TriggerCornerFunType.组合快捷键).ToString();
                row["KeyName1"] = "ALT";
                row["KeyName2"] = "F" + (i + 1);
            }
            Remind.Instance.writeXMLDs(ds, Remind.m_pathRemind);
            // Stroke i draws directions[i]. Screen y grows downward, so going from (100,200) to
            // (100,100) is Up. Middle points such as 102 or 98 put a small drift into the straight
            // strokes, and the last two strokes turn a corner after three points.
            Point[][] strokes =
            {
                new[] { new Point(100, 100), new Point(150, 102), new Point(200, 100) },
                new[] { new Point(200, 100), new Point(150, 98), new Point(100, 100) },
                new[] { new Point(100, 200), new Point(102, 150), new Point(100, 100) },
                new[] { new Point(100, 100), new Point(98, 150), new Point(100, 200) },
                new[] { new Point(100, 100), new Point(100, 150), new Point(100, 200), new Point(150, 200), new Point(200, 200) },
                new[] { new Point(100, 100), new Point(150, 100), new Point(200, 100), new Point(200, 150), new Point(200, 200) },
            };
            for (int i = 0; i < strokes.Length; i++)
            {
                string ran = null;
                // Each stroke gets a fresh form: the Load handler is run by hand, the dots are put
                // into m_alDot, and then timer2_Tick runs. By then OnShortKeyHandle must have
                // received the second key name, for example "F3" for Up.
                using (MouseGestureForm form = new MouseGestureForm(IntPtr.Zero))
                {
                    form.OnShortKeyHandle += (table, key1, key2) => ran = key2;
                    Call(form, "ScreenForm_Load", null, EventArgs.Empty);
                    form.GetType().GetField("m_alDot", Any).SetValue(form, new ArrayList(strokes[i]));
                    Call(form, "timer2_Tick", null, EventArgs.Empty);
                }
                Assert.AreEqual("F" + (i + 1), ran, directions[i]);
            }

            // Gives the Right row a FunType that is no known value. The drawing tick must then not
            // throw, and the panel must read "无效动作".
            ds.Tables["MouseGesture"].Select("MouseGestureType='Right'")[0]["FunType"] = "无此功能";
            Remind.Instance.writeXMLDs(ds, Remind.m_pathRemind);
            using (MouseGestureForm form = new MouseGestureForm(IntPtr.Zero))
            {
                Call(form, "ScreenForm_Load", null, EventArgs.Empty);
                form.GetType().GetField("m_alDot", Any).SetValue(form, new ArrayList(new[] { new Point(100, 100), new Point(130, 101), new Point(160, 102), new Point(200, 100) }));
                Assert.DoesNotThrow(() => Call(form, "timerTick_Tick", null, EventArgs.Empty), "a row that names no action shows while drawing");
                Assert.AreEqual("无效动作", Field<galvorio.business.TransparentPanel>(form, "transparentPanel1").TextValue);
            }
        }

        [Test]
        public void CornerAndGestureSettingsAreWhatRemindFrmReads()
        {
            // Counts OnSaveSuccess from both settings forms. A total of 2 shows that each save
            // reported success.
            int saved = 0;
            using (TriggerCornerFrm form = new TriggerCornerFrm())
            {
                form.OnSaveSuccess += () => saved++;
                form.Show();
                // Corner LT is set to the combined key ALT+F5 with no control key required.
                // SelectedValue takes the enum's number as text.
                Field<ComboBox>(form, "cbxLTSel").SelectedValue = ((int)TriggerCornerFunType.组合快捷键).ToString();
                Field<ComboBox>(form, "cbxLT1").Text = "ALT";
                Field<ComboBox>(form, "cbxLT2").Text = "F5";
                Field<CheckBox>(form, "chkLTIsNeedControlKey").Checked = false;
                Field<ToolStripButton>(form, "btnSave").PerformClick();
            }
            using (MouseGestureFrmSet form = new MouseGestureFrmSet())
            {
                form.OnSaveSuccess += () => saved++;
                form.Show();
                // The Right gesture is given 任务管理器. The row is looked up below as 'right', which
                // DataTable.Select still finds because a DataTable compares strings without case
                // by default.
                Field<ComboBox>(form, "cbxRight").SelectedValue = ((int)TriggerCornerFunType.任务管理器).ToString();
                Field<ToolStripButton>(form, "btnSave").PerformClick();
            }
            Assert.AreEqual(2, saved);
            DataRow corner = Data().Tables["TriggerCorner"].Select("TriggerCornerType='LT'")[0];
            // FunType holds the enum's numeric text, and Enum.Parse accepts that form as well as
            // the member name.
            Assert.AreEqual(TriggerCornerFunType.组合快捷键, (TriggerCornerFunType)Enum.Parse(typeof(TriggerCornerFunType), corner["FunType"].ToString()));
            Assert.AreEqual("F5", corner["KeyName2"]);
            Assert.IsFalse(Convert.ToBoolean(corner["IsCtrl"]));
            DataRow gesture = Data().Tables["MouseGesture"].Select("MouseGestureType='right'")[0];
            Assert.AreEqual(TriggerCornerFunType.任务管理器, (TriggerCornerFunType)Enum.Parse(typeof(TriggerCornerFunType), gesture["FunType"].ToString()));
        }
    }
}
