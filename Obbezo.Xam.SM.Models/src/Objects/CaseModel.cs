/*
 * Holds one service case as a bindable record that SQLite-net stores as a table row and
 * Newtonsoft.Json reads and writes. Every property setter stores a new value and raises
 * PropertyChanged only when that value differs from the current one. Several read-only properties
 * are rebuilt from other fields on every read: LocationString and ShortLocationString join the
 * non-empty address parts, EquipmentInfo lists equipment names with serial numbers, and AllNotes
 * gathers the customer, location and equipment notes. The setters of the fields these depend on
 * also raise the change for the derived property, so a bound view refreshes both. Child lists use
 * SQLiteNetExtensions attributes, and each raise passes the matching member of propChangedArgs.
 */
namespace Obbezo.Xam.SM.Models.Objects
{
    using Objects.Case;
    using Obbezo.Xam.SM.Models.Objects.Infrastructure;
    using Newtonsoft.Json;
    using SQLite;
    using SQLiteNetExtensions.Attributes;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Xamarin.Forms;

    public partial class CaseModel : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Backing fields for the properties below. Each is assigned by its property's setter after
        /// the equality check, so writing a field directly would skip the change notification that
        /// bound views rely on.
        /// </summary>
        private long _SiSMCaseId;
        private string _CaseNumber;
        /// <summary>
        /// Nullable, so "no status" is a different value from an ID of 0. The setter compares with
        /// object.Equals, which treats two nulls as equal and compares two values by number.
        /// </summary>
        private long? _SiSMDocumentStatusID;
        private long? _SiSMDocumentSubStatusID;
        private string _SiSMDocumentStatusName;
        private string _SiSMDocumentSubStatusName;
        private DateTime? _CallDate;
        private string _FaultCode;
        private string _Description;
        private string _LocationDescription;
        private string _LocationPostalName;
        private string _LocationAddressLine1;
        private string _LocationAddressLine2;
        private string _LocationAddressLine3;
        private string _LocationAddressLine4;
        private string _LocationCity;
        private string _LocationCounty;
        private string _LocationPostCode;
        private string _Summary;
        private string _ContactName;
        private string _ContactPhoneNumber;
        private string _ContactEmail;
        private string _CustomerEmailAddress;
        private string _Solution;
        private string _CaseType;
        private long _CaseTypeID;
        private string _CustomerOrderNumber;
        private long? _SLCustomerAccountID;
        /// <summary>
        /// Not a column of this table: it is filled by the cascading read on TrackingNotes and
        /// written by its cascading insert.
        /// </summary>
        private List<TrackingNote> _TrackingNotes;
        private string _LastTrackingStatus;
        private DateTime? _LastTrackingDateTime;
        /// <summary>
        /// Filled the same way as the tracking notes, through the OneToMany relationship on
        /// Attachments.
        /// </summary>
        private List<Obbezo.Xam.SM.Models.Objects.Infrastructure.Attachment> _Attachments;
        private List<CaseEquipment> _Equipments;
        private string _CustomerNote;
        private string _LocationNote;
        private List<CaseNote> _EquipNotes;
        /// <summary>
        /// Holds the text form of EquipNotes that SQLiteNetExtensions writes and reads for the
        /// TextBlob attribute. Neither setter here keeps this text and the list in step with each
        /// other.
        /// </summary>
        private string _EquipNotesBlobbed;
        /// <summary>
        /// A single read flag shared by all notes. AllNotes copies it into every note it returns.
        /// </summary>
        private bool _CaseNotesRead;
        private string _SubLocation;
        private string _Priority;
        private List<CaseAnalysisCode> _AnalysisCodes;
        /// <summary>
        /// Text column behind AnalysisCodes, kept in the same way as _EquipNotesBlobbed.
        /// </summary>
        private string _AnalysisCodesBlobbed;
        private int _AssignedToSageUserID;
        private string _AssignedToSageUser;
        private string _InternalTeam;
        private string _ExternalTeam;
        private long? _InternalTeamID;
        private long _ExternalTeamID;
        private long _PriorityID;
        private long _ObbezoContractID;
        private long _ObbezoContractLineID;
        private long _SiJcJobID;
        private string _AnalysisField1;
        private string _AnalysisField2;
        private string _AnalysisField3;
        private string _AnalysisField4;
        private string _AnalysisField5;
        private string _AnalysisField6;
        private string _AnalysisField7;
        private string _AnalysisField8;
        private string _AnalysisField9;
        private string _AnalysisField10;
        private string _AnalysisField11;
        private string _AnalysisField12;
        private string _AnalysisField13;
        private string _AnalysisField14;
        private string _AnalysisField15;
        private string _AnalysisField16;
        private string _AnalysisField17;
        private string _AnalysisField18;
        private string _AnalysisField19;
        private string _AnalysisField20;
        private long _ObbezoCRMPersonID;
        private long _ObbezoCRMCompanyID;
        private long _ObbezoCRMEndUserPersonID;
        private long _ObbezoCRMEndUserCompanyID;
        private string _CRMCompany;
        private string _CRMPerson;
        private string _EndUserCompany;
        private string _EndUserPerson;

