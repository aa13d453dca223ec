// Replacement for MailTo.exe, the mail sender the service starts on an event (MainThread.SendMail):
// sends the mail over SMTP with System.Net.Mail.
using System;
using System.Net;
using System.Net.Mail;

namespace MailTo
{
    class Program
    {
        //<from> <frompassword> <fromport> <smtp> <smtppassword> <to> <toaccount> <toname> <body...>
        static int Main(string[] args)
        {
            if (args.Length < 9)
            {
                Console.Error.WriteLine("MailTo <from> <frompassword> <fromport> <smtp> <smtppassword> <to> <toaccount> <toname> <body...>");
                return 1;
            }
            string body = String.Join(" ", args, 8, args.Length - 8);
            MailMessage mail = new MailMessage(new MailAddress(args[0]), new MailAddress(args[5], args[7].Replace("_", " ")));
            mail.Subject = body;
            mail.Body = body;
            SmtpClient client = new SmtpClient(args[3], Convert.ToInt32(args[2]));
            client.Credentials = new NetworkCredential(args[0], args[1]);
            client.Send(mail);
            Console.WriteLine("OK");
            return 0;
        }
    }
}
