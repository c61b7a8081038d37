/*
 * Records case-related changes made on the device (ad-hoc cases, equipment added to or removed
 * from a case, and allocated or found stock) as SyncItem rows in the local repository. Each row
 * carries a target endpoint and a request body that is posted later. Location logging and the web
 * API query are the exceptions: they go straight to the server. Adding and removing the same
 * equipment cancel each other out, so a pending opposite request is deleted instead of a new one
 * being queued. Stock allocation collects its repository writes as deferred actions and applies
 * them, together with the sync item, in one transaction.
 */
using System;
using System.Linq;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Web;
using Obbezo.Xam.SM.Models.Objects;
using System.Threading.Tasks;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using System.Net;
using Obbezo.Xam.SM.Models.Objects.Case.Requests;
using Obbezo.Xam.SM.Models.Context;
using FormsToolkit;
using Xamarin.Forms;
using Obbezo.Xam.SM.Models.Objects.Stock;
using System.Collections.Generic;
using Obbezo.Xam.SM.Models.Objects.Requests;
using System.IO;
using System.Net.Http;
using PCLStorage;
using Newtonsoft.Json;

namespace Obbezo.Xam.SM.Models.UoW
{
    public partial class UnitOfWork : BaseRestService, IUnitOfWork
    {
        /// <summary>
        /// Posts the location immediately rather than queuing it. Returns true when it is sent and
        /// also when there is no logged-in user. Returns false only when an exception occurs.
        /// </summary>
        public async Task<bool> LogLocation(double latitude, double longitude, DateTime time)
        {
            try
            {

                EmployeeLocation model = new EmployeeLocation()
                {
                    EmployeeID = (SMAppContext.Instance?.CurrentUserLogin?.UserID ?? 0),
                    Latitude = (decimal)latitude,
                    Longitude = (decimal)longitude,
                    Time = time
                };

                // The user ID falls back to 0 when the context or the login is null. Such points
                // are dropped, yet the method still reports true.
                if (model.EmployeeID <= 0)
                {
                    return true;
                }

                var req = CreatePostRequest("SMAppLocation/LogEmployeeLocation", model);
                req.Properties["RequestTimeout"] = TimeSpan.FromSeconds(300);
                await PostData(req);

                return true;
            }
            catch (Exception e)
            {
                // Any failure, including network errors, becomes false instead of propagating to
                // the caller.
                return false;
            }
        }

        /// <summary>
        /// Upserts the appointment and its case locally, then creates or updates a single SyncItem
        /// matched by appointment ID and type. Resubmitting the same appointment therefore rewrites
        /// the pending request instead of queuing a second one.
        /// </summary>
        public async Task SubmitAdHocCaseInfo(WorkAppointment appointment, Func<Task> onComplete)
        {
            // The upsert is chosen by counting existing rows with the same key: none means insert,
            // one or more means update.
            if (LocalRepo.QueryCount<WorkAppointment>(c => c.ObbezoAppointmentID == appointment.ObbezoAppointmentID) == 0)
                LocalRepo.Insert(appointment);
            else
                LocalRepo.Update(appointment);

            if (LocalRepo.QueryCount<CaseModel>(c => c.SiSMCaseId == appointment.SiSMCaseID) == 0)
                LocalRepo.Insert(appointment.Case);
            else
                LocalRepo.Update(appointment.Case);

            var syncRec = LocalRepo.CreateUpdateRecord<SyncItem>(c => c.ForeignID == appointment.ObbezoAppointmentID && c.Type == SyncItem.SyncType.SubmitAdHocCaseInfo, async (item) =>
            {
                // An existing record keeps its original queued time. Only a new record, whose Time
                // is still DateTime.MinValue, is stamped with the current time.
                item.Time = item.Time == DateTime.MinValue ? DateTime.Now : item.Time;
                item.Description = "Ad-Hoc Case Info - " + appointment.CompanyName;
                item.ForeignID = appointment.ObbezoAppointmentID;
                item.Type = SyncItem.SyncType.SubmitAdHocCaseInfo;
                item.Method = SyncItem.HttpMethod.Post;
                item.Target = "SMAppCases/CreateAdHocCase";
                item.Parameters = null;

                // help this object to populate it will replace it properly after this update
                if (item.BodyObject == null)
                    item.BodyObject = new CreateAdHocCaseRequest();

                // The null check above ensures a new record has a body to fill. On an existing
                // record the previously stored body is overwritten field by field.
                var body = item.BodyObject as CreateAdHocCaseRequest;

                body.CallDate = appointment.Case.CallDate.GetValueOrDefault();
                body.StartTime = appointment.BookedStartTime ?? DateTime.Now;
                // The end time is the booked end, or now, plus one hour. For example, a booked end
                // of 14:00 is sent as 15:00.
                body.EndTime = (appointment.BookedEndTime ?? DateTime.Now).AddHours(1);

                body.Company = appointment.CompanyName;
                body.Contact = appointment.Case.ContactName;
                body.ContactEmail = appointment.Case.ContactEmail;
                body.PostCode = appointment.Case.LocationPostCode;
                body.ProblemDetails = appointment.Case.Description;
                body.SiJcEmpID = GetCurrentUserLoginSync().UserID;

                // Both temporary IDs are sent so the server request can be related back to the
                // local appointment and case rows.
                body.TempAppointmentID = appointment.ObbezoAppointmentID;
                body.TempCaseID = appointment.SiSMCaseID;
            });

            // The callback runs only after the sync record is written, and before the refresh and
            // sync-added messages go out.
            if (onComplete != null)
                await onComplete();

            Xamarin.Forms.MessagingCenter.Instance.Send(new object(), "RefreshCaseMenu");

            FormsToolkit.MessagingService.Current.SendMessage(MessageKeys.SyncItemAdded, syncRec.Description);
        }