        /// <summary>
        /// SQLite-net uses this plain long as the table key. A case whose ID was never set has ID
        /// 0.
        /// </summary>
        [PrimaryKey]
        public long SiSMCaseId
        {
            get { return _SiSMCaseId; }
            set
            {
                // Returns early on an unchanged value, so writing back the same ID stores nothing
                // and raises no event.
                if (_SiSMCaseId == value)
                    return;
                _SiSMCaseId = value;
                OnPropertyChanged(propChangedArgs.SiSMCaseId);
            }
        }

        public string CaseNumber
        {
            get
            {
                return _CaseNumber;
            }
            set
            {
                // Ordinal comparison is case-sensitive and treats two nulls as equal. It treats
                // null and an empty string as different, so changing null to "" still raises the
                // event.
                if (string.Equals(_CaseNumber, value, StringComparison.Ordinal))
                    return;
                _CaseNumber = value;
                OnPropertyChanged(propChangedArgs.CaseNumber);
            }
        }

        public long? SiSMDocumentStatusID
        {
            get
            {
                return _SiSMDocumentStatusID;
            }
            set
            {
                // object.Equals on the boxed nullable values: null equals null, null differs from
                // any number, and two numbers compare by value.
                if (Equals(_SiSMDocumentStatusID, value))
                    return;
                _SiSMDocumentStatusID = value;
                OnPropertyChanged(propChangedArgs.SiSMDocumentStatusID);
            }
        }

        public long? SiSMDocumentSubStatusID
        {
            get
            {
                return _SiSMDocumentSubStatusID;
            }
            set
            {
                if (Equals(_SiSMDocumentSubStatusID, value))
                    return;
                _SiSMDocumentSubStatusID = value;
                OnPropertyChanged(propChangedArgs.SiSMDocumentSubStatusID);
            }
        }

        public string SiSMDocumentStatusName
        {
            get { return _SiSMDocumentStatusName; }
            set
            {
                if (string.Equals(_SiSMDocumentStatusName, value, StringComparison.Ordinal))
                    return;
                _SiSMDocumentStatusName = value;
                OnPropertyChanged(propChangedArgs.SiSMDocumentStatusName);
            }
        }

        public string SiSMDocumentSubStatusName
        {
            get
            {
                return _SiSMDocumentSubStatusName;
            }
            set
            {
                if (string.Equals(_SiSMDocumentSubStatusName, value, StringComparison.Ordinal))
                    return;
                _SiSMDocumentSubStatusName = value;
                OnPropertyChanged(propChangedArgs.SiSMDocumentSubStatusName);
            }
        }

        public DateTime? CallDate
        {
            get
            {
                return _CallDate;
            }
            set
            {
                // DateTime equality compares ticks only. A new value that differs from the old one
                // only in Kind therefore counts as unchanged and raises nothing.
                if (Equals(_CallDate, value))
                    return;
                _CallDate = value;
                OnPropertyChanged(propChangedArgs.CallDate);
            }
        }

        public string FaultCode
        {
            get
            {
                return _FaultCode;
            }
            set
            {
                if (string.Equals(_FaultCode, value, StringComparison.Ordinal))
                    return;
                _FaultCode = value;
                OnPropertyChanged(propChangedArgs.FaultCode);
            }
        }

        public string Description
        {
            get
            {
                return _Description;
            }
            set
            {
                if (string.Equals(_Description, value, StringComparison.Ordinal))
                    return;
                _Description = value;
                OnPropertyChanged(propChangedArgs.Description);
            }
        }

        public string LocationDescription
        {
            get
            {
                return _LocationDescription;
            }
            set
            {
                if (string.Equals(_LocationDescription, value, StringComparison.Ordinal))
                    return;
                _LocationDescription = value;
                // LocationString is raised before LocationDescription because the derived text
                // includes this field, so handlers see the combined text change first.
                OnPropertyChanged(propChangedArgs.LocationString);
                OnPropertyChanged(propChangedArgs.LocationDescription);
            }
        }

        public string LocationPostalName
        {
            get
            {
                return _LocationPostalName;
            }
            set
            {
                if (string.Equals(_LocationPostalName, value, StringComparison.Ordinal))
                    return;
                _LocationPostalName = value;
                // The postal name is one of the lines of LocationString, so that property is
                // raised along with this one.
                OnPropertyChanged(propChangedArgs.LocationString);
                OnPropertyChanged(propChangedArgs.LocationPostalName);
            }
        }

        public string LocationAddressLine1
        {
            get
            {
                return _LocationAddressLine1;
            }
            set
            {
                if (string.Equals(_LocationAddressLine1, value, StringComparison.Ordinal))
                    return;
                _LocationAddressLine1 = value;
                // Each of the four address lines feeds LocationString only. None of them feeds
                // ShortLocationString, which uses just city, county and post code.
                OnPropertyChanged(propChangedArgs.LocationString);
                OnPropertyChanged(propChangedArgs.LocationAddressLine1);
            }
        }

