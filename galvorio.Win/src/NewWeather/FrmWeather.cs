/*
 * Shows one city's weather as one line per day, lets the user save a different city into the
 * CommonInfo row of the remind file, and can hand over to the compact view. getWeather is also
 * used by the compact window. It reads from a DataTable cache owned by the caller, keyed by city
 * and date, and fetches from the configured WeatherUrl only when today's entry is absent. Saving
 * the city reloads the list and then raises OnSaveSuccess. The compact link closes this form first
 * and then raises OnShowWeatherSimple.
 */
using System;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using galvorio.Common;

namespace galvorio.Win.NewWeather
{
    /// <summary>
    /// 天气预报(详细):城市最近几天的天气;可以更换城市(CommonInfo.WeatherCity),可以切换到简洁窗口
    /// </summary>
    public class FrmWeather : Form
    {
        public delegate void SaveSuccessHandle();
        /// <summary>
        /// 城市保存后
        /// </summary>
        public event SaveSuccessHandle OnSaveSuccess;
        public delegate void showWeatherSimpleHandle();
        /// <summary>
        /// 切换到简洁窗口
        /// </summary>
        public event showWeatherSimpleHandle OnShowWeatherSimple;

        private DataTable m_dtWeather;
        private TextBox txtCity;
        private Button btnSave;
        private ListBox lstWeather;
        private LinkLabel lnkSimple;

        public FrmWeather(string city, DataTable dtWeather)
        {
            m_dtWeather = dtWeather;
            InitializeComponent();
            txtCity.Text = city;
            // The list is filled on Load, so the cache table passed to the constructor is first
            // read when the form is shown.
            this.Load += delegate { showWeather(); };
            btnSave.Click += new EventHandler(btnSave_Click);
            lnkSimple.LinkClicked += delegate
            {
                // Because the form is closed first, the handler runs after this window is gone.
                Close();
                if (OnShowWeatherSimple != null) OnShowWeatherSimple();
            };
        }

        private void InitializeComponent()
        {
            this.Text = "天气预报";
            this.ClientSize = new Size(360, 200);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            txtCity = new TextBox();
            txtCity.SetBounds(12, 12, 150, 21);
            btnSave = new Button();
            btnSave.Text = "更换城市";
            btnSave.SetBounds(170, 11, 80, 23);
            lnkSimple = new LinkLabel();
            lnkSimple.Text = "简洁";
            lnkSimple.SetBounds(300, 15, 50, 20);
            lstWeather = new ListBox();
            lstWeather.SetBounds(12, 42, 336, 146);
            Controls.AddRange(new Control[] { txtCity, btnSave, lnkSimple, lstWeather });
        }

        /// <summary>
        /// 城市的天气,每天一行:城市,日期,天气,温度,风;当天取过的从dtWeather缓存中取;服务不通时抛出异常
        /// </summary>
        internal static string[] getWeather(string city, DataTable dtWeather)
        {
            string today = DateTime.Today.ToString("yyyy-MM-dd");
            // Cache rows hold cityCode, data and lastDate, and only a row dated today counts as a
            // hit. Single quotes in the city are doubled so the filter expression stays valid, so
            // a'b becomes a''b.
            DataRow[] cached = dtWeather.Select("cityCode='" + city.Replace("'", "''") + "' and lastDate='" + today + "'");
            string data = cached.Length > 0 ? cached[0]["data"].ToString()
                : Remind.Instance.getWebsource(ConfigurationManager.AppSettings["WeatherUrl"] + "?city=" + Uri.EscapeDataString(city));
            // The raw text is split into day lines and blank lines are dropped. A reply that is
            // empty or holds only newlines raises the exception below.
            string[] lines = data.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            if (lines.Length == 0)
                throw new Exception("网络无法访问或者天气服务出现问题");
            // On a fresh fetch, the older rows for the city are deleted and one row for today is
            // added, so the cache keeps at most one current row per city. The row is written only
            // after the data has proved non-empty. Rows.Add relies on the column order city, data,
            // date.
            if (cached.Length == 0)
            {
                foreach (DataRow old in dtWeather.Select("cityCode='" + city.Replace("'", "''") + "'"))
                    old.Delete();
                dtWeather.Rows.Add(city, data, today);
            }
            return lines;
        }

        private void showWeather()
        {
            lstWeather.Items.Clear();
            try
            {
                // Commas between fields are shown as two spaces. Any failure, including the
                // empty-reply exception, appears as a single list line instead of propagating.
                foreach (string line in getWeather(txtCity.Text.Trim(), m_dtWeather))
                    lstWeather.Items.Add(line.Replace(",", "  "));
            }
            catch (Exception ex)
            {
                lstWeather.Items.Add(ex.Message);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // The whole remind file is read, its first CommonInfo row is changed, and the file is
            // written back; that row must exist.
            DataSet ds = Remind.Instance.readXml(Remind.m_pathRemind);
            ds.Tables["CommonInfo"].Rows[0]["WeatherCity"] = txtCity.Text.Trim();
            Remind.Instance.writeXMLDs(ds, Remind.m_pathRemind);
            showWeather();
            if (OnSaveSuccess != null)
                OnSaveSuccess();
        }
    }
}
