/*
 * Describes a piece of equipment on a case, exchanged as JSON under short keys and stored as a
 * SQLite row. ItemID, ServiceTypeID and CaseID link it to other rows. SQLiteNetExtensions can fill
 * ServiceType, StockItem and the question responses when children are read. Get-only properties
 * build display text, falling back to the stock item or fixed wording. Analysis codes are kept as
 * a list and serialised into one text column.
 */
using Newtonsoft.Json;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Equipment;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Stock;
using SQLite;
using SQLiteNetExtensions.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Obbezo.Xam.SM.Models.Objects
{
    public class CaseEquipment : Interfaces.ISearchable<CaseEquipment>
    {
		//Do not auto-increment. Not our ID.
        [PrimaryKey]
        [JsonProperty(PropertyName = "ecid")]
        public long EquipmentCaseID { get; set; }
        [JsonProperty("eid")]
        public long ObbezoEquipmentID { get; set; }
        [JsonProperty("iid"), ForeignKey(typeof(StockItem))]
        public long ItemID { get; set; }
        [JsonProperty("n")]
        public string Name { get; set; }
        [JsonProperty("sn")]
        public string SerialNumber { get; set; }
        [JsonProperty("id")]
        public string IDNumber { get; set; }
        [JsonProperty("we")]
        public DateTime? WarrantyExpiry { get; set; }
        [JsonProperty("ctid")]
        public long CaseTypeID { get; set; }

        [JsonProperty("stid"), ForeignKey(typeof(Equipment.ServiceType))]
        public long ServiceTypeID { get; set; }

        /// <summary>
        /// Read-only with cascade read: the service type loads with this row but is never written
        /// back through it, so ServiceTypeID remains the stored link.
        /// </summary>
        [ManyToOne(ReadOnly = true, CascadeOperations = CascadeOperation.CascadeRead)]
        [JsonIgnore]
        public Equipment.ServiceType ServiceType { get; set; }

        [JsonProperty("stn")]
        public string ServiceTypeName { get; set; }

        [JsonProperty("cid"), ForeignKey(typeof(CaseModel))]
        public long CaseID { get; set; }

        /// <summary>
        /// Cascade insert writes these responses along with this equipment when it is inserted with
        /// children, and cascade read loads them back.
        /// </summary>
        [OneToMany(CascadeOperations = CascadeOperation.CascadeRead | CascadeOperation.CascadeInsert)]
        public List<EquipmentQuestionResponse> EquipmentQuestionResponses { get; set; }

        /// <summary>
        /// Returns the last response that did not fail for the given appointment, in list order. It
        /// returns null when the list was never loaded or nothing qualifies. For responses A (ok),
        /// B (failed) and C (ok) the result is C; with only A and B it is A.
        /// </summary>
        public EquipmentQuestionResponse GetActiveReport(long AppointmentID)
        {
            if (EquipmentQuestionResponses == null) return null;
            return EquipmentQuestionResponses.Where(w => w.ObbezoAppointmentID == AppointmentID)?.LastOrDefault(c => !c.Failed);
        }

        [JsonProperty("pg")]
        public long ProductGroup { get; set; }

		[JsonProperty("custid")]
		public long CustomerID { get; set; }
		[JsonProperty("w")]
		public bool InWarranty { get; set; }

		[JsonProperty("cdaid")]
		public long? CustDeliveryAddressID { get; set; }
		[JsonProperty("l")]
		public string Location { get; set; }
		[JsonProperty("sl")]
		public string Sublocation { get; set; }
		[JsonProperty("gp")]
		public string GroupName { get; set; }
		[JsonProperty("mk")]
		public string Make { get; set; }
		[JsonProperty("mod")]
		public string Model { get; set; }
		[JsonProperty("lsd")]
		public DateTime? LastServiceDate { get; set; }
		[JsonProperty("nsd")]
		public DateTime? NextServiceDate { get; set; }

        /// <summary>
        /// Null or empty values fall back to fixed wording. For example, LocationFull with Location
        /// "Roof" and no sublocation reads "Roof - No Sub-Location Specified".
        /// </summary>
        [JsonIgnore]
        [Ignore]
        public string SublocationFormatted => !string.IsNullOrEmpty(Sublocation) ? Sublocation : "No Sub-Location Specified";
        [JsonIgnore]
        [Ignore]
        public string LocationFormatted => !string.IsNullOrEmpty(Location) ? Location : "No Location Specified";

        [JsonIgnore]

        [ManyToOne(ReadOnly = true)]
        public StockItem StockItem { get; set; }

        /// <summary>
        /// The case's own make and model win over the stock item's code and name; both are null if
        /// StockItem was not loaded and Make or Model is empty.
        /// </summary>
        public string Detail1 => string.IsNullOrEmpty(Make) ? StockItem?.Code : Make;
        public string Detail2 => string.IsNullOrEmpty(Model) ? StockItem?.Name : Model;

        /// <summary>
        /// Case-insensitive substring match over seven text fields of this equipment. A null field
        /// simply fails its test, an empty filter matches any non-null field, and a null filter
        /// makes IndexOf throw.
        /// </summary>
        [Ignore][JsonIgnore]
        public Func<CaseEquipment, string, bool> SearchFunction => (CaseEquipment e, string filter) =>
                                                                    IDNumber?.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                                                    SerialNumber?.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                                                    Model?.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                                                    Name?.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                                                    Location?.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                                                    Sublocation?.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0 ||
                                                                    Make?.IndexOf(filter, StringComparison.OrdinalIgnoreCase) >= 0;

        [Ignore]
        [JsonIgnore]
        public string LocationFull => LocationFormatted + " - " + SublocationFormatted;

		/// <summary>
		/// Serialised by SQLiteNetExtensions into AnalysisCodesBlobbed for storage, while JSON
		/// carries the list directly under "ac".
		/// </summary>
		[TextBlob("AnalysisCodesBlobbed")]
		[JsonProperty("ac")]
		public List<EquipmentAnalysisCode> AnalysisCodes { get; set; }

        /// <summary>
        /// Write-only hook that rebuilds AnalysisCodes by giving the converter a factory making
        /// each code from an int and a string; assigning null clears the list.
        /// </summary>
        [Ignore]
        [JsonIgnore]
        public AnalysisCodeConverter AnalysisCodeConverter
        {
            set
            {
                AnalysisCodes = value?.Convert<EquipmentAnalysisCode>((int i, string s) => { return new EquipmentAnalysisCode(i, s); });
            }
        }

		public string AnalysisCodesBlobbed { get; set; }
    }
}