        public string LocationAddressLine2
        {
            get
            {
                return _LocationAddressLine2;
            }
            set
            {
                if (string.Equals(_LocationAddressLine2, value, StringComparison.Ordinal))
                    return;
                _LocationAddressLine2 = value;
                OnPropertyChanged(propChangedArgs.LocationString);
                OnPropertyChanged(propChangedArgs.LocationAddressLine2);
            }
        }

        public string LocationAddressLine3
        {
            get
            {
                return _LocationAddressLine3;
            }
            set
            {
                if (string.Equals(_LocationAddressLine3, value, StringComparison.Ordinal))
                    return;
                _LocationAddressLine3 = value;
                OnPropertyChanged(propChangedArgs.LocationString);
                OnPropertyChanged(propChangedArgs.LocationAddressLine3);
            }
        }

        public string LocationAddressLine4
        {
            get
            {
                return _LocationAddressLine4;
            }
            set
            {
                if (string.Equals(_LocationAddressLine4, value, StringComparison.Ordinal))
                    return;
                _LocationAddressLine4 = value;
                OnPropertyChanged(propChangedArgs.LocationString);
                OnPropertyChanged(propChangedArgs.LocationAddressLine4);
            }
        }

        public string LocationCity
        {
            get
            {
                return _LocationCity;
            }
            set
            {
                if (string.Equals(_LocationCity, value, StringComparison.Ordinal))
                    return;
                _LocationCity = value;
                // City, county and post code feed both ShortLocationString and LocationString. A
                // change here raises all three properties, the derived ones first.
                OnPropertyChanged(propChangedArgs.ShortLocationString);
                OnPropertyChanged(propChangedArgs.LocationString);
                OnPropertyChanged(propChangedArgs.LocationCity);
            }
        }

        public string LocationCounty
        {
            get
            {
                return _LocationCounty;
            }
            set
            {
                if (string.Equals(_LocationCounty, value, StringComparison.Ordinal))
                    return;
                _LocationCounty = value;
                OnPropertyChanged(propChangedArgs.ShortLocationString);
                OnPropertyChanged(propChangedArgs.LocationString);
                OnPropertyChanged(propChangedArgs.LocationCounty);
            }
        }

        public string LocationPostCode
        {
            get
            {
                return _LocationPostCode;
            }
            set
            {
                if (string.Equals(_LocationPostCode, value, StringComparison.Ordinal))
                    return;
                _LocationPostCode = value;
                OnPropertyChanged(propChangedArgs.ShortLocationString);
                OnPropertyChanged(propChangedArgs.LocationString);
                OnPropertyChanged(propChangedArgs.LocationPostCode);
            }
        }

        public string Summary
        {
            get
            {
                return _Summary;
            }
            set
            {
                if (string.Equals(_Summary, value, StringComparison.Ordinal))
                    return;
                _Summary = value;
                OnPropertyChanged(propChangedArgs.Summary);
            }
        }

        /// <summary>
        /// JsonIgnore keeps this derived text out of JSON, and Ignore keeps it out of the SQLite
        /// table. It has no setter and is rebuilt on each read.
        /// </summary>
        [JsonIgnore]
        [Ignore]
        public string ShortLocationString
        {
            get
            {
                // The parts always come in the order city, county, post code.
                List<string> vals = new List<string> { LocationCity, LocationCounty, LocationPostCode };

                // Null and empty parts are dropped before joining with ", ". For example, City
                // "C", County null and PostCode "P" give "C, P", and three empty parts give an
                // empty string.
                return String.Join(", ", vals.Where(c => !string.IsNullOrEmpty(c)).ToArray());
            }
        }

        public string ContactName
        {
            get
            {
                return _ContactName;
            }
            set
            {
                if (string.Equals(_ContactName, value, StringComparison.Ordinal))
                    return;
                _ContactName = value;
                OnPropertyChanged(propChangedArgs.ContactName);
            }
        }

        public string ContactPhoneNumber
        {
            get
            {
                return _ContactPhoneNumber;
            }
            set
            {
                if (string.Equals(_ContactPhoneNumber, value, StringComparison.Ordinal))
                    return;
                _ContactPhoneNumber = value;
                OnPropertyChanged(propChangedArgs.ContactPhoneNumber);
            }
        }

        public string ContactEmail
        {
            get
            {
                return _ContactEmail;
            }
            set
            {
                if (string.Equals(_ContactEmail, value, StringComparison.Ordinal))
                    return;
                _ContactEmail = value;
                OnPropertyChanged(propChangedArgs.ContactEmail);
            }
        }

        public string CustomerEmailAddress
        {
            get
            {
                return _CustomerEmailAddress;
            }
            set
            {
                if (string.Equals(_CustomerEmailAddress, value, StringComparison.Ordinal))
                    return;
                _CustomerEmailAddress = value;
                OnPropertyChanged(propChangedArgs.CustomerEmailAddress);
            }
        }

        public string Solution
        {
            get
            {
                return _Solution;
            }
            set
            {
                if (string.Equals(_Solution, value, StringComparison.Ordinal))
                    return;
                _Solution = value;
                OnPropertyChanged(propChangedArgs.Solution);
            }
        }

        public string CaseType
        {
            get
            {
                return _CaseType;
            }
            set
            {
                if (string.Equals(_CaseType, value, StringComparison.Ordinal))
                    return;
                _CaseType = value;
                OnPropertyChanged(propChangedArgs.CaseType);
            }
        }
        
