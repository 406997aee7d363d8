/*
 * Dialog that edits the mail settings, SMS signature and recipient list kept in the Remind data
 * file. Load copies the first rows of EmailSet and SMS into text boxes and binds a copy of
 * EmailList to the grid. Save reads the file again and writes the edited values back. It then
 * replaces EmailList with the grid's copy and saves. Finally it tells the reminder form to reload
 * and raises OnSaveSuccess.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using galvorio.Common;

namespace galvorio.Win
{
    /// <summary>
    /// 邮箱/短信设置:EmailSet(发送与接收的邮箱、签名)、SMS(短信签名)与EmailList(常用收件人)
    /// </summary>
    public class EmailSetFrm : CForm
    {
        public delegate void SaveSuccessHandle();
        /// <summary>
        /// 保存成功后
        /// </summary>
        public event SaveSuccessHandle OnSaveSuccess;

        private CheckBox chkIsUse;
        private TextBox txtSmtp, txtPop, txtEmail, txtUserName, txtPwd, txtSign, txtSmsSign;
        private DataGridView dgvEmailList;
        private Button btnSave, btnClose;
        /// <summary>
        /// A detached copy of EmailList bound to the grid; its edits reach the file only when Save
        /// merges it back.
        /// </summary>
        private DataTable m_dtEmailList;

        public EmailSetFrm()
        {
            InitializeComponent();
            this.Load += new EventHandler(EmailSetFrm_Load);
            btnSave.Click += new EventHandler(btnSave_Click);
            btnClose.Click += delegate { Close(); };
        }

        /// <summary>
        /// 第row行加一个标签和文本框
        /// </summary>
        internal static TextBox addField(Control owner, string label, int row, int width)
        {
            Label lbl = new Label();
            lbl.Text = label;
            lbl.SetBounds(12, 40 + row * 27, 90, 20);
            TextBox txt = new TextBox();
            txt.SetBounds(105, 37 + row * 27, width, 21);
            owner.Controls.Add(lbl);
            owner.Controls.Add(txt);
            return txt;
        }

        /// <summary>
        /// Builds the controls in code; the grid starts below the seven field rows.
        /// </summary>
        private void InitializeComponent()
        {
            this.Text = "邮箱/短信设置";
            this.ClientSize = new Size(370, 430);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            chkIsUse = new CheckBox();
            chkIsUse.Text = "使用邮箱(发送提醒、接收邮件)";
            chkIsUse.SetBounds(12, 10, 300, 22);
            Controls.Add(chkIsUse);
            txtSmtp = addField(this, "SMTP服务器", 0, 250);
            txtPop = addField(this, "POP3服务器", 1, 250);
            txtEmail = addField(this, "邮箱地址", 2, 250);
            txtUserName = addField(this, "登录名", 3, 250);
            txtPwd = addField(this, "密码", 4, 250);
            txtPwd.UseSystemPasswordChar = true;
            txtSign = addField(this, "邮件签名", 5, 250);
            txtSmsSign = addField(this, "短信签名", 6, 250);
            dgvEmailList = new DataGridView();
            dgvEmailList.SetBounds(12, 230, 343, 150);
            Controls.Add(dgvEmailList);
            btnSave = new Button();
            btnSave.Text = "保存";
            btnSave.SetBounds(200, 392, 75, 25);
            btnClose = new Button();
            btnClose.Text = "关闭";
            btnClose.SetBounds(280, 392, 75, 25);
            Controls.Add(btnSave);
            Controls.Add(btnClose);
        }

        private void EmailSetFrm_Load(object sender, EventArgs e)
        {
            DataSet ds = Remind.Instance.readXml(Remind.m_pathRemind);
            // EmailSet and SMS must each hold at least one row; if either is empty, the form
            // throws while loading.
            DataRow set = ds.Tables["EmailSet"].Rows[0];
            chkIsUse.Checked = set["IsUse"].ToString() == "1";
            txtSmtp.Text = set["smtp"].ToString();
            txtPop.Text = set["pop"].ToString();
            txtEmail.Text = set["email"].ToString();
            txtUserName.Text = set["serverusername"].ToString();
            txtPwd.Text = set["pwd"].ToString();
            txtSign.Text = set["Sign"].ToString();
            txtSmsSign.Text = ds.Tables["SMS"].Rows[0]["sign"].ToString();
            m_dtEmailList = ds.Tables["EmailList"].Copy();
            dgvEmailList.DataSource = m_dtEmailList;
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty address is allowed; a non-empty one must pass isEmail.
                if (txtEmail.Text.Trim() != "" && !CommonMethod.Instance.isEmail(txtEmail.Text.Trim()))
                {
                    Remind.Instance.setTimerTip(this, "邮箱格式错误!");
                    return;
                }
                // Commits any cell still being edited, so its value is in m_dtEmailList before the
                // merge.
                dgvEmailList.EndEdit();
                // The file is read again, so the other tables are written back as they are stored
                // now, not as they were at load.
                DataSet ds = Remind.Instance.readXml(Remind.m_pathRemind);
                DataRow set = ds.Tables["EmailSet"].Rows[0];
                set["IsUse"] = chkIsUse.Checked ? "1" : "0";
                set["smtp"] = txtSmtp.Text.Trim();
                set["pop"] = txtPop.Text.Trim();
                set["email"] = txtEmail.Text.Trim();
                set["serverusername"] = txtUserName.Text.Trim();
                // The password and both signatures are saved untrimmed, unlike the server fields.
                set["pwd"] = txtPwd.Text;
                set["Sign"] = txtSign.Text;
                ds.Tables["SMS"].Rows[0]["sign"] = txtSmsSign.Text;
                // Clearing before Merge makes the grid's rows, deletions included, replace the
                // stored list.
                ds.Tables["EmailList"].Clear();
                ds.Tables["EmailList"].Merge(m_dtEmailList);
                Remind.Instance.writeXMLDs(ds, Remind.m_pathRemind);
                Remind.Instance.CallRemindFrm("reFreshData");
                Remind.Instance.setTimerTip(this, "保存成功!");
                // Raised only once writing and the reload request have both succeeded.
                if (OnSaveSuccess != null)
                    OnSaveSuccess();
            }
            catch (Exception ex)
            {
                // Errors, including a file missing an expected table, are shown as a message
                // rather than thrown.
                Remind.Instance.showMessage(ex.Message, 5);
            }
        }
    }
}
