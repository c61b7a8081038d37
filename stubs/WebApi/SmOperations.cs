// Stands in for the back office's SM write side: what the SM app's queued changes (sync items)
// do when they reach the server. Each checks its request against the data (404 for an unknown
// id, 422 for a broken rule) and stores the change on the appointment, case or stock it is about.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json.Linq;

namespace WebApi
{
    public sealed partial class SmCompanyData
    {
        private static readonly string[] AllocatedStatusText =
            { "Ready", "Unallocated", "Awaiting Despatch", "On Order", "Awaiting Allocation", "Picking", "In Transit" };

        private const int AllocatedReady = 0, AllocatedUsed = 101, AllocatedKeptInVehicle = 102;
        private const int TransferDespatched = 40, TransferReceived = 50;
        private const int TraceableNot = 0;

        #region SMAppAppointments

        /// <summary>
        /// A time booking, matched on its MobileID: a new one is added to the appointment, a known
        /// one is changed (unless billed).
        /// </summary>
        public JObject PostTimeBooking(SmUser user, JObject body)
        {
            var appointment = AppointmentOr404(body.Long("ObbezoAppointmentID"));
            var start = body.Date("ActualStartTime");
            var end = body.Date("ActualEndTime");
            if (start == null)
                throw ApiError.Rule("A time booking needs a start time.");
            if (end != null && end <= start)
                throw ApiError.Rule($"The end time ({end:g}) must be after the start time ({start:g}).");
            var employees = body.Longs("ObbezoEmployeeIDs").ToList();
            if (employees.Count == 0)
                employees.Add(user.SIJCEMPID);
            foreach (var employee in employees.Where(e => sm.Employee(CompanyID, e) == null))
                throw ApiError.Rule($"Employee {employee} is not known.");

            var mobileID = body.Str("MobileID") ?? Guid.NewGuid().ToString();
            var bookings = appointment.Array("AppointmentTimeBookings");
            var booking = bookings.OfType<JObject>().FirstOrDefault(b => b.Str("MobileID") == mobileID);
            if (booking != null && booking.Bool("IsBilled"))
                throw ApiError.Rule($"The time booking from {booking.Date("StartTime"):g} has been billed and can no longer be changed.");
            if (booking == null)
            {
                booking = new JObject
                {
                    ["TimeBookingID"] = WorkAppointments.Concat(TravelAppointments).SelectMany(a => a.Objects("AppointmentTimeBookings")).NextId("TimeBookingID"),
                    ["MobileID"] = mobileID,
                    ["IsBilled"] = false
                };
                bookings.Add(booking);
            }
            booking["ObbezoAppointmentID"] = appointment.Long("ObbezoAppointmentID");
            booking["ObbezoEmployeeIDs"] = new JArray(employees);
            booking["StartTime"] = start;
            booking["EndTime"] = end;
            booking["IsEstimate"] = body.Bool("IsEstimate");
            booking["ActualStartTimeEntered"] = true;
            booking["ActualEndTimeEntered"] = end != null;
            return booking;
        }

        public JObject ArrivalSignature(SmUser user, JObject body)
        {
            var appointment = WorkAppointmentOr404(body.Long("AppointmentID"));
            RequireCaseOf(appointment, body.Long("CaseID"));
            RequireNotComplete(appointment);
            appointment["ArrivalSignature"] = body.Str("SignatureJson");
            appointment["ArrivalSignedBy"] = body.Str("SignedBy");
            appointment["Latitude"] = body["Latitude"] ?? 0;
            appointment["Longitude"] = body["Longitude"] ?? 0;
            appointment["_ArrivalTime"] = body.Date("Time") ?? DateTime.Now;
            return appointment;
        }

        /// <summary>
        /// Departure: the signature, who signed, where the report goes, and the case's new
        /// sub-status; the appointment is complete from the departure time on.
        /// </summary>
        public JObject UpdateDepartureData(SmUser user, JObject body)
        {
            var appointment = WorkAppointmentOr404(body.Long("AppointmentID"));
            var caseModel = RequireCaseOf(appointment, body.Long("CaseID"));
            RequireNotComplete(appointment);
            var email = body.Str("Email");
            if (!string.IsNullOrWhiteSpace(email) && !email.Contains("@"))
                throw ApiError.Rule($"'{email}' is not an e-mail address.");
            var subStatusID = body.LongOrNull("CaseSubStatusID") ?? 0;
            if (subStatusID != 0)
            {
                var subStatus = CaseSubStatuses.FirstOrDefault(s => s.Long("SiSMDocumentSubStatusID") == subStatusID)
                    ?? throw ApiError.Rule($"Case sub-status {subStatusID} is not known.");
                caseModel["SiSMDocumentSubStatusID"] = subStatusID;
                caseModel["SiSMDocumentSubStatusName"] = subStatus.Str("Name");
            }
            appointment["DepartureSignature"] = body.Str("SignatureJson");
            appointment["DepartureSignedBy"] = body.Str("SignedBy");
            appointment["ReportingEmail"] = email;
            appointment["Latitude"] = body["Latitude"] ?? 0;
            appointment["Longitude"] = body["Longitude"] ?? 0;
            appointment["ActualEndTime"] = body.Date("Time") ?? DateTime.Now;
            return appointment;
        }

