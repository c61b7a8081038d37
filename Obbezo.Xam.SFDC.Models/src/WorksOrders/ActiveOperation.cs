/*
 * Holds one operation read from JSON under short keys, carrying both works-order and job-costing
 * identifiers alongside operation-level figures, and reports changes to bound views. Each stored
 * property's setter compares the new value with the current one and returns without effect when
 * they are equal. Otherwise it stores the value and raises a change notification through the base
 * view model. Setters whose values feed a calculated property also raise a notification for that
 * property, so OperationDetails, IsWorksOrder, IsJobCosting and HoursPercent stay current without
 * backing fields of their own. Calculated properties are kept out of serialization.
 */
using System;
using MvvmHelpers;
using Newtonsoft.Json;

namespace Obbezo.Xam.SFDC.Models.WorksOrders
{
    /// <summary>
    /// Inherits OnPropertyChanged from BaseViewModel. The JsonProperty names are the wire contract:
    /// renaming a C# property keeps payloads readable, but changing a PropertyName breaks reading
    /// and writing existing data.
    /// </summary>
    public class ActiveOperation : BaseViewModel
    {
        #region Public Properties 

        /// <summary>
        /// String setters compare with ==, which is ordinal and case-sensitive. Changing "wo1" to
        /// "WO1" notifies, while assigning the same text again does not.
        /// </summary>
        [JsonProperty(PropertyName = "wono")]
        public string WONumber
        {
            get => _wono;
            set
            {
                if (_wono == value)
                    return;

                _wono = value;

                OnPropertyChanged(nameof(WONumber));
            }
        }

        [JsonProperty(PropertyName = "won")]
        public string WOName
        {
            get => _won;
            set
            {
                if (_won == value)
                    return;

                _won = value;

                OnPropertyChanged(nameof(WOName));
            }
        }

        /// <summary>
        /// Also raises OperationDetails and IsWorksOrder, both computed from this ID. The field is
        /// assigned before any notification, so handlers that read them see the new value. Going
        /// from 0 to 42 flips IsWorksOrder to true and switches OperationDetails from Description
        /// to the joined reference format.
        /// </summary>
        [JsonProperty(PropertyName = "woid")]
        public long SiWorksOrderID
        {
            get => _siWOID;
            set
            {
                if (_siWOID == value)
                    return;

                _siWOID = value;
                OnPropertyChanged(nameof(OperationDetails));
                OnPropertyChanged(nameof(IsWorksOrder));
                OnPropertyChanged(nameof(SiWorksOrderID));
            }
        }

        [JsonProperty(PropertyName = "c")]
        public string Customer
        {
            get => _customer;
            set
            {
                if (_customer == value)
                    return;

                _customer = value;

                OnPropertyChanged(nameof(Customer));
            }
        }

        [JsonProperty(PropertyName = "so")]
        public string SalesOrderNo
        {
            get => _soNo;
            set
            {
                if (_soNo == value)
                    return;

                _soNo = value;

                OnPropertyChanged(nameof(SalesOrderNo));
            }
        }

        /// <summary>
        /// DateTime == compares ticks only. A value that differs from the stored one just in Kind
        /// counts as equal, so it is neither stored nor notified.
        /// </summary>
        [JsonProperty(PropertyName = "wodc")]
        public DateTime WODateCreated
        {
            get => _woDateCreated;
            set
            {
                if (_woDateCreated == value)
                    return;

                _woDateCreated = value;

                OnPropertyChanged(nameof(WODateCreated));
            }
        }

        [JsonProperty(PropertyName = "wodd")]
        public DateTime WODueDate
        {
            get => _woDueDate;
            set
            {
                if (_woDueDate == value)
                    return;

                _woDueDate = value;

                OnPropertyChanged(nameof(WODueDate));
            }
        }

