/*
 * A base Windows Forms window that other forms inherit for shared setup and close handling.
 * Callers pass input through SetParam, which parses a "key=value;" string into a hashtable, stores
 * a DataSet and then calls the overridable Active hook; results go back through DsResult and
 * ResultTable. On load it applies background images, hooks click and key counters, styles the
 * designated tool strip and grid, runs the permission check and sorts the grid by a sequence
 * column. The shared key/click counter decides whether CloseForm checks the bound DataSet for
 * unsaved edits before the form may close.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Data;
using System.Collections;
using galvorio.Common;
namespace galvorio.Win
{
    public class CForm : Form
    {
        /// <summary>
        /// Parsed parameter keys and values; each assignment to Param rebuilds it from scratch.
        /// </summary>
        protected Hashtable m_ParamCache;
        private DataSet m_dsParam;
        private ToolStrip m_MainToolStrip;
        private BindingSource m_MainBindingSource;
        private DataGridView m_MainDataGridView;
        private GroupBox m_MainEditGroupBox;
        private bool m_NeedAuthorization = true;
        private ArrayList m_ValidateControls;
        private DataSet dsResult;
        private Hashtable htResult;
        private string m_SystemType = string.Empty;
        /// <summary>
        /// Counts key presses on the form and clicks on hooked controls; zero means no interaction,
        /// so CloseForm skips the unsaved-change check.
        /// </summary>
        private int m_KeyCount = 0;
        private IContainer components = null;

        /// <summary>
        /// 初始调用窗体参数
        /// </summary>
        [Browsable(false)]
        public string Param
        {
            // Clears any earlier entries first, so a new string replaces the old parameters rather
            // than merging with them.
            set
            {
                if (m_ParamCache == null)
                    m_ParamCache = new Hashtable();
                else
                    m_ParamCache.Clear();
                if (!String.IsNullOrEmpty(value))
                {
                    string[] strs = value.Split(';');
                    foreach (string str in strs)
                    {
                        string temp = str.Trim();
                        // The last '=' splits key from value, so "a=b=c" stores key "a=b" with
                        // value "c".
                        int index = temp.LastIndexOf('=');
                        // Needs a non-empty key and value: "=v", "k=" and "bad" are dropped, while
                        // " x = 1 " stores "x" -> "1" after trimming.
                        if (index > 0 && index < temp.Length - 1)
                            m_ParamCache[temp.Substring(0, index).Trim()] = temp.Substring(index + 1).Trim();
                    }
                }
            }
            // Rebuilds the string as "k=v;" pairs with a trailing semicolon; the order follows
            // hashtable enumeration, not the order given to the setter.
            get
            {
                if (m_ParamCache == null)
                    return "";
                string result = "";
                foreach (object obj in m_ParamCache.Keys)
                {
                    result += obj.ToString() + "=" + m_ParamCache[obj].ToString() + ";";
                }
                return result;
            }
        }

        /// <summary>
        /// 初始调用窗体的参数
        /// </summary>
        [Browsable(false)]
        protected DataSet DsParam
        {
            get
            {
                // Created on first read, so derived forms never get null even when SetParam was
                // not called.
                if (m_dsParam == null)
                    m_dsParam = new DataSet();
                return m_dsParam;
            }
            set
            {
                m_dsParam = value;
            }
        }

        /// <summary>
        /// 容器中的ToolStrip
        /// </summary>
        [Category("Self-customized"), 
         Browsable(true), 
         Description("容器中的ToolStrip"), 
         DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ToolStrip MainToolStrip
        {
            get
            {
                return m_MainToolStrip;
            }
            set
            {
                m_MainToolStrip = value;
            }
        }

        /// <summary>
        /// 容器中的BindingSource
        /// </summary>
        [Category("Self-customized"), 
         Browsable(true), 
         Description("容器中的BindingSource"), 
         DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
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
        /// 容器中的DataGridView
        /// </summary>
        [Category("Self-customized"), 
         Browsable(true), 
         Description("容器中的DataGridView"),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public DataGridView MainDataGridView
        {
            get
            {
                return m_MainDataGridView;
            }
            set
            {
                m_MainDataGridView = value;
            }
        }

        /// <summary>
        /// 容器中的用于输入数据的GroupBox
        /// </summary>
        [Category("Self-customized"), 
         Browsable(true), 
         Description("容器中用于输入数据的GroupBox编辑区"), 
         DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public GroupBox MainEditGroupBox
        {
            get
            {
                return m_MainEditGroupBox;
            }
            set
            {
                m_MainEditGroupBox = value;
                // Input-length styling is applied at run time only, at the moment the group box is
                // assigned.
                if (!this.DesignMode)
                    StyleHelper.Instance.SetInputLength(value);
            }
        }

        /// <summary>
        /// 是否需要处理权限
        /// </summary>
        [Category("Self-customized"), 
         Browsable(true), 
         Description("当前窗体是否需要作操作权限控制"), 
         DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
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
        /// 需要输入数据验证的控件
        /// </summary>
        [Browsable(false)]
        protected ArrayList ValidateControls
        {
            get
            {
                if (m_ValidateControls == null)
                    m_ValidateControls = new ArrayList();
                return m_ValidateControls;
            }
            set
            {
                m_ValidateControls = value;
            }
        }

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
        /// 传给父窗体用的结果数据集
        /// </summary>
        public DataSet DsResult
        {
            get
            {
                if (dsResult == null)
                    dsResult = new DataSet();
                return dsResult;
            }
            set
            {
                dsResult = value;
            }
        }

        /// <summary>
        /// 传给父窗体用的结果集
        /// </summary>
        public Hashtable ResultTable
        {
            get
            {
                if (htResult == null)
                    htResult = new Hashtable();
                return htResult;
            }
            set
            {
                htResult = value;
            }
        }
        /// <summary>
        /// 初始化
        /// </summary>
        public CForm()
        {
            InitializeComponent();
            // KeyPreview lets the form's KeyDown fire before the focused child control, so keys
            // typed anywhere in the form reach the counter.
            this.KeyPreview = true;
            if (!this.DesignMode)
            {
                this.Load += new EventHandler(CForm_Load);
                this.FormClosing += new FormClosingEventHandler(CForm_FormClosing);
            }
        }

        /// <summary>
        /// 初始化控件
        /// </summary>
        protected virtual void InitControls()
        {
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
        /// 处理权限
        /// </summary>
        protected virtual void CheckAuthorization()
        {
            // Nothing is checked when authorization is turned off or there is no tool strip to
            // check.
            if (!m_NeedAuthorization || m_MainToolStrip == null)
                return;
            AuthorizationHelper.Instance.CheckToolStrip(m_MainToolStrip);
        }

        /// <summary>
        /// 取消数据的改变
        /// </summary>
        protected virtual void CancelData()
        {
            if (m_MainBindingSource == null)
                return;
            // EndEdit first pushes the row being edited into the DataSet, so RejectChanges also
            // rolls back that in-progress edit. The DataSource must be a DataSet, or the cast
            // throws InvalidCastException.
            m_MainBindingSource.EndEdit();
            ((DataSet)m_MainBindingSource.DataSource).RejectChanges();
        }

        /// <summary>
        /// 关闭窗体
        /// </summary>
        protected virtual bool CloseForm()
        {
            // With no key press or click since load or the last ZeroKeyCount, closing is allowed
            // without looking at the data.
            if (m_KeyCount <= 0) { return true; }
            if (m_MainBindingSource == null)
                return true;
            // Commits the pending row edit so DataHasChanged can see it.
            m_MainBindingSource.EndEdit();

            // Only when the data has changed is the question shown; a false answer returns false,
            // which cancels the close.
            if (CUtility.Instance.DataHasChanged((DataSet)m_MainBindingSource.DataSource))
                if (!Remind.Instance.showMessageQuestionLocalAutoClose("数据已修改，确定要关闭吗？", Remind.m_name, 3))
                    return false;
            return true;
        }

        /// <summary>
        /// 参数设置后调用，子窗体可重写该方法
        /// </summary>
        public virtual void Active()
        { }

        #region 公共方法
        /// <summary>
        /// 设置传入的参数
        /// </summary>
        /// <param name="strParam"></param>
        /// <param name="dsParam"></param>
        public void SetParam(string strParam, DataSet dsParam)
        {
            // Param and DsParam are set before Active runs, so an overriding Active can read both.
            Param = strParam;
            DsParam = dsParam;
            Active();
        }

        /// <summary>
        /// 输入数据校验
        /// </summary>
        /// <returns></returns>
        protected bool InputValidated()
        {
            // An empty list passes at once, without touching Tag.
            if (ValidateControls.Count == 0)
                return true;

            for (int i = 0; i < ValidateControls.Count; i++)
            {
                object item = ValidateControls[i];
                // The form's Tag is the validation context and must be set; a null Tag throws
                // NullReferenceException here.
                if (!ValidateHelper.Instance.DoValidate(this.Tag.ToString(), item))
                {
                    // Stops at the first failing item and focuses it when it is a control; later
                    // items are not checked.
                    if (item is Control)
                        ((Control)item).Focus();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Validates a whole DataSet against the same Tag context, with the same non-null Tag
        /// requirement.
        /// </summary>
        protected bool InputValidated(DataSet ds)
        {
            return ValidateHelper.Instance.DoValidate(this.Tag.ToString(), ds);
        }
        #endregion

        /// <summary>
        /// Walks the control tree, setting transparent or themed backgrounds and hooking the click
        /// counter on enabled leaf controls.
        /// </summary>
        private void AddMouseEvent(Control.ControlCollection controls)
        {
            if (controls == null)
                return;
            foreach (Control control in controls)
            {
                if (control is Label || control is LinkLabel || control is CheckBox || control is RadioButton)
                {
                    control.BackColor = System.Drawing.Color.Transparent;
                }
                // Panels, tab pages and buttons get the background image and their children are
                // processed; as enabled non-group controls they also get the click handler
                // themselves.
                if (control is TabPage || control is Panel || control is Button)
                {
                    control.BackgroundImage = Remind.m_backgroundImage;
                    AddMouseEvent(control.Controls);                    
                }
                // Tool strips get their own background and never the click handler; labels and
                // disabled controls are also never hooked.
                if (control is ToolStrip)
                {
                    control.BackgroundImage = Remind.m_backgroundImageToolStrip;
                }
                else if (!(control is ToolStrip) && !(control is Label) &&control.Enabled)
                {                    
                    // Group boxes and tab controls are not clicked-counted themselves; only their
                    // children are processed.
                    if (control is GroupBox ||control is TabControl)
                    {
                        AddMouseEvent(control.Controls);
                        control.BackgroundImage = Remind.m_backgroundImage;
                    }
                    else
                        control.MouseClick += new MouseEventHandler(control_MouseClick);
                }
            }
        }

        /// <summary>
        /// Resets the counter, so the next CloseForm allows closing without the change check until
        /// the user types or clicks again.
        /// </summary>
        protected void ZeroKeyCount()
        {
            m_KeyCount = 0;
        }

        #region 事件
        /// <summary>
        /// Runs CloseForm, and only when closing is allowed does it start the reminder executable.
        /// </summary>
        protected void CForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            bool bclose = CloseForm();
            if (bclose)
            {
                // The executable is started only if it exists in the startup folder and Remind
                // reports that it is not already running.
                if (System.IO.File.Exists(Application.StartupPath+@"/RemindService.exe") && !Remind.Instance.IsServiceRun("RemindService.exe"))
                        Process.Start(Application.StartupPath + @"/RemindService.exe");
            }
            // A false result from CloseForm cancels the close and keeps the form open.
            e.Cancel = !bclose;
        }
        private void CForm_Load(object sender, EventArgs e)
        {
            // KeyDown is hooked at load, so key presses before the form loads are not counted.
            this.KeyDown += new KeyEventHandler(CForm_KeyDown);
            //设置背景并注册鼠标事件
            AddMouseEvent(this.Controls);
            this.BackgroundImage = Remind.m_backgroundImage;
            // Passes the form's full type name and caption to Remind.
            Remind.Instance.setHsFormText(this.GetType().FullName, this.Text);
            //输入控件开启输入法
            StyleHelper.Instance.OpenControlIME(this.Controls);

            if (m_MainDataGridView != null)
            {
                // Attaching any DataError handler stops DataGridView from showing its default
                // error dialog; this empty one ignores cell data errors silently.
                m_MainDataGridView.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(m_MainDataGridView_DataError);
            }

            // Styling runs before CheckAuthorization, which then works on the already-styled tool
            // strip.
            InitControls();
            CheckAuthorization();
            // Sorting needs a bound grid that has columns.
            if (m_MainDataGridView != null && m_MainDataGridView.ColumnCount > 0 && m_MainDataGridView.DataSource != null)
            {
                foreach (DataGridViewColumn column in m_MainDataGridView.Columns)
                {
                    // Only the first column bound to "Seq" or "SeqNo" is used; the grid is sorted
                    // ascending by it and the loop stops.
                    if (column.DataPropertyName == "Seq" || column.DataPropertyName == "SeqNo")
                    {
                        column.SortMode = DataGridViewColumnSortMode.Automatic;
                        m_MainDataGridView.Sort(column, System.ComponentModel.ListSortDirection.Ascending);
                        break;
                    }
                }
            }
        }
        void m_MainDataGridView_DataError(object sender, System.Windows.Forms.DataGridViewDataErrorEventArgs e)
        {

        }
        /// <summary>
        /// Feeds the counter that CloseForm reads.
        /// </summary>
        private void CForm_KeyDown(object sender, KeyEventArgs e)
        {
            m_KeyCount++;
        }
        /// <summary>
        /// Hooked by AddMouseEvent on eligible controls; each click counts the same as a key press.
        /// </summary>
        private void control_MouseClick(object sender, EventArgs e)
        {
            m_KeyCount++;
        }
        #endregion

        /// <summary>
        /// Disposes the designer component container, when there is one, before the base form
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer defaults: a small form centred on its parent, with font-based scaling.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(414, 266);
            this.Name = "CForm";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "CForm";
            this.ResumeLayout(false);
        }
    }
}
