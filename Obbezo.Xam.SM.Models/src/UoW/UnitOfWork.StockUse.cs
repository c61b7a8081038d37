/*
 * Records stock usage and appointment question answers in the local repository, and queues each
 * action as a SyncItem that describes a POST request (target path plus body object). Each stock
 * method opens one local transaction, changes the local stock rows (warehouse serials, warehouse
 * item levels, allocated-stock rows, case-used rows), inserts its SyncItem, commits, and only then
 * broadcasts refresh messages so subscribers read the committed state. The question method writes
 * each answer directly through LocalRepo without a transaction context. When the questions are
 * complete, it stamps the appointment and creates or updates one SyncItem for that appointment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using FormsToolkit;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Web;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Requests;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Stock;
using Obbezo.Xam.SM.Models.Objects.Stock.Requests;

namespace Obbezo.Xam.SM.Models.UoW
{
    public partial class UnitOfWork : BaseRestService, IUnitOfWork
    {
        /// <summary>
        /// Books a part from a warehouse onto the appointment's case and returns the new
        /// CaseUsedStock. Local warehouse stock is reduced only when the part comes from the
        /// logged-in user's own warehouse, but the queued request always carries the given
        /// WarehouseID.
        /// </summary>
        public async Task<CaseUsedStock> UseStockAdHoc(WorkAppointment appointment, StockItem item, long WarehouseID, decimal quantity, List<TraceableItem> serials, CaseEquipment caseEquip)
        {
            CaseUsedStock toReturn;
            SyncItem sync;

            // For any other warehouse, the local serials and levels are left alone because this
            // device does not hold that stock.
            bool removeFromWarehouse = WarehouseID == SMAppContext.Instance.CurrentUserLogin.WarehouseID;

            // All writes below share this transaction context, and CommitTransaction is the last
            // step inside it, so an exception thrown partway leaves CommitTransaction uncalled.
            using (var trans = LocalRepo.SpawnTransactionContext())
            {
                #region remove from users warehouse
                if (removeFromWarehouse)
                {
                    #region update serials
                    if (serials != null && serials.Count > 0)
                    {
                        foreach (var serial in serials)
                        {
                            // A fully consumed serial is deleted and a partly consumed one is
                            // reduced; for example, 5 in stock with 2 selected leaves 3 and
                            // updates the row, while 5 selected deletes it.
                            if (serial.QuantitySelected == serial.QuantityInStock)
                            {
                                // Only WarehouseTraceableItem serials are supported; any other
                                // subtype throws here, before the commit.
                                if (serial is WarehouseTraceableItem)
                                    trans.DeleteByID<WarehouseTraceableItem>(serial as WarehouseTraceableItem);
                                else
                                    throw new Exception("Cannot currently handle serials of type " + serial.GetType().ToString());
                            }
                            else
                            {
                                // This changes the caller's serial object itself, not just the
                                // stored row.
                                serial.QuantityInStock -= serial.QuantitySelected;
                                if (serial is WarehouseTraceableItem)
                                    trans.Update<WarehouseTraceableItem>(serial as WarehouseTraceableItem, false);
                                else
                                    throw new Exception("Cannot currently handle serials of type " + serial.GetType().ToString());
                            }
                        }
                    }
                    #endregion

                    // The level row is matched on StockItemID alone, with no filter on warehouse.
                    var warehouseItem = trans.SingleOrDefault<WarehouseItemLevel>(c => c.StockItemID == item.StockItemID, false);

                    if (warehouseItem != null)
                    {
                        // Free stock is floored at zero: 3 free with 5 used gives -2, which is
                        // then set to 0.
                        warehouseItem.FreeStockQuantity -= quantity;
                        if (warehouseItem.FreeStockQuantity < 0)
                            warehouseItem.FreeStockQuantity = 0;

                        trans.Update<WarehouseItemLevel>(warehouseItem, false);
                    }

                }
                #endregion

                // EquipmentCaseID falls back to 0 when no equipment is given. Each used-serial row
                // stores the selected quantity in its QuantityInStock field, so that field holds
                // the amount used; Serials stays null when no serials were passed.
                toReturn = new CaseUsedStock
                {
                    SiSMCaseID = appointment.SiSMCaseID,
                    Quantity = quantity,
                    StockItemID = item.StockItemID,
                    StockItem = item,
                    ObbezoAppointmentID = appointment.ObbezoAppointmentID,
                    EquipmentCaseID = caseEquip?.EquipmentCaseID ?? 0,

                    Serials = serials?.Select(c => new CaseUsedTraceableItem
                    {
                        IdentificationNo = c.IdentificationNo,
                        QuantityInStock = c.QuantitySelected,
                        TraceableBinItemID = c.TraceableBinItemID,
                        TraceableItemID = c.TraceableItemID
                    }).ToList()
                };

                // The sync item below reads CaseUsedStockID and CaseEquipment from this record, so
                // it is built only after the insert and PopulateChildren.
                trans.Insert(toReturn, true);
                trans.PopulateChildren(toReturn);

                // The request's EquipmentID comes from the populated toReturn.CaseEquipment rather
                // than the caseEquip argument, and it is 0 when that is null.
                sync = new SyncItem
                {
                    Time = DateTime.Now,
                    Description = $"Use Part - {item.Code} - {appointment.CaseNumber} ({appointment.NumberForCase})",
                    ForeignID = toReturn.CaseUsedStockID,
                    Type = SyncItem.SyncType.UseStock,
                    Method = SyncItem.HttpMethod.Post,
                    Target = "SMAppStock/BookWarehouseItem",
                    Parameters = null,
                    BodyObject = new BookWarehouseItemRequest
                    {
                        ObbezoAppointmentID = appointment.ObbezoAppointmentID,
                        StockItemID = item.StockItemID,
                        WarehouseID = WarehouseID,
                        Quantity = quantity,

                        EquipmentID = toReturn?.CaseEquipment?.ObbezoEquipmentID ?? 0,

                        Serials = serials?.Select(c => new Serial
                        {
                            ID = c.IdentificationNo,
                            Quantity = c.QuantitySelected,
                            TraceableBinItemID = c.TraceableBinItemID,
                            TraceableItemID = c.TraceableItemID
                        }).ToList()
                    }
                };
                trans.Insert(sync, true);

                trans.CommitTransaction();

            }

            // The messages are sent after the using block, so listeners only run once the
            // transaction has been committed.
            MessagingCenter.Instance.Send<object>(new object(), "RefreshCaseMenu");
            MessagingCenter.Instance.Send<object>(new object(), "PartUsed");
            MessagingService.Current.SendMessage<string>(MessageType.SyncItemAdded, sync.Description);
            return toReturn;
        }

        /// <summary>
        /// Consumes all or part of stock already allocated to the case. It reuses the serial
        /// handling and the CaseUsedStock record from the ad hoc path, but it never touches the
        /// WarehouseItemLevel rows.
        /// </summary>
        public async Task UseAllocatedItem(CaseAllocatedStock item, CaseAppointment appointment, CaseEquipment caseEquip, decimal quantity, List<TraceableItem> serials)
        {
            // The sync item is built before the transaction opens. ForeignID and
            // SiSMStockAvailableForCaseID fall back to 0 when the allocated row has no ID, and
            // EquipmentID is taken directly from the caseEquip argument.
            var sync = new SyncItem
            {
                Time = DateTime.Now,
                Description = $"Use Allocated Part - {item.StockItem.Code} - {appointment.CaseNumber} ({appointment.NumberForCase})",
                ForeignID = item.CaseAllocatedStockID ?? 0,
                Type = SyncItem.SyncType.AllocatedItemUsed,
                Method = SyncItem.HttpMethod.Post,
                Target = "SMAppStock/ActionAllocatedItem",
                Parameters = null,
                BodyObject = new ActionAllocatedItemRequest
                {
                    GUID = item.GUID,
                    ObbezoAppointmentID = appointment.ObbezoAppointmentID,
                    Quantity = quantity,
                    EquipmentID = caseEquip?.ObbezoEquipmentID ?? 0,

                    Serials = serials?.Select(c => new Serial
                    {
                        ID = c.IdentificationNo,
                        Quantity = c.QuantitySelected,
                        TraceableBinItemID = c.TraceableBinItemID,
                        TraceableItemID = c.TraceableItemID
                    }).ToList(),

                    SiJCEmpID = SMAppContext.Instance.CurrentUserLogin.UserID,
                    Action = ActionAllocatedItemRequest.Actions.UseItemOnCase,
                    SiSMStockAvailableForCaseID = item.CaseAllocatedStockID ?? 0,
                    StockItemID = item.StockItemID
                }
            };

            using (var trans = LocalRepo.SpawnTransactionContext())
            {
                trans.Insert(sync, true);

                // Exact equality decides the split. With 4 allocated and 4 used, the row itself is
                // marked Used. With 1 used, the original row drops to 3 and a new Used row of 1 is
                // inserted.
                if (item.Quantity - quantity == 0) //all used
                {
                    item.Status = CaseAllocatedStock.Statuss.Used;
                    item.ObbezoAppointmentID = appointment.ObbezoAppointmentID;
                    // The location text is stored as written in both branches, so the rows marked
                    // Used read the same.
                    item.Location = "Customer (SOP)";
                    trans.Update(item, true);
                }
                else
                {//else, some used
                    item.Quantity -= quantity;
                    trans.Update(item, true);

                    // The new row holds only the used portion. It sets no CaseAllocatedStockID or
                    // GUID here, while the original row keeps the remaining quantity.
                    var refunded = new CaseAllocatedStock()
                    {
                        AppointmentNumberForCase = appointment.NumberForCase,
                        Location = "Customer (SOP)",
                        Quantity = quantity,
                        SiJcEmpID = SMAppContext.Instance.CurrentUserLogin.UserID,
                        ObbezoAppointmentID = appointment.ObbezoAppointmentID,
                        SiSMCaseID = appointment.SiSMCaseID,
                        Status = CaseAllocatedStock.Statuss.Used,
                        StockItem = item.StockItem,
                        StockItemID = item.StockItemID
                    };
                    trans.Insert(refunded, true);
                }

                #region update serials

                // Same delete-or-reduce rule as in UseStockAdHoc; for example, 2 selected from 2
                // in stock deletes the serial, and any type other than WarehouseTraceableItem
                // throws before the commit.
                if (serials != null && serials.Count > 0)
                {
                    //loop through the serials being used on the case
                    foreach (var serial in serials)
                    {
                        //find out if the entire serial has been used
                        if (serial.QuantitySelected == serial.QuantityInStock)
                        {
                            //delete the serial, everything's been used
                            if (serial is WarehouseTraceableItem)
                                trans.DeleteByID<WarehouseTraceableItem>(serial as WarehouseTraceableItem);
                            else
                                throw new Exception("Cannot currently handle serials of type " + serial.GetType().ToString());
                        }
                        else
                        {
                            // This reduces the caller's serial object as well as the stored row.
                            serial.QuantityInStock -= serial.QuantitySelected;

                            //update the serial, some has been used, and some left over
                            if (serial is WarehouseTraceableItem)
                                trans.Update<WarehouseTraceableItem>(serial as WarehouseTraceableItem, true);
                            else
                                throw new Exception("Cannot currently handle serials of type " + serial.GetType().ToString());
                        }
                    }
                }


                #endregion

                // Unlike the ad hoc path, this record is given no StockItem object, is not
                // populated with children, and is not returned to the caller.
                var caseUsed = new CaseUsedStock
                {
                    SiSMCaseID = appointment.SiSMCaseID,
                    Quantity = quantity,
                    StockItemID = item.StockItemID,
                    ObbezoAppointmentID = appointment.ObbezoAppointmentID,
                    EquipmentCaseID = caseEquip?.EquipmentCaseID ?? 0,
                    Serials = serials?.Select(c => new CaseUsedTraceableItem
                    {
                        IdentificationNo = c.IdentificationNo,
                        QuantityInStock = c.QuantitySelected,
                        TraceableBinItemID = c.TraceableBinItemID,
                        TraceableItemID = c.TraceableItemID
                    }).ToList()
                };
                trans.Insert(caseUsed, true);

                trans.CommitTransaction();
            }

            MessagingCenter.Instance.Send<object>(new object(), "RefreshCaseMenu");
            MessagingCenter.Instance.Send<object>(new object(), "AllocatedPartUsed");
            // AllocatedPartUsed is sent in addition to the messages the ad hoc path sends.
            MessagingCenter.Instance.Send<object>(new object(), "PartUsed");
            MessagingService.Current.SendMessage<string>(MessageType.SyncItemAdded, sync.Description);
        }

        /// <summary>
        /// Marks all or part of an allocated item as kept in the vehicle and returns that quantity
        /// to the local free stock level. The queued request sends no serials or equipment.
        /// </summary>
        public async Task LeaveAllocatedItemOnVehicle(CaseAllocatedStock item, WorkAppointment appointment, decimal quantity, List<TraceableItem> serials)
        {
            try
            {
                // The sync item uses the same ActionAllocatedItem target as UseAllocatedItem, but
                // with the UseItemOnCar action and the AllocatedItemLeftOnCar sync type.
                var sync = new SyncItem
                {
                    Time = DateTime.Now,
                    Description = $"Leave Allocated Part On Vehicle - {item.StockItem.Code} - {appointment.CaseNumber} ({appointment.NumberForCase})",
                    ForeignID = item.CaseAllocatedStockID ?? 0,
                    Type = SyncItem.SyncType.AllocatedItemLeftOnCar,
                    Method = SyncItem.HttpMethod.Post,
                    Target = "SMAppStock/ActionAllocatedItem",
                    Parameters = null,
                    BodyObject = new ActionAllocatedItemRequest
                    {
                        GUID = item.GUID,
                        ObbezoAppointmentID = appointment.ObbezoAppointmentID,
                        Quantity = quantity,
                        Action = ActionAllocatedItemRequest.Actions.UseItemOnCar,
                        SiJCEmpID = SMAppContext.Instance.CurrentUserLogin.UserID,
                        SiSMStockAvailableForCaseID = item.CaseAllocatedStockID ?? 0,
                        StockItemID = item.StockItemID
                    }
                };

                using (var trans = LocalRepo.SpawnTransactionContext())
                {
                    trans.Insert(sync, true);

                    // Same split rule as UseAllocatedItem: an exact match re-labels the row, and a
                    // partial quantity shrinks it and inserts a new KeptInVehicle row for the kept
                    // amount.
                    if (item.Quantity - quantity == 0) //all used
                    {
                        item.Status = CaseAllocatedStock.Statuss.KeptInVehicle;
                        item.ObbezoAppointmentID = appointment.ObbezoAppointmentID;
                        item.Location = "Kept on Vehicle";
                        trans.Update(item, true);
                    }
                    else
                    {//else, some used
                        item.Quantity -= quantity;
                        trans.Update(item, true);

                        var refunded = new CaseAllocatedStock()
                        {
                            AppointmentNumberForCase = appointment.NumberForCase,
                            Location = "Kept on Vehicle",
                            Quantity = quantity,
                            SiJcEmpID = SMAppContext.Instance.CurrentUserLogin.UserID,
                            ObbezoAppointmentID = appointment.ObbezoAppointmentID,
                            SiSMCaseID = appointment.SiSMCaseID,
                            Status = CaseAllocatedStock.Statuss.KeptInVehicle,
                            StockItem = item.StockItem,
                            StockItemID = item.StockItemID
                        };

                        trans.Insert(refunded, true);
                    }

                    // The level row is again matched on StockItemID alone.
                    var warehouseItem = trans.SingleOrDefault<WarehouseItemLevel>(c => c.StockItemID == item.StockItemID, false);

                    if (warehouseItem != null)
                    {
                        // Free stock rises by the kept quantity without any cap, for example 2
                        // free plus 3 kept gives 5.
                        warehouseItem.FreeStockQuantity += quantity;
                        trans.Update<WarehouseItemLevel>(warehouseItem, false);
                    }

                    trans.CommitTransaction();
                }

                // No PartUsed message is sent here, because nothing was consumed on the case.
                MessagingCenter.Instance.Send<object>(new object(), "RefreshCaseMenu");
                MessagingCenter.Instance.Send<object>(new object(), "AllocatedPartUsed");
                MessagingService.Current.SendMessage<string>(MessageType.SyncItemAdded, sync.Description);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Saves each answer locally. Only when isComplete is true does it stamp the appointment
        /// and queue one report request holding every passed response. The onComplete callback runs
        /// after the local writes and before the completion messages.
        /// </summary>
        public async Task AppointmentQuestions(WorkAppointment appointment, bool isComplete, List<AppointmentQuestionResponse> responses, Func<Task> onComplete)
        {
            // After the loop this holds the ID of the last response written, and it stays 0 when
            // responses is empty.
            long resID = 0;
            foreach (var item in responses)
            {
                // The existing answer is looked up by the AppointmentID and AppointmentQuestionID
                // pair, and only the answer fields are set.
                var thing = LocalRepo.CreateUpdateRecord<AppointmentQuestionResponse>(c => c.AppointmentID == item.AppointmentID && c.AppointmentQuestionID == item.AppointmentQuestionID, (c) =>
                {
                    c.AppointmentID = item.AppointmentID;
                    c.AppointmentQuestionID = item.AppointmentQuestionID;
                    c.Answer = item.Answer;
                }, false);
                resID = thing.AppointmentQuestionResponseID;
            }

            var testQ = LocalRepo.SingleOrDefault<AppointmentQuestionResponse>(c => c.AppointmentQuestionResponseID == resID, false);
            SyncItem syncItem = null;
            if (isComplete)
            {
                appointment.AppQuestionsCompletedDate = DateTime.Now;
                LocalRepo.Update(appointment, false);
                // The lookup uses ForeignID plus Type, compared as int, so repeated completions
                // for an appointment land on the same sync record with a refreshed body.
                syncItem = LocalRepo.CreateUpdateRecord<SyncItem>(c => c.ForeignID == appointment.ObbezoAppointmentID && (int)c.Type == (int)SyncItem.SyncType.AppointmentQuestionResponse, (item) =>
                {
                    // An existing record keeps its original time, and only a new one gets the
                    // current time.
                    item.Time = item.Time == default(DateTime) ? DateTime.Now : item.Time;
                    item.Description = $"Appointment Questions Report - {appointment.CaseNumber} ({appointment.NumberForCase})";
                    item.ForeignID = appointment.ObbezoAppointmentID;
                    item.Type = SyncItem.SyncType.AppointmentQuestionResponse;
                    item.Method = SyncItem.HttpMethod.Post;
                    item.Target = "SMAppAppointments/PostAppointmentQuestions";
                    item.Parameters = null;
                    // CompletedTime is read here separately from AppQuestionsCompletedDate above,
                    // so the two values can differ slightly. The body is rebuilt from the
                    // responses passed in on this call.
                    item.BodyObject = new PostAppointmentQuestionsRequest
                    {
                        ObbezoAppointmentID = appointment.ObbezoAppointmentID,
                        CompletedTime = DateTime.Now,
                        QuestionAnswers = responses.Select(c => new PostAppointmentQuestionsRequest.PostQuestionAns
                        {
                            Answer = c.Answer,
                            QuestionID = c.AppointmentQuestionID,
                            QuestionType = c.QuestionType
                        }).ToList()
                    };
                }, true);
            }

            // The callback is awaited even when isComplete is false, and it runs before any
            // messages go out.
            if (onComplete != null)
                await onComplete();

            // syncItem is only assigned on the completion path, and this guard uses the same
            // isComplete flag so its Description is read only when it was set.
            if (isComplete)
            {
                MessagingService.Current.SendMessage<string>(MessageType.SyncItemAdded, syncItem.Description);
                MessagingCenter.Instance.Send<object>(new object(), "RefreshCaseMenu");
                MessagingCenter.Instance.Send<object>(new object(), "AppointmentQuestionsAnswered");
            }
        }
    }
}
