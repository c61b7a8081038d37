/*
 * Records field-work submissions in the local repository and queues each one as a SyncItem that
 * describes an HTTP call to a server endpoint. The submissions covered are equipment question
 * answers, arrival and departure signatures, time bookings, stock receipts, tracking notes and
 * work logs. The methods follow the same order: save the local record, fill in the SyncItem found
 * by its foreign ID and sync type, await the optional onComplete callback, then send messages so
 * menus refresh and listeners learn a sync item was added. Because the lookup pairs foreign ID
 * with type, a repeated submission for the same record fills in the same SyncItem instead of
 * describing a second one. Each request body is built when the method runs, so later local changes
 * reach the server only through another call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obbezo.Xam.SM.Models.Objects;
using Autofac;
using Obbezo.Xam.SM.Models.Web;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Requests;
using Obbezo.Xam.SM.Models.Context;
using Newtonsoft.Json;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Activities;
using Obbezo.Xam.SM.Models.Extensions;
using Xamarin.Forms;
using Equipment = Obbezo.Xam.SM.Models.Objects.Equipment;
using Obbezo.Xam.SM.Models.Objects.Stock;

namespace Obbezo.Xam.SM.Models.UoW
{
    public partial class UnitOfWork : BaseRestService, IUnitOfWork
    {
        /// <summary>
        /// Saves the report and its answers locally, then queues an upload only when the report is
        /// complete or the app setting allows partially completed reports to be sent; isComplete
        /// false marks the report PartiallyCompleted.
        /// </summary>
        public async Task EquipmentQuestions(EquipmentQuestionResponse Report, bool isComplete, Equipment.ReportStatuses Status, Func<Task> onComplete)
        {
            Report.PartiallyCompleted = !isComplete;
            Report.ReportStatusE = Status;
            Report.UpdatedDate = DateTime.Now;
            // An ID of zero means the report has not been stored yet, so it is inserted; a Guid is
            // created only if none is set, and the same Guid is later sent in the request body.
            if(Report.EquipmentQuestionResponseID == 0)
            {
                if (String.IsNullOrEmpty(Report.Guid))
                {
                    Report.Guid = Guid.NewGuid().ToString();
                }
                LocalRepo.Insert(Report, true);
            }
            else
            {
                LocalRepo.Update(Report, false);
            }
            foreach (QIDandA qna in Report.QuestionsIDsAndAnswers)
            {
                // Each answer is matched on response, question, workflow item and grid cell
                // together. Answers that share a question ID under different workflow items or
                // grid cells stay as separate rows.
                LocalRepo.CreateUpdateRecord<QIDandA>(
                    c => c.EquipmentQuestionResponseID == qna.EquipmentQuestionResponseID &&
                    c.QuestionID == qna.QuestionID && 
                    c.WorkflowItemID == qna.WorkflowItemID && c.WorkflowGridItemID == qna.WorkflowGridItemID,
                    c =>
                    {
        
                        c.EquipmentQuestionResponseID = qna.EquipmentQuestionResponseID;
                        c.QuestionID = qna.QuestionID;
                        c.WorkflowGridItemID = qna.WorkflowGridItemID;
                        c.WorkflowItemID = qna.WorkflowItemID;
                        c.Answer = qna.Answer;
                        c.Inactive = qna.Inactive;
                    }, true);
            }
            // Reloads the related objects. The sync description below reads ObbezoEquipmentCase
            // and SiSMCase, and these must not be null.
            LocalRepo.PopulateChildren(Report);
            SyncItem syncItem = null;
            // Example: isComplete false with the setting off gives false, so no SyncItem is filled
            // in and syncItem stays null; the same flag guards the SyncItemAdded message further
            // down.
            bool updateServerWithChanges = isComplete || SMAppContext.Instance.GetSettingValue<bool>(AppSettings.AlowPartialEquipmentQuestionCompletion);
            if (updateServerWithChanges)
            {
                syncItem = LocalRepo.CreateUpdateRecord<SyncItem>(
                c => c.ForeignID == Report.EquipmentQuestionResponseID && c.Type == SyncItem.SyncType.EquipmentQuestions,
                item =>
                {
                    // A SyncItem found with a real Time keeps it, so re-saving a report does not
                    // reset when it was first queued; a null or MinValue time is replaced with
                    // now.
                    item.Time = (item.Time == null || item.Time == DateTime.MinValue) ? DateTime.Now : item.Time;
                    item.Description = "Service Item Report - " + Report.ObbezoEquipmentCase.Name + " (" + Report.SiSMCase.CaseNumber + ")";
                    item.ForeignID = Report.EquipmentQuestionResponseID;
                    item.Type = SyncItem.SyncType.EquipmentQuestions;
                    item.Method = SyncItem.HttpMethod.POST;
                    item.Target = "SMAppAppointments/PostEquipmentReport";
                    item.Parameters = null;

                    // The answer list is copied into the body at this point, including
                    // QuestionType, which the local answer rows written above do not set.
                    item.BodyObject = new PostEquipmentReportRequest()
                    {
                        ObbezoAppointmentID = Report.ObbezoAppointmentID,
                        ObbezoEquipmentID = Report.EquipmentID,
                        WorkflowID = Report.WorkflowID,
                        CompletedTime = DateTime.Now,
                        ReportStatus = Report.ReportStatusE,
                        Guid = Report.Guid,
                        QuestionAnswers = Report.QuestionsIDsAndAnswers.Select(c => new PostEquipmentReportRequest.PostQuestionAns()
                        {
                            Answer = c.Answer,
                            QuestionID = c.QuestionID,
                            WorkflowGridItemID = c.WorkflowGridItemID,
                            WorkflowItemID = c.WorkflowItemID,
                            Inactive = c.Inactive,
                            QuestionType = c.QuestionType
                        }).ToList()
                    };

                }, true);
            }

          

            // The callback is awaited before any message goes out, so listeners reacting to the
            // messages see whatever the callback has done.
            if (onComplete != null)
            {
                await onComplete();
            }
            if (updateServerWithChanges)
            {
                // syncItem is only non-null when updateServerWithChanges is true, which is why
                // this send repeats that check.
                FormsToolkit.MessagingService.Current.SendMessage("SyncItemAdded", syncItem.Description);
            }
            MessagingCenter.Instance.Send(new object(), "RefreshCaseMenu");
            MessagingCenter.Instance.Send(new object(), "EquipmentQuestionsAnswered");
        }

        /// <summary>
        /// Queues the arrival signature for the appointment, one SyncItem per appointment for this
        /// type, listing only the current user as the employee on site along with the appointment's
        /// stored coordinates.
        /// </summary>
        public async Task ArrivalSignature(Objects.WorkAppointment appointment, Func<Task> onComplete)
        {
            var user = GetCurrentUserLoginSync();
            var userID = user.UserID;
            SyncItem syncItem = null;

            // The request body copies the signature fields from the appointment now, so the
            // appointment should hold the final signature before this call.
            syncItem = LocalRepo.CreateUpdateRecord<SyncItem>(
            c => c.ForeignID == appointment.ObbezoAppointmentID && c.Type == SyncItem.SyncType.ArrivalSignature,
            item =>
            {
                item.Time = (item.Time == null || item.Time == DateTime.MinValue) ? DateTime.Now : item.Time;
                item.Description = "Arrival Signature Sync - " + appointment.CaseNumber + " (" + appointment.NumberForCase + ")";
                item.ForeignID = appointment.ObbezoAppointmentID;
                item.Type = SyncItem.SyncType.ArrivalSignature;
                item.Method = SyncItem.HttpMethod.POST;
                item.Target = "SMAppAppointments/ArrivalSignature";
                item.Parameters = null;

                item.BodyObject = new ArrivalSignatureRequest()
                {
                    CaseID = appointment.SiSMCaseID,
                    AppointmentID = appointment.ObbezoAppointmentID,
                    SignatureJson = appointment.ArrivalSignature,
                    SignedBy = appointment.ArrivalSignedBy,
                    Time = DateTime.Now,
                    ObbezoEmployeeIDs = new List<long>() { userID },
                    Longitude = appointment.Longitude,
                    Latitude = appointment.Latitude
                };

            }, true);

            // The appointment is saved after the SyncItem is filled in; the local copy and the
            // queued body carry the same signature values.
            LocalRepo.Update(appointment, false);

            
            if (onComplete != null)
            {
                await onComplete();
            }
            MessagingCenter.Instance.Send(new object(), "RefreshCaseMenu");
            // The "Arrival" payload labels the location request so listeners can tell which event
            // triggered it.
            FormsToolkit.MessagingService.Current.SendMessage("ManualLocationRequested", "Arrival");
            FormsToolkit.MessagingService.Current.SendMessage("SyncItemAdded", syncItem.Description);
        }

        /// <summary>
        /// Queues the departure signature the same way as the arrival one, and also sends the
        /// reporting email and the sub-status of the appointment's case, so appointment.Case must
        /// be loaded before this call.
        /// </summary>
        public async Task DepartureSignature(WorkAppointment appointment, Func<Task> onComplete)
        {
            var user = GetCurrentUserLoginSync();
            var userID = user.UserID;
            SyncItem syncItem = null;

            // This sync type posts to a different endpoint from the arrival signature, so both can
            // be pending for the same appointment at once.
            syncItem = LocalRepo.CreateUpdateRecord<SyncItem>(
            c => c.ForeignID == appointment.ObbezoAppointmentID && c.Type == SyncItem.SyncType.DepartureSignature,
            item =>
            {
                item.Time = (item.Time == null || item.Time == DateTime.MinValue) ? DateTime.Now : item.Time;
                item.Description = "Departure Signature Sync - " + appointment.CaseNumber + " (" + appointment.NumberForCase + ")";
                item.ForeignID = appointment.ObbezoAppointmentID;
                item.Type = SyncItem.SyncType.DepartureSignature;
                item.Method = SyncItem.HttpMethod.POST;
                item.Target = "SMAppAppointments/UpdateDepartureData";
                item.Parameters = null;

                item.BodyObject = new UpdateDepartureDataRequest()
                {
                    CaseID = appointment.SiSMCaseID,
                    AppointmentID = appointment.ObbezoAppointmentID,
                    SignatureJson = appointment.DepartureSignature,
                    Time = DateTime.Now,
                    Email = appointment.ReportingEmail,
                    SignedBy = appointment.DepartureSignedBy,
                    CaseSubStatusID = appointment.Case.SiSMDocumentSubStatusID,
                    ObbezoEmployeeIDs = new List<long>() { userID },
                    Longitude = appointment.Longitude,
                    Latitude = appointment.Latitude
                };

            }, true);

            LocalRepo.Update(appointment, false);

            
            if (onComplete != null)
            {
                await onComplete();
            }
            MessagingCenter.Instance.Send(new object(), "RefreshCaseMenu");
            FormsToolkit.MessagingService.Current.SendMessage("ManualLocationRequested", "Departure");
            FormsToolkit.MessagingService.Current.SendMessage("SyncItemAdded", syncItem.Description);
        }

        /// <summary>
        /// Saves the time booking, queues it for the server and records a matching user activity,
        /// which may become the app's current activity.
        /// </summary>
        public async Task BookTime(CaseAppointment appointment, AppointmentTimeBooking timeBooking, Func<Task> onComplete)
        {
            var user = (UserLogin)GetCurrentUserLoginSync();
            // A positive ID means the booking already exists and is updated; zero or less inserts
            // it. Both the SyncItem and the activity below are looked up by TimeBookingID, so the
            // booking is saved first.
            if (timeBooking.TimeBookingID > 0)
            {
                LocalRepo.Update(timeBooking, true);
            }
            else
            {
                LocalRepo.Insert(timeBooking, true);
            }
            SyncItem syncItem = null;
            syncItem = LocalRepo.CreateUpdateRecord<SyncItem>(
            c => c.ForeignID == timeBooking.TimeBookingID && c.Type == SyncItem.SyncType.TimeBooking,
            item =>
            {
                item.Time = (item.Time == null || item.Time == DateTime.MinValue) ? DateTime.Now : item.Time;
                item.Description = "Time Booking - " + appointment.CaseNumber + " (" + appointment.NumberForCase + ")";
                item.ForeignID = timeBooking.TimeBookingID;
                item.Type = SyncItem.SyncType.TimeBooking;
                item.Method = SyncItem.HttpMethod.POST;
                item.Target = "SMAppAppointments/PostTimeBooking";
                item.Parameters = null;

                item.BodyObject = new TimeBookingRequest() {
                    MobileID = timeBooking.MobileID,
                    ObbezoEmployeeIDs = new List<long>() { user.UserID },
                    ObbezoAppointmentID = appointment.ObbezoAppointmentID,
                    ActualStartTime = timeBooking.StartTime.HasValue ? timeBooking.StartTime.RemoveSeconds() : null,
                    ActualEndTime = timeBooking.EndTime.HasValue ? timeBooking.EndTime.RemoveSeconds() : null,
                    IsEstimate = timeBooking.IsEstimate
                }; 

            }, true);

            // The activity type follows the appointment's kind: a WorkAppointment is Work, and any
            // other appointment is treated as a TravelAppointment, TravelTo when outbound and
            // TravelFrom otherwise.
            ActivityTypes t = ActivityTypes.Unknown;
            if (appointment is WorkAppointment)
            {
                t = ActivityTypes.Work;
            } else {
                var z = appointment as TravelAppointment;
                t = z.IsOutbound ? ActivityTypes.TravelTo : ActivityTypes.TravelFrom;
            }
            // The activity is matched on type and booking ID together, so rebooking the same time
            // booking fills in the same activity rather than adding another.
            var actForApp = LocalRepo.CreateUpdateRecord<UserActivity>(
                act => act.ActivityType == t && act.ForeignID == timeBooking.TimeBookingID,
                act=>
                {
                    act.ActivityType = t;
                    act.Description = "Case " + appointment.CaseNumber;
                    act.ForeignID = timeBooking.TimeBookingID;
                    act.Start = timeBooking.StartTime;
                    act.End = timeBooking.EndTime;
                }, true);
            // The activity's Active flag decides the outcome: an active activity becomes the
            // current one, otherwise the current activity is cleared.
            if (actForApp.Active)
            {
                SMAppContext.Instance.CurrentUserActivity = actForApp;
            }
            else
            {
                SMAppContext.Instance.CurrentUserActivity = null;
            }
            if (onComplete != null)
            {
                await onComplete();
            }


            FormsToolkit.MessagingService.Current.SendMessage("ManualLocationRequested", "Time booking");
            MessagingCenter.Instance.Send(new object(), "RefreshCaseMenu");
            MessagingCenter.Instance.Send(new object(), "TimeBooked");
            FormsToolkit.MessagingService.Current.SendMessage("SyncItemAdded", syncItem.Description);
        }

        /// <summary>
        /// Applies a received stock transfer to local warehouse levels, marks the transfer
        /// received, and queues a receipt call that carries only the transfer ID as a parameter.
        /// </summary>
        public async Task ReceiveStockTransfer(StockTransfer transfer, Func<Task> onComplete)
        {
            foreach (var item in transfer.Items)
            {
                var levelToUpdate = GetOrCreateWarehouseItemLevel(item.StockItemID);
                if (item.Serials != null && item.Serials.Count > 0)
                {
                    foreach (var stockTransSerial in item.Serials)
                    {
                        // Serials are matched by IdentificationNo within this item's warehouse
                        // level; an unknown number becomes a new traceable row with nothing
                        // allocated.
                        var toCheck = levelToUpdate.Serials.FirstOrDefault((c) =>
                        {
                            return c.IdentificationNo == stockTransSerial.IdentificationNo;
                        });
                        if (toCheck == null)
                        {
                            var nItem = new WarehouseTraceableItem()
                            {
                                WarehouseItemID = levelToUpdate.WarehouseItemID,
                                IdentificationNo = stockTransSerial.IdentificationNo,
                                QuantityAllocated = 0,
                                QuantityInStock = stockTransSerial.QuantityInStock,
                                TraceableItemID = stockTransSerial.TraceableItemID
                            };
                            // Adding the new serial to the in-memory list means a later entry in
                            // this transfer with the same IdentificationNo is found here and added
                            // to, not inserted twice.
                            levelToUpdate.Serials.Add(nItem);
                            LocalRepo.Insert(nItem, false);
                        }
                        else
                        {
                            // Example: a serial with 2 in stock receiving 3 ends with 5.
                            toCheck.QuantityInStock += stockTransSerial.QuantityInStock;
                            LocalRepo.Update(toCheck, false);
                        }
                    }
                }
                // An SM item marks its linked case-allocated stock Ready and "Available" and
                // leaves free stock unchanged; if no linked row is found, nothing changes for that
                // item.
                if (item.IsSM)
                {
                    var smItem = LocalRepo.SingleOrDefault<CaseAllocatedStock>(
                        c => c.StockTransferItemID == item.ObbezoStockTransferItemID, populateChildren: false
                    );
                    if(smItem != null)
                    {
                        smItem.Status = CaseAllocatedStock.Statuss.Ready;
                        smItem.Location = "Available";
                        LocalRepo.Update(smItem, true);
                    }
                }
                else
                {
                    // Example: free stock of 4 receiving a quantity of 6 becomes 10; serial counts
                    // above were already updated separately for the same item.
                    levelToUpdate.FreeStockQuantity += item.Quantity;
                    LocalRepo.Update(levelToUpdate, false);
                }
            }
            // The transfer is marked received only after every item is applied, and the SyncItem
            // is filled in after that.
            transfer.Status = StockTransfer.Statuses.Received;
            LocalRepo.Update(transfer, true);


            SyncItem syncItem = null;
            syncItem = LocalRepo.CreateUpdateRecord<SyncItem>(
            c => c.ForeignID == transfer.StockTransferID && c.Type == SyncItem.SyncType.StockTransferReceived,
            item =>
            {
                item.Time = (item.Time == null || item.Time == DateTime.MinValue) ? DateTime.Now : item.Time;
                item.Description = "Stock Receipt - " + transfer.Reference;
                item.ForeignID = transfer.StockTransferID;
                item.Type = SyncItem.SyncType.StockTransferReceived;
                item.Method = SyncItem.HttpMethod.POST;
                item.Target = "SMAppStockTransfer/ReceiveStockTransfer";
                // This call sends the transfer ID as a parameter and sets no BodyObject.
                item.Parameters = new Dictionary<string, string>() {
                    {
                        "stockTransferID" , transfer.StockTransferID.ToString()
                    }
                };
            }, true);
            if (onComplete != null)
            {
                await onComplete();
            }
            FormsToolkit.MessagingService.Current.SendMessage("SyncItemAdded", syncItem.Description);
            MessagingCenter.Instance.Send(new object(), "StockTransferReceived");
        }

        /// <summary>
        /// Stamps the note with the current user, the current time and read, stores it, then queues
        /// it for the server under the ID the stored note ends up with.
        /// </summary>
        public async Task SubmitTrackingNote(TrackingNote trackingNote, Func<Task> onComplete)
        {
            var user = (UserLogin)GetCurrentUserLoginSync();
            trackingNote.User = user.Username;
            trackingNote.Time = DateTime.Now;
            trackingNote.Read = true;
            // The record is matched by TrackingNoteID, so a note whose ID is still zero matches a
            // stored record with that ID or is written as a new one.
            var res =  LocalRepo.CreateUpdateRecord<TrackingNote>(note=>note.TrackingNoteID == trackingNote.TrackingNoteID, (note) =>
            {
                note.Status = trackingNote.Status;
                note.StatusID = trackingNote.StatusID;
                note.ObbezoAppointmentID = trackingNote.ObbezoAppointmentID;
                note.SiSMCaseID = trackingNote.SiSMCaseID;
                note.Case = trackingNote.Case;
                note.Time = trackingNote.Time;
                note.Note = trackingNote.Note;
                note.Read = trackingNote.Read;
                note.User = trackingNote.User;
                // CanEdit is taken from the stored record's ID while this action runs, so it is
                // true only when that ID is still zero.
                note.CanEdit = (note.TrackingNoteID == 0); 
            }, true);
            // The stored ID is copied back so the SyncItem lookup and its ForeignID refer to the
            // saved note rather than to zero.
            trackingNote.TrackingNoteID = res.TrackingNoteID;
            SyncItem syncItem = null;
            syncItem = LocalRepo.CreateUpdateRecord<SyncItem>(
            c => c.ForeignID == trackingNote.TrackingNoteID && c.Type == SyncItem.SyncType.AddUpdateTrackingNote,
            item =>
            {
                item.Time = (item.Time == null || item.Time == DateTime.MinValue) ? DateTime.Now : item.Time;
                // The description shows at most the first 15 characters of the note: a
                // 40-character note shows 15, a 6-character note shows all 6. Case and Note must
                // both be non-null here.
                item.Description = "Tracking Note - " + trackingNote.Case.CaseNumber + " (" + trackingNote.Note.Substring(0, Math.Min(15, trackingNote.Note.Length)) + ")";
                item.ForeignID = trackingNote.TrackingNoteID;
                item.Type = SyncItem.SyncType.AddUpdateTrackingNote;
                item.Method = SyncItem.HttpMethod.POST;
                item.Target = "SMAppCases/AddUpdateTrackingNote";
                item.Parameters = null;
                item.BodyObject = new AddUpdateTrackingNoteRequest()
                {
                    CaseID = trackingNote.SiSMCaseID,
                    DateCreated = trackingNote.Time,
                    ObbezoAppointmentID = trackingNote.ObbezoAppointmentID,
                    TrackingNote = trackingNote.Note,
                    EmployeeID = user.UserID,
                    Latitude = trackingNote.Latitude,
                    Longitude = trackingNote.Longtitude,
                    StatusID = trackingNote.StatusID
                };
            }, true);

            
            if (onComplete != null)
            {
                await onComplete();
            }
            MessagingCenter.Instance.Send(new object(), "TrackingNoteAdded");
            MessagingCenter.Instance.Send(new object(), "RefreshCaseMenu");
            FormsToolkit.MessagingService.Current.SendMessage("SyncItemAdded", syncItem.Description);
        }

        /// <summary>
        /// Queues the appointment's work log, covering work description, further action, completion
        /// flag, tracking status and team, with one SyncItem per appointment for this type, then
        /// saves the appointment.
        /// </summary>
        public async Task SubmitWorkLog(WorkAppointment appointment, Func<Task> onComplete)
        {
            SyncItem syncItem = null;
            syncItem = LocalRepo.CreateUpdateRecord<SyncItem>(
            c => c.ForeignID == appointment.ObbezoAppointmentID && c.Type == SyncItem.SyncType.WorkLog,
            item =>
            {
                item.Time = (item.Time == null || item.Time == DateTime.MinValue) ? DateTime.Now : item.Time;
                item.Description = "Work Log - " + appointment.CaseNumber + " (" + appointment.NumberForCase + ")";
                item.ForeignID = appointment.ObbezoAppointmentID;
                item.Type = SyncItem.SyncType.WorkLog;
                item.Method = SyncItem.HttpMethod.POST;
                item.Target = "SMAppAppointments/WorkLog";
                item.Parameters = null;
                // These fields are read from the appointment at this moment, so they must be set
                // on it before the call.
                item.BodyObject = new LogWorkRequest()
                {
                    ObbezoAppointmentID = appointment.ObbezoAppointmentID,
                    FurtherAction = appointment.FurtherAction,
                    IsWorkComplete = appointment.IsWorkComplete,
                    WorkDescription = appointment.WorkDescription,
                    CaseTrackingStatusID = appointment.CaseTrackingStatusID,
                    ObbezoTeamID = appointment.ObbezoTeamID
                };
            }, true);

            LocalRepo.Update(appointment, false);

            if (onComplete != null)
            {
                await onComplete();
            }
            MessagingCenter.Instance.Send(new object(), "RefreshCaseMenu");
            FormsToolkit.MessagingService.Current.SendMessage("ManualLocationRequested", "Work Log");
            FormsToolkit.MessagingService.Current.SendMessage("SyncItemAdded", syncItem.Description);
        }
    }
}