        public long CaseTypeID
        {
            get
            {
                return _CaseTypeID;
            }
            set
            {
                if (_CaseTypeID == value)
                    return;
                _CaseTypeID = value;
                OnPropertyChanged(propChangedArgs.CaseTypeID);
            }
        }
        
        public string CustomerOrderNumber
        {
            get
            {
                return _CustomerOrderNumber;
            }
            set
            {
                if (string.Equals(_CustomerOrderNumber, value, StringComparison.Ordinal))
                    return;
                _CustomerOrderNumber = value;
                OnPropertyChanged(propChangedArgs.CustomerOrderNumber);
            }
        }

        public long? SLCustomerAccountID
        {
            get
            {
                return _SLCustomerAccountID;
            }
            set
            {
                if (Equals(_SLCustomerAccountID, value))
                    return;
                _SLCustomerAccountID = value;
                OnPropertyChanged(propChangedArgs.SLCustomerAccountID);
            }
        }

        /// <summary>
        /// CascadeRead fills this list when the case is fetched with its children. CascadeInsert
        /// writes the notes when the case is inserted with its children.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.CascadeRead | CascadeOperation.CascadeInsert)]
        public List<TrackingNote> TrackingNotes
        {
            get
            {
                return _TrackingNotes;
            }
            set
            {
                // List equality here is reference equality. Adding items to the current list and
                // assigning the same list again raises nothing; only a different list instance
                // triggers the event.
                if (Equals(_TrackingNotes, value))
                    return;
                _TrackingNotes = value;
                OnPropertyChanged(propChangedArgs.TrackingNotes);
            }
        }

        /// <summary>
        /// Stored on its own and not computed from TrackingNotes, so the two agree only if whoever
        /// sets them keeps them so.
        /// </summary>
        public string LastTrackingStatus
        {
            get
            {
                return _LastTrackingStatus;
            }
            set
            {
                if (string.Equals(_LastTrackingStatus, value, StringComparison.Ordinal))
                    return;
                _LastTrackingStatus = value;
                OnPropertyChanged(propChangedArgs.LastTrackingStatus);
            }
        }

        public DateTime? LastTrackingDateTime
        {
            get
            {
                return _LastTrackingDateTime;
            }
            set
            {
                // Same ticks-only DateTime comparison as CallDate: a change in Kind alone raises
                // no event.
                if (Equals(_LastTrackingDateTime, value))
                    return;
                _LastTrackingDateTime = value;
                OnPropertyChanged(propChangedArgs.LastTrackingDateTime);
            }
        }

        /// <summary>
        /// Same cascade read and insert as TrackingNotes, for attachment rows related to this case.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.CascadeRead | CascadeOperation.CascadeInsert)]
        public List<Obbezo.Xam.SM.Models.Objects.Infrastructure.Attachment> Attachments
        {
            get
            {
                return _Attachments;
            }
            set
            {
                if (Equals(_Attachments, value))
                    return;
                _Attachments = value;
                OnPropertyChanged(propChangedArgs.Attachments);
            }
        }

        /// <summary>
        /// Ten address parts are listed in a fixed order, SubLocation first and PostCode last.
        /// </summary>
        public string LocationString
        {
            get
            {
                // Null or empty parts are dropped, and each remaining part goes on its own line
                // using Environment.NewLine. For example, SubLocation "S", AddressLine1 "L1" and
                // City "C", with the rest empty, give the three lines S, L1, C.
                return String.Join(Environment.NewLine, new List<string> { SubLocation, LocationDescription, LocationPostalName, LocationAddressLine1, LocationAddressLine2, LocationAddressLine3, LocationAddressLine4, LocationCity, LocationCounty, LocationPostCode }.Where(c => !string.IsNullOrEmpty(c)).ToArray());
            }
        }

        /// <summary>
        /// Cascade read only. Fetching with children fills this list, but inserting a case with
        /// children does not insert the equipment rows, unlike TrackingNotes and Attachments.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.CascadeRead)]
        public List<CaseEquipment> Equipments
        {
            get
            {
                return _Equipments;
            }
            set
            {
                if (Equals(_Equipments, value))
                    return;
                _Equipments = value;
                // EquipmentInfo is raised first because its text is built from this list.
                OnPropertyChanged(propChangedArgs.EquipmentInfo);
                OnPropertyChanged(propChangedArgs.Equipments);
            }
        }

        /// <summary>
        /// Kept out of JSON and rebuilt from Equipments on every read, so it always reflects the
        /// current list instance.
        /// </summary>
        [JsonIgnore]
        public string EquipmentInfo
        {
            get
            {
                // A null list gives an empty string rather than passing a null array to
                // string.Join.
                if (Equipments == null)
                    return "";
                
                // One line per item: the name, plus " - " and the serial when the serial is
                // non-empty. For example, a "Pump" with serial "S1" and a "Valve" with no serial
                // give "Pump - S1" and "Valve" on separate lines, and an empty list gives "".
                return string.Join(Environment.NewLine, Equipments?.Select(c => c.Name + (!string.IsNullOrEmpty(c.SerialNumber) ? " - " + c.SerialNumber : ""))?.ToArray());
            }
        }

