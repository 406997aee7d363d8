/*
 * Shows a month calendar, a label with the lunar date of the selected day, and a list of quick
 * memos read from the Menology data file. One shared instance is created on demand through
 * Instance. The constructor builds the controls and loads the data at once, and reFreshData can be
 * called again later to reload the file. Changing the calendar selection updates only the
 * lunar-date label, not the memo list.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using galvorio.Common;

namespace galvorio.Win
{
    /// <summary>
    /// 日历:公历与农历日期,以及Menology数据文件中的速记
    /// </summary>
    public class MenologyCtl : CUserControl
    {
        private static MenologyCtl m_Instance = null;

        /// <summary>
        /// The instance is created on first read and reused afterwards; the public constructor can
        /// still create other instances.
        /// </summary>
        public static MenologyCtl Instance
        {
            get
            {
                if (m_Instance == null)
                    m_Instance = new MenologyCtl();
                return m_Instance;
            }
        }

        public DataSet m_dsMenology = new DataSet();
        private MonthCalendar calMenology;
        private Label lblChineseDate;
        private ListBox lstMemo;

        public MenologyCtl()
        {
            calMenology = new MonthCalendar();
            calMenology.Location = new Point(6, 6);
            // Selection is limited to one day, so SelectionStart is the date used for the lunar
            // label.
            calMenology.MaxSelectionCount = 1;
            lblChineseDate = new Label();
            lblChineseDate.SetBounds(6, 170, 230, 20);
            lstMemo = new ListBox();
            lstMemo.SetBounds(6, 195, 230, 120);
            Controls.AddRange(new Control[] { calMenology, lblChineseDate, lstMemo });
            calMenology.DateChanged += delegate { showChineseDate(); };
            // Loading here also fills the lunar label for the initially selected date, because
            // reFreshData ends with showChineseDate.
            reFreshData();
        }

        private void showChineseDate()
        {
            lblChineseDate.Text = "农历 " + ChineseCalendarHelper.GetChineseDateTime(calMenology.SelectionStart);
        }

        /// <summary>
        /// 重新读取Menology数据文件
        /// </summary>
        public void reFreshData()
        {
            // A fresh DataSet replaces the old one, so rows from a previous read are not merged in
            // a second time.
            m_dsMenology = new DataSet();
            m_dsMenology.Merge(Remind.Instance.readXml(Remind.m_pathMenology));
            lstMemo.Items.Clear();
            // The file may have no FastMemo table, and then the list stays empty. Rows are ordered
            // by the index column. Each memo is cut to its first 30 characters, so a 45-character
            // memo shows characters 0 to 29.
            if (m_dsMenology.Tables["FastMemo"] != null)
                foreach (DataRow dr in m_dsMenology.Tables["FastMemo"].Select("", "index"))
                {
                    string content = dr["MemoContent"].ToString().Trim();
                    lstMemo.Items.Add(content.Length > 30 ? content.Substring(0, 30) : content);
                }
            showChineseDate();
        }
    }
}
