/*
 * Restores the reminder configuration from its backups when the form loads: it kills running
 * processes that match two executable names, then overwrites each live config file whose backup
 * exists. The button caption doubles as state, so a click repeats the restore, starts the service
 * executable, or closes the form, depending on the caption shown.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Diagnostics;


namespace rescue
{
    public partial class Form1 : Form
    {
        public string m_pathRemind = Application.StartupPath + "\\Config\\Remind.config";
        public string m_pathMenology = Application.StartupPath + "\\Config\\Menology.config";
        public string m_pathRemindBackup = Application.StartupPath + "\\Config\\RemindBackup.config";
        public string m_pathMenologyBackup = Application.StartupPath + "\\Config\\MenologyBackup.config";

        public Form1()
        {
            InitializeComponent();
        }

        private void Form1_Load(object sender, EventArgs e)
        {
            rescueDo();
            // Resets the caption that a successful rescueDo changed, so the first click repeats
            // the restore and only then offers to start the service.
            btnRescue.Text = "复原系统";
        }


        public void rescueDo()
        {
            try
            {
                //先结束守护程序，才能进行复原
                delProcess("RemindService.exe");
                delProcess("RemindSet.exe");

                // A missing backup leaves its live file untouched; the true flag lets the copy
                // replace an existing target.
                if (File.Exists(m_pathRemindBackup))
                    File.Copy(m_pathRemindBackup, m_pathRemind, true);

                if (File.Exists(m_pathMenologyBackup))
                    File.Copy(m_pathMenologyBackup, m_pathMenology, true);

                // Reached only if both kills and both copies succeed; any exception shows its
                // message and leaves the caption unchanged.
                btnRescue.Text = "启动云子守护";
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        public void delProcess(string ProcessName)
        {
            Process[] processes = System.Diagnostics.Process.GetProcesses();
            foreach (Process currentProc in processes)
            {
                // Process names carry no extension, so ".exe" is appended and both sides
                // lowercased; every matching instance is killed. Under Mono a program runs as the
                // mono binary with its exe among the arguments, and lists its threads as null.
                string cmdline = "/proc/" + currentProc.Id + "/cmdline";
                // The second test needs an exact, case-sensitive segment, e.g. cmdline
                // "mono\0/opt/app/RemindService.exe" splits into pieces that include
                // "RemindService.exe".
                if (currentProc.ProcessName.ToLower() + ".exe" == ProcessName.ToLower() || (File.Exists(cmdline) && Array.IndexOf(File.ReadAllText(cmdline).Split('\0', '/', '\\'), ProcessName) >= 0))
                {
                    for (int intIdx = 0; intIdx < currentProc.Threads.Count; intIdx++)
                        if (currentProc.Threads[intIdx] != null)
                            currentProc.Threads[intIdx].Dispose();
                    currentProc.Kill();
                    // The restore copies over files the process held, so it waits for the exit.
                    currentProc.WaitForExit();
                }
                // Each process in the snapshot is disposed, whether killed or not.
                currentProc.Dispose();
            }
        }

        private void btnRescue_Click(object sender, EventArgs e)
        {
            // Captions are compared exactly, so these strings must match those set in rescueDo and
            // the designer.
            if (btnRescue.Text == "复原系统")
            {
                rescueDo();
            }
            else if (btnRescue.Text == "启动云子守护")
            {
                // If the executable is absent nothing happens and the caption stays, so later
                // clicks retry.
                if (File.Exists(Application.StartupPath + "/RemindService.exe"))
                {
                    Process.Start(Application.StartupPath + "/RemindService.exe");
                    MessageBox.Show("启动成功");
                    btnRescue.Text = "关闭";
                }
            }
            else
            {
                this.Close();
            }
        }


    }
}
