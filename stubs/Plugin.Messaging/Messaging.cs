// Stand-in for the Xam.Plugins.Messaging package (not served here): phone calls, SMS and e-mail.
// There is no phone or mail client here, yet every Can... answers true: a call, text or e-mail the
// app starts writes one line to the console saying what it would have done, with the app's value.
using System;

namespace Plugin.Messaging
{
    public static class CrossMessaging
    {
        public static IMessaging Current { get; } = new MessagingImplementation();
    }

    public interface IMessaging
    {
        IPhoneCallTask PhoneDialer { get; }
        ISmsTask SmsMessenger { get; }
        IEmailTask EmailMessenger { get; }
    }

    public interface IPhoneCallTask
    {
        bool CanMakePhoneCall { get; }
        void MakePhoneCall(string number);
    }

    public interface ISmsTask
    {
        bool CanSendSms { get; }
        void SendSms(string recipient);
    }

    public interface IEmailTask
    {
        bool CanSendEmail { get; }
        void SendEmail(string to);
    }

    internal class MessagingImplementation : IMessaging, IPhoneCallTask, ISmsTask, IEmailTask
    {
        public IPhoneCallTask PhoneDialer => this;
        public ISmsTask SmsMessenger => this;
        public IEmailTask EmailMessenger => this;

        public bool CanMakePhoneCall => true;
        public bool CanSendSms => true;
        public bool CanSendEmail => true;

        public void MakePhoneCall(string number) =>
            Console.WriteLine($"[Plugin.Messaging] no phone: would call {number}");

        public void SendSms(string recipient) =>
            Console.WriteLine($"[Plugin.Messaging] no SMS: would text {recipient}");

        public void SendEmail(string to) =>
            Console.WriteLine($"[Plugin.Messaging] no e-mail client: would write to {to}");
    }
}
