// Stand-in for the outside mail library Bingo.Infrastructure: only the member the site calls.
// It sends through System.Net.Mail with the site's mail settings (web.config, system.net/mailSettings/smtp),
// whose delivery method and pickup folder Mono's SmtpClient does not read by itself.
using System;
using System.Configuration;
using System.Diagnostics;
using System.Net.Configuration;
using System.Net.Mail;
using System.Threading;

namespace Bingo.Infrastructure.Emails
{
    public class MailServer
    {
        public static readonly MailServer Instance = new MailServer();

        public void SendWithThread(MailMessage mail)
        {
            new Thread(() =>
            {
                try
                {
                    SmtpSection settings = (SmtpSection)ConfigurationManager.GetSection("system.net/mailSettings/smtp");
                    using (SmtpClient client = new SmtpClient())
                    {
                        client.DeliveryMethod = settings.DeliveryMethod;
                        client.PickupDirectoryLocation = settings.SpecifiedPickupDirectory.PickupDirectoryLocation;
                        client.Send(mail);
                    }
                }
                catch (Exception ex)
                {
                    Trace.TraceError(ex.ToString());
                }
                finally
                {
                    mail.Dispose();
                }
            }).Start();
        }
    }
}
