// Stand-in for Xam.Plugins.Messaging (Plugin.Messaging): only the members Welrito's MessagingHelper
// calls. There is no mail composer on this machine, so a sent mail is written to standard error.
using System;

namespace Plugin.Messaging
{
    public interface IEmailMessage
    {
        string To { get; }
        string Subject { get; }
        string Message { get; }
    }

    public interface IEmailTask
    {
        bool CanSendEmail { get; }
        void SendEmail(IEmailMessage email);
    }

    public interface IMessaging
    {
        IEmailTask EmailMessenger { get; }
    }

    public static class CrossMessaging
    {
        public static IMessaging Current { get; } = new Messaging();

        private class Messaging : IMessaging, IEmailTask
        {
            public IEmailTask EmailMessenger => this;

            /// <summary>
            /// Always true in this stub. In the plugin it reports whether the device can compose
            /// mail.
            /// </summary>
            public bool CanSendEmail => true;

            public void SendEmail(IEmailMessage email)
                => Console.Error.WriteLine($"[mail] to {email.To}: {email.Subject}{Environment.NewLine}{email.Message}");
        }
    }

    public class EmailMessageBuilder
    {
        private readonly EmailMessage message = new EmailMessage();

        public EmailMessageBuilder To(string recipient) { message.To = recipient; return this; }

        public EmailMessageBuilder Subject(string subject) { message.Subject = subject; return this; }

        public EmailMessageBuilder Body(string body) { message.Message = body; return this; }

        public IEmailMessage Build() => message;

        private class EmailMessage : IEmailMessage
        {
            public string To { get; set; }
            public string Subject { get; set; }
            public string Message { get; set; }
        }
    }
}
