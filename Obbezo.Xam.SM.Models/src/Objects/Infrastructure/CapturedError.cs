using System;
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Obbezo.Xam.SM.Models.Objects.Infrastructure
{
    /// <summary>
    /// An error caught while the device had no internet access, kept until it can be reported.
    /// </summary>
    public class CapturedError
    {
        [PrimaryKey, AutoIncrement]
        public long CapturedErrorID { get; set; }

        [TextBlob("ExceptionBlobbed")]
        public Exception Exception { get; set; }

        [JsonIgnore]
        public string ExceptionBlobbed { get; set; }

        public string Company { get; set; }

        public string User { get; set; }

        public string Action { get; set; }

        public DateTime Time { get; set; }
    }
}
