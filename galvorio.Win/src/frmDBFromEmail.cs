/*
 * Lists backup mails in a read-only, single-row grid and restores data from the attachment of the
 * row the user picks. The caller supplies the table, which needs an AttachmentPath column. The
 * restore result is shown as a timed tip, and OnSaveSuccess subscribers are told only when it
 * reads 还原成功.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using galvorio.Common;

namespace galvorio.Win
{
    /// <summary>
    /// 从邮箱还原:列出备份邮件,用选中的那一封的备份还原数据
    /// </summary>
    public class frmDBFromEmail : CForm
    {
        public delegate void SaveSuccessHandle();
        /// <summary>
        /// 还原成功后
        /// </summary>
        public event SaveSuccessHandle OnSaveSuccess;

        private DataGridView dgvMail;
        private Button btnImport, btnClose;
        private DataTable m_dtMail;

        public frmDBFromEmail(DataTable mails)
        {
            m_dtMail = mails;
            InitializeComponent();
            dgvMail.DataSource = m_dtMail;
            btnImport.Click += new EventHandler(btnImport_Click);
            btnClose.Click += delegate { Close(); };
        }

        private void InitializeComponent()
        {
            this.Text = "从邮箱还原数据";
            this.ClientSize = new Size(460, 300);
            this.StartPosition = FormStartPosition.CenterScreen;
            dgvMail = new DataGridView();
            dgvMail.SetBounds(12, 12, 436, 240);
            dgvMail.ReadOnly = true;
            dgvMail.AllowUserToAddRows = false;
            dgvMail.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgvMail.MultiSelect = false;
            Controls.Add(dgvMail);
            btnImport = new Button();
            btnImport.Text = "还原";
            btnImport.SetBounds(292, 262, 75, 25);
            btnClose = new Button();
            btnClose.Text = "关闭";
            btnClose.SetBounds(373, 262, 75, 25);
            Controls.Add(btnImport);
            Controls.Add(btnClose);
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            if (dgvMail.CurrentRow == null)
            {
                Remind.Instance.setTimerTip(this, "请选择一封备份邮件!");
                return;
            }
            // Reads the DataRowView bound to the current row, so the grid must stay bound to
            // m_dtMail for this cast to hold.
            string result = Remind.Instance.importDB(((DataRowView)dgvMail.CurrentRow.DataBoundItem)["AttachmentPath"].ToString());
            Remind.Instance.setTimerTip(this, result);
            if (result == "还原成功" && OnSaveSuccess != null)
                OnSaveSuccess();
        }
    }
}
