/*
 * An operation on a works order as exchanged with the server in short JSON keys, together with
 * read-only properties that turn its progress figures into display text and colours. The colour
 * properties look up named resources in Application.Current.Resources, so they need a running
 * Xamarin.Forms application whose resources define those keys. Properties marked JsonIgnore hold
 * computed values or view state, such as machine choice and layout height, and never travel in
 * JSON. OperationNote holds the notes attached to an operation, and NoteSummary reduces each note
 * to its first line.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Newtonsoft.Json;
using Obbezo.Xam.SFDC.Models.Objects.Machines;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Models
{
    public class Operation
    {

        [JsonProperty("opid")]
        public long SiOperationID { get; set; }

        [JsonProperty("woid")]
        public long SiWorksOrderID { get; set; }

        [JsonProperty("wolid")]
        public long SiWorksOrderLineID { get; set; }

        [JsonProperty("won")]
        public string WONumber { get; set; }

        [JsonProperty("woname")]
        public string WOName { get; set; }

        /// <summary>
        /// The ID of an In Progress activity
        /// This will be zero of there isn't one
        /// </summary>
        [JsonProperty("caid")]
        public long CurrentActivityID { get; set; }

        [JsonProperty("ctid")]
        public long CurrentTransactionID { get; set; }

        [JsonProperty("id")]
        public string ID { get; set; }

        [JsonProperty("n")]
        public string Name { get; set; }

        [JsonProperty("st")]
        public string ObbezoTeam { get; set; }

        [JsonProperty("ref")]
        public string Reference { get; set; }

        [JsonProperty("ot")]
        public string OperationType { get; set; }

        [JsonProperty("d")]
        public string Description { get; set; }

        [JsonProperty("opp")]
        public string OperationPhase { get; set; }

        [JsonProperty("tq")]
        public decimal TotalQuantity { get; set; }

        [JsonProperty("qc")]
        public decimal QuantityComplete { get; set; }

        [JsonProperty("pc")]
        public decimal? PercentageComplete { get; set; }

        [JsonProperty("opd")]
        public DateTime? OperationDate { get; set; }

        [JsonProperty("dd")]
        public DateTime? DueDate { get; set; }

        [JsonProperty("sn")]
        public int? SequenceNo { get; set; }

        [JsonProperty("cmp")]
        public bool? Completed { get; set; }

        [JsonProperty("et")]
        public TimeSpan EstimatedTime { get; set; }

        [JsonProperty("at")]
        public TimeSpan ActualTime { get; set; }

        [JsonProperty("woocp")]
        public double OperationsCompletePercent { get; set; }

        [JsonProperty("wohcp")]
        public double HoursCompletePercent { get; set; }

        /// <summary>
        /// This and the other string counts start as empty strings rather than null when the JSON
        /// omits their keys.
        /// </summary>
        [JsonProperty("woocc")]
        public string OperationsCompletedCount { get; set; } = String.Empty;

        [JsonProperty("wohcc")]
        public string HoursCompletedCount { get; set; } = String.Empty;

        [JsonProperty("rw")]
        public bool Rework { get; set; }

        [JsonProperty("qtc")]
        public string QtyToComplete { get; set; } = String.Empty;

        [JsonProperty("smid")]
        public long ObbezoMachineID { get; set; }

        [JsonProperty("mr")]
        public string MachineReference { get; set; }

        [JsonProperty("com")]
        public string Comment { get; set; }

        [JsonProperty("on")]
        public List<OperationNote> OperationNotes { get; set; } = new List<OperationNote>();

        [JsonIgnore]
        public bool IsSelected { get; set; }

        /// <summary>
        /// Infinite values, positive or negative, are shown as 0; NaN is not caught and passes
        /// through unchanged.
        /// </summary>
        [JsonIgnore]
        public double HoursPercent
        {
            get
            {
                if (Double.IsInfinity(HoursCompletePercent))
                {
                    return 0;
                }
                else
                {
                    return HoursCompletePercent;
                }
            }
        }

        [JsonIgnore]
        public string OperationDetails
        {
            get
            {
                return $"{this.ObbezoTeam} - {this.Reference} - {this.Name}";
            }
        }

        /// <summary>
        /// Uses the raw HoursCompletePercent, so 100 stays green, 100.5 turns red, and positive
        /// infinity also turns red even though HoursPercent shows 0.
        /// </summary>
        [JsonIgnore]
        public object HoursPercentBG
        {
            get
            {
                if (HoursCompletePercent > 100)
                {
                    return Application.Current.Resources["ObbezoRed"];
                }

                return Application.Current.Resources["ObbezoGreen"];
            }
        }

        /// <summary>
        /// Completion is tested first: with TotalQuantity 10, a QuantityComplete of 10 gives green,
        /// 4 gives blue, and 0 gives blue only when HoursCompletePercent is above 0, otherwise
        /// grey; a TotalQuantity of 0 is always green.
        /// </summary>
        [JsonIgnore]
        public object OperationStatusBG
        {
            get
            {
                if (QuantityComplete >= TotalQuantity)
                {
                    return Application.Current.Resources["ObbezoGreen"];
                }
                else if (QuantityComplete > 0 || HoursCompletePercent > 0)
                {
                    return Application.Current.Resources["ObbezoBlue"];
                }

                return Application.Current.Resources["ObbezoGrey"];
            }
        }

        /// <summary>
        /// Green from 100 upward, blue below that, including any negative value.
        /// </summary>
        [JsonIgnore]
        public object QuantityPercentageBG
        {
            get
            {
                if (OperationsCompletePercent >= 100)
                {
                    return Application.Current.Resources["ObbezoGreen"];
                }

                return Application.Current.Resources["ObbezoBlue"];
            }
        }

        /// <summary>
        /// A null DueDate makes the lifted comparison false, so an operation without a due date is
        /// grey; dates are compared with local DateTime.Now, including the time of day.
        /// </summary>
        [JsonIgnore]
        public object DateBG
        {
            get
            {
                if (DueDate < DateTime.Now)
                {
                    return Application.Current.Resources["ObbezoRed"];
                }

                return Application.Current.Resources["ObbezoGrey"];
            }
        }

        /// <summary>
        /// This and the next two properties use the same case-sensitive prefix rule, so "Machine
        /// Setup" counts as a machine but "machine" does not, and any other type gives null.
        /// </summary>
        [JsonIgnore]
        public object OperationTypeBorderColour
        {
            get
            {
                if (OperationType == null) return null;
                if (OperationType.StartsWith("Machine"))
                {
                    return Application.Current.Resources["ObbezoBlue"];
                }
                else if (OperationType.StartsWith("Labour"))
                {
                    return Application.Current.Resources["ObbezoYellow"];
                }

                return null;
            }
        }

        [JsonIgnore]
        public object OperationTypeBG
        {
            get
            {
                if (OperationType == null) return null;
                if (OperationType.StartsWith("Machine"))
                {
                    return Application.Current.Resources["ObbezoPaleBlue"];
                }
                else if (OperationType.StartsWith("Labour"))
                {
                    return Application.Current.Resources["ObbezoPaleYellow"];
                }
                return null;
            }
        }

        [JsonIgnore]
        public object TrackColourBG
        {
            get
            {
                if (OperationType == null) return null;
                if (OperationType.StartsWith("Machine"))
                {
                    return Application.Current.Resources["ObbezoTrackingBlue"];
                }
                else if (OperationType.StartsWith("Labour"))
                {
                    return Application.Current.Resources["ObbezoTrackingYellow"];
                }
                return null;
            }
        }

        /// <summary>
        /// These view-state members are set by the client and excluded from JSON.
        /// </summary>
        [JsonIgnore]
        public ObservableCollection<ObbezoMachine> Machines { get; set; }

        [JsonIgnore]
        public ObbezoMachine SelectedMachine { get; set; }

        [JsonIgnore]
        public bool UseMachineGroup { get; set; }

        [JsonIgnore]
        public string MachineGroupCheckText { get; set; }

        [JsonIgnore]
        public double OperationMachineStackHeight { get; set; }
    }

    /// <summary>
    /// A note on an operation; its members have no JsonProperty attributes, so they keep their own
    /// names in JSON unless the serializer settings rename them.
    /// </summary>
    public class OperationNote
    {
        public string Title { get; set; }
        public string Note { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
        public long OperationID { get; set; }

        /// <summary>
        /// Filled in by the client for display and never serialized.
        /// </summary>
        [JsonIgnore]
        public string CreatedDateStr { get; set; }

        /// <summary>
        /// Returns only the first line: "Fix jig\r\nDetails" gives "Fix jig", while a null or empty
        /// Note gives null, because ReadLine on an empty reader returns null.
        /// </summary>
        [JsonIgnore]
        public string NoteSummary
        {
            get
            {
                using (var reader = new StringReader(Note ?? String.Empty))
                {
                    return reader.ReadLine();
                }
            }
        }
    }
}
