/*
 * Base UserControl for screens that sit inside a TabPage of a parent form. Callers pass parameters
 * in through SetParam: a "key=value;..." string is parsed into m_ParamCache and a DataSet is
 * stored, then the virtual Active hook runs. The designer assigns the main ToolStrip,
 * BindingSource, DataGridView and edit GroupBox, and each setter applies StyleHelper styling
 * outside design mode. On Load the control turns on IME for child controls, handles grid data
 * errors, re-styles, checks toolbar authorization and sorts the grid by a sequence column.
 * Navigation, closing and validation are handed to the parent form (through IGotoForm and
 * ICloseTabPage) and to ValidateHelper.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Security.Cryptography;
using galvorio.Common;

namespace galvorio.Win
{
    /// <summary>
    /// Summary:窗体容器基类
    /// 以下代码中所有用字符串标识控件名称的方式均不规范
    /// </summary>
    public class CUserControl : UserControl
    {
        /// <summary>
        /// 存放窗体参数的哈西表
        /// </summary>
        protected Hashtable m_ParamCache;

        /// <summary>
        /// 存放数据参数的数据集
        /// </summary>
        private DataSet m_dsParam;

        /// <summary>
        /// 存放数据返回结果的数据集
        /// </summary>
        private DataSet dsResult;

        /// <summary>
        /// 存放数据返回结果的哈西表
        /// </summary>
        private Hashtable htResult;

        /// <summary>
        /// 是否需要作权限控制
        /// </summary>
        private bool m_NeedAuthorization = true;

        /// <summary>
        /// 模块名
        /// </summary>
        private string m_SystemType = string.Empty;

        /// <summary>
        /// 窗体名
        /// </summary>
        private string m_ControlDesc = string.Empty;

        /// <summary>
        /// 容器内部的ToolStrip
        /// </summary>
        private ToolStrip m_MainToolStrip;

        /// <summary>
        /// 容器内部的BindingSource
        /// </summary>
        private BindingSource m_MainBindingSource;

        /// <summary>
        /// 容器内部的DatgaGridView
        /// </summary>
        private DataGridView m_MainDataGridView;

        /// <summary>
        /// 容器内部的编辑GroupBox
        /// </summary>
        private GroupBox m_MainEditGroupBox;

        /// <summary>
        /// 容器内部要被检验的控件列表
        /// </summary>
        private ArrayList m_ValidateControls;
        
        /// <summary>
        /// Summary:设置窗体的参数
        /// </summary>
        protected string Param
        {
            // The cache is cleared on every assignment, so parameters from an earlier call never
            // carry over; a null or empty value leaves it empty.
            set
            {
                if (m_ParamCache == null)
                    m_ParamCache = new Hashtable();
                else
                    m_ParamCache.Clear();
                if (!string.IsNullOrEmpty(value))
                {
                    // Each ';'-separated item is trimmed, then split at its last '='. For example,
                    // "a=1; b = 2;c;=x;k=;p=q=r" yields a→"1", b→"2" and "p=q"→"r". Here "c" has
                    // no '=', "=x" has an empty key and "k=" has an empty value. Duplicate keys
                    // keep the later value.
                    string[] paramStrings = value.Split(';');
                    foreach (string item in paramStrings)
                    {
                        string pString = item.Trim();
                        int i = pString.LastIndexOf('=');
                        // i > 0 rejects an empty key and i < Length - 1 rejects an empty value,
                        // because the item was trimmed before the check.
                        if (i > 0 && i < pString.Length - 1)
                            m_ParamCache[pString.Substring(0, i).Trim()] = pString.Substring(i + 1).Trim();
                    }
                }
            }
        }

        /// <summary>
        /// Summary:设置窗体的DataSet参数
        /// </summary>
        protected DataSet DsParam
        {
            // Created lazily, so reads never return null: after null is assigned, the next read
            // builds a fresh empty DataSet.
            get
            {
                if (m_dsParam == null)
                    m_dsParam = new DataSet();
                return m_dsParam;
            }
            set { m_dsParam = value; }
        }

        /// <summary>
        /// Summary:窗体获取结果的DataSet
        /// </summary>
        public DataSet DsResult
        {
            // Same lazy pattern as DsParam, giving callers a result DataSet they can fill without
            // a null check.
            get 
            {
                if (dsResult == null)
                    dsResult = new DataSet();
                return dsResult; 
            }
            set { dsResult = value; }
        }

        /// <summary>
        /// Summary:窗体获取结果的HashTable
        /// </summary>
        public Hashtable ResultTable
        {
            // Lazily created like DsResult; assigning null is undone on the next read.
            get 
            {
                if (htResult == null)
                    htResult = new Hashtable();
                return htResult;
            }
            set { htResult = value; }
        }

        /// <summary>
        /// Summary:编辑窗体中的ToolStrip
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [Category("Self-customized")]
        [Description("容器中的ToolStrip")]
        public ToolStrip MainToolStrip
        {
            get
            {
                return m_MainToolStrip;
            }
            // No equality check here, so every assignment re-applies the style. InitControls
            // styles the same strip again at load.
            set
            {
                m_MainToolStrip = value;
                if (!DesignMode)
                    StyleHelper.Instance.SetStyle(value);
            }
        }

        /// <summary>
        /// Summary:编辑窗体中的绑定数据源对象
        /// </summary>
        [Description("容器中的BindingSource")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Self-customized")]
        [Browsable(true)]
        public BindingSource MainBindingSource
        {
            get
            {
                return m_MainBindingSource;
            }
            set
            {
                m_MainBindingSource = value;
            }
        }

        /// <summary>
        /// Summary:编辑窗体中的DataGridView
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Description("容器中的DataGridView")]
        [Browsable(true)]
        [Category("Self-customized")]
        public DataGridView MainDataGridView
        {
            get
            {
                return m_MainDataGridView;
            }
            set
            {
                // Reassigning the same grid returns early, so styling and input-length setup are
                // not repeated.
                if (m_MainDataGridView == value)
                    return;
                m_MainDataGridView = value;
                if (!DesignMode)
                {
                    StyleHelper.Instance.SetStyle(value);
                    // Input lengths are applied only to editable grids; read-only grids get
                    // styling alone.
                    if (value != null && value.ReadOnly == false)
                        StyleHelper.Instance.SetInputLength(value);
                }
            }
        }

        /// <summary>
        /// Summary:编辑窗体中的编辑GroupBox
        /// </summary>
        [Category("Self-customized")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [Description("容器中用于输入数据的GroupBox编辑区")]
        public GroupBox MainEditGroupBox
        {
            get
            {
                return m_MainEditGroupBox;
            }
            set
            {
                // Only input-length limits are applied to the edit box, not general styling.
                m_MainEditGroupBox = value;
                if (!DesignMode)
                    StyleHelper.Instance.SetInputLength(value);
            }
        }

        /// <summary>
        /// Summary:当前窗体是否需要作权限控制
        /// </summary>
        [Category("Self-customized")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        [Description("当前窗体是否需要作权限控制")]
        public bool NeedAuthorization
        {
            get
            {
                return m_NeedAuthorization;
            }
            set
            {
                m_NeedAuthorization = value;
            }
        }

        /// <summary>
        /// Summary:编辑窗体中需要验证合法性的控件列表
        /// </summary>
        [Browsable(false)]
        protected ArrayList ValidateControls
        {
            get
            {
                // Lazily created, so derived screens can Add controls without creating the list
                // first.
                if(m_ValidateControls == null)
                    m_ValidateControls = new ArrayList();
                return m_ValidateControls;
            }
            set
            {
                m_ValidateControls = value;
            }
        }

        /// <summary>
        /// Summary:当前画面的模块属性
        /// </summary>
        public string SystemType
        {
            get
            {
                return m_SystemType;
            }
            set
            {
                m_SystemType = value;
            }
        }

        /// <summary>
        /// Summary:当前画面的（控件）属性
        /// </summary>
        public string ControlDesc
        {
            get
            {
                return m_ControlDesc;
            }
            set
            {
                m_ControlDesc = value;
            }
        }

        /// <summary>
        /// Summary:构造函数
        /// </summary>
        public CUserControl()
        {
            // The Load handler drives styling, authorization and sorting, all of which need the
            // designer-assigned references to be set.
            InitializeComponent();
            if (!DesignMode)
            {
                Load += new EventHandler(CUserControl_Load);
            }
        }
        /// <summary>
        /// 初始化界面上的控件样式
        /// </summary>
        protected virtual void InitControls()
        {
            // Called from the Load handler after the grid's DataError hook and before the
            // authorization check; overrides can add styling for other controls.
            if (m_MainToolStrip != null)
            {
                StyleHelper.Instance.SetStyle(m_MainToolStrip);
            }
            if (m_MainDataGridView != null)
            {
                StyleHelper.Instance.SetStyle(m_MainDataGridView);
            }
        }
        /// <summary>
        /// 检验权限
        /// </summary>
        protected virtual void CheckAuthorization()
        {
            // Skipped when authorization is turned off or no toolbar has been assigned, since the
            // check works only on the toolbar's items.
            if (!m_NeedAuthorization || m_MainToolStrip == null)
                return;
            AuthorizationHelper.Instance.CheckToolStrip(m_MainToolStrip);
        }

        /// <summary>
        /// Summary:将m_MainBindingSource绑定的数据集中的数据回滚为更改之前(取消新增，删除，修改的数据)
        /// </summary>
        protected virtual void CancelData()
        {
            // The grid's pending cell edit is committed first and then the BindingSource's current
            // row, so RejectChanges also undoes those uncommitted edits. The binding DataSource
            // must be a DataSet for the cast to succeed.
            if (m_MainDataGridView != null)
                m_MainDataGridView.EndEdit();
            if (m_MainBindingSource == null)
                return;
            m_MainBindingSource.EndEdit();
            ((DataSet)m_MainBindingSource.DataSource).RejectChanges();
        }

        /// <summary>
        /// Summary:判断m_MainBindingSource绑定的数据集中的数据是否有更改
        /// </summary>
        public virtual bool DataChanged()
        {
            // Uses the same commit order as CancelData, so an edit still open in a cell counts as
            // a change. Without a binding source it reports false.
            if (m_MainDataGridView != null)
                m_MainDataGridView.EndEdit();
            if (m_MainBindingSource != null)
            {
                m_MainBindingSource.EndEdit();
                return CUtility.Instance.DataHasChanged((DataSet)m_MainBindingSource.DataSource);
            }
            return false;
        }

        /// <summary>
        /// Summary:激活当前窗体
        /// </summary>
        public virtual void Active()
        {
        }

        /// <summary>
        /// Summary:设置当前窗体的参数
        /// </summary>
        public void SetParam(string strParam, DataSet dsParam)
        {
            // Both parameters are stored before Active runs, so an override of Active sees the new
            // values.
            Param = strParam;
            DsParam = dsParam;
            Active();
        }

        /// <summary>
        /// Summary:当前窗体向父窗体发出跳转到Id标识的窗体的请求（激活Id标识的窗体）
        /// Id:要跳转到窗体的标识Id
        /// strParam: 要跳转到窗体的参数
        /// dsParam:要跳转到窗体的数据参数集
        /// 返回要跳转到窗体的结果对象
        /// </summary>
        protected object GotoForm(string Id, string strParam)
        {
            // Passes null for the DataSet parameter.
            return GotoForm(Id, strParam, null);
        }
        /// <summary>
        /// Summary:当前窗体向父窗体发出跳转到Id标识的窗体的请求（激活Id标识的窗体）
        /// Id:要跳转到窗体的标识Id
        /// strParam: 要跳转到窗体的参数
        /// dsParam:要跳转到窗体的数据参数集
        /// 返回要跳转到窗体的结果对象
        /// </summary>
        protected object GotoForm(string Id, DataSet dsParam)
        {
            // Passes null for the string parameter.
            return GotoForm(Id, null, dsParam);
        }
        /// <summary>
        /// Summary:当前窗体向父窗体发出跳转到Id标识的窗体的请求（激活Id标识的窗体）
        /// Id:要跳转到窗体的标识Id
        /// strParam: 要跳转到窗体的参数
        /// dsParam:要跳转到窗体的数据参数集
        /// 返回要跳转到窗体的结果对象
        /// </summary>
        protected object GotoForm(string Id, string strParam, DataSet dsParam)
        {
            // Returns the target screen's result from the parent form, or null when the parent
            // form does not implement IGotoForm.
            if (ParentForm is IGotoForm)
            {
                IGotoForm frmParent = (IGotoForm)ParentForm;
                return frmParent.GotoForm(Id, strParam, dsParam);
            }
            return null;
        }

        /// <summary>
        /// Summary:验证容器中设置了需要验证的控件是否合法
        /// </summary>
        protected bool InputValidated()
        {
            // An empty list passes. Otherwise each control is checked in list order against the
            // rule set keyed by this control's Tag, which must be non-null. The first failure
            // focuses that entry (if it is a Control) and returns false, so later entries are not
            // checked.
            if(ValidateControls.Count ==0)
                return true;
            else
            {
                for (int i = 0; i < ValidateControls.Count; i++)
			    {
                    if (ValidateHelper.Instance.DoValidate(Tag.ToString(), ValidateControls[i]))
                    {
                    }
                    else
                    {
                        if (ValidateControls[i] is Control)
                            ((Control)ValidateControls[i]).Focus();
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Summary:验证指定的数据集是否合法
        /// </summary>
        protected bool InputValidated(DataSet ds)
        {
            // Validates the whole DataSet against the rules keyed by Tag, which must be non-null.
            return ValidateHelper.Instance.DoValidate(Tag.ToString(), ds);
        }

        /// <summary>
        /// Summary:关闭当前窗体（关闭子窗体的方式目前不规范）
        /// </summary>
        protected void Close()
        {
            // The control must be hosted directly in a TabPage or the cast throws. Closing only
            // happens when the parent form implements ICloseTabPage; otherwise the call does
            // nothing.
            TabPage tab = (TabPage)Parent;
            if (ParentForm is ICloseTabPage)
            {
                ICloseTabPage closeHandler = (ICloseTabPage)ParentForm;
                closeHandler.CloseTabPage(tab);
            }
        }
        /// <summary>
        /// Runs in this order: IME enabling over child controls, the DataError hook, InitControls,
        /// CheckAuthorization, then the initial sort.
        /// </summary>
        private void CUserControl_Load(object sender, EventArgs e)
        {
            StyleHelper.Instance.OpenControlIME(Controls);
            if (m_MainDataGridView != null)
                m_MainDataGridView.DataError += new DataGridViewDataErrorEventHandler(m_MainDataGridView_DataError);
            InitControls();
            CheckAuthorization();
            // Sorting needs a grid with columns and a data source. The first column in column
            // order that is bound to "Seq" or "SeqNo" gets automatic sort mode and an ascending
            // sort, and the loop stops there.
            if (m_MainDataGridView != null && m_MainDataGridView.ColumnCount > 0 && m_MainDataGridView.DataSource != null)
            {
                foreach (DataGridViewColumn column in m_MainDataGridView.Columns)
                {
                    if (column.DataPropertyName == "Seq" || column.DataPropertyName == "SeqNo")
                    {
                        column.SortMode = DataGridViewColumnSortMode.Automatic;
                        m_MainDataGridView.Sort(column, ListSortDirection.Ascending);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Because a handler is attached, the DataGridView does not show its own error dialog; the
        /// error is dropped.
        /// </summary>
        private void m_MainDataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }
        #region Component Designer generated code

        /// <summary>
        /// Disposes the designer component container when disposing from managed code, then lets
        /// the base class release the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        private System.ComponentModel.IContainer components = null;


        /// <summary>
        /// Creates the component container that Dispose releases and scales the control by font.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }

        #endregion
    }
}
