/*
 * Lets the user tick contacts and returns their addresses as two strings, each entry ending in a
 * semicolon. Load copies the Linkman rows of the remind file, sorted by name, into a local table
 * with an unticked bool column and binds it to the grid. OK collects the ticked rows into m_Emails
 * and m_Mobiles and closes with OK; the caller reads the two fields afterwards.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using galvorio.Common;

namespace galvorio.Win
{
    /// <summary>
    /// 从联系人中选择收件人:勾选的联系人的邮箱与手机号(以;分隔)
    /// </summary>
    public class SendMailSelectDetailFrm : CForm
    {
        public string m_Emails = "";
        public string m_Mobiles = "";

        private DataGridView dgvLinkman;
        private Button btnOK, btnCancel;
        private DataTable m_dtLinkman;

        public SendMailSelectDetailFrm()
        {
            InitializeComponent();
            this.Load += new EventHandler(SendMailSelectDetailFrm_Load);
            btnOK.Click += new EventHandler(btnOK_Click);
        }

        private void InitializeComponent()
        {
            this.Text = "选择联系人";
            this.ClientSize = new Size(420, 320);
            this.StartPosition = FormStartPosition.CenterScreen;
            dgvLinkman = new DataGridView();
            dgvLinkman.SetBounds(12, 12, 396, 260);
            dgvLinkman.AllowUserToAddRows = false;
            Controls.Add(dgvLinkman);
            btnOK = new Button();
            btnOK.Text = "确定";
            btnOK.SetBounds(252, 282, 75, 25);
            btnCancel = new Button();
            btnCancel.Text = "取消";
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.SetBounds(333, 282, 75, 25);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
        }

        private void SendMailSelectDetailFrm_Load(object sender, EventArgs e)
        {
            m_dtLinkman = new DataTable();
            m_dtLinkman.Columns.Add("选择", typeof(bool));
            m_dtLinkman.Columns.Add("Name");
            m_dtLinkman.Columns.Add("Email");
            m_dtLinkman.Columns.Add("Mobile");
            foreach (DataRow dr in Remind.Instance.readXml(Remind.m_pathRemind).Tables["Linkman"].Select("", "Name"))
                m_dtLinkman.Rows.Add(false, dr["Name"], dr["Email"], dr["Mobile"]);
            dgvLinkman.DataSource = m_dtLinkman;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // This commits a checkbox still in edit, otherwise the last tick might not reach the
            // table before the Select.
            dgvLinkman.EndEdit();
            foreach (DataRow dr in m_dtLinkman.Select("选择=true"))
            {
                // Blank values are skipped. Two ticked contacts with emails a and b and one
                // without give "a;b;", and the mobile string can stay empty.
                if (dr["Email"].ToString().Trim() != "")
                    m_Emails += dr["Email"].ToString().Trim() + ";";
                if (dr["Mobile"].ToString().Trim() != "")
                    m_Mobiles += dr["Mobile"].ToString().Trim() + ";";
            }
            this.DialogResult = DialogResult.OK;
        }
    }
}
