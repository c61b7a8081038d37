/*
 * Bindable model of a job-costing sub-operation: Json.NET fills it through short keys, and views
 * bind both to stored values and to computed display properties. Each setter stores only a changed
 * value and raises OnPropertyChanged for itself, after first raising every computed property that
 * reads it, so bound colors and text refresh together. Computed properties keep no state; they are
 * rebuilt from the stored fields on each read. Adding a computed property means raising its name
 * from every setter it reads. The color getters look up resources on Application.Current, so they
 * need a running Forms application.
 */
using System;
using MvvmHelpers;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Models.Objects.JobCosting
{
    /// <summary>
    /// BaseViewModel from MvvmHelpers supplies OnPropertyChanged and the PropertyChanged event that
    /// bindings subscribe to.
    /// </summary>
    public class JobCostingSubOperation : BaseViewModel
    {
        long _siOperationID;
        /// <summary>
        /// Json.NET maps the short key, not the property name; the same letters can mean different
        /// fields in other classes, so check keys per class.
        /// </summary>
        [JsonProperty("opid")]
        public long SiOperationID
        {
            get
            {
                return _siOperationID;
            }
            set
            {
                if (_siOperationID == value)
                    return;
                _siOperationID = value;
                OnPropertyChanged();
            }
        }

        long _siJcJobID;
        /// <summary>
        /// The keys "jid", "jpid", "jsid" and "jaid" are the same ones JobCostingOperationHeader
        /// uses for its job, phase, stage and activity IDs.
        /// </summary>
        [JsonProperty("jid")]
        public long SiJcJobID
        {
            get
            {
                return _siJcJobID;
            }
            set
            {
                if (_siJcJobID == value)
                    return;
                _siJcJobID = value;
                OnPropertyChanged();
            }
        }

        long _siJobPhaseID;
        [JsonProperty("jpid")]
        public long SiJobPhaseID
        {
            get
            {
                return _siJobPhaseID;
            }
            set
            {
                if (_siJobPhaseID == value)
                    return;
                _siJobPhaseID = value;
                OnPropertyChanged();
            }
        }

        long _siJobStageID;
        [JsonProperty("jsid")]
        public long SiJobStageID
        {
            get
            {
                return _siJobStageID;
            }
            set
            {
                if (_siJobStageID == value)
                    return;
                _siJobStageID = value;
                OnPropertyChanged();
            }
        }

        long _siJobActivityID;
        [JsonProperty("jaid")]
        public long SiJobActivityID
        {
            get
            {
                return _siJobActivityID;
            }
            set
            {
                if (_siJobActivityID == value)
                    return;
                _siJobActivityID = value;
                OnPropertyChanged();
            }
        }

        long _currentActivityID;
        [JsonProperty("caid")]
        public long CurrentActivityID
        {
            get
            {
                return _currentActivityID;
            }
            set
            {
                if (_currentActivityID == value)
                    return;
                _currentActivityID = value;
                OnPropertyChanged();
            }
        }

        long _currentTransactionID;
        [JsonProperty("ctid")]
        public long CurrentTransactionID
        {
            get
            {
                return _currentTransactionID;
            }
            set
            {
                if (_currentTransactionID == value)
                    return;
                _currentTransactionID = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// ID is a string, separate from the numeric SiOperationID and the other long identifiers.
        /// </summary>
        string _iD;
        [JsonProperty("id")]
        public string ID
        {
            get
            {
                return _iD;
            }
            set
            {
                if (string.Equals(_iD, value))
                    return;
                _iD = value;
                OnPropertyChanged();
            }
        }

        string _name;
        [JsonProperty("n")]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (string.Equals(_name, value))
                    return;
                _name = value;
                // OperationDetails is built from Name, ObbezoTeam and Reference, so each of
                // these setters raises it.
                OnPropertyChanged("OperationDetails");
                OnPropertyChanged();
            }
        }

        string _obbezoTeam;
        /// <summary>
        /// The key "st" maps to ObbezoTeam here, not to a status.
        /// </summary>
        [JsonProperty("st")]
        public string ObbezoTeam
        {
            get
            {
                return _obbezoTeam;
            }
            set
            {
                if (string.Equals(_obbezoTeam, value))
                    return;
                _obbezoTeam = value;
                OnPropertyChanged("OperationDetails");
                OnPropertyChanged();
            }
        }

        string _reference;
        [JsonProperty("ref")]
        public string Reference
        {
            get
            {
                return _reference;
            }
            set
            {
                if (string.Equals(_reference, value))
                    return;
                _reference = value;
                OnPropertyChanged("OperationDetails");
                OnPropertyChanged();
            }
        }

        string _operationType;
        [JsonProperty("ot")]
        public string OperationType
        {
            get
            {
                return _operationType;
            }
            set
            {
                if (string.Equals(_operationType, value))
                    return;
                _operationType = value;
                OnPropertyChanged();
            }
        }
        string _description;
        [JsonProperty("d")]
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                if (string.Equals(_description, value))
                    return;
                _description = value;
                OnPropertyChanged();
            }
        }

        string _operationPhase;
        [JsonProperty("opp")]
        public string OperationPhase
        {
            get
            {
                return _operationPhase;
            }
            set
            {
                if (string.Equals(_operationPhase, value))
                    return;
                _operationPhase = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Both quantities are decimal, so the comparisons in OperationStatusBG are exact, without
        /// floating-point rounding.
        /// </summary>
        decimal _totalQuantity;
        [JsonProperty("tq")]
        public decimal TotalQuantity
        {
            get
            {
                return _totalQuantity;
            }
            set
            {
                // Decimal equality ignores scale: 5m and 5.00m are equal, so replacing one with
                // the other raises nothing.
                if (Decimal.Equals(_totalQuantity, value))
                    return;
                _totalQuantity = value;
                // OperationStatusBG compares QuantityComplete with TotalQuantity, so a change to
                // either can flip it between green, blue and grey.
                OnPropertyChanged("OperationStatusBG");
                OnPropertyChanged();
            }
        }

        decimal _quantityComplete;
        [JsonProperty("qc")]
        public decimal QuantityComplete
        {
            get
            {
                return _quantityComplete;
            }
            set
            {
                if (Decimal.Equals(_quantityComplete, value))
                    return;
                _quantityComplete = value;
                OnPropertyChanged("OperationStatusBG");
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Stored as delivered; no computed property here reads it, and it is not derived from the
        /// quantities.
        /// </summary>
        decimal? _percentageComplete;
        [JsonProperty("pc")]
        public decimal? PercentageComplete
        {
            get
            {
                return _percentageComplete;
            }
            set
            {
                // With nullable arguments this binds to the static object.Equals over boxed
                // values: two nulls are equal, null and 0 differ, and non-null values compare by
                // decimal value.
                if (Decimal.Equals(_percentageComplete, value))
                    return;
                _percentageComplete = value;
                OnPropertyChanged();
            }
        }
        DateTime? _operationDate;
        [JsonProperty("opd")]
        public DateTime? OperationDate
        {
            get
            {
                return _operationDate;
            }
            set
            {
                // Uses the same boxed comparison as above; for dates, equality looks only at
                // ticks, not Kind.
                if (DateTime.Equals(_operationDate, value))
                    return;
                _operationDate = value;
                OnPropertyChanged();
            }
        }
        DateTime? _dueDate;
        [JsonProperty("dd")]
        public DateTime? DueDate
        {
            get
            {
                return _dueDate;
            }
            set
            {
                if (DateTime.Equals(_dueDate, value))
                    return;
                _dueDate = value;
                // DateBG reads DueDate, so it is raised first and the due-date color follows the
                // new value.
                OnPropertyChanged("DateBG");
                OnPropertyChanged();
            }
        }
        int? _sequenceNo;
        [JsonProperty("sn")]
        public int? SequenceNo
        {
            get
            {
                return _sequenceNo;
            }
            set
            {
                // Null and 0 count as different, so clearing the sequence number raises a change.
                if (Int32.Equals(_sequenceNo, value))
                    return;
                _sequenceNo = value;
                OnPropertyChanged();
            }
        }
        bool? _completed;
        [JsonProperty("cmp")]
        public bool? Completed
        {
            get
            {
                return _completed;
            }
            set
            {
                // Three states: null, false and true are all distinct, so moving from null to
                // false raises a change.
                if (Boolean.Equals(_completed, value))
                    return;
                _completed = value;
                OnPropertyChanged();
            }
        }
        TimeSpan _estimatedTime;
        [JsonProperty("et")]
        public TimeSpan EstimatedTime
        {
            get
            {
                return _estimatedTime;
            }
            set
            {
                // TimeSpan values are equal only when their ticks match.
                if (TimeSpan.Equals(_estimatedTime, value))
                    return;
                _estimatedTime = value;
                OnPropertyChanged();
            }
        }

        TimeSpan _actualTime;
        [JsonProperty("at")]
        public TimeSpan ActualTime
        {
            get
            {
                return _actualTime;
            }
            set
            {
                if (TimeSpan.Equals(_actualTime, value))
                    return;
                _actualTime = value;
                OnPropertyChanged();
            }
        }

		double _operationsCompletePercent;
		[JsonProperty("woocp")]
		public double OperationsCompletePercent
		{
		    get
			{
			    return _operationsCompletePercent;
			}
			set
			{
                // Plain double ==: NaN never equals itself, so assigning NaN always raises a
                // change, while 0.0 and -0.0 count as equal.
                if (_operationsCompletePercent == value)
                    return;
                _operationsCompletePercent = value;
				// Only QuantityPercentageBG reads this value, so it is the one extra name raised
				// here.
				OnPropertyChanged("QuantityPercentageBG");
				OnPropertyChanged();
			}
		}

		double _hoursCompletePercent;
		[JsonProperty("wohcp")]
		public double HoursCompletePercent
		{
			get
			{
				return _hoursCompletePercent;
			}
			set
			{
                if (_hoursCompletePercent == value)
                    return;
                _hoursCompletePercent = value;
                // Three computed properties read HoursCompletePercent, so each is raised before
                // this property's own event.
                OnPropertyChanged("HoursPercent");
                OnPropertyChanged("HoursPercentBG");
                OnPropertyChanged("OperationStatusBG");
                OnPropertyChanged();
			}
		}

		/// <summary>
		/// Starts as "" rather than null; a JSON null still reaches the setter and, since "" and
		/// null differ, is stored and announced.
		/// </summary>
		string _operationsCompletedCount = String.Empty;
		[JsonProperty("woocc")]
		public string OperationsCompletedCount
		{
			get
			{
				return _operationsCompletedCount;
			}
			set
			{
				// Ordinal, null-safe string comparison, as in the other text setters.
				if (String.Equals(_operationsCompletedCount, value))
					return;
				_operationsCompletedCount = value;
				OnPropertyChanged();
			}
		}

		string _hoursCompletedCount = String.Empty;
		[JsonProperty("wohcc")]
		public string HoursCompletedCount
		{
			get
			{
				return _hoursCompletedCount;
			}
			set
			{
				if (String.Equals(_hoursCompletedCount, value))
					return;
                _hoursCompletedCount = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// The quantity to complete is held as text, not a number, so no arithmetic or color logic
		/// here uses it.
		/// </summary>
		string _qtyToComplete = String.Empty;
        [JsonProperty("qtc")]
        public string QtyToComplete
        {
            get
            {
                return _qtyToComplete;
            }
            set
            {
                if (String.Equals(_qtyToComplete, value))
                    return;
                _qtyToComplete = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Computed properties carry JsonIgnore so Json.NET never writes or reads them; they have
        /// no field and are derived on each get.
        /// </summary>
        [JsonIgnore]
		public double HoursPercent
        {
            get
            {
                // Only infinities are replaced: +∞ or −∞ gives 0, NaN passes through, and 150
                // stays 150, so values above 100 still reach the view.
                if(Double.IsInfinity(HoursCompletePercent))
                    return 0;
                return HoursCompletePercent;
            }
        }
        [JsonIgnore]
        public string OperationDetails
		{
			get
			{
				// Joins team, reference and name with " - "; a null part formats as empty, so team
				// null, reference "R1" and name "Pour" give " - R1 - Pour".
				return string.Format("{0} - {1} - {2}", ObbezoTeam, Reference, Name);
			}
		}
        /// <summary>
        /// Based on hours only and independent of quantity; QuantityPercentageBG covers the
        /// quantity side.
        /// </summary>
        [JsonIgnore]
        public object HoursPercentBG
        {
            get
            {
                // Strictly above 100 is red, so exactly 100 is green; it reads the raw
                // HoursCompletePercent, so +∞ shows red while HoursPercent shows 0.
                if (HoursCompletePercent > 100)
                    return Application.Current.Resources["ObbezoRed"];
                return Application.Current.Resources["ObbezoGreen"];
            }
        }
        [JsonIgnore]
        public object OperationStatusBG
        {
            get
            {
                // Checked first, so a met quantity is green whatever the hours; with TotalQuantity
                // 0 and QuantityComplete 0 this also holds, so an operation with no quantity shows
                // green.
                if (QuantityComplete >= TotalQuantity)
                    return Application.Current.Resources["ObbezoGreen"];
                // Reached only when quantity is below the total: total 10 and complete 4 gives
                // blue, while complete 0 with hours 0 gives grey.
                if (QuantityComplete > 0 || HoursCompletePercent > 0)
                    return Application.Current.Resources["ObbezoBlue"];
                return Application.Current.Resources["ObbezoGrey"];
            }
        }
        [JsonIgnore]
        public object QuantityPercentageBG
        {
            get
            {
                // At or above 100 is green; NaN fails the comparison and shows blue.
                if (OperationsCompletePercent >= 100)
                    return Application.Current.Resources["ObbezoGreen"];
                return Application.Current.Resources["ObbezoBlue"];
            }
        }
        [JsonIgnore]
		public object DateBG
		{
			get
			{
				// DueDate is nullable: with null the lifted < yields false, so a missing date
				// shows grey, while a past date shows red against local time at read.
				if (DueDate < DateTime.Now)
					return Application.Current.Resources["ObbezoRed"];
				return Application.Current.Resources["ObbezoGrey"];
			}
		}

        bool _isActive;
		[JsonProperty("ia")]
		public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                if (_isActive == value)
                    return;
                _isActive = value;
                OnPropertyChanged();
            }
        }

        DateTime _startTime;
        [JsonProperty("stime")]
        public DateTime StartTime
        {
            get
            {
                return _startTime;
            }
            set
            {
                if (DateTime.Equals(_startTime, value))
                    return;
                _startTime = value;
                OnPropertyChanged();
            }
        }
        long _costRateID;
        [JsonProperty("r")]
        public long CostRateID
        {
            get
            {
                return _costRateID;
            }
            set
            {
                if (_costRateID == value)
                    return;
                _costRateID = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Stored like the other timestamps; no computed property here reads it, so DateBG still
        /// compares against the device clock.
        /// </summary>
        DateTime _currentServerTime;
        [JsonProperty("cst")]
        public DateTime CurrentServerTime
        {
            get
            {
                return _currentServerTime;
            }
            set
            {
                if (DateTime.Equals(_currentServerTime, value))
                    return;
                _currentServerTime = value;
                OnPropertyChanged();
            }
        }

    }
}
