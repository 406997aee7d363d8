namespace galvorio.Win
{
    partial class SendMailSelectFrm
    {
        private System.ComponentModel.IContainer components = null;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendMailSelectFrm));
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.btnClose = new System.Windows.Forms.ToolStripButton();
            this.btnSend = new System.Windows.Forms.ToolStripButton();
            this.btnReplay = new System.Windows.Forms.ToolStripButton();
            this.btnEmailSet = new System.Windows.Forms.ToolStripButton();
            this.btnContent = new System.Windows.Forms.ToolStripButton();
            this.timerSendMail = new System.Windows.Forms.Timer(this.components);
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.lblMobile = new System.Windows.Forms.Label();
            this.txtMobile = new System.Windows.Forms.TextBox();
            this.txtSub = new System.Windows.Forms.TextBox();
            this.lblSub = new System.Windows.Forms.Label();
            this.btnDetail = new System.Windows.Forms.Button();
            this.cbxToEmailR = new System.Windows.Forms.ComboBox();
            this.lblAddress = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.wbContent = new System.Windows.Forms.WebBrowser();
            this.rtxtContent = new System.Windows.Forms.RichTextBox();
            this.gbxAttachment = new System.Windows.Forms.GroupBox();
            this.lblMoreAttach = new System.Windows.Forms.LinkLabel();
            this.lblOpenAttachFolder = new System.Windows.Forms.LinkLabel();
            this.lblDelAttach = new System.Windows.Forms.LinkLabel();
            this.lblAttachment = new System.Windows.Forms.LinkLabel();
            this.rdbEmail = new System.Windows.Forms.RadioButton();
            this.rdbSms = new System.Windows.Forms.RadioButton();
            this.timerFocus = new System.Windows.Forms.Timer(this.components);
            this.tsMain.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.gbxAttachment.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsMain
            // 
            this.tsMain.AutoSize = false;
            this.tsMain.BackColor = System.Drawing.Color.Transparent;
            this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnClose,
            this.btnSend,
            this.btnReplay,
            this.btnEmailSet,
            this.btnContent});
            this.tsMain.Location = new System.Drawing.Point(0, 65);
            this.tsMain.Name = "tsMain";
            this.tsMain.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.tsMain.Size = new System.Drawing.Size(466, 30);
            this.tsMain.TabIndex = 791;
            // 
            // btnClose
            // 
            this.btnClose.AutoSize = false;
            this.btnClose.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnClose.Image = ((System.Drawing.Image)(resources.GetObject("btnClose.Image")));
            this.btnClose.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(70, 25);
            this.btnClose.Text = "关闭";
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnSend
            // 
            this.btnSend.AutoSize = false;
            this.btnSend.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnSend.Image = ((System.Drawing.Image)(resources.GetObject("btnSend.Image")));
            this.btnSend.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(80, 25);
            this.btnSend.Text = "发送邮件";
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
            // 
            // btnReplay
            // 
            this.btnReplay.AutoSize = false;
            this.btnReplay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnReplay.Image = ((System.Drawing.Image)(resources.GetObject("btnReplay.Image")));
            this.btnReplay.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnReplay.Name = "btnReplay";
            this.btnReplay.Size = new System.Drawing.Size(70, 25);
            this.btnReplay.Text = "回复";
            this.btnReplay.Visible = false;
            this.btnReplay.Click += new System.EventHandler(this.btnReplay_Click);
            // 
            // btnEmailSet
            // 
            this.btnEmailSet.AutoSize = false;
            this.btnEmailSet.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnEmailSet.Image = ((System.Drawing.Image)(resources.GetObject("btnEmailSet.Image")));
            this.btnEmailSet.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnEmailSet.Name = "btnEmailSet";
            this.btnEmailSet.Size = new System.Drawing.Size(90, 25);
            this.btnEmailSet.Text = "邮件/短信设置";
            this.btnEmailSet.Click += new System.EventHandler(this.btnEmailSet_Click);
            // 
            // btnContent
            // 
            this.btnContent.AutoSize = false;
            this.btnContent.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btnContent.Image = ((System.Drawing.Image)(resources.GetObject("btnContent.Image")));
            this.btnContent.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnContent.Name = "btnContent";
            this.btnContent.Size = new System.Drawing.Size(80, 25);
            this.btnContent.Text = "展开内容";
            this.btnContent.Click += new System.EventHandler(this.btnContent_Click);
            // 
            // timerSendMail
            // 
            this.timerSendMail.Interval = 10000;
            this.timerSendMail.Tick += new System.EventHandler(this.timerSendMail_Tick);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblMobile);
            this.groupBox1.Controls.Add(this.txtMobile);
            this.groupBox1.Controls.Add(this.txtSub);
            this.groupBox1.Controls.Add(this.lblSub);
            this.groupBox1.Controls.Add(this.btnDetail);
            this.groupBox1.Controls.Add(this.cbxToEmailR);
            this.groupBox1.Controls.Add(this.lblAddress);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(466, 65);
            this.groupBox1.TabIndex = 795;
            this.groupBox1.TabStop = false;
            // 
            // lblMobile
            // 
            this.lblMobile.AutoSize = true;
            this.lblMobile.Location = new System.Drawing.Point(25, 30);
            this.lblMobile.Name = "lblMobile";
            this.lblMobile.Size = new System.Drawing.Size(53, 12);
            this.lblMobile.TabIndex = 801;
            this.lblMobile.Text = "手机号码";
            // 
            // txtMobile
            // 
            this.txtMobile.Location = new System.Drawing.Point(86, 25);
            this.txtMobile.Name = "txtMobile";
            this.txtMobile.Size = new System.Drawing.Size(203, 21);
            this.txtMobile.TabIndex = 800;
            // 
            // txtSub
            // 
            this.txtSub.Location = new System.Drawing.Point(86, 12);
            this.txtSub.Name = "txtSub";
            this.txtSub.Size = new System.Drawing.Size(203, 21);
            this.txtSub.TabIndex = 799;
            // 
            // lblSub
            // 
            this.lblSub.AutoSize = true;
            this.lblSub.Location = new System.Drawing.Point(25, 17);
            this.lblSub.Name = "lblSub";
            this.lblSub.Size = new System.Drawing.Size(53, 12);
            this.lblSub.TabIndex = 798;
            this.lblSub.Text = "邮件主题";
            // 
            // btnDetail
            // 
            this.btnDetail.Location = new System.Drawing.Point(295, 36);
            this.btnDetail.Name = "btnDetail";
            this.btnDetail.Size = new System.Drawing.Size(28, 23);
            this.btnDetail.TabIndex = 797;
            this.btnDetail.Text = "...";
            this.btnDetail.UseVisualStyleBackColor = true;
            this.btnDetail.Click += new System.EventHandler(this.btnDetail_Click);
            // 
            // cbxToEmailR
            // 
            this.cbxToEmailR.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cbxToEmailR.FormattingEnabled = true;
            this.cbxToEmailR.Location = new System.Drawing.Point(86, 37);
            this.cbxToEmailR.Name = "cbxToEmailR";
            this.cbxToEmailR.Size = new System.Drawing.Size(203, 20);
            this.cbxToEmailR.TabIndex = 796;
            // 
            // lblAddress
            // 
            this.lblAddress.AutoSize = true;
            this.lblAddress.Location = new System.Drawing.Point(25, 40);
            this.lblAddress.Name = "lblAddress";
            this.lblAddress.Size = new System.Drawing.Size(53, 12);
            this.lblAddress.TabIndex = 795;
            this.lblAddress.Text = "发送地址";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.wbContent);
            this.groupBox2.Controls.Add(this.rtxtContent);
            this.groupBox2.Controls.Add(this.gbxAttachment);
            this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox2.Location = new System.Drawing.Point(0, 95);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(466, 268);
            this.groupBox2.TabIndex = 797;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "邮件内容";
            // 
            // wbContent
            // 
            this.wbContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.wbContent.Location = new System.Drawing.Point(3, 17);
            this.wbContent.MinimumSize = new System.Drawing.Size(20, 20);
            this.wbContent.Name = "wbContent";
            this.wbContent.Size = new System.Drawing.Size(460, 214);
            this.wbContent.TabIndex = 2;
            // 
            // rtxtContent
            // 
            this.rtxtContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtxtContent.Location = new System.Drawing.Point(3, 17);
            this.rtxtContent.Name = "rtxtContent";
            this.rtxtContent.Size = new System.Drawing.Size(460, 214);
            this.rtxtContent.TabIndex = 0;
            this.rtxtContent.Text = "";
            this.rtxtContent.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.rtxtContent_LinkClicked);
            // 
            // gbxAttachment
            // 
            this.gbxAttachment.Controls.Add(this.lblMoreAttach);
            this.gbxAttachment.Controls.Add(this.lblOpenAttachFolder);
            this.gbxAttachment.Controls.Add(this.lblDelAttach);
            this.gbxAttachment.Controls.Add(this.lblAttachment);
            this.gbxAttachment.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.gbxAttachment.Location = new System.Drawing.Point(3, 231);
            this.gbxAttachment.Name = "gbxAttachment";
            this.gbxAttachment.Size = new System.Drawing.Size(460, 34);
            this.gbxAttachment.TabIndex = 1;
            this.gbxAttachment.TabStop = false;
            this.gbxAttachment.Text = "附件";
            // 
            // lblMoreAttach
            // 
            this.lblMoreAttach.AutoSize = true;
            this.lblMoreAttach.Location = new System.Drawing.Point(180, 15);
            this.lblMoreAttach.Name = "lblMoreAttach";
            this.lblMoreAttach.Size = new System.Drawing.Size(53, 12);
            this.lblMoreAttach.TabIndex = 3;
            this.lblMoreAttach.TabStop = true;
            this.lblMoreAttach.Text = "更多附件";
            this.lblMoreAttach.Visible = false;
            this.lblMoreAttach.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblMoreAttach_LinkClicked);
            // 
            // lblOpenAttachFolder
            // 
            this.lblOpenAttachFolder.AutoSize = true;
            this.lblOpenAttachFolder.Location = new System.Drawing.Point(57, 15);
            this.lblOpenAttachFolder.Name = "lblOpenAttachFolder";
            this.lblOpenAttachFolder.Size = new System.Drawing.Size(53, 12);
            this.lblOpenAttachFolder.TabIndex = 2;
            this.lblOpenAttachFolder.TabStop = true;
            this.lblOpenAttachFolder.Text = "打开目录";
            this.lblOpenAttachFolder.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblOpenAttachFolder_LinkClicked);
            // 
            // lblDelAttach
            // 
            this.lblDelAttach.AutoSize = true;
            this.lblDelAttach.Location = new System.Drawing.Point(5, 15);
            this.lblDelAttach.Name = "lblDelAttach";
            this.lblDelAttach.Size = new System.Drawing.Size(41, 12);
            this.lblDelAttach.TabIndex = 1;
            this.lblDelAttach.TabStop = true;
            this.lblDelAttach.Text = "删附件";
            this.lblDelAttach.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblDelAttach_LinkClicked);
            // 
            // lblAttachment
            // 
            this.lblAttachment.AutoSize = true;
            this.lblAttachment.Location = new System.Drawing.Point(114, 15);
            this.lblAttachment.Name = "lblAttachment";
            this.lblAttachment.Size = new System.Drawing.Size(53, 12);
            this.lblAttachment.TabIndex = 0;
            this.lblAttachment.TabStop = true;
            this.lblAttachment.Text = "附件地址";
            this.lblAttachment.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblAttachment_LinkClicked);
            // 
            // rdbEmail
            // 
            this.rdbEmail.AutoSize = true;
            this.rdbEmail.Location = new System.Drawing.Point(4, 72);
            this.rdbEmail.Name = "rdbEmail";
            this.rdbEmail.Size = new System.Drawing.Size(47, 16);
            this.rdbEmail.TabIndex = 798;
            this.rdbEmail.Text = "邮件";
            this.rdbEmail.UseVisualStyleBackColor = true;
            this.rdbEmail.CheckedChanged += new System.EventHandler(this.rdbEmail_CheckedChanged);
            // 
            // rdbSms
            // 
            this.rdbSms.AutoSize = true;
            this.rdbSms.Location = new System.Drawing.Point(57, 72);
            this.rdbSms.Name = "rdbSms";
            this.rdbSms.Size = new System.Drawing.Size(47, 16);
            this.rdbSms.TabIndex = 799;
            this.rdbSms.Text = "短信";
            this.rdbSms.UseVisualStyleBackColor = true;
            // 
            // timerFocus
            // 
            this.timerFocus.Tick += new System.EventHandler(this.timerFocus_Tick);
            // 
            // SendMailSelectFrm
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.ClientSize = new System.Drawing.Size(466, 363);
            this.Controls.Add(this.rdbSms);
            this.Controls.Add(this.rdbEmail);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.tsMain);
            this.Controls.Add(this.groupBox1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainToolStrip = this.tsMain;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SendMailSelectFrm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "发送邮件";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.SendMailSelectFrm_Load);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.SendMailSelectFrm_DragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.SendMailSelectFrm_DragEnter);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.gbxAttachment.ResumeLayout(false);
            this.gbxAttachment.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip tsMain;
        private System.Windows.Forms.ToolStripButton btnClose;
        private System.Windows.Forms.ToolStripButton btnSend;
        private System.Windows.Forms.Timer timerSendMail;
        private System.Windows.Forms.ToolStripButton btnContent;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox txtSub;
        private System.Windows.Forms.Label lblSub;
        private System.Windows.Forms.Button btnDetail;
        private System.Windows.Forms.ComboBox cbxToEmailR;
        private System.Windows.Forms.Label lblAddress;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RichTextBox rtxtContent;
        private System.Windows.Forms.RadioButton rdbEmail;
        private System.Windows.Forms.RadioButton rdbSms;
        private System.Windows.Forms.TextBox txtMobile;
        private System.Windows.Forms.Label lblMobile;
        private System.Windows.Forms.ToolStripButton btnEmailSet;
        private System.Windows.Forms.Timer timerFocus;
        private System.Windows.Forms.GroupBox gbxAttachment;
        private System.Windows.Forms.LinkLabel lblAttachment;
        private System.Windows.Forms.ToolStripButton btnReplay;
        private System.Windows.Forms.WebBrowser wbContent;
        private System.Windows.Forms.LinkLabel lblDelAttach;
        private System.Windows.Forms.LinkLabel lblOpenAttachFolder;
        private System.Windows.Forms.LinkLabel lblMoreAttach;
    }
}
