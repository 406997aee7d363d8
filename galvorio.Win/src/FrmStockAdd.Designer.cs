namespace galvorio.Win
{
    partial class FrmStockAdd
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmStockAdd));
            this.lbStock = new System.Windows.Forms.ListBox();
            this.txtStockValue = new System.Windows.Forms.TextBox();
            this.txtStockName = new System.Windows.Forms.TextBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lbStock
            // 
            this.lbStock.FormattingEnabled = true;
            this.lbStock.ItemHeight = 12;
            this.lbStock.Location = new System.Drawing.Point(8, 29);
            this.lbStock.Name = "lbStock";
            this.lbStock.Size = new System.Drawing.Size(141, 88);
            this.lbStock.TabIndex = 197;
            this.lbStock.Click += new System.EventHandler(this.lbStock_Click);
            this.lbStock.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.lbStock_DrawItem);
            this.lbStock.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbStock_MouseMove);
            // 
            // txtStockValue
            // 
            this.txtStockValue.Location = new System.Drawing.Point(10, -17);
            this.txtStockValue.Name = "txtStockValue";
            this.txtStockValue.Size = new System.Drawing.Size(51, 21);
            this.txtStockValue.TabIndex = 195;
            this.txtStockValue.Visible = false;
            // 
            // txtStockName
            // 
            this.txtStockName.Location = new System.Drawing.Point(10, 7);
            this.txtStockName.Name = "txtStockName";
            this.txtStockName.Size = new System.Drawing.Size(113, 21);
            this.txtStockName.TabIndex = 194;
            this.txtStockName.Enter += new System.EventHandler(this.txtStockName_Enter);
            this.txtStockName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtStockName_KeyUp);
            // 
            // btnAdd
            // 
            this.btnAdd.Image = global::galvorio.Win.Properties.Resources.Button;
            this.btnAdd.Location = new System.Drawing.Point(126, 6);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(45, 23);
            this.btnAdd.TabIndex = 196;
            this.btnAdd.Text = "添加";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.Blue;
            this.label1.Location = new System.Drawing.Point(8, 44);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(143, 29);
            this.label1.TabIndex = 198;
            this.label1.Text = "在输入框中输入股票代码或拼音首字母";
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.ForeColor = System.Drawing.Color.Firebrick;
            this.label2.Location = new System.Drawing.Point(10, 83);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(154, 27);
            this.label2.TabIndex = 199;
            this.label2.Text = "如需删除股票请拖动股票到桌面";
            // 
            // FrmStockAdd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::galvorio.Win.Properties.Resources.Flower_Pattern_Background_WA01_003La222;
            this.ClientSize = new System.Drawing.Size(174, 119);
            this.Controls.Add(this.lbStock);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.txtStockValue);
            this.Controls.Add(this.txtStockName);
            this.Controls.Add(this.label2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmStockAdd";
            this.Text = "添加股票";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.FrmStockAdd_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ListBox lbStock;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.TextBox txtStockValue;
        private System.Windows.Forms.TextBox txtStockName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
    }
}
