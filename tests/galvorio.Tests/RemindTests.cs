/*
 * Tests the Remind class's file, process and message helpers against a Config folder that is
 * deleted and recreated empty before every test. They cover the XML round trip of the reminder
 * data, single record appends, the stored start time, the rescue backup and restore, starting and
 * killing helper programs by name, self-closing questions and title tips, the WM_COPYDATA payload,
 * and reading a text file into rows.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using galvorio.Common;
using NUnit.Framework;

namespace galvorio.Tests
{
    public class RemindTests
    {
        string m_config;

        [SetUp]
        public void SetUp()
        {
            m_config = TestEnv.PathOf("Config");
            // Deleting and recreating the folder means each test starts with no config files at
            // all.
            if (Directory.Exists(m_config)) Directory.Delete(m_config, true);
            Directory.CreateDirectory(m_config);
        }

        static DataSet RemindData()
        {
            // RemindRec is given 11 columns and no rows, to check that an empty table still comes
            // back from the file with its columns.
            DataSet ds = new DataSet("NewDataSet");
            DataTable rec = ds.Tables.Add("RemindRec");
            foreach (string column in new[] { "RemindRecId", "RemindSetId", "RemindTime", "IsConfirm", "IsEmail", "RemindSub", "RemindContent", "IsHide", "IsAttachment", "AttachmentPath", "isHtml" })
                rec.Columns.Add(column);
            DataTable info = ds.Tables.Add("CommonInfo");
            info.Columns.Add("WeatherCity");
            info.Rows.Add("北京");
            return ds;
        }

        [Test]
        public void XmlRoundTripKeepsEmptyAndOtherTables()
        {
            Remind.Instance.writeXMLDs(RemindData(), Remind.m_pathRemind);
            DataSet read = Remind.Instance.readXml(Remind.m_pathRemind);
            Assert.IsNotNull(read.Tables["RemindRec"], "an empty table survives");
            Assert.AreEqual(11, read.Tables["RemindRec"].Columns.Count);
            Assert.AreEqual("北京", read.Tables["CommonInfo"].Rows[0]["WeatherCity"]);
            // An absent file reads as a DataSet with no tables, not as an error.
            Assert.AreEqual(0, Remind.Instance.readXml(Path.Combine(m_config, "absent.config")).Tables.Count, "an absent file reads as an empty DataSet");
        }

        [Test]
        public void AddRemindRecSingleWritesOneRow()
        {
            Remind.Instance.writeXMLDs(RemindData(), Remind.m_pathRemind);
            // The time is taken before and after the call and compared at minute precision, so a
            // minute boundary during the call does not fail the test.
            string before = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            Remind.Instance.addRemindRecSingle("开机时间", "系统开机.", "1", "0", "0", "");
            DataTable rec = Remind.Instance.readXml(Remind.m_pathRemind).Tables["RemindRec"];
            Assert.AreEqual(1, rec.Rows.Count);
            DataRow row = rec.Rows[0];
            Assert.AreEqual("开机时间", row["RemindSub"]);
            Assert.AreEqual("系统开机.", row["RemindContent"]);
            Assert.AreEqual("1", row["IsConfirm"]);
            Assert.AreEqual("0", row["IsEmail"]);
            Assert.AreEqual("0", row["IsHide"]);
            Assert.AreEqual("0", row["IsAttachment"]);
            Assert.That(row["RemindTime"], Is.EqualTo(before).Or.EqualTo(DateTime.Now.ToString("yyyy-MM-dd HH:mm")));
            Guid id;
            Assert.IsTrue(Guid.TryParse(row["RemindRecId"].ToString(), out id));
            // Appending a record must keep the other tables in the file.
            Assert.AreEqual(1, Remind.Instance.readXml(Remind.m_pathRemind).Tables["CommonInfo"].Rows.Count, "the other tables stay");
        }

        [Test]
        public void AppStartTimeSurvivesANewInstance()
        {
            // 2000-01-01 is the value returned when no start time has been stored.
            Assert.AreEqual(new DateTime(2000, 1, 1), new Remind().AppStartTime, "never set: a first start");
            DateTime boot = new DateTime(2026, 12, 14, 8, 30, 15);
            Remind.Instance.AppStartTime = boot;
            // A new instance reads the time back, so the value is stored outside the object.
            Assert.AreEqual(boot, new Remind().AppStartTime);
        }

        [Test]
        public void RescueRestoresWhatRescueBackupWrote()
        {
            Remind.Instance.writeXMLDs(RemindData(), Remind.m_pathRemind);
            File.WriteAllText(Remind.m_pathMenology, "memo");
            string saved = File.ReadAllText(Remind.m_pathRemind);
            // The backup copies both files as they are now; both are then overwritten so the
            // restore can be told apart from the originals.
            Remind.Instance.rescueBackup();
            File.WriteAllText(Remind.m_pathRemind, "broken");
            File.WriteAllText(Remind.m_pathMenology, "broken");
            // Showing the rescue form is enough to restore both files from the backup.
            using (rescue.Form1 form = new rescue.Form1())
                form.Show();
            Assert.AreEqual(saved, File.ReadAllText(Remind.m_pathRemind));
            Assert.AreEqual("memo", File.ReadAllText(Remind.m_pathMenology));
        }

        [Test]
        public void ProgramsAreFoundAndKilledByName()
        {
            Assert.IsFalse(Remind.Instance.IsServiceRun("dialogFrm.exe"));
            Remind.Instance.showMessage("两个 词", 30);
            // The helper is started with the title and message joined after ",GalvoRio," and the
            // timeout as "remindTime:30", which the command line shows.
            StringAssert.EndsWith("dialogFrm.exe ,GalvoRio,云子守护两个 词 remindTime:30 ", TestEnv.WaitRunning("dialogFrm.exe"));
            Assert.IsTrue(Remind.Instance.IsServiceRun("dialogFrm.exe"));
            Assert.IsTrue(Remind.Instance.IsRun(Remind.Instance.m_dialogFrm));
            Assert.IsTrue(galvorio.Common.Common.Instance.IsRun(Remind.Instance.m_dialogFrm));
            Assert.IsFalse(Remind.Instance.IsServiceRun("RemindSet.exe"));
            Remind.Instance.delProcess("dialogFrm.exe");
            // Gives the killed process time to exit before the next check.
            Thread.Sleep(300);
            Assert.IsFalse(Remind.Instance.IsServiceRun("dialogFrm.exe"));
        }

        [Test]
        public void AutoClosingQuestionAnswersNo()
        {
            Stopwatch watch = Stopwatch.StartNew();
            Assert.IsFalse(Remind.Instance.showMessageQuestionLocalAutoClose("是否继续?", Remind.m_name, 1));
            // A one-second timeout must answer No after at least about one second, with room for a
            // slow machine.
            Assert.That(watch.ElapsedMilliseconds, Is.InRange(900, 5000));
        }

        [Test]
        public void TimerTipShowsInTheTitleThenGoes()
        {
            using (Form owner = new Form())
            {
                owner.Text = "速记本";
                owner.Show();
                Remind.Instance.setTimerTip(owner, "保存成功", 1);
                StringAssert.Contains("保存成功", owner.Text);
                Stopwatch watch = Stopwatch.StartNew();
                // The tip goes away on a timer, so messages must be pumped; the wait gives up
                // after three seconds.
                while (owner.Text != "速记本" && watch.ElapsedMilliseconds < 3000)
                    Application.DoEvents();
                Assert.AreEqual("速记本", owner.Text);
            }
        }

        [Test]
        public void CopyDataReadsBackAsRemindFrmReadsIt()
        {
            Remind.COPYDATASTRUCT sent = Remind.copyData("reFreshData");
            IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(sent));
            try
            {
                Marshal.StructureToPtr(sent, lParam, false);
                Message message = Message.Create(IntPtr.Zero, Remind.WM_COPYDATA, IntPtr.Zero, lParam);
                // Reads the structure back the way a receiving window reads lParam.
                Remind.COPYDATASTRUCT read = (Remind.COPYDATASTRUCT)message.GetLParam(typeof(Remind.COPYDATASTRUCT));
                Assert.AreEqual("reFreshData", read.lpData);
                // "reFreshData" has 11 characters, so cbData is 12, counting the terminating null.
                Assert.AreEqual("reFreshData".Length + 1, read.cbData);
            }
            finally
            {
                Marshal.FreeHGlobal(lParam);
            }
        }

        [Test]
        public void ReadTxtFileGivesOneRowPerLine()
        {
            string file = Path.Combine(m_config, "Delete.txt");
            // The file does not exist yet, which gives a table with no rows.
            Assert.AreEqual(0, Remind.Instance.ReadTxtFile(file).Rows.Count);
            File.WriteAllLines(file, new[] { "D:\\a\\b.txt", "", "D:\\c.txt" });
            DataTable dt = Remind.Instance.ReadTxtFile(file);
            // The empty middle line is skipped, so three lines give two rows, and the second row
            // is the third line.
            Assert.AreEqual(2, dt.Rows.Count);
            Assert.AreEqual("D:\\c.txt", dt.Rows[1]["FullName"]);
        }
    }
}
