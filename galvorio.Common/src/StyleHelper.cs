/*
 * Applies shared appearance and input rules to WinForms controls. Both SetInputLength overloads
 * find each text field's bound member. columnLength then unwraps BindingSource chains and
 * DataViews to reach a DataTable and reads that column's MaxLength. OpenControlIME walks the
 * control tree recursively, and portableRtf rewrites RTF written by Mono's RichTextBox so it reads
 * back correctly.
 */
using System;
using System.Data;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace galvorio.Common
{
    /// <summary>
    /// 控件样式:工具栏、表格、输入长度、输入法、字体
    /// </summary>
    public class StyleHelper
    {
        private static StyleHelper instance_ = null;

        public static StyleHelper Instance
        {
            get
            {
                lock (typeof(StyleHelper))
                {
                    if (instance_ == null)
                        instance_ = new StyleHelper();
                }
                return instance_;
            }
        }

        public void SetStyle(ToolStrip toolStrip)
        {
            if (toolStrip == null)
                return;
            toolStrip.GripStyle = ToolStripGripStyle.Hidden;
            // Mono的ToolStrip不理RightToLeft,从左排起;各项靠右时与Windows一样从右边排起
            if (toolStrip.RightToLeft == RightToLeft.Yes && Type.GetType("Mono.Runtime") != null)
                foreach (ToolStripItem item in toolStrip.Items)
                    item.Alignment = ToolStripItemAlignment.Right;
        }

        public void SetStyle(DataGridView grid)
        {
            if (grid == null)
                return;
            // Columns have to be defined by hand, because automatic generation from the data
            // source is off.
            grid.AutoGenerateColumns = false;
            grid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            // Alternate rows use the light toolbar colour kept in Remind.
            grid.AlternatingRowsDefaultCellStyle.BackColor = Remind.m_ColorControlOnTsMainLight;
        }

        /// <summary>
        /// 文本框的最大长度取绑定列的长度
        /// </summary>
        public void SetInputLength(GroupBox groupBox)
        {
            if (groupBox == null)
                return;
            foreach (Control control in groupBox.Controls)
            {
                TextBoxBase textBox = control as TextBoxBase;
                Binding binding = control.DataBindings["Text"];
                if (textBox == null || binding == null)
                    continue;
                int length = columnLength(binding.DataSource, binding.BindingMemberInfo.BindingMember);
                // DataColumn.MaxLength is -1 when the column has no limit, so such columns and
                // unresolved members keep the control's current limit.
                if (length > 0)
                    textBox.MaxLength = length;
            }
        }

        /// <summary>
        /// 表格文本列的最大输入长度取数据源列的长度
        /// </summary>
        public void SetInputLength(DataGridView grid)
        {
            if (grid == null)
                return;
            foreach (DataGridViewColumn column in grid.Columns)
            {
                DataGridViewTextBoxColumn textColumn = column as DataGridViewTextBoxColumn;
                if (textColumn == null || string.IsNullOrEmpty(textColumn.DataPropertyName))
                    continue;
                int length = columnLength(grid.DataSource, textColumn.DataPropertyName);
                if (length > 0)
                    textColumn.MaxInputLength = length;
            }
        }

        private static int columnLength(object dataSource, string member)
        {
            // A BindingSource may wrap another one, so the loop unwraps down to the innermost
            // source.
            while (dataSource is BindingSource)
                dataSource = ((BindingSource)dataSource).DataSource;
            DataTable table = dataSource as DataTable;
            // A DataView resolves to its table; any other source, such as a list of objects, gives
            // -1.
            if (dataSource is DataView)
                table = ((DataView)dataSource).Table;
            if (table == null || !table.Columns.Contains(member))
                return -1;
            return table.Columns[member].MaxLength;
        }

        /// <summary>
        /// 打开所有输入控件的输入法
        /// </summary>
        public void OpenControlIME(Control.ControlCollection controls)
        {
            if (controls == null)
                return;
            foreach (Control control in controls)
            {
                if (control is TextBoxBase || control is ComboBox)
                    control.ImeMode = ImeMode.On;
                // The recursion reaches input controls inside panels and group boxes at any depth.
                OpenControlIME(control.Controls);
            }
        }

        /// <summary>
        /// 要保存的RTF:Mono的RichTextBox把0xFF以上的字符写成\'加3到4位十六进制(RTF的\'后只能有两位),
        /// 读回时中文就乱了;这里改成\uN?。它在最后一行后也写\par,读回就多一个换行;这里去掉。其它程序写的RTF原样返回
        /// </summary>
        public string portableRtf(string rtf)
        {
            if (!rtf.Contains("Mono RichTextBox"))
                return rtf;
            // Drops the last \par before the closing brace; e.g. "...text\par }" becomes
            // "...text}".
            rtf = Regex.Replace(rtf, @"\\par\s*}\s*$", "}");
            return Regex.Replace(rtf, @"\\'([0-9A-F]{3,4})", m => "\\u" + (short)Convert.ToInt32(m.Groups[1].Value, 16) + "?");
        }

        /// <summary>
        /// 选择字体与颜色,应用到选中的文字
        /// </summary>
        public void fontDialog(RichTextBox richTextBox)
        {
            using (FontDialog dialog = new FontDialog())
            {
                dialog.ShowColor = true;
                // SelectionFont is null when the selection mixes fonts, and then the dialog keeps
                // its default font.
                if (richTextBox.SelectionFont != null)
                    dialog.Font = richTextBox.SelectionFont;
                dialog.Color = richTextBox.SelectionColor;
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                richTextBox.SelectionFont = dialog.Font;
                richTextBox.SelectionColor = dialog.Color;
            }
        }
    }
}