        public JObject WorkLog(SmUser user, JObject body)
        {
            var appointment = WorkAppointmentOr404(body.Long("ObbezoAppointmentID"));
            var statusID = body.LongOrNull("CaseTrackingStatusID");
            if (statusID.HasValue && statusID != 0 && !TrackingStatuses.Any(s => s.Long("CaseTrackingStatusID") == statusID))
                throw ApiError.Rule($"Case tracking status {statusID} is not known.");
            var teamID = body.LongOrNull("ObbezoTeamID");
            if (teamID.HasValue && teamID != 0 && !Teams.Any(t => t.Long("TeamId") == teamID))
                throw ApiError.Rule($"Team {teamID} is not known.");
            appointment["WorkDescription"] = body.Str("WorkDescription");
            appointment["FurtherAction"] = body.Str("FurtherAction");
            appointment["IsWorkComplete"] = body.Bool("IsWorkComplete");
            appointment["CaseTrackingStatusID"] = statusID;
            appointment["ObbezoTeamID"] = teamID;
            appointment["IsWorkLogSubmitted"] = true;
            return appointment;
        }

        /// <summary>The answers to the appointment questions; a required question needs an answer.</summary>
        public JObject PostAppointmentQuestions(SmUser user, JObject body)
        {
            var appointment = WorkAppointmentOr404(body.Long("ObbezoAppointmentID"));
            var answers = body.Objects("QuestionAnswers").ToList();
            foreach (var answer in answers)
            {
                var question = AppointmentQuestions.FirstOrDefault(q => q.Long("aqid") == answer.Long("QuestionID"))
                    ?? throw ApiError.Rule($"Appointment question {answer.Long("QuestionID")} is not known.");
                if (question.Bool("req") && string.IsNullOrWhiteSpace(answer.Str("Answer")) && string.IsNullOrEmpty(answer.Str("AnswerFile")))
                    throw ApiError.Rule($"The question '{question.Str("qt")}' needs an answer.");
            }
            appointment["_QuestionAnswers"] = new JArray(answers.Select(a => a.DeepClone()));
            appointment["AppQuestionsCompletedDate"] = body.Date("CompletedTime") ?? DateTime.Now;
            return appointment;
        }

        /// <summary>
        /// An equipment report (checklist or workflow answers), kept on the equipment of the
        /// appointment's case; a report sent again with the same Guid replaces the earlier one.
        /// </summary>
        public JObject PostEquipmentReport(SmUser user, JObject body)
        {
            var appointment = WorkAppointmentOr404(body.Long("ObbezoAppointmentID"));
            var equipmentID = body.Long("ObbezoEquipmentID");
            var caseID = appointment.Long("SiSMCaseID");
            var link = CaseEquipmentLink(caseID, equipmentID)
                ?? throw ApiError.Rule($"Equipment {equipmentID} is not on case {appointment.Str("CaseNumber")}.");
            var workflowID = body.Long("WorkflowID");
            if (workflowID != 0 && !Workflows.Any(w => w.Long("WorkflowID") == workflowID))
                throw ApiError.Rule($"Workflow {workflowID} is not known.");

            var partial = false;
            var answers = new JArray();
            foreach (var answer in body.Objects("QuestionAnswers"))
            {
                var question = EquipmentQuestions.FirstOrDefault(q => q.Long("eqid") == answer.Long("QuestionID"))
                    ?? throw ApiError.Rule($"Equipment question {answer.Long("QuestionID")} is not known.");
                if (question.Bool("req") && !answer.Bool("Inactive") && string.IsNullOrWhiteSpace(answer.Str("Answer")))
                    partial = true;
                answers.Add(new JObject
                {
                    ["QuestionID"] = answer.Long("QuestionID"),
                    ["WorkflowItemID"] = answer.LongOrNull("WorkflowItemID"),
                    ["WorkflowGridItemID"] = answer.LongOrNull("WorkflowGridItemID"),
                    ["Inactive"] = answer.Bool("Inactive"),
                    ["Answer"] = answer.Str("Answer"),
                    ["_AnswerFile"] = answer.Str("AnswerFile")
                });
            }

            var guid = body.Str("Guid") ?? Guid.NewGuid().ToString();
            var reports = link.Array("EquipmentQuestionResponses");
            var report = reports.OfType<JObject>().FirstOrDefault(r => r.Str("g") == guid);
            if (report == null)
            {
                report = new JObject
                {
                    ["eqrid"] = CaseEquipment.SelectMany(l => l.Objects("EquipmentQuestionResponses")).NextId("eqrid"),
                    ["g"] = guid
                };
                reports.Add(report);
            }
            report["cid"] = caseID;
            report["aid"] = appointment.Long("ObbezoAppointmentID");
            report["wfid"] = workflowID;
            report["eqid"] = equipmentID;
            report["ecid"] = link.Long("ecid");
            report["pc"] = partial;
            report["ud"] = body.Date("CompletedTime") ?? DateTime.Now;
            report["rs"] = body.Long("ReportStatus");
            report["QAs"] = answers;
            return report;
        }