        /// <summary>
        /// Plain text. Nothing here limits it to known values or ties it to Completed or the
        /// percentage properties.
        /// </summary>
        [JsonProperty(PropertyName = "wost")]
        public string WOStatus
        {
            get => _woStatus;
            set
            {
                if (_woStatus == value)
                    return;

                _woStatus = value;

                OnPropertyChanged(nameof(WOStatus));
            }
        }

        /// <summary>
        /// Decimal == ignores scale: 5.0m equals 5.00m. Assigning 5.00m after 5.0m therefore keeps
        /// the old value, with its scale, and raises nothing.
        /// </summary>
        [JsonProperty(PropertyName = "wotq")]
        public decimal WOTotalQuantity
        {
            get => _woTotalQuantity;
            set
            {
                if (_woTotalQuantity == value)
                    return;

                _woTotalQuantity = value;

                OnPropertyChanged(nameof(WOTotalQuantity));
            }
        }

        [JsonProperty(PropertyName = "wotoc")]
        public decimal WoTotalOperationCount
        {
            get => _woTotalOperationCount;
            set
            {
                if (_woTotalOperationCount == value)
                    return;

                _woTotalOperationCount = value;

                OnPropertyChanged(nameof(WoTotalOperationCount));
            }
        }

        [JsonProperty(PropertyName = "wococ")]
        public decimal WOCompletedOperationCount
        {
            get => _woCompletedOperationCount;
            set
            {
                if (_woCompletedOperationCount == value)
                    return;

                _woCompletedOperationCount = value;

                OnPropertyChanged(nameof(WOCompletedOperationCount));
            }
        }

        [JsonProperty(PropertyName = "woeh")]
        public TimeSpan WOEstimatedHours
        {
            get => _woEstHours;
            set
            {
                if (_woEstHours == value)
                    return;

                _woEstHours = value;

                OnPropertyChanged(nameof(WOEstimatedHours));
            }
        }

        /// <summary>
        /// Stored independently of WOTotalQuantity. The setter does not clamp it to the total or
        /// derive any percentage from the two.
        /// </summary>
        [JsonProperty(PropertyName = "woqc")]
        public decimal WOQuantityComplete
        {
            get => _woQuantityComplete;
            set
            {
                if (_woQuantityComplete == value)
                    return;

                _woQuantityComplete = value;

                OnPropertyChanged(nameof(WOQuantityComplete));
            }
        }

        /// <summary>
        /// TimeSpan == compares ticks, so equal durations built differently, such as 90 minutes and
        /// 1.5 hours, count as the same and raise nothing.
        /// </summary>
        [JsonProperty(PropertyName = "woah")]
        public TimeSpan WOActualHours
        {
            get => _woActHours;
            set
            {
                if (_woActHours == value)
                    return;

                _woActHours = value;

                OnPropertyChanged(nameof(WOActualHours));
            }
        }

        /// <summary>
        /// Double == treats NaN as unequal to itself. Assigning NaN when NaN is already stored
        /// passes the guard and notifies again every time.
        /// </summary>
        [JsonProperty(PropertyName = "woocp")]
        public double WOOperationsCompletePercent
        {
            get => _woOpsCompletePercent;
            set
            {
                if (_woOpsCompletePercent == value)
                    return;

                _woOpsCompletePercent = value;

                OnPropertyChanged(nameof(WOOperationsCompletePercent));
            }
        }

        [JsonProperty(PropertyName = "wohcp")]
        public double WOHoursCompletePercent
        {
            get => _woHrsCompletePercent;
            set
            {
                if (_woHrsCompletePercent == value)
                    return;

                _woHrsCompletePercent = value;

                OnPropertyChanged(nameof(WOHoursCompletePercent));
            }
        }

        /// <summary>
        /// Kept as text rather than a number, so it is shown as supplied rather than derived from
        /// WOCompletedOperationCount or WoTotalOperationCount. Its field starts as an empty string,
        /// not null.
        /// </summary>
        [JsonProperty(PropertyName = "woocc")]
        public string WOOperationsCompletedCount
        {
            get => _woOpsCompletedCount;
            set
            {
                if (_woOpsCompletedCount == value)
                    return;

                _woOpsCompletedCount = value;

                OnPropertyChanged(nameof(WOOperationsCompletedCount));
            }
        }