        /// <summary>
        /// Excluded from both JSON and the table. It is a view assembled from three separate
        /// sources each time it is read.
        /// </summary>
        [JsonIgnore]
        [Ignore]
        public List<CaseNote> AllNotes
        {
            get
            {
                // A new list is built on every read, so adding to or removing from the returned
                // list does not change the case.
                var n = new List<CaseNote>();
                // The customer note becomes a new CaseNote headed "Customer", and it is skipped
                // when null or empty. Setting Read on this object later changes nothing stored.
                if (!string.IsNullOrEmpty(CustomerNote))
                    n.Add(new CaseNote { Note = CustomerNote, Heading = "Customer", Read = CaseNotesRead });

                // Built the same way as the customer note, under the heading "Location".
                if (!string.IsNullOrEmpty(LocationNote))
                    n.Add(new CaseNote { Note = LocationNote, Heading = "Location", Read = CaseNotesRead });

                // Unlike the two notes above, equipment notes are the stored objects themselves.
                // Reading AllNotes therefore writes CaseNotesRead into each one's Read flag as a
                // side effect.
                if (EquipNotes != null)
                {
                    foreach (var note in EquipNotes)
                        note.Read = CaseNotesRead;
                    n.AddRange(EquipNotes);
                }

                // The order is customer note, location note, then equipment notes in list order.
                // For example, a customer note, no location note and two equipment notes give
                // three items, with no Location entry.
                return n;
            }
        }

        public string CustomerNote
        {
            get
            {
                return _CustomerNote;
            }
            set
            {
                if (string.Equals(_CustomerNote, value, StringComparison.Ordinal))
                    return;
                _CustomerNote = value;
                // AllNotes is raised before CustomerNote because the combined list includes this
                // note.
                OnPropertyChanged(propChangedArgs.AllNotes);
                OnPropertyChanged(propChangedArgs.CustomerNote);
            }
        }

        public string LocationNote
        {
            get
            {
                return _LocationNote;
            }
            set
            {
                if (string.Equals(_LocationNote, value, StringComparison.Ordinal))
                    return;
                _LocationNote = value;
                // Raises AllNotes first for the same reason as CustomerNote.
                OnPropertyChanged(propChangedArgs.AllNotes);
                OnPropertyChanged(propChangedArgs.LocationNote);
            }
        }

        /// <summary>
        /// TextBlob stores this list as text in the EquipNotesBlobbed column instead of a related
        /// table. The list property itself is not a column.
        /// </summary>
        [TextBlob("EquipNotesBlobbed")]
        public List<CaseNote> EquipNotes
        {
            get
            {
                return _EquipNotes;
            }
            set
            {
                if (Equals(_EquipNotes, value))
                    return;
                _EquipNotes = value;
                // Replacing the list changes which note objects AllNotes returns, so AllNotes is
                // raised first.
                OnPropertyChanged(propChangedArgs.AllNotes);
                OnPropertyChanged(propChangedArgs.EquipNotes);
            }
        }

        /// <summary>
        /// Read and written by the TextBlob handling of EquipNotes. Assigning this string does not
        /// rebuild EquipNotes, and assigning EquipNotes does not update this string.
        /// </summary>
        public string EquipNotesBlobbed
        {
            get
            {
                return _EquipNotesBlobbed;
            }
            set
            {
                if (string.Equals(_EquipNotesBlobbed, value, StringComparison.Ordinal))
                    return;
                _EquipNotesBlobbed = value;
                OnPropertyChanged(propChangedArgs.EquipNotesBlobbed);
            }
        }

        public bool CaseNotesRead
        {
            get
            {
                return _CaseNotesRead;
            }
            set
            {
                if (_CaseNotesRead == value)
                    return;
                _CaseNotesRead = value;
                // AllNotes is raised because the Read value of every returned note comes from this
                // flag. Stored equipment notes take on the new value only when AllNotes is read
                // again.
                OnPropertyChanged(propChangedArgs.AllNotes);
                OnPropertyChanged(propChangedArgs.CaseNotesRead);
            }
        }

        public string SubLocation
        {
            get
            {
                return _SubLocation;
            }
            set
            {
                if (string.Equals(_SubLocation, value, StringComparison.Ordinal))
                    return;
                _SubLocation = value;
                // SubLocation is the first line of LocationString, so that text is raised before
                // this property.
                OnPropertyChanged(propChangedArgs.LocationString);
                OnPropertyChanged(propChangedArgs.SubLocation);
            }
        }

        public string Priority
        {
            get
            {
                return _Priority;
            }
            set
            {
                if (string.Equals(_Priority, value, StringComparison.Ordinal))
                    return;
                _Priority = value;
                OnPropertyChanged(propChangedArgs.Priority);
            }
        }