        private JObject RequireCaseOf(JObject appointment, long caseID)
        {
            var caseModel = CaseOr404(caseID);
            if (caseModel.Long("SiSMCaseId") != appointment.Long("SiSMCaseID"))
                throw ApiError.Rule($"Appointment {appointment.Long("ObbezoAppointmentID")} is not on case {caseModel.Str("CaseNumber")}.");
            return caseModel;
        }

        private static void RequireNotComplete(JObject appointment)
        {
            if (appointment.Date("ActualEndTime") != null)
                throw ApiError.Rule($"Appointment {appointment.Str("CaseNumber")} ({appointment.Long("NumberForCase")}) is already complete.");
        }

        #endregion

        #region SMAppCases

        public JObject AddUpdateTrackingNote(SmUser user, JObject body)
        {
            var caseModel = CaseOr404(body.Long("CaseID"));
            var text = body.Str("TrackingNote");
            if (string.IsNullOrWhiteSpace(text))
                throw ApiError.Rule("A tracking note needs some text.");
            if (body.Long("EmployeeID") != 0)
                RequireSelf(user, body.Long("EmployeeID"));
            var appointmentID = body.Long("ObbezoAppointmentID");
            if (appointmentID != 0)
                appointmentID = AppointmentOr404(appointmentID).Long("ObbezoAppointmentID");
            var statusID = body.LongOrNull("StatusID");
            JObject status = null;
            if (statusID.HasValue && statusID != 0)
                status = TrackingStatuses.FirstOrDefault(s => s.Long("CaseTrackingStatusID") == statusID)
                    ?? throw ApiError.Rule($"Case tracking status {statusID} is not known.");

            var time = body.Date("DateCreated") ?? DateTime.Now;
            var note = new JObject
            {
                ["TrackingNoteID"] = Cases.SelectMany(c => c.Objects("TrackingNotes")).NextId("TrackingNoteID"),
                ["SiSMCaseID"] = caseModel.Long("SiSMCaseId"),
                ["ObbezoAppointmentID"] = appointmentID,
                ["Note"] = text,
                ["Status"] = status?.Str("Name"),
                ["StatusID"] = status == null ? null : statusID,
                ["Time"] = time,
                ["User"] = user.Username,
                ["Read"] = true,
                ["CanEdit"] = false,
                ["Latitude"] = body["Latitude"] ?? 0,
                ["Longtitude"] = body["Longitude"] ?? 0
            };
            caseModel.Array("TrackingNotes").Add(note);
            if (status != null)
                caseModel["LastTrackingStatus"] = status.Str("Name");
            caseModel["LastTrackingDateTime"] = time;
            return note;
        }