        /// <summary>
        /// Builds the description text that AddEquipmentToCase and RemoveEquipmentFromCase use as
        /// part of their match keys. Each method builds both variants so it can find the other's
        /// pending item by exact description. If this text changes, items already queued under the
        /// old text are no longer matched.
        /// </summary>
        private string EquipmentToCaseDescriptionIDs(CaseEquipment equip, CaseModel caseModel, bool add)
        {
            if (add)
                return $"Add Equipment To Case - {equip.IDNumber} to {caseModel.CaseNumber})";
            else
                return $"Remove Equipment From Case - {equip.IDNumber} to {caseModel.CaseNumber})";
        }

        /// <summary>
        /// Runs on a background task. It inserts the equipment row locally and then either cancels
        /// a pending removal or queues an add request.
        /// </summary>
        public async Task AddEquipmentToCase(CaseEquipment equip, CaseModel caseModel)
        {
            await Task.Run(() =>
            {
                var desc = EquipmentToCaseDescriptionIDs(equip, caseModel, true);
                var removalDesc = EquipmentToCaseDescriptionIDs(equip, caseModel, false);

                equip.CaseID = caseModel.SiSMCaseId;

                // Random.Next excludes its upper bound, so the temporary ID falls between
                // int.MinValue and -2.
                equip.EquipmentCaseID = new Random().Next(int.MinValue, -1);

                LocalRepo.Insert(equip);

                // If a removal of the same equipment from the same case is still pending, the two
                // changes cancel out. The removal item is deleted and no add is queued. For
                // example, remove followed by re-add before syncing leaves no sync item at all.
                var existingRemovalRequest = LocalRepo.SingleOrDefault<SyncItem>(c => c.Description == removalDesc && c.ForeignID == equip.ObbezoEquipmentID && c.Type == SyncItem.SyncType.RemoveEquipmentFromCase, false);
                if (existingRemovalRequest != null)
                {
                    LocalRepo.DeleteByID(existingRemovalRequest);
                }
                else
                {
                    // Otherwise an add request is upserted, matched on equipment ID, description
                    // and type, so repeating the add does not duplicate it.
                    LocalRepo.CreateUpdateRecord<SyncItem>(c => c.ForeignID == equip.ObbezoEquipmentID && c.Description == desc && c.Type == SyncItem.SyncType.AddEquipmentToCase, (item) =>
                    {
                        item.Time = item.Time == DateTime.MinValue ? DateTime.Now : item.Time;
                        item.Description = desc;
                        item.ForeignID = equip.ObbezoEquipmentID;
                        item.Type = SyncItem.SyncType.AddEquipmentToCase;
                        item.Method = SyncItem.HttpMethod.Post;
                        item.Target = "SMAppEquipment/AddEquipmentToCase";
                        item.Parameters = null;
                        item.BodyObject = new ModifyCaseEquipmentRequest()
                        {
                            EquipmentID = equip.ObbezoEquipmentID,
                            SiSMCaseID = caseModel.SiSMCaseId,
                        };
                    });
                }
            });
        }

