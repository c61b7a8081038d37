// Stand-in for App Center Crashes (crash reporting service, not reachable here): a tracked error is
// written as one line to standard error, with the attachments the app's GetErrorAttachments
// callback gives for it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.AppCenter.Crashes
{
    public delegate IEnumerable<ErrorAttachmentLog> GetErrorAttachmentsCallback(ErrorReport report);

    public class ErrorReport
    {
        public ErrorReport(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }
    }

    public class ErrorAttachmentLog
    {
        private ErrorAttachmentLog(string fileName, string text)
        {
            FileName = fileName;
            Text = text;
        }

        public string FileName { get; }

        public string Text { get; }

        public static ErrorAttachmentLog AttachmentWithText(string text, string fileName) => new ErrorAttachmentLog(fileName, text);
    }

    public class Crashes
    {
        public static GetErrorAttachmentsCallback GetErrorAttachments { get; set; }

        public static void TrackError(Exception exception, IDictionary<string, string> properties = null)
        {
            var details = properties == null || properties.Count == 0
                ? string.Empty
                : " " + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value));
            var user = AppCenter.UserId == null ? string.Empty : $" (user {AppCenter.UserId})";
            Console.Error.WriteLine($"[Crashes] {exception?.GetType().Name}: {exception?.Message}{user}{details}");
            // Unlike App Center, which asks GetErrorAttachments only for crash reports and sends a
            // handled error's attachments only when they are passed to TrackError, this stub asks
            // the callback for every tracked error and writes each non-null attachment it gives.
            var attachments = GetErrorAttachments?.Invoke(new ErrorReport(exception));
            if (attachments != null)
                foreach (var attachment in attachments.Where(a => a != null))
                    Console.Error.WriteLine($"[Crashes]   {attachment.FileName}: {attachment.Text}");
        }
    }
}
