using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using MyHelper;
using Xunit;

namespace Backend.Tests
{
    public class MailHelperTests
    {
        /// <summary>
        /// Answers one SMTP session on a free port of this machine and gives what the client sent.
        /// </summary>
        static Task<string> ReceiveOneMail(out int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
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
                    listener.Stop();
                    return received.ToString();
                }
            });
        }

        [Fact]
        public void SendMailText_DeliversToTheServerOnThatPort()
        {
            int port;
            Task<string> mail = ReceiveOneMail(out port);
            Assert.True(MailHelper.SendMailText("from@example.com", "to@example.com", "Subject", "Body",
                "127.0.0.1", port, true, "user", "pass", "Sender"));
            Assert.True(mail.Wait(10000));
            Assert.Contains("MAIL FROM:<from@example.com>", mail.Result);
            Assert.Contains("RCPT TO:<to@example.com>", mail.Result);
            Assert.Contains("Priority: urgent", mail.Result);
        }

        [Fact]
        public void SendMailText_ToAClosedPortIsFalseAndLogged()
        {
            Assert.False(MailHelper.SendMailText("from@example.com", "to@example.com", "Subject", "Body",
                "127.0.0.1", 1, true, "user", "pass", "Sender"));
            Assert.False(MailHelper.SendMailText("from@example.com", "to@example.com", "Subject", "Body",
                "127.0.0.1", true, "user", "pass", "Sender"));
            Assert.Contains("SendMail Error:", LogHelperTests.WaitForLog(MyConst.LOG_NAME_DEFAULT, "SendMail Error:"));
        }
    }
}