        /// <summary>
        /// Mirror of AddEquipmentToCase. It deletes the local equipment row, then either cancels a
        /// pending add or queues a removal request.
        /// </summary>
        public async Task RemoveEquipmentFromCase(CaseEquipment equip, CaseModel caseModel)
        {
            await Task.Run(() =>
            {
                var additionalDesc = EquipmentToCaseDescriptionIDs(equip, caseModel, true);
                var desc = EquipmentToCaseDescriptionIDs(equip, caseModel, false);

                equip.CaseID = caseModel.SiSMCaseId;

                LocalRepo.DeleteByID(equip);

                // A pending add for the same equipment and case means the server never saw it.
                // Deleting that item is enough, and no removal is sent.
                var existingAdditionRequest = LocalRepo.SingleOrDefault<SyncItem>(c => c.Description == additionalDesc && c.ForeignID == equip.ObbezoEquipmentID && c.Type == SyncItem.SyncType.AddEquipmentToCase, false);
                if (existingAdditionRequest != null)
                {
                    LocalRepo.DeleteByID(existingAdditionRequest);
                }
                else
                {
                    LocalRepo.CreateUpdateRecord<SyncItem>(c => c.ForeignID == equip.ObbezoEquipmentID && c.Description == desc && c.Type == SyncItem.SyncType.RemoveEquipmentFromCase, (item) =>
                    {
                        item.Time = item.Time == DateTime.MinValue ? DateTime.Now : item.Time;
                        item.Description = desc;
                        item.ForeignID = equip.ObbezoEquipmentID;
                        item.Type = SyncItem.SyncType.RemoveEquipmentFromCase;
                        item.Method = SyncItem.HttpMethod.Post;
                        item.Target = "SMAppEquipment/RemoveEquipmentFromCase";
                        item.Parameters = null;
                        item.BodyObject = new ModifyCaseEquipmentRequest()
                        {
                            EquipmentID = equip.ObbezoEquipmentID,
                            SiSMCaseID = caseModel.SiSMCaseId,
                        };
                    });
                }
            });
        }

        /// <summary>
        /// Found stock skips the free-stock check and merges the serials into the warehouse level,
        /// recording the reason as the billing note.
        /// </summary>
        public async Task FoundStockForCase(CaseAppointment apt, StockQuantitySelection stockQuantitySelection, IEnumerable<TraceableItem> serials, string reason)
        {
            await AllocateStockToCaseInternal(apt, stockQuantitySelection, serials, true, reason);
        }

        /// <summary>
        /// A normal allocation fails when the warehouse level has less free stock than the selected
        /// quantity.
        /// </summary>
        public async Task AllocateStockToCase(CaseAppointment apt, StockQuantitySelection stockQuantitySelection, IEnumerable<TraceableItem> serials)
        {
            await AllocateStockToCaseInternal(apt, stockQuantitySelection, serials, false);
        }

        /// <summary>
        /// The attachment row is deleted before the sync item lookup. If no Upload item matches,
        /// the exception is thrown with the attachment row already gone.
        /// </summary>
        public async Task RemoveLocalAttachment(Obbezo.Xam.SM.Models.Objects.Infrastructure.Attachment attach, bool deleteFile)
        {
            LocalRepo.DeleteByID(attach);

            var syncRec = LocalRepo.SingleOrDefault<SyncItem>(c => c.Type == SyncItem.SyncType.Upload && c.ForeignID == attach.AttachmentID, false);

            if (syncRec == null)
                throw new Exception("The attachment was created in a previous version of the app and the sync item cannot be automatically removed. Please delete the sync item manually from the sync item list.");

            LocalRepo.DeleteByID(syncRec);

            // Failure to find or delete the file is swallowed, so the method completes even when
            // the file is already missing.
            if (deleteFile)
            {
                try
                {
                    var itemToBeDeleted = await FileSystem.Current.GetFileFromPathAsync(attach.Path);
                    await itemToBeDeleted.DeleteAsync();
                }
                catch
                {
                    // we tried...
                }
            }
        }

