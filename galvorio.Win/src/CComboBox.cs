/*
 * Wraps a ComboBox that draws its own items and binds through its own BindingSource to the table
 * named by Type in the shared CComboBoxDataSet.Instance.DataSet, listing rows by the
 * ComboBox_Description and ComboBox_Value columns. Setting Type at run time loads and binds that
 * table, and Ctrl+Shift+R asks the data set to reload it. When SubCComboBox and SubFilterColumn
 * are set, a move of this box's BindingSource position filters the child's BindingSource to the
 * parent's current ComboBox_Value, and the child is enabled only while that value is non-blank. On
 * Leave, typed text not found in the display column is cleared. Static helpers bind
 * DataGridViewComboBoxColumns to the same shared tables or to a given DataSet.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Data;

namespace galvorio.Win
{
    public class CComboBox
        : ComboBox
    {
        /// <summary>
        /// 初始化
        /// </summary>
        public CComboBox()
        {
            // The field is created before DataSource is assigned below, so the control is bound to
            // a live BindingSource from the start.
            bindingSource = new BindingSource();

            this.Font = new Font("宋体", 9.5F);
            // Suggestions come from the listed display strings; the Leave handler then rejects
            // text that matches no row.
            this.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            this.AutoCompleteSource = AutoCompleteSource.ListItems;
            this.FormattingEnabled = true;
            this.KeyDown += new KeyEventHandler(UcKeyDown);
            this.KeyUp += new KeyEventHandler(CComboBox_KeyUp);
            this.Leave += new EventHandler(CComboBox_Leave);
            // DisplayMember and ValueMember name fixed columns, so every table loaded by Type must
            // contain ComboBox_Description and ComboBox_Value.
            this.DataSource = BindingSource;
            this.DisplayMember = "ComboBox_Description";
            this.ValueMember = "ComboBox_Value";
            this.DrawItem += new DrawItemEventHandler(EnableDisplayCombo_DrawItem);
            // DrawItem is raised only in an owner-draw mode, so this setting is what makes the
            // handler above paint the items.
            this.DrawMode = DrawMode.OwnerDrawFixed;
            this.EnabledChanged += new EventHandler(EnableDisplayCombo_EnabledChanged);
        }

        #region binding source

        /// <summary>
        /// 绑定器
        /// </summary>
        private BindingSource bindingSource;
        /// <summary>
        /// 绑定器
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public BindingSource BindingSource
        {
            get
            {
                // The setter can store null; the getter then hands out a fresh empty BindingSource
                // rather than null.
                if (bindingSource == null)
                {
                    bindingSource = new BindingSource();
                }
                return bindingSource;
            }
            set
            {
                // Only the field changes here; the control stays bound to the earlier
                // BindingSource until DataSource is assigned again.
                bindingSource = value;
            }
        }

        /// <summary>
        /// 类型
        /// </summary>
        private string type;
        /// <summary>
        /// 类型
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public string Type
        {
            get
            {
                return type;
            }
            set
            {
                type = value;
                // In the designer nothing is loaded; at run time a null or empty Type also leaves
                // the binding unchanged.
                if (!this.DesignMode)
                {
                    if (Type != null && !Type.Equals(""))
                    {
                        try
                        {
                            GetDataSource();
                        }
                        catch (Exception e)
                        {
                            // A load failure is shown to the user instead of being thrown to
                            // whoever set Type, such as form initialization code.
                            CMessageBox.ShowError(e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 过滤条件
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string Filter
        {
            get
            {

                // Returns an empty string instead of null when there is no source.
                if (bindingSource == null) return string.Empty;
                return bindingSource.Filter;
            }
            set
            {
                if (bindingSource != null) bindingSource.Filter = value;
            }
        }
        /// <summary>
        /// 获取当前数据
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public DataRowView CurrentDataRowView
        {
            get
            {
                // Each read takes BindingSource.Current again, so a value given to the setter
                // lasts only until the next read. The result is null when there is no current item
                // or it is not a DataRowView.
                currentDataRowView = this.BindingSource.Current as DataRowView;
                return currentDataRowView;
            }
            set
            {
                currentDataRowView = value;
            }
        }

        /// <summary>
        /// 绑定显示项
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public new string DisplayMember
        {
            get
            {
                // The hiding properties keep the base behaviour and only take these members out of
                // the property grid.
                return base.DisplayMember;
            }
            set
            {
                base.DisplayMember = value;
            }
        }


        /// <summary>
        /// 绑定值项
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public new string ValueMember
        {
            get
            {
                return base.ValueMember;
            }
            set
            {
                base.ValueMember = value;
            }
        }

        /// <summary>
        /// 绑定的数据源
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        [System.ComponentModel.Browsable(false)]
        public new object DataSource
        {
            get
            {
                return base.DataSource;
            }
            set
            {
                base.DataSource = value;
            }
        }

        private CComboBox m_SubCComboBox;
        /// <summary>
        /// 子级联动下拉框
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public CComboBox SubCComboBox
        {
            get
            {
                return m_SubCComboBox;
            }
            set
            {
                // A box cannot be its own child, since it would then filter the list it is
                // reading.
                if (value == this) return;
                m_SubCComboBox = value;
                if (m_SubCComboBox != null)
                {
                    // Each non-null assignment adds one PositionChanged subscription and disables
                    // the child until this box has a value; assigning null removes one
                    // subscription.
                    BindingSource.PositionChanged += new EventHandler(BindingSource_PositionChanged);
                    SubCComboBox.Enabled = false;
                }
                else
                {
                    BindingSource.PositionChanged -= new EventHandler(BindingSource_PositionChanged);
                }

            }
        }

        private string m_SubFilterColumn;
        /// <summary>
        /// 子级下拉框过滤列
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
        public string SubFilterColumn
        {
            get { return m_SubFilterColumn; }
            set { m_SubFilterColumn = value; }
        }


        /// <summary>
        /// 按键前的光标位置
        /// </summary>
        private int m_inputPos = 0;

        /// <summary>
        /// 键盘按下事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void UcKeyDown(object sender, KeyEventArgs e)
        {
            // The caret before the key moves it, for KeyUp.
            m_inputPos = this.SelectionStart;
            // For Keys.R, KeyCode.ToString() gives "R", so this matches Ctrl+Shift+R.
            if (e.Control && e.Shift && e.KeyCode.ToString().Equals("R"))
            {
                try
                {
                    RefreshDataSource();
                }
                catch (Exception exp)
                {
                    CMessageBox.ShowError(exp);
                }
            }
        }
        /// <summary>
        /// 键盘按键放开事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CComboBox_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return)
            {
                // Enter moves focus forward like Tab. Left pressed with the caret already at
                // position 0 moves focus backward with Shift+Tab.
                SendKeys.Send("{Tab}");
            }
            else if (e.KeyData == Keys.Left)
            {
                // Example: with the caret at 1, the first Left moves it to 0 and keeps focus; only
                // a second Left, which starts at 0, sends Shift+Tab.
                if (m_inputPos == 0) SendKeys.Send("+{TAB}");
            }
        }
        /// <summary>
        /// 离开事件
        /// </summary>
        public void CComboBox_Leave(object sender, EventArgs e)
        {
            // An empty box is always accepted, so the user can clear the value.
            if (this.Text.Trim().Equals("")) return;

            // The check runs only when bound to a named table, as GetDataSource does.
            if (bindingSource.DataSource == null || bindingSource.DataMember == null || bindingSource.DataMember.Equals("")) return;
            // Find looks for a row whose display column equals the whole text and returns -1 when
            // there is none. The box is then cleared and keeps focus.
            if (bindingSource.Find(DisplayMember, this.Text) < 0)
            {
                CMessageBox.ShowInformation("SH_CCOMBOX_DISPLAY_NOT_EXIST", this.Text);
                this.Text = "";
                this.Focus();
            }

        }

        public void BindingSource_PositionChanged(object sender, EventArgs e)
        {
            // The child needs a Type because FilterSubCombox looks up its table in the shared
            // DataSet by that name.
            if (SubCComboBox == null || SubFilterColumn == null || SubFilterColumn.Equals("") || SubCComboBox.Type == null || SubCComboBox.Type.Equals("")) return;
            // A position change with no current row, as on an empty list, leaves the child as it
            // is.
            if (CurrentDataRowView == null) return;
            FilterSubCombox(SubCComboBox, SubFilterColumn);

        }





        #endregion


        #region 使显示和可编辑情况下相同
        /// <summary>
        /// 选择变更事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EnableDisplayCombo_EnabledChanged(object sender, EventArgs e)
        {
            // In DropDownList style the edit area is painted through DrawItem. A disabled box
            // therefore shows its text in the same colours as an enabled one instead of as a
            // greyed text box.
            if (this.Enabled)
                this.DropDownStyle = ComboBoxStyle.DropDown;
            else
                this.DropDownStyle = ComboBoxStyle.DropDownList;
        }
        /// <summary>
        /// 下拉绘画数据事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EnableDisplayCombo_DrawItem(object sender, DrawItemEventArgs e)
        {
            try
            {
                Graphics g = e.Graphics;
                Rectangle rect = e.Bounds;
                // Index is -1 when there is no item to paint, such as an edit area with no
                // selection; nothing is drawn then.
                if (e.Index >= 0)
                {
                    string text = "";
                    // When bound, each item is a DataRowView and the text comes from the row's
                    // DisplayMember column. Unbound items use ToString.
                    if (DataSource != null)
                    {
                        DataRowView drv = (DataRowView)this.Items[e.Index];
                        text = drv.Row[DisplayMember].ToString();
                    }
                    else
                    {
                        text = this.Items[e.Index].ToString();
                    }
                    // The disabled edit area is tested first, so a disabled box is never painted
                    // in highlight colours even when its item is selected.
                    DrawItemState disabled = DrawItemState.ComboBoxEdit | DrawItemState.Disabled;
                    DrawItemState selected = DrawItemState.Selected;
                    if ((e.State & disabled) == disabled)
                    {
                        e.Graphics.FillRectangle(SystemBrushes.ControlLightLight, rect);
                        g.DrawString(text, e.Font, SystemBrushes.ControlText, rect);
                        e.DrawFocusRectangle();
                    }
                    else if ((e.State & selected) == selected)
                    {
                        e.Graphics.FillRectangle(SystemBrushes.Highlight, rect);
                        g.DrawString(text, e.Font, SystemBrushes.HighlightText, rect);
                        e.DrawFocusRectangle();
                    }
                    else
                    {
                        // Unselected items get the same plain colours as the disabled edit area.
                        e.Graphics.FillRectangle(SystemBrushes.ControlLightLight, rect);
                        g.DrawString(text, e.Font, SystemBrushes.ControlText, rect);
                        e.DrawFocusRectangle();
                    }
                }
            }
            catch
            { }
        }

        #endregion

        #region 管理数据源
        /// <summary>
        /// 取得数据源
        /// </summary>
        private void GetDataSource()
        {
            // The box binds to the whole shared DataSet with DataMember set to the table name, so
            // it shows the table's current rows rather than a copy.
            CComboBoxDataSet.Instance.GetTable(type);
            BindingSource.DataSource = CComboBoxDataSet.Instance.DataSet;
            BindingSource.DataMember = type;
        }

        /// <summary>
        /// 刷新数据源
        /// </summary>
        public void RefreshDataSource()
        {
            // Only the data set is asked to reload; the BindingSource is not reassigned here,
            // unlike in RefreshDataGridViewComboBox.
            CComboBoxDataSet.Instance.RefreshTable(type);
        }
        #endregion

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CComboBox
            // 
            this.Font = new System.Drawing.Font("宋体", 9.5F);
            this.ResumeLayout(false);

        }
        #endregion

        #region 当前选中项变更事件
        /// <summary>
        /// Holds the last row read from BindingSource.Current or given to the setter.
        /// </summary>
        private DataRowView currentDataRowView;
        #endregion

        public void FilterSubCombox(CComboBox subComboBox, string filterColumn)
        {
            bool isColumnExist = false;
            // The filter column must exist in the child's table. Without it an error is shown and
            // the child's filter is left unchanged.
            foreach (DataColumn column in CComboBoxDataSet.Instance.DataSet.Tables[subComboBox.Type].Columns)
            {
                if (column.ColumnName.Equals(filterColumn))
                {
                    isColumnExist = true;
                    break;
                }
            }
            if (!isColumnExist)
            {
                CMessageBox.ShowError("SH_CCOMBOX_DISPLAY_COLUMN_NOT_EXIST_IN_SUBCTL");
                return;
            }

            // The parent's value is read from its current row, so the caller must ensure
            // CurrentDataRowView is not null.
            string selectValue = CurrentDataRowView["ComboBox_Value"].ToString().Trim();
            if (!selectValue.Equals(""))
            {
                subComboBox.Enabled = true;
                subComboBox.BindingSource.MoveFirst();
                // Example: filterColumn "area" and selected value "31" give "area='31' or area is
                // null ", so the child lists that parent's rows plus rows with no parent.
                // MoveFirst resets the child's position before the list shrinks.
                subComboBox.BindingSource.Filter = filterColumn + "='" + selectValue + "' or " + filterColumn + " is null ";
            }
            else
            {
                // With a blank parent value the child is disabled and shows its whole table again.
                subComboBox.Enabled = false;
                subComboBox.BindingSource.MoveFirst();
                subComboBox.BindingSource.Filter = "";
            }
        }

        /// <summary>
        /// 采用缺省值设定datagridview中的下拉框
        /// 不会刷新已加载的下拉框数据
        /// </summary>
        /// <param name="column">对象列</param>
        public static void ConfigDataGridViewComboBox(string type, DataGridViewComboBoxColumn column)
        {
            // Uses the standard ComboBox_Value and ComboBox_Description columns.
            ConfigDataGridViewComboBox(type, column, "ComboBox_Value", "ComboBox_Description");
        }

        /// <summary>
        /// 采用缺省值设定datagridview中的下拉框
        /// 不会刷新已加载的下拉框数据
        /// </summary>
        /// <param name="column">对象列</param>
        /// <param name="filter">过滤条件</param>
        public static void ConfigDataGridViewComboBox(string type, DataGridViewComboBoxColumn column, string filter)
        {
            ConfigDataGridViewComboBox(type, column, "ComboBox_Value", "ComboBox_Description", filter);
        }

        /// <summary>
        /// 将指定的DataGridView中的带有column.Name字段的下拉框填充列表的值
        /// 不会刷新已加载的下拉框数据
        /// </summary>
        /// <param name="type">类型</param>
        /// <param name="column">对象列</param>
        /// <param name="valueMember">值</param>
        /// <param name="displayMember">描述</param>
        public static void ConfigDataGridViewComboBox(string type, DataGridViewComboBoxColumn column, string valueMember, string displayMember)
        {
            // Each column gets its own BindingSource, so a filter set on one column does not
            // affect another column bound to the same table.
            BindingSource source = new BindingSource();
            source.DataSource = CComboBoxDataSet.Instance.GetDataSet(type);
            source.DataMember = type;
            column.DataSource = source;
            column.DisplayMember = displayMember;
            column.ValueMember = valueMember;

        }

        /// <summary>
        /// 将指定的DataGridView中的带有column.Name字段的下拉框填充列表的值
        /// 不会刷新已加载的下拉框数据
        /// </summary>
        /// <param name="type">类型</param>
        /// <param name="column">对象列</param>
        /// <param name="valueMember">值</param>
        /// <param name="displayMember">描述</param>
        /// <param name="filter">过滤条件</param>
        public static void ConfigDataGridViewComboBox(string type, DataGridViewComboBoxColumn column, string valueMember, string displayMember, string filter)
        {
            // The cast holds because the overload called just before always assigns a
            // BindingSource.
            ConfigDataGridViewComboBox(type, column, valueMember, displayMember);
            ((BindingSource)column.DataSource).Filter = filter;
        }

        /// <summary>
        /// 采用DataSet作为数据源
        /// </summary>
        /// <param name="FixedComboBoxDs"></param>
        /// <param name="column"></param>
        public static void ConfigDataGridViewComboBox(DataSet FixedComboBoxDs, DataGridViewComboBoxColumn column)
        {
            // Only the first table is used; a DataSet with no tables makes Tables[0] throw.
            BindingSource source = new BindingSource();
            source.DataSource = FixedComboBoxDs;
            source.DataMember = FixedComboBoxDs.Tables[0].TableName;
            column.DataSource = source;
            column.ValueMember = "ComboBox_Value";
            column.DisplayMember = "ComboBox_Description";
        }

        /// <summary>
        /// 重新刷新DataGridView的ComboBox
        /// </summary>
        /// <param name="column"></param>
        public static void RefreshDataGridViewComboBox(DataGridViewComboBoxColumn column)
        {
            //管理数据源，重新刷新ComboBoxColumn
            string valueMember = column.ValueMember;
            string displayMember = column.DisplayMember;
            // A column that was never given both members is left untouched.
            if (valueMember.Equals("") || displayMember.Equals("")) return;

            // The column must have been bound through these helpers; any other DataSource fails
            // this cast.
            BindingSource source = (BindingSource)column.DataSource;
            if (source == null) return;
            // The BindingSource's DataMember is the Type that was used to configure the column.
            if (source.DataMember == null || source.DataMember.Equals("")) return;
            string type = source.DataMember;

            // The member names saved above are applied again after the source is rebound to the
            // reloaded table.
            CComboBoxDataSet.Instance.RefreshTable(type);
            source.DataSource = CComboBoxDataSet.Instance.DataSet;
            source.DataMember = type;

            column.DisplayMember = displayMember;
            column.ValueMember = valueMember;
        }

    }
}
