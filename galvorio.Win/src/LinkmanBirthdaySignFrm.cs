/*
 * Edits the email and SMS birthday greeting templates kept in the first BirthdaySign row of the
 * Remind file. The label shows the placeholder tokens Remind defines for the contact's name and
 * the day's date.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using galvorio.Common;

namespace galvorio.Win
{
    /// <summary>
    /// 生日祝福语:BirthdaySign的邮件与短信模板,其中的姓名与日期标记换成联系人的姓名与当天日期
    /// </summary>
    public class LinkmanBirthdaySignFrm : CForm
    {
        private TextBox txtEmail, txtSms;
        private Button btnSave, btnClose;

        public LinkmanBirthdaySignFrm()
        {
            InitializeComponent();
            this.Load += new EventHandler(LinkmanBirthdaySignFrm_Load);
            btnSave.Click += new EventHandler(btnSave_Click);
            btnClose.Click += delegate { Close(); };
        }

        private void InitializeComponent()
        {
            this.Text = "生日祝福语";
            this.ClientSize = new Size(400, 300);
            this.StartPosition = FormStartPosition.CenterScreen;
            Label tip = new Label();
            tip.Text = Remind.m_signName + " 为联系人姓名, " + Remind.m_signDate + " 为当天日期";
            tip.SetBounds(12, 10, 376, 20);
            Controls.Add(tip);
            txtEmail = new TextBox();
            txtEmail.Multiline = true;
            txtEmail.SetBounds(12, 35, 376, 140);
            txtSms = new TextBox();
            txtSms.SetBounds(12, 185, 376, 21);
            Controls.Add(txtEmail);
            Controls.Add(txtSms);
            btnSave = new Button();
            btnSave.Text = "保存";
            btnSave.SetBounds(232, 260, 75, 25);
            btnClose = new Button();
            btnClose.Text = "关闭";
            btnClose.SetBounds(313, 260, 75, 25);
            Controls.Add(btnSave);
            Controls.Add(btnClose);
        }

        private void LinkmanBirthdaySignFrm_Load(object sender, EventArgs e)
        {
            // BirthdaySign must hold a row; if it has none, loading throws.
            DataRow sign = Remind.Instance.readXml(Remind.m_pathRemind).Tables["BirthdaySign"].Rows[0];
            txtEmail.Text = sign["email"].ToString();
            txtSms.Text = sign["sms"].ToString();
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // The file is read again so that only the two template fields change; the other tables
            // are written back as currently stored.
            DataSet ds = Remind.Instance.readXml(Remind.m_pathRemind);
            ds.Tables["BirthdaySign"].Rows[0]["email"] = txtEmail.Text;
            ds.Tables["BirthdaySign"].Rows[0]["sms"] = txtSms.Text;
            // There is no try block, so write errors reach the caller of the click.
            Remind.Instance.writeXMLDs(ds, Remind.m_pathRemind);
            Remind.Instance.setTimerTip(this, "保存成功!");
        }
    }
}
