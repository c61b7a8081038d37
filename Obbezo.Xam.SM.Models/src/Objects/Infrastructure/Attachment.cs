using System;
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Obbezo.Xam.SM.Models.Objects.Infrastructure
{
    /// <summary>
    /// A file attached to a case. Attachments downloaded with the case live on the server and are
    /// read through AccessPath; ones added on the device are Offline and point at a local Path
    /// until they are uploaded.
    /// </summary>
    public class Attachment
    {
        public enum LocationType
        {
            Online,
            Offline
        }

        [PrimaryKey, AutoIncrement]
        public long AttachmentID { get; set; }

        [ForeignKey(typeof(CaseModel))]
        public long SiSMCaseID { get; set; }

        public LocationType Location { get; set; }

        /// <summary>
        /// The local file of an attachment added on the device.
        /// </summary>
        public string Path { get; set; }

        private string _accessPath;
        private string _fileName;

        /// <summary>
        /// The server address of a downloaded attachment; one added on the device is shown from
        /// its local file.
        /// </summary>
        public string AccessPath
        {
            get => _accessPath ?? (IsLocal ? Path : null);
            set => _accessPath = value;
        }

        /// <summary>
        /// The name the server gave the file, or that of the local file.
        /// </summary>
        public string FileName
        {
            get => _fileName ?? (Path == null ? null : System.IO.Path.GetFileName(Path));
            set => _fileName = value;
        }

        public string FileType { get; set; }

        public string ContentType { get; set; }

        public DateTime? LastModified { get; set; }

        [Ignore, JsonIgnore]
        public bool IsImage => ContentType?.StartsWith("image", StringComparison.OrdinalIgnoreCase) ?? false;

        [Ignore, JsonIgnore]
        public bool IsLocal => Location == LocationType.Offline;
    }
}
