/*
 * Exercises mail and SMS round trips against local test servers. A sent mail with an attachment is
 * received, recorded and not received again, and an unreachable POP host gives null. A backup
 * mailed to the account restores both data files. SMS go out through the web service gateway, and
 * incoming ones are recorded once. SetUp keeps the reset configuration folder for the files the
 * tests write and turns mail on with a signature.
 */
using System.Collections;
using System.Data;
using System.IO;
using galvorio.Common;
using NUnit.Framework;

namespace galvorio.Tests
{
    public class MailTests
    {
        string m_config;

        [SetUp]
        public void SetUp()
        {
            m_config = TestEnv.ResetConfig();
            TestEnv.SetRow(Remind.m_pathRemind, "EmailSet", "IsUse", "1", "smtp", Servers.MailHost, "pop", Servers.MailHost,
                "email", "a@galvorio.test", "serverusername", "a@galvorio.test", "pwd", "apass", "Sign", "--甲");
            Servers.EmptyMailbox("a@galvorio.test", "apass");
        }

        [Test]
        public void SentMailArrivesAndIsReceivedOnce()
        {
            string attachment = Path.Combine(m_config, "周报.txt");
            File.WriteAllText(attachment, "附件内容");
            SendMail.Smtp = Servers.MailHost;
            // The mail is sent to the same account the tests receive from, so it and its
            // attachment come back through POP.
            SendMail.Instance.sendmail("b@galvorio.test", "乙", "周报 第1期", new ArrayList { "甲" }, new ArrayList { "a@galvorio.test" },
                "本周完成", new ArrayList { attachment });
            Servers.WaitForMail("a@galvorio.test", "apass", 1);

            DataTable found = SendMail.Instance.receiveEmailForSubject("周报 第1期");
            Assert.AreEqual(1, found.Rows.Count);
            StringAssert.Contains("本周完成", found.Rows[0]["Content"].ToString());
            // The attachment is saved to a file whose path is in AttachmentPath, with its content
            // unchanged.
            Assert.AreEqual("附件内容", File.ReadAllText(found.Rows[0]["AttachmentPath"].ToString()));
            Assert.AreEqual(0, SendMail.Instance.receiveEmailForSubject("其它主题").Rows.Count);

            // Recording prefixes the subject with @r and flags the attachment. It also leaves in
            // m_isReceiveEmail six parts separated by m_paraGalvoRio, with the subject third.
            Remind.Instance.addRemindRecMultiple(SendMail.Instance.receiveEmail());
            DataRow[] rec = Remind.Instance.readXml(Remind.m_pathRemind).Tables["RemindRec"].Select("RemindSub='@r 周报 第1期'");
            Assert.AreEqual(1, rec.Length);
            Assert.AreEqual("1", rec[0]["IsAttachment"]);
            string[] parts = Remind.m_isReceiveEmail.Split(new[] { Remind.m_paraGalvoRio }, System.StringSplitOptions.None);
            Assert.AreEqual(6, parts.Length, "the popup reads six parts");
            Assert.AreEqual("@r 周报 第1期", parts[2]);
            Remind.m_isReceiveEmail = "";
            // Once a mail is in RemindRec, receiveEmail skips it.
            Assert.AreEqual(0, SendMail.Instance.receiveEmail().Rows.Count, "a recorded mail is not received again");
        }

        [Test]
        public void ReceivingFromAnUnreachableServerGivesNothing()
        {
            // Port 1 on the loopback address has no POP server, so receiving fails; receiveEmail
            // then gives null, and addRemindRecMultiple accepts that null.
            TestEnv.SetRow(Remind.m_pathRemind, "EmailSet", "pop", "127.0.0.1:1");
            Assert.IsNull(SendMail.Instance.receiveEmail());
            Assert.DoesNotThrow(() => Remind.Instance.addRemindRecMultiple(SendMail.Instance.receiveEmail()));
        }

        [Test]
        public void BackupByMailRestoresBothFiles()
        {
            TestEnv.SetRow(Remind.m_pathRemind, "CommonInfo", "WeatherCity", "杭州");
            TestEnv.SetRow(Remind.m_pathMenology, "FastMemo", "MemoContent", "备份的速记");
            Assert.IsTrue(Remind.Instance.backupDBToEmail());
            Servers.WaitForMail("a@galvorio.test", "apass", 1);

            // Both data files change after the backup, and one is made unreadable, so the restore
            // has to bring both back.
            TestEnv.SetRow(Remind.m_pathRemind, "CommonInfo", "WeatherCity", "广州");
            File.WriteAllText(Remind.m_pathMenology, "坏了");
            DataTable backups = SendMail.Instance.receiveEmailForSubject("云子守护数据备份");
            Assert.AreEqual(1, backups.Rows.Count);
            string rd = backups.Rows[0]["AttachmentPath"].ToString();
            // importDB reports 还原成功 when it has restored the files from the archive.
            Assert.AreEqual("还原成功", Remind.Instance.importDB(rd));
            Assert.AreEqual("杭州", Remind.Instance.readXml(Remind.m_pathRemind).Tables["CommonInfo"].Rows[0]["WeatherCity"]);
            Assert.AreEqual("备份的速记", Remind.Instance.readXml(Remind.m_pathMenology).Tables["FastMemo"].Rows[0]["MemoContent"]);

            string foreign = Path.Combine(m_config, "foreign.RD");
            // An archive of the shipped Config folder packed with a different password is refused
            // and leaves the restored data as it was.
            ZipClass.Zip(TestEnv.RepoPath("galvorio.Win/Config"), foreign, "another password");
            Assert.AreNotEqual("还原成功", Remind.Instance.importDB(foreign), "a backup with another password is refused");
            Assert.AreEqual("杭州", Remind.Instance.readXml(Remind.m_pathRemind).Tables["CommonInfo"].Rows[0]["WeatherCity"]);
        }

        [Test]
        public void SmsGoesThroughTheGatewayAndNewOnesAreRecorded()
        {
            Servers.StartWebServices();
            string sent = TestEnv.PathOf("WebServices/sms-sent.txt");
            File.Delete(sent);
            SMSHelper.Instance.sendSMS("13800000000;13900000000", "明天开会");
            // The gateway writes each sent message as one line: the numbers, a tab, then the text
            // with a suffix appended.
            Assert.AreEqual("13800000000;13900000000\t明天开会--云子守护\n", File.ReadAllText(sent));
            Assert.AreEqual(1, Remind.Instance.readXml(Remind.m_pathRemind).Tables["RemindRec"].Select("RemindSub='SMSs 明天开会'").Length);

            // The flag is cleared before each fetch so only that fetch can set it; the second
            // fetch finds nothing new.
            Remind.m_isReceiveSMS = false;
            File.WriteAllText(TestEnv.PathOf("WebServices/sms-inbox.txt"), "13700000000\t收到\n");
            SMSHelper.Instance.getNewSMS();
            Assert.IsTrue(Remind.m_isReceiveSMS);
            Assert.AreEqual(1, Remind.Instance.readXml(Remind.m_pathRemind).Tables["RemindRec"].Select("RemindSub='SMSr 收到'").Length);
            Remind.m_isReceiveSMS = false;
            SMSHelper.Instance.getNewSMS();
            Assert.IsFalse(Remind.m_isReceiveSMS, "each SMS is fetched once");
        }
    }
}
