/*
 * Provides a single-line date entry, optionally with hours and minutes, whose Value is either a
 * DateTime or DBNull.Value. It is built from five masked boxes, a checkbox and a DateTimePicker
 * that shows only its drop-down button. Data flows two ways. Setting Value calls SetControlsText,
 * which writes the boxes and the checkbox. Typing, picking in the drop-down or clicking the
 * checkbox ends in SetBindValue, which rebuilds m_Value from the box texts and raises
 * ValueChanged. Each box checks its range on TextChanged and on LostFocus, and moves focus on to
 * the next box. When ShowTime is on, the time panel and the drop-down button share the right edge;
 * hovering a date box swaps the button in, and a timer swaps it back.
 */
#region Using
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
#endregion

namespace galvorio.Win
{
    public class CDateTimePicker : UserControl
    {

        #region Controls
        /// <summary>
        /// Year box; its mask "9999" takes up to four optional digits, so the text can be shorter
        /// than four characters while the user is typing.
        /// </summary>
        private MaskedTextBox txtYear;
        private Label lblYM;
        private MaskedTextBox txtMonth;
        private MaskedTextBox txtDay;
        private Label lblMD;
        /// <summary>
        /// Only the drop-down button of this picker is visible (20 px wide, docked right). A date
        /// picked here is copied into the boxes by dtPicker_ValueChanged.
        /// </summary>
        private DateTimePicker dtPicker;
        /// <summary>
        /// Checked means Value holds a date. Unchecked means Value is DBNull and SetControlsText
        /// has emptied and disabled every box.
        /// </summary>
        private CheckBox chkDate;
        private Label lblHM;
        private MaskedTextBox txtMinute;
        /// <summary>
        /// Holds the hour and minute boxes, docked right at the same edge as dtPicker. ShowTime and
        /// the hover timer decide which of the two is visible.
        /// </summary>
        private Panel timePanel;
        private MaskedTextBox txtHour;
        private IContainer components = null;
        #endregion

        #region Private variables
  