        /// <summary>
        /// JSON uses the short key "ac" for this list, while SQLite keeps it as text in
        /// AnalysisCodesBlobbed.
        /// </summary>
        [JsonProperty("ac")]
        [TextBlob("AnalysisCodesBlobbed")]
        public List<CaseAnalysisCode> AnalysisCodes
        {
            get
            {
                return _AnalysisCodes;
            }
            set
            {
                if (Equals(_AnalysisCodes, value))
                    return;
                _AnalysisCodes = value;
                OnPropertyChanged(propChangedArgs.AnalysisCodes);
            }
        }

        /// <summary>
        /// Write-only entry point that is neither serialized nor stored. The assigned converter is
        /// not kept after the setter runs.
        /// </summary>
        [JsonIgnore]
        [Ignore]
        public AnalysisCodeConverter AnalysisCodeConverter
        {
            set
            {
                // Convert receives a factory that builds a CaseAnalysisCode from its two
                // arguments, and the result replaces AnalysisCodes through its setter, so the
                // AnalysisCodes event fires. Assigning null sets AnalysisCodes to null.
                AnalysisCodes = value?.Convert((i, s) => new CaseAnalysisCode(i, s));
            }
        }

        /// <summary>
        /// Text counterpart of AnalysisCodes for the TextBlob attribute. Like EquipNotesBlobbed, it
        /// is not synchronized with the list by these setters.
        /// </summary>
        public string AnalysisCodesBlobbed
        {
            get
            {
                return _AnalysisCodesBlobbed;
            }
            set
            {
                if (string.Equals(_AnalysisCodesBlobbed, value, StringComparison.Ordinal))
                    return;
                _AnalysisCodesBlobbed = value;
                OnPropertyChanged(propChangedArgs.AnalysisCodesBlobbed);
            }
        }

        /// <summary>
        /// Plain int with no null state, so an unassigned case reads as 0. Its name text is held
        /// separately in AssignedToSageUser.
        /// </summary>
        public int AssignedToSageUserID
        {
            get
            {
                return _AssignedToSageUserID;
            }
            set
            {
                if (_AssignedToSageUserID == value)
                    return;
                _AssignedToSageUserID = value;
                OnPropertyChanged(propChangedArgs.AssignedToSageUserID);
            }
        }

        /// <summary>
        /// The setter is independent of AssignedToSageUserID, so changing the ID does not refresh
        /// this name.
        /// </summary>
        public string AssignedToSageUser
        {
            get
            {
                return _AssignedToSageUser;
            }
            set
            {
                if (string.Equals(_AssignedToSageUser, value, StringComparison.Ordinal))
                    return;
                _AssignedToSageUser = value;
                OnPropertyChanged(propChangedArgs.AssignedToSageUser);
            }
        }

        public string InternalTeam
        {
            get
            {
                return _InternalTeam;
            }
            set
            {
                if (string.Equals(_InternalTeam, value, StringComparison.Ordinal))
                    return;
                _InternalTeam = value;
                OnPropertyChanged(propChangedArgs.InternalTeam);
            }
        }

        public string ExternalTeam
        {
            get
            {
                return _ExternalTeam;
            }
            set
            {
                if (string.Equals(_ExternalTeam, value, StringComparison.Ordinal))
                    return;
                _ExternalTeam = value;
                OnPropertyChanged(propChangedArgs.ExternalTeam);
            }
        }

        /// <summary>
        /// Nullable: null and 0 are distinct here, and Equals treats two nulls as equal.
        /// </summary>
        public long? InternalTeamID
        {
            get
            {
                return _InternalTeamID;
            }
            set
            {
                if (Equals(_InternalTeamID, value))
                    return;
                _InternalTeamID = value;
                OnPropertyChanged(propChangedArgs.InternalTeamID);
            }
        }

        /// <summary>
        /// Not nullable, unlike InternalTeamID, so an unset external team reads as 0 and is
        /// compared with ==.
        /// </summary>
        public long ExternalTeamID
        {
            get
            {
                return _ExternalTeamID;
            }
            set
            {
                if (_ExternalTeamID == value)
                    return;
                _ExternalTeamID = value;
                OnPropertyChanged(propChangedArgs.ExternalTeamID);
            }
        }

        /// <summary>
        /// Numeric counterpart of the Priority text. The two setters do not update each other.
        /// </summary>
        public long PriorityID
        {
            get
            {
                return _PriorityID;
            }
            set
            {
                if (_PriorityID == value)
                    return;
                _PriorityID = value;
                OnPropertyChanged(propChangedArgs.PriorityID);
            }
        }

        /// <summary>
        /// The contract ID and the contract line ID are set separately. Nothing here checks that
        /// the line belongs to the contract.
        /// </summary>
        public long ObbezoContractID
        {
            get
            {
                return _ObbezoContractID;
            }
            set
            {
                if (_ObbezoContractID == value)
                    return;
                _ObbezoContractID = value;
                OnPropertyChanged(propChangedArgs.ObbezoContractID);
            }
        }

        public long ObbezoContractLineID
        {
            get
            {
                return _ObbezoContractLineID;
            }
            set
            {
                if (_ObbezoContractLineID == value)
                    return;
                _ObbezoContractLineID = value;
                OnPropertyChanged(propChangedArgs.ObbezoContractLineID);
            }
        }

