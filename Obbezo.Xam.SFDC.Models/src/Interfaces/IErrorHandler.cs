/*
 * Handles an exception, with an optional failed-action label and quiet flag, and returns a bool.
 */
using System;

namespace Obbezo.Xam.SFDC.Models.Interfaces
{
    public interface IErrorHandler
    {
        bool HandleError(Exception ex, string actionThatFailed = "", bool quietly = false);
    }
}
