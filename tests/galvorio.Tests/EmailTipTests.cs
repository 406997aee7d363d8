/*
 * Checks the program behind EmailTip.Form1 by driving it the way Windows would. A WinForms timer
 * on the test thread polls the open forms while the program's own message loop runs, reads the
 * private m_message field by reflection, and ends that loop with Application.ExitThread.
 * WM_COPYDATA messages are built in unmanaged memory and handed straight to the protected WndProc.
 * Double-clicks on the tray icon are checked by which helper program they start, found through the
 * TestEnv helpers.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using NUnit.Framework;

namespace galvorio.Tests
{
    public class EmailTipTests
    {
        /// <summary>
        /// Static is included because the same flags are used to find the entry point's type
        /// members as well as instance handlers.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        static string MessageOf(EmailTip.Form1 form)
        {
            return (string)typeof(EmailTip.Form1).GetField("m_message", Any).GetValue(form);
        }

        [Test]
        public void MainHandsTheFormTheMessageWithItsSpacesBack()
        {
            // The marker is the program's own separator, so the arguments look like the ones it is
            // normally started with.
            string marker = EmailTip.Form1.m_paraGalvoRio;
            // The expected message shows the second argument joined to the first by a space, and
            // the "&nbsp" with the separator after it turned into a single space.
            string[] args = { "1" + marker + "id" + marker + "a&nbsp" + marker + "subject", "more" };
            string seen = null;
            Timer timer = new Timer();
            timer.Interval = 50;
            // Tick runs on this thread inside the program's message loop, so it can read the form
            // and then end that loop, which lets the Invoke below return.
            timer.Tick += delegate
            {
                foreach (Form form in Application.OpenForms)
                    if (form is EmailTip.Form1) seen = MessageOf((EmailTip.Form1)form);
                if (seen != null) Application.ExitThread();
            };
            timer.Start();
            // Main runs its message loop here and blocks until the timer calls ExitThread.
            typeof(EmailTip.Form1).Assembly.EntryPoint.Invoke(null, new object[] { args });
            timer.Dispose();
            Assert.AreEqual("1" + marker + "id" + marker + "a subject more", seen);
        }

        [Test]
        public void CopyDataStartingWith2SetsTheMessage()
        {
            using (EmailTip.Form1 form = new EmailTip.Form1("1 first"))
            {
                // A message that does not start with "2" leaves the message unchanged.
                Send(form, "x other");
                Assert.AreEqual("1 first", MessageOf(form));
                Send(form, "2 from a second copy");
                // Only the leading "2" is kept, not the rest of the sent text.
                Assert.AreEqual("2", MessageOf(form));
            }
        }

        static void Send(Form form, string text)
        {
            EmailTip.Form1.COPYDATASTRUCT cds;
            cds.dwData = (IntPtr)100;
            cds.lpData = text;
            // The byte count uses the same Default encoding the string is marshalled with, plus
            // one for the terminating null: for "2 from a second copy" that is 20 + 1.
            cds.cbData = System.Text.Encoding.Default.GetBytes(text).Length + 1;
            IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(cds));
            try
            {
                // The block is freshly allocated, so there is nothing old to delete.
                Marshal.StructureToPtr(cds, lParam, false);
                Message message = Message.Create(form.Handle, EmailTip.Form1.WM_COPYDATA, IntPtr.Zero, lParam);
                object[] parameters = { message };
                // Calling WndProc directly handles the message synchronously, without a real
                // SendMessage to the window.
                typeof(EmailTip.Form1).GetMethod("WndProc", Any).Invoke(form, parameters);
            }
            finally
            {
                Marshal.FreeHGlobal(lParam);
            }
        }

        static void DoubleClick(EmailTip.Form1 form)
        {
            typeof(EmailTip.Form1).GetMethod("notifyIcon1_MouseDoubleClick", Any)
                .Invoke(form, new object[] { null, new MouseEventArgs(MouseButtons.Left, 2, 0, 0, 0) });
            // Pumps pending messages so that anything the handler queued runs before the test
            // looks for processes.
            Application.DoEvents();
        }

        [Test]
        public void DoubleClickWithoutTheServiceShowsTheNotice()
        {
            using (EmailTip.Form1 form = new EmailTip.Form1("2"))
            {
                DoubleClick(form);
                // The returned string is the started program's command line, which the assertions
                // check for its arguments.
                string cmd = TestEnv.WaitRunning("dialogFrm.exe");
                TestEnv.Kill("dialogFrm.exe");
                StringAssert.Contains("云子提醒服务没有在运行！ remindTime:3", cmd);
            }
        }

        [Test]
        public void DoubleClickWithTheServiceRunning()
        {
            string service = TestEnv.PathOf("RemindService.exe");
            // A copy of dialogFrm.exe under the service's name gives a running process with that
            // name without the real service.
            System.IO.File.Copy(TestEnv.PathOf("dialogFrm.exe"), service, true);
            System.Diagnostics.Process.Start(service, "remindTime:60");
            try
            {
                Assert.IsNotNull(TestEnv.WaitRunning("RemindService.exe"));
                // A reminder's message goes to RemindFrm: no program is started.
                using (EmailTip.Form1 form = new EmailTip.Form1("1 reminder"))
                    DoubleClick(form);
                // Gives a wrongly started program time to appear before the test asserts that none
                // is running.
                System.Threading.Thread.Sleep(500);
                Assert.IsEmpty(TestEnv.Running("RemindSet.exe"));
                Assert.IsEmpty(TestEnv.Running("dialogFrm.exe"));
                // Any other message opens the settings program on its mail page.
                using (EmailTip.Form1 form = new EmailTip.Form1("2"))
                    DoubleClick(form);
                string cmd = TestEnv.WaitRunning("RemindSet.exe");
                StringAssert.EndsWith("RemindSet.exe RECEIVEEMAIL ", cmd);
            }
            finally
            {
                TestEnv.Kill("RemindSet.exe");
                TestEnv.Kill("RemindService.exe");
                System.IO.File.Delete(service);
            }
        }
    }
}
