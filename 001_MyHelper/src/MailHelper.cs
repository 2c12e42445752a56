/*
 * Sends one plain-text, high-priority mail over SMTP with UTF-8 subject, body and sender display
 * name, and reports success as a bool. The two overloads match except that the first takes an
 * explicit port and the second uses SmtpClient's port from configuration or its default. Send
 * errors are logged through LogHelper instead of thrown.
 */
using System;
using System.Text;
using System.Net.Mail;
using System.Net;

namespace MyHelper
{
    /// <summary>
    /// 邮件发送帮助类
    /// </summary>
    public class MailHelper
    {
        public static
            bool SendMailText(string mailfrom, string mailto, string subject, string mailbody,
            string smtphost,
            int smtpport, bool smtpauthenticator, string smtpaccount, string smtppass, string sendername)
        {
            MailMessage msg = new MailMessage();
            // MailAddressCollection.Add accepts a comma-separated list, so several recipients can
            // be given in one string; an invalid address throws here, outside the try below.
            msg.To.Add(mailto);            
            msg.Subject = subject;
            msg.SubjectEncoding = System.Text.Encoding.UTF8;
            msg.Body = mailbody;
            msg.BodyEncoding = System.Text.Encoding.UTF8;
            msg.IsBodyHtml = false;
            msg.Priority = MailPriority.High;

            //邮件服务器
            string smtpServer = smtphost;//邮件服务器地址
            int smtpPort = smtpport;
            string sendUsername = smtpaccount;//发送者信箱帐户
            string sendPassword = smtppass;//发送者信箱密码

            //设置发件人信息
            msg.From = new MailAddress(mailfrom, sendername, System.Text.Encoding.UTF8);

            //设置SMTP服务器信息
            SmtpClient client = new SmtpClient(smtpServer, smtpPort);

            //设置发送认证信息
            if (smtpauthenticator)
            {
                // With authentication the given account and password are sent; otherwise the
                // process's default network credentials are used.
                client.UseDefaultCredentials = false;
                client.Credentials = new NetworkCredential(sendUsername, sendPassword);
            }
            else
            {
                client.UseDefaultCredentials = true;
            }

            // Network delivery sends directly to the server rather than to a pickup directory that
            // configuration might name.
            client.DeliveryMethod = SmtpDeliveryMethod.Network;
            bool bSendOK = false;
            try
            {
                // Only failures during Send return false; the exception message is logged and the
                // exception itself is not rethrown.
                client.Send(msg);
                bSendOK = true;
            }
            catch (Exception ex)
            {
                LogHelper.Log("SendMail Error:" + ex.Message);
            }
            finally
            {
                msg.Dispose();
                client.Dispose();
            }
            return bSendOK;
        }

        public static
            bool SendMailText(string mailfrom, string mailto, string subject, string mailbody,
            string smtphost,            
            bool smtpauthenticator, string smtpaccount, string smtppass, string sendername)
        {
            // Builds the message exactly as the overload above; only the SmtpClient construction
            // differs.
            MailMessage msg = new MailMessage();
            msg.To.Add(mailto);            
            msg.Subject = subject;
            msg.SubjectEncoding = System.Text.Encoding.UTF8;
            msg.Body = mailbody;
            msg.BodyEncoding = System.Text.Encoding.UTF8;
            msg.IsBodyHtml = false;
            msg.Priority = MailPriority.High;

            //邮件服务器
            string smtpServer = smtphost;//邮件服务器地址            
            string sendUsername = smtpaccount;//发送者信箱帐户
            string sendPassword = smtppass;//发送者信箱密码

            //设置发件人信息
            msg.From = new MailAddress(mailfrom, sendername, System.Text.Encoding.UTF8);

            //设置SMTP服务器信息
            SmtpClient client = new SmtpClient(smtpServer);

            //设置发送认证信息
            if (smtpauthenticator)
            {
                client.UseDefaultCredentials = false;
                client.Credentials = new NetworkCredential(sendUsername, sendPassword);
            }
            else
            {
                client.UseDefaultCredentials = true;
            }

            // Same delivery and error handling as the overload with a port.
            client.DeliveryMethod = SmtpDeliveryMethod.Network;
            bool bSendOK = false;
            try
            {
                client.Send(msg);
                bSendOK = true;
            }
            catch (Exception ex)
            {
                LogHelper.Log("SendMail Error:" + ex.Message);
            }
            finally
            {
                msg.Dispose();
                client.Dispose();
            }
            return bSendOK;
        }
    }
}
