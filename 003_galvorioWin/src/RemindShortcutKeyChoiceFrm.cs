using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using galvorio.Common;

namespace galvorio.Win
{
    /// <summary>
    /// 一个快捷键对应多项时的选择窗口:列出该KeyId的各项,运行选中的一项(m_drv);Esc取消(返回No)
    /// </summary>
    public class RemindShortcutKeyChoiceFrm : CForm
    {
        public delegate void showStockSetHandle();
        public event showStockSetHandle OnShowStockSet;
        public delegate void showStockHandle();
        public event showStockHandle OnShowStock;
        public delegate void showTranslationHandle();
        public event showTranslationHandle OnShowTranslation;
        public delegate void reFreshDataHandle();
        public event reFreshDataHandle OnReFreshData;
        public delegate void shortcutKeyForSendMailHandle();
        public event shortcutKeyForSendMailHandle OnShortcutKeyForSendMail;
        public delegate void dtShunDown(DateTime dtShutdown);
        public event dtShunDown OnDtShunDown;
        public delegate void dt5Remind(DateTime dt5Remind);
        public event dt5Remind OnDt5Remind;
        public delegate void showWeatherHandle();
        public event showWeatherHandle OnShowWeather;
        public delegate void showWeatherDetailHandle();
        public event showWeatherDetailHandle OnShowWeatherDetail;

        /// <summary>
        /// 窗口的用途,默认为选择快捷键
        /// </summary>
        public FunType m_funType = FunType.快捷键选择;
        public string m_translation = "";
        public DateTime m_dtShutdown;
        public DateTime m_dt5Remind;
        /// <summary>
        /// 选中的快捷键行
        /// </summary>
        public DataRowView m_drv;
        /// <summary>
        /// 打开时是否把鼠标移到列表上(从鼠标操作打开时为false)
        /// </summary>
        public bool m_isSetCursorPos = true;

        private ListBox lstShortcutKey;
        private DataView m_dvShortcutKey;

        public RemindShortcutKeyChoiceFrm()
        {
            InitializeComponent();
            this.Shown += new EventHandler(RemindShortcutKeyChoiceFrm_Shown);
            this.FormClosed += delegate { Tag = "Close"; };
            lstShortcutKey.DoubleClick += delegate { choose(); };
            lstShortcutKey.KeyDown += new KeyEventHandler(lstShortcutKey_KeyDown);
        }

        private void InitializeComponent()
        {
            this.Text = "请选择";
            this.ClientSize = new Size(320, 180);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.KeyPreview = true;
            lstShortcutKey = new ListBox();
            lstShortcutKey.Dock = DockStyle.Fill;
            Controls.Add(lstShortcutKey);
        }

        /// <summary>
        /// 参数KeyId:列出DsParam中该KeyId且在用的快捷键,最近用过的在前
        /// </summary>
        public override void Active()
        {
            base.Active();
            if (m_funType != FunType.快捷键选择 || DsParam.Tables["ShortcutKey"] == null)
                return;
            m_dvShortcutKey = new DataView(DsParam.Tables["ShortcutKey"], "KeyId='" + m_ParamCache["KeyId"] + "' and IsUse<>'0'", "lastTime desc", DataViewRowState.CurrentRows);
            lstShortcutKey.Items.Clear();
            for (int i = 0; i < m_dvShortcutKey.Count; i++)
                lstShortcutKey.Items.Add((i + 1) + ". " + m_dvShortcutKey[i]["Do"]);
            if (lstShortcutKey.Items.Count > 0)
                lstShortcutKey.SelectedIndex = 0;
        }

        private void RemindShortcutKeyChoiceFrm_Shown(object sender, EventArgs e)
        {
            Tag = "Open";
            lstShortcutKey.Focus();
            if (m_isSetCursorPos)
                Cursor.Position = lstShortcutKey.PointToScreen(new Point(lstShortcutKey.Width / 2, 8));
        }

        private void lstShortcutKey_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                choose();
            else if (e.KeyCode == Keys.Escape)
                DialogResult = DialogResult.No;
            else if (e.KeyCode >= Keys.D1 && e.KeyCode <= Keys.D9 && e.KeyCode - Keys.D1 < lstShortcutKey.Items.Count)
            {
                lstShortcutKey.SelectedIndex = e.KeyCode - Keys.D1;
                choose();
            }
        }

        /// <summary>
        /// 选中一项:窗口先隐藏(粘贴回原来的窗口),再运行它
        /// </summary>
        private void choose()
        {
            if (lstShortcutKey.SelectedIndex < 0)
                return;
            m_drv = m_dvShortcutKey[lstShortcutKey.SelectedIndex];
            Hide();
            runShortcutKey(m_drv);
            DialogResult = DialogResult.OK;
        }

        private void runShortcutKey(DataRowView drv)
        {
            string todo = drv["Do"].ToString();
            if (todo == "S.系统快捷键--快速发送邮箱短信")
            {
                if (OnShortcutKeyForSendMail != null) OnShortcutKeyForSendMail();
            }
            else if (todo == "S.系统快捷键--10分钟后关机")
            {
                Remind.Instance.setDtShutdown(ref m_dtShutdown);
                if (OnDtShunDown != null) OnDtShunDown(m_dtShutdown);
            }
            else if (todo == "S.系统快捷键--5分钟后提醒")
            {
                Remind.Instance.setDt5Remind(ref m_dt5Remind);
                if (OnDt5Remind != null) OnDt5Remind(m_dt5Remind);
            }
            else if (todo.StartsWith("S.系统快捷键--股票行情"))
            {
                if (OnShowStock != null) OnShowStock();
            }
            else if (todo.StartsWith("S.系统快捷键--中英文翻译"))
            {
                if (OnShowTranslation != null) OnShowTranslation();
            }
            else if (todo.StartsWith("S.系统快捷键--天气预报"))
            {
                if (OnShowWeather != null) OnShowWeather();
            }
            else if (todo.StartsWith("S.系统快捷键--"))
            {
                // 其它系统快捷键由提醒窗口在单独的按键上运行
            }
            else if (!todo.Contains(@"\") && !todo.Contains("http://") && !todo.Contains("https://"))
            {
                Clipboard.SetText(todo);
                Remind.Instance.pasteWin(drv["KeyName1"].ToString(), drv["KeyName2"].ToString());
            }
            else
                Remind.Instance.doArray(todo, drv["NeedClose"].ToString());
        }
    }
}