        public long SiJcJobID
        {
            get
            {
                return _SiJcJobID;
            }
            set
            {
                if (_SiJcJobID == value)
                    return;
                _SiJcJobID = value;
                OnPropertyChanged(propChangedArgs.SiJcJobID);
            }
        }

        /// <summary>
        /// AnalysisField1 to AnalysisField20 are twenty independent text fields with the same
        /// ordinal-compare setter. None of them feeds a derived property.
        /// </summary>
        public string AnalysisField1
        {
            get
            {
                return _AnalysisField1;
            }
            set
            {
                if (string.Equals(_AnalysisField1, value, StringComparison.Ordinal))
                    return;
                _AnalysisField1 = value;
                OnPropertyChanged(propChangedArgs.AnalysisField1);
            }
        }

        public string AnalysisField2
        {
            get
            {
                return _AnalysisField2;
            }
            set
            {
                if (string.Equals(_AnalysisField2, value, StringComparison.Ordinal))
                    return;
                _AnalysisField2 = value;
                OnPropertyChanged(propChangedArgs.AnalysisField2);
            }
        }

        public string AnalysisField3
        {
            get
            {
                return _AnalysisField3;
            }
            set
            {
                if (string.Equals(_AnalysisField3, value, StringComparison.Ordinal))
                    return;
                _AnalysisField3 = value;
                OnPropertyChanged(propChangedArgs.AnalysisField3);
            }
        }

        public string AnalysisField4
        {
            get
            {
                return _AnalysisField4;
            }
            set
            {
                if (string.Equals(_AnalysisField4, value, StringComparison.Ordinal))
                    return;
                _AnalysisField4 = value;
                OnPropertyChanged(propChangedArgs.AnalysisField4);
            }
        }

        public string AnalysisField5
        {
            get
            {
                return _AnalysisField5;
            }
            set
            {
                if (string.Equals(_AnalysisField5, value, StringComparison.Ordinal))
                    return;
                _AnalysisField5 = value;
                OnPropertyChanged(propChangedArgs.AnalysisField5);
            }
        }

        public string AnalysisField6
        {
            get
            {
                return _AnalysisField6;
            }
            set
            {
                if (string.Equals(_AnalysisField6, value, StringComparison.Ordinal))
                    return;
                _AnalysisField6 = value;
                OnPropertyChanged(propChangedArgs.AnalysisField6);
            }
        }

        public string AnalysisField7
        {
            get
            {
                return _AnalysisField7;
            }
            set
            {
                if (string.Equals(_AnalysisField7, value, StringComparison.Ordinal))
                    return;
                _AnalysisField7 = value;
                OnPropertyChanged(propChangedArgs.AnalysisField7);
            }
        }

        public string AnalysisField8
        {
            get
            {
                return _AnalysisField8;
            }
            set
            {
                if (string.Equals(_AnalysisField8, value, StringComparison.Ordinal))
                    return;
                _AnalysisField8 = value;
                OnPropertyChanged(propChangedArgs.AnalysisField8);
            }
        }

        public string AnalysisField9
        {
            get
            {
                return _AnalysisField9;
            }
            set
            {
                if (string.Equals(_AnalysisField9, value, StringComparison.Ordinal))
                    return;
                _AnalysisField9 = value;
                OnPropertyChanged(propChangedArgs.AnalysisField9);
            }
        }

        public string AnalysisField10
        {
            get
            {
                return _AnalysisField10;
            }
            set
            {
                if (string.Equals(_AnalysisField10, value, StringComparison.Ordinal))
                    return;
                _AnalysisField10 = value;
                OnPropertyChanged(propChangedArgs.AnalysisField10);
            }
        }

        public string AnalysisField11
        {
            get
            {
                return _AnalysisField11;
            }
            set
            {
                if (string.Equals(_AnalysisField11, value, StringComparison.Ordinal))
                    return;
                _AnalysisField11 = value;
                OnPropertyChanged(propChangedArgs.AnalysisField11);
            }
        }

        public string AnalysisField12
        {
            get
            {
                return _AnalysisField12;
            }
            set
            {
                if (string.Equals(_AnalysisField12, value, StringComparison.Ordinal))
                    return;
                _AnalysisField12 = value;
                OnPropertyChanged(propChangedArgs.AnalysisField12);
            }
        }

        public string AnalysisField13
        {
            get
            {
                return _AnalysisField13;
            }
            set
            {
                if (string.Equals(_AnalysisField13, value, StringComparison.Ordinal))
                    return;
                _AnalysisField13 = value;
                OnPropertyChanged(propChangedArgs.AnalysisField13);
            }
        }

        public string AnalysisField14
        {
            get
            {
                return _AnalysisField14;
            }
            set
            {
                if (string.Equals(_AnalysisField14, value, StringComparison.Ordinal))
                    return;
                _AnalysisField14 = value;
                OnPropertyChanged(propChangedArgs.AnalysisField14);
            }
        }

        public string AnalysisField15
        {
            get
            {
                return _AnalysisField15;
            }
            set
            {
                if (string.Equals(_AnalysisField15, value, StringComparison.Ordinal))
                    return;
                _AnalysisField15 = value;
                OnPropertyChanged(propChangedArgs.AnalysisField15);
            }
        }

