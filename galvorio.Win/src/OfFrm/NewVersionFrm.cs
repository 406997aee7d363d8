/*
 * Shows the release notes of a new version and reports the user's choice through DialogResult. The
 * update and later buttons close the dialog through their preset DialogResult. The ignore button
 * has none, so its handler first stores the version in the remind file and then sets Ignore, which
 * closes a form shown with ShowDialog.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using galvorio.Common;

namespace galvorio.Win.OfFrm
{
    /// <summary>
    /// 新版本提示:更新(Yes)、忽略此版本(Ignore,记入CommonInfo.ignoreVersion)、以后再说
    /// </summary>
    public class NewVersionFrm : Form
    {
        private string m_newVersion;
        private TextBox txtContent;
        private Button btnUpdate, btnIgnore, btnLater;

        public NewVersionFrm(string newVersion, string content)
        {
            m_newVersion = newVersion;
            InitializeComponent();
            this.Text = Remind.m_name + " 新版本 " + newVersion;
            txtContent.Text = content;
            btnIgnore.Click += new EventHandler(btnIgnore_Click);
        }

        private void InitializeComponent()
        {
            this.ClientSize = new Size(360, 220);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            txtContent = new TextBox();
            txtContent.Multiline = true;
            txtContent.ReadOnly = true;
            txtContent.ScrollBars = ScrollBars.Vertical;
            txtContent.SetBounds(12, 12, 336, 160);
            btnUpdate = new Button();
            btnUpdate.Text = "更新";
            btnUpdate.DialogResult = DialogResult.Yes;
            btnUpdate.SetBounds(12, 184, 90, 25);
            btnIgnore = new Button();
            btnIgnore.Text = "忽略此版本";
            btnIgnore.SetBounds(135, 184, 90, 25);
            btnLater = new Button();
            btnLater.Text = "以后再说";
            btnLater.DialogResult = DialogResult.Cancel;
            btnLater.SetBounds(258, 184, 90, 25);
            Controls.AddRange(new Control[] { txtContent, btnUpdate, btnIgnore, btnLater });
        }

        private void btnIgnore_Click(object sender, EventArgs e)
        {
            DataSet ds = Remind.Instance.readXml(Remind.m_pathRemind);
            ds.Tables["CommonInfo"].Rows[0]["ignoreVersion"] = m_newVersion;
            Remind.Instance.writeXMLDs(ds, Remind.m_pathRemind);
            DialogResult = DialogResult.Ignore;
        }
    }
}