        /// <summary>
        /// A case the engineer opened on the device, with its one appointment for them. The device's
        /// temporary IDs are remembered, so its later changes find the case; sending the same
        /// temporary appointment again updates the case instead of opening another.
        /// </summary>
        public JObject CreateAdHocCase(SmUser user, JObject body)
        {
            RequireSelf(user, body.Long("SiJcEmpID"));
            foreach (var field in new[] { "Company", "Contact", "ProblemDetails" })
                if (string.IsNullOrWhiteSpace(body.Str(field)))
                    throw ApiError.Rule($"An ad-hoc case needs {(field == "ProblemDetails" ? "the problem details" : "a " + field.ToLowerInvariant())}.");
            var start = body.Date("StartTime") ?? DateTime.Now;
            var end = body.Date("EndTime") ?? start.AddHours(1);
            if (end <= start)
                throw ApiError.Rule("The end time must be after the start time.");

            var tempAppointmentID = body.Long("TempAppointmentID");
            var tempCaseID = body.Long("TempCaseID");
            JObject caseModel, appointment;
            if (tempAppointmentID != 0 && AdHocAppointmentIDs.TryGetValue(tempAppointmentID, out var knownID))
            {
                appointment = WorkAppointments.First(a => a.Long("ObbezoAppointmentID") == knownID);
                caseModel = Case(appointment.Long("SiSMCaseID"));
            }
            else
            {
                var caseID = Cases.NextId("SiSMCaseId");
                caseModel = new JObject
                {
                    ["SiSMCaseId"] = caseID,
                    ["CaseNumber"] = "CASE-" + caseID,
                    ["SiSMDocumentStatusName"] = "Open",
                    ["CaseType"] = "Ad-hoc",
                    ["TrackingNotes"] = new JArray(),
                    ["Attachments"] = new JArray()
                };
                Cases.Add(caseModel);
                appointment = new JObject
                {
                    ["ObbezoAppointmentID"] = WorkAppointments.Concat(TravelAppointments).NextId("ObbezoAppointmentID"),
                    ["SiSMCaseID"] = caseID,
                    ["CaseNumber"] = caseModel.Str("CaseNumber"),
                    ["NumberForCase"] = 1,
                    ["AppointmentType"] = 1,
                    ["AdHoc"] = true,
                    ["Confirmed"] = true,
                    ["AppointmentTimeBookings"] = new JArray(),
                    ["_EmployeeIDs"] = new JArray(user.SIJCEMPID)
                };
                WorkAppointments.Add(appointment);
                if (tempAppointmentID != 0)
                    AdHocAppointmentIDs[tempAppointmentID] = appointment.Long("ObbezoAppointmentID");
                if (tempCaseID != 0)
                    AdHocCaseIDs[tempCaseID] = caseID;
            }
            caseModel["CallDate"] = body.Date("CallDate") ?? DateTime.Now;
            caseModel["Description"] = body.Str("ProblemDetails");
            caseModel["Summary"] = body.Str("ProblemDetails");
            caseModel["ContactName"] = body.Str("Contact");
            caseModel["ContactEmail"] = body.Str("ContactEmail");
            caseModel["LocationPostCode"] = body.Str("PostCode");
            caseModel["CRMCompany"] = body.Str("Company");
            appointment["CompanyName"] = body.Str("Company");
            appointment["BookedStartTime"] = start;
            appointment["BookedEndTime"] = end;
            return new JObject
            {
                ["SiSMCaseID"] = caseModel.Long("SiSMCaseId"),
                ["CaseNumber"] = caseModel.Str("CaseNumber"),
                ["ObbezoAppointmentID"] = appointment.Long("ObbezoAppointmentID")
            };
        }

        #endregion

        #region SMAppEquipment

        /// <summary>Puts a piece of the case customer's equipment on the case.</summary>
        public JObject AddEquipmentToCase(SmUser user, JObject body)
        {
            var caseModel = CaseOr404(body.Long("SiSMCaseID"));
            var equipmentID = body.Long("EquipmentID");
            var equipment = EquipmentItem(equipmentID) ?? throw ApiError.NotFound($"Equipment {equipmentID} was not found.");
            var caseID = caseModel.Long("SiSMCaseId");
            if (CaseEquipmentLink(caseID, equipmentID) != null)
                throw ApiError.Rule($"{equipment.Str("n")} is already on case {caseModel.Str("CaseNumber")}.");
            var customerID = caseModel.LongOrNull("SLCustomerAccountID");
            if (customerID.HasValue && equipment.Long("custid") != customerID)
                throw ApiError.Rule($"{equipment.Str("n")} belongs to another customer than case {caseModel.Str("CaseNumber")}.");
            var link = new JObject
            {
                ["ecid"] = CaseEquipment.NextId("ecid"),
                ["eid"] = equipmentID,
                ["cid"] = caseID,
                ["ctid"] = caseModel.Long("CaseTypeID"),
                ["stid"] = equipment["stid"] ?? 0,
                ["stn"] = equipment["stn"],
                ["EquipmentQuestionResponses"] = new JArray()
            };
            CaseEquipment.Add(link);
            return CaseEquipmentRecord(link);
        }