        /// <summary>
        /// Matches serials case-insensitively on IdentificationNo. Quantity changes are applied to
        /// the in-memory objects at once, but persisting them is deferred to the returned actions.
        /// For example, existing "AB1" with 2 in stock merged with "ab1" with 3 gives 5, and
        /// QuantityAllocated also rises by 3 when allocated is true. A new item is added to
        /// existing, so a later duplicate in toMerge updates it rather than inserting a second row.
        /// </summary>
        private List<Action<ITransactionalLocalRepo>> MergeSerials<T>(List<T> existing, IEnumerable<TraceableItem> toMerge, bool allocated = false) where T : TraceableItem, new()
        {
            List<Action<ITransactionalLocalRepo>> updates = new List<Action<ITransactionalLocalRepo>>();

            if (toMerge != null && toMerge.Count() > 0)
            {
                // Save the new selected serials
                foreach (var serial in toMerge)
                {
                    var match = existing.FirstOrDefault(c => c.IdentificationNo.ToLower() == serial.IdentificationNo.ToLower());
                    if (match != null)
                    {
                        match.QuantityInStock += serial.QuantityInStock;
                        if (allocated)
                            match.QuantityAllocated += serial.QuantityInStock;

                        // Each loop iteration declares its own match variable, so every deferred
                        // action captures the right item.
                        updates.Add(transContext => transContext.Update(match));
                    }
                    else
                    {
                        match = new T()
                        {
                            IdentificationNo = serial.IdentificationNo,
                            QuantityInStock = serial.QuantityInStock,
                            QuantitySelected = serial.QuantityInStock,
                            QuantityAllocated = (allocated ? serial.QuantityInStock : 0)
                        };
                        existing.Add(match);
                        updates.Add(transContext => transContext.Insert(match));
                    }
                }
            }

            return updates;
        }

        /// <summary>
        /// Runs synchronously and returns a completed task. Warehouse changes, the case allocation
        /// row and the sync item are all written in one transaction at the end, and nothing is
        /// persisted if an exception is thrown before then.
        /// </summary>
        private Task AllocateStockToCaseInternal(CaseAppointment apt, StockQuantitySelection stockQuantitySelection, IEnumerable<TraceableItem> serials, bool foundStock, string foundStockReason = "")
        {
            List<Action<ITransactionalLocalRepo>> updates = new List<Action<ITransactionalLocalRepo>>();

            // This setting decides whether found serials are also counted as allocated when they
            // are merged into the warehouse level.
            bool allocateStockAsSerialed = SMAppContext.Instance.GetSettingValue<bool>(AppSettings.AllocateIndividualItems);

            // Save to the warehouse item level
            var whItemLevel = GetOrCreateWarehouseItemLevel(stockQuantitySelection.StockItemID);

            var totalQuantity = stockQuantitySelection.SelectedQuantity;
            // The allocated quantity is raised before the free-stock check. If the check throws,
            // only the in-memory level has changed.
            whItemLevel.AllocatedQuantity += stockQuantitySelection.SelectedQuantity;

            if (foundStock)
                updates.AddRange(MergeSerials(whItemLevel.Serials, serials, allocateStockAsSerialed));
            else
            {
                // For example, with 5 free and 7 selected this throws "7 requested, 5 available".
                // With 5 free and 3 selected, 2 remain free.
                if ((whItemLevel.FreeStockQuantity) < totalQuantity)
                    throw new Exception($"Insufficient free stock - {totalQuantity} requested, {whItemLevel.FreeStockQuantity} available");

                whItemLevel.FreeStockQuantity -= stockQuantitySelection.SelectedQuantity;
            }

            updates.Add(transContext => transContext.Update(whItemLevel));

            // Save to the CaseAllocatedStock
            var caseStock = new CaseAllocatedStock()
            {
                GUID = Guid.NewGuid().ToString(),
                IsMine = true,
                Quantity = stockQuantitySelection.SelectedQuantity,
                Serials = serials?.Select(c => new CaseAllocatedTraceableItem()
                {
                    IdentificationNo = c.IdentificationNo,
                    TraceableItemID = c.TraceableItemID,
                    TraceableBinItemID = c.TraceableBinItemID,
                    QuantityInStock = c.QuantityInStock,
                    QuantityAllocated = c.QuantityAllocated,
                    QuantitySelected = c.QuantitySelected
                })?.ToList(),
                StockItemID = stockQuantitySelection.StockItemID,
                ObbezoAppointmentID = apt.ObbezoAppointmentID,
                SiSMCaseID = apt.SiSMCaseID,
                Status = CaseAllocatedStock.Statuss.Ready,
                BillingNote = foundStockReason
            };

            updates.Add(transContext => transContext.Insert(caseStock));

            // The description reads, for example, "(Found) Allocated Stock to Case - CODE x 2" for
            // found stock, and has no prefix otherwise.
            SyncItem syncItem = new SyncItem()
            {
                Time = DateTime.Now,
                Description = $"{(foundStock ? "(Found) " : "")}Allocated Stock to Case - {stockQuantitySelection.StockItem.Code} x {stockQuantitySelection.SelectedQuantity}",
                ForeignID = stockQuantitySelection.StockItemID,

                Type = foundStock ? SyncItem.SyncType.FoundStock : SyncItem.SyncType.AllocateStockToCase,
                Method = SyncItem.HttpMethod.Post,
                Target = "SMAppStock/AllocateStockToCase",
                Parameters = null,
                BodyObject = new AllocateStockToCaseRequest
                {
                    GUID = caseStock.GUID,
                    FoundStock = foundStock,
                    FoundStockReason = foundStockReason,
                    CaseID = apt.SiSMCaseID,
                    Quantity = stockQuantitySelection.SelectedQuantity,
                    Serials = serials?.Select(c => new Objects.Stock.Requests.Serial()
                    {
                        ID = c.IdentificationNo,
                        Quantity = c.QuantitySelected
                    }).ToList(),
                    StockItemID = stockQuantitySelection.StockItemID
                }
            };

            // The sync item is inserted first. The deferred actions then run in the order they
            // were added: merged serials, the warehouse level update, then the case stock insert.
            // The commit comes last.
            using (var transaction = LocalRepo.SpawnTransactionContext())
            {
                transaction.Insert(syncItem);

                foreach (var update in updates)
                    update(transaction);

                transaction.CommitTransaction();
            }

            FormsToolkit.MessagingService.Current.SendMessage(MessageKeys.SyncItemAdded, syncItem.Description);

            return Task.Delay(0);
        }

