/*
 * Opens a SendMailSelectFrm whose starting constructor depends on the newest saved reminder.
 * WinMethod is a lazily created singleton. Its one method reads the reminder XML through Remind
 * and compares the latest record whose subject starts with "@s " against the latest that starts
 * with "SMSs ".
 */
using System;
using System.Data;
using galvorio.Common;
using System.Windows.Forms;

namespace galvorio.Win
{
    public class WinMethod
    {
        static readonly object syncRoot = new object();

        static WinMethod m_Instance;
        public static WinMethod Instance
        {
            get
            {
                lock (syncRoot)
                {
                    if (m_Instance == null)
                    {
                        m_Instance = new WinMethod();
                    }
                }
                return m_Instance;
            }
        }

        public void showSendMailSelectFrm()
        {
            DataSet ds = new DataSet();
            ds.Merge(Remind.Instance.readXml(Remind.m_pathRemind));
            DataTable table = ds.Tables["RemindRec"];
            // Both queries sort newest first, so index 0 holds the latest record of each kind; the
            // LIKE patterns match subjects that begin with "@s " and "SMSs ", including the space.
            DataRow[] rows = table.Select("RemindSub like '@s %'", "RemindTime desc");
            DataRow[] smsRows = table.Select("RemindSub like 'SMSs %'", "RemindTime desc");

            SendMailSelectFrm sms;
            string str = "";
            str += Environment.NewLine + Environment.NewLine + Environment.NewLine;
            str += Remind.Instance.EmailSign;
            // The ten-argument constructor, which carries the signature text, is used when only
            // "@s " records exist or when neither kind exists; the four-argument one is used when
            // only "SMSs " records exist.
            if (rows.Length > 0 && smsRows.Length == 0)
            { sms = new SendMailSelectFrm("", "", "", str, true, false, false, false, false, true); }
            else if (rows.Length == 0 && smsRows.Length > 0)
            { sms = new SendMailSelectFrm("", "", false, false); }
            else if (rows.Length == 0 && smsRows.Length == 0)
            { sms = new SendMailSelectFrm("", "", "", str, true, false, false, false, false, true); }
            else
            {
                DateTime mailTime = Convert.ToDateTime(rows[0]["RemindTime"]);
                DateTime smsTime = Convert.ToDateTime(smsRows[0]["RemindTime"]);
                // When both kinds exist, the "@s " record wins only if it is strictly later, so
                // equal timestamps select the four-argument form.
                if (mailTime.Subtract(smsTime).TotalSeconds > 0)
                {
                    sms = new SendMailSelectFrm("", "", "", str, true, false, false, false, false, true);
                }
                else
                {
                    sms = new SendMailSelectFrm("", "", false, false);
                }
            }
            // Show opens the form without blocking, so this method returns while the form stays
            // open.
            sms.Show();
        }
    }
}
