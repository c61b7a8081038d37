using System;
using System.Collections.Generic;

namespace Obbezo.Xam.SM.Models.Objects.Infrastructure
{
    /// <summary>
    /// The outcome of a data download.
    /// </summary>
    public class UpdateInfo
    {
        public bool Success { get; set; }
        public IEnumerable<Exception> AttachmentFailures { get; set; }
        public string UpdateURL { get; set; }
        /// <summary>
        /// False when the server's API version asks for another app version.
        /// </summary>
        public bool ValidAppVersion { get; set; }
        public int? ServerAPIVersion { get; set; }
    }
}