        /// <summary>
        /// Reads the level for the stock item. If none exists, it inserts one with zero free stock
        /// and no serials, then reads it back so the caller gets the stored instance. A new level
        /// therefore makes a normal allocation throw, while found stock still succeeds.
        /// </summary>
        private WarehouseItemLevel GetOrCreateWarehouseItemLevel(long stockItemID)
        {
            var level = LocalRepo.SingleOrDefault<WarehouseItemLevel>(c => c.StockItemID == stockItemID, true);

            if (level == null)
            {
                level = new WarehouseItemLevel()
                {
                    StockItemID = stockItemID,
                    FreeStockQuantity = 0,
                    Serials = new List<WarehouseTraceableItem>()
                };

                LocalRepo.Insert(level);
                level = LocalRepo.SingleOrDefault<WarehouseItemLevel>(c => c.StockItemID == stockItemID, true);
            }

            return level;
        }

        /// <summary>
        /// Replaces the shared client field with a new HttpClient on every call. The result is a
        /// single entry mapping the reason phrase to the status code. Error statuses are returned
        /// this way, and only exceptions are wrapped.
        /// </summary>
        public async Task<Dictionary<string, HttpStatusCode>> QueryWebAPI(string webAPIURL)
        {
            try
            {
                HttpRequestMessage request = CreatePostRequestSimple(webAPIURL);

                client = new HttpClient();
                client.Timeout = TimeSpan.FromSeconds(300);
                var cancelToken = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(300));
                cancelToken.CancelAfter(TimeSpan.FromSeconds(300));

                var response = await client.SendAsync(request, cancelToken.Token).ConfigureAwait(false);
                return new Dictionary<string, HttpStatusCode>() { { response.ReasonPhrase, response.StatusCode } };
            }
            catch (Exception e)
            {
                // Every exception, including cancellation after 300 seconds, is rethrown with the
                // connection message and the original message appended.
                throw new Exception("A connection with the server could not be established. Please check your internet connection and try again. (" + e.Message + ")");
            }
        }
    }
}
