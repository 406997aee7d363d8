using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace galvorio.Tests
{
    /// <summary>
    /// What the tests share: the folder the programs run from, the processes they start, and
    /// closing the message boxes they show.
    /// </summary>
    static class TestEnv
    {
        public static string StartupPath { get { return Application.StartupPath; } }

        public static string PathOf(string name) { return Path.Combine(StartupPath, name); }

        /// <summary>The repository's folder, above the tests' own.</summary>
        public static string RepoPath(string relative)
        {
            DirectoryInfo dir = new DirectoryInfo(StartupPath);
            while (!File.Exists(Path.Combine(dir.FullName, "galvorio.sln")))
                dir = dir.Parent;
            return Path.Combine(dir.FullName, relative);
        }

        /// <summary>A fresh copy of the shipped data files in the tests' Config folder.</summary>
        public static string ResetConfig()
        {
            string config = PathOf("Config");
            if (Directory.Exists(config)) Directory.Delete(config, true);
            Directory.CreateDirectory(config);
            foreach (string file in Directory.GetFiles(RepoPath("galvorio.Win/Config")))
                File.Copy(file, Path.Combine(config, Path.GetFileName(file)));
            return config;
        }

        /// <summary>Changes row 0 of a table in a data file.</summary>
        public static void SetRow(string file, string table, params string[] columnValues)
        {
            System.Data.DataSet ds = galvorio.Common.Remind.Instance.readXml(file);
            for (int i = 0; i < columnValues.Length; i += 2)
                ds.Tables[table].Rows[0][columnValues[i]] = columnValues[i + 1];
            galvorio.Common.Remind.Instance.writeXMLDs(ds, file);
        }

        /// <summary>The running processes whose arguments name that exe: pid and command line.</summary>
        static Dictionary<int, string> Processes(string exeName)
        {
            Dictionary<int, string> found = new Dictionary<int, string>();
            foreach (string dir in Directory.GetDirectories("/proc"))
            {
                int pid;
                string cmd;
                if (!int.TryParse(Path.GetFileName(dir), out pid)) continue;
                try { cmd = File.ReadAllText(Path.Combine(dir, "cmdline")); }
                catch { continue; }
                if (Array.IndexOf(cmd.Split('\0', '/', '\\'), exeName) >= 0)
                    found[pid] = cmd.Replace('\0', ' ');
            }
            return found;
        }

        /// <summary>Command lines of the running processes whose arguments name that exe.</summary>
        public static List<string> Running(string exeName)
        {
            return new List<string>(Processes(exeName).Values);
        }

        /// <summary>Waits until a process of that exe runs; its command line, or null.</summary>
        public static string WaitRunning(string exeName, int milliseconds = 5000)
        {
            for (int waited = 0; waited < milliseconds; waited += 100)
            {
                List<string> found = Running(exeName);
                if (found.Count > 0) return found[0];
                Thread.Sleep(100);
            }
            return null;
        }

        public static void Kill(string exeName)
        {
            foreach (int pid in Processes(exeName).Keys)
                if (pid != System.Diagnostics.Process.GetCurrentProcess().Id)
                    try { System.Diagnostics.Process.GetProcessById(pid).Kill(); } catch { }
        }

        /// <summary>
        /// Runs the action while a timer closes every message box it shows; returns their texts.
        /// </summary>
        public static List<string> ClosingMessageBoxes(Action action)
        {
            List<string> texts = new List<string>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form form in new List<Form>(OpenForms()))
                    if (form.GetType().Name.Contains("MessageBox"))
                    {
                        texts.Add(MessageText(form));
                        form.Close();
                    }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
            return texts;
        }

        /// <summary>
        /// Runs the action while a timer clicks the button with that text on the windows it opens.
        /// </summary>
        public static void Answering(string buttonText, Action action)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form form in new List<Form>(OpenForms()))
                    foreach (Control control in form.Controls)
                        if (control is Button && control.Text == buttonText && form.Visible)
                            ((Button)control).PerformClick();
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
        }

        /// <summary>
        /// Runs the action while a timer answers the file dialog it opens with that path.
        /// </summary>
        public static void ChoosingFile(string path, Action action)
        {
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 100;
            timer.Tick += delegate
            {
                foreach (Form form in new List<Form>(OpenForms()))
                {
                    if (!form.GetType().FullName.Contains("CommonDialog")) continue;
                    timer.Stop();
                    Button accept = null;
                    foreach (Control control in form.Controls)
                    {
                        if (control is ComboBox && ((ComboBox)control).DropDownStyle == ComboBoxStyle.DropDown && !(control.GetType().Name.Contains("Dir")))
                            control.Text = path;
                        if (control is Button && (control.Text == "Save" || control.Text == "Open"))
                            accept = (Button)control;
                    }
                    accept.PerformClick();
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Dispose(); }
        }

        /// <summary>Keeps the tests' own config file and puts it back after the action.</summary>
        public static void KeepingAppConfig(Action action)
        {
            string config = PathOf("galvorio.Tests.exe.config");
            string saved = File.ReadAllText(config);
            try { action(); }
            finally
            {
                File.WriteAllText(config, saved);
                System.Configuration.ConfigurationManager.RefreshSection("appSettings");
            }
        }

        static IEnumerable<Form> OpenForms()
        {
            foreach (Form form in Application.OpenForms) yield return form;
        }

        static string MessageText(Form box)
        {
            var field = box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            return field == null ? box.Text : (string)field.GetValue(box);
        }
    }
}
