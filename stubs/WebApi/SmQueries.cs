// Stands in for the back office's SM read side: the login and two-factor answers, the data the SM
// app downloads at login, and its online searches. Every answer is the signed-in engineer's own
// data in their company.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WebApi
{
    public sealed partial class SmCompanyData
    {
        public const string InvalidPin = "Invalid/Expired code entered";

        /// <summary>
        /// An employee ID the app sent (empID, SiJcEmpID...) must be the signed-in engineer's.
        /// </summary>
        public static void RequireSelf(SmUser user, long employeeID)
        {
            if (employeeID != user.SIJCEMPID)
                throw ApiError.Forbidden($"Employee {employeeID} is not the signed-in user ({user.Username}, employee {user.SIJCEMPID}).");
        }

        /// <summary>Like RequireSelf, for an empID header that may be absent.</summary>
        public static void RequireSelf(SmUser user, string employeeHeader)
        {
            if (employeeHeader == null)
                return;
            if (!long.TryParse(employeeHeader, out var id))
                throw ApiError.BadRequest($"The empID header '{employeeHeader}' is not a number.");
            RequireSelf(user, id);
        }

        #region SMAppAccount

        /// <summary>The answer to a good login: the employee the user name belongs to.</summary>
        public JObject LoginResult(SmUser user) => new JObject
        {
            ["Success"] = true,
            ["Message"] = null,
            ["APIVersion"] = sm.APIVersion,
            ["UpdateURL"] = sm.UpdateURL,
            ["Enabled2FA"] = user.Enabled2FA,
            ["Employee"] = new JObject
            {
                ["SIJCEMPID"] = user.SIJCEMPID,
                ["WarehouseID"] = user.WarehouseID,
                ["AuthenticateGuid"] = user.Enabled2FA ? user.AuthenticateGuid : null
            }
        };

        /// <summary>
        /// The device's authentication key when the code is the one valid now, else the refusal text
        /// the app compares with.
        /// </summary>
        public string CheckAuthenticationPin(SmUser user, string pin) =>
            user.Enabled2FA && !string.IsNullOrEmpty(pin) && pin == user.TwoFactorPin ? user.AuthenticateGuid : InvalidPin;

        public string GetAuthenticationGuid(SmUser user, string storedAuthGuid) =>
            user.Enabled2FA && storedAuthGuid == user.AuthenticateGuid ? user.AuthenticateGuid : InvalidPin;

        #endregion

        #region SMAppData and the other downloads

        /// <summary>
        /// Everything about the engineer's appointments: the appointments of each kind, their cases
        /// (with tracking notes and attachments), the equipment on those cases and the lookup lists.
        /// </summary>
        public JObject FullDataForEmployee(SmUser user, long employeeID, string origin)
        {
            RequireSelf(user, employeeID);
            var work = AppointmentsOf(user, WorkAppointments).ToList();
            var travel = AppointmentsOf(user, TravelAppointments).ToList();
            var caseIDs = new HashSet<long>(work.Concat(travel).Select(a => a.Long("SiSMCaseID")));

            return new JObject
            {
                ["APIVersion"] = sm.APIVersion,
                ["UpdateURL"] = sm.UpdateURL,
                ["Cases"] = new JArray(Cases.Where(c => caseIDs.Contains(c.Long("SiSMCaseId"))).Select(c => CaseForDevice(c, origin))),
                ["WorkAppointments"] = new JArray(work),
                ["TravelAppointments"] = new JArray(travel),
                ["NonCaseAppointments"] = new JArray(AppointmentsOf(user, NonCaseAppointments)),
                ["CaseEquipment"] = new JArray(CaseEquipment.Where(l => caseIDs.Contains(l.Long("cid"))).Select(CaseEquipmentRecord)),
                ["CaseAnalysisCodes"] = new JArray(CaseAnalysisCodes),
                ["EquipmentAnalysisCodes"] = new JArray(EquipmentAnalysisCodes),
                ["CaseSubStatuses"] = new JArray(CaseSubStatuses)
            };
        }

        /// <summary>A copy of the case whose attachments say where the device can fetch them.</summary>
        public JObject CaseForDevice(JObject c, string origin)
        {
            var copy = (JObject)c.DeepClone();
            foreach (var attachment in copy.Objects("Attachments"))
                attachment["AccessPath"] = AttachmentUrl(attachment.Long("AttachmentID"), origin);
            return copy;
        }

        public string AttachmentUrl(long attachmentID, string origin) =>
            $"{origin}/api/SMAppAttachmentUpload/DownloadCaseAttachment?attachmentID={attachmentID}&companyID={CompanyID}";

        public JArray AllocatedWarehouseItems(SmUser user, long employeeID)
        {
            RequireSelf(user, employeeID);
            return new JArray(AllocatedStock.Where(a => a.Long("SiJcEmpID") == employeeID));
        }

        public JArray StockTransfersByEmployee(SmUser user, string employeeHeader)
        {
            RequireSelf(user, employeeHeader);
            return new JArray(StockTransfers.Where(t => t.Long("_ToWarehouseID") == user.WarehouseID));
        }

        /// <summary>
        /// The engineer's own warehouse: every stock item (so any item the app meets is known) and
        /// the levels held there.
        /// </summary>
        public JObject WarehouseDownload(SmUser user, string employeeHeader)
        {
            RequireSelf(user, employeeHeader);
            return new JObject
            {
                ["Items"] = new JArray(StockItems),
                ["Lots"] = new JArray(WarehouseLevels.Where(l => l.Long("WarehouseID") == user.WarehouseID)),
                ["last_update"] = DateTime.Now
            };
        }

        public JObject GetOptions() => JObject.FromObject(Options);

        #endregion

        #region Online searches

        /// <summary>
        /// The customer's equipment register, filtered by the search text (name, serial, ID number,
        /// make, model, location), 50 to a page.
        /// </summary>
        public JObject EquipmentsByCustomer(long customerID, string searchString)
        {
            const int pageSize = 50;
            var found = Equipment.Where(e => e.Long("custid") == customerID && Matches(e, searchString, "n", "sn", "id", "mk", "mod", "l", "sl")).ToList();
            return new JObject
            {
                ["Results"] = new JArray(found.Take(pageSize)),
                ["ItemCount"] = found.Count,
                ["PageSize"] = pageSize
            };
        }

        public JArray SearchStockList(string searchString) =>
            new JArray(StockItems.Where(s => Matches(s, searchString, "Code", "Name")));

        public JArray GetWarehouses() => new JArray(Warehouses);

        /// <summary>
        /// The stock of a warehouse: only what is held there, or (all) every stock item with its
        /// level, an empty one where the warehouse holds none.
        /// </summary>
        public JObject WarehouseItems(long warehouseID, bool all)
        {
            if (Warehouse(warehouseID) == null)
                throw ApiError.NotFound($"Warehouse {warehouseID} was not found.");
            var levels = all
                ? StockItems.Select(s => Level(warehouseID, s.Long("StockItemID")) ?? new JObject
                {
                    ["WarehouseItemID"] = 0,
                    ["WarehouseID"] = warehouseID,
                    ["StockItemID"] = s.Long("StockItemID"),
                    ["FreeStockQuantity"] = 0m,
                    ["AllocatedQuantity"] = 0m,
                    ["Serials"] = new JArray()
                }).ToList()
                : WarehouseLevels.Where(l => l.Long("WarehouseID") == warehouseID && (l.Dec("FreeStockQuantity") > 0 || l.Dec("AllocatedQuantity") > 0)).ToList();
            var itemIDs = new HashSet<long>(levels.Select(l => l.Long("StockItemID")));
            return new JObject
            {
                ["StockItems"] = new JArray(StockItems.Where(s => itemIDs.Contains(s.Long("StockItemID")))),
                ["WarhouseItemLevels"] = new JArray(levels)
            };
        }

        /// <summary>
        /// Earlier visits (complete, or begun before now) to the cases this equipment was on,
        /// newest first, with the parts used on each; the appointment being worked is left out.
        /// </summary>
        public JArray EquipmentHistory(long equipmentID, long currentAppointmentID)
        {
            if (EquipmentItem(equipmentID) == null)
                throw ApiError.NotFound($"Equipment {equipmentID} was not found.");
            currentAppointmentID = RealAppointmentID(currentAppointmentID);
            var caseIDs = new HashSet<long>(CaseEquipment.Where(l => l.Long("eid") == equipmentID).Select(l => l.Long("cid")));
            var visits = WorkAppointments
                .Where(a => caseIDs.Contains(a.Long("SiSMCaseID")) && a.Long("ObbezoAppointmentID") != currentAppointmentID)
                .Where(a => a.Date("ActualEndTime") != null || a.Date("BookedStartTime") < DateTime.Now)
                .OrderByDescending(a => a.Date("BookedStartTime"));
            return new JArray(visits.Select(a => new JObject
            {
                ["AppointmentID"] = a.Long("ObbezoAppointmentID"),
                ["CaseNumber"] = a.Str("CaseNumber"),
                ["AppointmentDate"] = a.Date("BookedStartTime"),
                ["Engineer"] = string.Join(", ", a.Longs("_EmployeeIDs").Select(id => sm.Employee(CompanyID, id)?.Name).Where(n => n != null)),
                ["WorkDescription"] = a.Str("WorkDescription"),
                ["UsedParts"] = new JArray(UsedStock.Where(u => u.Long("ObbezoAppointmentID") == a.Long("ObbezoAppointmentID")).Select(u => new JObject
                {
                    ["c"] = StockItem(u.Long("StockItemID"))?.Str("Code"),
                    ["n"] = StockItem(u.Long("StockItemID"))?.Str("Name"),
                    ["q"] = u.Dec("Quantity")
                }))
            }));
        }

        /// <summary>An attachment's file, as stored; no credentials needed (the image cache fetches it).</summary>
        public IResult DownloadAttachment(long attachmentID)
        {
            if (!AttachmentFiles.TryGetValue(attachmentID, out var file))
                throw ApiError.NotFound($"Attachment {attachmentID} was not found.");
            return Results.File(file.Content, file.ContentType ?? "application/octet-stream", file.FileName);
        }

        private static bool Matches(JObject record, string searchString, params string[] keys) =>
            string.IsNullOrWhiteSpace(searchString)
            || keys.Any(k => (record.Str(k) ?? "").IndexOf(searchString.Trim(), StringComparison.OrdinalIgnoreCase) >= 0);

        #endregion
    }
}