        public JObject RemoveEquipmentFromCase(SmUser user, JObject body)
        {
            var caseModel = CaseOr404(body.Long("SiSMCaseID"));
            var equipmentID = body.Long("EquipmentID");
            var link = CaseEquipmentLink(caseModel.Long("SiSMCaseId"), equipmentID)
                ?? throw ApiError.Rule($"Equipment {equipmentID} is not on case {caseModel.Str("CaseNumber")}.");
            CaseEquipment.Remove(link);
            return CaseEquipmentRecord(link);
        }

        #endregion

        #region SMAppStock

        /// <summary>
        /// Parts used on an appointment straight from a warehouse: there must be that much free
        /// stock (and, for a traceable item, those serials), which is then taken off.
        /// </summary>
        public JObject BookWarehouseItem(SmUser user, JObject body)
        {
            var appointment = AppointmentOr404(body.Long("ObbezoAppointmentID"));
            var item = StockItemOr404(body.Long("StockItemID"));
            var warehouseID = body.Long("WarehouseID");
            var warehouse = Warehouse(warehouseID) ?? throw ApiError.NotFound($"Warehouse {warehouseID} was not found.");
            var quantity = PositiveQuantity(body);
            var level = Level(warehouseID, item.Long("StockItemID"));
            var free = level?.Dec("FreeStockQuantity") ?? 0m;
            if (free < quantity)
                throw ApiError.Rule($"Insufficient free stock of {StockItemName(item)} in {warehouse.Str("Name")}: {quantity:0.##} requested, {free:0.##} available.");
            var serials = body.Objects("Serials").ToList();
            TakeSerials(item, level, warehouse, quantity, serials, allocated: false);
            level["FreeStockQuantity"] = free - quantity;
            return RecordUse(user, appointment, item.Long("StockItemID"), warehouseID, quantity, body.Long("EquipmentID"), serials);
        }

        /// <summary>
        /// Stock allocated to a case, used on it (UseItemOnCase) or kept on the van (UseItemOnCar);
        /// only stock that is ready (on the van) can be actioned, and no more than was allocated. A
        /// part of the allocation is split off into its own row.
        /// </summary>
        public JObject ActionAllocatedItem(SmUser user, JObject body)
        {
            var allocationID = body.Long("SiSMStockAvailableForCaseID");
            var guid = body.Str("GUID");
            // The GUID first: stock the app allocated itself carries a number of the phone's own.
            var allocation = AllocatedStock.FirstOrDefault(a => guid != null && a.Str("GUID") == guid)
                ?? AllocatedStock.FirstOrDefault(a => allocationID != 0 && a.Long("CaseAllocatedStockID") == allocationID)
                ?? throw ApiError.NotFound($"Allocated stock {allocationID} was not found.");
            if (body.Long("SiJCEmpID") != 0)
                RequireSelf(user, body.Long("SiJCEmpID"));
            var item = StockItem(allocation.Long("StockItemID"));
            var status = (int)allocation.Long("Status");
            if (status != AllocatedReady)
                throw ApiError.Rule(status < AllocatedStatusText.Length
                    ? $"{StockItemName(item)} allocated to case {Case(allocation.Long("SiSMCaseID"))?.Str("CaseNumber")} is {AllocatedStatusText[status]}, not on the van yet."
                    : $"{StockItemName(item)} allocated to case {Case(allocation.Long("SiSMCaseID"))?.Str("CaseNumber")} has already been used or returned.");
            var quantity = PositiveQuantity(body);
            if (quantity > allocation.Dec("Quantity"))
                throw ApiError.Rule($"Only {allocation.Dec("Quantity"):0.##} of {StockItemName(item)} is allocated; {quantity:0.##} requested.");
            var appointment = AppointmentOr404(body.Long("ObbezoAppointmentID"));
            var keep = body.Long("Action") == 1;

            var warehouseID = allocation.Long("UsageWarehouseID") != 0 ? allocation.Long("UsageWarehouseID") : user.WarehouseID;
            var level = LevelOrNew(warehouseID, allocation.Long("StockItemID"));
            level["AllocatedQuantity"] = Math.Max(0m, level.Dec("AllocatedQuantity") - quantity);
            if (keep)
                level["FreeStockQuantity"] = level.Dec("FreeStockQuantity") + quantity;
            else
            {
                var serials = body.Objects("Serials").ToList();
                TakeSerials(item, level, Warehouse(warehouseID), quantity, serials, allocated: true);
                RecordUse(user, appointment, allocation.Long("StockItemID"), warehouseID, quantity, body.Long("EquipmentID"), serials);
            }

            var actioned = allocation;
            if (quantity < allocation.Dec("Quantity"))
            {
                allocation["Quantity"] = allocation.Dec("Quantity") - quantity;
                actioned = (JObject)allocation.DeepClone();
                actioned["CaseAllocatedStockID"] = AllocatedStock.NextId("CaseAllocatedStockID");
                actioned["GUID"] = Guid.NewGuid().ToString();
                actioned["Quantity"] = quantity;
                actioned["StockTransferItemID"] = 0;
                AllocatedStock.Add(actioned);
            }
            actioned["Status"] = keep ? AllocatedKeptInVehicle : AllocatedUsed;
            actioned["Location"] = keep ? "Kept on Vehicle" : "Customer (SOP)";
            actioned["ObbezoAppointmentID"] = appointment.Long("ObbezoAppointmentID");
            actioned["AppointmentNumberForCase"] = appointment.Long("NumberForCase");
            return actioned;
        }

