/*
 * A small topmost window whose role is chosen by m_funType before it is shown. In the default
 * role, Active lists the ShortcutKey rows of DsParam for the KeyId in m_ParamCache. Enter, a
 * double click or a digit key runs the chosen row and closes with OK, while Escape closes with No.
 * In the other roles, Load fills the list with stock quotes, stock reminders, a translation or
 * today's weather. Actions this window cannot perform itself are handed to the owner through the
 * events.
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
    /// 一个快捷键对应多项时的选择窗口:列出该KeyId的各项,运行选中的一项(m_drv);Esc取消(返回No)。
    /// 按m_funType也用来显示股票行情、股票提醒、中英文翻译和简洁的天气预报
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
        /// <summary>
        /// This is the text to translate in the translation role; null is treated as empty.
        /// </summary>
        public string m_translation = "";
        /// <summary>
        /// runShortcutKey fills this through Remind.setDtShutdown before passing it to
        /// OnDtShunDown.
        /// </summary>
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
        private LinkLabel lnkMore;
        private DataView m_dvShortcutKey;
        private string m_city;
        private DataTable m_dtWeather;

        /// <summary>
        /// 简洁的天气预报,dtWeather为天气的缓存
        /// </summary>
        public RemindShortcutKeyChoiceFrm(string city, DataTable dtWeather) : this()
        {
            // Only the weather branch of Load reads these two fields.
            m_city = city;
            m_dtWeather = dtWeather;
        }

        public RemindShortcutKeyChoiceFrm()
        {
            InitializeComponent();
            this.Load += new EventHandler(RemindShortcutKeyChoiceFrm_Load);
            lnkMore.LinkClicked += new LinkLabelLinkClickedEventHandler(lnkMore_LinkClicked);
            this.Shown += new EventHandler(RemindShortcutKeyChoiceFrm_Shown);
            // Tag acts as an open/closed flag: Shown sets Open and FormClosed sets Close.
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
            lnkMore = new LinkLabel();
            lnkMore.Dock = DockStyle.Bottom;
            lnkMore.Visible = false;
            Controls.Add(lstShortcutKey);
            Controls.Add(lnkMore);
        }

        /// <summary>
        /// 股票行情、股票提醒、翻译、天气:列出内容,下方的链接打开股票设置或详细天气;取不到内容时抛出异常
        /// </summary>
        private void RemindShortcutKeyChoiceFrm_Load(object sender, EventArgs e)
        {
            // In the shortcut-key role the list is filled by Active, so Load leaves it alone.
            if (m_funType == FunType.快捷键选择)
                return;
            lstShortcutKey.Items.Clear();
            // The link is shown in every other role; the translation branch hides it again and the
            // weather branch relabels it.
            lnkMore.Visible = true;
            lnkMore.Text = "股票设置";
            if (m_funType == FunType.股票行情)
            {
                this.Text = "股票行情";
                DataTable myStock = Remind.Instance.readXml(Remind.m_pathMyStock).Tables["MyStock"];
                foreach (DataRow dr in myStock.Select("", "sorting"))
                {
                    // The quote key is the type column followed by the code column. A quote is
                    // shown only when it has more than 10 fields, fields 3 and 2 both parse, and
                    // field 2 is non-zero. For example, 10.5 and 10 give (0.5*100)/10 = +5.00%.
                    // Otherwise the name is followed by two dashes.
                    string[] quote = Remind.Instance.getStockQuote(dr["type"].ToString() + dr["code"]);
                    decimal price, close;
                    if (quote.Length > 10 && decimal.TryParse(quote[3], out price) && decimal.TryParse(quote[2], out close) && close != 0)
                        lstShortcutKey.Items.Add(dr["name"] + "  " + price + "  " + ((price - close) * 100 / close).ToString("+0.00;-0.00") + "%");
                    else
                        lstShortcutKey.Items.Add(dr["name"] + "  --");
                }
            }
            else if (m_funType == FunType.股票提醒)
            {
                this.Text = "股票提醒";
                // This role lists the Do column of every ShortcutKey row in DsParam, with no KeyId
                // filter.
                foreach (DataRow dr in DsParam.Tables["ShortcutKey"].Rows)
                    lstShortcutKey.Items.Add(dr["Do"]);
            }
            else if (m_funType == FunType.中英文翻译)
            {
                this.Text = "中英文翻译";
                lnkMore.Visible = false;
                string text = (m_translation ?? "").Trim();
                // The text is URL-escaped into the TranslateUrl query, and the raw reply is shown
                // as the result; an empty reply shows a not-found line.
                string result = Remind.Instance.getWebsource(ConfigurationManager.AppSettings["TranslateUrl"] + "?q=" + Uri.EscapeDataString(text));
                lstShortcutKey.Items.Add(text);
                lstShortcutKey.Items.Add(result == "" ? "没有找到翻译" : result);
            }
            else if (m_funType == FunType.天气预报)
            {
                this.Text = "天气预报";
                lnkMore.Text = "详细";
                // Only the first day line is shown, with its comma-separated fields joined by two
                // spaces.
                string[] today = NewWeather.FrmWeather.getWeather(m_city, m_dtWeather)[0].Split(',');
                lstShortcutKey.Items.Add(string.Join("  ", today));
            }
        }

        private void lnkMore_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // In the weather role the link closes this window with No before asking the owner for
            // the detail window. In any other role it only raises OnShowStockSet.
            if (m_funType == FunType.天气预报)
            {
                DialogResult = DialogResult.No;
                if (OnShowWeatherDetail != null) OnShowWeatherDetail();
            }
            else if (OnShowStockSet != null)
                OnShowStockSet();
        }

        /// <summary>
        /// 参数KeyId:列出DsParam中该KeyId且在用的快捷键,最近用过的在前
        /// </summary>
        public override void Active()
        {
            // The method returns early outside the shortcut-key role, or when DsParam has no
            // ShortcutKey table, leaving the list as it was.
            base.Active();
            if (m_funType != FunType.快捷键选择 || DsParam.Tables["ShortcutKey"] == null)
                return;
            // The view keeps only rows for this KeyId whose IsUse is not '0', with the newest
            // lastTime first. List position i maps to m_dvShortcutKey[i], which choose relies on.
            // Items are numbered from 1 to match the digit keys.
            m_dvShortcutKey = new DataView(DsParam.Tables["ShortcutKey"], "KeyId='" + m_ParamCache["KeyId"] + "' and IsUse<>'0'", "lastTime desc", DataViewRowState.CurrentRows);
            lstShortcutKey.Items.Clear();
            for (int i = 0; i < m_dvShortcutKey.Count; i++)
                lstShortcutKey.Items.Add((i + 1) + ". " + m_dvShortcutKey[i]["Do"]);
            // The first item is preselected, so Enter alone runs the most recently used entry.
            if (lstShortcutKey.Items.Count > 0)
                lstShortcutKey.SelectedIndex = 0;
        }

        private void RemindShortcutKeyChoiceFrm_Shown(object sender, EventArgs e)
        {
            Tag = "Open";
            lstShortcutKey.Focus();
            // The pointer is placed at the horizontal centre of the list, 8 pixels below its top
            // edge.
            if (m_isSetCursorPos)
                Cursor.Position = lstShortcutKey.PointToScreen(new Point(lstShortcutKey.Width / 2, 8));
        }

        private void lstShortcutKey_KeyDown(object sender, KeyEventArgs e)
        {
            // Digits 1 to 9 select and run the matching item, so D3 gives index 2. A digit beyond
            // the item count is ignored. The subtraction works because D1 to D9 are consecutive
            // Keys values.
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
            // Nothing happens outside the shortcut-key role or when no item is selected, so double
            // clicks and keys do nothing in the other roles.
            if (m_funType != FunType.快捷键选择 || lstShortcutKey.SelectedIndex < 0)
                return;
            m_drv = m_dvShortcutKey[lstShortcutKey.SelectedIndex];
            Hide();
            runShortcutKey(m_drv);
            // DialogResult is set only after the action has run, so the window closes once
            // runShortcutKey returns.
            DialogResult = DialogResult.OK;
        }

        private void runShortcutKey(DataRowView drv)
        {
            // Do values are tested in order: exact system commands, then prefixed system commands,
            // then any other system command, then plain text with no backslash or web link, which
            // is pasted, and finally paths or links, which go to doArray. The generic
            // system-prefix test must stay after the specific ones or they would never match.
            string todo = drv["Do"].ToString();
            if (todo == "S.系统快捷键--快速发送邮箱短信")
            {
                if (OnShortcutKeyForSendMail != null) OnShortcutKeyForSendMail();
            }
            else if (todo == "S.系统快捷键--10分钟后关机")
            {
                // setDtShutdown updates the field through ref before the new time is passed to the
                // event.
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
                // 其它系统快捷键:提醒窗口像这一行单独在它的按键上时那样运行它
                DataTable row = drv.Row.Table.Clone();
                // A one-row copy of the table is built because shortcutKey takes a DataTable. Only
                // the first open RemindFrm receives it, and nothing happens when none is open.
                row.ImportRow(drv.Row);
                foreach (Form form in Application.OpenForms)
                    if (form is RemindFrm)
                    {
                        ((RemindFrm)form).shortcutKey(row, drv["KeyName1"].ToString(), drv["KeyName2"].ToString());
                        break;
                    }
            }
            else if (!todo.Contains(@"\") && !todo.Contains("http://") && !todo.Contains("https://"))
            {
                // The text goes through the clipboard, and pasteWin is given the row's two key
                // names.
                Clipboard.SetText(todo);
                Remind.Instance.pasteWin(drv["KeyName1"].ToString(), drv["KeyName2"].ToString());
            }
            else
                Remind.Instance.doArray(todo, drv["NeedClose"].ToString());
        }
    }
}
