/*
 * Drives the contact features against a test mail server: birthday greetings by solar and lunar
 * date, the contact grid's add, undo, delete and save buttons, and importing contacts from a
 * contact book file. Each test starts from a reset configuration with mail turned on and one
 * server host for sending and receiving. It also empties the mailbox of the single account that
 * contacts are mailed at and that the tests read.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using galvorio.Common;
using galvorio.Win;
using NUnit.Framework;

namespace galvorio.Tests
{
    public class LinkmanTests
    {
        [SetUp]
        public void SetUp()
        {
            TestEnv.ResetConfig();
            TestEnv.SetRow(Remind.m_pathRemind, "EmailSet", "IsUse", "1", "smtp", Servers.MailHost, "pop", Servers.MailHost,
                "email", "a@galvorio.test", "serverusername", "a@galvorio.test", "pwd", "apass");
            Servers.EmptyMailbox("a@galvorio.test", "apass");
        }

        /// <summary>
        /// Reads the Linkman table straight from the file, so counts show what was saved, not what
        /// the grid holds.
        /// </summary>
        static DataTable Linkman() { return Remind.Instance.readXml(Remind.m_pathRemind).Tables["Linkman"]; }

        static void AddContact(string name, string birthday, bool solar, bool lunar)
        {
            DataSet ds = Remind.Instance.readXml(Remind.m_pathRemind);
            // Values go in column order: name first, birthday fourth, the solar and lunar flags
            // fifth and sixth, the mail address tenth and a fresh Guid seventeenth.
            ds.Tables["Linkman"].Rows.Add(name, "0", "", birthday, solar ? "1" : "0", lunar ? "1" : "0", "0", "0", "", "a@galvorio.test",
                "", "", "", "", "", "", Guid.NewGuid().ToString(), "", "0", "");
            Remind.Instance.writeXMLDs(ds, Remind.m_pathRemind);
        }

        [Test]
        public void SolarBirthdayGetsOneGreetingADay()
        {
            // One contact has an unreadable birthday, one a birthday today and one tomorrow; only
            // today's should be greeted.
            AddContact("小黑", "不详", true, false);
            AddContact("小明", DateTime.Today.AddYears(-30).ToString("yyyy-MM-dd"), true, false);
            AddContact("小红", DateTime.Today.AddYears(-30).AddDays(1).ToString("yyyy-MM-dd"), true, false);
            LinkmanCtl.Instance.timerBirthday_Tick();
            Servers.WaitForMail("a@galvorio.test", "apass", 1);
            DataTable mails = SendMail.Instance.receiveEmailForSubject("给 小明 的一封信");
            Assert.AreEqual(1, mails.Rows.Count);
            StringAssert.Contains("亲爱的小明", mails.Rows[0]["Content"].ToString());
            StringAssert.Contains(DateTime.Now.ToString("M月d日"), mails.Rows[0]["Content"].ToString());

            // A second check on the same day sends nothing more; the pause gives any extra mail
            // time to arrive before counting.
            LinkmanCtl.Instance.timerBirthday_Tick();
            System.Threading.Thread.Sleep(2000);
            Assert.AreEqual(1, SendMail.Instance.receiveEmail().Rows.Count, "no second greeting today, none for another day's birthday");
        }

        [Test]
        public void LunarBirthdayIsFoundOnItsLunarDate()
        {
            string today = ChineseCalendarHelper.GetChineseDateTime(DateTime.Today).Substring(6);
            DateTime birthday = new DateTime(1990, 1, 1);
            // Walks forward from 1990-01-01 to the first day whose lunar date text, after its
            // first six characters, matches today's. It skips days whose solar month and day equal
            // today's, so only the lunar match can trigger the greeting.
            while (ChineseCalendarHelper.GetChineseDateTime(birthday).Substring(6) != today || birthday.ToString("MM-dd") == DateTime.Today.ToString("MM-dd"))
                birthday = birthday.AddDays(1);
            AddContact("阿农", birthday.ToString("yyyy-MM-dd"), true, true);
            LinkmanCtl.Instance.timerBirthday_Tick();
            Servers.WaitForMail("a@galvorio.test", "apass", 1);
            Assert.AreEqual(1, SendMail.Instance.receiveEmailForSubject("给 阿农 的一封信").Rows.Count);
        }

        [Test]
        public void ButtonsAddDeleteUndoAndSaveContacts()
        {
            AddContact("甲", "1980-01-01", false, false);
            AddContact("乙", "1980-01-01", false, false);
            AddContact("丙", "1980-01-01", false, false);
            // The control sits on a shown form so its grid and binding source are bound before the
            // buttons are used.
            using (Form host = new Form())
            {
                LinkmanCtl control = new LinkmanCtl();
                host.Controls.Add(control);
                host.Show();
                Assert.AreEqual(3, control.bsLinkman.Count);

                control.addLinkman();
                ((DataRowView)control.bsLinkman.Current)["Name"] = "丁";
                control.cancelLinkman();
                Assert.AreEqual(3, control.bsLinkman.Count, "undo drops the new row");

                control.addLinkman();
                ((DataRowView)control.bsLinkman.Current)["Name"] = "丁";
                Assert.AreEqual("数据保存成功", control.saveLinkman(false));
                Assert.AreEqual(4, Linkman().Rows.Count);

                control.dgvLinkman.Rows[0].Cells["gridSelect"].Value = "1";
                control.dgvLinkman.Rows[1].Cells["gridSelect"].Value = "1";
                // TestEnv.Answering answers the confirmation with 是 while delLinkman runs. The
                // ticked rows leave the binding source at once but reach the file only on the next
                // save.
                TestEnv.Answering("是", control.delLinkman);
                Assert.AreEqual(2, control.bsLinkman.Count, "both ticked neighbours are deleted");
                control.saveLinkman(false);
                Assert.AreEqual(2, Linkman().Rows.Count);

                // Runs the birthday check on the same control before editing and saving, to show
                // an edit made after the check is still written.
                control.timerBirthday_Tick();
                ((DataRowView)control.bsLinkman[0])["Name"] = "戊";
                Assert.AreEqual("数据保存成功", control.saveLinkman(false));
                Assert.AreEqual(1, Linkman().Select("Name='戊'").Length, "an edit after the birthday check is saved");
            }
        }

        [Test]
        public void OutlookContactsAreImportedOnceAndShown()
        {
            Directory.CreateDirectory(TestEnv.PathOf("Outlook"));
            DataSet book = new DataSet();
            DataTable contact = book.Tables.Add("Contact");
            foreach (string column in new[] { "name", "Mobile", "Birthday", "Tel", "Email", "Company", "Address", "EntryID" })
                contact.Columns.Add(column);
            contact.Rows.Add("张三", "13800000000", "1985-06-01", "", "z@galvorio.test", "", "", "OL-1");
            contact.Rows.Add("李四", "13900000000", "1990-07-02", "", "l@galvorio.test", "", "", "OL-2");
            // WriteSchema stores the column definitions with the rows, in the file under the
            // Outlook folder that the import reads.
            book.WriteXml(TestEnv.PathOf("Outlook/Contacts.config"), XmlWriteMode.WriteSchema);
            using (Form host = new Form())
            {
                LinkmanCtl control = new LinkmanCtl();
                host.Controls.Add(control);
                host.Show();
                TestEnv.Answering("是", control.btnImportFromOutlook_Click);
                Assert.AreEqual(2, control.outlookCount);
                // The second import finds both contacts already present and adds none.
                TestEnv.Answering("是", control.btnImportFromOutlook_Click);
                Assert.AreEqual(0, control.outlookCount, "known contacts are skipped");
                control.reFresh();
                Assert.AreEqual(2, control.bsLinkman.Count, "imported contacts are shown");
            }
            Assert.AreEqual(2, Linkman().Select("IsFromOutlook='1'").Length);
        }
    }
}
