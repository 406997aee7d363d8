/*
 * Sends mail with MailKit's SMTP client using the static Smtp, UserName and Pwd fields, and reads
 * mail over POP3 with the account from Remind.Instance.emailSet(). Both receive entry points pass
 * a filter delegate to receive, which wraps receiveFromServer and turns any exception into null.
 * receiveFromServer builds an Email table, saves attachments under Remind.m_pathAttachment, and
 * adds a row for each message the filter accepts. receiveEmail skips message ids already stored in
 * the RemindRec table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using MailKit.Net.Pop3;
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;

namespace galvorio.Common
{
    /// <summary>
    /// 用SMTP发送邮件,用POP3(EmailSet中的邮箱)接收邮件
    /// </summary>
    public class SendMail
    {
        private static SendMail instance_ = null;

        public static SendMail Instance
        {
            get
            {
                lock (typeof(SendMail))
                {
                    if (instance_ == null)
                        instance_ = new SendMail();
                }
                return instance_;
            }
        }

        /// <summary>
        /// 下次发送用的SMTP服务器与登录名、密码
        /// </summary>
        public static string Smtp = "";
        /// <summary>
        /// These statics are shared by all callers and must be set before sendmail is called.
        /// </summary>
        public static string Pwd = "";
        public static string UserName = "";

        /// <summary>
        /// 发送邮件,成功返回true,失败抛出异常
        /// </summary>
        public bool sendmail(string fromMail, string fromName, string subject, ArrayList toNames, ArrayList toEmails, string body, ArrayList attachmentPaths)
        {
            MimeMessage message = new MimeMessage();
            message.From.Add(new MailboxAddress(fromName, fromMail));
            // Recipients come from toEmails; a missing name at the same index becomes empty, and
            // extra names are ignored.
            for (int i = 0; i < toEmails.Count; i++)
                message.To.Add(new MailboxAddress(i < toNames.Count ? toNames[i].ToString() : "", toEmails[i].ToString().Trim()));
            message.Subject = subject;
            BodyBuilder builder = new BodyBuilder();
            builder.TextBody = body;
            foreach (object path in attachmentPaths)
                builder.Attachments.Add(Remind.fileName(path.ToString()), File.ReadAllBytes(path.ToString()));
            message.Body = builder.ToMessageBody();
            using (SmtpClient client = new SmtpClient())
            {
                client.Connect(Smtp, 25, SecureSocketOptions.Auto);
                // Logs in only when UserName is set and the server advertises authentication;
                // otherwise the message is sent without logging in.
                if (UserName != "" && client.Capabilities.HasFlag(SmtpCapabilities.Authentication))
                    client.Authenticate(UserName, Pwd);
                client.Send(message);
                client.Disconnect(true);
            }
            return true;
        }

        /// <summary>
        /// 收取EmailSet邮箱中还没有记录过的邮件;连不上时返回null
        /// </summary>
        public DataTable receiveEmail()
        {
            DataTable recorded = Remind.Instance.readXml(Remind.m_pathRemind).Tables["RemindRec"];
            return receive(delegate (string uid, MimeMessage message)
            {
                // The POP3 UID is matched against RemindRecId with single quotes doubled so the
                // filter expression stays valid; e.g. uid a'b becomes RemindRecId='a''b'.
                return recorded.Select("RemindRecId='" + uid.Replace("'", "''") + "'").Length == 0;
            });
        }

        /// <summary>
        /// 收取EmailSet邮箱中该主题的邮件;没有设置邮箱时返回null
        /// </summary>
        public DataTable receiveEmailForSubject(string subject)
        {
            DataRow set = Remind.Instance.emailSet();
            // An unset or disabled mailbox returns null here, while receiveEmail gets an empty
            // table from receiveFromServer in the same case.
            if (set == null || set["IsUse"].ToString() != "1")
                return null;
            return receive(delegate (string uid, MimeMessage message) { return message.Subject == subject; });
        }

        /// <summary>
        /// 收取邮件:每封一行(Id, Subject, Content, From, Date, IsHtml, AttachmentPath),附件存到附件目录下以主题命名的文件夹;
        /// 连不上邮箱时返回null(调用它的线程没有捕获异常)
        /// </summary>
        private DataTable receive(Func<string, MimeMessage, bool> wanted)
        {
            try
            {
                return receiveFromServer(wanted);
            }
            catch (Exception)
            {
                return null;
            }
        }

        private DataTable receiveFromServer(Func<string, MimeMessage, bool> wanted)
        {
            DataTable dt = new DataTable("Email");
            foreach (string column in new string[] { "Id", "Subject", "Content", "From", "Date", "IsHtml", "AttachmentPath" })
                dt.Columns.Add(column);
            DataRow set = Remind.Instance.emailSet();
            // An account that is missing, disabled or has no pop server gives an empty table,
            // which is different from the null returned when connecting fails.
            if (set == null || set["IsUse"].ToString() != "1" || set["pop"].ToString() == "")
                return dt;
            using (Pop3Client client = new Pop3Client())
            {
                client.Connect(set["pop"].ToString(), 110, SecureSocketOptions.Auto);
                client.Authenticate(set["serverusername"].ToString(), set["pwd"].ToString());
                // UIDs are fetched once and indexed in step with message positions, so uids[i]
                // belongs to message i.
                IList<string> uids = client.GetMessageUids();
                for (int i = 0; i < client.Count; i++)
                {
                    // Each message is downloaded in full before the filter decides whether to keep
                    // it.
                    MimeMessage message = client.GetMessage(i);
                    if (!wanted(uids[i], message))
                        continue;
                    string attachPath = "";
                    foreach (MimeEntity entity in message.Attachments)
                    {
                        MimePart part = entity as MimePart;
                        if (part == null)
                            continue;
                        // All attachments of a message go into one folder built from its subject
                        // by getFolder; File.Create replaces any file of the same name already
                        // there.
                        string folder = Remind.m_pathAttachment + CommonMethod.Instance.getFolder(message.Subject ?? "");
                        Directory.CreateDirectory(folder);
                        string path = Path.Combine(folder, Remind.fileName(part.FileName ?? "attachment"));
                        using (FileStream stream = File.Create(path))
                            part.Content.DecodeTo(stream);
                        // Only the first attachment's path goes into the row, though all
                        // attachments are saved to disk.
                        if (attachPath == "")
                            attachPath = path;
                    }
                    // The body counts as HTML only when there is no plain-text part; a message
                    // with both parts stores the text with IsHtml "0".
                    bool isHtml = message.TextBody == null && message.HtmlBody != null;
                    dt.Rows.Add(uids[i], message.Subject ?? "", isHtml ? message.HtmlBody : (message.TextBody ?? ""), string.Join(";", message.From.Mailboxes.Select(m => m.Address)),
                        message.Date.LocalDateTime.ToString("yyyy-MM-dd HH:mm"), isHtml ? "1" : "0", attachPath);
                }
                client.Disconnect(true);
            }
            return dt;
        }
    }
}
