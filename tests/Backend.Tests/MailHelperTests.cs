/*
 * Tests MailHelper.SendMailText against a minimal SMTP server run in a background task on
 * loopback. The server greets, answers 354 to DATA and 250 to other lines, records everything up
 * to the lone dot, and replies 221 to QUIT. The listener starts before the send, then the test
 * waits up to ten seconds for the session and checks the envelope addresses and the priority
 * header. The failure test sends to port 1 and searches only the log written after it started.
 */
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Configuration;
using System.Net.Sockets;
using System.Threading.Tasks;
using MyHelper;
using Xunit;

namespace Backend.Tests
{
    public class MailHelperTests
    {
        /// <summary>
        /// Answers one SMTP session on that port of this machine, or on a free one where port is
        /// 0, and gives what the client sent.
        /// </summary>
        static Task<string> ReceiveOneMail(ref int port)
        {
            // Port 0 lets the system choose a free port, which is written back through the ref
            // parameter after Start; a client that connects before AcceptTcpClient runs waits in
            // the listener's queue.
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            port = ((IPEndPoint)listener.LocalEndpoint).Port;
            return Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (StreamReader reader = new StreamReader(client.GetStream()))
                using (StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" })
                {
                    StringWriter received = new StringWriter();
                    writer.WriteLine("220 localhost");
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        received.WriteLine(line);
                        if (line == "DATA")
                        {
                            writer.WriteLine("354 go on");
                            while ((line = reader.ReadLine()) != ".") received.WriteLine(line);
                        }
                        writer.WriteLine(line.StartsWith("QUIT") ? "221 bye" : "250 OK");
                        if (line.StartsWith("QUIT")) break;
                    }
                    // The listener stops after this one session, so each call serves exactly one
                    // mail.
                    listener.Stop();
                    return received.ToString();
                }
            });
        }

        static void AssertDelivered(Task<string> mail)
        {
            Assert.True(mail.Wait(10000));
            Assert.Contains("MAIL FROM:<from@example.com>", mail.Result);
            Assert.Contains("RCPT TO:<to@example.com>", mail.Result);
            Assert.Contains("Priority: urgent", mail.Result);
        }

        [Fact]
        public void SendMailText_DeliversToTheServerOnThatPort()
        {
            int port = 0;
            Task<string> mail = ReceiveOneMail(ref port);
            Assert.True(MailHelper.SendMailText("from@example.com", "to@example.com", "Subject", "Body",
                "127.0.0.1", port, true, "user", "pass", "Sender"));
            AssertDelivered(mail);
        }

        [Fact]
        public void SendMailText_WithoutAPortDeliversToTheConfiguredPort()
        {
            SmtpSection smtp = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
            // The overload without a port uses the port from the smtp mailSettings section, so the
            // server listens on that same port.
            int port = smtp.Network.Port;
            Task<string> mail = ReceiveOneMail(ref port);
            Assert.True(MailHelper.SendMailText("from@example.com", "to@example.com", "Subject", "Body",
                "127.0.0.1", true, "user", "pass", "Sender"));
            AssertDelivered(mail);
        }

        [Fact]
        public void SendMailText_ToAClosedPortIsFalseAndLogged()
        {
            // Only log text written after this offset is searched, so an error entry from an
            // earlier test or run cannot satisfy the check.
            long from = LogHelperTests.LogLength(MyConst.LOG_NAME_DEFAULT);
            // Port 1 on loopback refuses the connection, and SendMailText is expected to report
            // that as false and log it rather than throw.
            Assert.False(MailHelper.SendMailText("from@example.com", "to@example.com", "Subject", "Body",
                "127.0.0.1", 1, true, "user", "pass", "Sender"));
            Assert.Contains("SendMail Error:", LogHelperTests.WaitForLog(MyConst.LOG_NAME_DEFAULT, "SendMail Error:", from));
        }
    }
}