        /// <summary>
        /// Stock allocated to a case from the engineer's van: existing free stock (there must be
        /// enough), or found stock (with a reason), which adds to the van. The same GUID sent again
        /// changes nothing.
        /// </summary>
        public JObject AllocateStockToCase(SmUser user, JObject body)
        {
            var guid = body.Str("GUID");
            var existing = guid == null ? null : AllocatedStock.FirstOrDefault(a => a.Str("GUID") == guid);
            if (existing != null)
                return existing;
            var caseModel = CaseOr404(body.Long("CaseID"));
            var item = StockItemOr404(body.Long("StockItemID"));
            var quantity = PositiveQuantity(body);
            var found = body.Bool("FoundStock");
            var reason = body.Str("FoundStockReason");
            if (found && string.IsNullOrWhiteSpace(reason))
                throw ApiError.Rule("Found stock needs a reason.");
            var warehouse = Warehouse(user.WarehouseID);
            var level = LevelOrNew(user.WarehouseID, item.Long("StockItemID"));
            var serials = body.Objects("Serials").ToList();
            if (found)
            {
                foreach (var serial in serials)
                    AddSerial(level, serial.Str("ID"), serial.Dec("Quantity"), allocated: true);
            }
            else
            {
                var free = level.Dec("FreeStockQuantity");
                if (free < quantity)
                    throw ApiError.Rule($"Insufficient free stock of {StockItemName(item)} in {warehouse?.Str("Name")}: {quantity:0.##} requested, {free:0.##} available.");
                foreach (var serial in serials)
                {
                    var held = FindSerial(level, serial.Str("ID"))
                        ?? throw ApiError.Rule($"Serial {serial.Str("ID")} of {StockItemName(item)} is not in {warehouse?.Str("Name")}.");
                    held["QuantityAllocated"] = held.Dec("QuantityAllocated") + serial.Dec("Quantity");
                }
                level["FreeStockQuantity"] = free - quantity;
            }
            level["AllocatedQuantity"] = level.Dec("AllocatedQuantity") + quantity;

            var caseID = caseModel.Long("SiSMCaseId");
            var appointment = AppointmentsOf(user, WorkAppointments).Where(a => a.Long("SiSMCaseID") == caseID)
                .OrderBy(a => a.Date("ActualEndTime") != null).ThenByDescending(a => a.Date("BookedStartTime")).FirstOrDefault();
            var allocation = new JObject
            {
                ["CaseAllocatedStockID"] = AllocatedStock.NextId("CaseAllocatedStockID"),
                ["StockItemID"] = item.Long("StockItemID"),
                ["GUID"] = guid ?? Guid.NewGuid().ToString(),
                ["Quantity"] = quantity,
                ["SiSMCaseID"] = caseID,
                ["ObbezoAppointmentID"] = appointment?.Long("ObbezoAppointmentID") ?? 0,
                ["AppointmentNumberForCase"] = appointment?.Long("NumberForCase") ?? 0,
                ["SiJcEmpID"] = user.SIJCEMPID,
                ["UsageWarehouseID"] = user.WarehouseID,
                ["BillingNote"] = found ? reason : null,
                ["StockTransferItemID"] = 0,
                ["Status"] = AllocatedReady,
                ["IsMine"] = true,
                ["Location"] = "Van",
                ["Serials"] = new JArray(serials.Select(s => new JObject
                {
                    ["IdentificationNo"] = s.Str("ID"),
                    ["QuantityInStock"] = s.Dec("Quantity"),
                    ["QuantityAllocated"] = s.Dec("Quantity")
                }))
            };
            AllocatedStock.Add(allocation);
            return allocation;
        }

