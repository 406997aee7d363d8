/*
 * Exercises the cForm1 memo editor through its private controls and handlers, reached by
 * reflection. Each test starts from a reset config. It seeds the FastMemo table in the menology
 * file with chosen notes and then drives the form as a user would: saving, paging, searching,
 * inserting numbered paragraphs, adding subjects, sending a selection, going full screen and back,
 * and starting from different program arguments. Some handlers open nested modal windows, so
 * WinForms timers act from inside those loops and then close them.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using FastMemo;
using galvorio.Common;
using galvorio.Win;
using NUnit.Framework;

namespace galvorio.Tests
{
    public class FastMemoTests
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        [SetUp]
        public void SetUp()
        {
            TestEnv.ResetConfig();
        }

        /// <summary>
        /// Instance-only flags are enough, because every member looked up here is an instance field
        /// or method of the form.
        /// </summary>
        static T Field<T>(object owner, string name) { return (T)owner.GetType().GetField(name, Any).GetValue(owner); }
        static object Call(object owner, string method, params object[] args) { return owner.GetType().GetMethod(method, Any).Invoke(owner, args); }
        static RichTextBox Editor(cForm1 form) { return Field<RichTextBox>(form, "richTextBox1"); }
        /// <summary>
        /// PerformClick raises the button's Click event as a user click would, including any checks
        /// the handler makes.
        /// </summary>
        static void Click(cForm1 form, string button) { Field<ToolStripButton>(form, button).PerformClick(); }

        static string Rtf(string text)
        {
            // The text is run through a throwaway RichTextBox so the stored RTF is the same kind
            // the editor itself produces.
            using (RichTextBox box = new RichTextBox()) { box.Text = text; return StyleHelper.Instance.portableRtf(box.Rtf); }
        }

        static void Notes(params string[] texts)
        {
            // Reads the whole data set and writes it back, so the other tables in the menology
            // file are kept.
            DataSet ds = Remind.Instance.readXml(Remind.m_pathMenology);
            DataTable memo = ds.Tables["FastMemo"];
            memo.Clear();
            // Rows are added by position as index id, RTF and plain text. With no texts the table
            // is left empty, which the save test uses for the empty-file case.
            for (int i = 0; i < texts.Length; i++)
                memo.Rows.Add(i.ToString(), Rtf(texts[i]), texts[i]);
            Remind.Instance.writeXMLDs(ds, Remind.m_pathMenology);
        }

        [Test]
        public void SavedNoteIsThereAfterAReopen()
        {
            using (cForm1 form = new cForm1())
            {
                form.Show();
                Editor(form).AppendText("明天带伞");
                Click(form, "btnSave");
                StringAssert.Contains("保存成功", form.Text);
            }
            // Contains rather than equality is used, because the stored content may hold more than
            // the typed words.
            StringAssert.Contains("明天带伞", Remind.Instance.readXml(Remind.m_pathMenology).Tables["FastMemo"].Rows[0]["MemoContent"].ToString());
            using (cForm1 form = new cForm1())
            {
                form.Show();
                StringAssert.Contains("明天带伞", Editor(form).Text);
            }

            // Empties the memo table to check that the first save into an empty file adds exactly
            // one row.
            Notes();
            using (cForm1 form = new cForm1())
            {
                form.Show();
                Editor(form).AppendText("空文件里的第一篇");
                Click(form, "btnSave");
            }
            DataTable memo = Remind.Instance.readXml(Remind.m_pathMenology).Tables["FastMemo"];
            Assert.AreEqual(1, memo.Rows.Count, "an empty memo file gets the note");
            StringAssert.Contains("空文件里的第一篇", memo.Rows[0]["MemoContent"].ToString());
        }

        [Test]
        public void PagingWrapsAndRefusesUnsavedChanges()
        {
            Notes("第一篇", "第二篇", "第三篇");
            using (cForm1 form = new cForm1())
            {
                form.Show();
                // The form opens on the first note, so going back from it must wrap to the third.
                Click(form, "btnLast");
                StringAssert.StartsWith("第三篇", Editor(form).Text, "back from the first wraps to the last");
                Click(form, "btmNext");
                StringAssert.StartsWith("第一篇", Editor(form).Text);
                Editor(form).AppendText("改了");
                // ClosingMessageBoxes collects the texts of the message boxes raised during the
                // click, so the refusal can be checked without a user.
                var shown = TestEnv.ClosingMessageBoxes(() => Click(form, "btmNext"));
                Assert.AreEqual(new[] { "数据已经改变，请先保存!" }, shown);
                StringAssert.StartsWith("第一篇", Editor(form).Text, "unsaved: stays");
                // After saving, the same Next click is accepted, which shows that the refusal
                // depends only on unsaved changes.
                Click(form, "btnSave");
                Click(form, "btmNext");
                StringAssert.StartsWith("第二篇", Editor(form).Text);
            }
        }

        [Test]
        public void SearchGoesForwardAndBackAndWraps()
        {
            // "abc" occurs at indexes 0, 6 and 12: "abc x " is six characters long, and so is "abc
            // y ".
            Notes("abc x abc y abc");
            using (cForm1 form = new cForm1())
            {
                form.Show();
                RichTextBox editor = Editor(form);
                Field<ToolStripTextBox>(form, "txtSearch").Text = "abc";
                // The caret is placed at 0 with no selection, so the first search must find the
                // match that starts right at the caret.
                editor.Select(0, 0);
                Click(form, "btnSearch");
                Assert.AreEqual(0, editor.SelectionStart, "one right at the caret is found");
                Click(form, "btnSearch");
                Assert.AreEqual(6, editor.SelectionStart);
                Click(form, "btnSearch");
                Assert.AreEqual(12, editor.SelectionStart);
                // There is no match after 12, so the search returns to the start and shows the
                // end-of-text tip in the title.
                Click(form, "btnSearch");
                Assert.AreEqual(0, editor.SelectionStart, "past the last one: back to the start");
                StringAssert.Contains("已经到达文本尾部", form.Text);
                Click(form, "btnSearch");
                Assert.AreEqual(0, editor.SelectionStart, "and the one at the start is found again");
                Assert.AreEqual(3, editor.SelectionLength);

                // Puts the caret at the third match so that a backward search has to land on the
                // one at 6.
                editor.SelectionStart = 12;
                Message message = new Message();
                // The Message is a default value; only the key data says Shift+F3.
                Call(form, "ProcessCmdKey", message, Keys.F3 | Keys.Shift);
                Assert.AreEqual(6, editor.SelectionStart, "Shift+F3 finds the one before");
            }
        }

        [Test]
        public void InsertedParagraphsAreNumberedInOrder()
        {
            Notes("开头\n\n中间\n\n结尾");
            using (cForm1 form = new cForm1())
            {
                form.Show();
                RichTextBox editor = Editor(form);
                // Puts the caret on the newline just before "结尾", so a paragraph is inserted ahead
                // of the last line.
                editor.Select(editor.Text.IndexOf("结尾") - 1, 0);
                Call(form, "插入段落ToolStripMenuItem_Click", null, EventArgs.Empty);
                // The second paragraph goes in before "中间", which comes earlier in the text than
                // the first one.
                editor.Select(editor.Text.IndexOf("中间") - 1, 0);
                Call(form, "插入段落ToolStripMenuItem_Click", null, EventArgs.Empty);
                string text = editor.Text;
                // Numbers follow position, not insertion order: the later insertion, placed before
                // "中间", is 1, and the earlier one, placed before "结尾", becomes 2.
                Assert.Less(text.IndexOf("1^段落^"), text.IndexOf("2^段落^"));
                Assert.Less(text.IndexOf("中间"), text.IndexOf("2^段落^"));
                // The insert handler also saves, since the new number is found in the stored file
                // without a save click.
                StringAssert.Contains("2^段落^", Remind.Instance.readXml(Remind.m_pathMenology).Tables["FastMemo"].Rows[0]["MemoContent"].ToString(), "saved");

                editor.Select(editor.Text.IndexOf("开头"), 2);
                // A right-button MouseUp over a selection builds the context menu, and the insert
                // item must be hidden there.
                Call(form, "richTextBox1_MouseUp", editor, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
                Assert.IsFalse(Field<ToolStripMenuItem>(form, "插入段落ToolStripMenuItem").Available, "no paragraph over selected text");
                // Closes the menu the handler opened so it does not stay up once the form is
                // disposed.
                Field<ContextMenuStrip>(form, "cmsFastMemo").Close();
            }
        }

        [Test]
        public void SubjectIsAddedAndJumpedTo()
        {
            Notes("  前言\n会议纪要在这里\n结尾");
            using (cForm1 form = new cForm1())
            {
                form.Show();
                RichTextBox editor = Editor(form);
                editor.Select(editor.Text.IndexOf("会议纪要"), 4);
                Call(form, "添加主题ToolStripMenuItem_Click", null, EventArgs.Empty);
                // The selected words are wrapped as <*...*> in place, and the found position must
                // be past the leading "  前言" line.
                int at = editor.Text.IndexOf("<*会议纪要*>");
                Assert.Greater(at, 0);
                ComboBox subjects = Field<CComboBox>(form, "cbxFastMemoSubject");
                Assert.AreEqual(1, subjects.Items.Count);
                editor.SelectionStart = 0;
                // Selecting the subject in the combo box moves the caret to the subject's text.
                subjects.SelectedIndex = 0;
                Assert.AreEqual(at, editor.SelectionStart, "the caret jumps to the subject");
            }

            // A subject at index 0 is the edge case: it must still be listed.
            Notes("<*开头*>正文");
            using (cForm1 form = new cForm1())
            {
                form.Show();
                Assert.AreEqual(1, Field<CComboBox>(form, "cbxFastMemoSubject").Items.Count, "a subject at the very start");
            }
        }

        [Test]
        public void SelectedTextGoesToTheMailWindow()
        {
            Notes("请把这段发出去");
            using (cForm1 form = new cForm1())
            {
                form.Show();
                RichTextBox editor = Editor(form);
                editor.Select(editor.Text.IndexOf("这段"), 2);
                string subject = null, content = null;
                Timer timer = new Timer { Interval = 200 };
                // The handler shows the mail window and only returns once it is closed, so this
                // timer reads its fields from inside that loop and then closes it.
                timer.Tick += delegate
                {
                    foreach (Form open in Application.OpenForms)
                        if (open is SendMailSelectFrm)
                        {
                            timer.Stop();
                            subject = Field<TextBox>(open, "txtSub").Text;
                            content = Field<RichTextBox>(open, "rtxtContent").Text;
                            open.Close();
                            break;
                        }
                };
                timer.Start();
                // Only "这段" is selected, so the mail content must be just those two characters.
                Call(form, "发送选中文本ToolStripMenuItem_Click", null, EventArgs.Empty);
                timer.Dispose();
                StringAssert.StartsWith("发送选中文本 ", subject);
                Assert.AreEqual("这段", content.Trim());
            }
        }

        [Test]
        public void FullScreenAndBackKeepsTheNote()
        {
            Notes("全屏看的速记");
            using (cForm1 form = new cForm1())
            {
                form.Show();
                string text = Editor(form).Text;
                Timer timer = new Timer { Interval = 200 };
                // The first full-screen call blocks in the full-screen window; this tick adds a
                // subject there and then leaves full screen, which ends the outer call.
                timer.Tick += delegate
                {
                    timer.Stop();
                    // Selects the first two characters, "全屏", so the subject wraps exactly those.
                    Field<RichTextBox>(form, "m_rtbMaxFastMemo").Select(0, 2);
                    Call(form, "添加主题ToolStripMenuItem_Click", null, EventArgs.Empty);
                    Call(form, "全屏ToolStripMenuItem_Click", null, EventArgs.Empty);
                };
                timer.Start();
                Call(form, "全屏ToolStripMenuItem_Click", null, EventArgs.Empty);
                timer.Dispose();
                // The expected text replaces the first two characters with the wrapped subject,
                // showing that an edit made in full screen is carried back into the note.
                Assert.AreEqual("<*全屏*>" + text.Substring(2), Editor(form).Text, "a subject added in full screen comes back with the note");
                Assert.IsTrue(form.Enabled, "the memo is usable again");
            }
        }

        /// <summary>
        /// Starts the program's Main with the given arguments. If a cForm1 opens, it returns that
        /// form's text and ends the loop. If none opens, it returns "message: " followed by the
        /// texts of the message boxes shown, joined with "|".
        /// </summary>
        static string RunMain(params string[] args)
        {
            string text = null;
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                    if (open is cForm1) { text = Editor((cForm1)open).Text; timer.Stop(); Application.ExitThread(); return; }
            };
            timer.Start();
            var boxes = TestEnv.ClosingMessageBoxes(() => typeof(cForm1).Assembly.EntryPoint.Invoke(null, new object[] { args }));
            timer.Dispose();
            // A null text means no memo form ever opened, so the message boxes are what Main
            // showed instead.
            return text ?? "message: " + string.Join("|", boxes);
        }

        [Test]
        public void StartArgumentsDecideWhatOpens()
        {
            Notes("速记");
            StringAssert.StartsWith("速记", RunMain(Remind.m_paraGalvoRio), "started by RemindService");
            string file = Path.Combine(TestEnv.PathOf("Config"), "note.txt");
            File.WriteAllText(file, "文件里的字");
            // A path to an existing file opens the memo with the stored note first and the file's
            // text in it as well.
            string opened = RunMain(file);
            StringAssert.StartsWith("速记", opened);
            StringAssert.Contains("文件里的字", opened, "an existing file opens into the memo");
            // Main is run twice with the same argument, once to check that no form opens and once
            // to check the box's wording.
            StringAssert.StartsWith("message: ", RunMain("别的参数"));
            StringAssert.Contains("请使用云子守护调用", RunMain("别的参数"));
            // With no arguments and no RemindService running, Main refuses to start because the
            // trial date is past.
            StringAssert.Contains("速记本独立版已经过期", RunMain(), "alone, after the trial date, without RemindService");
        }
    }
}
