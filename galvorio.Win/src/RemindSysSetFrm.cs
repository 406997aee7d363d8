/*
 * Edits the reminder program's settings, which live in two stores: appSettings keys in the exe
 * config, and the WorkDate, PlaySong and CommonInfo tables of the XML file at Remind.m_pathRemind.
 * Load copies both stores into the controls and then runs the checkbox handlers, so each field's
 * read-only or enabled state matches its box. The save button validates with checkSave, writes the
 * config, rereads the XML file, rebuilds or patches the three tables, updates the context entries
 * in the registry, writes the file and raises OnSaveSuccess. The other toolbar buttons open
 * further modal windows or run backup and restore. Backup and restore all first pass
 * checkPassword, and they work either locally as a password-protected .RD archive or by mail
 * through Remind.Instance.
 */
using System;
using System.Data;
using System.Configuration;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using galvorio.Common;

namespace galvorio.Win
{
	/// <summary>
	/// Settings window: Load fills the controls from the appSettings section and the remind data
	/// file, and Save writes both back. Other windows can learn of a save through OnSaveSuccess.
	/// </summary>
	public class RemindSysSetFrm : galvorio.Win.CForm
	{
		/// <summary>
		/// Docked at the bottom with RightToLeft on, so the items are laid out from the right and
		/// btnClose, the first item, sits at the far right. The same strip is handed to the base
		/// form as MainToolStrip.
		/// </summary>
		private System.Windows.Forms.ToolStrip tsMain;
		private System.Windows.Forms.ToolStripButton btnClose;
		/// <summary>
		/// The save button, wired to btnConfrim_Click.
		/// </summary>
		private System.Windows.Forms.ToolStripButton btnConfrim;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.TextBox txtWhoRemind;
		private System.Windows.Forms.Label lblWhoRemind;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// The designer sets no range here, so the NumericUpDown default of 0 to 100 applies. The
		/// voice checkbox switches it between editable and read-only.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudVolume;
		/// <summary>
		/// Holds the four items "0" to "3". Load and Save store the selected index, not the item
		/// text.
		/// </summary>
		private System.Windows.Forms.ComboBox cbxVoiceType;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckBox chkForceClose;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label4;
		/// <summary>
		/// Minimum 4 with the default maximum of 100. Load and Save round-trip it through its
		/// decimal text.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudSynPeriod;
		private System.Windows.Forms.CheckBox chkCloseRemind;
		private System.Windows.Forms.TextBox txtCloseRemind;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.TextBox txtForceClose;
		private System.Windows.Forms.ToolStripButton btnEmailSet;
		private System.Windows.Forms.TextBox txtOpenRemind;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.CheckBox chkOpenRemind;
		private System.Windows.Forms.Label label7;
		/// <summary>
		/// A drop-down list with three fixed items. Load and Save store the chosen item's text
		/// rather than its index.
		/// </summary>
		private System.Windows.Forms.ComboBox cbxDelay;
		private System.Windows.Forms.ToolStripButton btnImportDB;
		private System.Windows.Forms.ToolStripButton btnSaveDB;
		private System.Windows.Forms.ToolStripButton btnPassword;
		private System.Windows.Forms.Label label8;
		/// <summary>
		/// chk1 to chk7 stand for Monday to Sunday, in that order, in both Load and Save.
		/// </summary>
		private System.Windows.Forms.CheckBox chk7;
		private System.Windows.Forms.CheckBox chk6;
		private System.Windows.Forms.CheckBox chk5;
		private System.Windows.Forms.CheckBox chk4;
		private System.Windows.Forms.CheckBox chk3;
		private System.Windows.Forms.CheckBox chk2;
		private System.Windows.Forms.CheckBox chk1;
		private System.Windows.Forms.ToolStripButton btnSynchronization;
		private System.Windows.Forms.CheckBox chkAddShortcutKey;
		private System.Windows.Forms.CheckBox chkSendAttach;
		private System.Windows.Forms.ToolStripButton btnBirthdaySign;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.TextBox txtSongPath;
		private System.Windows.Forms.Button btnBrouse;
		/// <summary>
		/// Used only by btnBrouse_Click to pick the ringtone file.
		/// </summary>
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
		private System.Windows.Forms.Button btnTryPlay;
		private System.Windows.Forms.Label label10;
		/// <summary>
		/// Ranges from 3 to 30 and starts at 10. Load and Save store its value in the PlaySong
		/// row's "times" column.
		/// </summary>
		private System.Windows.Forms.NumericUpDown nudPlayTimes;
		private System.Windows.Forms.CheckBox chkPlaySong;
		private System.Windows.Forms.CheckBox chkVoiceUse;
		private System.Windows.Forms.CheckBox chkIsNeedScreenTip;
		private System.Windows.Forms.CheckBox chkIsNeedColorTip;
		private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The exe config is opened once per window, so Save writes over the values read in Load
        /// along with any edits made here.
        /// </summary>
        private System.Configuration.Configuration m_config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);//应用程序的配置文件
        /// <summary>
        /// Holds the whole remind data file. Load and Save expect the WorkDate, PlaySong and
        /// CommonInfo tables, and Save also expects PlaySong and CommonInfo to have at least one
        /// row.
        /// </summary>
        private DataSet m_dsWorkDate = new DataSet();

	
		/// <summary>
		/// TopMost is on only until Load ends, so the window opens in front of other windows but
		/// doesn't stay above them afterwards.
		/// </summary>
		public RemindSysSetFrm()
		{
			InitializeComponent();
			
			this.TopMost = true;
		}
		/// <summary>
		/// The designer container is released only on an explicit Dispose, not during finalization.
		/// The base form is disposed in both cases.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows 窗体设计器生成的代码
		/// <summary>
		/// 设计器支持所需的方法 - 不要使用代码编辑器修改
		/// 此方法的内容。
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemindSysSetFrm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.chkIsNeedScreenTip = new System.Windows.Forms.CheckBox();
            this.chkIsNeedColorTip = new System.Windows.Forms.CheckBox();
            this.chkPlaySong = new System.Windows.Forms.CheckBox();
            this.chkVoiceUse = new System.Windows.Forms.CheckBox();
            this.btnTryPlay = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.nudPlayTimes = new System.Windows.Forms.NumericUpDown();
            this.btnBrouse = new System.Windows.Forms.Button();
            this.txtSongPath = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.chkAddShortcutKey = new System.Windows.Forms.CheckBox();
            this.chkSendAttach = new System.Windows.Forms.CheckBox();
            this.chk7 = new System.Windows.Forms.CheckBox();
            this.chk6 = new System.Windows.Forms.CheckBox();
            this.chk5 = new System.Windows.Forms.CheckBox();
            this.chk4 = new System.Windows.Forms.CheckBox();
            this.chk3 = new System.Windows.Forms.CheckBox();
            this.chk2 = new System.Windows.Forms.CheckBox();
            this.chk1 = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.cbxDelay = new System.Windows.Forms.ComboBox();
            this.txtOpenRemind = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.chkOpenRemind = new System.Windows.Forms.CheckBox();
            this.txtForceClose = new System.Windows.Forms.TextBox();
            this.txtCloseRemind = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.chkCloseRemind = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.nudSynPeriod = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.chkForceClose = new System.Windows.Forms.CheckBox();
            this.cbxVoiceType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.nudVolume = new System.Windows.Forms.NumericUpDown();
            this.txtWhoRemind = new System.Windows.Forms.TextBox();
            this.lblWhoRemind = new System.Windows.Forms.Label();
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.btnClose = new System.Windows.Forms.ToolStripButton();
            this.btnBirthdaySign = new System.Windows.Forms.ToolStripButton();
            this.btnSynchronization = new System.Windows.Forms.ToolStripButton();
            this.btnPassword = new System.Windows.Forms.ToolStripButton();
            this.btnEmailSet = new System.Windows.Forms.ToolStripButton();
            this.btnConfrim = new System.Windows.Forms.ToolStripButton();
            this.btnImportDB = new System.Windows.Forms.ToolStripButton();
            this.btnSaveDB = new System.Windows.Forms.ToolStripButton();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPlayTimes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSynPeriod)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVolume)).BeginInit();
            this.tsMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.chkIsNeedScreenTip);
            this.groupBox1.Controls.Add(this.chkIsNeedColorTip);
            this.groupBox1.Controls.Add(this.chkPlaySong);
            this.groupBox1.Controls.Add(this.chkVoiceUse);
            this.groupBox1.Controls.Add(this.btnTryPlay);
            this.groupBox1.Controls.Add(this.label10);
            this.groupBox1.Controls.Add(this.nudPlayTimes);
            this.groupBox1.Controls.Add(this.btnBrouse);
            this.groupBox1.Controls.Add(this.txtSongPath);
            this.groupBox1.Controls.Add(this.label9);
            this.groupBox1.Controls.Add(this.chkAddShortcutKey);
            this.groupBox1.Controls.Add(this.chkSendAttach);
            this.groupBox1.Controls.Add(this.chk7);
            this.groupBox1.Controls.Add(this.chk6);
            this.groupBox1.Controls.Add(this.chk5);
            this.groupBox1.Controls.Add(this.chk4);
            this.groupBox1.Controls.Add(this.chk3);
            this.groupBox1.Controls.Add(this.chk2);
            this.groupBox1.Controls.Add(this.chk1);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.cbxDelay);
            this.groupBox1.Controls.Add(this.txtOpenRemind);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.chkOpenRemind);
            this.groupBox1.Controls.Add(this.txtForceClose);
            this.groupBox1.Controls.Add(this.txtCloseRemind);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.chkCloseRemind);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.nudSynPeriod);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.chkForceClose);
            this.groupBox1.Controls.Add(this.cbxVoiceType);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.nudVolume);
            this.groupBox1.Controls.Add(this.txtWhoRemind);
            this.groupBox1.Controls.Add(this.lblWhoRemind);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(577, 278);
            this.groupBox1.TabIndex = 188;
            this.groupBox1.TabStop = false;
            // 
            // chkIsNeedScreenTip
            // 
            this.chkIsNeedScreenTip.AutoSize = true;
            this.chkIsNeedScreenTip.Location = new System.Drawing.Point(373, 216);
            this.chkIsNeedScreenTip.Name = "chkIsNeedScreenTip";
            this.chkIsNeedScreenTip.Size = new System.Drawing.Size(72, 16);
            this.chkIsNeedScreenTip.TabIndex = 228;
            this.chkIsNeedScreenTip.Text = "截屏提示";
            this.chkIsNeedScreenTip.UseVisualStyleBackColor = true;
            // 
            // chkIsNeedColorTip
            // 
            this.chkIsNeedColorTip.AutoSize = true;
            this.chkIsNeedColorTip.Location = new System.Drawing.Point(472, 216);
            this.chkIsNeedColorTip.Name = "chkIsNeedColorTip";
            this.chkIsNeedColorTip.Size = new System.Drawing.Size(72, 16);
            this.chkIsNeedColorTip.TabIndex = 227;
            this.chkIsNeedColorTip.Text = "取色提示";
            this.chkIsNeedColorTip.UseVisualStyleBackColor = true;
            // 
            // chkPlaySong
            // 
            this.chkPlaySong.AutoSize = true;
            this.chkPlaySong.Location = new System.Drawing.Point(21, 47);
            this.chkPlaySong.Name = "chkPlaySong";
            this.chkPlaySong.Size = new System.Drawing.Size(72, 16);
            this.chkPlaySong.TabIndex = 226;
            this.chkPlaySong.Text = "铃声提醒";
            this.chkPlaySong.UseVisualStyleBackColor = true;
            this.chkPlaySong.CheckedChanged += new System.EventHandler(this.chkPlaySong_CheckedChanged);
            // 
            // chkVoiceUse
            // 
            this.chkVoiceUse.AutoSize = true;
            this.chkVoiceUse.Location = new System.Drawing.Point(22, 21);
            this.chkVoiceUse.Name = "chkVoiceUse";
            this.chkVoiceUse.Size = new System.Drawing.Size(72, 16);
            this.chkVoiceUse.TabIndex = 225;
            this.chkVoiceUse.Text = "人声提醒";
            this.chkVoiceUse.UseVisualStyleBackColor = true;
            this.chkVoiceUse.CheckedChanged += new System.EventHandler(this.chkVoiceUse_CheckedChanged);
            // 
            // btnTryPlay
            // 
            this.btnTryPlay.Location = new System.Drawing.Point(390, 44);
            this.btnTryPlay.Name = "btnTryPlay";
            this.btnTryPlay.Size = new System.Drawing.Size(37, 23);
            this.btnTryPlay.TabIndex = 224;
            this.btnTryPlay.Text = "试播";
            this.btnTryPlay.UseVisualStyleBackColor = true;
            this.btnTryPlay.Click += new System.EventHandler(this.btnTryPlay_Click);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(439, 49);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(53, 12);
            this.label10.TabIndex = 223;
            this.label10.Text = "播放秒数";
            // 
            // nudPlayTimes
            // 
            this.nudPlayTimes.Location = new System.Drawing.Point(500, 46);
            this.nudPlayTimes.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.nudPlayTimes.Minimum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.nudPlayTimes.Name = "nudPlayTimes";
            this.nudPlayTimes.Size = new System.Drawing.Size(55, 21);
            this.nudPlayTimes.TabIndex = 222;
            this.nudPlayTimes.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudPlayTimes.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // btnBrouse
            // 
            this.btnBrouse.Location = new System.Drawing.Point(362, 44);
            this.btnBrouse.Name = "btnBrouse";
            this.btnBrouse.Size = new System.Drawing.Size(24, 23);
            this.btnBrouse.TabIndex = 221;
            this.btnBrouse.Text = "...";
            this.btnBrouse.UseVisualStyleBackColor = true;
            this.btnBrouse.Click += new System.EventHandler(this.btnBrouse_Click);
            // 
            // txtSongPath
            // 
            this.txtSongPath.Location = new System.Drawing.Point(163, 45);
            this.txtSongPath.Name = "txtSongPath";
            this.txtSongPath.Size = new System.Drawing.Size(196, 21);
            this.txtSongPath.TabIndex = 220;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(108, 48);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(53, 12);
            this.label9.TabIndex = 219;
            this.label9.Text = "音乐路径";
            // 
            // chkAddShortcutKey
            // 
            this.chkAddShortcutKey.AutoSize = true;
            this.chkAddShortcutKey.Location = new System.Drawing.Point(223, 216);
            this.chkAddShortcutKey.Name = "chkAddShortcutKey";
            this.chkAddShortcutKey.Size = new System.Drawing.Size(120, 16);
            this.chkAddShortcutKey.TabIndex = 216;
            this.chkAddShortcutKey.Text = "添加到云子快捷键";
            this.chkAddShortcutKey.UseVisualStyleBackColor = true;
            // 
            // chkSendAttach
            // 
            this.chkSendAttach.AutoSize = true;
            this.chkSendAttach.Location = new System.Drawing.Point(98, 216);
            this.chkSendAttach.Name = "chkSendAttach";
            this.chkSendAttach.Size = new System.Drawing.Size(96, 16);
            this.chkSendAttach.TabIndex = 215;
            this.chkSendAttach.Text = "发送云子附件";
            this.chkSendAttach.UseVisualStyleBackColor = true;
            // 
            // chk7
            // 
            this.chk7.AutoSize = true;
            this.chk7.Location = new System.Drawing.Point(507, 246);
            this.chk7.Name = "chk7";
            this.chk7.Size = new System.Drawing.Size(48, 16);
            this.chk7.TabIndex = 214;
            this.chk7.Text = "周日";
            this.chk7.UseVisualStyleBackColor = true;
            // 
            // chk6
            // 
            this.chk6.AutoSize = true;
            this.chk6.Location = new System.Drawing.Point(450, 246);
            this.chk6.Name = "chk6";
            this.chk6.Size = new System.Drawing.Size(48, 16);
            this.chk6.TabIndex = 213;
            this.chk6.Text = "周六";
            this.chk6.UseVisualStyleBackColor = true;
            // 
            // chk5
            // 
            this.chk5.AutoSize = true;
            this.chk5.Location = new System.Drawing.Point(394, 246);
            this.chk5.Name = "chk5";
            this.chk5.Size = new System.Drawing.Size(48, 16);
            this.chk5.TabIndex = 212;
            this.chk5.Text = "周五";
            this.chk5.UseVisualStyleBackColor = true;
            // 
            // chk4
            // 
            this.chk4.AutoSize = true;
            this.chk4.Location = new System.Drawing.Point(338, 246);
            this.chk4.Name = "chk4";
            this.chk4.Size = new System.Drawing.Size(48, 16);
            this.chk4.TabIndex = 211;
            this.chk4.Text = "周四";
            this.chk4.UseVisualStyleBackColor = true;
            // 
            // chk3
            // 
            this.chk3.AutoSize = true;
            this.chk3.Location = new System.Drawing.Point(281, 246);
            this.chk3.Name = "chk3";
            this.chk3.Size = new System.Drawing.Size(48, 16);
            this.chk3.TabIndex = 210;
            this.chk3.Text = "周三";
            this.chk3.UseVisualStyleBackColor = true;
            // 
            // chk2
            // 
            this.chk2.AutoSize = true;
            this.chk2.Location = new System.Drawing.Point(223, 246);
            this.chk2.Name = "chk2";
            this.chk2.Size = new System.Drawing.Size(48, 16);
            this.chk2.TabIndex = 209;
            this.chk2.Text = "周二";
            this.chk2.UseVisualStyleBackColor = true;
            // 
            // chk1
            // 
            this.chk1.AutoSize = true;
            this.chk1.Location = new System.Drawing.Point(163, 246);
            this.chk1.Name = "chk1";
            this.chk1.Size = new System.Drawing.Size(48, 16);
            this.chk1.TabIndex = 208;
            this.chk1.Text = "周一";
            this.chk1.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(96, 247);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(65, 12);
            this.label8.TabIndex = 207;
            this.label8.Text = "工作日设置";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(439, 77);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(53, 12);
            this.label7.TabIndex = 206;
            this.label7.Text = "显示延迟";
            // 
            // cbxDelay
            // 
            this.cbxDelay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxDelay.FormattingEnabled = true;
            this.cbxDelay.Items.AddRange(new object[] {
            "短",
            "中",
            "长"});
            this.cbxDelay.Location = new System.Drawing.Point(500, 73);
            this.cbxDelay.Name = "cbxDelay";
            this.cbxDelay.Size = new System.Drawing.Size(58, 20);
            this.cbxDelay.TabIndex = 205;
            // 
            // txtOpenRemind
            // 
            this.txtOpenRemind.Location = new System.Drawing.Point(163, 157);
            this.txtOpenRemind.Multiline = true;
            this.txtOpenRemind.Name = "txtOpenRemind";
            this.txtOpenRemind.Size = new System.Drawing.Size(335, 53);
            this.txtOpenRemind.TabIndex = 203;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(108, 158);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 12);
            this.label6.TabIndex = 204;
            this.label6.Text = "提醒内容";
            // 
            // chkOpenRemind
            // 
            this.chkOpenRemind.AutoSize = true;
            this.chkOpenRemind.Location = new System.Drawing.Point(21, 157);
            this.chkOpenRemind.Name = "chkOpenRemind";
            this.chkOpenRemind.Size = new System.Drawing.Size(72, 16);
            this.chkOpenRemind.TabIndex = 202;
            this.chkOpenRemind.Text = "开机提醒";
            this.chkOpenRemind.UseVisualStyleBackColor = true;
            this.chkOpenRemind.CheckedChanged += new System.EventHandler(this.chkOpenRemind_CheckedChanged);
            // 
            // txtForceClose
            // 
            this.txtForceClose.Location = new System.Drawing.Point(163, 73);
            this.txtForceClose.Name = "txtForceClose";
            this.txtForceClose.Size = new System.Drawing.Size(99, 21);
            this.txtForceClose.TabIndex = 5;
            this.txtForceClose.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtCloseRemind
            // 
            this.txtCloseRemind.Location = new System.Drawing.Point(163, 102);
            this.txtCloseRemind.Multiline = true;
            this.txtCloseRemind.Name = "txtCloseRemind";
            this.txtCloseRemind.Size = new System.Drawing.Size(335, 49);
            this.txtCloseRemind.TabIndex = 8;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(108, 103);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 12);
            this.label5.TabIndex = 201;
            this.label5.Text = "提醒内容";
            // 
            // chkCloseRemind
            // 
            this.chkCloseRemind.AutoSize = true;
            this.chkCloseRemind.Location = new System.Drawing.Point(21, 102);
            this.chkCloseRemind.Name = "chkCloseRemind";
            this.chkCloseRemind.Size = new System.Drawing.Size(72, 16);
            this.chkCloseRemind.TabIndex = 7;
            this.chkCloseRemind.Text = "关机提醒";
            this.chkCloseRemind.UseVisualStyleBackColor = true;
            this.chkCloseRemind.CheckedChanged += new System.EventHandler(this.chkCloseRemind_CheckedChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(291, 77);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(77, 12);
            this.label4.TabIndex = 199;
            this.label4.Text = "同步周期(分)";
            // 
            // nudSynPeriod
            // 
            this.nudSynPeriod.Location = new System.Drawing.Point(368, 73);
            this.nudSynPeriod.Minimum = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.nudSynPeriod.Name = "nudSynPeriod";
            this.nudSynPeriod.Size = new System.Drawing.Size(55, 21);
            this.nudSynPeriod.TabIndex = 6;
            this.nudSynPeriod.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nudSynPeriod.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(108, 77);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 197;
            this.label3.Text = "关机时间";
            // 
            // chkForceClose
            // 
            this.chkForceClose.AutoSize = true;
            this.chkForceClose.Location = new System.Drawing.Point(21, 75);
            this.chkForceClose.Name = "chkForceClose";
            this.chkForceClose.Size = new System.Drawing.Size(72, 16);
            this.chkForceClose.TabIndex = 4;
            this.chkForceClose.Text = "定时关机";
            this.chkForceClose.UseVisualStyleBackColor = true;
            this.chkForceClose.CheckedChanged += new System.EventHandler(this.chkForceClose_CheckedChanged);
            // 
            // cbxVoiceType
            // 
            this.cbxVoiceType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxVoiceType.FormattingEnabled = true;
            this.cbxVoiceType.Items.AddRange(new object[] {
            "0",
            "1",
            "2",
            "3"});
            this.cbxVoiceType.Location = new System.Drawing.Point(364, 17);
            this.cbxVoiceType.Name = "cbxVoiceType";
            this.cbxVoiceType.Size = new System.Drawing.Size(58, 20);
            this.cbxVoiceType.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(439, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 193;
            this.label2.Text = "声音大小";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(301, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 12);
            this.label1.TabIndex = 192;
            this.label1.Text = "声音类别";
            // 
            // nudVolume
            // 
            this.nudVolume.Location = new System.Drawing.Point(500, 17);
            this.nudVolume.Name = "nudVolume";
            this.nudVolume.Size = new System.Drawing.Size(55, 21);
            this.nudVolume.TabIndex = 3;
            this.nudVolume.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtWhoRemind
            // 
            this.txtWhoRemind.Location = new System.Drawing.Point(163, 17);
            this.txtWhoRemind.Name = "txtWhoRemind";
            this.txtWhoRemind.Size = new System.Drawing.Size(99, 21);
            this.txtWhoRemind.TabIndex = 1;
            // 
            // lblWhoRemind
            // 
            this.lblWhoRemind.AutoSize = true;
            this.lblWhoRemind.Location = new System.Drawing.Point(120, 21);
            this.lblWhoRemind.Name = "lblWhoRemind";
            this.lblWhoRemind.Size = new System.Drawing.Size(41, 12);
            this.lblWhoRemind.TabIndex = 188;
            this.lblWhoRemind.Text = "提醒人";
            // 
            // tsMain
            // 
            this.tsMain.AutoSize = false;
            this.tsMain.BackColor = System.Drawing.Color.Transparent;
            this.tsMain.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnClose,
            this.btnBirthdaySign,
            this.btnSynchronization,
            this.btnPassword,
            this.btnEmailSet,
            this.btnConfrim,
            this.btnImportDB,
            this.btnSaveDB});
            this.tsMain.Location = new System.Drawing.Point(0, 278);
            this.tsMain.Name = "tsMain";
            this.tsMain.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.tsMain.Size = new System.Drawing.Size(577, 30);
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
            // btnBirthdaySign
            // 
            this.btnBirthdaySign.AutoSize = false;
            this.btnBirthdaySign.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnBirthdaySign.Image = ((System.Drawing.Image)(resources.GetObject("btnBirthdaySign.Image")));
            this.btnBirthdaySign.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnBirthdaySign.Name = "btnBirthdaySign";
            this.btnBirthdaySign.Size = new System.Drawing.Size(80, 25);
            this.btnBirthdaySign.Text = "生日祝福语";
            this.btnBirthdaySign.Click += new System.EventHandler(this.btnBirthdaySign_Click);
            // 
            // btnSynchronization
            // 
            this.btnSynchronization.AutoSize = false;
            this.btnSynchronization.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnSynchronization.Image = ((System.Drawing.Image)(resources.GetObject("btnSynchronization.Image")));
            this.btnSynchronization.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSynchronization.Name = "btnSynchronization";
            this.btnSynchronization.Size = new System.Drawing.Size(70, 25);
            this.btnSynchronization.Text = "同步设置";
            this.btnSynchronization.Click += new System.EventHandler(this.btnSynchronization_Click);
            // 
            // btnPassword
            // 
            this.btnPassword.AutoSize = false;
            this.btnPassword.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnPassword.Image = ((System.Drawing.Image)(resources.GetObject("btnPassword.Image")));
            this.btnPassword.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnPassword.Name = "btnPassword";
            this.btnPassword.Size = new System.Drawing.Size(70, 25);
            this.btnPassword.Text = "设置密码";
            this.btnPassword.Click += new System.EventHandler(this.btnPassword_Click);
            // 
            // btnEmailSet
            // 
            this.btnEmailSet.AutoSize = false;
            this.btnEmailSet.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnEmailSet.Image = ((System.Drawing.Image)(resources.GetObject("btnEmailSet.Image")));
            this.btnEmailSet.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnEmailSet.Name = "btnEmailSet";
            this.btnEmailSet.Size = new System.Drawing.Size(90, 25);
            this.btnEmailSet.Text = "邮箱/短信设置";
            this.btnEmailSet.Click += new System.EventHandler(this.btnEmailSet_Click);
            // 
            // btnConfrim
            // 
            this.btnConfrim.AutoSize = false;
            this.btnConfrim.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnConfrim.Image = ((System.Drawing.Image)(resources.GetObject("btnConfrim.Image")));
            this.btnConfrim.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnConfrim.Name = "btnConfrim";
            this.btnConfrim.Size = new System.Drawing.Size(60, 25);
            this.btnConfrim.Text = "保存";
            this.btnConfrim.Click += new System.EventHandler(this.btnConfrim_Click);
            // 
            // btnImportDB
            // 
            this.btnImportDB.AutoSize = false;
            this.btnImportDB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnImportDB.Image = ((System.Drawing.Image)(resources.GetObject("btnImportDB.Image")));
            this.btnImportDB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnImportDB.Name = "btnImportDB";
            this.btnImportDB.Size = new System.Drawing.Size(70, 25);
            this.btnImportDB.Text = "导入数据";
            this.btnImportDB.ToolTipText = "左键导入数据,右键从邮箱选择导入备份";
            this.btnImportDB.Click += new System.EventHandler(this.btnImportDB_Click);
            this.btnImportDB.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnImportDB_MouseDown);
            // 
            // btnSaveDB
            // 
            this.btnSaveDB.AutoSize = false;
            this.btnSaveDB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnSaveDB.Image = ((System.Drawing.Image)(resources.GetObject("btnSaveDB.Image")));
            this.btnSaveDB.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSaveDB.Name = "btnSaveDB";
            this.btnSaveDB.Size = new System.Drawing.Size(70, 25);
            this.btnSaveDB.Text = "导出数据";
            this.btnSaveDB.ToolTipText = "左键导出数据,右键备份数据到邮箱";
            this.btnSaveDB.Click += new System.EventHandler(this.btnSaveDB_Click);
            this.btnSaveDB.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnSaveDB_MouseDown);
            // 
            // RemindSysSetFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(577, 308);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.tsMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainToolStrip = this.tsMain;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RemindSysSetFrm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "系统参数设置";
            this.Load += new System.EventHandler(this.RemindSysSetFrm_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudPlayTimes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudSynPeriod)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudVolume)).EndInit();
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.ResumeLayout(false);

		}
		#endregion

        #region 保存成功后的处理
        /// <summary>
        /// Raised after a local save, after a save in the e-mail settings window, and after a
        /// successful restore. It has no arguments, so listeners must reread the settings
        /// themselves.
        /// </summary>
        public delegate void SaveSuccessHandle();
        /// <summary>
        /// Null until a listener subscribes. Both raise sites test it for null before calling it.
        /// </summary>
        public event SaveSuccessHandle OnSaveSuccess;
        #endregion

        /// <summary>
        /// The three message settings are stored as "flag|text". For example, "true|Go home" checks
        /// the box and shows "Go home". A value with no "|" makes index 1 throw, and text after a
        /// second "|" is not shown.
        /// </summary>
        private void RemindSysSetFrm_Load(object sender, EventArgs e)
        {
            //关机提醒
            string [] array = m_config.AppSettings.Settings["CloseRemind"].Value.Split(new string[] { "|" }, StringSplitOptions.None);
            // ToLower makes the flag test case-insensitive, so "True" also checks the box. Any
            // other text, including an empty flag, leaves the box unchecked.
            this.chkCloseRemind.Checked = (array[0].ToLower() == "true" ? true : false);
            this.txtCloseRemind.Text = array[1];

            //开机提醒
            string[] arr = m_config.AppSettings.Settings["OpenRemind"].Value.Split(new string[] { "|" }, StringSplitOptions.None);
            this.chkOpenRemind.Checked= (arr[0].ToLower() == "true" ? true : false);
            this.txtOpenRemind.Text = arr[1];

            //强制关机
            string[] arrayFC = m_config.AppSettings.Settings["ForceClose"].Value.Split(new string[] { "|" }, StringSplitOptions.None);
            this.chkForceClose.Checked = (arrayFC[0].ToLower() == "true" ? true : false);
            this.txtForceClose.Text = arrayFC[1];

            // Each key read here must exist in appSettings. For a missing key the indexer yields
            // null, .Value throws, and Load stops with the remaining controls unfilled.
            this.chkVoiceUse.Checked = (m_config.AppSettings.Settings["VoiceUse"].Value.ToLower() == "true" ? true : false);
            this.chkAddShortcutKey.Checked = (m_config.AppSettings.Settings["addShortcutKey"].Value.ToLower() == "true" ? true : false);
            this.chkSendAttach.Checked = (m_config.AppSettings.Settings["sendAttach"].Value.ToLower() == "true" ? true : false);
            // Setting Value throws when the number is out of range. SynPeriod must lie between 4
            // and the default maximum of 100, and Volume between 0 and 100.
            this.nudSynPeriod.Value = Convert.ToDecimal(m_config.AppSettings.Settings["SynPeriod"].Value);
            // The name is shown exactly as stored. Save writes it back trimmed.
            this.txtWhoRemind.Text = m_config.AppSettings.Settings["WhoRemind"].Value;
            // The stored index must be 0 to 3, one for each of the four items.
            this.cbxVoiceType.SelectedIndex = Convert.ToInt16(m_config.AppSettings.Settings["VoiceType"].Value);
            // The list is drop-down only, so the stored Delay text must match one of the three
            // item texts.
            this.cbxDelay.Text = m_config.AppSettings.Settings["Delay"].Value;
            // A stored value such as "50" becomes 50. Text that isn't a number makes
            // Convert.ToDecimal throw.
            this.nudVolume.Value = Convert.ToDecimal(m_config.AppSettings.Settings["Volume"].Value);

            //禁用关机提醒
            this.chkCloseRemind_CheckedChanged(chkCloseRemind, null);

            //禁用开机提醒
            this.chkOpenRemind_CheckedChanged(chkOpenRemind, null);

            //禁用强制关机
            this.chkForceClose_CheckedChanged(chkForceClose, null);

            //人声提醒
            this.chkVoiceUse_CheckedChanged(chkVoiceUse, null);

            //铃声提醒
            this.chkPlaySong_CheckedChanged(chkPlaySong, null);

            // The five handlers above are called by hand because a box left at its default of
            // false raises no CheckedChanged, and its fields would otherwise stay editable. Merge
            // then copies the tables that readXml returned into the still-empty m_dsWorkDate.
            this.m_dsWorkDate.Merge(Remind.Instance.readXml(Remind.m_pathRemind));

            // The loop only ever checks boxes. Boxes start unchecked, so a day that has no row
            // simply stays off.
            foreach (DataRow row in this.m_dsWorkDate.Tables["WorkDate"].Rows)
            {
                // These day strings must match, letter for letter, the ones Save writes and the
                // DayOfWeek names the reminder window tests. Changing one side alone drops that day.
                if (row["Day"].ToString() == "Monday") this.chk1.Checked = true;
                if (row["Day"].ToString() == "Tuesday") this.chk2.Checked = true;
                if (row["Day"].ToString() == "Wednesday") this.chk3.Checked = true;
                if (row["Day"].ToString() == "Thursday") this.chk4.Checked = true;
                if (row["Day"].ToString() == "Friday") this.chk5.Checked = true;
                if (row["Day"].ToString() == "Saturday") this.chk6.Checked = true;
                if (row["Day"].ToString() == "Sunday") this.chk7.Checked = true;
            }
            if (m_dsWorkDate.Tables["PlaySong"].Rows.Count > 0)
            {
                DataRow drPlaySetUpdt = m_dsWorkDate.Tables["PlaySong"].Rows[0];
                // Only "1" counts as on. Checking chkPlaySong here raises its handler, which
                // unchecks chkVoiceUse, so when both are stored as on the ringtone wins.
                if (drPlaySetUpdt["use"].ToString() == "1")
                    chkPlaySong.Checked = true;
                txtSongPath.Text = drPlaySetUpdt["path"].ToString();
                // The stored times must lie in the control's 3 to 30 range, or setting Value
                // throws.
                nudPlayTimes.Value = Convert.ToDecimal(drPlaySetUpdt["times"].ToString());
            }

            if (m_dsWorkDate.Tables["CommonInfo"].Rows.Count > 0)
            {
                DataRow dr=m_dsWorkDate.Tables["CommonInfo"].Rows[0];
                // Only "1" checks each box. "0", an empty value or anything else leaves it
                // unchecked.
                chkIsNeedScreenTip.Checked = (dr["IsNeedScreenTip"].ToString() == "1" ? true : false);
                chkIsNeedColorTip.Checked = (dr["IsNeedColorTip"].ToString() == "1" ? true : false);
                
            }

            this.TopMost = false;
        }


		/// <summary>
		/// Runs in a fixed order: validate, save the config, rebuild the data tables, update the
		/// registry, write the data file, show the tip, then notify listeners. A failed check
		/// returns before either store is touched.
		/// </summary>
		private void btnConfrim_Click(object sender, EventArgs e)
		{
            // checkSave runs before anything is saved; it checks the shutdown time only when
            // timed shutdown is checked.
            if (!checkSave())
                return;

            // Written in lowercase, which Load's ToLower test reads back as checked.
            if (this.chkVoiceUse.Checked)
                this.m_config.AppSettings.Settings["VoiceUse"].Value = "true";
            else
                this.m_config.AppSettings.Settings["VoiceUse"].Value = "false";
            if (this.chkAddShortcutKey.Checked)
                this.m_config.AppSettings.Settings["addShortcutKey"].Value = "true";
            else
                this.m_config.AppSettings.Settings["addShortcutKey"].Value = "false";
            if (this.chkSendAttach.Checked)
                this.m_config.AppSettings.Settings["sendAttach"].Value = "true";
            else
                this.m_config.AppSettings.Settings["sendAttach"].Value = "false";
            // The time text is saved even when the box is off, so it reappears on the next Load.
            // For example, an unchecked box with "18:30" is stored as "false|18:30".
            if (this.chkForceClose.Checked)
                this.m_config.AppSettings.Settings["ForceClose"].Value = "true" + "|" + txtForceClose.Text.Trim();
            else
                this.m_config.AppSettings.Settings["ForceClose"].Value = "false" + "|" + txtForceClose.Text.Trim();

            // The text is trimmed first, so leading and trailing spaces are lost. checkSave has
            // already rejected an empty text while the box is checked.
            if (this.chkCloseRemind.Checked)
                this.m_config.AppSettings.Settings["CloseRemind"].Value = "true" + "|" + txtCloseRemind.Text.Trim();
            else
                this.m_config.AppSettings.Settings["CloseRemind"].Value = "false" + "|" + txtCloseRemind.Text.Trim();

            if (this.chkOpenRemind.Checked)
                this.m_config.AppSettings.Settings["OpenRemind"].Value = "true" + "|" + this.txtOpenRemind.Text.Trim();
            else
                this.m_config.AppSettings.Settings["OpenRemind"].Value = "false" + "|" + this.txtOpenRemind.Text.Trim();


            // For example, the minimum 4 is stored as "4", which Load turns back into 4 with
            // Convert.ToDecimal.
            this.m_config.AppSettings.Settings["SynPeriod"].Value = this.nudSynPeriod.Value.ToString();
            this.m_config.AppSettings.Settings["WhoRemind"].Value = this.txtWhoRemind.Text.Trim();
            // Stored as the index, for example 2 for the third item, which matches Load's
            // SelectedIndex assignment.
            this.m_config.AppSettings.Settings["VoiceType"].Value = this.cbxVoiceType.SelectedIndex.ToString();
            // Stored as the visible item text, which Load assigns back to Text.
            this.m_config.AppSettings.Settings["Delay"].Value = this.cbxDelay.Text;
            this.m_config.AppSettings.Settings["Volume"].Value = this.nudVolume.Value.ToString();

            // Full mode writes every setting. RefreshSection drops the cached appSettings so later
            // ConfigurationManager reads in this process see the new values.
            this.m_config.Save(ConfigurationSaveMode.Full);
            ConfigurationManager.RefreshSection("appSettings");

            // Only this window's tables change, in the file as it stands now: the dialogs and the
            // service may have written it since Load.
            this.m_dsWorkDate = Remind.Instance.readXml(Remind.m_pathRemind);
            // Merge gives dt the WorkDate columns, and Clear empties the rows while keeping the
            // schema. The checked days are then added in Monday to Sunday order.
            DataTable dt = new DataTable();
            dt.Merge(this.m_dsWorkDate.Tables["WorkDate"]);
            dt.Clear();
            DataRow dr;

            // Each checked day adds one row whose Day column holds the English day name.
            if (this.chk1.Checked == true)
            {
                dr = dt.NewRow();
                dr["Day"] = "Monday";
                dt.Rows.Add(dr);
            }
            if (this.chk2.Checked == true)
            {
                dr = dt.NewRow();
                dr["Day"] = "Tuesday";
                dt.Rows.Add(dr);
            }
            if (this.chk3.Checked == true)
            {
                dr = dt.NewRow();
                dr["Day"] = "Wednesday";
                dt.Rows.Add(dr);
            }
            if (this.chk4.Checked == true)
            {
                dr = dt.NewRow();
                dr["Day"] = "Thursday";
                dt.Rows.Add(dr);
            }
            if (this.chk5.Checked == true)
            {
                dr = dt.NewRow();
                dr["Day"] = "Friday";
                dt.Rows.Add(dr);
            }
            if (this.chk6.Checked == true)
            {
                dr = dt.NewRow();
                dr["Day"] = "Saturday";
                dt.Rows.Add(dr);
            }
            if (this.chk7.Checked == true)
            {
                dr = dt.NewRow();
                dr["Day"] = "Sunday";
                dt.Rows.Add(dr);
            }

            // WorkDate is replaced as a whole, so days that are unchecked disappear from the file.
            this.m_dsWorkDate.Tables["WorkDate"].Clear();
            // Merge appends the rows of dt to the emptied table, so its columns must match the
            // ones taken from the same table above.
            this.m_dsWorkDate.Tables["WorkDate"].Merge(dt);
            // These writes assume row 0 exists. Load only guards reads of these tables with a row
            // count.
            m_dsWorkDate.Tables["PlaySong"].Rows[0]["use"] = (chkPlaySong.Checked ? "1" : "0");
            // The path is trimmed, as checkSave trimmed it when it tested that the file exists.
            m_dsWorkDate.Tables["PlaySong"].Rows[0]["path"] = txtSongPath.Text.Trim();
            // For example, a value of 10 is stored as "10", which Load reads back through
            // Convert.ToDecimal.
            m_dsWorkDate.Tables["PlaySong"].Rows[0]["times"] = nudPlayTimes.Value.ToString();

            // "1" and "0" mirror Load, which treats only "1" as checked.
            m_dsWorkDate.Tables["CommonInfo"].Rows[0]["IsNeedColorTip"] = (chkIsNeedColorTip.Checked ? "1" : "0");
            m_dsWorkDate.Tables["CommonInfo"].Rows[0]["IsNeedScreenTip"] = (chkIsNeedScreenTip.Checked ? "1" : "0");


            // The registry entries are updated before the data file is written. The config has
            // already been saved at this point.
            regAttachAndShortcutKey(this.chkAddShortcutKey.Checked,this.chkSendAttach.Checked);
            // The whole DataSet is written, so tables this window never edits go back to the file
            // as they were just read.
            Remind.Instance.writeXMLDs(this.m_dsWorkDate, Remind.m_pathRemind);


            // The tip is shown before the listeners run.
            Remind.Instance.setTimerTip(this,"保存成功!");

            if (OnSaveSuccess != null)
            {
                // Listeners get no arguments and must reread whatever they need from the config or
                // the data file.
                OnSaveSuccess();
            }

        }

        /// <summary>
        /// Each check shows its own tip and returns false, so one click reports only the first
        /// problem found. The order is shutdown time, close message, open message, working days,
        /// then ringtone path.
        /// </summary>
        private bool checkSave()
        {
            // The pattern accepts H:mm or HH:mm with hours 0 to 23, and a single-digit minute is
            // allowed. "7:5", "07:05" and "23:59" pass, while "24:00" and "7:60" fail.
            if (this.chkForceClose.Checked && !Regex.IsMatch(this.txtForceClose.Text.Trim(), @"^(([0-1][0-9])|(2[0-3])|([0-9])):(([0-5][0-9])|([0-9]))$"))
            {
                Remind.Instance.setTimerTip(this, "时间格式设置错误！格式应该为HH:mm",6);
                return false;
            }
            // Because of Trim, a message made only of spaces counts as empty.
            if (this.chkCloseRemind.Checked && this.txtCloseRemind.Text.Trim() == "")
            {
                Remind.Instance.setTimerTip(this, "关机提醒内容不能为空!");
                return false;
            }
            if (this.chkOpenRemind.Checked && this.txtOpenRemind.Text.Trim() == "")
            {
                Remind.Instance.setTimerTip(this, "开机提醒内容不能为空!");
                return false;
            }
            // At least one working day must stay checked.
            if (!(this.chk1.Checked | this.chk2.Checked | this.chk3.Checked | this.chk4.Checked | this.chk5.Checked | this.chk6.Checked | this.chk7.Checked))
            {
                Remind.Instance.setTimerTip(this,"工作日不能全部为空!");
                return false;
            }
            if (chkPlaySong.Checked)
            {
                // Only the existence of the ringtone file is checked, not its format.
                if (!System.IO.File.Exists(txtSongPath.Text.Trim()))
                {
                    Remind.Instance.setTimerTip(this, "音乐路径设置错误!");
                    return false;
                }
            }

            return true;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closes without saving, so any edits since Load are dropped.
            this.Close();
        }

        private void btnEmailSet_Click(object sender, EventArgs e)
        {
            EmailSetFrm frm = new EmailSetFrm();
            // The handler is attached before ShowDialog, so a save made inside the modal window
            // reaches this window's listeners while it is still open.
            frm.OnSaveSuccess += new EmailSetFrm.SaveSuccessHandle(frm_OnSaveSuccess);
            frm.ShowDialog();
            frm.Close();
        }

        private void btnSynchronization_Click(object sender, EventArgs e)
        {
            // No save event is hooked here, so changes made in this window don't raise
            // OnSaveSuccess.
            SynchronizationSet frm = new SynchronizationSet();
            frm.ShowDialog();
        }

        /// <summary>
        /// Forwards the e-mail window's save to this window's own listeners.
        /// </summary>
        void frm_OnSaveSuccess()
        {
            if (OnSaveSuccess != null)
            {
                OnSaveSuccess();
            }
        }

        private void chkForceClose_CheckedChanged(object sender, EventArgs e)
        {
            // sender is cast to CheckBox, so a direct caller must pass the checkbox itself, as
            // Load does. e is never read, so null is accepted.
            if (((CheckBox)sender).Checked)
            {
                txtForceClose.ReadOnly = false;
            }
            else
            {
                txtForceClose.ReadOnly = true;
            }

        }

        private void chkCloseRemind_CheckedChanged(object sender, EventArgs e)
        {
            // The text stays visible when read-only and is still saved with a "false" flag.
            if (((CheckBox)sender).Checked)
            {
                txtCloseRemind.ReadOnly = false;
            }
            else
            {
                txtCloseRemind.ReadOnly = true;
            }

        }

        private void chkOpenRemind_CheckedChanged(object sender, EventArgs e)
        {
            // The same pattern as the close message: the box decides only whether the text can be
            // edited.
            if (((CheckBox)sender).Checked)
            {
                txtOpenRemind.ReadOnly = false;
            }
            else
            {
                txtOpenRemind.ReadOnly = true;
            }

        }


        private void btnSaveDB_Click(object sender, EventArgs e)
        {
            // checkPassword reads the data file anew, so a password set in SetPasswordFrm counts
            // without reopening this window.
            if (!checkPassword())
                return;

            // The backup holds both the remind data file and the m_pathMenology file. They are
            // copied into a new temp folder named by a GUID, so earlier runs can't clash, and that
            // folder is then zipped.
            System.IO.FileInfo file = new System.IO.FileInfo(Remind.m_pathRemind);

            if (!file.Exists)
            {
                Remind.Instance.setTimerTip(this,"无法找到数据库!");
                return;
            }
            // The default name is the current date as yyyyMMdd followed by "_RemindDB.RD".
            string fileName = DateTime.Now.ToString("yyyyMMdd") + "_RemindDB.RD";

            // The folder is built from the Temp environment variable, so that variable must be
            // set.
            string tempPath = Environment.GetEnvironmentVariable("Temp") + "\\" + Guid.NewGuid().ToString();

            System.IO.Directory.CreateDirectory(tempPath);
            file.CopyTo(tempPath + "\\" + file.Name, true);


            System.IO.FileInfo fileDBSys = new System.IO.FileInfo(Remind.m_pathMenology);

            // Both files must exist. A missing second file ends the backup after the first copy
            // has been made.
            if (!fileDBSys.Exists)
            {
                Remind.Instance.setTimerTip(this, "无法找到数据库!");
                return;
            }
            fileDBSys.CopyTo(tempPath + "\\" + fileDBSys.Name, true);

            SaveFileDialog ofd = new SaveFileDialog();


            ofd.Title = "备份数据库";
            ofd.RestoreDirectory = true;
            // Preset name only. The user can change both folder and name in the dialog.
            ofd.FileName = fileName;
            ofd.Filter = "RD提醒数据(*.RD)|*.RD";
            ofd.ShowDialog();
            // Cancelling leaves the preset name, which has no folder part, so nothing is zipped. A
            // chosen file always carries a full path (with \ on Windows, / elsewhere).
            if (ofd.FileName.IndexOfAny(new char[] { '\\', '/' }) >= 0)
            {
                // A fresh config is opened here rather than m_config, so the Security value is
                // read as it stands on disk now, including a password set after this window
                // opened.
                System.Configuration.Configuration cfg = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);//应用程序的配置文件
                // The archive is protected with the stored Security value. The restore side must
                // unzip it with the same password.
                string pwd = cfg.AppSettings.Settings["Security"].Value;
                // Zips the whole temp folder, which holds the two copied files, into the chosen
                // .RD path.
                ZipClass.Zip(tempPath, ofd.FileName, pwd);
                Remind.Instance.setTimerTip(this, "备份成功!");
            }
        }

        private void btnSaveDB_MouseDown(object sender, MouseEventArgs e)
        {
            // Only the right button is handled here. The left-button local backup is done by
            // btnSaveDB_Click.
            if (e.Button == MouseButtons.Right)
            {
                // The question closes by itself after 5, and the backup goes on only for a yes.
                if (!Remind.Instance.showMessageQuestionLocalAutoClose("是否需要备份数据到邮箱? \r\n这个操作可能需要几分钟", Common.Remind.m_name, 5))
                    return;

                if (!checkPassword())
                    return;

                // When backupDBToEmail returns false, the method stops and the button stays
                // enabled, so the user can try again.
                if (!Remind.Instance.backupDBToEmail())
                    return;

                Remind.Instance.setTimerTip(this, "正在发送,该界面可关闭,您也可查看提醒记录以确认发送成功!",8);
                // Stays disabled for as long as this window is open, so one window can't start a
                // second mail backup while the first is sending.
                btnSaveDB.Enabled = false;
            }
        }

        /// <summary>
        /// Passes the fixed command text "reFreshData" to CallRemindSetCtl. The receiver must know
        /// that exact text.
        /// </summary>
        void rd_onReFreshRemindRec()
        {
         
            string strReFreshData = "reFreshData";
            Remind.Instance.CallRemindSetCtl(strReFreshData);
        }

        private void btnImportDB_Click(object sender, EventArgs e)
        {
            if (!checkPassword())
                return;


            // The same .RD filter as the backup dialog, so only files of that extension are listed
            // by default.
            OpenFileDialog ofd = new  OpenFileDialog();
            ofd.Filter = "RD提醒数据(*.RD)|*.RD";
            // A cancelled dialog imports nothing.
            if (ofd.ShowDialog() != DialogResult.OK)
                return;
            string path = ofd.FileName;

            // importDB reports its outcome as display text rather than as a flag.
            string value=Remind.Instance.importDB(path);

            // Success is recognised by comparing importDB's exact returned text. Any other text is
            // only shown to the user.
            if (value == "还原成功")
            {
                // Raises OnSaveSuccess for this window's listeners. This window's own controls
                // keep the values they got in Load.
                frm_OnSaveSuccess();
            }
            // The text is shown in every case, success or failure.
            Remind.Instance.showMessage(value, 4);
        }
        /// <summary>
        /// Blocks backup and restore while CommonInfo flags isPChange as "0". When CommonInfo has
        /// no rows, the check passes.
        /// </summary>
        private bool checkPassword()
        {
            // A new DataSet is filled from the file rather than using m_dsWorkDate, so changes
            // written by other windows since Load are seen.
            DataSet ds = new DataSet();
            ds.Merge(Remind.Instance.readXml(Remind.m_pathRemind));

            DataTable dt = ds.Tables["CommonInfo"];
            if (dt.Rows.Count > 0)
            {
                // Only the exact text "0" blocks. Any other value, including an empty one, lets
                // the operation go on.
                if (dt.Rows[0]["isPChange"].ToString() == "0")
                {
                    Remind.Instance.setTimerTip(this, "请先设置好密码!",8);
                    return false;
                }


            }
            return true;
        }

        private void btnImportDB_MouseDown(object sender, MouseEventArgs e)
        {
            // Right button only. The left button is handled by btnImportDB_Click.
            if (e.Button == MouseButtons.Right)
            {

                // The restore itself is handed to the main remind window by command name. This
                // window can be closed while it runs.
                if (!Remind.Instance.showMessageQuestionLocalAutoClose("是否需要从邮箱中选择恢复备份的数据? \r\n这个操作可能需要几分钟", Common.Remind.m_name, 5))
                    return;

                if (!checkPassword())
                    return;

                // The command name must match, letter for letter, what the main remind window
                // expects.
                Remind.Instance.CallRemindFrm("ImportDBFromEmail");
                Remind.Instance.setTimerTip(this, "正在检索邮箱中的备份,同时该界面可以关闭");
            }

        }

        private void btnPassword_Click(object sender, EventArgs e)
        {
            // Modal. Once it closes, the next checkPassword reads whatever it wrote to the data
            // file.
            SetPasswordFrm frm = new SetPasswordFrm();
            frm.ShowDialog();
        }

        private void regAttachAndShortcutKey(bool isShortcutKeyTrue, bool isAttachTrue)
        {

            // The empty catch swallows every exception, so a failing registry call skips the
            // remaining entries without any message and Save still goes on to write the data file.
            try
            {
                //注册表修改快捷键
                if (isShortcutKeyTrue)
                {
                    string keyShortcutKey = "添加到云子快捷键";
                    // The returned name is appended to Application.StartupPath to form the command
                    // line written below.
                    string name = Remind.Instance.getAssemblyName("RemindSet");
                    // Each menu entry is registered as the exe path followed by a space and "%1"
                    // in quotes. Existing entries are rewritten only when the part before the last
                    // space differs from the current install path.
                    if (!RegeditEdit.isDirReg(keyShortcutKey))
                        RegeditEdit.DirRegW(keyShortcutKey, Application.StartupPath + "\\" + name + " \"%1\"");
                    else
                    {
                        string dirValue = RegeditEdit.getDirRegValue(keyShortcutKey);
                        // The last space is the one before "%1" in quotes, so the cut still works
                        // when the install path itself contains spaces.
                        int index = dirValue.LastIndexOf(" ");
                        // For example, C:\A B\R.exe followed by a space and "%1" in quotes cuts to
                        // C:\A B\R.exe. A value with no space gives index -1, and Substring then
                        // throws into the catch.
                        dirValue = dirValue.Substring(0, index);
                        if (dirValue != (Application.StartupPath + "\\" + name))
                            RegeditEdit.DirRegM(keyShortcutKey, Application.StartupPath + "\\" + name + " \"%1\"");
                    }
                    // The file entry is handled exactly like the folder entry, with the same
                    // command line.
                    if (!RegeditEdit.isFileReg(keyShortcutKey))
                        RegeditEdit.FileRegW(keyShortcutKey, Application.StartupPath + "\\" + name + " \"%1\"");
                    else
                    {
                        string fileValue = RegeditEdit.getFileRegValue(keyShortcutKey);
                        int index = fileValue.LastIndexOf(" ");
                        fileValue = fileValue.Substring(0, index);
                        if (fileValue != (Application.StartupPath + "\\" + name))
                            RegeditEdit.FileRegM(keyShortcutKey, Application.StartupPath + "\\" + name + " \"%1\"");
                    }

                }
                else
                {
                    // Both the folder entry and the file entry are removed when the option is off.
                    string keyShortcutKey = "添加到云子快捷键";
                    if (RegeditEdit.isDirReg(keyShortcutKey))
                    {
                        RegeditEdit.delDirReg(keyShortcutKey);
                    }
                    if (RegeditEdit.isFileReg(keyShortcutKey))
                    {
                        RegeditEdit.delFileReg(keyShortcutKey);
                    }
                }

                //注册表修改附件
                if (isAttachTrue)
                {
                    string keyAttach = "发送云子附件";
                    // The attach option has only a file entry, with no folder entry, and its
                    // command line points at RemindService.exe in the startup folder.
                    if (!RegeditEdit.isFileReg(keyAttach))
                        RegeditEdit.FileRegW(keyAttach, Application.StartupPath + "\\RemindService.exe \"%1\"");
                    else
                    {
                        string fileValue = RegeditEdit.getFileRegValue(keyAttach);
                        int index = fileValue.LastIndexOf(" ");
                        fileValue = fileValue.Substring(0, index);
                        if (fileValue != (Application.ExecutablePath ))
                            RegeditEdit.FileRegM(keyAttach, Application.StartupPath + "\\RemindService.exe \"%1\"");
                    }

                }
                else
                {
                    string keyAttach = "发送云子附件";
                    // Only the file entry is removed, as that is the only one this option creates.
                    if (RegeditEdit.isFileReg(keyAttach))
                    {
                        RegeditEdit.delFileReg(keyAttach);
                    }
                }
            }
            catch { }

        }

        private void btnBirthdaySign_Click(object sender, EventArgs e)
        {
            // Modal, with no save event hooked.
            LinkmanBirthdaySignFrm frm = new LinkmanBirthdaySignFrm();
            frm.ShowDialog();
        }

        #region 铃声提醒
        /// <summary>
        /// Voice and ringtone alerts exclude each other. Checking either one clears the other.
        /// </summary>
        private void chkVoiceUse_CheckedChanged(object sender, EventArgs e)
        {
            if (((CheckBox)sender).Checked)
            {
                // The version text is compared with an exact string, so any other value skips both
                // checks.
                string version = CommonMethod.Instance.getWindowsVersion();
                // The missing-SDK warnings are shown only when the version text is "Windows OS".
                // The controls are enabled either way.
                if (version == "Windows OS" && !galvorio.Common.CommonMethod.Instance.checkInstall("Speech SDK 5.1"))
                {
                    Remind.Instance.setTimerTip(this, "您没有安装微软的Speech SDK 5.1控件!",5);
                }
                else if (version == "Windows OS" && !galvorio.Common.CommonMethod.Instance.checkInstall("Speech SDK 5.1 Language"))
                    Remind.Instance.setTimerTip(this, "您没有安装微软的Speech SDK 5.1 Language语言包!",5);

                txtWhoRemind.ReadOnly = false;
                nudVolume.ReadOnly = false;
                cbxVoiceType.Enabled = true;
                // Unchecking chkPlaySong runs its else branch, which only disables controls, so
                // the two handlers don't keep toggling each other.
                chkPlaySong.Checked = false;
            }
            else
            {
                txtWhoRemind.ReadOnly = true;
                nudVolume.ReadOnly = true;
                cbxVoiceType.Enabled = false;
            }
        }

        private void chkPlaySong_CheckedChanged(object sender, EventArgs e)
        {
            // Reads chkPlaySong directly instead of sender, so Load's direct call works whatever
            // sender it passes.
            if (chkPlaySong.Checked)
            {
                txtSongPath.ReadOnly = false;
                btnBrouse.Enabled = true;
                btnTryPlay.Enabled = true;
                nudPlayTimes.Enabled = true;
                // Unchecking chkVoiceUse runs its else branch, which makes the voice fields
                // read-only.
                chkVoiceUse.Checked = false;
            }
            else
            {
                txtSongPath.ReadOnly = true;
                btnBrouse.Enabled = false;
                btnTryPlay.Enabled = false;
                nudPlayTimes.Enabled = false;
            }
        }

        private void btnBrouse_Click(object sender, EventArgs e)
        {
            try
            {
                // Offers .wma and .mp3 first, with an all-files option. checkSave later tests only
                // that the chosen file exists.
                openFileDialog1.Filter = "音频文件(*.wma *.mp3)|*.wma;*.mp3|所有文件(*.*)|*.*";
                openFileDialog1.RestoreDirectory = true;
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    txtSongPath.Text = openFileDialog1.FileName;
                }
            }
            catch (Exception es)
            { 
                // Any error from the dialog is shown as a tip instead of reaching the user as an
                // unhandled exception.
                Remind.Instance.setTimerTip(this,es.Message);
            }
        }

        private void btnTryPlay_Click(object sender, EventArgs e)
        {
            clsMCI mci = new clsMCI();
            // The path is taken as typed, without the Trim that checkSave and Save apply.
            mci.FileName = txtSongPath.Text;
            // The button text is used as the play/stop state, so it must stay in step with the two
            // captions used here.
            if (btnTryPlay.Text == "试播")
            {
                mci.play();
                btnTryPlay.Text = "停止";
            }
            else
            {
                mci.Pause();
                btnTryPlay.Text = "试播";
            }
        }
        #endregion

    }
}
