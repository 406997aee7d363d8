using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using galvorio.Common;
namespace galvorio.Win
{
    /// <summary>
    /// A combo box that shows only list values. It can be bound to any DataSet whose first table
    /// has the value column first and the display column second.
    /// </summary>
    public class CFixedComboBox
        : CComboBox
    {
        #region 组件设计器生成的代码
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// 初始化
        /// </summary>
        public CFixedComboBox()
        {
            InitializeComponent();
            // The base EnabledChanged handler sets DropDown whenever the box is enabled again.
            DropDownStyle = ComboBoxStyle.DropDownList;
        }

        /// <summary>
        /// 设置绑定值
        /// </summary>
        /// <param name="ds">绑定数据</param>
        public void SetBindingSource(DataSet ds)
        {
            if (ds == null) return;
            BindingSource.DataSource = ds;
            if (ds.Tables.Count > 0)
                BindingSource.DataMember = ds.Tables[0].TableName;
            // BeginUpdate and EndUpdate hold off redrawing while the source and members change.
            // With no table or fewer than two columns the earlier members are kept.
            BeginUpdate();
            DataSource = BindingSource;
            if (ds.Tables.Count > 0 && ds.Tables[0].Columns.Count >= 2)
            {
                ValueMember = ds.Tables[0].Columns[0].ColumnName;
                DisplayMember = ds.Tables[0].Columns[1].ColumnName;
            }
            EndUpdate();
        }
        /// <summary>
        /// 设置绑定值
        /// </summary>
        public void SetBindingSource(string type)
        {
            SetBindingSource(CFixedComboBoxHelper.Instance.GetDataSet(type));
        }
        /// <summary>
        /// 组件--资源释放
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CFixedComboBox
            // 
            this.Font = new System.Drawing.Font("宋体", 9.5F);
            this.ResumeLayout(false);

        }
        #endregion




    }
}
