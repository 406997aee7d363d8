/*
 * Shows a compose window that sends either an email or an SMS, picking the mode with the two radio
 * buttons. The first constructor fills it for email, possibly as HTML in the browser control, as a
 * read-only reply, or as an already-sent view; the second fills it for SMS. SendMailSelectFrm_Load
 * then loads the saved address list and sizes the form, applies a clipboard message if there is
 * one, and applies the mode, while timerFocus defers focus and HTML loading until the form is up.
 * The attachment path, set from the constructor, the clipboard or a drag-drop, is shared through
 * m_attachPath and shown only while email is chosen. btnSend_Click hands the message to
 * Remind.sendMail or SMSHelper.sendSMS and closes the form.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using galvorio.Common;
using galvorio.business;

namespace galvorio.Win
{
    public partial class SendMailSelectFrm : CForm
    {
        /// <summary>
        /// Collapsed size: the header and toolbar only, with the content area squeezed out.
        /// </summary>
        private Size m_minSize = new Size(360, 133);
        /// <summary>
        /// Expanded size for RTF or plain text content and for SMS.
        /// </summary>
        private Size m_maxSize = new Size(460, 400);
        /// <summary>
        /// Expanded size used instead of m_maxSize when the content is HTML, so the browser control
        /// gets more room.
        /// </summary>
        private Size m_htmlSize = new Size(800, 600);

        /// <summary>
        /// Raised again when the Remind instance used for sending raises its own event of the same
        /// name, so a caller can refresh its records after a mail goes out.
        /// </summary>
        public delegate void reFreshRemindRec();
        public event reFreshRemindRec onReFreshRemindRec;
        /// <summary>
        /// Kept apart from txtSub because the user may edit the subject, while
        /// lblMoreAttach_LinkClicked needs the original one to find the stored attachment folder.
        /// </summary>
        private string m_subject;
        public SendMailSelectFrm(string email, string attachPath, string subject, string content, bool isExpand,
                                 bool isTrueAttach, bool isReplay, bool isSend, bool isHtml, bool isNew)
        {
            InitializeComponent();
            initMethod();
            m_isExpand = isExpand;
            txtSub.Text = subject;
            m_attachPath = attachPath;
            m_content = content;
            m_email = email;
            m_isTrueAttach = isTrueAttach;
            m_isSend = isSend;
            m_isHtml = isHtml;
            m_isNew = isNew;
            m_subject = subject;
            // HTML content is not loaded here; timerFocus_Tick puts m_content into the browser
            // after the form is shown.
            try
            {
                if (isHtml)
                {
                    wbContent.BringToFront();
                    rdbEmail.Visible = rdbSms.Visible = false;
                }
                else
                {
                    rtxtContent.BringToFront();
                    // Mono's Rtf setter takes plain text too, dropping every character above 0xFF.
                    if (!content.StartsWith(@"{\rtf"))
                        throw new ArgumentException(content);
                    rtxtContent.Rtf = content;
                }
            }
            catch
            {
                // Windows' Rtf setter throws on text that is not RTF, as does the check above, so the
                // content is shown as plain text instead.
                rtxtContent.Text = content;
            }
            btnEmailSet.Visible = false;
            rdbEmail.Checked = true;
            // Shifts the details button up by 24; rdbEmail_CheckedChanged moves it 12 down for
            // email and 12 up for SMS each time it runs, so these offsets add up to place it next
            // to whichever input is showing.
            btnDetail.Location = new Point(btnDetail.Location.X, btnDetail.Location.Y - 24);
            // An existing mail keeps its attachments in a folder derived from its subject; with
            // more than one file there, the single-file delete link gives way to a link that opens
            // the whole folder.
            if (!isNew)
            {
                //回复邮件添加后显示存储的附件
                string folder = Remind.m_pathAttachment + CommonMethod.Instance.getFolder(subject) + "\\";
                DirectoryInfo dicInfo = new DirectoryInfo(folder);
                if (dicInfo.Exists && dicInfo.GetFiles().Length > 1)
                {
                    lblDelAttach.Visible = false;
                    lblMoreAttach.Visible = true;
                }
            }
            if (isReplay)
            {
                lblDelAttach.Visible = false;
                btnSend.Visible = false;
                btnReplay.Visible = true;
                if (!isHtml)
                {
                    rtxtContent.ReadOnly = true;
                    rtxtContent.BackColor = System.Drawing.ColorTranslator.FromHtml("#ececec");
                    // The stored signature is removed only when the trimmed content starts with it
                    // exactly; e.g. with sign "--Sig" (length 5), "  --Sig hello" trims to "--Sig
                    // hello" and becomes " hello".
                    int inputSignLen = Remind.Instance.EmailSign.Length;
                    content = content.Trim();
                    if (content.Length >= inputSignLen)
                    {
                        string topSub = content.Substring(0, inputSignLen);
                        if (topSub.Equals(Remind.Instance.EmailSign))
                        {
                            content = content.Substring(inputSignLen);
                            rtxtContent.Text = content;
                        }
                    }
                }
            }
            if (isSend)
            {
                lblDelAttach.Visible = false;
            }
        }

        /// <summary>
        /// SMS variant: always opens expanded with the SMS option selected, and never shows an
        /// attachment because checkAttachPath needs email to be chosen.
        /// </summary>
        public SendMailSelectFrm(string mobile, string content, bool isReplay, bool isSend)
        {
            InitializeComponent();
            initMethod();
            m_content = content;
            m_mobile = mobile;
            m_isSend = isSend;
            try
            {
                if (!content.StartsWith(@"{\rtf"))
                    throw new ArgumentException(content);
                rtxtContent.Rtf = content;
            }
            catch
            {
                rtxtContent.Text = content;
            }
            btnEmailSet.Visible = true;
            m_isExpand = true;
            rdbSms.Checked = true;
            if (isReplay)
            {
                btnSend.Visible = false;
                btnReplay.Visible = true;
                rtxtContent.ReadOnly = true;
                rtxtContent.BackColor = System.Drawing.ColorTranslator.FromHtml("#ececec");
            }
        }


        /// <summary>
        /// Every focus handler here wires to the same pair, so focusing the subject, the address or
        /// the body stops timerSendMail.
        /// </summary>
        private void initMethod()
        {
            txtSub.GotFocus += cbxToEmailR_GotFocus;
            txtSub.LostFocus += cbxToEmailR_LostFocus;
            cbxToEmailR.LostFocus += cbxToEmailR_LostFocus;
            cbxToEmailR.GotFocus += cbxToEmailR_GotFocus;
            rtxtContent.GotFocus += cbxToEmailR_GotFocus;
            rtxtContent.LostFocus += cbxToEmailR_LostFocus;
        }

        private void SendMailSelectFrm_Load(object sender, EventArgs e)
        {
            rdbEmail.BackColor = Remind.m_ColorControlOnTsMainLight;
            rdbSms.BackColor = Remind.m_ColorControlOnTsMainLight;
            lblMoreAttach.Location = lblDelAttach.Location;
            // Reads the saved settings file into a fresh DataSet; the EmailList table feeds the
            // address drop-down, and the SMS table is read later for the signature.
            m_dsEmail = new DataSet();
            m_dsEmail.Merge(Remind.Instance.readXml(Remind.m_pathRemind));

            //设置显示收件人下拉
            DataRow[] drs = m_dsEmail.Tables["EmailList"].Select("", "index");
            foreach (DataRow drReport in drs)
            {
                cbxToEmailR.Items.Add(drReport["Email"].ToString());
            }
            if (cbxToEmailR.Items.Count > 0)
                cbxToEmailR.SelectedIndex = 0;

            if (!string.IsNullOrEmpty(m_email))
                cbxToEmailR.Text = m_email;
            if (!string.IsNullOrEmpty(m_mobile))
                txtMobile.Text = m_mobile.Replace("-", "").Replace(" ", "");

            Size = m_minSize;
            // Captured after shrinking to the collapsed size, and used as the anchor that the
            // expand and collapse steps move the form from.
            m_minLocation = Location;
            if (m_isExpand)
            {
                btnEmailSet.Visible = true;
                // Runs the same toggle the user would click, so the expanded size and the button
                // caption stay in step with m_isMax.
                btnContent.PerformClick();
            }
            // Called directly with nulls because the radio state set in the constructor may not
            // have raised the event again after load.
            rdbEmail_CheckedChanged(null, null);
            // TopMost from the designer only lasts until here, bringing the window up in front
            // when it opens.
            TopMost = false;
            timerFocus.Enabled = true;
            // Only a new mail takes the pending clipboard message, and the static copy is cleared
            // first so the same message fills no second window.
            if (m_isNew && !string.IsNullOrEmpty(Remind.m_clipBoardMessage))
            {
                string mess = Remind.m_clipBoardMessage;
                Remind.m_clipBoardMessage = "";
                if (mess != null && mess.Contains(Remind.m_paraGalvoRio) && mess.Contains("email:"))
                {
                    string[] paras = mess.Split(new string[] { Remind.m_paraGalvoRio }, StringSplitOptions.None);
                    // The message must split into exactly five fields in order subject, content,
                    // email, mobile, attachPath; any other count returns before the attachment
                    // panel and the read-only setup below run.
                    if (paras.Length != 5)
                        return;
                    txtSub.Text = paras[0].Replace("subject:", "");
                    rtxtContent.Text = paras[1].Replace("content:", "");
                    cbxToEmailR.Text = paras[2].Replace("email:", "");
                    txtMobile.Text = paras[3].Replace("mobile:", "");

                    m_attachPath = paras[4].Replace("attachPath:", "");
                    if (m_attachPath != "")
                    {
                        m_isTrueAttach = true;
                    }
                }
            }
            checkAttachPath();
            // A mail that has been sent is view-only: the send, settings, toggle and mode controls
            // are hidden and the body is locked.
            if (m_isSend)
            {
                btnSend.Visible = btnEmailSet.Visible = btnContent.Visible = rdbEmail.Visible = rdbSms.Visible = false;
                rtxtContent.ReadOnly = true;
                rtxtContent.BackColor = System.Drawing.ColorTranslator.FromHtml("#ececec");
            }
        }

        /// <summary>
        /// Shared by every path that changes the mode or m_attachPath; the label shows the full
        /// path, which the link handlers read back as the file to open.
        /// </summary>
        private void checkAttachPath()
        {
            if (rdbEmail.Checked && !string.IsNullOrEmpty(m_attachPath))
            {
                gbxAttachment.Visible = true;
                lblAttachment.Text = m_attachPath;
            }
            else
            {
                gbxAttachment.Visible = false;
            }
        }

        /// <summary>
        /// Turns a read-only received message into an editable reply; the old attachment is dropped
        /// so it is not resent. For email the quoted text goes below three blank lines, the
        /// signature and the split flag; for SMS the body is simply cleared.
        /// </summary>
        private void btnReplay_Click(object sender, EventArgs e)
        {
            btnReplay.Visible = false;
            btnSend.Visible = true;
            rtxtContent.ReadOnly = false;
            rtxtContent.BackColor = Color.White;
            rtxtContent.BringToFront();
            gbxAttachment.Visible = false;
            m_attachPath = "";
            Size = m_maxSize;
            if (rdbEmail.Checked)
            {
                string replayContent = "";
                replayContent += Environment.NewLine + Environment.NewLine + Environment.NewLine;
                replayContent += Remind.Instance.EmailSign;
                replayContent += Environment.NewLine;
                replayContent += Remind.m_mailContentSplitFlag;
                replayContent += rtxtContent.Text;
                rtxtContent.Text = replayContent;
            }
            else
            {
                rtxtContent.Text = "";
            }
        }

        private void btnSend_Click(object sender, EventArgs e)
        {
            try
            {
                // Addresses are separated by ";" and empty entries are ignored, e.g. "a@x;;b@y;"
                // counts as 2; more than five needs the user to confirm.
                if (rdbEmail.Checked)
                {
                    if (cbxToEmailR.Text.Trim() == "")
                    {
                        Remind.Instance.setTimerTip(this, "邮箱不能为空!");
                        return;
                    }
                    int emailCount = cbxToEmailR.Text.Trim().Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).Length;
                    if (emailCount > 5)
                    {
                        if (!Remind.Instance.showMessageQuestionLocalAutoClose("确认给这" + emailCount + "位用户群发邮件吗？", Remind.m_name, 3))
                            return;
                    }
                    Remind remind = new Remind();
                    remind.m_toEmail = cbxToEmailR.Text.Trim();
                    // Worked out from the body before insertEmailInfo changes mailContent, and
                    // then added to the final text given to sendMail in both branches.
                    string mustToMe = Remind.Instance.getSendContent(rtxtContent.Text.Trim());
                    // The relay is wired only when someone listens here, so a form with no
                    // subscribers does not link itself to the sending Remind.
                    if (onReFreshRemindRec != null)
                    {
                        remind.onReFreshRemindRec += remind_onReFreshRemindRec;
                    }
                    string mailContent = rtxtContent.Text;
                    // An attachment is sent only when a path is set and m_isTrueAttach is set; an
                    // empty subject and body are allowed then, but not without an attachment.
                    if (m_attachPath != "" && m_isTrueAttach)
                    {
                        mailContent = Remind.Instance.insertEmailInfo(mailContent, true, cbxToEmailR.Text.Trim(), txtSub.Text.Trim());
                        remind.sendMail(txtSub.Text.Trim(), mailContent, m_attachPath, true, "@s 发送晴川附件", "<发送:" + cbxToEmailR.Text.Trim() + "> " + m_attachPath + "\r\n" + mustToMe);
                    }
                    else
                    {
                        if (txtSub.Text.Trim() == "" && rtxtContent.Text.Trim() == "")
                        {
                            Remind.Instance.setTimerTip(this, "请输入邮件的内容或者主题!");
                            return;
                        }
                        mailContent = Remind.Instance.insertEmailInfo(mailContent, false, cbxToEmailR.Text.Trim(), txtSub.Text.Trim());

                        remind.sendMail(txtSub.Text.Trim(), mailContent, "", true, "@s " + txtSub.Text.Trim(), "<发送:" + cbxToEmailR.Text + "> \r\n" + mustToMe);
                    }
                    Close();
                }
                else
                {
                    if (txtMobile.Text.Trim() == "" || rtxtContent.Text.Trim() == "")
                    {
                        Remind.Instance.setTimerTip(this, "手机号码和信息内容不能为空!");
                        rtxtContent.Focus();
                        return;
                    }
                    // Reads the first row of the SMS settings table; if the table has no rows the
                    // exception is caught below and shown as a message.
                    string sign = m_dsEmail.Tables["SMS"].Rows[0]["sign"].ToString();
                    // Body plus signature must stay under 58 characters; e.g. a 50-character body
                    // with an 8-character sign is 58 and is refused, while 49 plus 8 passes.
                    if ((rtxtContent.Text.Trim().Length + sign.Length) >= 58)
                    {
                        Remind.Instance.setTimerTip(this, "发送的短信过长，加上短信签名长度已经超过57!", 6);
                        rtxtContent.Focus();
                        return;
                    }
                    int mobileCount = txtMobile.Text.Trim().Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).Length;
                    if (mobileCount > 5)
                    {
                        if (!Remind.Instance.showMessageQuestionLocalAutoClose("确认给这" + mobileCount + "位用户群发短信吗？", Remind.m_name, 3))
                            return;
                    }
                    // sendSMS runs on the UI thread, so the wait cursor shows while it blocks; the
                    // catch below restores the arrow if it throws.
                    Cursor = Cursors.WaitCursor;
                    SMSHelper.Instance.sendSMS(txtMobile.Text.Trim(), rtxtContent.Text.Trim());
                    Cursor = Cursors.Arrow;
                    Close();
                }
            }
            catch (Exception ex)
            {
                Cursor = Cursors.Arrow;
                Remind.Instance.showMessageLocalAutoClose(ex.Message, Remind.m_name, 3);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void timerSendMail_Tick(object sender, EventArgs e)
        {
            Close();
        }

        private void cbxToEmailR_GotFocus(object sender, EventArgs e)
        {
            timerSendMail.Enabled = false;
        }

        private void cbxToEmailR_LostFocus(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens the recipient picker; on OK both the email and mobile lists are replaced, and the
        /// title shows the count for the current mode, e.g. "a;b;c" gives 3.
        /// </summary>
        private void btnDetail_Click(object sender, EventArgs e)
        {
            SendMailSelectDetailFrm sendMailSelectDetailFrm = new SendMailSelectDetailFrm();
            timerSendMail.Enabled = false;
            if (sendMailSelectDetailFrm.ShowDialog() == DialogResult.OK)
            {
                cbxToEmailR.Text = sendMailSelectDetailFrm.m_Emails.Replace(" ", "");
                txtMobile.Text = sendMailSelectDetailFrm.m_Mobiles.Replace("-", "").Replace(" ", "");
                int count = 0;
                if (rdbEmail.Checked)
                {
                    count = cbxToEmailR.Text.Trim().Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).Length;
                    this.Text = "发送邮件 邮箱数：" + count;
                }
                else
                {
                    count = txtMobile.Text.Trim().Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).Length;
                    this.Text = "发送短信 号码数：" + count;
                }
            }
            cbxToEmailR.Focus();
        }

        /// <summary>
        /// True while the form shows the expanded content area; toggled by btnContent_Click and set
        /// by switching to SMS.
        /// </summary>
        private bool m_isMax = false;
        private Point m_minLocation;
        private DataSet m_dsEmail = null;
        private string m_email = null;
        private string m_mobile = null;
        private string m_attachPath;
        private string m_content;
        /// <summary>
        /// Temporary folder made by a multi-file drop; it is deleted along with the attachment by
        /// lblDelAttach_LinkClicked and is empty for single files.
        /// </summary>
        private string m_mutiFolder;
        private bool m_isExpand = false;
        private bool m_isTrueAttach = false;
        private bool m_isSend = false;
        private bool m_isHtml = false;
        private bool m_isNew = false;   //是否为创建新邮件

        /// <summary>
        /// Expanding also moves the form up and left of the anchor so the larger window stays
        /// roughly in place; e.g. an anchor of (500,300) expands to (400,230) and collapsing
        /// returns to (500,300).
        /// </summary>
        private void btnContent_Click(object sender, EventArgs e)
        {
            if (m_isMax)
            {
                btnContent.Text = "展开内容";
                Size = m_minSize;
                m_isMax = false;
                cbxToEmailR.Focus();
                btnEmailSet.Visible = false;
                Location = m_minLocation;
            }
            else
            {
                btnContent.Text = "隐藏内容";
                if (m_isHtml)
                {
                    Size = m_htmlSize;
                }
                else
                {
                    Size = m_maxSize;
                }
                m_isMax = true;
                rtxtContent.Focus();
                btnEmailSet.Visible = true;
                Location = new Point(m_minLocation.X - 100, m_minLocation.Y - 70);
            }
        }

        /// <summary>
        /// Only wired to the email button, whose Checked changes whenever the user switches either
        /// way, so both modes are handled here; dropping files is turned off for SMS since
        /// attachments only go by email.
        /// </summary>
        private void rdbEmail_CheckedChanged(object sender, EventArgs e)
        {
            int count = 0;
            if (rdbEmail.Checked)
            {
                this.AllowDrop = true;
                count = cbxToEmailR.Text.Trim().Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).Length;
                lblAddress.Visible = lblSub.Visible = txtSub.Visible = cbxToEmailR.Visible = true;
                lblMobile.Visible = txtMobile.Visible = false;
                groupBox2.Text = "邮件内容";
                this.Text = "发送邮件 邮箱数：" + count;
                btnSend.Text = "发送邮件";
                btnDetail.Location = new Point(btnDetail.Location.X, btnDetail.Location.Y + 12);
            }
            else if (rdbSms.Checked)
            {
                this.AllowDrop = false;
                count = txtMobile.Text.Trim().Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries).Length;
                lblAddress.Visible = lblSub.Visible = txtSub.Visible = cbxToEmailR.Visible = false;
                lblMobile.Visible = txtMobile.Visible = true;
                groupBox2.Text = "短信内容";
                this.Text = "发送短信 号码数：" + count;
                btnSend.Text = "发送短信";
                // SMS always needs the body, so a collapsed form is expanded, with a larger shift
                // of (-200,-100) from the anchor than btnContent_Click uses.
                if (!m_isMax)
                {
                    btnEmailSet.Visible = true;
                    btnContent.Text = "隐藏内容";
                    Size = m_maxSize;
                    m_isMax = true;
                    rtxtContent.Focus();
                    Location = new Point(m_minLocation.X - 200, m_minLocation.Y - 100);
                }
                btnDetail.Location = new Point(btnDetail.Location.X, btnDetail.Location.Y - 12);
            }
            checkAttachPath();
        }

        private void btnEmailSet_Click(object sender, EventArgs e)
        {
            EmailSetFrm emailSetFrm = new EmailSetFrm();
            emailSetFrm.ShowDialog();
        }

        private void remind_onReFreshRemindRec()
        {
            if (onReFreshRemindRec != null)
                onReFreshRemindRec();
        }

        private void rtxtContent_LinkClicked(object sender, LinkClickedEventArgs e)
        {
            Process.Start(e.LinkText);
        }

        /// <summary>
        /// Ctrl+Enter sends from any focused control; the key is still passed on to the base
        /// handling afterwards.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == (Keys.Control | Keys.Enter))
            {
                btnSend.PerformClick();
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// One-shot: it disables itself, so the work runs once shortly after load. The HTML
        /// document is emptied and switched to edit mode before the real content is loaded, which
        /// makes the browser body editable.
        /// </summary>
        private void timerFocus_Tick(object sender, EventArgs e)
        {
            timerFocus.Enabled = false;
            if (m_isHtml)
            {
                wbContent.DocumentText = "";
                wbContent.Document.ExecCommand("EditMode", false, null);
                wbContent.Document.ExecCommand("LiveResize", false, null);
                wbContent.DocumentText = m_content;
                wbContent.Focus();
            }
            else
            {
                rtxtContent.Focus();
            }
        }

        private void lblAttachment_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string attachmentPath = lblAttachment.Text;
            if (!File.Exists(attachmentPath))
            {
                Remind.Instance.setTimerTip(this, "附件已经不存在了!");
            }
            else
            {
                try
                {
                    Process.Start(attachmentPath);
                }
                catch (Exception ex)
                {
                    Remind.Instance.setTimerTip(this, ex.Message);
                }
            }
        }

        /// <summary>
        /// Link is offered only for file drops; any other data is refused.
        /// </summary>
        private void SendMailSelectFrm_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))//如果拖入的文件格式相符 
                e.Effect = DragDropEffects.Link;
            else
                e.Effect = DragDropEffects.None;//其他任何情况下，不执行Drop 
        }

        /// <summary>
        /// One dropped file is attached as is. Several are copied into a new TEMP folder named by
        /// the time down to milliseconds and zipped there under their joined names, e.g. a.txt and
        /// b.doc give "ab.zip", and the zip becomes the attachment.
        /// </summary>
        private void SendMailSelectFrm_DragDrop(object sender, DragEventArgs e)
        {
            int count = ((Array)e.Data.GetData(DataFormats.FileDrop)).Length;
            if (count > 1)
            {
                ArrayList paths = new ArrayList();
                for (int i = 0; i < count; i++)
                {
                    paths.Add(((Array)e.Data.GetData(DataFormats.FileDrop)).GetValue(i).ToString());
                }
                string folderName = "";
                //如果是多个文件，则建立临时文件目录保存所有文件缩小后通过邮件发送
                string mutilPath = Environment.GetEnvironmentVariable("TEMP") + "\\" +
                                   DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss-fff");
                if (!Directory.Exists(mutilPath))
                    Directory.CreateDirectory(mutilPath);
                for (int i = 0; i < count; i++)
                {
                    string fileName =
                        Path.GetFileNameWithoutExtension(paths[i].ToString());
                    folderName += fileName;
                    // Overwrite is on, so two dropped files with the same name leave only the last
                    // one in the folder.
                    File.Copy(paths[i].ToString(), mutilPath + "\\" + Path.GetFileName(paths[i].ToString()), true);
                }
                string desPath = mutilPath + "\\" + folderName + ".zip";
                ZipClass.Zip(mutilPath, desPath, "");
                m_attachPath = desPath;
                m_mutiFolder = mutilPath;
                m_isTrueAttach = true;
                checkAttachPath();
            }
            else
            {
                string path = ((Array)e.Data.GetData(DataFormats.FileDrop)).GetValue(0).ToString();
                m_attachPath = path;
                m_mutiFolder = "";
                m_isTrueAttach = true;
                checkAttachPath();
            }
        }

        /// <summary>
        /// Clears the attachment and, for a multi-file drop, deletes the whole temporary folder
        /// with its copies and zip.
        /// </summary>
        private void lblDelAttach_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            m_attachPath = "";
            checkAttachPath();
            if (!string.IsNullOrEmpty(m_mutiFolder))
            {
                Directory.Delete(m_mutiFolder, true);
            }
        }

        private void lblOpenAttachFolder_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string attachmentPath = lblAttachment.Text;
            if (!File.Exists(attachmentPath))
            {
                Remind.Instance.setTimerTip(this, "附件已经不存在了!");
            }
            else
            {
                try
                {
                    // The /select, switch opens Explorer with the file highlighted in its folder
                    // rather than opening the file.
                    Process.Start("explorer.exe", @"/select," + attachmentPath);
                }
                catch (Exception ex)
                {
                    Remind.Instance.setTimerTip(this, ex.Message);
                }
            }
        }

        /// <summary>
        /// Uses the subject the form was opened with, so the folder matches the one checked in the
        /// constructor even if the subject box has changed.
        /// </summary>
        private void lblMoreAttach_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string folder = Remind.m_pathAttachment + CommonMethod.Instance.getFolder(m_subject) + "\\";
            Process.Start(folder);
        }
    }
}