        /// <summary>
        /// Set when the whole control gets focus, so that CDateTimePicker1_LostFocus commits a
        /// value only after a matching GotFocus.
        /// </summary>
        bool m_DateFocused = false;
        /// <summary>
        /// Each flag is true only while its own box has focus. Each TextChanged handler returns
        /// early when its flag is false, so text written from code does not trigger auto-advance or
        /// range resets. This covers SetControlsText and the defaults written in LostFocus after
        /// the flag is cleared.
        /// </summary>
        bool m_YearFocused = false;
        bool m_MonthFocused = false;
        bool m_DayFocused = false;
        bool m_HourFocused = false;
        bool m_MinuteFocused = false;
        /// <summary>
        /// Caret position recorded on KeyDown, before an arrow key moves it. KeyUp compares against
        /// it to tell whether the caret was already at the start or the end of the box.
        /// </summary>
        int m_yearInputPos = 0;
        int m_monthInputPos = 0;
        int m_dayInputPos = 0;
        int m_HourInputPos = 0;
        int m_MinuteInputPos = 0;
        /// <summary>
        /// Restarted by ShowDtp on hover. After 1500 ms its tick hides the drop-down button again
        /// and brings back the time panel.
        /// </summary>
        Timer m_Timer = new Timer();
        DateTimePickerFormat m_Format = DateTimePickerFormat.Short;
        /// <summary>
        /// These bounds clamp the year in txtYear_LostFocus. They are also the limits that the
        /// MaxDateTime and MinDateTime setters compare against.
        /// </summary>
        DateTime m_MaxDateTime = Convert.ToDateTime("9998-12-31");
        DateTime m_MinDateTime = Convert.ToDateTime("1753-01-01");
        object m_Value = DateTime.Today;
        [Description("是否显示时间（小时：分钟）")]
        [Category("Self-customized")]
        [Browsable(true), DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        bool m_ShowTime = false;
        #endregion

        #region Event
    
        /// <summary>
        /// Backing delegate for ValueChanged. The explicit add and remove combine into this field
        /// so that SetBindValue can invoke it directly.
        /// </summary>
        EventHandler _ValueChanged_EventHandler;
        [Description("Value属性值改变事件")]
        [Category("Category")]
        public event EventHandler ValueChanged
        {
            add
            {
                _ValueChanged_EventHandler = (EventHandler)MulticastDelegate.Combine(_ValueChanged_EventHandler, value);
            }
            remove
            {
                _ValueChanged_EventHandler = (EventHandler)MulticastDelegate.Remove(_ValueChanged_EventHandler, value);
            }
        }
        #endregion

        #region Constructor
        public CDateTimePicker()
        {
            InitializeComponent();


                // The time panel starts hidden, so the default layout shows only the date boxes
                // and the drop-down button until ShowTime is set to true.
                timePanel.Visible = false;
             

            // All interaction handlers are wired here, only when DesignMode is false.
            if (!DesignMode)
            {
                //外围控件控制
                this.GotFocus += new EventHandler(CDateTimePicker1_GotFocus);
                // Losing focus from the control as a whole commits the current box texts through
                // SetBindValue.
                this.LostFocus += new EventHandler(CDateTimePicker1_LostFocus);
                //Year
                txtYear.GotFocus += new EventHandler(txtYear_GotFocus);
                txtYear.TextChanged += new EventHandler(txtYear_TextChanged);
                txtYear.LostFocus += new EventHandler(txtYear_LostFocus);
                txtYear.KeyDown += new KeyEventHandler(txtYear_KeyDown);
                txtYear.KeyUp += new KeyEventHandler(txtYear_KeyUp);
                // Hovering over any date box calls ShowDtp, which briefly reveals the drop-down
                // button when the time panel is occupying its place.
                txtYear.MouseHover += new EventHandler(txtYear_MouseHover);
                //Month
                txtMonth.GotFocus += new EventHandler(txtMonth_GotFocus);
                txtMonth.TextChanged += new EventHandler(txtMonth_TextChanged);
                txtMonth.LostFocus += new EventHandler(txtMonth_LostFocus);
                txtMonth.KeyDown += new KeyEventHandler(txtMonth_KeyDown);
                txtMonth.KeyUp += new KeyEventHandler(txtMonth_KeyUp);
                txtMonth.MouseHover += new EventHandler(txtMonth_MouseHover);
                //Day
                txtDay.GotFocus += new EventHandler(txtDay_GotFocus);
                txtDay.TextChanged += new EventHandler(txtDay_TextChanged);
                txtDay.LostFocus += new EventHandler(txtDay_LostFocus);
                txtDay.KeyDown += new KeyEventHandler(txtDay_KeyDown);
                txtDay.KeyUp += new KeyEventHandler(txtDay_KeyUp);
                txtDay.MouseHover += new EventHandler(txtDay_MouseHover);
                //Hour
                txtHour.GotFocus += new EventHandler(txtHour_GotFocus);
                txtHour.TextChanged += new EventHandler(txtHour_TextChanged);
                txtHour.LostFocus += new EventHandler(txtHour_LostFocus);
                txtHour.KeyDown += new KeyEventHandler(txtHour_KeyDown);
                txtHour.KeyUp += new KeyEventHandler(txtHour_KeyUp);
                //Minute
                txtMinute.GotFocus += new EventHandler(txtMinute_GotFocus);
                txtMinute.TextChanged += new EventHandler(txtMinute_TextChanged);
                txtMinute.LostFocus += new EventHandler(txtMinute_LostFocus);
                txtMinute.KeyDown += new KeyEventHandler(txtMinute_KeyDown);
                txtMinute.KeyUp += new KeyEventHandler(txtMinute_KeyUp);
                //DtPicker
                dtPicker.GotFocus += new EventHandler(dtPicker_GotFocus);
                dtPicker.ValueChanged += new EventHandler(dtPicker_ValueChanged);
                //CheckBox
                chkDate.Click += new EventHandler(chkDate_Click);
                //Timer
                m_Timer.Tick += new EventHandler(m_Timer_Tick);
                // How long, in ms, the drop-down button stays visible after ShowDtp before the
                // time panel returns.
                m_Timer.Interval = 1500;
            }
        }
        #endregion

     
        protected override void OnPaint(PaintEventArgs pe)
        {
            // Calling the base class OnPaint
            base.OnPaint(pe);
        }
        #region Self-customized property
        /// <summary>
        /// 是否显示CheckBox
        /// </summary>
        [Description("是否显示CheckBox")]
        [Category("Self-customized")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public bool ShowCheckBox
        {
            get
            {
                return chkDate.Visible;
            }
            set
            {
                chkDate.Visible = value;
            }
        }
        /// <summary>
        /// 是否复选CheckBox
        /// </summary>
        [Description("是否复选CheckBox")]
        [Category("Self-customized")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public bool Checked
        {
            get
            {
                return chkDate.Checked;
            }
            set
            {
                // Value follows the box (today, or DBNull). ValueChanged stays as it is until
                // SetBindValue next runs.
                chkDate.Checked = value;
                if (value)
                    Value = DateTime.Today;
                else
                    Value = DBNull.Value;
            }
        }
        /// <summary>
        /// 日期控件显示格式，暂时不起任何作用
        /// </summary>
        [Description("日期控件显示格式，暂时不起任何作用")]
        [Category("Self-customized")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(true)]

        public DateTimePickerFormat Format
        {
            get
            {
                return m_Format;
            }
            set
            {
                m_Format = value;
            }
        }
        /// <summary>
        /// 最大日期值，默认为DateTime.MaxValue
        /// </summary>
        [Description("最大日期值，默认为DateTime.MaxValue")]
        [Category("Self-customized")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public DateTime MaxDateTime
        {
            get
            {
                return m_MaxDateTime;
            }
            set
            {
                // Values later than 9998-12-31 are silently ignored. An accepted value is also
                // copied to dtPicker.MaxDate, which limits what the drop-down calendar offers.
                if (value > Convert.ToDateTime("9998-12-31"))
                    return;
                m_MaxDateTime = value;
                dtPicker.MaxDate = value;
            }
        }
        /// <summary>
        /// 最小日期值，默认为DateTime.MinValue
        /// </summary>
        [Description("最小日期值，默认为DateTime.MinValue")]
        [Category("Self-customized")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public DateTime MinDateTime
        {
            get
            {
                return m_MinDateTime;
            }
            set
            {
                // Only dates strictly later than 1753-01-01 are stored; that date itself or
                // anything earlier leaves the minimum unchanged. For example, setting 1900-01-01
                // stores it and also sets dtPicker.MinDate.
                if (value > Convert.ToDateTime("1753-01-01"))
                {
                    m_MinDateTime = value;
                    dtPicker.MinDate = value;
                }
            }
        }
        /// <summary>
        /// 控件值
        /// </summary>
        [Description("控件值")]
        [Bindable(true)]
        [Browsable(false)]
        [Category("DataBindings")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public object Value
        {
            get
            {
                return m_Value;
            }
            // Stores the object as given and redraws the boxes. The setter does not itself call
            // SetBindValue, so ValueChanged is not raised from here.
            set
            {
                m_Value = value;
                SetControlsText(value);
            }
        }

        [Browsable(false)]

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DateTime Date
        {
            get
            {
                // When unchecked, this returns today rather than the stored DBNull. When checked,
                // m_Value is converted, so it must be a DateTime or convertible to one.
                return chkDate.Checked ? Convert.ToDateTime(m_Value) : DateTime.Today;
            }
            
        }

        /// <summary>
        /// 是否显示时间选择器
        /// </summary>
        public bool ShowTime
        {
            get
            {
                return m_ShowTime;
            }
            // Shows either the time panel or the drop-down button, never both, because they occupy
            // the same right-hand slot. With time shown, the button appears only on hover.
            set
            {
                m_ShowTime = value;
                timePanel.Visible = value;
                dtPicker.Visible = !value;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// A null or DBNull argument empties and disables all five boxes and clears the checkbox.
        /// Any other argument is converted and spread across the boxes, which are then enabled and
        /// the box checked. Each text write fires that box's TextChanged, which acts only if the
        /// box has focus.
        /// </summary>
        private void SetControlsText(object dateTime)
        {
            if (dateTime == null || dateTime == DBNull.Value)
            {
                txtYear.Enabled = false;
                txtMonth.Enabled = false;
                txtDay.Enabled = false;
                txtHour.Enabled = false;
                txtMinute.Enabled = false;

                txtYear.Text = string.Empty;
                txtMonth.Text = string.Empty;
                txtDay.Text = string.Empty;
                txtHour.Text = string.Empty;
                txtMinute.Text = string.Empty;

                
                chkDate.Checked = false;
            }
            else
            {
                DateTime tDateTime = Convert.ToDateTime(dateTime);
                txtYear.Text = tDateTime.Year.ToString();
                txtMonth.Text = tDateTime.Month.ToString();
                txtDay.Text = tDateTime.Day.ToString();
                txtHour.Text = tDateTime.Hour.ToString();
                // Only minutes are zero-padded. For example, 2009-03-07 09:05 gives "2009", "3",
                // "7", "9" and "05".
                if (tDateTime.Minute < 10)
                    txtMinute.Text = "0" + tDateTime.Minute.ToString();
                else
                    txtMinute.Text = tDateTime.Minute.ToString();
                // Setting Checked from code does not raise Click, so chkDate_Click does not run
                // here.
                chkDate.Checked = true;
                
                txtYear.Enabled = true;
                txtMonth.Enabled = true;
                txtDay.Enabled = true;
                txtHour.Enabled = true;
                txtMinute.Enabled = true;
                
            }
        }
        /// <summary>
        /// 获得当前时间控件值所对应月份的天数，如2009年2月应它为28天
        /// </summary>
        /// <returns></returns>
        private int GetMaxDay()
        {
            // An empty year or month gives 31. Otherwise the method takes the first day of the
            // month, adds a month and steps back one day. For example, year 2008, month 2 gives
            // 2008-02-01, then 2008-03-01, then 2008-02-29, so it returns 29.
            if (txtYear.Text == string.Empty || txtMonth.Text == string.Empty)
                return 31;
            else
            {
                DateTime tDay = Convert.ToDateTime(txtYear.Text.Trim() + "-" + txtMonth.Text.Trim() + "-1");
                DateTime tNextMonth = tDay.AddMonths(1);
                tNextMonth = tNextMonth.AddDays(-1);
                return tNextMonth.Day;
            }
        }
        /// <summary>
        /// 根据时间选择器的时间年月日生成最终对象
        /// </summary>
        private void SetBindValue()
        {
            // The result stays DBNull unless the box is checked and all five boxes are non-empty,
            // even when the time panel is hidden. The parsed text has the form "year-month-day
            // hour:minute:00".
            object value = DBNull.Value;
            if (chkDate.Checked && txtYear.Text != string.Empty && txtMonth.Text != string.Empty
                && txtDay.Text != string.Empty && txtHour.Text != string.Empty && txtMinute.Text != string.Empty)
            {
                try
                {
                    value = Convert.ToDateTime(txtYear.Text.Trim() + "-"
                        + txtMonth.Text.Trim() + "-"
                        + txtDay.Text.Trim() + " "
                        + txtHour.Text.Trim() + ":"
                        + txtMinute.Text.Trim() + ":00");
                }
                catch
                {
                    // Parsing failed. Only an out-of-range day is repaired: for example, "2009",
                    // "2", "30" against a maximum of 28 resets the day to "1" and refocuses it.
                    // The value committed for this call stays DBNull.
                    int tDay = Convert.ToInt32(txtDay.Text.Trim());
                    int tDayMax = GetMaxDay();
                    if (tDay > tDayMax || tDay < 1)
                    {
                        txtDay.Text = "1";
                        txtDay.Focus();
                    }
                }
            }

            // Written to the field rather than through Value, so the boxes are not rewritten.
            // ValueChanged is raised on every call, even when the value did not change.
            m_Value = value;
            if (_ValueChanged_EventHandler != null)
                _ValueChanged_EventHandler(this, new EventArgs());
        }

        private void ShowDtp()
        {
            // Acts only when the time panel currently holds the slot. Hovering again while the
            // button is already visible does not restart the timer. Stop followed by Start makes
            // the 1500 ms count from now.
            if (ShowTime && !dtPicker.Visible)
            {
                timePanel.Visible = false;
                dtPicker.Visible = true;
                m_Timer.Stop();
                m_Timer.Start();
            }
        }
        #endregion

        #region Event handler
        #region CDateTimePicker
        /// <summary>
        /// Focus arriving at the control is handed to the year box. The flag records that the next
        /// LostFocus should commit.
        /// </summary>
        private void CDateTimePicker1_GotFocus(object sender, EventArgs e)
        {
            m_DateFocused = true;
            txtYear.Focus();
        }
        /// <summary>
        /// Commits once per focus round. The finally block clears the flag even if SetBindValue
        /// throws.
        /// </summary>
        private void CDateTimePicker1_LostFocus(object sender, EventArgs e)
        {
            if (!m_DateFocused)
                return; try
            {
                SetBindValue();
            }
            finally
            {
                m_DateFocused = false;
            }
        }
        #endregion
        #region Year
        private void txtYear_GotFocus(object sender, EventArgs e)
        {
            m_YearFocused = true;
            // Selects all four digits so that typing replaces the whole year.
            txtYear.SelectionStart = 0;
            txtYear.SelectionLength = 4;
        }
        private void txtYear_TextChanged(object sender, EventArgs e)
        {
            if (!m_YearFocused)
                return;
            string tTxtYear = txtYear.Text.Trim();
            // Auto-advances to the month box once four digits are present, which happens only
            // while the user is typing in this box.
            if (tTxtYear.Length == 4)
            {
                txtMonth.Focus();
            }
        }
        private void txtYear_LostFocus(object sender, EventArgs e)
        {
            m_YearFocused = false;
            // An empty year becomes the current year. A year outside the bounds is clamped to the
            // nearer bound and focus is sent back without committing; for example, 9999 becomes
            // 9998 with the default maximum.
            if (txtYear.Text == string.Empty)
                txtYear.Text = DateTime.Today.Year.ToString();
            int tYear = Convert.ToInt32(txtYear.Text.Trim());
            if (m_MaxDateTime.Year < tYear || m_MinDateTime.Year > tYear)
            {
                if (tYear > m_MaxDateTime.Year)
                    txtYear.Text = m_MaxDateTime.Year.ToString();
                if (tYear < m_MinDateTime.Year)
                    txtYear.Text = m_MinDateTime.Year.ToString();
                txtYear.Focus();
            }
            else
            {
                SetBindValue();
            }
        }
        private void txtYear_KeyDown(object sender, KeyEventArgs e)
        {
            // Recorded before the key takes effect, so KeyUp sees where the caret was.
            m_yearInputPos = txtYear.SelectionStart;
        }
        private void txtYear_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter moves to the month box. So does Right when the whole year is selected or when
            // the caret was already after the fourth digit.
            if (e.KeyData == Keys.Return
                || (e.KeyCode == Keys.Right && (txtYear.SelectionLength == 4 || (txtYear.SelectionLength == 0 && m_yearInputPos == 4))))
            {
                txtMonth.Focus();
            }
            else if ((e.KeyCode == Keys.Left && m_yearInputPos == 0))
            {
                this.Focus();
                // Focus goes to the control first, and then a Shift+Tab keystroke is posted so
                // that focus moves to the previous control in tab order.
                System.Windows.Forms.SendKeys.Send("+{Tab}");
            }
        }
        
        private void txtYear_MouseHover(object sender, EventArgs e)
        {
            ShowDtp();
        }
        #endregion
        #region Month
        private void txtMonth_GotFocus(object sender, EventArgs e)
        {
            m_MonthFocused = true;
            txtMonth.SelectionStart = 0;
            txtMonth.SelectionLength = 2;
        }
        private void txtMonth_TextChanged(object sender, EventArgs e)
        {
            if (!m_MonthFocused)
                return;
            string tTxtMonth = txtMonth.Text.Trim();
            // A first "0" waits for its second digit; the value is taken then.
            if (tTxtMonth == "0")
                return;
            if (tTxtMonth.Length >= 1)
            {
                // Values 13 to 99, or "00", reset to "1", and that reset re-enters this handler. A
                // valid two-digit month advances to the day box. SetBindValue runs after every
                // keystroke so that Value follows the typing.
                int tMonth = Convert.ToInt32(tTxtMonth);

                if (tMonth > 12 || tMonth < 1)
                {
                    txtMonth.Text = "1";
                    txtMonth.Focus();
                }
                else if (tTxtMonth.Length == 2)
                {
                    txtDay.Focus();
                }
            }
            SetBindValue();
        }
        private void txtMonth_LostFocus(object sender, EventArgs e)
        {
            m_MonthFocused = false;
            // An empty month defaults to "1" on leave. An invalid month is reset and refocused
            // instead of being committed.
            if (txtMonth.Text == string.Empty)
                txtMonth.Text = "1";
            int tMonth = Convert.ToInt32(txtMonth.Text.Trim());
            if (tMonth > 12 || tMonth < 1)
            {
                txtMonth.Text = "1";
                txtMonth.Focus();
            }
            else
            {
                SetBindValue();
            }
        }
        private void txtMonth_KeyDown(object sender, KeyEventArgs e)
        {
            m_monthInputPos = txtMonth.SelectionStart;
        }
        private void txtMonth_KeyUp(object sender, KeyEventArgs e)
        {
            // Same navigation as the year box, with the end of the text at position 2. Left from
            // the start goes back to the year box.
            if (e.KeyData == Keys.Return
                || (e.KeyCode == Keys.Right && (txtMonth.SelectionLength == 2 || (txtMonth.SelectionLength == 0 && m_monthInputPos == 2))))
            {
                txtDay.Focus();
            }
            else if ((e.KeyCode == Keys.Left && m_monthInputPos == 0))
            {
                txtYear.Focus();
            }
        }
       
        private void txtMonth_MouseHover(object sender, EventArgs e)
        {
            ShowDtp();
        }
        #endregion
        #region Day
        private void txtDay_GotFocus(object sender, EventArgs e)
        {
            m_DayFocused = true;
            txtDay.SelectionStart = 0;
            txtDay.SelectionLength = 2;
        }
        private void txtDay_TextChanged(object sender, EventArgs e)
        {
            if (!m_DayFocused)
                return;
            string tTxtDay = txtDay.Text.Trim();
            // A first "0" waits for its second digit; the value is taken then.
            if (tTxtDay == "0")
                return;
            if (tTxtDay.Length >= 1)
            {
                int tDay = Convert.ToInt32(tTxtDay);
                // The limit depends on the current year and month texts. For example, "31" in
                // month 4 exceeds 30, so the day is reset to "1".
                int tDayMax = GetMaxDay();
                if (tDay > tDayMax || tDay < 1)
                {
                    txtDay.Text = "1";
                    txtDay.Focus();
                }
                else if (tTxtDay.Length == 2)
                {
                    // A valid two-digit day advances focus to the hour box.
                    txtHour.Focus();
                }
            }
            SetBindValue();
        }
        private void txtDay_LostFocus(object sender, EventArgs e)
        {
            m_DayFocused = false;
            // An empty day defaults to "1". A day beyond GetMaxDay, such as "30" in February, is
            // reset and refocused instead of being committed.
            if (txtDay.Text == string.Empty)
                txtDay.Text = "1";
            int tDay = Convert.ToInt32(txtDay.Text.Trim());
            int tDayMax = GetMaxDay();
            if (tDay > tDayMax || tDay < 1)
            {
                txtDay.Text = "1";
                txtDay.Focus();
            }
            else
            {
                SetBindValue();
            }
        }
        private void txtDay_KeyDown(object sender, KeyEventArgs e)
        {
            m_dayInputPos = txtDay.SelectionStart;
        }
        private void txtDay_KeyUp(object sender, KeyEventArgs e)
        {
            // Left from the start returns to the month box. Enter, or a Right arrow that left the
            // caret where it was (as happens at the end of the text) or a fully selected day,
            // moves on: to the hour box when ShowTime is on, otherwise out of the control with
            // Tab.
            if (e.KeyCode == Keys.Left && m_dayInputPos == 0)
            {
                txtMonth.Focus();
            }
            else if (e.KeyData == Keys.Return
                || (e.KeyCode == Keys.Right && (txtDay.SelectionStart == m_dayInputPos || txtDay.SelectionLength == 2)))
            {
                if (ShowTime)
                {
                    txtHour.Focus();
                }
                else
                {
                    this.Focus();
                    System.Windows.Forms.SendKeys.Send("{Tab}");
                }
            }   
        }
    
        private void txtDay_MouseHover(object sender, EventArgs e)
        {
            ShowDtp();
        }
        #endregion
        #region Hour
        private void txtHour_GotFocus(object sender, EventArgs e)
        {
            m_HourFocused = true;
            txtHour.SelectionStart = 0;
            txtHour.SelectionLength = 2;
        }
        private void txtHour_TextChanged(object sender, EventArgs e)
        {
            if (!m_HourFocused)
                return;
            string tTxtHour = txtHour.Text.Trim();
            if (tTxtHour.Length >= 1)
            {
                int tHour = Convert.ToInt32(tTxtHour);
                // Hours 24 to 99 reset to "00"; unlike month and day, "00" is valid here. A valid
                // two-digit hour advances to the minute box.
                if (tHour >= 24 || tHour < 0)
                {
                    txtHour.Text = "00";
                    txtHour.Focus();
                }
                else if (tTxtHour.Length == 2)
                {
                    txtMinute.Focus();
                }
            }
            SetBindValue();
        }
        private void txtHour_LostFocus(object sender, EventArgs e)
        {
            m_HourFocused = false;
            // An empty hour defaults to "00". A value of 24 or more is reset and refocused instead
            // of being committed.
            if (txtHour.Text == string.Empty)
                txtHour.Text = "00";
            int tHour = Convert.ToInt32(txtHour.Text.Trim());
            if (tHour >= 24 || tHour < 0)
            {
                txtHour.Text = "00";
                txtHour.Focus();
            }
            else
            {
                SetBindValue();
            }
        }
        private void txtHour_KeyDown(object sender, KeyEventArgs e)
        {
            m_HourInputPos = txtHour.SelectionStart;
        }
        private void txtHour_KeyUp(object sender, KeyEventArgs e)
        {

            // Enter, or Right at the end of the text or with both digits selected, moves to the
            // minute box. Left at the start returns to the day box.
            if (e.KeyData == Keys.Return
                || (e.KeyCode == Keys.Right && (txtHour.SelectionLength == 2 || (txtHour.SelectionLength == 0 && m_HourInputPos == 2))))
            {
                txtMinute.Focus();
            }
            else if (e.KeyCode == Keys.Left && m_HourInputPos == 0)
            {
                txtDay.Focus();
            }
        }
        #endregion
        #region Minute
        private void txtMinute_GotFocus(object sender, EventArgs e)
        {
            m_MinuteFocused = true;
            txtMinute.SelectionStart = 0;
            txtMinute.SelectionLength = 2;
        }
        private void txtMinute_TextChanged(object sender, EventArgs e)
        {
            if (!m_MinuteFocused)
                return;
            string tTxtMinute = txtMinute.Text.Trim();
            // No range check happens here. Two digits move focus off the box, which runs
            // txtMinute_LostFocus and its 0 to 59 check.
            if (tTxtMinute.Length == 2)
            {
                this.Focus();
            }
            SetBindValue();
        }
        private void txtMinute_LostFocus(object sender, EventArgs e)
        {
            m_MinuteFocused = false;
            if (txtMinute.Text == string.Empty)
                txtMinute.Text = "00";
            int tMinute = Convert.ToInt32(txtMinute.Text.Trim());
            // Minutes 60 to 99 are reset to "00" and refocused, so an out-of-range minute is never
            // committed.
            if (tMinute >= 60 || tMinute < 0)
            {
                txtMinute.Text = "00";
                txtMinute.Focus();
            }
            else
            {
                SetBindValue();
            }
        }
        private void txtMinute_KeyDown(object sender, KeyEventArgs e)
        {
            m_MinuteInputPos = txtMinute.SelectionStart;
        }
        private void txtMinute_KeyUp(object sender, KeyEventArgs e)
        {
            // Left at the start returns to the hour box. Enter or Right at the end leaves the
            // control forward with a posted Tab.
            if (e.KeyCode == Keys.Left && m_MinuteInputPos == 0)
            {
                txtHour.Focus();
            }
            else if (e.KeyData == Keys.Return
              || (e.KeyCode == Keys.Right && (txtMinute.SelectionStart == m_MinuteInputPos || txtMinute.SelectionLength == 2)))
            {
                this.Focus();
                System.Windows.Forms.SendKeys.Send("{Tab}");
            }
        }
        #endregion
        private void dtPicker_GotFocus(object sender, EventArgs e)
        {
            // Seeds the calendar with the current value, or with today when empty. If this differs
            // from the picker's previous value, dtPicker_ValueChanged runs and copies it into the
            // boxes.
            dtPicker.Value = m_Value == null || m_Value == DBNull.Value ? DateTime.Today : Convert.ToDateTime(m_Value);
        }
        private void dtPicker_ValueChanged(object sender, EventArgs e)
        {
            // The picked date, including its time part, fills the boxes and checks the box;
            // SetBindValue then commits it and raises ValueChanged.
            SetControlsText(dtPicker.Value);
            SetBindValue();
        }
        private void chkDate_Click(object sender, EventArgs e)
        {
            // Runs after the checkbox has already toggled itself. Checking fills the boxes with
            // the current time when ShowTime is on, otherwise with today's date.
            if (chkDate.Checked)
            {
                SetControlsText(m_ShowTime ? DateTime.Now : DateTime.Today);
            }
            else
            {
                // If ControlBindingValueAllowDBNull returns false, the tick is restored and
                // nothing else changes, so Value keeps its date.
                if (!ValidateHelper.Instance.ControlBindingValueAllowDBNull(this))
                {
                    chkDate.Checked = true;
                    return;
                }
             
                SetControlsText(null);
            }
            // Commits the new state: a date when checked, DBNull when cleared. Focus then goes to
            // the year box so the user can edit the date.
            SetBindValue();
            if (chkDate.Checked)
            {
                txtYear.Focus();
            }
        }
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            // Ends the hover started in ShowDtp. Stopping the timer makes each hover a single
            // swap-back.
            if (ShowTime)
            {
                timePanel.Visible = true;
                dtPicker.Visible = false;
                m_Timer.Stop();
            }
        }
        #endregion

        #region Component Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The hover timer is not in components, so it is stopped and released here.
            if (disposing)
                m_Timer.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The checkbox sits at the left, followed by year, month and day boxes separated by "-"
        /// labels, with dtPicker and the hour:minute panel docked right. Tab indexes run checkbox
        /// 1, year 2, month 3, day 4, hour 5, minute 6. The initial box texts are replaced whenever
        /// Value is set.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtYear = new System.Windows.Forms.MaskedTextBox();
            this.lblYM = new System.Windows.Forms.Label();
            this.txtMonth = new System.Windows.Forms.MaskedTextBox();
            this.txtDay = new System.Windows.Forms.MaskedTextBox();
            this.lblMD = new System.Windows.Forms.Label();
            this.dtPicker = new System.Windows.Forms.DateTimePicker();
            this.chkDate = new System.Windows.Forms.CheckBox();
            this.lblHM = new System.Windows.Forms.Label();
            this.txtMinute = new System.Windows.Forms.MaskedTextBox();
            this.timePanel = new System.Windows.Forms.Panel();
            this.txtHour = new System.Windows.Forms.MaskedTextBox();
            this.timePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtYear
            // 
            this.txtYear.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.txtYear.BackColor = System.Drawing.Color.White;
            this.txtYear.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtYear.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtYear.Location = new System.Drawing.Point(16, 3);
            this.txtYear.Mask = "9999";
            this.txtYear.Name = "txtYear";
            this.txtYear.PromptChar = ' ';
            this.txtYear.RejectInputOnFirstFailure = true;
            this.txtYear.Size = new System.Drawing.Size(24, 14);
            this.txtYear.TabIndex = 2;
            this.txtYear.Text = "2009";
            this.txtYear.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblYM
            // 
            this.lblYM.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.lblYM.BackColor = System.Drawing.Color.Transparent;
            this.lblYM.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblYM.Location = new System.Drawing.Point(41, 4);
            this.lblYM.Name = "lblYM";
            this.lblYM.Size = new System.Drawing.Size(8, 23);
            this.lblYM.TabIndex = 3;
            this.lblYM.Text = "-";
            this.lblYM.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // txtMonth
            // 
            this.txtMonth.BackColor = System.Drawing.Color.White;
            this.txtMonth.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtMonth.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtMonth.Location = new System.Drawing.Point(49, 3);
            this.txtMonth.Mask = "00";
            this.txtMonth.Name = "txtMonth";
            this.txtMonth.PromptChar = ' ';
            this.txtMonth.RejectInputOnFirstFailure = true;
            this.txtMonth.Size = new System.Drawing.Size(12, 14);
            this.txtMonth.TabIndex = 3;
            this.txtMonth.Text = "12";
            this.txtMonth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtDay
            // 
            this.txtDay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.txtDay.BackColor = System.Drawing.Color.White;
            this.txtDay.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDay.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtDay.Location = new System.Drawing.Point(70, 3);
            this.txtDay.Mask = "00";
            this.txtDay.Name = "txtDay";
            this.txtDay.PromptChar = ' ';
            this.txtDay.RejectInputOnFirstFailure = true;
            this.txtDay.Size = new System.Drawing.Size(12, 14);
            this.txtDay.TabIndex = 4;
            this.txtDay.Text = "22";
            this.txtDay.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // lblMD
            // 
            this.lblMD.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)));
            this.lblMD.BackColor = System.Drawing.Color.Transparent;
            this.lblMD.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblMD.Location = new System.Drawing.Point(61, 4);
            this.lblMD.Name = "lblMD";
            this.lblMD.Size = new System.Drawing.Size(8, 14);
            this.lblMD.TabIndex = 3;
            this.lblMD.Text = "-";
            this.lblMD.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // dtPicker
            // 
            this.dtPicker.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dtPicker.Dock = System.Windows.Forms.DockStyle.Right;
            this.dtPicker.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dtPicker.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dtPicker.Location = new System.Drawing.Point(114, 0);
            this.dtPicker.Name = "dtPicker";
            this.dtPicker.Size = new System.Drawing.Size(20, 21);
            this.dtPicker.TabIndex = 9;
            // 
            // chkDate
            // 
            this.chkDate.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.chkDate.Location = new System.Drawing.Point(1, 0);
            this.chkDate.Name = "chkDate";
            this.chkDate.Size = new System.Drawing.Size(15, 21);
            this.chkDate.TabIndex = 1;
            this.chkDate.UseVisualStyleBackColor = true;
            // 
            // lblHM
            // 
            this.lblHM.BackColor = System.Drawing.Color.Transparent;
            this.lblHM.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblHM.Location = new System.Drawing.Point(13, 3);
            this.lblHM.Name = "lblHM";
            this.lblHM.Size = new System.Drawing.Size(6, 12);
            this.lblHM.TabIndex = 11;
            this.lblHM.Text = ":";
            this.lblHM.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // txtMinute
            // 
            this.txtMinute.BackColor = System.Drawing.Color.AliceBlue;
            this.txtMinute.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtMinute.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtMinute.Location = new System.Drawing.Point(18, 3);
            this.txtMinute.Mask = "00";
            this.txtMinute.Name = "txtMinute";
            this.txtMinute.PromptChar = ' ';
            this.txtMinute.RejectInputOnFirstFailure = true;
            this.txtMinute.Size = new System.Drawing.Size(12, 14);
            this.txtMinute.TabIndex = 6;
            this.txtMinute.Text = "30";
            this.txtMinute.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // timePanel
            // 
            this.timePanel.BackColor = System.Drawing.Color.AliceBlue;
            this.timePanel.Controls.Add(this.txtHour);
            this.timePanel.Controls.Add(this.txtMinute);
            this.timePanel.Controls.Add(this.lblHM);
            this.timePanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.timePanel.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.timePanel.Location = new System.Drawing.Point(83, 0);
            this.timePanel.Name = "timePanel";
            this.timePanel.Size = new System.Drawing.Size(31, 21);
            this.timePanel.TabIndex = 13;
            // 
            // txtHour
            // 
            this.txtHour.BackColor = System.Drawing.Color.AliceBlue;
            this.txtHour.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtHour.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtHour.Location = new System.Drawing.Point(1, 3);
            this.txtHour.Mask = "00";
            this.txtHour.Name = "txtHour";
            this.txtHour.PromptChar = ' ';
            this.txtHour.RejectInputOnFirstFailure = true;
            this.txtHour.Size = new System.Drawing.Size(12, 14);
            this.txtHour.TabIndex = 5;
            this.txtHour.Text = "12";
            this.txtHour.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // CDateTimePicker
            // 
            this.BackColor = System.Drawing.Color.White;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.lblYM);
            this.Controls.Add(this.timePanel);
            this.Controls.Add(this.txtDay);
            this.Controls.Add(this.txtMonth);
            this.Controls.Add(this.dtPicker);
            this.Controls.Add(this.lblMD);
            this.Controls.Add(this.txtYear);
            this.Controls.Add(this.chkDate);
            this.Name = "CDateTimePicker";
            this.Size = new System.Drawing.Size(134, 21);
            this.timePanel.ResumeLayout(false);
            this.timePanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
