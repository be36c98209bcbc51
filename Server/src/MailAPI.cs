/*
 * Sends HTML mail over SMTP with SSL. The constructor fixes the server, port, credentials and
 * timeout. Send_Mail builds a message with the first address as To plus the remaining recipients,
 * the non-empty CC entries and an HTML body. Files are not attached: each one is uploaded through
 * WcfAPI and the returned link is appended to the body. The last built message is kept in a field
 * so Release_mail can dispose its attachments afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net.Mail;
using System.Net;

namespace Server
{
    /// <summary>
    /// Holds mail related data service calls.
    /// </summary>
    public class MailAPI
    {
        /// <summary>
        /// Replaced on every Send_Mail call, so only the most recent message is held.
        /// </summary>
        MailMessage Mail_message;
        SmtpClient Smtp_client;
        MailAddress Mail_adress_from;
        MailAddress Mail_adress_to;
        string Source_mail;
        
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="source_mail"></param> 
        /// <param name="user_name"></param>
        /// <param name="password"></param>
        /// <param name="smtp"></param>
        /// <param name="smtp_port"></param>
        public MailAPI(string source_mail, string user_name, string password, string smtp, int smtp_port)
        {
            Source_mail = source_mail;
            Smtp_client = new SmtpClient(smtp);
            // The value is in milliseconds, so this gives 30 seconds for the synchronous Send.
            Smtp_client.Timeout = 30000;
            Smtp_client.Credentials = new NetworkCredential(user_name, password);
            Smtp_client.Port = smtp_port;
            Smtp_client.EnableSsl = true;


        }

        public void Send_Mail(List<string> mail_address, string subject, string message = "", List<string> cc_address = null, List<string> attached_files = null, string font = "Ariel", string font_size = "30")
        {

            // A null list sends nothing; an empty list makes ElementAt(0) throw
            // ArgumentOutOfRangeException.
            if (mail_address != null)
            {
                Mail_adress_from = new MailAddress(Source_mail);
                Mail_adress_to = new MailAddress(mail_address.ElementAt(0));


                Mail_message = new MailMessage(Mail_adress_from, Mail_adress_to);
                // Index 0 already went into the constructor, so the loop starts at 1.
                for (int i = 1; i < mail_address.Count; i++)
                {
                    Mail_message.To.Add(mail_address.ElementAt(i));
                }
                Mail_message.Subject = subject;
                Mail_message.IsBodyHtml = true;
                if (cc_address != null)
                {
                    foreach (string mail_cc in cc_address)
                    {
                        if (!string.IsNullOrEmpty(mail_cc))
                            Mail_message.CC.Add(mail_cc);
                    }
                }

                List<Uri> uploadedLogsPath = new List<Uri>();
                WcfAPI api = new WcfAPI();

                if (attached_files != null)
                {
                    foreach (string attach in attached_files)
                    {
                        // Uploads happen before sending, so an exception from an upload leaves
                        // Send_Mail before Send runs.
                        Uri uploadedPath = api.UploadPersonalFile(attach);
                        uploadedLogsPath.Add(uploadedPath);
                    }
                }

                // CreateBody already sets mail.Body, so this assignment stores the same string
                // again.
                Mail_message.Body = this.CreateBody(Mail_message, message, font, font_size, uploadedLogsPath);
                Smtp_client.Send(Mail_message);
            }
        }

        /// <summary>
        /// Check if the string is a valid mail address e.g. it contain '@'
        /// </summary>
        /// <param name="email"></param>
        /// <returns></returns>
        public static bool Is_valid_email(string email)
        {
            // Checks only that '.' and '@' both appear somewhere, in any order; for example, "@."
            // passes. A null argument throws NullReferenceException.
            if (email.IndexOf('.') != -1 && email.IndexOf('@') != -1)
                return true;
            return false;
        }
        /// <summary>
        /// Dispose the mail resource, close the files that opend..
        /// </summary>
        public void Release_mail()
        {
            if (Mail_message != null)
                Mail_message.Attachments.Dispose();
        }

        /// <summary>
        /// The body is inserted as-is inside an italic span, so any markup in it is rendered.
        /// font_size is read as points; the default "30" becomes font-size:30pt.
        /// </summary>
        public string CreateBody(MailMessage mail, string body, string font, string font_size, List<Uri> uploadedLogs)
        {
            body = AddUriOfUpload(body, uploadedLogs);

            mail.Body = string.Format("<html lang=\"en\" xmlns=\"http://www.w3.org/1999/xhtml\">\r\n<head>\r\n       " +
               "<meta charset=\"utf-8\" />\r\n    " +
               "<title></title>\r\n</head>\r\n" +
               "<body>\r\n       <span style='font-family:\"{0}\";font-size:{1}pt ;font-style:italic;'>" +
               "{2}</span>\r\n</body>\r\n</html>",
               font, font_size, body);
            return mail.Body;
        }

        /// <summary>
        /// Each URI becomes "&lt;br&gt;&lt;a href=...&gt;", then the URI text with a line break,
        /// then "&lt;/a&gt;&lt;/b&gt;". With a null or empty list, the body is returned unchanged.
        /// </summary>
        private string AddUriOfUpload(string body, List<Uri> uploadedLogs)
        {
            var sb = new StringBuilder();
            sb.Append(body);
            if (uploadedLogs!=null)
            {          
                foreach(Uri address in uploadedLogs)
                {
                    sb.Append($"<br><a href=\"{address}\">");
                    sb.AppendLine(address.ToString());
                    sb.Append("</a></b>");
                }
              
            }
            return sb.ToString();
        }
    }
}