        private JObject StockItemOr404(long stockItemID) =>
            StockItem(stockItemID) ?? throw ApiError.NotFound($"Stock item {stockItemID} was not found.");

        private static decimal PositiveQuantity(JObject body)
        {
            var quantity = body.Dec("Quantity");
            if (quantity <= 0)
                throw ApiError.Rule("The quantity must be more than zero.");
            return quantity;
        }

        /// <summary>
        /// A traceable item needs serials (or batches) for the whole quantity, each held in the
        /// warehouse in that quantity; they are taken off (emptied ones removed).
        /// </summary>
        private void TakeSerials(JObject item, JObject level, JObject warehouse, decimal quantity, List<JObject> serials, bool allocated)
        {
            if (item.Long("TraceableType") == TraceableNot)
                return;
            if (serials.Sum(s => s.Dec("Quantity")) != quantity)
                throw ApiError.Rule($"{StockItemName(item)} is traceable: choose serials for the whole quantity ({quantity:0.##}).");
            foreach (var serial in serials)
            {
                var held = FindSerial(level, serial.Str("ID"));
                if (held == null || held.Dec("QuantityInStock") < serial.Dec("Quantity"))
                    throw ApiError.Rule($"Serial {serial.Str("ID")} of {StockItemName(item)} is not in {warehouse?.Str("Name")} in that quantity.");
            }
            foreach (var serial in serials)
            {
                var held = FindSerial(level, serial.Str("ID"));
                held["QuantityInStock"] = held.Dec("QuantityInStock") - serial.Dec("Quantity");
                if (allocated)
                    held["QuantityAllocated"] = Math.Max(0m, held.Dec("QuantityAllocated") - serial.Dec("Quantity"));
                if (held.Dec("QuantityInStock") <= 0)
                    held.Remove();
            }
        }

        private static JObject FindSerial(JObject level, string identificationNo) =>
            level?.Objects("Serials").FirstOrDefault(s => string.Equals(s.Str("IdentificationNo"), identificationNo, StringComparison.OrdinalIgnoreCase));

        private void AddSerial(JObject level, string identificationNo, decimal quantity, bool allocated, long traceableItemID = 0)
        {
            var held = FindSerial(level, identificationNo);
            if (held == null)
            {
                held = new JObject
                {
                    ["TraceableItemID"] = traceableItemID != 0 ? traceableItemID : WarehouseLevels.SelectMany(l => l.Objects("Serials")).NextId("TraceableItemID"),
                    ["WarehouseItemID"] = level.Long("WarehouseItemID"),
                    ["IdentificationNo"] = identificationNo,
                    ["QuantityInStock"] = 0m,
                    ["QuantityAllocated"] = 0m
                };
                level.Array("Serials").Add(held);
            }
            held["QuantityInStock"] = held.Dec("QuantityInStock") + quantity;
            if (allocated)
                held["QuantityAllocated"] = held.Dec("QuantityAllocated") + quantity;
        }

        private JObject RecordUse(SmUser user, JObject appointment, long stockItemID, long warehouseID, decimal quantity, long equipmentID, List<JObject> serials)
        {
            var use = new JObject
            {
                ["UsedStockID"] = UsedStock.NextId("UsedStockID"),
                ["ObbezoAppointmentID"] = appointment.Long("ObbezoAppointmentID"),
                ["SiSMCaseID"] = appointment.Long("SiSMCaseID"),
                ["StockItemID"] = stockItemID,
                ["WarehouseID"] = warehouseID,
                ["Quantity"] = quantity,
                ["EquipmentID"] = equipmentID,
                ["EmployeeID"] = user.SIJCEMPID,
                ["Time"] = DateTime.Now,
                ["Serials"] = new JArray(serials.Select(s => s.DeepClone()))
            };
            UsedStock.Add(use);
            return use;
        }

        #endregion

        #region SMAppStockTransfer

