/*
 * A small borderless, topmost popup for editing one date through the CForm parameter and result
 * tables. Active seeds the picker from the cached "DateTime" parameter. Pressing the button, or
 * closing the picker's dropdown, writes the chosen short date to ResultTable and sets DialogResult
 * to OK. The date is written as an empty string when the picker's checkbox is cleared. GetCellX
 * gives the horizontal offset of a grid column, skipping hidden columns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace galvorio.Win
{
    public class DatePickerFrm : galvorio.Win.CForm
    {
        private System.Windows.Forms.DateTimePicker dateTimePicker1;
        private System.Windows.Forms.Button button1;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The size fits the 109-wide picker plus the 19-wide button at x=108: 127x21, or as the
        /// runtime scaled them (Mono).
        /// </summary>
        public DatePickerFrm()
        {
            InitializeComponent();
            this.BackColor = Color.White;
            this.Width = button1.Right;
            this.Height = button1.Bottom;
            this.button1.Click += new EventHandler(button1_Click);
            // CloseUp shares the button's handler, so picking a day in the dropdown commits the
            // date at once, without a second click.
            this.dateTimePicker1.CloseUp += new EventHandler(button1_Click);
        }

        public override void Active()
        {
            base.Active();
                button1.BackgroundImage = Properties.Resources.Remove;
            // The "as string" cast turns a missing or non-string entry into null, so the picker
            // starts at now; a non-empty string that Convert.ToDateTime cannot parse throws here.
            string str = m_ParamCache["DateTime"] as string;
    
            this.dateTimePicker1.Value = string.IsNullOrEmpty(str) ? DateTime.Now : Convert.ToDateTime(str);
        }

        private void button1_Click(object sender,EventArgs e)
        {
            // Checked follows the checkbox that ShowCheckBox adds, so clearing it stores an empty
            // string instead of a date.
            if (this.dateTimePicker1.Checked)
                ResultTable["DateTime"] = this.dateTimePicker1.Value.ToShortDateString();
            else
                ResultTable["DateTime"] = "";
            this.DialogResult = DialogResult.OK;
        }


        /// <summary>
        /// 计算某一列的在dgv中的距离边框的位置
        /// </summary>
        /// <param name="dgv"></param>
        /// <param name="colIndex"></param>
        /// <returns></returns>
        public int GetCellX(DataGridView dgv, int colIndex)
        {
            // A colIndex of 0 or less, or past the last column, returns 0 rather than the grid's
            // left edge; for example with Location.X 10, column 0 visible at 50 wide and column 1
            // hidden, colIndex 2 gives 10 + 18 + 50 = 78.
            if (dgv == null || dgv.ColumnCount <= colIndex || colIndex <= 0)
                return 0;
            int x = dgv.Location.X+18;
            for (int i = 0; i < colIndex; i++)
            {
                DataGridViewColumn col = dgv.Columns[i];
                if (col.Visible)
                    x += col.Width;
            }
            return x;
        }



        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器
        /// 修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.dateTimePicker1 = new System.Windows.Forms.DateTimePicker();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // dateTimePicker1
            // 
            this.dateTimePicker1.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            this.dateTimePicker1.Location = new System.Drawing.Point(1, 0);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.ShowCheckBox = true;
            this.dateTimePicker1.Size = new System.Drawing.Size(109, 21);
            this.dateTimePicker1.TabIndex = 0;
            // 
            // button1
            // 
            this.button1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.button1.Location = new System.Drawing.Point(108, 0);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(19, 21);
            this.button1.TabIndex = 1;
            this.button1.UseVisualStyleBackColor = true;
            // 
            // DatePickerFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.ClientSize = new System.Drawing.Size(127, 21);
            this.ControlBox = false;
            this.Controls.Add(this.button1);
            this.Controls.Add(this.dateTimePicker1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DatePickerFrm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.TopMost = true;
            this.ResumeLayout(false);

        }

        #endregion
    }
}
