using System;
using System.Collections.Generic;
using System.Linq;
using FormsToolkit;
using Microsoft.AppCenter.Crashes;
using Obbezo.Xam.SFDC.Models.Interfaces;

namespace Obbezo.Xam.SFDC.Classses
{
    /// <summary>
    /// Reports an error to crash reporting and, unless asked to be quiet, tells the user with the
    /// app's alert message.
    /// </summary>
    public class ErrorHandler : IErrorHandler
    {
        public bool HandleError(Exception ex, string actionThatFailed = "", bool quietly = false)
        {
            if (ex == null)
                return false;

            // A faulted task wraps the real error; its first inner exception is what the user
            // needs to see.
            var error = ex is AggregateException aggregate ? aggregate.Flatten().InnerExceptions.FirstOrDefault() ?? ex : ex;

            try
            {
                Crashes.TrackError(error, new Dictionary<string, string> { { "Action", actionThatFailed ?? "" } });
            }
            catch (Exception)
            {
                // Reporting must never hide the error itself, so a failure to report is dropped
                // and the user is still told below.
            }

            if (!quietly)
            {
                MessagingService.Current.SendMessage("DisplayAlert", new MessagingServiceAlert
                {
                    Title = "Error",
                    Message = string.IsNullOrEmpty(actionThatFailed) ? error.Message : $"{actionThatFailed} failed: {error.Message}",
                    Cancel = "OK"
                });
            }

            return true;
        }
    }
}
