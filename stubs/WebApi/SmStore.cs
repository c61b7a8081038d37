// Stands in for the service-management (SM) part of the back office database: engineers with
// their logins, and per company the cases, appointments, equipment, questions, warehouses, stock,
// transfers and options the SM app downloads and changes. Loaded from the "SM" section of the seed.
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace WebApi
{
    public sealed class SmStore
    {
        /// <summary>The API version the server reports at login and in the data download.</summary>
        public int? APIVersion { get; set; }

        /// <summary>Where an app of another API version is fetched from.</summary>
        public string UpdateURL { get; set; }

        public List<SmUser> Users { get; private set; }

        public List<SmCompanyData> Companies { get; private set; }

        internal static SmStore Load(JObject section, Store store)
        {
            var sm = new SmStore
            {
                APIVersion = section["APIVersion"]?.ToObject<int?>(),
                UpdateURL = section["UpdateURL"]?.ToObject<string>(),
                Users = section["Users"]?.ToObject<List<SmUser>>() ?? new List<SmUser>()
            };
            sm.Companies = (section["CompanyData"] as JArray ?? new JArray()).OfType<JObject>()
                .Select(c => SmCompanyData.Load(c, store, sm)).ToList();
            return sm;
        }

        public SmCompanyData Company(int companyID) => Companies.FirstOrDefault(c => c.CompanyID == companyID);

        public SmUser User(int companyID, string username) =>
            Users.FirstOrDefault(u => u.CompanyID == companyID && string.Equals(u.Username, username, StringComparison.OrdinalIgnoreCase));

        public SmUser Employee(int companyID, long employeeID) =>
            Users.FirstOrDefault(u => u.CompanyID == companyID && u.SIJCEMPID == employeeID);

        /// <summary>
        /// The user whose HTTP Basic credentials the request carries, in the company of its
        /// companyID; 401 otherwise.
        /// </summary>
        public SmUser Authenticate(ApiCall call)
        {
            var (username, password) = call.BasicCredentials();
            var user = username == null ? null : User(call.CompanyID, username);
            if (user == null || user.Password != password || Company(call.CompanyID) == null)
                throw new ApiError(401, Api.Unauthorized);
            return user;
        }
    }

    /// <summary>
    /// An engineer who can log in to the SM app.
    /// </summary>
    public sealed class SmUser
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public int CompanyID { get; set; }
        /// <summary>The employee ID (SIJCEMPID) the app sends back as empID / SiJcEmpID.</summary>
        public long SIJCEMPID { get; set; }
        public string Name { get; set; }
        /// <summary>The engineer's own (van) warehouse.</summary>
        public long WarehouseID { get; set; }
        public bool Enabled2FA { get; set; }
        /// <summary>The code that is valid now for the two-factor check.</summary>
        public string TwoFactorPin { get; set; }
        /// <summary>What a device keeps once it has passed the two-factor check.</summary>
        public string AuthenticateGuid { get; set; }
    }

    /// <summary>
    /// One company's SM data. Records are kept in the JSON shape of the app's models; fields whose
    /// names start with "_" are the server's own (e.g. "_EmployeeIDs" of an appointment) and are
    /// never sent.
    /// </summary>
    public sealed partial class SmCompanyData
    {
        private Store store;
        private SmStore sm;

        public int CompanyID { get; private set; }

        /// <summary>The SM options (Setting rows in the app), keyed by the app's setting names.</summary>
        public Dictionary<string, string> Options { get; private set; } = new Dictionary<string, string>();

        public List<JObject> Cases { get; private set; }
        public List<JObject> WorkAppointments { get; private set; }
        public List<JObject> TravelAppointments { get; private set; }
        public List<JObject> NonCaseAppointments { get; private set; }
        /// <summary>The customers' equipment register (CaseEquipment fields without the case link).</summary>
        public List<JObject> Equipment { get; private set; }
        /// <summary>Equipment on cases: ecid, eid, cid and the reports made on it.</summary>
        public List<JObject> CaseEquipment { get; private set; }
        public List<JObject> CaseAnalysisCodes { get; private set; }
        public List<JObject> EquipmentAnalysisCodes { get; private set; }
        public List<JObject> CaseSubStatuses { get; private set; }
        public List<JObject> TrackingStatuses { get; private set; }
        public List<JObject> Teams { get; private set; }
        public List<JObject> ServiceTypes { get; private set; }
        public List<JObject> EquipmentQuestions { get; private set; }
        public List<JObject> AppointmentQuestions { get; private set; }
        public List<JObject> Workflows { get; private set; }
        public List<JObject> Warehouses { get; private set; }
        public List<JObject> StockItems { get; private set; }
        /// <summary>Stock of each item in each warehouse (WarehouseItemLevel with its serials).</summary>
        public List<JObject> WarehouseLevels { get; private set; }
        /// <summary>Stock allocated to cases (CaseAllocatedStock).</summary>
        public List<JObject> AllocatedStock { get; private set; }
        /// <summary>Stock transfers; "_ToWarehouseID" names the warehouse that receives them.</summary>
        public List<JObject> StockTransfers { get; private set; }
        /// <summary>Parts used on appointments (server only: feeds the equipment history).</summary>
        public List<JObject> UsedStock { get; private set; }
        /// <summary>Positions the app logged (server only).</summary>
        public List<JObject> EmployeeLocations { get; private set; }

        /// <summary>Uploaded and seeded attachment files by AttachmentID.</summary>
        public Dictionary<long, AttachmentFile> AttachmentFiles { get; } = new Dictionary<long, AttachmentFile>();

        /// <summary>The temporary (negative) IDs of ad-hoc appointments and cases made on a device, and the IDs the server gave them.</summary>
        public Dictionary<long, long> AdHocAppointmentIDs { get; } = new Dictionary<long, long>();
        public Dictionary<long, long> AdHocCaseIDs { get; } = new Dictionary<long, long>();

        internal static SmCompanyData Load(JObject section, Store store, SmStore sm)
        {
            var data = new SmCompanyData
            {
                store = store,
                sm = sm,
                CompanyID = section.Value<int>("CompanyID"),
                Options = section["Options"]?.ToObject<Dictionary<string, string>>() ?? new Dictionary<string, string>()
            };
            foreach (var property in typeof(SmCompanyData).GetProperties().Where(p => p.PropertyType == typeof(List<JObject>)))
                property.SetValue(data, (section[property.Name] as JArray ?? new JArray()).OfType<JObject>().ToList());

            // Lists the app walks without a null check are always present.
            foreach (var c in data.Cases)
            {
                c.Array("TrackingNotes");
                foreach (var attachment in c.Array("Attachments").OfType<JObject>())
                {
                    var content = attachment.Str("_Content");
                    if (content != null)
                        data.AttachmentFiles[attachment.Long("AttachmentID")] = new AttachmentFile(attachment.Str("FileName"), attachment.Str("ContentType"), Convert.FromBase64String(content));
                    attachment.Remove("_Content");
                    if (attachment.Str("ContentType") == null)
                        attachment["ContentType"] = "application/octet-stream";
                }
            }
            foreach (var a in data.WorkAppointments.Concat(data.TravelAppointments))
                a.Array("AppointmentTimeBookings");
            foreach (var link in data.CaseEquipment)
                link.Array("EquipmentQuestionResponses");
            foreach (var level in data.WarehouseLevels)
                level.Array("Serials");
            return data;
        }

        #region Lookups

        public JObject StockItem(long stockItemID) => StockItems.FirstOrDefault(s => s.Long("StockItemID") == stockItemID);

        public JObject Warehouse(long warehouseID) => Warehouses.FirstOrDefault(w => w.Long("WarehouseID") == warehouseID);

        public JObject Level(long warehouseID, long stockItemID) =>
            WarehouseLevels.FirstOrDefault(l => l.Long("WarehouseID") == warehouseID && l.Long("StockItemID") == stockItemID);

        /// <summary>The level of the item in the warehouse, made (empty) when there is none yet.</summary>
        public JObject LevelOrNew(long warehouseID, long stockItemID)
        {
            var level = Level(warehouseID, stockItemID);
            if (level == null)
            {
                level = new JObject
                {
                    ["WarehouseItemID"] = WarehouseLevels.NextId("WarehouseItemID"),
                    ["WarehouseID"] = warehouseID,
                    ["StockItemID"] = stockItemID,
                    ["FreeStockQuantity"] = 0m,
                    ["AllocatedQuantity"] = 0m,
                    ["Serials"] = new JArray()
                };
                WarehouseLevels.Add(level);
            }
            return level;
        }

        /// <summary>A case by its ID, or by the temporary ID a device gave an ad-hoc case.</summary>
        public JObject Case(long caseID)
        {
            if (caseID < 0 && AdHocCaseIDs.TryGetValue(caseID, out var real))
                caseID = real;
            return Cases.FirstOrDefault(c => c.Long("SiSMCaseId") == caseID);
        }

        public JObject CaseOr404(long caseID) => Case(caseID) ?? throw ApiError.NotFound($"Case {caseID} was not found.");

        /// <summary>A work or travel appointment by its ID (or an ad-hoc appointment's temporary ID).</summary>
        public JObject Appointment(long appointmentID)
        {
            appointmentID = RealAppointmentID(appointmentID);
            return WorkAppointments.Concat(TravelAppointments).FirstOrDefault(a => a.Long("ObbezoAppointmentID") == appointmentID);
        }

        public JObject AppointmentOr404(long appointmentID) =>
            Appointment(appointmentID) ?? throw ApiError.NotFound($"Appointment {appointmentID} was not found.");

        public JObject WorkAppointmentOr404(long appointmentID)
        {
            var id = RealAppointmentID(appointmentID);
            return WorkAppointments.FirstOrDefault(a => a.Long("ObbezoAppointmentID") == id)
                ?? throw ApiError.NotFound($"Work appointment {appointmentID} was not found.");
        }

        public long RealAppointmentID(long appointmentID) =>
            appointmentID < 0 && AdHocAppointmentIDs.TryGetValue(appointmentID, out var real) ? real : appointmentID;

        public JObject EquipmentItem(long equipmentID) => Equipment.FirstOrDefault(e => e.Long("eid") == equipmentID);

        public JObject CaseEquipmentLink(long caseID, long equipmentID) =>
            CaseEquipment.FirstOrDefault(l => l.Long("cid") == caseID && l.Long("eid") == equipmentID);

        /// <summary>The equipment on a case as the app's CaseEquipment: register fields plus the link's.</summary>
        public JObject CaseEquipmentRecord(JObject link)
        {
            var record = (JObject)(EquipmentItem(link.Long("eid"))?.DeepClone() ?? new JObject());
            record.Merge(link, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
            return record;
        }

        public IEnumerable<JObject> AppointmentsOf(SmUser user, IEnumerable<JObject> appointments) =>
            appointments.Where(a => a.Longs("_EmployeeIDs").Contains(user.SIJCEMPID));

        public JObject TransferOr404(long stockTransferID) =>
            StockTransfers.FirstOrDefault(t => t.Long("StockTransferID") == stockTransferID)
                ?? throw ApiError.NotFound($"Stock transfer {stockTransferID} was not found.");

        public string StockItemName(JObject item) => item == null ? "" : $"{item.Str("Code")} ({item.Str("Name")})";

        #endregion
    }

    public sealed class AttachmentFile
    {
        public AttachmentFile(string fileName, string contentType, byte[] content)
        {
            FileName = fileName;
            ContentType = contentType;
            Content = content;
        }

        public string FileName { get; }
        public string ContentType { get; }
        public byte[] Content { get; }
    }
}
