/*
 * Edits the settings for folder synchronization by mail. The first EmailSyn row of the remind file
 * holds the mail account and an on/off flag, and the SynSet table of the sync file lists the
 * folders. Load reads both and binds a copy of SynSet to the grid. Save writes the account row
 * back, replaces SynSet with the edited copy and asks the remind window to reload its data. The
 * scan and clean buttons call the Synchronization singleton directly without saving first.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using galvorio.Common;
using galvorio.Syn;

namespace galvorio.Win
{
    /// <summary>
    /// 同步设置:同步用的邮箱(EmailSyn)与同步的文件夹(同步文件的SynSet),扫描与清理
    /// </summary>
    public class SynchronizationSet : CForm
    {
        private CheckBox chkIsUse;
        private TextBox txtSmtp, txtPop, txtEmail, txtToEmail, txtUserName, txtPwd, txtSign;
        private DataGridView dgvSynSet;
        private Button btnSave, btnScan, btnClean, btnClose;
        private DataTable m_dtSynSet;

        public SynchronizationSet()
        {
            InitializeComponent();
            this.Load += new EventHandler(SynchronizationSet_Load);
            btnSave.Click += new EventHandler(btnSave_Click);
            btnScan.Click += delegate { Synchronization.Instance.SynScan(); Remind.Instance.setTimerTip(this, "正在扫描..."); };
            btnClean.Click += delegate { Synchronization.Instance.cleanSyn(); };
            btnClose.Click += delegate { Close(); };
        }

        private TextBox addField(string label, int row)
        {
            return EmailSetFrm.addField(this, label, row, 350);
        }

        private void InitializeComponent()
        {
            this.Text = "同步设置";
            this.ClientSize = new Size(470, 440);
            this.StartPosition = FormStartPosition.CenterScreen;
            chkIsUse = new CheckBox();
            chkIsUse.Text = "使用邮件同步文件夹";
            chkIsUse.SetBounds(12, 10, 300, 22);
            Controls.Add(chkIsUse);
            txtSmtp = addField("SMTP服务器", 0);
            txtPop = addField("POP3服务器", 1);
            txtEmail = addField("本机邮箱", 2);
            txtToEmail = addField("对方邮箱", 3);
            txtUserName = addField("登录名", 4);
            txtPwd = addField("密码", 5);
            txtPwd.UseSystemPasswordChar = true;
            txtSign = addField("签名", 6);
            dgvSynSet = new DataGridView();
            dgvSynSet.SetBounds(12, 230, 446, 160);
            Controls.Add(dgvSynSet);
            btnScan = new Button();
            btnScan.Text = "扫描";
            btnScan.SetBounds(12, 402, 75, 25);
            btnClean = new Button();
            btnClean.Text = "清理";
            btnClean.SetBounds(93, 402, 75, 25);
            btnSave = new Button();
            btnSave.Text = "保存";
            btnSave.SetBounds(302, 402, 75, 25);
            btnClose = new Button();
            btnClose.Text = "关闭";
            btnClose.SetBounds(383, 402, 75, 25);
            Controls.AddRange(new Control[] { btnScan, btnClean, btnSave, btnClose });
        }

        private void SynchronizationSet_Load(object sender, EventArgs e)
        {
            DataRow syn = Remind.Instance.readXml(Remind.m_pathRemind).Tables["EmailSyn"].Rows[0];
            chkIsUse.Checked = syn["IsUse"].ToString() == "1";
            txtSmtp.Text = syn["smtp"].ToString();
            txtPop.Text = syn["Pop"].ToString();
            txtEmail.Text = syn["email"].ToString();
            txtToEmail.Text = syn["ToEmail"].ToString();
            txtUserName.Text = syn["serverusername"].ToString();
            txtPwd.Text = syn["pwd"].ToString();
            txtSign.Text = syn["Sign"].ToString();
            // A copy is bound, so grid edits stay local until Save, and closing without saving
            // discards them.
            m_dtSynSet = Remind.Instance.readXml(Remind.Instance.m_pathSyn).Tables["SynSet"].Copy();
            dgvSynSet.DataSource = m_dtSynSet;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                dgvSynSet.EndEdit();
                DataSet ds = Remind.Instance.readXml(Remind.m_pathRemind);
                DataRow syn = ds.Tables["EmailSyn"].Rows[0];
                // IsUse is stored as "1" or "0", matching the test in Load. Addresses and names
                // are trimmed, while the password and signature are kept exactly as typed.
                syn["IsUse"] = chkIsUse.Checked ? "1" : "0";
                syn["smtp"] = txtSmtp.Text.Trim();
                syn["Pop"] = txtPop.Text.Trim();
                syn["email"] = txtEmail.Text.Trim();
                syn["ToEmail"] = txtToEmail.Text.Trim();
                syn["serverusername"] = txtUserName.Text.Trim();
                syn["pwd"] = txtPwd.Text;
                syn["Sign"] = txtSign.Text;
                Remind.Instance.writeXMLDs(ds, Remind.m_pathRemind);
                DataSet dsSyn = Remind.Instance.readXml(Remind.Instance.m_pathSyn);
                // Clearing before the merge makes the saved folder list take its rows from the
                // grid's copy, not from a mix of old and new rows.
                dsSyn.Tables["SynSet"].Clear();
                dsSyn.Tables["SynSet"].Merge(m_dtSynSet);
                Remind.Instance.writeXMLDs(dsSyn, Remind.Instance.m_pathSyn);
                Remind.Instance.CallRemindFrm("reFreshData");
                Remind.Instance.setTimerTip(this, "保存成功!");
            }
            catch (Exception ex)
            {
                // Any failure in either file is shown as a message. A failure after the first
                // write leaves the remind file already saved.
                Remind.Instance.showMessage(ex.Message, 5);
            }
        }
    }
}
