/*
 * Runs mail-based folder sync between two machines, A and B, inside one process. Before creating a
 * Synchronization for a machine, On points Remind's static paths and the singleton's sync fields
 * at that machine's folder tree. Each round has A export changes in its docs folder as archives
 * and mail them to B's account; B then fetches the mail and imports it into its own docs folder.
 * SetUp builds both trees under a unique temp root and empties B's mailbox, and TearDown puts
 * Remind's paths back and deletes the root.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Threading;
using galvorio.Common;
using galvorio.Syn;
using NUnit.Framework;

namespace galvorio.Tests
{
    /// <summary>
    /// Two machines in one process: the Remind paths are switched to machine A's or B's folders
    /// before each step, and a new Synchronization reads that machine's sync file.
    /// </summary>
    public class SyncTests
    {
        string m_root;
        string m_pathRemind, m_pathNotAllowModify;
        /// <summary>
        /// A separate Remind instance; TearDown copies its six sync path fields back onto
        /// Remind.Instance, undoing what On set.
        /// </summary>
        Remind m_saved = new Remind();

        [SetUp]
        public void SetUp()
        {
            // The config is reset first so that the Remind.config and Synchronization.config each
            // machine copies from are the shipped ones.
            TestEnv.ResetConfig();
            // These statics are saved because On overwrites them on every call.
            m_pathRemind = Remind.m_pathRemind;
            m_pathNotAllowModify = Remind.m_pathNotAllowModify;
            m_root = Path.Combine(Path.GetTempPath(), "galvorio-sync-" + Guid.NewGuid().ToString("N"));
            // Each machine mails the other's address, signs with its own name and reads from the
            // same local mail host.
            Machine("A", "a@galvorio.test", "apass", "b@galvorio.test", "B");
            Machine("B", "b@galvorio.test", "bpass", "a@galvorio.test", "A");
            // Only A sends in these rounds, and WaitForMail counts at least, so leftover mail in
            // B's box would let a round pass early.
            Servers.EmptyMailbox("b@galvorio.test", "bpass");
        }

        [TearDown]
        public void TearDown()
        {
            Remind.m_pathRemind = m_pathRemind;
            Remind.m_pathNotAllowModify = m_pathNotAllowModify;
            // Sets fields by name through reflection, so this list must match the fields On
            // assigns.
            foreach (string field in new[] { "m_pathSyn", "m_pathSynTempAttach", "m_pathSynAttach", "m_pathSynAttachRec", "m_pathSynLog", "m_pathSynNotAllowModifyDeleteDest" })
                typeof(Remind).GetField(field).SetValue(Remind.Instance, typeof(Remind).GetField(field).GetValue(m_saved));
            Directory.Delete(m_root, true);
        }

        /// <summary>
        /// Ends with a separator because the test joins file names by plain concatenation, as in a
        /// + "keep.txt".
        /// </summary>
        string Dir(string machine, string name) { return Path.Combine(m_root, machine, name) + Path.DirectorySeparatorChar; }

        /// <summary>A machine's folders, data file (mail sync account) and sync file (docs mirrored to the other).</summary>
        void Machine(string name, string email, string password, string toEmail, string other)
        {
            foreach (string folder in new[] { "docs", "Temp", "Attach", "AttachRec", "Log", "NotAllowModify" })
                Directory.CreateDirectory(Dir(name, folder));
            string remind = Path.Combine(m_root, name, "Remind.config");
            // Starts from the reset Remind.config; SetRow then overwrites row 0 of EmailSyn with
            // this machine's account.
            File.Copy(Remind.m_pathRemind, remind);
            TestEnv.SetRow(remind, "EmailSyn", "IsUse", "1", "smtp", Servers.MailHost, "email", email, "ToEmail", toEmail,
                "pwd", password, "serverusername", email, "Sign", "--" + name, "Pop", Servers.MailHost);
            string syn = Path.Combine(m_root, name, "Synchronization.config");
            File.Copy(Remind.Instance.m_pathSyn, syn);
            DataSet ds = Remind.Instance.readXml(syn);
            // Adds a SynSet row whose first two values are this machine's docs folder and the
            // other machine's, without trailing separators, followed by the remaining column
            // values.
            ds.Tables["SynSet"].Rows.Add(Dir(name, "docs").TrimEnd(Path.DirectorySeparatorChar), Dir(other, "docs").TrimEnd(Path.DirectorySeparatorChar), "1", "", "文档");
            Remind.Instance.writeXMLDs(ds, syn);
        }

        Synchronization On(string name)
        {
            // These are process-wide: every Remind path lookup after this call sees this machine's
            // tree, until On is called for the other machine.
            Remind.m_pathRemind = Path.Combine(m_root, name, "Remind.config");
            Remind.m_pathNotAllowModify = Dir(name, "NotAllowModify");
            Remind r = Remind.Instance;
            r.m_pathSyn = Path.Combine(m_root, name, "Synchronization.config");
            r.m_pathSynTempAttach = Dir(name, "Temp");
            r.m_pathSynAttach = Dir(name, "Attach");
            r.m_pathSynAttachRec = Dir(name, "AttachRec");
            r.m_pathSynLog = Dir(name, "Log");
            r.m_pathSynNotAllowModifyDeleteDest = Path.Combine(m_root, name, "DeleteFile.config");
            return new Synchronization();
        }

        /// <summary>A's export and send, then B's receive and import; what A sent.</summary>
        ArrayList Round(int mails, int unimported = 0)
        {
            ArrayList exported = null;
            bool sent = false;
            // One event serves every step. Each WaitOne consumes one Set, so the steps have to run
            // and be awaited strictly in order.
            var done = new AutoResetEvent(false);
            Synchronization a = On("A");
            a.onDelgSynExport += al => { exported = al; done.Set(); };
            a.onDelgSynSend += ok => { sent = ok; done.Set(); };
            a.SynExport();
            Assert.IsTrue(done.WaitOne(30000), "export");
            // mails is the number of archive files the export should produce; for example, it is 2
            // when a large archive is split into two pieces.
            Assert.AreEqual(mails, exported.Count);
            a.SynSend(exported);
            Assert.IsTrue(done.WaitOne(60000), "send");
            Assert.IsTrue(sent);
            // The send callback can fire before the server delivers the mail, so the test waits
            // until B's box holds at least that many messages.
            Servers.WaitForMail("b@galvorio.test", "bpass", mails);

            bool received = false;
            Synchronization b = On("B");
            b.onDelgSynRecMail += ok => { received = ok; done.Set(); };
            b.SynRecMail();
            Assert.IsTrue(done.WaitOne(60000), "receive");
            Assert.IsTrue(received);
            b.onDelgSynImportAAttach += ok => done.Set();
            b.SynImportAttach();
            Assert.IsTrue(done.WaitOne(30000), "import");
            DataTable imported = Remind.Instance.readXml(Remind.Instance.m_pathSyn).Tables["SynImport"];
            // Counts SynImport rows in B's sync file still marked IsIn='0'. For example, Round(1,
            // 1) expects the one archive that could not be imported to stay unmarked.
            Assert.AreEqual(unimported, imported.Select("IsIn='0'").Length, "every archive imported but those that failed");
            return exported;
        }

        [Test]
        public void ARoundMirrorsNewChangedAndDeletedFilesButKeepsLocalChanges()
        {
            string a = Dir("A", "docs"), b = Dir("B", "docs");
            // Every file starts two hours old, older than any time stamp set later in the test.
            DateTime old = DateTime.Now.AddHours(-2);
            foreach (string file in new[] { "keep.txt", "change.txt", "delete.txt", "sub/n.txt" })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(a + file));
                File.WriteAllText(a + file, "A1 " + file);
                File.SetLastWriteTime(a + file, old);
            }
            // 6,800,000 random bytes from a fixed seed. Random data barely compresses, so the
            // archive stays over the 5 MB the assertion message names and is sent in two pieces.
            byte[] big = new byte[6_800_000];
            new Random(7).NextBytes(big);
            File.WriteAllBytes(a + "big.bin", big);
            File.SetLastWriteTime(a + "big.bin", old);

            // The two pieces carry "(2)01" and "(2)02" in their names.
            ArrayList pieces = Round(2);
            Assert.That(pieces, Has.Some.Contains("(2)01.Cobibi").And.Some.Contains("(2)02.Cobibi"), "an archive over 5 MB goes in pieces");
            Assert.AreEqual("A1 change.txt", File.ReadAllText(b + "change.txt"));
            Assert.AreEqual("A1 sub/n.txt", File.ReadAllText(b + "sub/n.txt"));
            CollectionAssert.AreEqual(big, File.ReadAllBytes(b + "big.bin"));

            // Time passes on B; then B edits keep.txt while A edits keep.txt and change.txt and deletes delete.txt.
            foreach (string file in Directory.GetFiles(b, "*", SearchOption.AllDirectories))
                File.SetLastWriteTime(file, DateTime.Now.AddHours(-1));
            File.WriteAllText(b + "keep.txt", "B local");
            // Worked case: B's keep.txt is stamped one minute ahead, later than A's edit at minus
            // 30 minutes. Every other file on B is at minus one hour, earlier than A's edits. So
            // change.txt is overwritten, and A's keep.txt is set aside.
            File.SetLastWriteTime(b + "keep.txt", DateTime.Now.AddMinutes(1));
            foreach (string file in new[] { "keep.txt", "change.txt" })
            {
                File.WriteAllText(a + file, "A2 " + file);
                File.SetLastWriteTime(a + file, DateTime.Now.AddMinutes(-30));
            }
            // Deleting the file on A should make B delete its copy in the next round.
            File.Delete(a + "delete.txt");

            Round(1);
            Assert.AreEqual("A2 change.txt", File.ReadAllText(b + "change.txt"));
            Assert.IsFalse(File.Exists(b + "delete.txt"), "Delete.txt is applied");
            Assert.AreEqual("B local", File.ReadAllText(b + "keep.txt"), "a locally changed file is not overwritten");
            // A's version of the file B changed locally is expected to be set aside exactly once,
            // somewhere under B's NotAllowModify folder.
            string[] keptAside = Directory.GetFiles(Dir("B", "NotAllowModify"), "keep.txt", SearchOption.AllDirectories);
            Assert.AreEqual(1, keptAside.Length);
            Assert.AreEqual("A2 keep.txt", File.ReadAllText(keptAside[0]));
            Assert.AreEqual(0, Directory.GetFileSystemEntries(Dir("B", "Temp")).Length, "the staging folder is emptied");

            // B has a file where A has a new folder: that archive is not marked imported, and the log says why.
            Directory.CreateDirectory(a + "new");
            File.WriteAllText(a + "new/x.txt", "A3");
            File.SetLastWriteTime(a + "new/x.txt", DateTime.Now.AddMinutes(-30));
            // B has a plain file named new where A's archive holds a folder new/, so that import
            // cannot complete and Round expects one archive left unimported.
            File.WriteAllText(b + "new", "B file");
            Round(1, 1);
            // Reads the first file in B's Log folder matching "* Rec.txt".
            StringAssert.Contains("err:", File.ReadAllText(Directory.GetFiles(Dir("B", "Log"), "* Rec.txt")[0]));
            // Kills any dialogFrm.exe process still running after the rounds; Kill skips the test
            // process itself.
            TestEnv.Kill("dialogFrm.exe");
        }
    }
}
