/*
 * Tests the shared WinForms controls and helpers against small in-memory DataSets or config files
 * written under the working directory. Results are checked on visible control state, or on the
 * message keys collected by TestEnv.ClosingMessageBoxes. SetUp resets the config and sets the
 * current directory to TestEnv.StartupPath, which is what makes the relative "Config/…" paths
 * resolve. Singletons such as AuthorizationHelper.Instance keep their state between calls, so the
 * order of calls inside a test matters.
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
    public class WinControlTests
    {
        /// <summary>
        /// Matches public and private instance members, so Field can reach a control's child
        /// controls and private state.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        [SetUp]
        public void SetUp()
        {
            TestEnv.ResetConfig();
            // Relative paths such as "Config/ComboBox.config" and "Config/Validate" resolve
            // against the current directory, so it is set before each test.
            Environment.CurrentDirectory = TestEnv.StartupPath;
        }

        /// <summary>
        /// Reads a field by name. A wrong name throws NullReferenceException instead of failing an
        /// assertion.
        /// </summary>
        static T Field<T>(object owner, string name) { return (T)owner.GetType().GetField(name, Any).GetValue(owner); }

        [Test]
        public void ComboBoxListsItsTypeAndFiltersItsChild()
        {
            // Adds a Province column and five rows: two provinces, and three cities that carry
            // their province code in that column. The data is then written back to the same file.
            DataSet items = Remind.Instance.readXml("Config/ComboBox.config");
            DataTable t = items.Tables["ComboBoxItem"];
            t.Columns.Add("Province");
            t.Rows.Add("Province", "zj", "浙江", null);
            t.Rows.Add("Province", "gd", "广东", null);
            t.Rows.Add("City", "hz", "杭州", "zj");
            t.Rows.Add("City", "nb", "宁波", "zj");
            t.Rows.Add("City", "gz", "广州", "gd");
            Remind.Instance.writeXMLDs(items, "Config/ComboBox.config");
            // Sets CComboBoxDataSet's private static instance to null, so the combo boxes below
            // are expected to list the rows just written.
            typeof(CComboBoxDataSet).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

            using (Form form = new Form())
            {
                CComboBox province = new CComboBox(), city = new CComboBox();
                form.Controls.Add(province);
                form.Controls.Add(city);
                form.Show();
                // The types are set after Show, city first. Linking province to city through
                // SubFilterColumn and SubCComboBox leaves city disabled until a province is
                // selected.
                city.Type = "City";
                province.Type = "Province";
                province.SubFilterColumn = "Province";
                province.SubCComboBox = city;
                Assert.AreEqual(2, province.Items.Count);
                Assert.IsFalse(city.Enabled, "no parent picked yet");

                // Position 1 selects "gd", which filters city down to the one row whose Province
                // is "gd". Moving back to "zj" gives its two cities.
                province.BindingSource.Position = 1;
                Assert.AreEqual("gd", province.SelectedValue);
                Assert.IsTrue(city.Enabled);
                Assert.AreEqual(1, city.BindingSource.Count);
                Assert.AreEqual("广州", ((DataRowView)city.BindingSource[0])["ComboBox_Description"]);
                province.BindingSource.Position = 0;
                Assert.AreEqual(2, city.BindingSource.Count);

                // The reload must not throw and must keep both provinces listed.
                Assert.DoesNotThrow(() => province.RefreshDataSource(), "Ctrl+Shift+R reloads the list");
                Assert.AreEqual(2, province.BindingSource.Count);
            }
        }

        [Test]
        public void DateTimePickerShowsItsValueAndTakesTheCalendars()
        {
            using (Form form = new Form())
            {
                CDateTimePicker picker = new CDateTimePicker();
                form.Controls.Add(picker);
                form.Show();
                // The value is split across separate masked boxes, and the minutes are zero-padded
                // to two digits, so 5 shows as "05".
                picker.Value = new DateTime(2009, 2, 28, 12, 5, 0);
                Assert.AreEqual("2009", Field<MaskedTextBox>(picker, "txtYear").Text);
                Assert.AreEqual("05", Field<MaskedTextBox>(picker, "txtMinute").Text);
                Assert.AreEqual(new DateTime(2009, 2, 28, 12, 5, 0), picker.Date);

                int changed = 0;
                picker.ValueChanged += delegate { changed++; };
                // Changing the inner DateTimePicker must carry through to Value and raise
                // ValueChanged exactly once.
                Field<DateTimePicker>(picker, "dtPicker").Value = new DateTime(2011, 3, 4);
                Assert.AreEqual(new DateTime(2011, 3, 4), picker.Value);
                Assert.AreEqual(1, changed);

                // A null value clears Checked, yet Date still returns today. Setting Checked again
                // keeps today as the date.
                picker.Value = null;
                Assert.IsFalse(picker.Checked);
                Assert.AreEqual(DateTime.Today, picker.Date, "no date reads as today");
                picker.Checked = true;
                Assert.AreEqual(DateTime.Today, picker.Date, "checked again: today");

                picker.Value = new DateTime(2009, 2, 28, 12, 5, 0);
                MaskedTextBox month = Field<MaskedTextBox>(picker, "txtMonth"), day = Field<MaskedTextBox>(picker, "txtDay");
                // The focus flags are set by reflection to act like typing into a focused box. A
                // lone "0" must stay as typed, and once "05" and "07" are entered the value
                // becomes 2009-05-07 with the time 12:05 kept.
                picker.GetType().GetField("m_MonthFocused", Any).SetValue(picker, true);
                month.Text = "0";
                Assert.AreEqual("0", month.Text, "a month's leading zero waits for its second digit");
                month.Text = "05";
                picker.GetType().GetField("m_DayFocused", Any).SetValue(picker, true);
                day.Text = "0";
                Assert.AreEqual("0", day.Text, "so does a day's");
                day.Text = "07";
                Assert.AreEqual(new DateTime(2009, 5, 7, 12, 5, 0), picker.Value);
            }
        }

        [Test]
        public void DatePickerReturnsTheChosenDateOrNone()
        {
            using (DatePickerFrm picker = new DatePickerFrm())
            {
                // The param string sets the starting date, and there is no data. ResultTable gives
                // "DateTime" as the short date string when the calendar is checked and an empty
                // string when it is not.
                picker.SetParam("DateTime=2020-05-06;", null);
                picker.Show();
                DateTimePicker calendar = Field<DateTimePicker>(picker, "dateTimePicker1");
                Assert.AreEqual(new DateTime(2020, 5, 6), calendar.Value.Date);
                calendar.Checked = true;
                Field<Button>(picker, "button1").PerformClick();
                Assert.AreEqual(new DateTime(2020, 5, 6).ToShortDateString(), picker.ResultTable["DateTime"]);
                calendar.Checked = false;
                Field<Button>(picker, "button1").PerformClick();
                Assert.AreEqual("", picker.ResultTable["DateTime"]);
            }
        }

        [Test]
        public void TreeHasEveryLevelOnce()
        {
            // Two roots with an empty ParentId, their children, and a grandchild under 11. Row 12
            // has State "0".
            DataSet ds = new DataSet();
            DataTable t = ds.Tables.Add("Dict");
            foreach (string c in new[] { "Id", "Name", "ParentId", "State" }) t.Columns.Add(c);
            t.Rows.Add("1", "根甲", "", "1");
            t.Rows.Add("2", "根乙", "", "1");
            t.Rows.Add("11", "甲一", "1", "1");
            t.Rows.Add("12", "甲二", "1", "0");
            t.Rows.Add("21", "乙一", "2", "1");
            t.Rows.Add("111", "甲一一", "11", "1");
            TreeView tree = new TreeView();
            // The assertions expect node text of the form "[Id]Name", with every node appearing
            // once and only under its own parent.
            TreeViewHelper.Instance.CreateTreeViewNodes(tree, ds, "Id", "Name", "ParentId", "Id", "State");
            Assert.AreEqual(2, tree.Nodes.Count);
            Assert.AreEqual(new[] { "[11]甲一", "[12]甲二" }, new[] { tree.Nodes[0].Nodes[0].Text, tree.Nodes[0].Nodes[1].Text });
            Assert.AreEqual("[21]乙一", tree.Nodes[1].Nodes[0].Text, "the second root gets its own children");
            Assert.AreEqual(1, tree.Nodes[1].Nodes.Count);
            Assert.AreEqual("[111]甲一一", tree.Nodes[0].Nodes[0].Nodes[0].Text);
            Assert.AreEqual(1, tree.Nodes[0].Nodes[0].Nodes.Count, "a grandchild is added once");
            // Row 12 has State "0" and must be drawn with a strikeout font.
            Assert.IsTrue(tree.Nodes[0].Nodes[1].NodeFont.Strikeout, "an inactive entry is struck out");
        }

        [Test]
        public void PermissionsAreTheLastUsersOnly()
        {
            // Builds a rights set with one function and one operation. For example, rights("查看")
            // gives FuncId "F查看" and OperateId "查看".
            Func<string, DataSet> rights = operate =>
            {
                DataSet ds = new DataSet();
                ds.Tables.Add("SYS_Func").Columns.Add("FuncId");
                ds.Tables.Add("SYS_Operate").Columns.Add("OperateId");
                ds.Tables["SYS_Func"].Rows.Add("F" + operate);
                ds.Tables["SYS_Operate"].Rows.Add(operate);
                return ds;
            };
            AuthorizationHelper.Instance.FuncDataSet = rights("删除");
            // The second assignment must replace the first rather than merge with it, so only 查看
            // stays allowed.
            AuthorizationHelper.Instance.FuncDataSet = rights("查看");
            ToolStrip strip = new ToolStrip();
            strip.Items.Add(new ToolStripButton("删除") { Tag = "删除" });
            strip.Items.Add(new ToolStripButton("查看") { Tag = "查看" });
            // Buttons are matched by Tag against the allowed operations, and those not allowed
            // become unavailable.
            AuthorizationHelper.Instance.CheckToolStrip(strip);
            Assert.IsFalse(strip.Items[0].Available, "the earlier user's operation is gone");
            Assert.IsTrue(strip.Items[1].Available);
            Assert.IsFalse(AuthorizationHelper.Instance.FuncEnabled("F删除"));
            Assert.IsTrue(AuthorizationHelper.Instance.OperateEnabled("查看"));
        }

        [Test]
        public void PinYinCodesFromTheTable()
        {
            // Readings are joined without separators. A character with two readings gives both,
            // joined by a comma, and a character not in the table, such as "A", is dropped.
            Assert.AreEqual("yunzishouhu", PinYinHelper.Instance.GetPinYin("云子守护"));
            Assert.AreEqual("xing,hang", PinYinHelper.Instance.GetPinYin("行"), "a character read two ways");
            Assert.AreEqual("tianqi", PinYinHelper.Instance.GetPinYin("天A气"), "characters not in the table are dropped");
        }

        [Test]
        public void ValidateHelperAcceptsAndRefusesByTheRules()
        {
            // Writes a rule file with two screens. 测试界面 has range, format and length rules for
            // controls and for a table column, and 表达式界面 adds expressions that compare columns
            // across rows and tables.
            Directory.CreateDirectory("Config/Validate");
            File.WriteAllText("Config/Validate/Test.Validate.config", @"<ValidateSettings><validateSettings><ValidateSetting>
  <fullName>测试界面</fullName>
  <validateSettings>
    <ValidateItemSetting><id>txtAge</id><text>年龄</text><minValue>1</minValue><maxValue>120</maxValue></ValidateItemSetting>
    <ValidateItemSetting><id>txtCode</id><text>代码</text><format>^[0-9]{6}$</format><maxLen>6</maxLen></ValidateItemSetting>
    <ValidateItemSetting><id>T.Count</id><text>数量</text><minValue>1</minValue><maxValue>9</maxValue></ValidateItemSetting>
  </validateSettings>
</ValidateSetting>
<ValidateSetting>
  <fullName>表达式界面</fullName>
  <validateSettings><ValidateItemSetting><id>T.Code</id><text>代码</text><format>^[0-9]{6}$</format></ValidateItemSetting></validateSettings>
  <expressionSettings>
    <ExpressionItemSetting><value>T.High &gt;= T.Low</value><field1>上限</field1><field2>下限</field2></ExpressionItemSetting>
    <ExpressionItemSetting><value>T.Low &gt;= Head.Floor</value><field1>下限</field1><field2>底数</field2></ExpressionItemSetting>
  </expressionSettings>
</ValidateSetting></validateSettings></ValidateSettings>");
            TextBox age = new TextBox { Name = "txtAge", Text = "30" };
            TextBox code = new TextBox { Name = "txtCode", Text = "600000" };
            // txtOther has no rule, so DoValidate must return true for it.
            TextBox free = new TextBox { Name = "txtOther", Text = "anything" };
            Assert.IsTrue(ValidateHelper.Instance.DoValidate("测试界面", age));
            Assert.IsTrue(ValidateHelper.Instance.DoValidate("测试界面", code));
            Assert.IsTrue(ValidateHelper.Instance.DoValidate("测试界面", free), "no rule: valid");

            age.Text = "130";
            code.Text = "60000A";
            // Runs with the message boxes closed automatically and collects their keys. "130"
            // breaks the 1–120 range and "60000A" breaks the six-digit format.
            var shown = TestEnv.ClosingMessageBoxes(() =>
            {
                Assert.IsFalse(ValidateHelper.Instance.DoValidate("测试界面", age));
                Assert.IsFalse(ValidateHelper.Instance.DoValidate("测试界面", code));
            });
            Assert.AreEqual(new[] { "PromptNumValueScope", "PromptFormat" }, shown);

            DataSet ds = new DataSet();
            DataTable t = ds.Tables.Add("T");
            // The T.Count rule applies to column Count of table T. The value 12 is outside 1–9,
            // and the column is Int64 to show that long values are range-checked too.
            t.Columns.Add("Count", typeof(long));
            t.Rows.Add(12L);
            shown = TestEnv.ClosingMessageBoxes(() => Assert.IsFalse(ValidateHelper.Instance.DoValidate("测试界面", ds), "a long column is checked too"));
            Assert.AreEqual(new[] { "PromptNumValueScope" }, shown);

            ds = new DataSet();
            t = ds.Tables.Add("T");
            t.Columns.Add("Code");
            // Low and High are Int16, so T.High >= T.Low is compared on short values. Head.Floor
            // comes from another table and is 0, so both rows pass.
            t.Columns.Add("Low", typeof(short));
            t.Columns.Add("High", typeof(short));
            t.Rows.Add("600000", (short)1, (short)5);
            t.Rows.Add("600001", (short)2, (short)9);
            ds.Tables.Add("Head").Columns.Add("Floor", typeof(short));
            ds.Tables["Head"].Rows.Add((short)0);
            shown = TestEnv.ClosingMessageBoxes(() => Assert.IsTrue(ValidateHelper.Instance.DoValidate("表达式界面", ds), "5 >= 1 on Int16, and a column of another table"));
            Assert.IsEmpty(shown);
            // The third row has Low 5 above High 3, so the comparison must fail even though that
            // row comes last.
            t.Rows.Add("600002", (short)5, (short)3);
            shown = TestEnv.ClosingMessageBoxes(() => Assert.IsFalse(ValidateHelper.Instance.DoValidate("表达式界面", ds), "a later row is compared too"));
            Assert.AreEqual(new[] { "PromptGreaterOrEqualError" }, shown);
            // With that row deleted, the code "12a" breaks the six-digit format even though this
            // rule sets no maxLen.
            t.Rows[2].Delete();
            t.Rows[0]["Code"] = "12a";
            shown = TestEnv.ClosingMessageBoxes(() => Assert.IsFalse(ValidateHelper.Instance.DoValidate("表达式界面", ds), "a format without length bounds"));
            Assert.AreEqual(new[] { "PromptFormat" }, shown);
        }

        [Test]
        public void ParamTextIsReadBackByTheForm()
        {
            Hashtable ht = new Hashtable();
            ht["KeyId"] = "12";
            ht["City"] = "北京";
            using (CForm form = new CForm())
            {
                // Appends malformed entries to a valid param string. "broken" has no "=", "=x" has
                // no key, and "a=b=c" splits at its last "=" into key "a=b" and value "c", so
                // three entries are read.
                form.Param = ParamHelper.GetStrFromHastable(ht) + "broken;=x;a=b=c;";
                Hashtable read = Field<Hashtable>(form, "m_ParamCache");
                Assert.AreEqual("12", read["KeyId"]);
                Assert.AreEqual("北京", read["City"]);
                Assert.AreEqual("c", read["a=b"], "the last '=' splits");
                Assert.AreEqual(3, read.Count, "entries without a key or '=' are dropped");
                // Assigning a new Param replaces the cache, and reading it back gives each pair
                // followed by ";".
                form.Param = "x=1";
                Assert.AreEqual("x=1;", form.Param, "each assignment replaces the last");
            }
        }

        [Test]
        public void CloseAsksWhenBoundDataChangedAndStaysWithoutAnAnswer()
        {
            DataSet ds = new DataSet();
            ds.Tables.Add("T").Columns.Add("Name");
            ds.Tables[0].Rows.Add("a");
            ds.AcceptChanges();
            using (CForm form = new CForm())
            {
                form.MainBindingSource = new BindingSource(ds, "T");
                form.Show();
                // m_KeyCount is forced to 1 before Name is edited. With a pending change, Close
                // must ask, and with the question left unanswered the form stays open.
                form.GetType().GetField("m_KeyCount", Any).SetValue(form, 1);
                ds.Tables[0].Rows[0]["Name"] = "b";
                form.Close();
                Assert.IsFalse(form.IsDisposed, "the unanswered question keeps the form open");
                // Once the changes are accepted there is nothing to ask, so Close goes through and
                // disposes the form.
                ds.AcceptChanges();
                form.Close();
                Assert.IsTrue(form.IsDisposed);
            }
        }

        [Test]
        public void MessageBoxTakesLooseStrings()
        {
            var shown = TestEnv.ClosingMessageBoxes(() =>
            {
                // Covers a named message with arguments, a key passed as a string, plain text with
                // a caption, and a "{0}…{1}" format string. The collected list holds the key, or
                // the formatted text when the string is not a key.
                CMessageBox.ShowError(CMessageName.PromptNumMinValue, "年龄", "1");
                CMessageBox.ShowInformation("SH_CCOMBOX_DISPLAY_NOT_EXIST", "杭州");
                CMessageBox.ShowError("出错了", "标题");
                CMessageBox.ShowInformation("{0}的年龄是{1}", "小明", "30");
            });
            Assert.AreEqual(new[] { "PromptNumMinValue", "SH_CCOMBOX_DISPLAY_NOT_EXIST", "出错了", "小明的年龄是30" }, shown);
        }
    }
}
