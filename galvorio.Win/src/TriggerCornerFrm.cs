/*
 * Edits what happens for the four screen corners (LT, LB, RT, RB) and the MRD row shown under the
 * right-button double-click label. Each one is stored as a row of the "TriggerCorner" table in an
 * XML dataset that Remind reads and writes. The constructor fills the five function combos from
 * TriggerCornerFunType. Load reads the file and copies each row's FunType, KeyName1, KeyName2 and
 * IsCtrl into the controls. The SelectedIndexChanged handlers enable a row's modifier and key
 * combos only for 组合快捷键. Save re-reads the file, copies the controls back into the rows, writes
 * the whole dataset, then notifies Remind and OnSaveSuccess subscribers.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using galvorio.Common;
using galvorio.Win.Properties;
namespace galvorio.Win
{
    /// <summary>
    /// 屏幕触发角设置窗口
    /// </summary>
    public partial class TriggerCornerFrm : CForm
    {

        /// <summary>
        /// Raised with no arguments as the last step of a successful save. Subscribers run inside
        /// btnSave_Click's try, so an exception they throw is shown like a save error.
        /// </summary>
        public event SaveSuccessHandle OnSaveSuccess;

        public delegate void SaveSuccessHandle();

        /// <summary>
        /// 构建方法
        /// </summary>
        public TriggerCornerFrm()
        {
            // Must run first: it creates the combo boxes that the following lines bind, and it
            // hooks the SelectedIndexChanged handlers.
            InitializeComponent();
            // Each of the five function combos gets its own call to GetEnumView, so all five list
            // the same TriggerCornerFunType choices.
            this.cbxLTSel.DataSource = FrameEnumHelper.GetEnumView(typeof(TriggerCornerFunType));
            this.cbxMRDSel.DataSource = FrameEnumHelper.GetEnumView(typeof(TriggerCornerFunType));
            this.cbxRBSel.DataSource = FrameEnumHelper.GetEnumView(typeof(TriggerCornerFunType));
            this.cbxRTSel.DataSource = FrameEnumHelper.GetEnumView(typeof(TriggerCornerFunType));
            this.cbxLBSel.DataSource = FrameEnumHelper.GetEnumView(typeof(TriggerCornerFunType));
    
            // Sets all five combos in one chained assignment. "key" is what SelectedValue returns.
            // Load matches it against the stored FunType, Save stores it, and the handlers pass it
            // to Enum.Parse, so it must be text Enum.Parse accepts for TriggerCornerFunType.
            this.cbxLTSel.ValueMember = this.cbxMRDSel.ValueMember = this.cbxRBSel.ValueMember = this.cbxRTSel.ValueMember = this.cbxLBSel.ValueMember = "key";
            // "value" is the column the user sees in each function combo.
            this.cbxLTSel.DisplayMember = this.cbxMRDSel.DisplayMember = this.cbxRBSel.DisplayMember = this.cbxRTSel.DisplayMember = this.cbxLBSel.DisplayMember = "value";
        

        }

        /// <summary>
        /// The empty table assigned here is replaced in Load by the table inside m_dsTriggerCorner.
        /// Save uses this field, so it relies on Load having run.
        /// </summary>
        DataTable m_dtTriggerCorner = new DataTable();
        /// <summary>
        /// Holds every table read from the file, not only TriggerCorner, because Save writes the
        /// whole dataset back to the same path.
        /// </summary>
        DataSet m_dsTriggerCorner = new DataSet();


        /// <summary>
        /// 窗口加载需要初始化的数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TriggerCornerFrm_Load(object sender, EventArgs e)
        {
            this.pictureBox1.Image = Resources.corner;

            // Merge copies the tables read by readXml into m_dsTriggerCorner; any tables not named
            // TriggerCorner are only kept so that Save can write them back.
            m_dsTriggerCorner.Merge(Remind.Instance.readXml(Remind.m_pathRemind));

            // If the file has no "TriggerCorner" table this is null, and the Select below throws.
            // Load has no catch, so the controls would stay unfilled.
            m_dtTriggerCorner = m_dsTriggerCorner.Tables["TriggerCorner"];

            // The filter uses DataTable expression syntax. dr[0] needs at least one row per type:
            // zero rows throws, and with duplicates only the first row is read and later saved.
            DataRow[] dr = m_dtTriggerCorner.Select("TriggerCornerType='LT'");
            DataRow mDRTemp = dr[0];

            // Setting SelectedValue raises cbxLTSel_SelectedIndexChanged when it changes the
            // selection, which enables or disables cbxLT1 and cbxLT2 to match the stored function.
            this.cbxLTSel.SelectedValue = mDRTemp["FunType"].ToString();
            // KeyName1 holds a modifier from cbxLT1's list (ALT, CTRL, WindowsKey) and KeyName2 a
            // key from cbxLT2's list (Space, A–Z, F1–F12). Save writes both from these same
            // controls' Text.
            this.cbxLT1.Text = mDRTemp["KeyName1"].ToString();
            this.cbxLT2.Text = mDRTemp["KeyName2"].ToString();
            // Save writes IsCtrl as "True" or "False". Any other text makes Convert.ToBoolean
            // throw a FormatException here.
            this.chkLTIsNeedControlKey.Checked = Convert.ToBoolean(mDRTemp["IsCtrl"].ToString());

            dr = m_dtTriggerCorner.Select("TriggerCornerType='LB'");
            mDRTemp = dr[0];

            this.cbxLBSel.SelectedValue = mDRTemp["FunType"].ToString();
            this.cbxLB1.Text = mDRTemp["KeyName1"].ToString();
            this.cbxLB2.Text = mDRTemp["KeyName2"].ToString();
            this.chkLBIsNeedControlKey.Checked = Convert.ToBoolean(mDRTemp["IsCtrl"].ToString());

            dr = m_dtTriggerCorner.Select("TriggerCornerType='RT'");
            mDRTemp = dr[0];

            this.cbxRTSel.SelectedValue = mDRTemp["FunType"].ToString();
            this.cbxRT1.Text = mDRTemp["KeyName1"].ToString();
            this.cbxRT2.Text = mDRTemp["KeyName2"].ToString();
            this.chkRTIsNeedControlKey.Checked = Convert.ToBoolean(mDRTemp["IsCtrl"].ToString());

            dr = m_dtTriggerCorner.Select("TriggerCornerType='RB'");
            mDRTemp = dr[0];
            this.cbxRBSel.SelectedValue = mDRTemp["FunType"].ToString();
            this.cbxRB1.Text = mDRTemp["KeyName1"].ToString();
            this.cbxRB2.Text = mDRTemp["KeyName2"].ToString();
            this.chkRBIsNeedControlKey.Checked = Convert.ToBoolean(mDRTemp["IsCtrl"].ToString());

            // MRD has no Ctrl checkbox, so its IsCtrl column is neither read nor written by this
            // form.
            dr = m_dtTriggerCorner.Select("TriggerCornerType='MRD'");
            mDRTemp = dr[0];

            this.cbxMRDSel.SelectedValue = mDRTemp["FunType"].ToString();
            this.cbxMRD1.Text = mDRTemp["KeyName1"].ToString();
            this.cbxMRD2.Text = mDRTemp["KeyName2"].ToString();

        }
    
        /// <summary>
        /// 保存屏幕触发角配置
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // The dataset is cleared and reloaded from the file before the edits are applied.
                // The whole dataset is written back below, so the other sections saved alongside
                // the corners are the ones just read. Clear keeps the tables and only removes
                // their rows, and Merge refills the same table, so m_dtTriggerCorner from Load
                // still points at the live table.
                this.m_dsTriggerCorner.Clear();
                this.m_dsTriggerCorner.Merge(Remind.Instance.readXml(Remind.m_pathRemind));

                // Same lookup as Load, but against the freshly merged rows. A missing row makes
                // dr[0] throw, and the catch below shows the message.
                DataRow[] dr = m_dtTriggerCorner.Select("TriggerCornerType='LT'");
                DataRow mDRTemp = dr[0];

                // If nothing is selected, SelectedValue is null and ToString throws. Any exception
                // before writeXMLDs leaves the file unchanged, and the next Save's Clear and Merge
                // discard rows already edited in memory.
                mDRTemp["FunType"] = this.cbxLTSel.SelectedValue.ToString();
                mDRTemp["KeyName1"] = this.cbxLT1.Text;
                mDRTemp["KeyName2"] = this.cbxLT2.Text;
                // bool.ToString gives "True" or "False", the exact text Load's Convert.ToBoolean
                // reads back.
                mDRTemp["IsCtrl"] = this.chkLTIsNeedControlKey.Checked.ToString();

                dr = m_dtTriggerCorner.Select("TriggerCornerType='LB'");
                mDRTemp = dr[0];

                mDRTemp["FunType"] = this.cbxLBSel.SelectedValue.ToString();
                mDRTemp["KeyName1"] = this.cbxLB1.Text;
                mDRTemp["KeyName2"] = this.cbxLB2.Text;
                mDRTemp["IsCtrl"] = this.chkLBIsNeedControlKey.Checked.ToString();

                dr = m_dtTriggerCorner.Select("TriggerCornerType='RT'");
                mDRTemp = dr[0];

                mDRTemp["FunType"] = this.cbxRTSel.SelectedValue.ToString();
                mDRTemp["KeyName1"] = this.cbxRT1.Text;
                mDRTemp["KeyName2"] = this.cbxRT2.Text;
                mDRTemp["IsCtrl"] = this.chkRTIsNeedControlKey.Checked.ToString();

                dr = m_dtTriggerCorner.Select("TriggerCornerType='RB'");
                mDRTemp = dr[0];

                mDRTemp["FunType"] = this.cbxRBSel.SelectedValue.ToString();
                mDRTemp["KeyName1"] = this.cbxRB1.Text;
                mDRTemp["KeyName2"] = this.cbxRB2.Text;
                mDRTemp["IsCtrl"] = this.chkRBIsNeedControlKey.Checked.ToString();

                dr = m_dtTriggerCorner.Select("TriggerCornerType='MRD'");
                mDRTemp = dr[0];

                mDRTemp["FunType"] = this.cbxMRDSel.SelectedValue.ToString();
                mDRTemp["KeyName1"] = this.cbxMRD1.Text;
                mDRTemp["KeyName2"] = this.cbxMRD2.Text;

                // Writes every table in m_dsTriggerCorner, so the sections that were re-read above
                // are saved unchanged alongside the edited corner rows.
                Remind.Instance.writeXMLDs(this.m_dsTriggerCorner, Remind.m_pathRemind);

                // Runs only after the write succeeds. If this or a later step throws, the file is
                // already saved, but the tip and OnSaveSuccess are skipped.
                Remind.Instance.CallRemindFrm("reFreshData");

                Remind.Instance.setTimerTip(this,"保存成功!");

                // The null check covers a form with no subscribers.
                if (OnSaveSuccess != null)
                {
                    OnSaveSuccess();
                }
            }
            catch (Exception ex)
            {
                // Every failure in the try ends here and shows only the exception message. The
                // form stays open with the user's edits still in the controls.
                Remind.Instance.showMessage(ex.Message, 5);
            }
        }
        /// <summary>
        /// 退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closes without saving, so any edits since the last Save are lost.
            this.Close();
        }

        #region 检测ComboBox改变事件，控制TextBoxSel的编辑状态

        /// <summary>
        /// 左上角触发角
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbxLTSel_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                ComboBox obj = (ComboBox)sender;
                // SelectedValue is the "key" text. If it is null, or is text Enum.Parse rejects,
                // the empty catch swallows the exception and leaves cbxLT1 and cbxLT2 in their
                // previous enabled state.
                TriggerCornerFunType bFunType = (TriggerCornerFunType)Enum.Parse(typeof(TriggerCornerFunType), obj.SelectedValue.ToString());

                // Only 组合快捷键 uses the modifier and key boxes. For any other function they
                // are disabled but keep their text, and Save still writes that text.
                if (bFunType == TriggerCornerFunType.组合快捷键)
                {
                    this.cbxLT1.Enabled = this.cbxLT2.Enabled = true;
                }
                else
                {
                    this.cbxLT1.Enabled = this.cbxLT2.Enabled = false;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// 右上角
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbxRTSel_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                ComboBox obj = (ComboBox)sender;
                // Same parse and rule as the LT handler, applied to cbxRT1 and cbxRT2.
                TriggerCornerFunType bFunType = (TriggerCornerFunType)Enum.Parse(typeof(TriggerCornerFunType), obj.SelectedValue.ToString());

                if (bFunType == TriggerCornerFunType.组合快捷键)
                {
                    this.cbxRT1.Enabled = this.cbxRT2.Enabled = true;
                }
                else
                {
                    this.cbxRT1.Enabled = this.cbxRT2.Enabled = false;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// 左下角
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbxLBSel_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                ComboBox obj = (ComboBox)sender;
                // Same parse and rule as the LT handler, applied to cbxLB1 and cbxLB2.
                TriggerCornerFunType bFunType = (TriggerCornerFunType)Enum.Parse(typeof(TriggerCornerFunType), obj.SelectedValue.ToString());

                if (bFunType == TriggerCornerFunType.组合快捷键)
                {
                    this.cbxLB1.Enabled = this.cbxLB2.Enabled = true;
                }
                else
                {
                    this.cbxLB1.Enabled = this.cbxLB2.Enabled = false;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// 右下角
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbxRBSel_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                ComboBox obj = (ComboBox)sender;
                // Same parse and rule as the LT handler, applied to cbxRB1 and cbxRB2.
                TriggerCornerFunType bFunType = (TriggerCornerFunType)Enum.Parse(typeof(TriggerCornerFunType), obj.SelectedValue.ToString());

                if (bFunType == TriggerCornerFunType.组合快捷键)
                {
                    this.cbxRB1.Enabled = this.cbxRB2.Enabled = true;
                }
                else
                {
                    this.cbxRB1.Enabled = this.cbxRB2.Enabled = false;
                }
            }
            catch
            { }
        }

        /// <summary>
        /// 鼠标右键双击
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbxMRDSel_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                ComboBox obj = (ComboBox)sender;
                // Same parse and rule as the LT handler, applied to cbxMRD1 and cbxMRD2. This row
                // has no Ctrl checkbox to toggle.
                TriggerCornerFunType bFunType = (TriggerCornerFunType)Enum.Parse(typeof(TriggerCornerFunType), obj.SelectedValue.ToString());

                if (bFunType == TriggerCornerFunType.组合快捷键)
                {
                    this.cbxMRD1.Enabled = this.cbxMRD2.Enabled = true;
                }
                else
                {
                    this.cbxMRD1.Enabled = this.cbxMRD2.Enabled = false;
                }
            }
            catch
            { }
        }

        #endregion
    }
}
