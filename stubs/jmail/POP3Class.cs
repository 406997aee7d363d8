// Stand-in for the jmail POP3 component (COM) the sync code uses: the same members, with the work
// handed on to MailKit's Pop3Client. Messages are 1-based, as jmail's are: Count is one more than
// the number of messages not deleted. Deletions are committed by Disconnect (POP3 QUIT).
using System.Collections.Generic;
using MailKit.Net.Pop3;
using MailKit.Security;
using MimeKit;

namespace jmail
{
    /// <summary>
    /// Imitates the jmail POP3 component over MailKit: Connect logs in and builds the Messages
    /// view, which fetches each message once and caches it by index. Attachments keeps only MIME
    /// parts, and SaveToFile decodes one into a new file. The deleted set is shared with Messages,
    /// so each index is marked for deletion only once.
    /// </summary>
    public class POP3Class
    {
        private Pop3Client m_client;
        internal HashSet<int> m_deleted = new HashSet<int>();

        public bool Logging { get; set; }

        public Messages Messages { get; private set; }

        public void Connect(string username, string password, string server, int port)
        {
            m_client = new Pop3Client();
            m_client.Connect(server, port, SecureSocketOptions.None);
            m_client.Authenticate(username, password);
            Messages = new Messages(m_client, this);
        }

        public void DeleteSingleMessage(int index)
        {
            if (m_deleted.Add(index))
                m_client.DeleteMessage(index - 1);
        }

        public void DeleteMessages()
        {
            for (int index = 1; index <= m_client.Count; index++)
                DeleteSingleMessage(index);
        }

        public void Disconnect()
        {
            m_client.Disconnect(true);
        }
    }

    public class Messages
    {
        private Pop3Client m_client;
        private POP3Class m_pop3;
        private Dictionary<int, Message> m_read = new Dictionary<int, Message>();

        internal Messages(Pop3Client client, POP3Class pop3)
        {
            m_client = client;
            m_pop3 = pop3;
        }

        public int Count
        {
            get { return m_client.Count - m_pop3.m_deleted.Count + 1; }
        }

        public Message this[int index]
        {
            get
            {
                if (!m_read.ContainsKey(index))
                    m_read[index] = new Message(m_client.GetMessage(index - 1));
                return m_read[index];
            }
        }
    }

    public class Message
    {
        public Attachments Attachments { get; private set; }

        internal Message(MimeMessage message)
        {
            Attachments = new Attachments(message);
        }
    }

    public class Attachments
    {
        private List<Attachment> m_items = new List<Attachment>();

        internal Attachments(MimeMessage message)
        {
            foreach (MimeEntity entity in message.Attachments)
                if (entity is MimePart)
                    m_items.Add(new Attachment((MimePart)entity));
        }

        public int Count
        {
            get { return m_items.Count; }
        }

        public Attachment this[int index]
        {
            get { return m_items[index]; }
        }
    }

    public class Attachment
    {
        private MimePart m_part;

        internal Attachment(MimePart part)
        {
            m_part = part;
        }

        public string Name
        {
            get { return m_part.FileName; }
        }

        public void SaveToFile(string path)
        {
            using (System.IO.FileStream stream = System.IO.File.Create(path))
                m_part.Content.DecodeTo(stream);
        }
    }
}