        public string AnalysisField16
        {
            get
            {
                return _AnalysisField16;
            }
            set
            {
                if (string.Equals(_AnalysisField16, value, StringComparison.Ordinal))
                    return;
                _AnalysisField16 = value;
                OnPropertyChanged(propChangedArgs.AnalysisField16);
            }
        }

        public string AnalysisField17
        {
            get
            {
                return _AnalysisField17;
            }
            set
            {
                if (string.Equals(_AnalysisField17, value, StringComparison.Ordinal))
                    return;
                _AnalysisField17 = value;
                OnPropertyChanged(propChangedArgs.AnalysisField17);
            }
        }

        public string AnalysisField18
        {
            get
            {
                return _AnalysisField18;
            }
            set
            {
                if (string.Equals(_AnalysisField18, value, StringComparison.Ordinal))
                    return;
                _AnalysisField18 = value;
                OnPropertyChanged(propChangedArgs.AnalysisField18);
            }
        }

        public string AnalysisField19
        {
            get
            {
                return _AnalysisField19;
            }
            set
            {
                if (string.Equals(_AnalysisField19, value, StringComparison.Ordinal))
                    return;
                _AnalysisField19 = value;
                OnPropertyChanged(propChangedArgs.AnalysisField19);
            }
        }

        public string AnalysisField20
        {
            get
            {
                return _AnalysisField20;
            }
            set
            {
                if (string.Equals(_AnalysisField20, value, StringComparison.Ordinal))
                    return;
                _AnalysisField20 = value;
                OnPropertyChanged(propChangedArgs.AnalysisField20);
            }
        }

        /// <summary>
        /// The four CRM IDs are plain longs that default to 0 when never set. The names in
        /// CRMCompany, CRMPerson, EndUserCompany and EndUserPerson are separate fields and do not
        /// change when these IDs change.
        /// </summary>
        public long ObbezoCRMPersonID
        {
            get
            {
                return _ObbezoCRMPersonID;
            }
            set
            {
                if (_ObbezoCRMPersonID == value)
                    return;
                _ObbezoCRMPersonID = value;
                OnPropertyChanged(propChangedArgs.ObbezoCRMPersonID);
            }
        }

        public long ObbezoCRMCompanyID
        {
            get
            {
                return _ObbezoCRMCompanyID;
            }
            set
            {
                if (_ObbezoCRMCompanyID == value)
                    return;
                _ObbezoCRMCompanyID = value;
                OnPropertyChanged(propChangedArgs.ObbezoCRMCompanyID);
            }
        }

        public long ObbezoCRMEndUserPersonID
        {
            get
            {
                return _ObbezoCRMEndUserPersonID;
            }
            set
            {
                if (_ObbezoCRMEndUserPersonID == value)
                    return;
                _ObbezoCRMEndUserPersonID = value;
                OnPropertyChanged(propChangedArgs.ObbezoCRMEndUserPersonID);
            }
        }

        public long ObbezoCRMEndUserCompanyID
        {
            get
            {
                return _ObbezoCRMEndUserCompanyID;
            }
            set
            {
                if (_ObbezoCRMEndUserCompanyID == value)
                    return;
                _ObbezoCRMEndUserCompanyID = value;
                OnPropertyChanged(propChangedArgs.ObbezoCRMEndUserCompanyID);
            }
        }

        public string CRMCompany
        {
            get
            {
                return _CRMCompany;
            }
            set
            {
                if (string.Equals(_CRMCompany, value, StringComparison.Ordinal))
                    return;
                _CRMCompany = value;
                OnPropertyChanged(propChangedArgs.CRMCompany);
            }
        }

        public string CRMPerson
        {
            get
            {
                return _CRMPerson;
            }
            set
            {
                if (string.Equals(_CRMPerson, value, StringComparison.Ordinal))
                    return;
                _CRMPerson = value;
                OnPropertyChanged(propChangedArgs.CRMPerson);
            }
        }

        public string EndUserCompany
        {
            get
            {
                return _EndUserCompany;
            }
            set
            {
                if (string.Equals(_EndUserCompany, value, StringComparison.Ordinal))
                    return;
                _EndUserCompany = value;
                OnPropertyChanged(propChangedArgs.EndUserCompany);
            }
        }

        public string EndUserPerson
        {
            get
            {
                return _EndUserPerson;
            }
            set
            {
                if (string.Equals(_EndUserPerson, value, StringComparison.Ordinal))
                    return;
                _EndUserPerson = value;
                OnPropertyChanged(propChangedArgs.EndUserPerson);
            }
        }

        /// <summary>
        /// The field: target applies NonSerialized to the event's backing field, so binary
        /// serialization skips the subscribed handlers.
        /// </summary>
        [field: NonSerialized]
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Single raise point for every setter. Callers pass a ready args object instead of a
        /// property name string.
        /// </summary>
        protected void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs eventArgs)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the null check and the call cannot cause a null reference.
            var pc = PropertyChanged;
            // With no subscribers, nothing is raised and the setter's stored value stands
            // unchanged.
            if (pc != null)
            {
                pc(this, eventArgs);
            }
        }
    }
}
