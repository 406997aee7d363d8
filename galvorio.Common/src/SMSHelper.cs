/*
 * Sends and fetches text messages through an HTTP gateway whose base address is the SMSUrl app
 * setting, with "send" or "new" appended. Both directions log each message as one reminder record
 * through Remind.Instance. Sending also reads a signature from the SMS table of the reminder XML
 * file. Fetching sets the shared Remind.m_isReceiveSMS flag so other code can notice new messages.
 */
using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Data;
using System.Net;
using System.Text;

namespace galvorio.Common
{
    /// <summary>
    /// 短信:经短信网关(appSettings中的SMSUrl)发送与接收
    /// </summary>
    public class SMSHelper
    {
        private static SMSHelper instance_ = null;

        public static SMSHelper Instance
        {
            get
            {
                // The lock guards only creation, so concurrent first calls still share one
                // instance.
                lock (typeof(SMSHelper))
                {
                    if (instance_ == null)
                        instance_ = new SMSHelper();
                }
                return instance_;
            }
        }

        private static string url(string action)
        {
            // A missing setting leaves just "/" followed by the action.
            return (ConfigurationManager.AppSettings["SMSUrl"] ?? "") + "/" + action;
        }

        /// <summary>
        /// 发给多个手机号(以;分隔),短信后加上签名,并记一条"SMSs "提醒记录
        /// </summary>
        public void sendSMS(string mobiles, string text)
        {
            DataTable sms = Remind.Instance.readXml(Remind.m_pathRemind).Tables["SMS"];
            // Only the sign column of the first SMS row is appended, directly after the text with
            // no separator.
            string content = text + (sms == null || sms.Rows.Count == 0 ? "" : sms.Rows[0]["sign"].ToString());
            using (WebClient client = new WebClient())
            {
                NameValueCollection values = new NameValueCollection();
                values["mobiles"] = mobiles;
                values["text"] = content;
                client.UploadValues(url("send"), values);
            }
            // The record title keeps the unsigned text, while the body shows the recipients and
            // the signed content.
            Remind.Instance.addRemindRecSingle("SMSs " + text, "<发送:" + mobiles + "> " + content, "1", "0", "0", "");
        }

        /// <summary>
        /// 收取新短信,每条记一条"SMSr "提醒记录;有新短信时设置m_isReceiveSMS;网关不通时什么也不做
        /// </summary>
        public void getNewSMS()
        {
            string reply;
            try
            {
                using (WebClient client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    reply = client.DownloadString(url("new"));
                }
            }
            catch (WebException)
            {
                return;
            }
            // Each non-empty line is one message with tab-separated fields, sender first and text
            // last; a line without tabs uses the whole line as both.
            foreach (string line in reply.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = line.Split('\t');
                string text = parts[parts.Length - 1];
                Remind.Instance.addRemindRecSingle("SMSr " + text, "<来自:" + parts[0] + "> " + text, "0", "0", "0", "");
                Remind.m_isReceiveSMS = true;
            }
        }
    }
}
