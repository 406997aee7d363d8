namespace galvorio.Win
{
    partial class TriggerCornerFrm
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

        /// <summary>
        /// 设计器支持所需的方法
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TriggerCornerFrm));
            this.label1 = new System.Windows.Forms.Label();
            this.cbxMRDSel = new System.Windows.Forms.ComboBox();
            this.cbxMRD2 = new System.Windows.Forms.ComboBox();
            this.cbxMRD1 = new System.Windows.Forms.ComboBox();
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.btnClose = new System.Windows.Forms.ToolStripButton();
            this.btnSave = new System.Windows.Forms.ToolStripButton();
            this.cbxRBSel = new System.Windows.Forms.ComboBox();
            this.cbxRB2 = new System.Windows.Forms.ComboBox();
            this.cbxRB1 = new System.Windows.Forms.ComboBox();
            this.cbxLBSel = new System.Windows.Forms.ComboBox();
            this.cbxLB2 = new System.Windows.Forms.ComboBox();
            this.cbxLB1 = new System.Windows.Forms.ComboBox();
            this.cbxRTSel = new System.Windows.Forms.ComboBox();
            this.cbxRT2 = new System.Windows.Forms.ComboBox();
            this.cbxRT1 = new System.Windows.Forms.ComboBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.cbxLTSel = new System.Windows.Forms.ComboBox();
            this.cbxLT2 = new System.Windows.Forms.ComboBox();
            this.cbxLT1 = new System.Windows.Forms.ComboBox();
            this.chkRTIsNeedControlKey = new System.Windows.Forms.CheckBox();
            this.chkLBIsNeedControlKey = new System.Windows.Forms.CheckBox();
            this.chkRBIsNeedControlKey = new System.Windows.Forms.CheckBox();
            this.chkLTIsNeedControlKey = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tsMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(332, 118);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(77, 12);
            this.label1.TabIndex = 190;
            this.label1.Text = "鼠标右键双击";
            // 
            // cbxMRDSel
            // 
            this.cbxMRDSel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxMRDSel.FormattingEnabled = true;
            this.cbxMRDSel.Location = new System.Drawing.Point(417, 114);
            this.cbxMRDSel.Name = "cbxMRDSel";
            this.cbxMRDSel.Size = new System.Drawing.Size(132, 20);
            this.cbxMRDSel.TabIndex = 189;
            this.cbxMRDSel.SelectedIndexChanged += new System.EventHandler(this.cbxMRDSel_SelectedIndexChanged);
            // 
            // cbxMRD2
            // 
            this.cbxMRD2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxMRD2.Enabled = false;
            this.cbxMRD2.FormattingEnabled = true;
            this.cbxMRD2.Items.AddRange(new object[] {
            "Space",
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H",
            "I",
            "J",
            "K",
            "L",
            "M",
            "N",
            "O",
            "P",
            "Q",
            "R",
            "S",
            "T",
            "U",
            "V",
            "W",
            "X",
            "Y",
            "Z",
            "F1",
            "F2",
            "F3",
            "F4",
            "F5",
            "F6",
            "F7",
            "F8",
            "F9",
            "F10",
            "F11",
            "F12"});
            this.cbxMRD2.Location = new System.Drawing.Point(649, 114);
            this.cbxMRD2.Name = "cbxMRD2";
            this.cbxMRD2.Size = new System.Drawing.Size(60, 20);
            this.cbxMRD2.TabIndex = 188;
            // 
            // cbxMRD1
            // 
            this.cbxMRD1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxMRD1.Enabled = false;
            this.cbxMRD1.FormattingEnabled = true;
            this.cbxMRD1.Items.AddRange(new object[] {
            "ALT",
            "CTRL",
            "WindowsKey"});
            this.cbxMRD1.Location = new System.Drawing.Point(558, 114);
            this.cbxMRD1.Name = "cbxMRD1";
            this.cbxMRD1.Size = new System.Drawing.Size(86, 20);
            this.cbxMRD1.TabIndex = 187;
            // 
            // tsMain
            // 
            this.tsMain.AutoSize = false;
            this.tsMain.BackColor = System.Drawing.Color.Transparent;
            this.tsMain.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnClose,
            this.btnSave});
            this.tsMain.Location = new System.Drawing.Point(0, 158);
            this.tsMain.Name = "tsMain";
            this.tsMain.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.tsMain.Size = new System.Drawing.Size(721, 30);
            this.tsMain.TabIndex = 185;
            // 
            // btnClose
            // 
            this.btnClose.AutoSize = false;
            this.btnClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnClose.Image = ((System.Drawing.Image)(resources.GetObject("btnClose.Image")));
            this.btnClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(60, 25);
            this.btnClose.Text = "关闭";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSave
            // 
            this.btnSave.AutoSize = false;
            this.btnSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnSave.Image = ((System.Drawing.Image)(resources.GetObject("btnSave.Image")));
            this.btnSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(60, 25);
            this.btnSave.Text = "保存";
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // cbxRBSel
            // 
            this.cbxRBSel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxRBSel.FormattingEnabled = true;
            this.cbxRBSel.Location = new System.Drawing.Point(417, 70);
            this.cbxRBSel.Name = "cbxRBSel";
            this.cbxRBSel.Size = new System.Drawing.Size(132, 20);
            this.cbxRBSel.TabIndex = 12;
            this.cbxRBSel.SelectedIndexChanged += new System.EventHandler(this.cbxRBSel_SelectedIndexChanged);
            // 
            // cbxRB2
            // 
            this.cbxRB2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxRB2.Enabled = false;
            this.cbxRB2.FormattingEnabled = true;
            this.cbxRB2.Items.AddRange(new object[] {
            "Space",
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H",
            "I",
            "J",
            "K",
            "L",
            "M",
            "N",
            "O",
            "P",
            "Q",
            "R",
            "S",
            "T",
            "U",
            "V",
            "W",
            "X",
            "Y",
            "Z",
            "F1",
            "F2",
            "F3",
            "F4",
            "F5",
            "F6",
            "F7",
            "F8",
            "F9",
            "F10",
            "F11",
            "F12"});
            this.cbxRB2.Location = new System.Drawing.Point(649, 70);
            this.cbxRB2.Name = "cbxRB2";
            this.cbxRB2.Size = new System.Drawing.Size(60, 20);
            this.cbxRB2.TabIndex = 11;
            // 
            // cbxRB1
            // 
            this.cbxRB1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxRB1.Enabled = false;
            this.cbxRB1.FormattingEnabled = true;
            this.cbxRB1.Items.AddRange(new object[] {
            "ALT",
            "CTRL",
            "WindowsKey"});
            this.cbxRB1.Location = new System.Drawing.Point(558, 70);
            this.cbxRB1.Name = "cbxRB1";
            this.cbxRB1.Size = new System.Drawing.Size(86, 20);
            this.cbxRB1.TabIndex = 10;
            // 
            // cbxLBSel
            // 
            this.cbxLBSel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLBSel.FormattingEnabled = true;
            this.cbxLBSel.Location = new System.Drawing.Point(14, 70);
            this.cbxLBSel.Name = "cbxLBSel";
            this.cbxLBSel.Size = new System.Drawing.Size(132, 20);
            this.cbxLBSel.TabIndex = 9;
            this.cbxLBSel.SelectedIndexChanged += new System.EventHandler(this.cbxLBSel_SelectedIndexChanged);
            // 
            // cbxLB2
            // 
            this.cbxLB2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLB2.Enabled = false;
            this.cbxLB2.FormattingEnabled = true;
            this.cbxLB2.Items.AddRange(new object[] {
            "Space",
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H",
            "I",
            "J",
            "K",
            "L",
            "M",
            "N",
            "O",
            "P",
            "Q",
            "R",
            "S",
            "T",
            "U",
            "V",
            "W",
            "X",
            "Y",
            "Z",
            "F1",
            "F2",
            "F3",
            "F4",
            "F5",
            "F6",
            "F7",
            "F8",
            "F9",
            "F10",
            "F11",
            "F12"});
            this.cbxLB2.Location = new System.Drawing.Point(246, 70);
            this.cbxLB2.Name = "cbxLB2";
            this.cbxLB2.Size = new System.Drawing.Size(60, 20);
            this.cbxLB2.TabIndex = 8;
            // 
            // cbxLB1
            // 
            this.cbxLB1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLB1.Enabled = false;
            this.cbxLB1.FormattingEnabled = true;
            this.cbxLB1.Items.AddRange(new object[] {
            "ALT",
            "CTRL",
            "WindowsKey"});
            this.cbxLB1.Location = new System.Drawing.Point(155, 70);
            this.cbxLB1.Name = "cbxLB1";
            this.cbxLB1.Size = new System.Drawing.Size(86, 20);
            this.cbxLB1.TabIndex = 7;
            // 
            // cbxRTSel
            // 
            this.cbxRTSel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxRTSel.FormattingEnabled = true;
            this.cbxRTSel.Location = new System.Drawing.Point(417, 24);
            this.cbxRTSel.Name = "cbxRTSel";
            this.cbxRTSel.Size = new System.Drawing.Size(132, 20);
            this.cbxRTSel.TabIndex = 6;
            this.cbxRTSel.SelectedIndexChanged += new System.EventHandler(this.cbxRTSel_SelectedIndexChanged);
            // 
            // cbxRT2
            // 
            this.cbxRT2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxRT2.Enabled = false;
            this.cbxRT2.FormattingEnabled = true;
            this.cbxRT2.Items.AddRange(new object[] {
            "Space",
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H",
            "I",
            "J",
            "K",
            "L",
            "M",
            "N",
            "O",
            "P",
            "Q",
            "R",
            "S",
            "T",
            "U",
            "V",
            "W",
            "X",
            "Y",
            "Z",
            "F1",
            "F2",
            "F3",
            "F4",
            "F5",
            "F6",
            "F7",
            "F8",
            "F9",
            "F10",
            "F11",
            "F12"});
            this.cbxRT2.Location = new System.Drawing.Point(649, 24);
            this.cbxRT2.Name = "cbxRT2";
            this.cbxRT2.Size = new System.Drawing.Size(60, 20);
            this.cbxRT2.TabIndex = 5;
            // 
            // cbxRT1
            // 
            this.cbxRT1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxRT1.Enabled = false;
            this.cbxRT1.FormattingEnabled = true;
            this.cbxRT1.Items.AddRange(new object[] {
            "ALT",
            "CTRL",
            "WindowsKey"});
            this.cbxRT1.Location = new System.Drawing.Point(558, 24);
            this.cbxRT1.Name = "cbxRT1";
            this.cbxRT1.Size = new System.Drawing.Size(86, 20);
            this.cbxRT1.TabIndex = 4;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(313, 24);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(96, 66);
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            // 
            // cbxLTSel
            // 
            this.cbxLTSel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLTSel.FormattingEnabled = true;
            this.cbxLTSel.Location = new System.Drawing.Point(14, 24);
            this.cbxLTSel.Name = "cbxLTSel";
            this.cbxLTSel.Size = new System.Drawing.Size(132, 20);
            this.cbxLTSel.TabIndex = 2;
            this.cbxLTSel.SelectedIndexChanged += new System.EventHandler(this.cbxLTSel_SelectedIndexChanged);
            // 
            // cbxLT2
            // 
            this.cbxLT2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLT2.Enabled = false;
            this.cbxLT2.FormattingEnabled = true;
            this.cbxLT2.Items.AddRange(new object[] {
            "Space",
            "A",
            "B",
            "C",
            "D",
            "E",
            "F",
            "G",
            "H",
            "I",
            "J",
            "K",
            "L",
            "M",
            "N",
            "O",
            "P",
            "Q",
            "R",
            "S",
            "T",
            "U",
            "V",
            "W",
            "X",
            "Y",
            "Z",
            "F1",
            "F2",
            "F3",
            "F4",
            "F5",
            "F6",
            "F7",
            "F8",
            "F9",
            "F10",
            "F11",
            "F12"});
            this.cbxLT2.Location = new System.Drawing.Point(246, 24);
            this.cbxLT2.Name = "cbxLT2";
            this.cbxLT2.Size = new System.Drawing.Size(60, 20);
            this.cbxLT2.TabIndex = 1;
            // 
            // cbxLT1
            // 
            this.cbxLT1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxLT1.Enabled = false;
            this.cbxLT1.FormattingEnabled = true;
            this.cbxLT1.Items.AddRange(new object[] {
            "ALT",
            "CTRL",
            "WindowsKey"});
            this.cbxLT1.Location = new System.Drawing.Point(155, 24);
            this.cbxLT1.Name = "cbxLT1";
            this.cbxLT1.Size = new System.Drawing.Size(86, 20);
            this.cbxLT1.TabIndex = 0;
            // 
            // chkRTIsNeedControlKey
            // 
            this.chkRTIsNeedControlKey.AutoSize = true;
            this.chkRTIsNeedControlKey.BackColor = System.Drawing.Color.Transparent;
            this.chkRTIsNeedControlKey.Checked = true;
            this.chkRTIsNeedControlKey.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkRTIsNeedControlKey.Location = new System.Drawing.Point(417, 45);
            this.chkRTIsNeedControlKey.Name = "chkRTIsNeedControlKey";
            this.chkRTIsNeedControlKey.Size = new System.Drawing.Size(108, 16);
            this.chkRTIsNeedControlKey.TabIndex = 192;
            this.chkRTIsNeedControlKey.Text = "需要按住Ctrl键";
            this.chkRTIsNeedControlKey.UseVisualStyleBackColor = false;
            // 
            // chkLBIsNeedControlKey
            // 
            this.chkLBIsNeedControlKey.AutoSize = true;
            this.chkLBIsNeedControlKey.BackColor = System.Drawing.Color.Transparent;
            this.chkLBIsNeedControlKey.Checked = true;
            this.chkLBIsNeedControlKey.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkLBIsNeedControlKey.Location = new System.Drawing.Point(14, 92);
            this.chkLBIsNeedControlKey.Name = "chkLBIsNeedControlKey";
            this.chkLBIsNeedControlKey.Size = new System.Drawing.Size(108, 16);
            this.chkLBIsNeedControlKey.TabIndex = 193;
            this.chkLBIsNeedControlKey.Text = "需要按住Ctrl键";
            this.chkLBIsNeedControlKey.UseVisualStyleBackColor = false;
            // 
            // chkRBIsNeedControlKey
            // 
            this.chkRBIsNeedControlKey.AutoSize = true;
            this.chkRBIsNeedControlKey.BackColor = System.Drawing.Color.Transparent;
            this.chkRBIsNeedControlKey.Checked = true;
            this.chkRBIsNeedControlKey.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkRBIsNeedControlKey.Location = new System.Drawing.Point(418, 92);
            this.chkRBIsNeedControlKey.Name = "chkRBIsNeedControlKey";
            this.chkRBIsNeedControlKey.Size = new System.Drawing.Size(108, 16);
            this.chkRBIsNeedControlKey.TabIndex = 194;
            this.chkRBIsNeedControlKey.Text = "需要按住Ctrl键";
            this.chkRBIsNeedControlKey.UseVisualStyleBackColor = false;
            // 
            // chkLTIsNeedControlKey
            // 
            this.chkLTIsNeedControlKey.AutoSize = true;
            this.chkLTIsNeedControlKey.BackColor = System.Drawing.Color.Transparent;
            this.chkLTIsNeedControlKey.Checked = true;
            this.chkLTIsNeedControlKey.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkLTIsNeedControlKey.Location = new System.Drawing.Point(14, 46);
            this.chkLTIsNeedControlKey.Name = "chkLTIsNeedControlKey";
            this.chkLTIsNeedControlKey.Size = new System.Drawing.Size(108, 16);
            this.chkLTIsNeedControlKey.TabIndex = 195;
            this.chkLTIsNeedControlKey.Text = "需要按住Ctrl键";
            this.chkLTIsNeedControlKey.UseVisualStyleBackColor = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.ForeColor = System.Drawing.Color.Maroon;
            this.label2.Location = new System.Drawing.Point(12, 141);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(341, 12);
            this.label2.TabIndex = 198;
            this.label2.Text = "提示：四个角落可分别设置鼠标移动到屏幕四个角所触发的动作";
            // 
            // TriggerCornerFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(721, 188);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.chkLTIsNeedControlKey);
            this.Controls.Add(this.chkRBIsNeedControlKey);
            this.Controls.Add(this.chkLBIsNeedControlKey);
            this.Controls.Add(this.chkRTIsNeedControlKey);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cbxMRDSel);
            this.Controls.Add(this.cbxMRD2);
            this.Controls.Add(this.cbxMRD1);
            this.Controls.Add(this.tsMain);
            this.Controls.Add(this.cbxRBSel);
            this.Controls.Add(this.cbxRB2);
            this.Controls.Add(this.cbxRB1);
            this.Controls.Add(this.cbxLBSel);
            this.Controls.Add(this.cbxLB2);
            this.Controls.Add(this.cbxLB1);
            this.Controls.Add(this.cbxRTSel);
            this.Controls.Add(this.cbxRT2);
            this.Controls.Add(this.cbxRT1);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.cbxLTSel);
            this.Controls.Add(this.cbxLT2);
            this.Controls.Add(this.cbxLT1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainToolStrip = this.tsMain;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TriggerCornerFrm";
            this.Text = "屏幕触发角设置";
            this.Load += new System.EventHandler(this.TriggerCornerFrm_Load);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox cbxLT1;
        private System.Windows.Forms.ComboBox cbxLT2;
        private System.Windows.Forms.ComboBox cbxLTSel;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ComboBox cbxRTSel;
        private System.Windows.Forms.ComboBox cbxRT2;
        private System.Windows.Forms.ComboBox cbxRT1;
        private System.Windows.Forms.ComboBox cbxLBSel;
        private System.Windows.Forms.ComboBox cbxLB2;
        private System.Windows.Forms.ComboBox cbxLB1;
        private System.Windows.Forms.ComboBox cbxRBSel;
        private System.Windows.Forms.ComboBox cbxRB2;
        private System.Windows.Forms.ComboBox cbxRB1;
        private System.Windows.Forms.ToolStrip tsMain;
        private System.Windows.Forms.ToolStripButton btnClose;
        private System.Windows.Forms.ToolStripButton btnSave;
        private System.Windows.Forms.ComboBox cbxMRDSel;
        private System.Windows.Forms.ComboBox cbxMRD2;
        private System.Windows.Forms.ComboBox cbxMRD1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkRTIsNeedControlKey;
        private System.Windows.Forms.CheckBox chkLBIsNeedControlKey;
        private System.Windows.Forms.CheckBox chkRBIsNeedControlKey;
        private System.Windows.Forms.CheckBox chkLTIsNeedControlKey;
        private System.Windows.Forms.Label label2;
    }
}