        [JsonProperty(PropertyName = "wohcc")]
        public string WOHoursCompletedCount
        {
            get => _woHrsCompletedCount;
            set
            {
                if (_woHrsCompletedCount == value)
                    return;

                _woHrsCompletedCount = value;

                OnPropertyChanged(nameof(WOHoursCompletedCount));
            }
        }

        /// <summary>
        /// Also raises IsJobCosting, which is true only while this ID is above zero. The field is
        /// set first so that property reads the new value.
        /// </summary>
        [JsonProperty(PropertyName = "jid")]
        public long SiJcJobID
        {
            get => _siJcJobId;
            set
            {
                if (_siJcJobId == value)
                    return;

                _siJcJobId = value;
                OnPropertyChanged(nameof(IsJobCosting));
                OnPropertyChanged(nameof(SiJcJobID));
            }
        }

        /// <summary>
        /// The phase, stage and activity IDs feed no calculated property, so each of their setters
        /// raises only its own notification.
        /// </summary>
        [JsonProperty(PropertyName = "jpid")]
        public long SiJobPhaseID
        {
            get => _jobPhaseID;
            set
            {
                if (_jobPhaseID == value)
                    return;

                _jobPhaseID = value;
                OnPropertyChanged(nameof(SiJobPhaseID));
            }
        }

        [JsonProperty(PropertyName = "jsid")]
        public long SiJobStageID
        {
            get => _jobStageId;
            set
            {
                if (_jobStageId == value)
                    return;

                _jobStageId = value;
                OnPropertyChanged(nameof(SiJobStageID));
            }
        }

        [JsonProperty(PropertyName = "jaid")]
        public long SiJobActivityID
        {
            get => _jobActivityId;
            set
            {
                if (_jobActivityId == value)
                    return;

                _jobActivityId = value;
                OnPropertyChanged(nameof(SiJobActivityID));
            }
        }

        [JsonProperty(PropertyName = "opid")]
        public long SiOperationID
        {
            get => _siOperationID;
            set
            {
                if (_siOperationID == value)
                    return;

                _siOperationID = value;
                OnPropertyChanged(nameof(SiOperationID));
            }
        }

        [JsonProperty(PropertyName = "wolid")]
        public long SiWorksOrderLineID
        {
            get => _siWOLineID;
            set
            {
                if (_siWOLineID == value)
                    return;

                _siWOLineID = value;
                OnPropertyChanged(nameof(SiWorksOrderLineID));
            }
        }

        /// <summary>
        /// Unlike the numeric IDs, this identifier is a string read from the "id" key. Nothing here
        /// relates it to SiOperationID or the other identifiers.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string ID
        {
            get => _id;
            set
            {
                if (_id == value)
                    return;

                _id = value;
                OnPropertyChanged(nameof(ID));
            }
        }

