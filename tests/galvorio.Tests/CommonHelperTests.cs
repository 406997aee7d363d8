/*
 * Checks shared helpers one at a time. It covers the enum-to-DataView helper, the mouse-stroke
 * direction tests, zipping and unzipping with a password, and the Explorer verb and registry value
 * helpers. It also covers reading a validation XML file into settings objects and the colour round
 * trip behind screen colour text. Tests that touch disk or registry use Guid-based names so runs
 * do not collide, and they remove what they create.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using galvorio.Common;
using galvorio.Configuration;
using ICSharpCode.SharpZipLib.Zip;
using Microsoft.Win32;
using NUnit.Framework;

namespace galvorio.Tests
{
    public class CommonHelperTests
    {
        [Test]
        public void EnumViewHasOneRowAValueWithItsDescription()
        {
            // The view has a key column holding each member's numeric value as text and a value
            // column holding its Description, one row per member in value order, so five members
            // give keys 0 to 4.
            DataView view = FrameEnumHelper.GetEnumView(typeof(TriggerCornerFunType));
            Assert.AreEqual(5, view.Count);
            string[] descriptions = { "显示桌面", "切换窗口", "组合快捷键", "任务管理器", "关闭窗口" };
            for (int i = 0; i < view.Count; i++)
            {
                Assert.AreEqual(i.ToString(), view[i]["key"]);
                Assert.AreEqual(descriptions[i], view[i]["value"]);
            }
            Assert.AreEqual("切换窗口", FrameEnumHelper.GetEnumDescription(TriggerCornerFunType.切换窗口));
            // Parsing a key back gives the member again, so a stored key round-trips to the enum.
            Assert.AreEqual(TriggerCornerFunType.组合快捷键, (TriggerCornerFunType)Enum.Parse(typeof(TriggerCornerFunType), view[2]["key"].ToString()));
            Assert.AreNotSame(view, FrameEnumHelper.GetEnumView(typeof(TriggerCornerFunType)), "a new view each call");

            // A member without a Description falls back to its name in the value column, which is
            // why filtering on the name finds it.
            DataView modifiers = FrameEnumHelper.GetEnumView(typeof(HotKey.KeyModifiers));
            modifiers.RowFilter = "value='WindowsKey'";
            Assert.AreEqual("8", modifiers[0]["key"], "no Description: the name");
        }

        static Point P(int x, int y) { return new Point(x, y); }

        /// <summary>
        /// Reduces a stroke to what MouseHelper's line tests take: the first and last points, the
        /// point at index Length/2 (index 2 of a five-point stroke) and the bounding box. It
        /// returns the six answers in the order right, left, down, up, down-then-right,
        /// right-then-down.
        /// </summary>
        static bool[] Directions(params Point[] stroke)
        {
            Point first = stroke[0], last = stroke[stroke.Length - 1], middle = stroke[stroke.Length / 2];
            // min starts at 10000 and max at 0 so the first on-screen point replaces both.
            Point max = new Point(0, 0), min = new Point(10000, 10000);
            foreach (Point p in stroke)
            {
                max = new Point(Math.Max(max.X, p.X), Math.Max(max.Y, p.Y));
                min = new Point(Math.Min(min.X, p.X), Math.Min(min.Y, p.Y));
            }
            MouseHelper m = MouseHelper.Instance;
            return new[] { m.rightLine(first, last, max, min), m.leftLine(first, last, max, min), m.downLine(first, last, max, min),
                m.upLine(first, last, max, min), m.downRightLine(first, last, max, min, middle), m.rightDownLine(first, last, max, min, middle) };
        }

        [Test]
        public void EachStrokeIsTheOneDirectionDrawn()
        {
            Assert.AreEqual(new[] { true, false, false, false, false, false }, Directions(P(100, 100), P(130, 105), P(160, 98), P(200, 102)), "right");
            Assert.AreEqual(new[] { false, true, false, false, false, false }, Directions(P(200, 100), P(160, 104), P(130, 97), P(100, 100)), "left");
            Assert.AreEqual(new[] { false, false, true, false, false, false }, Directions(P(100, 100), P(104, 140), P(98, 170), P(101, 210)), "down");
            Assert.AreEqual(new[] { false, false, false, true, false, false }, Directions(P(100, 210), P(103, 170), P(97, 140), P(100, 100)), "up");
            // Both elbow strokes put their corner at the middle point, index 2, which only the
            // last two tests receive.
            Assert.AreEqual(new[] { false, false, false, false, true, false }, Directions(P(100, 100), P(100, 150), P(100, 200), P(150, 200), P(200, 200)), "down then right");
            Assert.AreEqual(new[] { false, false, false, false, false, true }, Directions(P(100, 100), P(150, 100), P(200, 100), P(200, 150), P(200, 200)), "right then down");
            // A stroke of about 10 pixels each way and a 45-degree diagonal match no direction, so
            // all six answers stay false, as in new bool[6].
            Assert.AreEqual(new bool[6], Directions(P(100, 100), P(105, 103), P(110, 108)), "too short");
            Assert.AreEqual(new bool[6], Directions(P(100, 100), P(150, 150), P(200, 200)), "diagonal");
        }

        [Test]
        public void ZipAndUnZipKeepTheFoldersAndThePassword()
        {
            string root = Path.Combine(Path.GetTempPath(), "galvorio-zip-" + Guid.NewGuid());
            string source = Path.Combine(root, "source");
            Directory.CreateDirectory(Path.Combine(source, "sub", "deep"));
            Directory.CreateDirectory(Path.Combine(source, "empty"));
            File.WriteAllText(Path.Combine(source, "a.txt"), "a");
            File.WriteAllText(Path.Combine(source, "sub", "deep", "b.txt"), "备份");
            try
            {
                // The archive may be written inside the folder it packs, as the mail window does.
                string inside = root + "\\source\\ab.zip";
                // Zip takes the folder, the archive path and a password; an archive made with an
                // empty password unzips with an empty one.
                ZipClass.Zip(root + "\\source", inside, "");
                UnZipClass.UnZip(inside, root + "\\plain", "");
                Assert.AreEqual("备份", File.ReadAllText(Path.Combine(root, "plain", "sub", "deep", "b.txt")));
                // Empty folders survive the round trip, and the archive being written is not
                // packed into itself.
                Assert.IsTrue(Directory.Exists(Path.Combine(root, "plain", "empty")));
                Assert.IsFalse(File.Exists(Path.Combine(root, "plain", "ab.zip")));

                string locked = Path.Combine(root, "locked.RD");
                ZipClass.Zip(source, locked, "secret");
                // A wrong password and an empty one both raise ZipException.
                Assert.Throws<ZipException>(() => UnZipClass.UnZip(locked, Path.Combine(root, "wrong"), "other"));
                Assert.Throws<ZipException>(() => UnZipClass.UnZip(locked, Path.Combine(root, "none"), ""));
                UnZipClass.UnZip(locked, Path.Combine(root, "right"), "secret");
                Assert.AreEqual("a", File.ReadAllText(Path.Combine(root, "right", "a.txt")));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Test]
        public void ExplorerVerbIsWrittenReadModifiedAndDeleted()
        {
            // A Guid in N form (32 hex digits, no hyphens) makes the verb name unique per run.
            string name = "测试云子菜单" + Guid.NewGuid().ToString("N");
            Assert.IsFalse(RegeditEdit.isFileReg(name));
            // FileRegW writes a file verb with its command line, FileRegM replaces that command
            // and delFileReg removes it. The Dir methods do the same for folders and are kept
            // apart from the file ones.
            RegeditEdit.FileRegW(name, "/opt/RemindService.exe \"%1\"");
            Assert.IsTrue(RegeditEdit.isFileReg(name));
            Assert.IsFalse(RegeditEdit.isDirReg(name), "the file verb is not a folder verb");
            Assert.AreEqual("/opt/RemindService.exe \"%1\"", RegeditEdit.getFileRegValue(name));
            RegeditEdit.FileRegM(name, "/new/RemindService.exe \"%1\"");
            Assert.AreEqual("/new/RemindService.exe \"%1\"", RegeditEdit.getFileRegValue(name));
            RegeditEdit.delFileReg(name);
            Assert.IsFalse(RegeditEdit.isFileReg(name));

            RegeditEdit.DirRegW(name, "RemindSet.exe \"%1\"");
            Assert.AreEqual("RemindSet.exe \"%1\"", RegeditEdit.getDirRegValue(name));
            RegeditEdit.delDirReg(name);
            Assert.IsFalse(RegeditEdit.isDirReg(name));

            using (RegistryKey run = Registry.CurrentUser.CreateSubKey("Software\\galvorio-test"))
                run.SetValue(name, "x");
            // DeleteRegistPath takes the full key path including its hive name and removes one
            // value from that key.
            RegeditEdit.DeleteRegistPath("HKEY_CURRENT_USER\\Software\\galvorio-test", name);
            using (RegistryKey run = Registry.CurrentUser.OpenSubKey("Software\\galvorio-test"))
                Assert.IsNull(run.GetValue(name));
        }

        [Test]
        public void ValidateFileReadsIntoSettings()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".Validate.config");
            // Element names follow the settings classes' members; &lt; is the escaped form of <
            // inside the expression text.
            File.WriteAllText(file, @"<ValidateSettings><validateSettings><ValidateSetting>
  <fullName>galvorio.Win.EmailSetFrm</fullName>
  <validateSettings><ValidateItemSetting><id>txtEmail</id><text>邮箱</text><nullable>0</nullable><maxLen>50</maxLen><maxValue>99.5</maxValue></ValidateItemSetting></validateSettings>
  <expressionSettings><ExpressionItemSetting><value>T.A &lt;= T.B</value><field1>开始</field1><field2>结束</field2></ExpressionItemSetting></expressionSettings>
</ValidateSetting></validateSettings></ValidateSettings>");
            try
            {
                ValidateSettings settings = new XmlConfigHelper().Get(typeof(ValidateSettings), file) as ValidateSettings;
                ValidateSetting screen = settings.validateSettings[0];
                Assert.AreEqual("galvorio.Win.EmailSetFrm", screen.fullName);
                ValidateItemSetting item = screen.validateSettings[0];
                Assert.AreEqual("txtEmail", item.id);
                Assert.AreEqual("0", item.nullable);
                Assert.AreEqual(50, item.maxLen);
                // minLen is absent from the XML, so it keeps -1.
                Assert.AreEqual(-1, item.minLen, "unset stays -1");
                Assert.AreEqual(99.5m, item.maxValue);
                Assert.AreEqual("T.A <= T.B", screen.expressionSettings[0].value);

                File.WriteAllText(file, "<other/>");
                // A file whose root element does not match the type yields null, not an exception.
                Assert.IsNull(new XmlConfigHelper().Get(typeof(ValidateSettings), file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Test]
        public void ScreenColourTextIsItsSixHexDigits()
        {
            Color picked = Color.FromArgb(255, 0x12, 0xAB, 0x3C);
            // The Name of a colour built from ARGB is its value in lower-case hex. For 0xFF12AB3C
            // that gives ff12ab3c, and skipping the two alpha digits leaves 12ab3c.
            Assert.AreEqual("12ab3c", Win32APICall.RGB(Win32APICall.ParseRGB(picked)).Name.Substring(2, 6));
        }
    }
}
