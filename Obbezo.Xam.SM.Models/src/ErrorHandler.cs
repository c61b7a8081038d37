/*
 * Reports an exception to App Center crash tracking, tagged with the current login's company, user
 * and failed action, when the device has full internet access. Otherwise it stores the exception
 * as a CapturedError in the local repository. Unless the caller asks for quiet, it then sends a
 * DisplayAlert message for the UI to show.
 */
using System;
using Autofac;
using FormsToolkit;
using Microsoft.AppCenter.Crashes;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Xamarin.Essentials;

namespace Obbezo.Xam.SM.Models
{
    /// <summary>
    /// Reports errors: sent to crash reporting while online, otherwise kept as a CapturedError
    /// until the network comes back; and, unless asked to stay quiet, shown to the user.
    /// </summary>
    public class ErrorHandler : IErrorHandler
    {
        private ILocalRepository LocalRepo { get; }

        public ErrorHandler(ILocalRepository repo)
        {
            LocalRepo = repo;
        }

        /// <summary>
        /// Returns false only for a null exception. Every other call tracks or stores the error and
        /// returns true, whether or not an alert was shown.
        /// </summary>
        public bool HandleError(Exception ex, string actionThatFailed = "", bool quietly = false)
        {
            if (ex == null)
                return false;

            var login = SMAppContext.Instance.CurrentUserLogin;
            // With no login, both tags become empty strings rather than null, so neither the
            // tracking dictionary nor the stored record holds a null value.
            var company = login?.CompanyID.ToString() ?? "";
            var user = login?.Username ?? "";

            // Only NetworkAccess.Internet sends the error at once; constrained, local-only or
            // unknown access all fall through to local storage.
            if (Connectivity.NetworkAccess == NetworkAccess.Internet)
            {
                Crashes.TrackError(ex, new System.Collections.Generic.Dictionary<string, string> { { "Company", company }, { "User", user }, { "Action", actionThatFailed ?? "" } });
            }
            else
            {
                LocalRepo.Insert(new CapturedError
                {
                    Exception = ex,
                    Company = company,
                    User = user,
                    Action = actionThatFailed ?? "",
                    Time = DateTime.Now
                }, true);
            }

            if (!quietly)
            {
                // An AggregateException wrapping exactly one inner exception shows that inner
                // exception's message. With zero or several inner exceptions, the aggregate's own
                // message is shown.
                var error = ex is AggregateException aggregate && aggregate.InnerExceptions.Count == 1 ? aggregate.InnerExceptions[0] : ex;
                MessagingService.Current.SendMessage(CommonMessageKeys.DisplayAlert, new MessagingServiceAlert
                {
                    Title = string.IsNullOrEmpty(actionThatFailed) ? "Error" : actionThatFailed,
                    Message = error.Message,
                    Cancel = "OK"
                });
            }

            return true;
        }
    }
}
