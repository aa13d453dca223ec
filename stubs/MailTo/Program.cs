// Replacement for MailTo.exe, the mail sender the service starts on an event (MainThread.SendMail):
// sends the mail over SMTP with System.Net.Mail.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Mail;

namespace MailTo
{
    class Program
    {
        //<from> <frompassword> <fromport> <smtp> <smtppassword> <to> <toaccount> <toname> <body...>
        static int Main(string[] args)
        {
            List<string> a = new List<string>(args);
            int port;
            //SendMail joins the words unquoted, so an empty password leaves no word
            if (a.Count > 2 && !int.TryParse(a[2], out port) && int.TryParse(a[1], out port))
            {
                a.Insert(1, "");
            }
            if (a.Count > 5 && a[4].Contains("@") && !a[5].Contains("@"))
            {
                a.Insert(4, "");
            }
            if (a.Count < 9)
            {
                Console.Error.WriteLine("MailTo <from> <frompassword> <fromport> <smtp> <smtppassword> <to> <toaccount> <toname> <body...>");
                return 1;
            }
            string body = String.Join(" ", a.GetRange(8, a.Count - 8).ToArray());
            MailMessage mail = new MailMessage(new MailAddress(a[0]), new MailAddress(a[5], a[7].Replace("_", " ")));
            mail.Subject = body;
            mail.Body = body;
            SmtpClient client = new SmtpClient(a[3], Convert.ToInt32(a[2]));
            if (a[1] != "")
            {
                client.Credentials = new NetworkCredential(a[0], a[1]);
            }
            client.Send(mail);
            Console.WriteLine("OK");
            return 0;
        }
    }
}
