/*
 * Changes the password kept as the Security app setting in the program's config file and records
 * the change in CommonInfo.isPChange of the remind file. The old password is checked only when
 * isPChange is not "0". The new password must be non-empty and typed the same twice. The config is
 * then written and its appSettings section reloaded before the remind file is updated. Each
 * outcome is reported by a timed tip, and the form stays open.
 */
using System;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using galvorio.Common;

namespace galvorio.Win
{
    /// <summary>
    /// 设置密码:数据备份(Security)的密码;设置后CommonInfo.isPChange为1,才能备份与还原
    /// </summary>
    public class SetPasswordFrm : CForm
    {
        private TextBox txtOld, txtNew, txtConfirm;
        private Button btnSave, btnClose;

        public SetPasswordFrm()
        {
            InitializeComponent();
            btnSave.Click += new EventHandler(btnSave_Click);
            btnClose.Click += delegate { Close(); };
        }

        private void InitializeComponent()
        {
            this.Text = "设置密码";
            this.ClientSize = new Size(370, 160);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            txtOld = EmailSetFrm.addField(this, "原密码", -1, 250);
            txtNew = EmailSetFrm.addField(this, "新密码", 0, 250);
            txtConfirm = EmailSetFrm.addField(this, "确认新密码", 1, 250);
            txtOld.UseSystemPasswordChar = txtNew.UseSystemPasswordChar = txtConfirm.UseSystemPasswordChar = true;
            btnSave = new Button();
            btnSave.Text = "保存";
            btnSave.SetBounds(200, 120, 75, 25);
            btnClose = new Button();
            btnClose.Text = "关闭";
            btnClose.SetBounds(280, 120, 75, 25);
            Controls.Add(btnSave);
            Controls.Add(btnClose);
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            DataSet ds = Remind.Instance.readXml(Remind.m_pathRemind);
            DataRow info = ds.Tables["CommonInfo"].Rows[0];
            System.Configuration.Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            // 第一次设置时没有原密码
            if (info["isPChange"].ToString() != "0" && txtOld.Text != config.AppSettings.Settings["Security"].Value)
            {
                Remind.Instance.setTimerTip(this, "原密码错误!");
                return;
            }
            if (txtNew.Text == "" || txtNew.Text != txtConfirm.Text)
            {
                Remind.Instance.setTimerTip(this, "两次输入的新密码不一致!");
                return;
            }
            config.AppSettings.Settings["Security"].Value = txtNew.Text;
            config.Save(ConfigurationSaveMode.Full);
            // The refresh makes later ConfigurationManager.AppSettings reads return the saved
            // value instead of the cached one.
            ConfigurationManager.RefreshSection("appSettings");
            info["isPChange"] = "1";
            Remind.Instance.writeXMLDs(ds, Remind.m_pathRemind);
            Remind.Instance.setTimerTip(this, "保存成功!");
        }
    }
}
