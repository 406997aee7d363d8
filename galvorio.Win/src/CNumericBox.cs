/*
 * Keeps the text box's content a number with a fixed count of decimal places. Keys are sorted on
 * KeyDown and judged on KeyUp, after the text box has already applied the edit. A refused key or a
 * bad result is undone by copying the last accepted string in m_Value back into Text and restoring
 * the caret saved at KeyDown. Assigning Value rounds and zero-pads the fraction, while typed input
 * is truncated instead.
 */
using System;
using galvorio.business;
using galvorio.Common;

namespace galvorio.Win {
    public class CNumericBox : System.Windows.Forms.TextBox {
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The starting value is the default number for the current DecimalPlaces, "0.00" with the
        /// default of 2. After this assignment m_Value holds a string rather than the initial
        /// integer 0.
        /// </summary>
        public CNumericBox() {
            // 该调用是 Windows.Forms 窗体设计器所必需的。
            InitializeComponent();
            if (!this.DesignMode)                   // 确认是否在设计模式运行
            {
                this.Value = GetDefaultNumber();

                // The two handlers work as a pair: KeyDown saves the caret and sets
                // m_InputCanceled, and KeyUp reads both to decide whether to roll back.
                this.KeyDown += new System.Windows.Forms.KeyEventHandler(CNumericBox_KeyDown);
                this.KeyUp += new System.Windows.Forms.KeyEventHandler(CNumericBox_KeyUp);
            }
        }
        // 这用于记录输入位置
        private int m_InputPos = 0;
        // 这用于记录是否取消输入
        private bool m_InputCanceled = false;

        // 小数点位数
        private int m_DecimalPlaces = 2;
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("值小数位数,默认为2位")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.Category("Self-customized")]
        public int DecimalPlaces {
            get { return m_DecimalPlaces; }
            // A negative count falls back to 2 instead of throwing. Changing the count does not
            // reformat the current Text; only later Value assignments and key handling use it.
            set { if (value < 0) m_DecimalPlaces = 2; else m_DecimalPlaces = value; }
        }