        /// <summary>
        /// Name, ResourceReference, Reference and Description each raise OperationDetails because
        /// they are its inputs. Any new input added to OperationDetails needs the same extra
        /// notification in its setter, or bound views keep showing the old string.
        /// </summary>
        [JsonProperty(PropertyName = "n")]
        public string Name
        {
            get => _name;
            set
            {
                if (_name == value)
                    return;

                _name = value;
                OnPropertyChanged(nameof(OperationDetails));
                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// Read from the "st" key. It is the first segment of OperationDetails when SiWorksOrderID
        /// is above zero.
        /// </summary>
        [JsonProperty(PropertyName = "st")]
        public string ResourceReference
        {
            get => _st;
            set
            {

                if (_st == value)
                    return;

                _st = value;
                OnPropertyChanged(nameof(OperationDetails));
                OnPropertyChanged(nameof(ResourceReference));
            }
        }

        [JsonProperty(PropertyName = "ref")]
        public string Reference
        {
            get => _ref;
            set
            {

                if (_ref == value)
                    return;

                _ref = value;
                OnPropertyChanged(nameof(OperationDetails));
                OnPropertyChanged(nameof(Reference));
            }
        }

        [JsonProperty(PropertyName = "ot")]
        public string OperationType
        {
            get => _ot;
            set
            {
                if (_ot == value)
                    return;

                _ot = value;
                OnPropertyChanged(nameof(OperationType));
            }
        }

        /// <summary>
        /// Appears through OperationDetails only when SiWorksOrderID is 0 or less. It still
        /// notifies OperationDetails whichever branch is active.
        /// </summary>
        [JsonProperty(PropertyName = "d")]
        public string Description
        {
            get => _description;
            set
            {
                if (_description == value)
                    return;

                _description = value;
                OnPropertyChanged(nameof(OperationDetails));
                OnPropertyChanged(nameof(Description));
            }
        }

        [JsonProperty(PropertyName = "opp")]
        public string OperationPhase
        {
            get => _operationPhase;
            set
            {
                if (_operationPhase == value)
                    return;

                _operationPhase = value;
                OnPropertyChanged(nameof(OperationPhase));
            }
        }

        /// <summary>
        /// Operation-level counterpart of WOTotalQuantity. The two are separate fields, and setting
        /// one never notifies for the other.
        /// </summary>
        [JsonProperty(PropertyName = "tq")]
        public decimal TotalQuantity
        {
            get => _totalQuantity;
            set
            {
                if (_totalQuantity == value)
                    return;

                _totalQuantity = value;

                OnPropertyChanged(nameof(TotalQuantity));
            }
        }

        [JsonProperty(PropertyName = "qc")]
        public decimal QuantityComplete
        {
            get => _quantityComplete;
            set
            {
                if (_quantityComplete == value)
                    return;

                _quantityComplete = value;

                OnPropertyChanged(nameof(QuantityComplete));
            }
        }

        /// <summary>
        /// Nullable setters compare through the getter using lifted ==. Null to null is equal and
        /// returns early, while null to 0, or 0 to null, counts as a change and notifies.
        /// </summary>
        [JsonProperty(PropertyName = "pc")]
        public decimal? PercentageComplete
        {
            get => _percentageComplete;
            set
            {
                if (PercentageComplete == value)
                    return;

                _percentageComplete = value;

                OnPropertyChanged(nameof(PercentageComplete));
            }
        }

        [JsonProperty(PropertyName = "opd")]
        public DateTime? OperationDate
        {
            get => _operationDate;
            set
            {
                if (OperationDate == value)
                    return;

                _operationDate = value;

                OnPropertyChanged(nameof(OperationDate));
            }
        }

        [JsonProperty(PropertyName = "dd")]
        public DateTime? DueDate
        {
            get => _duedate;
            set
            {
                if (DueDate == value)
                    return;

                _duedate = value;

                OnPropertyChanged(nameof(DueDate));
            }
        }

        [JsonProperty(PropertyName = "sn")]
        public int? SequenceNo
        {
            get => _sequenceNo;
            set
            {
                if (SequenceNo == value)
                    return;

                _sequenceNo = value;

                OnPropertyChanged(nameof(SequenceNo));
            }
        }

        /// <summary>
        /// Three states: null, true and false. Every switch among them, including to or from null,
        /// raises a notification.
        /// </summary>
        [JsonProperty(PropertyName = "cmp")]
        public bool? Completed
        {
            get => _completed;
            set
            {
                if (Completed == value)
                    return;

                _completed = value;

                OnPropertyChanged(nameof(Completed));
            }
        }

        [JsonProperty(PropertyName = "et")]
        public TimeSpan EstimatedTime
        {
            get => _estimatedTime;
            set
            {
                if (_estimatedTime == value)
                    return;

                _estimatedTime = value;

                OnPropertyChanged(nameof(EstimatedTime));
            }
        }

        [JsonProperty(PropertyName = "at")]
        public TimeSpan ActualTime
        {
            get => _actualTime;
            set
            {
                if (_actualTime == value)
                    return;

                _actualTime = value;

                OnPropertyChanged(nameof(ActualTime));
            }
        }

        /// <summary>
        /// Operation-level percentage with no sanitised counterpart. Unlike HoursCompletePercent it
        /// raises no extra notification, so infinity or NaN reach bindings unchanged.
        /// </summary>
        [JsonProperty(PropertyName = "ocp")]
        public double OperationsCompletePercent
        {
            get => _opsCompletePercent;
            set
            {
                if (_opsCompletePercent == value)
                    return;

                _opsCompletePercent = value;

                OnPropertyChanged(nameof(OperationsCompletePercent));
            }
        }

        /// <summary>
        /// Also raises HoursPercent, the copy that replaces infinity with 0. Setting positive
        /// infinity here stores it, while HoursPercent reads 0.
        /// </summary>
        [JsonProperty(PropertyName = "hcp")]
        public double HoursCompletePercent
        {
            get => _hrsCompletePercent;
            set
            {
                if (_hrsCompletePercent == value)
                    return;

                _hrsCompletePercent = value;
                OnPropertyChanged(nameof(HoursPercent));
                OnPropertyChanged(nameof(HoursCompletePercent));
            }
        }

        [JsonProperty(PropertyName = "occ")]
        public string OperationsCompletedCount
        {
            get => _opsCompletedCount;
            set
            {
                if (_opsCompletedCount == value)
                    return;

                _opsCompletedCount = value;

                OnPropertyChanged(nameof(OperationsCompletedCount));
            }
        }

        [JsonProperty(PropertyName = "hcc")]
        public string HoursCompletedCount
        {
            get => _hrsCompletedCount;
            set
            {
                if (_hrsCompletedCount == value)
                    return;

                _hrsCompletedCount = value;

                OnPropertyChanged(nameof(HoursCompletedCount));
            }
        }

        /// <summary>
        /// Plain flag defaulting to false. No other property in this class reads it.
        /// </summary>
        [JsonProperty(PropertyName = "ims")]
        public bool IsMultiStart
        {
            get => _isMultiStart;
            set
            {
                if (_isMultiStart == value)
                    return;

                _isMultiStart = value;

                OnPropertyChanged(nameof(IsMultiStart));
            }
        }

        /// <summary>
        /// Barcode and Comment start as empty strings, so reading them before any assignment yields
        /// "" rather than null. An explicit JSON null would still replace that.
        /// </summary>
        [JsonProperty(PropertyName = "b")]
        public string Barcode
        {
            get => _barcode;
            set
            {
                if (_barcode == value)
                    return;

                _barcode = value;
                OnPropertyChanged(nameof(Barcode));
            }
        }

        [JsonProperty(PropertyName = "com")]
        public string Comment
        {
            get => _comment;
            set
            {
                if (_comment == value)
                    return;

                _comment = value;
                OnPropertyChanged(nameof(Comment));
            }
        }

        [JsonProperty(PropertyName = "smid")]
        public long ObbezoMachineID
        {
            get => _machineID;
            set
            {
                if (_machineID == value)
                    return;

                _machineID = value;
                OnPropertyChanged(nameof(ObbezoMachineID));
            }
        }

        [JsonProperty(PropertyName = "mr")]
        public string MachineReference
        {
            get => _machineRef;
            set
            {
                if (_machineRef == value)
                    return;

                _machineRef = value;
                OnPropertyChanged(nameof(MachineReference));
            }
        }

        #endregion 

        #region Public Calculated Properties 
        /// <summary>
        /// Chooses its format from SiWorksOrderID. Above zero, it joins ResourceReference,
        /// Reference and Name with " - ", for example "M1 - 0010 - Drill". At 0 or below, it
        /// returns Description as is, which may be null. A null part in the first branch formats as
        /// empty text, giving " - 0010 - Drill" when ResourceReference is null.
        /// </summary>
        [JsonIgnore]
        public string OperationDetails
        {
            get
            {

                if (SiWorksOrderID > 0)
                    return string.Format("{0} - {1} - {2}", ResourceReference, Reference, Name);
                else
                    return Description;
            }
        }

        /// <summary>
        /// Passes HoursCompletePercent through, except positive or negative infinity, which become
        /// 0. NaN is not infinity and is returned unchanged. For example, 62.5 gives 62.5 and
        /// double.PositiveInfinity gives 0.
        /// </summary>
        [JsonIgnore]
        public double HoursPercent
        {
            get
            {
                if (double.IsInfinity(HoursCompletePercent))
                    return 0;
                else
                    return HoursCompletePercent;
            }
        }

        /// <summary>
        /// True only for IDs of 1 or more; 0, the default, and negative values give false. It is
        /// computed independently of IsJobCosting, so both can be true for one instance.
        /// </summary>
        [JsonIgnore]
        public bool IsWorksOrder
        {
            get
            {
                if (SiWorksOrderID > 0)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Applies the same above-zero rule to SiJcJobID. Only that property's setter raises its
        /// notification.
        /// </summary>
        [JsonIgnore]
        public bool IsJobCosting
        {
            get
            {
                if (SiJcJobID > 0)
                    return true;
                else
                    return false;
            }
        }
        #endregion
        #region Private Fields 

        /// <summary>
        /// TimeSpan fields are set to Zero explicitly, which matches their default value.
        /// </summary>
        private TimeSpan _estimatedTime = TimeSpan.Zero;

        private TimeSpan _actualTime = TimeSpan.Zero;

        /// <summary>
        /// The completed-count strings start empty, so bindings show a blank rather than receiving
        /// null before data arrives.
        /// </summary>
        private string _opsCompletedCount = string.Empty;

        private string _hrsCompletedCount = string.Empty;

        private string _woOpsCompletedCount = string.Empty;

        private string _woHrsCompletedCount = string.Empty;

        /// <summary>
        /// Numeric IDs default to 0, which IsWorksOrder and IsJobCosting treat as not set.
        /// </summary>
        private long _siWOID;

        private long _siWOLineID;

        private long _siJcJobId;

        private long _jobPhaseID;

        private long _jobStageId;

        private long _jobActivityId;

        private long _siOperationID;

        /// <summary>
        /// Unlike Barcode, Comment and the count strings, the remaining string fields start as
        /// null.
        /// </summary>
        private string _id;

        private string _barcode = string.Empty;

        private string _comment = string.Empty;

        private string _wono;

        private string _won;

        private string _name;

        private string _st;

        private string _ref;

        private string _customer;

        private string _soNo;

        private string _ot;

        private string _description;

        private string _operationPhase;

        private DateTime _woDateCreated;

        private DateTime _woDueDate;

        private DateTime? _operationDate;

        private string _woStatus;

        private decimal _woTotalQuantity;

        private decimal _woTotalOperationCount;

        private decimal _woCompletedOperationCount;

        private TimeSpan _woEstHours = TimeSpan.Zero;

        private decimal _woQuantityComplete;

        private TimeSpan _woActHours = TimeSpan.Zero;

        private double _woOpsCompletePercent;

        private double _woHrsCompletePercent;

        private decimal _totalQuantity;

        private decimal _quantityComplete;

        /// <summary>
        /// Nullable fields start as null. The first assignment of a non-null value notifies, while
        /// assigning null first does not.
        /// </summary>
        private decimal? _percentageComplete;

        private DateTime? _duedate;

        private int? _sequenceNo;

        private bool? _completed;

        private double _opsCompletePercent;

        private double _hrsCompletePercent;

        private bool _isMultiStart;

        private long _machineID;

        private string _machineRef;


        #endregion
    }
}
