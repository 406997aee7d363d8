using System;
using System.Diagnostics;
using System.Net.Sockets;
using System.Threading;
using MailKit.Net.Pop3;
using MailKit.Security;
using NUnit.Framework;

namespace galvorio.Tests
{
    /// <summary>
    /// The servers the tests talk to: the local mail servers (tests/mail/start, started by .ci/run)
    /// and the web-services stand-in, which the tests start from their folder and stop at the end.
    /// </summary>
    [SetUpFixture]
    public class Servers
    {
        public const string MailHost = "127.0.0.1";
        /// <summary>
        /// Shared across all fixtures. It is null until the first start, so later calls to
        /// StartWebServices return at once.
        /// </summary>
        static Process m_webServices;

        public static void StartWebServices()
        {
            if (m_webServices != null) return;
            m_webServices = Process.Start(TestEnv.PathOf("WebServices.exe"), "18765");
            // Tries up to 50 TCP connects, 100 ms apart, which is about five seconds, and returns
            // on the first one that succeeds. If none succeeds, the loop simply ends.
            for (int i = 0; i < 50; i++)
            {
                try { using (new TcpClient("127.0.0.1", 18765)) return; }
                catch (SocketException) { Thread.Sleep(100); }
            }
        }

        [OneTimeTearDown]
        public void StopWebServices()
        {
            if (m_webServices != null && !m_webServices.HasExited)
                m_webServices.Kill();
        }

        static Pop3Client Open(string user, string password)
        {
            Pop3Client client = new Pop3Client();
            client.Connect(MailHost, 110, SecureSocketOptions.None);
            client.Authenticate(user, password);
            return client;
        }

        public static void EmptyMailbox(string user, string password)
        {
            using (Pop3Client client = Open(user, password))
            {
                // POP3 deletions take effect only when the session ends with QUIT, which is why
                // Disconnect(true) follows. The range starts at index 0 and covers every message.
                if (client.Count > 0) client.DeleteMessages(0, client.Count);
                client.Disconnect(true);
            }
        }

        /// <summary>Waits until the mailbox holds that many messages.</summary>
        public static void WaitForMail(string user, string password, int count)
        {
            // Up to 20000 ms in 250 ms steps, which is 80 polls. Each poll uses a fresh
            // connection, because a POP3 session's message count is fixed when it opens.
            for (int waited = 0; waited < 20000; waited += 250)
            {
                using (Pop3Client client = Open(user, password))
                {
                    if (client.Count >= count) return;
                    client.Disconnect(true);
                }
                Thread.Sleep(250);
            }
            // Reached only when the count never reached count. Having more messages than asked for
            // also passes.
            Assert.Fail(user + " did not receive " + count + " mail(s)");
        }
    }
}