        // 添加数据绑定属性
        private object m_Value = 0;
        [System.ComponentModel.Bindable(true)]
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.Category("DataBindings")]
        [System.ComponentModel.Description("控件值")]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public object Value {
            get { return m_Value; }
            set {
                // Null and DBNull become the default number, so an empty bound field shows "0.00"
                // with two places.
                string val = ((value != null && value != System.DBNull.Value) ? value.ToString() : GetDefaultNumber());
                int pos = val.IndexOf('.');
                // Only text with a decimal point is adjusted, so "7" stays "7" with no padding.
                // With 2 places, "3.14159" has 5 fractional digits and is rounded to "3.14", while
                // "3.5" has 1 and is padded to length 4 as "3.50".
                if (pos >= 0) {
                    if (val.Length - pos - 1 > m_DecimalPlaces)
                        val = System.Convert.ToString(System.Math.Round(System.Convert.ToDecimal(val), m_DecimalPlaces));
                    if (m_DecimalPlaces > 0 && val.Length - val.IndexOf('.') - 1 < m_DecimalPlaces) val = val.PadRight(m_DecimalPlaces + val.IndexOf('.') + 1, '0');
                }
                m_Value = this.Text = val;
            }
        }


        // 下面的函数实现在TextBox中只能输入数字(货币格式), 不能输入其他任何字符
        // shift left/right, ctrl C/V/X, '.', '-', delete, backspace, left, right, tab, digits
        // shift 方向键选定是为了便于对数据进行复制
        private void CNumericBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {
            // This is the caret position before the key takes effect. It puts the caret back after
            // a rollback and detects Left pressed at the start.
            m_InputPos = this.SelectionStart;
            // Accepted keys are Shift+Left/Right, Ctrl with C, V, X or Z, the point keys
            // (OemPeriod or key value 110), Delete, Backspace, Left, Right, Tab, Return, top-row
            // digits and Subtract. Number-pad digits count only when WinAPI.GetKeyState(144)
            // returns exactly 1, and every other key cancels the input.
            if ((e.Shift && (e.KeyCode == System.Windows.Forms.Keys.Left || e.KeyCode == System.Windows.Forms.Keys.Right))
                || (e.Control && (e.KeyCode == System.Windows.Forms.Keys.C || e.KeyCode == System.Windows.Forms.Keys.V
                               || e.KeyCode == System.Windows.Forms.Keys.X || e.KeyCode == System.Windows.Forms.Keys.Z))
                || (e.KeyCode == System.Windows.Forms.Keys.OemPeriod || e.KeyValue == 110 || e.KeyCode == System.Windows.Forms.Keys.D7
                               || e.KeyCode == System.Windows.Forms.Keys.Delete || e.KeyCode == System.Windows.Forms.Keys.Back
                               || e.KeyCode == System.Windows.Forms.Keys.Left || e.KeyCode == System.Windows.Forms.Keys.Right
                               || e.KeyCode == System.Windows.Forms.Keys.Tab || e.KeyCode == System.Windows.Forms.Keys.Return
                               || e.KeyCode == System.Windows.Forms.Keys.D0 || e.KeyCode == System.Windows.Forms.Keys.D1
                               || e.KeyCode == System.Windows.Forms.Keys.D2 || e.KeyCode == System.Windows.Forms.Keys.D3
                               || e.KeyCode == System.Windows.Forms.Keys.D4 || e.KeyCode == System.Windows.Forms.Keys.D5
                               || e.KeyCode == System.Windows.Forms.Keys.D6 || e.KeyCode == System.Windows.Forms.Keys.D7
                               || e.KeyCode == System.Windows.Forms.Keys.D8 || e.KeyCode == System.Windows.Forms.Keys.D9
                               || e.KeyCode == System.Windows.Forms.Keys.Subtract)
                || (WinAPI.GetKeyState(144) == 1 && (e.KeyCode == System.Windows.Forms.Keys.NumPad0 || e.KeyCode == System.Windows.Forms.Keys.NumPad1
                               || e.KeyCode == System.Windows.Forms.Keys.NumPad2 || e.KeyCode == System.Windows.Forms.Keys.NumPad3
                               || e.KeyCode == System.Windows.Forms.Keys.NumPad4 || e.KeyCode == System.Windows.Forms.Keys.NumPad5
                               || e.KeyCode == System.Windows.Forms.Keys.NumPad6 || e.KeyCode == System.Windows.Forms.Keys.NumPad7
                               || e.KeyCode == System.Windows.Forms.Keys.NumPad8 || e.KeyCode == System.Windows.Forms.Keys.NumPad9)))
            {
                m_InputCanceled = false;
            } else {
                m_InputCanceled = true;
            }
        }
        private void CNumericBox_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e) {
            if (m_InputCanceled) {          // 如果取消输入
                this.Text = m_Value.ToString();
                this.SelectionStart = m_InputPos;
            } else {
                // 不理会方向键，回车时光标焦点移动到下一个控件
                if ((e.Control && (e.KeyCode == System.Windows.Forms.Keys.C || e.KeyCode == System.Windows.Forms.Keys.Z))
                    || (e.KeyData == System.Windows.Forms.Keys.Right || e.KeyData == System.Windows.Forms.Keys.Tab
                        || (e.Shift && (e.KeyCode == System.Windows.Forms.Keys.Left || e.KeyCode == System.Windows.Forms.Keys.Right)))) return;
                if (e.KeyData == System.Windows.Forms.Keys.Return) {
                    // Enter moves focus to the next control by sending Tab, and Left with the
                    // caret already at 0 sends Shift+Tab to move back.
                    System.Windows.Forms.SendKeys.Send("{Tab}");
                } else if (e.KeyData == System.Windows.Forms.Keys.Left) {
                    if (m_InputPos == 0) System.Windows.Forms.SendKeys.Send("+{TAB}");
                } else {
                    string resultStr = this.Text;
                    if (m_Value.ToString() == resultStr) return;
                    int pos = resultStr.IndexOf('.');
                    if (e.KeyData == System.Windows.Forms.Keys.OemPeriod || e.KeyValue == 110) {
                        // A point is refused when no decimals are allowed, or when a second point
                        // now exists because LastIndexOf lies past the first IndexOf.
                        if (m_DecimalPlaces == 0 || (m_DecimalPlaces > 0 && resultStr.LastIndexOf('.') > pos)) {
                            this.Text = m_Value.ToString();
                            this.SelectionStart = m_InputPos;
                            return;
                        } else if (m_DecimalPlaces > 0 && pos == resultStr.Length - 1) {
                            return;
                        }
                    } else {
                        // Clearing the box fills it with the default number. Because pos was taken
                        // before this step, it is -1 and no truncation follows.
                        if (resultStr == "") {
                            resultStr = GetDefaultNumber();
                            this.Text = resultStr;
                        }
                        // Backspace skips the IsNumber check, so text left by a deletion is stored
                        // as it is. Other keys whose result IsNumber rejects are rolled back.
                        if (e.KeyCode != System.Windows.Forms.Keys.Back && !ValidateHelper.Instance.IsNumber(resultStr)) {
                            this.Text = m_Value.ToString();
                            this.SelectionStart = m_InputPos;
                            return;
                        }
                    }
                    // Extra fraction digits are cut, not rounded: with 2 places, "3.145" becomes
                    // Substring(0, 4), which is "3.14".
                    if (pos >= 0 && resultStr.Length - pos - 1 > m_DecimalPlaces) {
                        resultStr = resultStr.Substring(0, pos + m_DecimalPlaces + 1);
                        this.Text = resultStr;
                        this.SelectionStart = m_InputPos;
                    }
                    m_Value = resultStr;
                }
            }
        }
        /// <summary>
        /// Returns "0" for zero places. Otherwise it pads "0." with zeros to DecimalPlaces + 2
        /// characters, so 3 places gives "0.000".
        /// </summary>
        private string GetDefaultNumber() {
            if (DecimalPlaces <= 0) return "0";
            string str = "0.";
            str = str.PadRight(DecimalPlaces + 2, '0');
            return str;
        }

    }
}
