/*
 * Builds and hands off an email through the Plugin.Messaging email messenger, with the work posted
 * to the Xamarin.Forms main thread.
 */
using Plugin.Messaging;

using Xamarin.Forms;

namespace Welrito.LiveFeedback.Lib.Helper
{
    public class MessagingHelper
        
    {
        public void SendMail(string recipientAdress, string subject, string body)
        {
            // SendMail returns before the mail is built, because the work only runs once the main
            // thread picks it up.
            Device.BeginInvokeOnMainThread(() =>
                                   {
                                       var emailMessenger = CrossMessaging.Current.EmailMessenger;

                                       // If the device cannot send email, the message is dropped
                                       // and the caller is not told.
                                       if (emailMessenger.CanSendEmail)
                                       {
                                           var builder = new EmailMessageBuilder();

                                           var message = builder.To(recipientAdress).Subject(subject).Body(body).Build();

                                           emailMessenger.SendEmail(message);
                                       }
                                   }
            );
        }
    }
}
