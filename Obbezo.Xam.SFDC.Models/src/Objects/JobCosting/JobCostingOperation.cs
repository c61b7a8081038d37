/*
 * Models one job-costing operation as a bindable object. Each JSON-mapped property is backed by a
 * private field, and its setter returns early when the value is equal. Otherwise it stores the
 * value, raises PropertyChanged for any computed property that reads it, and then raises it for
 * itself. The computed properties are JSON-ignored and build display values: a summary label, an
 * hours percentage with infinities replaced, and colour resources chosen from
 * Application.Current.Resources by thresholds on quantities, percentages and the due date. The
 * colour getters need a running Xamarin.Forms Application whose resources hold the ObbezoRed,
 * ObbezoGreen, ObbezoBlue and ObbezoGrey keys. A new computed property must have its name raised
 * from every setter it reads.
 */
using System;
using MvvmHelpers;
using Xamarin.Essentials;
using Xamarin.Forms;
using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Models.Objects.JobCosting
{
    /// <summary>
    /// BaseViewModel supplies OnPropertyChanged. Called with no argument, it uses the calling
    /// property's name, so each setter below reports itself after any dependents.
    /// </summary>
    public class JobCostingOperation : BaseViewModel
    {
        /// <summary>
        /// The backing fields match their properties only loosely (woid backs SiOperationID, code
        /// backs ID, siconteam backs ObbezoTeam, transdate backs OperationDate), so the getters and
        /// setters are the only reliable mapping.
        /// </summary>
        long woid;
        long jobid;
        long jobphaseid;
        long jobstageid;
        long jobactivityid;
        long currentactivityid;
        long currenttransid;
        string code;
        string name;
        string siconteam;
        string reference;
        string operationtype;
        string description;
        string operationphase;
        decimal totalqty;
        decimal qtycomplete;
        decimal? percentcomplete;
        DateTime? transdate;
        DateTime? duedate;
        int? seqno;
        bool? completed;
        TimeSpan estimatedtime;
        TimeSpan actualtime;
        /// <summary>
        /// percentcompletequantity backs OperationsCompletePercent and percentcompletehours backs
        /// HoursCompletePercent.
        /// </summary>
        double percentcompletequantity;
        double percentcompletehours;
        /// <summary>
        /// These three start as empty strings rather than null, unlike the other string fields, so
        /// they read as empty text before JSON fills them.
        /// </summary>
        string operationsCompletedCount = string.Empty;
        string hoursCompletedCount = string.Empty;
        string qtyToComplete = string.Empty;
        bool isactive;
        DateTime starttime;
        long costRateID;
        long defaultHeaderID;

        /// <summary>
        /// Each JsonProperty key is the short wire name. Renaming the C# property leaves the JSON
        /// unchanged, but changing a key stops existing payloads from filling the property.
        /// </summary>
        [JsonProperty("opid")]
        public long SiOperationID
        {
            get { return woid; }
            set
            {
                // The equality guard stops a repeated assignment of the same value from raising
                // PropertyChanged again.
                if (woid == value)
                    return;

                woid = value;
                OnPropertyChanged();
            }
        }

        [JsonProperty("jid")]
        public long SiJcJobID
        {
            get { return jobid; }
            set
            {
                if (jobid == value)
                    return;

                jobid = value;
                OnPropertyChanged();
            }
        }

        [JsonProperty("jpid")]
        public long SiJobPhaseID
        {
            get { return jobphaseid; }
            set
            {
                if (jobphaseid == value)
                    return;

                jobphaseid = value;
                OnPropertyChanged();
            }
        }

        [JsonProperty("jsid")]
        public long SiJobStageID
        {
            get { return jobstageid; }
            set
            {
                if (jobstageid == value)
                    return;

                jobstageid = value;
                OnPropertyChanged();
            }
        }

        [JsonProperty("jaid")]
        public long SiJobActivityID
        {
            get { return jobactivityid; }
            set
            {
                if (jobactivityid == value)
                    return;

                jobactivityid = value;
                OnPropertyChanged();
            }
        }

        [JsonProperty("caid")]
        public long CurrentActivityID
        {
            get { return currentactivityid; }
            set
            {
                if (currentactivityid == value)
                    return;

                currentactivityid = value;
                OnPropertyChanged();
            }
        }

        [JsonProperty("ctid")]
        public long CurrentTransactionID
        {
            get { return currenttransid; }
            set
            {
                if (currenttransid == value)
                    return;

                currenttransid = value;
                OnPropertyChanged();
            }
        }

        [JsonProperty("id")]
        public string ID
        {
            get { return code; }
            set
            {
                // Ordinal comparison means a change in letter case alone counts as a new value and
                // raises the event.
                if (string.Equals(code, value, StringComparison.Ordinal))
                    return;

                code = value;
                OnPropertyChanged();
            }
        }

        [JsonProperty("n")]
        public string Name
        {
            get { return name; }
            set
            {
                if (string.Equals(name, value, StringComparison.Ordinal))
                    return;

                name = value;
                // OperationDetails joins ObbezoTeam, Reference and Name, so each of those three
                // setters must raise it.
                OnPropertyChanged("OperationDetails");
                OnPropertyChanged();
            }
        }

        [JsonProperty("st")]
        public string ObbezoTeam
        {
            get { return siconteam; }
            set
            {
                if (string.Equals(siconteam, value, StringComparison.Ordinal))
                    return;

                siconteam = value;
                OnPropertyChanged("OperationDetails");
                OnPropertyChanged();
            }
        }

        [JsonProperty("ref")]
        public string Reference
        {
            get { return reference; }
            set
            {
                if (string.Equals(reference, value, StringComparison.Ordinal))
                    return;

                reference = value;
                OnPropertyChanged("OperationDetails");
                OnPropertyChanged();
            }
        }

        [JsonProperty("ot")]
        public string OperationType
        {
            get { return operationtype; }
            set
            {
                if (string.Equals(operationtype, value, StringComparison.Ordinal))
                    return;

                operationtype = value;
                OnPropertyChanged();
            }
        }

        [JsonProperty("d")]
        public string Description
        {
            get { return description; }
            set
            {
                if (string.Equals(description, value, StringComparison.Ordinal))
                    return;

                description = value;
                OnPropertyChanged();
            }
        }

        [JsonProperty("opp")]
        public string OperationPhase
        {
            get { return operationphase; }
            set
            {
                if (string.Equals(operationphase, value, StringComparison.Ordinal))
                    return;

                operationphase = value;
                OnPropertyChanged();
            }
        }

        [JsonProperty("tq")]
        public decimal TotalQuantity
        {
            get { return totalqty; }
            set
            {
                if (decimal.Equals(totalqty, value))
                    return;

                totalqty = value;
                // OperationStatusBG compares QuantityComplete with TotalQuantity, so both quantity
                // setters raise it.
                OnPropertyChanged("OperationStatusBG");
                OnPropertyChanged();
            }
        }

        [JsonProperty("qc")]
        public decimal QuantityComplete
        {
            get { return qtycomplete; }
            set
            {
                if (decimal.Equals(qtycomplete, value))
                    return;

                qtycomplete = value;
                OnPropertyChanged("OperationStatusBG");
                OnPropertyChanged();
            }
        }

        [JsonProperty("pc")]
        public decimal? PercentageComplete
        {
            get { return percentcomplete; }
            set
            {
                // Nullable.Equals treats two nulls as equal and treats null against any value as a
                // change. It reads through the getter, which returns the same field.
                if (Nullable.Equals(PercentageComplete, value))
                    return;

                percentcomplete = value;
                OnPropertyChanged();
            }
        }

        [JsonProperty("opd")]
        public DateTime? OperationDate
        {
            get { return transdate; }
            set
            {
                if (Nullable.Equals(OperationDate, value))
                    return;

                transdate = value;
                OnPropertyChanged();
            }
        }

        [JsonProperty("dd")]
        public DateTime? DueDate
        {
            get { return duedate; }
            set
            {
                if (Nullable.Equals(DueDate, value))
                    return;

                duedate = value;
                // DateBG depends only on DueDate, so this is the only date setter that also raises
                // a dependent.
                OnPropertyChanged("DateBG");
                OnPropertyChanged();
            }
        }

        [JsonProperty("sn")]
        public int? SequenceNo
        {
            get { return seqno; }
            set
            {
                if (Nullable.Equals(SequenceNo, value))
                    return;

                seqno = value;
                OnPropertyChanged();
            }
        }

        [JsonProperty("cmp")]
        public bool? Completed
        {
            get { return completed; }
            set
            {
                if (Nullable.Equals(Completed, value))
                    return;

                completed = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// EstimatedTime and ActualTime are only stored here, and HoursCompletePercent is not
        /// recomputed when they change.
        /// </summary>
        [JsonProperty("et")]
        public TimeSpan EstimatedTime
        {
            get { return estimatedtime; }
            set
            {
                if (TimeSpan.Equals(estimatedtime, value))
                    return;

                estimatedtime = value;
                OnPropertyChanged();
            }
        }

        [JsonProperty("at")]
        public TimeSpan ActualTime
        {
            get { return actualtime; }
            set
            {
                if (TimeSpan.Equals(actualtime, value))
                    return;

                actualtime = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// OperationsCompletePercent and HoursCompletePercent arrive already computed in the JSON,
        /// and nothing in this class derives them from quantities or times.
        /// </summary>
        [JsonProperty("woocp")]
        public double OperationsCompletePercent
        {
            get { return percentcompletequantity; }
            set
            {
                // Plain == on doubles: NaN never equals itself, so assigning NaN raises the events
                // every time, even when NaN is already stored.
                if (percentcompletequantity == value)
                    return;

                percentcompletequantity = value;
                OnPropertyChanged("QuantityPercentageBG");
                OnPropertyChanged();
            }
        }

        [JsonProperty("wohcp")]
        public double HoursCompletePercent
        {
            get { return percentcompletehours; }
            set
            {
                if (percentcompletehours == value)
                    return;

                percentcompletehours = value;
                // HoursPercent, HoursPercentBG and OperationStatusBG all read
                // HoursCompletePercent, and each must be raised here or bound views keep the old
                // percentage or colour.
                OnPropertyChanged("HoursPercent");
                OnPropertyChanged("HoursPercentBG");
                OnPropertyChanged("OperationStatusBG");
                OnPropertyChanged();
            }
        }

        [JsonProperty("woocc")]
        public string OperationsCompletedCount
        {
            get { return operationsCompletedCount; }
            set
            {
                if (string.Equals(operationsCompletedCount, value, StringComparison.Ordinal))
                    return;

                operationsCompletedCount = value;
                OnPropertyChanged();
            }
        }

        [JsonProperty("wohcc")]
        public string HoursCompletedCount
        {
            get { return hoursCompletedCount; }
            set
            {
                if (string.Equals(hoursCompletedCount, value, StringComparison.Ordinal))
                    return;

                hoursCompletedCount = value;
                OnPropertyChanged();
            }
        }

        [JsonProperty("qtc")]
        public string QtyToComplete
        {
            get { return qtyToComplete; }
            set
            {
                if (string.Equals(qtyToComplete, value, StringComparison.Ordinal))
                    return;

                qtyToComplete = value;
                OnPropertyChanged();
            }
        }

        [JsonProperty("ia")]
        public bool IsActive
        {
            get { return isactive; }
            set
            {
                if (isactive == value)
                    return;

                isactive = value;
                OnPropertyChanged();
            }
        }

        [JsonProperty("stime")]
        public DateTime StartTime
        {
            get { return starttime; }
            set
            {
                // DateTime.Equals compares ticks and ignores Kind, so the same clock time assigned
                // again with a different Kind counts as unchanged and raises nothing.
                if (DateTime.Equals(starttime, value))
                    return;

                starttime = value;
                OnPropertyChanged();
            }
        }

        [JsonProperty("r")]
        public long CostRateID
        {
            get { return costRateID; }
            set
            {
                if (costRateID == value)
                    return;

                costRateID = value;
                OnPropertyChanged();
            }
        }

        [JsonProperty("opdhid")]
        public long SiDefaultHeaderID
        {
            get { return defaultHeaderID; }
            set
            {
                if (defaultHeaderID == value)
                    return;

                defaultHeaderID = value;
                OnPropertyChanged();
            }
        }

        [JsonIgnore]
        public double HoursPercent
        {
            get
            {
                // Positive or negative infinity shows as 0. NaN is not caught here and passes
                // through unchanged.
                if (Double.IsInfinity(HoursCompletePercent))
                {
                    return 0;
                }
                return HoursCompletePercent;
            }
        }
        [JsonIgnore]
        public string OperationDetails
        {
            // String.Format renders a null argument as empty, so team "A", a null reference and
            // name "X" give "A -  - X".
            get { return String.Format("{0} - {1} - {2}", ObbezoTeam, Reference, Name); }
        }
        [JsonIgnore]
        public object HoursPercentBG
        {
            get
            {
                // Only values strictly above 100 turn red: 100 stays green, infinity is red, and
                // NaN compares false and so shows green.
                if (HoursCompletePercent > 100)
                    return Application.Current.Resources["ObbezoRed"];
                else
                    return Application.Current.Resources["ObbezoGreen"];
            }
        }
        [JsonIgnore]
        public object OperationStatusBG
        {
            get
            {
                // The first matching test wins. With the defaults TotalQuantity 0 and
                // QuantityComplete 0, the operation is green even though nothing is done. With
                // TotalQuantity 10, QuantityComplete 0 and HoursCompletePercent 5, it falls
                // through to blue.
                if (QuantityComplete >= TotalQuantity)
                    return Application.Current.Resources["ObbezoGreen"];
                else if ((QuantityComplete > 0) || (HoursCompletePercent > 0))
                    return Application.Current.Resources["ObbezoBlue"];
                else
                    return Application.Current.Resources["ObbezoGrey"];
            }
        }
        [JsonIgnore]
        public object QuantityPercentageBG
        {
            get
            {
                // There is no grey case here: 0 percent is blue, and 100 or more is green.
                if (OperationsCompletePercent >= 100)
                    return Application.Current.Resources["ObbezoGreen"];
                else
                    return Application.Current.Resources["ObbezoBlue"];
            }
        }
        [JsonIgnore]
        public object DateBG
        {
            get
            {
                // With DueDate null, the lifted comparison is false, so a missing due date shows
                // grey, not red.
                if (DueDate < DateTime.Now)
                    return Application.Current.Resources["ObbezoRed"];
                else
                    return Application.Current.Resources["ObbezoGrey"];
            }
        }
    }
}