        /// <summary>
        /// Receiving a despatched transfer on the engineer's van: its lines join the van's free
        /// stock, or (case lines) make the case's allocated stock ready on the van.
        /// </summary>
        public JObject ReceiveStockTransfer(SmUser user, long stockTransferID)
        {
            var transfer = TransferOr404(stockTransferID);
            if (transfer.Long("_ToWarehouseID") != user.WarehouseID)
                throw ApiError.Rule($"Stock transfer {transfer.Str("Reference")} is for {transfer.Str("To")}, not your warehouse.");
            var status = transfer.Long("Status");
            if (status == TransferReceived)
                throw ApiError.Rule($"Stock transfer {transfer.Str("Reference")} has already been received.");
            if (status != TransferDespatched)
                throw ApiError.Rule($"Stock transfer {transfer.Str("Reference")} has not been despatched yet.");

            foreach (var line in transfer.Objects("Items"))
            {
                var level = LevelOrNew(user.WarehouseID, line.Long("StockItemID"));
                var caseLine = line.Bool("IsSM");
                foreach (var serial in line.Objects("Serials"))
                    AddSerial(level, serial.Str("IdentificationNo"), serial.Dec("QuantityInStock"), caseLine, serial.Long("TraceableItemID"));
                if (caseLine)
                {
                    level["AllocatedQuantity"] = level.Dec("AllocatedQuantity") + line.Dec("Quantity");
                    var allocation = AllocatedStock.FirstOrDefault(a => a.Long("StockTransferItemID") == line.Long("ObbezoStockTransferItemID"));
                    if (allocation != null)
                    {
                        allocation["Status"] = AllocatedReady;
                        allocation["Location"] = "Available";
                        allocation["UsageWarehouseID"] = user.WarehouseID;
                    }
                }
                else
                {
                    level["FreeStockQuantity"] = level.Dec("FreeStockQuantity") + line.Dec("Quantity");
                }
            }
            transfer["Status"] = TransferReceived;
            transfer["_ReceivedTime"] = DateTime.Now;
            return transfer;
        }

        #endregion

        #region SMAppAttachmentUpload

        /// <summary>A file sent as the multipart part "file", stored on the case as an online attachment.</summary>
        public JObject UploadCaseAttachment(SmUser user, long caseID, IFormCollection form, string origin)
        {
            var caseModel = CaseOr404(caseID);
            var file = form?.Files.GetFile("file") ?? throw ApiError.Rule("No file was sent (multipart part 'file').");
            byte[] content;
            using (var stream = file.OpenReadStream())
            using (var memory = new MemoryStream())
            {
                stream.CopyTo(memory);
                content = memory.ToArray();
            }
            var fileName = Path.GetFileName(file.FileName ?? "attachment");
            var extension = Path.GetExtension(fileName).TrimStart('.').ToLowerInvariant();
            var contentType = ContentTypeOf(extension) ?? (string.IsNullOrEmpty(file.ContentType) ? "application/octet-stream" : file.ContentType);
            var id = Math.Max(Cases.SelectMany(c => c.Objects("Attachments")).NextId("AttachmentID"), AttachmentFiles.Keys.DefaultIfEmpty(0).Max() + 1);
            var attachment = new JObject
            {
                ["AttachmentID"] = id,
                ["SiSMCaseID"] = caseModel.Long("SiSMCaseId"),
                ["Location"] = 0,
                ["FileName"] = fileName,
                ["FileType"] = extension,
                ["ContentType"] = contentType,
                ["LastModified"] = DateTime.Now,
                ["_UploadedBy"] = user.SIJCEMPID
            };
            caseModel.Array("Attachments").Add(attachment);
            AttachmentFiles[id] = new AttachmentFile(fileName, contentType, content);
            var reply = (JObject)attachment.DeepClone();
            reply["AccessPath"] = AttachmentUrl(id, origin);
            return reply;
        }

        private static string ContentTypeOf(string extension)
        {
            switch (extension)
            {
                case "jpg":
                case "jpeg": return "image/jpeg";
                case "png": return "image/png";
                case "gif": return "image/gif";
                case "bmp": return "image/bmp";
                case "pdf": return "application/pdf";
                case "txt": return "text/plain";
                case "mp4": return "video/mp4";
                default: return null;
            }
        }

        #endregion

        #region SMAppLocation

        public JObject LogEmployeeLocation(SmUser user, JObject body)
        {
            RequireSelf(user, body.Long("EmployeeID"));
            var location = new JObject
            {
                ["EmployeeID"] = user.SIJCEMPID,
                ["Latitude"] = body["Latitude"] ?? 0,
                ["Longitude"] = body["Longitude"] ?? 0,
                ["Time"] = body.Date("Time") ?? DateTime.Now
            };
            EmployeeLocations.Add(location);
            return location;
        }

        #endregion
    }
}
