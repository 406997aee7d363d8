/*
 * Drives forms and Remind methods that rely on the web-services process Servers starts on port
 * 18765, resetting the Config folder before each test. Private-or-public controls and event
 * handlers are reached by reflection through Field and Call, so the tests depend on those member
 * names. The tests cover stock lookup and adding, price-limit alerts, weather by city, translation
 * of a copied word, and update checks with the new-version form.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using AutoUpdate;
using galvorio.Common;
using galvorio.Win;
using galvorio.Win.NewWeather;
using galvorio.Win.OfFrm;
using NUnit.Framework;

namespace galvorio.Tests
{
    public class WebScreenTests
    {
        /// <summary>
        /// Instance members of any visibility, so that the forms' controls and handlers can be
        /// reached by name.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        [SetUp]
        public void SetUp()
        {
            TestEnv.ResetConfig();
            Servers.StartWebServices();
        }

        /// <summary>
        /// GetField returns null for an unknown name, so a renamed member shows up here as a
        /// NullReferenceException.
        /// </summary>
        static T Field<T>(object owner, string name) { return (T)owner.GetType().GetField(name, Any).GetValue(owner); }
        /// <summary>
        /// Reflection wraps any exception thrown by the handler in a TargetInvocationException.
        /// </summary>
        static void Call(object owner, string method, params object[] args) { owner.GetType().GetMethod(method, Any).Invoke(owner, args); }

        [Test]
        public void StockLookedUpOnlineIsAddedWithItsName()
        {
            DataSet all = Remind.Instance.readXml(Remind.m_pathAllStock);
            // Removing code 000002 from the all-stocks file means the form can only find it
            // through the online lookup.
            all.Tables["AllStock"].Select("code='000002'")[0].Delete();
            Remind.Instance.writeXMLDs(all, Remind.m_pathAllStock);
            int added = 0;
            using (FrmStockAdd form = new FrmStockAdd())
            {
                form.OnAddStock += () => added++;
                form.Show();
                ListBox list = Field<ListBox>(form, "lbStock");
                using (System.Drawing.Graphics g = list.CreateGraphics())
                    Assert.DoesNotThrow(() => Call(form, "lbStock_DrawItem", list, new DrawItemEventArgs(g, list.Font, System.Drawing.Rectangle.Empty, -1, DrawItemState.None)), "the empty list draws");
                TextBox name = Field<TextBox>(form, "txtStockName");
                name.Text = "000002";
                // The handler is called directly, because setting Text does not raise KeyUp.
                Call(form, "txtStockName_KeyUp", name, new KeyEventArgs(Keys.D2));
                // Exactly one match is expected, prefixed with the sz market.
                Assert.AreEqual(new object[] { "sz000002 - 万科A" }, new ArrayList(list.Items).ToArray(), "found by the quote service, only in sz");
                list.SelectedIndex = 0;
                Call(form, "lbStock_Click", list, EventArgs.Empty);
                Call(form, "btnAdd_Click", null, EventArgs.Empty);
            }
            Assert.AreEqual(1, added);
            DataRow stock = Remind.Instance.readXml(Remind.m_pathMyStock).Tables["MyStock"].Rows[0];
            // The added stock is read from row 0 of MyStock, so the reset file must have no
            // MyStock rows before the test.
            Assert.AreEqual(new object[] { "sz", "000002", "万科A", "01", "2" }, new[] { stock["type"], stock["code"], stock["name"], stock["sorting"], stock["status"] });
            // The lookup re-adds 000002 to the all-stocks file, with the py column filled in.
            Assert.AreEqual("WKA", Remind.Instance.readXml(Remind.m_pathAllStock).Tables["AllStock"].Select("code='000002'")[0]["py"], "pinyin initials");
            Assert.IsFalse(Remind.Instance.checkStockValid("sh600001"), "unknown to the quote service: delisted");
        }

        [Test]
        public void AlertOnlyForAStockPastItsLimitAndOnlyOnce()
        {
            DataSet ds = Remind.Instance.readXml(Remind.m_pathMyStock);
            // Each row holds type, code, name, sorting, status and then two limit columns. 600000
            // has only "10.00" in the first limit column and 000002 has only "7.80" in the second.
            // 000001 has 12 and 10, and at the price 10.85 given in the assertion message it sits
            // between them, so it raises no alert.
            ds.Tables["MyStock"].Rows.Add("sh", "600000", "浦发银行", "01", "2", "10.00", "");
            ds.Tables["MyStock"].Rows.Add("sz", "000001", "平安银行", "02", "2", "12", "10");
            ds.Tables["MyStock"].Rows.Add("sz", "000002", "万科A", "03", "2", "", "7.80");
            Remind.Instance.writeXMLDs(ds, Remind.m_pathMyStock);

            DataTable alerts = Remind.Instance.runStockService(Remind.Instance.readXml(Remind.m_pathMyStock).Tables["MyStock"]);
            // Alerts come back in MyStock row order; the first alert's Do text must contain one
            // limit marker and the second's the other.
            Assert.AreEqual(new[] { "600000", "000002" }, new[] { alerts.Rows[0]["code"], alerts.Rows[1]["code"] });
            Assert.AreEqual(2, alerts.Rows.Count, "平安银行 at 10.85 stays between 10 and 12");
            StringAssert.Contains("上限", alerts.Rows[0]["Do"].ToString());
            StringAssert.Contains("下限", alerts.Rows[1]["Do"].ToString());
            // The second run reads the file afresh and must return nothing, so the first run's
            // alerts have to be remembered between runs.
            Assert.AreEqual(0, Remind.Instance.runStockService(Remind.Instance.readXml(Remind.m_pathMyStock).Tables["MyStock"]).Rows.Count, "each alert once");
        }

        [Test]
        public void WeatherOfTheCityAndAChangedCity()
        {
            // An empty cache with the three columns the forms fill in.
            DataTable cache = new DataTable();
            foreach (string c in new[] { "cityCode", "data", "lastDate" }) cache.Columns.Add(c);
            int saved = 0;
            using (FrmWeather form = new FrmWeather("北京", cache))
            {
                form.OnSaveSuccess += () => saved++;
                form.Show();
                ListBox list = Field<ListBox>(form, "lstWeather");
                Assert.AreEqual(3, list.Items.Count);
                StringAssert.Contains("晴  -5~3℃", list.Items[0].ToString());
                Field<TextBox>(form, "txtCity").Text = "广州";
                // Saving a new city refreshes the list, raises OnSaveSuccess once and stores the
                // city in CommonInfo.
                Field<Button>(form, "btnSave").PerformClick();
                StringAssert.Contains("12~22℃", list.Items[0].ToString());
            }
            Assert.AreEqual(1, saved);
            Assert.AreEqual("广州", Remind.Instance.readXml(Remind.m_pathRemind).Tables["CommonInfo"].Rows[0]["WeatherCity"]);
            // Two rows dated today are expected, one for each city looked up.
            Assert.AreEqual(2, cache.Select("lastDate='" + DateTime.Today.ToString("yyyy-MM-dd") + "'").Length, "kept for the day");

            // Reuses the same cache for a third city in the simpler form.
            RemindShortcutKeyChoiceFrm simple = new RemindShortcutKeyChoiceFrm("上海", cache);
            // The mode is set before Show, so the form loads weather for that city.
            simple.m_funType = FunType.天气预报;
            simple.Show();
            StringAssert.StartsWith("上海  今天  阴", Field<ListBox>(simple, "lstShortcutKey").Items[0].ToString());
            simple.Close();
        }

        [Test]
        public void CopiedWordIsTranslated()
        {
            RemindShortcutKeyChoiceFrm form = new RemindShortcutKeyChoiceFrm();
            form.m_funType = FunType.中英文翻译;
            // The copied text has spaces around it, but the first list item must be the trimmed
            // word.
            form.m_translation = " meeting ";
            form.Show();
            Assert.AreEqual(new object[] { "meeting", "会议" }, new ArrayList(Field<ListBox>(form, "lstShortcutKey").Items).ToArray());
            form.Close();
        }

        [Test]
        public void UpdateFoundOnlyWhenTheServerIsNewer()
        {
            // A unique temp folder, so runs cannot see each other's downloads.
            string folder = Path.Combine(Path.GetTempPath(), "galvorio-update-" + Guid.NewGuid().ToString("N"));
            AppUpdater updater = new AppUpdater();
            updater.UpdaterUrl = "http://127.0.0.1:18765/update/UpdateList.xml";
            // Returns true once the update list has been downloaded into the folder.
            Assert.IsTrue(updater.DownAutoUpdateFile(folder + "\\"));
            string server = Path.Combine(folder, "UpdateList.xml");
            Hashtable files;
            // The server list is compared with the UpdateList.xml beside the tests. The expected
            // result is 2, with the server's version 1.1 in Version and as the RemindService.exe
            // entry in files.
            Assert.AreEqual(2, updater.CheckForUpdate(server, TestEnv.PathOf("UpdateList.xml"), out files));
            Assert.AreEqual("1.1", updater.Version);
            Assert.AreEqual("1.1", files["RemindService.exe"]);
            // Comparing a list with itself yields 0.
            Assert.AreEqual(0, updater.CheckForUpdate(server, server, out files), "same versions: nothing to update");
            updater.UpdaterUrl = "http://127.0.0.1:18765/update/Missing.xml";
            // A list that does not exist on the server makes the download return false.
            Assert.IsFalse(updater.DownAutoUpdateFile(folder + "2"));
            Directory.Delete(folder, true);

            using (NewVersionFrm form = new NewVersionFrm("1.1", "说明"))
            {
                form.Show();
                // Ignore must set DialogResult.Ignore and, as checked after the form is disposed,
                // store the offered version as ignoreVersion in CommonInfo.
                Field<Button>(form, "btnIgnore").PerformClick();
                Assert.AreEqual(DialogResult.Ignore, form.DialogResult);
            }
            Assert.AreEqual("1.1", Remind.Instance.readXml(Remind.m_pathRemind).Tables["CommonInfo"].Rows[0]["ignoreVersion"]);
        }
    }
}
