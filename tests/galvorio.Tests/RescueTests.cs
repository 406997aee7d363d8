/*
 * Exercises the rescue form against a scratch Config folder beside the test binaries, where Remind
 * has a live file and a backup but Menology has only a live file. Each test shows the form and
 * checks which backups it has copied over the live files, the caption its one button moves through
 * as it is clicked, and whether a RemindService.exe process is running. The service is a copy of
 * dialogFrm.exe under that name, found by TestEnv's scan of process command lines.
 */
using System.IO;
using System.Windows.Forms;
using NUnit.Framework;

namespace galvorio.Tests
{
    public class RescueTests
    {
        /// <summary>
        /// The Config folder under the startup path, wiped and refilled before every test.
        /// </summary>
        string m_config;

        [SetUp]
        public void SetUp()
        {
            m_config = TestEnv.PathOf("Config");
            // The recursive delete comes first so that files an earlier test left behind, such as
            // the MenologyBackup.config written in the button test, cannot change what the form
            // finds.
            if (Directory.Exists(m_config)) Directory.Delete(m_config, true);
            Directory.CreateDirectory(m_config);
            // Remind gets a backup but Menology does not, so opening the form can be shown to
            // restore only the backups that exist.
            File.WriteAllText(Path.Combine(m_config, "Remind.config"), "live remind");
            File.WriteAllText(Path.Combine(m_config, "RemindBackup.config"), "backup remind");
            File.WriteAllText(Path.Combine(m_config, "Menology.config"), "live menology");
        }

        /// <summary>
        /// Looks the button up by control name among the form's top-level controls; the cast throws
        /// if the control is missing or is not a Button.
        /// </summary>
        static Button Button(Form form) { return (Button)form.Controls["btnRescue"]; }

        [Test]
        public void OpeningStopsTheServiceAndRestoresTheBackupsThatExist()
        {
            string service = TestEnv.PathOf("RemindService.exe");
            // A copy of dialogFrm.exe under the service's name gives a process whose command line
            // names RemindService.exe, which is what TestEnv matches on.
            File.Copy(TestEnv.PathOf("dialogFrm.exe"), service, true);
            // Started through a shell that exits, so the service is not a child of the tests.
            System.Diagnostics.Process.Start("sh", "-c \"mono '" + service + "' remindTime:60 &\"");
            // WaitRunning polls for up to five seconds by default and returns null if the process
            // never appears.
            Assert.IsNotNull(TestEnv.WaitRunning("RemindService.exe"));
            using (rescue.Form1 form = new rescue.Form1())
            {
                form.Show();
                // By the time Show returns, the Remind backup text has replaced the live text,
                // while Menology has no backup and keeps its own.
                Assert.AreEqual("backup remind", File.ReadAllText(Path.Combine(m_config, "Remind.config")));
                Assert.AreEqual("live menology", File.ReadAllText(Path.Combine(m_config, "Menology.config")));
                Assert.AreEqual("复原系统", Button(form).Text);
            }
            // The short pause gives the stopped process time to leave the process list before it
            // is checked.
            System.Threading.Thread.Sleep(300);
            Assert.IsEmpty(TestEnv.Running("RemindService.exe"), "the service is stopped first");
            File.Delete(service);
        }

        [Test]
        public void ButtonRestoresThenStartsTheServiceThenCloses()
        {
            string service = TestEnv.PathOf("RemindService.exe");
            File.Copy(TestEnv.PathOf("dialogFrm.exe"), service, true);
            // The finally block kills the started service and deletes the copy even when an
            // assertion fails partway through.
            try
            {
                using (rescue.Form1 form = new rescue.Form1())
                {
                    form.Show();
                    // The Menology backup is written after Show, so only the first click, and not
                    // the opening of the form, can have copied it.
                    File.WriteAllText(Path.Combine(m_config, "MenologyBackup.config"), "backup menology");
                    Button(form).PerformClick();
                    Assert.AreEqual("backup menology", File.ReadAllText(Path.Combine(m_config, "Menology.config")));
                    Assert.AreEqual("启动云子守护", Button(form).Text);

                    // The second click starts the service, and its message box would block the
                    // click. ClosingMessageBoxes closes each box and collects its text, and
                    // exactly one box is expected.
                    var shown = TestEnv.ClosingMessageBoxes(() => Button(form).PerformClick());
                    Assert.AreEqual(new[] { "启动成功" }, shown);
                    Assert.IsNotNull(TestEnv.WaitRunning("RemindService.exe"));
                    Assert.AreEqual("关闭", Button(form).Text);

                    Button(form).PerformClick();
                    // The third click closes the form; the test passes whether the form ends up
                    // disposed or only hidden.
                    Assert.IsTrue(form.IsDisposed || !form.Visible);
                }
            }
            finally
            {
                TestEnv.Kill("RemindService.exe");
                File.Delete(service);
            }
        }

        [Test]
        public void StartKeepsTheCaptionWhenTheServiceIsAbsent()
        {
            // No RemindService.exe is copied here, and the other tests delete theirs, so the start
            // click should leave the second caption in place instead of moving on.
            using (rescue.Form1 form = new rescue.Form1())
            {
                form.Show();
                Button(form).PerformClick();
                Button(form).PerformClick();
                Assert.AreEqual("启动云子守护", Button(form).Text);
            }
        }
    }
}
