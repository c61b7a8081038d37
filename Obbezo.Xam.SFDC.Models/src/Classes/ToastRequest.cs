/*
 * Plain data for a toast: its kind, title, description and duration in seconds. The constructor
 * sets all four values, and each property stays settable afterwards.
 */
using System;

namespace Obbezo.Xam.SFDC.Models.Classes
{
    public class ToastRequest
    {
        public ToastRequest(ToastType type, string title, string description, int durationSeconds)
        {
            Type = type;
            Title = title;
            Description = description;
            DurationSeconds = durationSeconds;
        }

        public enum ToastType
        {
            Info,
            Success,
            Warning,
            Error
        }

        public ToastType Type { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public int DurationSeconds { get; set; }
    }
}
