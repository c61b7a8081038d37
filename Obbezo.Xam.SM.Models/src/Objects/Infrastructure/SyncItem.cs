using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using SQLite;
using SQLiteNetExtensions.Attributes;

namespace Obbezo.Xam.SM.Models.Objects.Infrastructure
{
    /// <summary>
    /// A change made on the device and queued for the server: UploadChanges sends each item to
    /// Target with its Parameters in the query string and BodyObject as the body, oldest first,
    /// and deletes it once the server has accepted it. Parameters and BodyObject are kept as JSON
    /// text blobs, so they are read back only with children.
    /// </summary>
    public class SyncItem
    {
        /// <summary>
        /// What the queued change is; stored by number, so members keep their values.
        /// </summary>
        public enum SyncType
        {
            Upload = 0,
            EquipmentQuestions = 1,
            ArrivalSignature = 2,
            DepartureSignature = 3,
            TimeBooking = 4,
            StockTransferReceived = 5,
            AddUpdateTrackingNote = 6,
            WorkLog = 7,
            UseStock = 8,
            AllocatedItemUsed = 9,
            AllocatedItemLeftOnCar = 10,
            AppointmentQuestionResponse = 11,
            SubmitAdHocCaseInfo = 12,
            AddEquipmentToCase = 13,
            RemoveEquipmentFromCase = 14,
            FoundStock = 15,
            AllocateStockToCase = 16
        }

        /// <summary>
        /// Queued items are always posted; both spellings are used by the callers.
        /// </summary>
        public enum HttpMethod
        {
            GET = 0,
            POST = 1,
            PUT = 2,
            DELETE = 3,
            Get = GET,
            Post = POST,
            Put = PUT,
            Delete = DELETE
        }

        [PrimaryKey, AutoIncrement]
        public long SyncItemID { get; set; }

        /// <summary>
        /// The endpoint below the web API's base address.
        /// </summary>
        public string Target { get; set; }

        /// <summary>
        /// The ID of the local record the change belongs to, read with Type.
        /// </summary>
        public long ForeignID { get; set; }

        public string Description { get; set; }

        public SyncType Type { get; set; }

        /// <summary>
        /// When the change was first queued; items are sent in this order.
        /// </summary>
        public DateTime Time { get; set; }

        public HttpMethod Method { get; set; }

        [TextBlob("ParametersBlobbed")]
        public Dictionary<string, string> Parameters { get; set; }

        [JsonIgnore]
        public string ParametersBlobbed { get; set; }

        [TextBlob("BodyObjectBlobbed")]
        public object BodyObject { get; set; }

        [JsonIgnore]
        public string BodyObjectBlobbed { get; set; }
    }
}
