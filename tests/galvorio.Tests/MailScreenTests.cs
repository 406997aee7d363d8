/*
 * Checks the mail and text-message windows end to end against local test servers reached through
 * the Servers helper. Each test resets the config, stores an enabled mail account pointing both
 * SMTP and POP at the test host with the signature "--甲", and empties that mailbox. Tests then
 * fill form fields by reflection, press the real buttons, wait for the mail, and check both what
 * arrived and the RemindRec rows the program records for what it sent.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using galvorio.Common;
using galvorio.Win;
using NUnit.Framework;

namespace galvorio.Tests
{
    public class MailScreenTests
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        [SetUp]
        public void SetUp()
        {
            TestEnv.ResetConfig();
            // SetRow takes a file, a table and then column/value pairs for the row it writes.
            TestEnv.SetRow(Remind.m_pathRemind, "EmailSet", "IsUse", "1", "smtp", Servers.MailHost, "pop", Servers.MailHost,
                "email", "a@galvorio.test", "serverusername", "a@galvorio.test", "pwd", "apass", "Sign", "--甲");
            Servers.EmptyMailbox("a@galvorio.test", "apass");
        }

        static T Field<T>(object owner, string name) { return (T)owner.GetType().GetField(name, Any).GetValue(owner); }

        /// <summary>
        /// Filter uses DataTable.Select expression syntax, such as LIKE with a % wildcard.
        /// </summary>
        static DataRow[] Records(string filter)
        {
            return Remind.Instance.readXml(Remind.m_pathRemind).Tables["RemindRec"].Select(filter);
        }

        [Test]
        public void MailWithAnAttachmentIsSentAndRecorded()
        {
            string attachment = Path.Combine(TestEnv.PathOf("Config"), "报表.txt");
            File.WriteAllText(attachment, "数据");
            SendMailSelectFrm form = new SendMailSelectFrm("", attachment, "月报", "", false, true, false, false, false, true);
            form.Show();
            Field<ComboBox>(form, "cbxToEmailR").Text = "a@galvorio.test";
            Field<RichTextBox>(form, "rtxtContent").Text = "请查收";
            Field<ToolStripButton>(form, "btnSend").PerformClick();
            // A successful send closes and disposes the window, so IsDisposed shows that the send
            // was accepted.
            Assert.IsTrue(form.IsDisposed, "the window closes after sending");

            // Blocks until one message is in the mailbox, so the receive below does not race the
            // delivery.
            Servers.WaitForMail("a@galvorio.test", "apass", 1);
            DataTable mails = SendMail.Instance.receiveEmailForSubject("月报");
            Assert.AreEqual(1, mails.Rows.Count);
            StringAssert.StartsWith("请查收", mails.Rows[0]["Content"].ToString());
            // The attachment is saved locally on receipt, and its path is read back to compare the
            // file's content.
            Assert.AreEqual("数据", File.ReadAllText(mails.Rows[0]["AttachmentPath"].ToString()));
            // A sent mail is recorded with its subject prefixed by "@s ".
            DataRow[] sent = Records("RemindSub like '@s %'");
            Assert.AreEqual(1, sent.Length);
            Assert.AreEqual(attachment, sent[0]["AttachmentPath"]);
        }

        [Test]
        public void DroppedFilesAreZippedAloneEachTime()
        {
            string[] files = new string[4];
            for (int i = 0; i < files.Length; i++)
                File.WriteAllText(files[i] = Path.Combine(TestEnv.PathOf("Config"), "文件" + i + ".txt"), "内容" + i);
            using (SendMailSelectFrm form = new SendMailSelectFrm("", "", "拖入", "", false, true, false, false, false, true))
            {
                form.Show();
                MethodInfo drop = form.GetType().GetMethod("SendMailSelectFrm_DragDrop", Any);
                drop.Invoke(form, new object[] { null, new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { files[0], files[1] }), 0, 0, 0, DragDropEffects.Link, DragDropEffects.Link) });
                drop.Invoke(form, new object[] { null, new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { files[2], files[3] }), 0, 0, 0, DragDropEffects.Link, DragDropEffects.Link) });
                ArrayList names = new ArrayList();
                // The zip at m_attachPath is opened after the second drop, so it reflects that
                // drop only.
                using (ICSharpCode.SharpZipLib.Zip.ZipFile zip = new ICSharpCode.SharpZipLib.Zip.ZipFile(Field<string>(form, "m_attachPath").Replace('\\', '/')))
                    foreach (ICSharpCode.SharpZipLib.Zip.ZipEntry entry in zip) names.Add(entry.Name);
                // Entries are sorted so the check does not depend on the order in the zip.
                names.Sort();
                Assert.AreEqual(new[] { "文件2.txt", "文件3.txt" }, names.ToArray(), "the second drop holds its own files only");
            }
        }

        [Test]
        public void SmsIsSentThroughTheGatewayAndTooLongOnesAreRefused()
        {
            Servers.StartWebServices();
            string sent = TestEnv.PathOf("WebServices/sms-sent.txt");
            File.Delete(sent);
            SendMailSelectFrm form = new SendMailSelectFrm("13800000000", "", false, false);
            form.Show();
            RichTextBox content = Field<RichTextBox>(form, "rtxtContent");
            // 52 characters plus the six characters of "--云子守护" make 58, one over the 57 limit
            // named in the title tip.
            content.Text = new string('长', 52);
            Field<ToolStripButton>(form, "btnSend").PerformClick();
            Assert.IsFalse(form.IsDisposed, "52 characters and the 6-character signature reach 58: refused");
            StringAssert.Contains("超过57", form.Text);
            // The gateway's log file is absent, which shows that nothing was sent for the refused
            // text.
            Assert.IsFalse(File.Exists(sent));

            content.Text = "晚上聚餐";
            Field<ToolStripButton>(form, "btnSend").PerformClick();
            Assert.IsTrue(form.IsDisposed);
            // The gateway records one line per message: number, a tab, then the text with the
            // signature appended.
            Assert.AreEqual("13800000000\t晚上聚餐--云子守护\n", File.ReadAllText(sent));
            // A sent text is recorded with its subject prefixed by "SMSs ".
            Assert.AreEqual(1, Records("RemindSub='SMSs 晚上聚餐'").Length);
        }

        [Test]
        public void QuickWindowOpensOnTheKindSentLast()
        {
            // The only recorded send is a text message, so the quick window must open in text
            // mode.
            Remind.Instance.addRemindRecSingle("SMSs 旧短信", "", "1", "0", "0", "");
            WinMethod.Instance.showSendMailSelectFrm();
            // The quick window is taken as the most recently opened form.
            SendMailSelectFrm form = (SendMailSelectFrm)Application.OpenForms[Application.OpenForms.Count - 1];
            Assert.IsTrue(Field<RadioButton>(form, "rdbSms").Checked, "only texts were sent: text mode");
            form.Close();
        }

        [Test]
        public void NewMailKeepsTheChineseSignature()
        {
            WinMethod.Instance.showSendMailSelectFrm();
            SendMailSelectFrm form = (SendMailSelectFrm)Application.OpenForms[Application.OpenForms.Count - 1];
            // A new mail starts with three empty lines followed by the signature stored in setup.
            Assert.AreEqual("\n\n\n--甲", Field<RichTextBox>(form, "rtxtContent").Text);
            form.Close();
        }

        [Test]
        public void EmailSettingsSavedAreWhatMailUses()
        {
            int saved = 0;
            using (EmailSetFrm form = new EmailSetFrm())
            {
                form.OnSaveSuccess += delegate { saved++; };
                form.Show();
                Field<TextBox>(form, "txtEmail").Text = "b@galvorio.test";
                Field<TextBox>(form, "txtUserName").Text = "b@galvorio.test";
                Field<TextBox>(form, "txtPwd").Text = "bpass";
                Field<TextBox>(form, "txtSmsSign").Text = "--乙";
                // Saving must raise OnSaveSuccess exactly once and write the text-message
                // signature to the SMS table.
                Field<Button>(form, "btnSave").PerformClick();
            }
            Assert.AreEqual(1, saved);
            Assert.AreEqual("--乙", Remind.Instance.readXml(Remind.m_pathRemind).Tables["SMS"].Rows[0]["sign"]);

            Servers.EmptyMailbox("b@galvorio.test", "bpass");
            // This mail must go out and come back through the newly saved account b, not the
            // account from setup.
            Remind.Instance.sendMail("自己的信", "内容", "", true, "@s 自己的信", "内容");
            Servers.WaitForMail("b@galvorio.test", "bpass", 1);
            Assert.AreEqual(1, SendMail.Instance.receiveEmailForSubject("自己的信").Rows.Count, "sent from and received by the saved account");
        }

        [Test]
        public void BackupMailIsRestoredFromTheList()
        {
            // The city stored before the backup, 杭州, is what the restore must bring back over the
            // later 广州.
            TestEnv.SetRow(Remind.m_pathRemind, "CommonInfo", "WeatherCity", "杭州");
            Assert.IsTrue(Remind.Instance.backupDBToEmail());
            Servers.WaitForMail("a@galvorio.test", "apass", 1);
            TestEnv.SetRow(Remind.m_pathRemind, "CommonInfo", "WeatherCity", "广州");

            int restored = 0;
            // The restore window is given the backup mails found by their subject.
            using (frmDBFromEmail form = new frmDBFromEmail(SendMail.Instance.receiveEmailForSubject("云子守护数据备份")))
            {
                form.OnSaveSuccess += delegate { restored++; };
                form.Show();
                Field<Button>(form, "btnImport").PerformClick();
                StringAssert.Contains("还原成功", form.Text);
            }
            Assert.AreEqual(1, restored);
            Assert.AreEqual("杭州", Remind.Instance.readXml(Remind.m_pathRemind).Tables["CommonInfo"].Rows[0]["WeatherCity"]);
        }
    }
}
