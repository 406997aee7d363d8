using System;
using System.Globalization;

namespace galvorio.Common
{
    /// <summary>
    /// 农历日期
    /// </summary>
    public static class ChineseCalendarHelper
    {
        private static ChineseLunisolarCalendar m_calendar = new ChineseLunisolarCalendar();
        private const string Stems = "甲乙丙丁戊己庚辛壬癸";
        private const string Branches = "子丑寅卯辰巳午未申酉戌亥";
        private const string Animals = "鼠牛虎兔龙蛇马羊猴鸡狗猪";
        private static readonly string[] Months = { "正", "二", "三", "四", "五", "六", "七", "八", "九", "十", "冬", "腊" };
        private static readonly string[] Days = { "初", "十", "廿", "三" };
        private const string Digits = "一二三四五六七八九十";

        /// <summary>
        /// 农历日期文字,如"丙午(马)年十月廿五":前6个字是年,其后是月和日
        /// </summary>
        public static string GetChineseDateTime(DateTime date)
        {
            int year = m_calendar.GetYear(date);
            int month = m_calendar.GetMonth(date);
            int day = m_calendar.GetDayOfMonth(date);
            int leapMonth = m_calendar.GetLeapMonth(year);
            bool isLeap = leapMonth > 0 && month == leapMonth;
            if (leapMonth > 0 && month >= leapMonth)
                month--;
            int sexagenary = m_calendar.GetSexagenaryYear(date);
            int stem = m_calendar.GetCelestialStem(sexagenary) - 1;
            int branch = m_calendar.GetTerrestrialBranch(sexagenary) - 1;
            string dayText = day == 10 ? "初十" : day == 20 ? "二十" : day == 30 ? "三十" : Days[day / 10] + Digits[(day - 1) % 10];
            return "" + Stems[stem] + Branches[branch] + "(" + Animals[branch] + ")年" + (isLeap ? "闰" : "") + Months[month - 1] + "月" + dayText;
        }
    }
}
