/*
 * Downloads reference data for the signed-in user from several REST endpoints and stores it in the
 * shared transactional context. Each step follows the same order: build a GET request, await it
 * with the shared token, wait for clearTask, then write the rows with insert-or-replace. A failing
 * step queues its exception in topLevelExceptions and cancels the shared source rather than
 * throwing, so a caller must inspect that queue after all steps finish. Only the workflow and
 * service-type steps treat a 404 as non-fatal.
 */
using FormsToolkit;
using Newtonsoft.Json;
using Obbezo.Xam.SM.Models.Extensions;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Equipment;
using Obbezo.Xam.SM.Models.Objects.Stock;
using Obbezo.Xam.SM.Models.Objects.Stock.Responses;
using Obbezo.Xam.SM.Models.Objects.Workflow;
using Obbezo.Xam.SM.Models.Web;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net.Http;
using System.Security;
using System.Threading;
using System.Threading.Tasks;
using static Obbezo.Xam.SM.Models.Constants.Constants;

namespace Obbezo.Xam.SM.Models.UoW
{
    public partial class UnitOfWork : BaseRestService, IUnitOfWork
    {
        #region Getting
        #region Base
        #region Combination        
        #region Private Start Methods
        private async Task StartGetEquipmentQuestionLists()
        {
            try
            {
                // The empID header carries the user's numeric ID as text, so user must be set
                // before this step starts.
                var req = this.CreateRequest(HttpMethod.Get, "SMAppEquipment/GetEquipmentQuestionLists", headers: new Dictionary<string, string>()
                {
                    { "empID", $"{user.UserID.ToString()}" }
                });
                // Passing the shared token lets a failure in another step abort this request.
                var resp = await this.RequestData<IEnumerable<EquipmentQuestion>>(req, cancellationToken: token).ConfigureAwait(false);
                // The request already runs before this point, but no rows are written until
                // clearTask completes, so downloads overlap with that task while inserts stay
                // ordered after it.
                await clearTask;
                var sw = Stopwatch.StartNew();
                // insertOrReplace lets rows already present with the same key be overwritten
                // instead of failing the batch.
                transContext.InsertAll(resp, insertOrReplace: true);
                sw.Stop();
            }
            catch (Exception e)
            {
                // The exception is queued rather than rethrown, so the returned task still
                // completes successfully.
                topLevelExceptions.Enqueue(e);
                // Cancelling here stops the sibling steps that await the same token.
                source.CancelWithBackgroundContinuations();
            }
        }

        private async Task StartGetAppointmentQuestionLists()
        {
            try
            {
                var req = this.CreateRequest(HttpMethod.Get, "SMAppAppointments/GetAppointmentQuestionLists");
                var resp = await this.RequestData<IEnumerable<AppointmentQuestion>>(req, cancellationToken: token).ConfigureAwait(false);
                await clearTask;
                var sw = Stopwatch.StartNew();
                // An empty response writes nothing and is not treated as an error.
                transContext.InsertAll(resp, insertOrReplace: true);
                sw.Stop();
            }
            catch (Exception e)
            {
                topLevelExceptions.Enqueue(e);
                source.CancelWithBackgroundContinuations();
            }
        }

        private async Task StartGetStockTransfers()
        {
            try
            {
                var req = this.CreateRequest(HttpMethod.Get, "SMAppStock/GetStockTransfersByEmployee", headers: new Dictionary<string, string>()
                {
                    { "empID", $"{user.UserID.ToString()}" }
                });
                var resp = await this.RequestData<IEnumerable<StockTransfer>>(req, cancellationToken: token).ConfigureAwait(false);
                await clearTask;
                var sw = Stopwatch.StartNew();
                transContext.InsertAll(resp, insertOrReplace: true);
                sw.Stop();
            }
            catch (Exception e)
            {
                topLevelExceptions.Enqueue(e);
                source.CancelWithBackgroundContinuations();
            }
        }

        private async Task StartGetWorkflows()
        {
            try
            {
                var req = this.CreateRequest(HttpMethod.Get, "SMAppEquipment/GetEquipmentQuestionWorkflows");
                var resp = await this.RequestData<IEnumerable<WorkflowDefinition>>(req, cancellationToken: token).ConfigureAwait(false);
                await clearTask;
                transContext.InsertAll(resp, insertOrReplace: true);
            }
            catch (NotFound404Exception nf404)
            {
                // A 404 goes to the error handler without queuing or cancelling, so the other
                // downloads keep running and no workflows are stored.
                this.ErrorHandler.HandleError(nf404, "Getting Workflows", true);
            }
            catch (Exception e)
            {
                topLevelExceptions.Enqueue(e);
                source.CancelWithBackgroundContinuations();
            }
        }

        private async Task StartGetServiceTypes()
        {
            try
            {
                var req = this.CreateRequest(HttpMethod.Get, "SMAppEquipment/GetServiceTypes");
                var resp = await this.RequestData<IEnumerable<ServiceType>>(req, cancellationToken: token).ConfigureAwait(false);
                await clearTask;
                transContext.InsertAll(resp, insertOrReplace: true);
            }
            catch (NotFound404Exception nf404)
            {
                // Same as for workflows: a missing service-type list is reported but does not stop
                // the other steps.
                this.ErrorHandler.HandleError(nf404, "Getting Service Types", true);
            }
            catch (Exception e)
            {
                topLevelExceptions.Enqueue(e);
                source.CancelWithBackgroundContinuations();
            }
        }

        private async Task StartGetItemsWH()
        {
            try
            {
                var req = this.CreateRequest(HttpMethod.Get, "SMAppStock/GetWHItems", headers: new Dictionary<string, string>()
                {
                    { "empID", this.user.UserID.ToString() }
                });
                var result = await this.RequestData<GetWHItemsResponse>(req, cancellationToken: token).ConfigureAwait(false);
                await clearTask;
                // Checked after the clear gate so a cancellation raised while waiting skips both
                // bulk inserts; the resulting OperationCanceledException lands in the catch below.
                token.ThrowIfCancellationRequested();
                var sw = Stopwatch.StartNew();
                // Items and lots are inserted concurrently, and each list is itself split across
                // threads, so InsertItem and InsertLot must tolerate parallel calls on
                // transContext. A null Items or Lots list makes Parallel.ForEach throw, which is
                // queued like any other failure.
                await Task.WhenAll(new Task[]
                {
                    Task.Factory.StartNew(() => Parallel.ForEach(result.Items, new ParallelOptions() { CancellationToken = token }, i => { transContext.InsertItem(i); }), TaskCreationOptions.AttachedToParent),
                    Task.Factory.StartNew(() => Parallel.ForEach(result.Lots, new ParallelOptions() { CancellationToken = token }, l => { transContext.InsertLot(l); }), TaskCreationOptions.AttachedToParent)
                });
                sw.Stop();
            }
            catch (Exception e)
            {
                topLevelExceptions.Enqueue(e);
                source.CancelWithBackgroundContinuations();
            }

        }

        private async Task StartGetObbezoTeam()
        {
            try
            {
                var uri = $"ObbezoTeam/GetObbezo_Team";
                // It shares the same token and the clear gate as the other downloads.
                var resp = await this.RequestData<IEnumerable<ObbezoTeam>>(this.CreateRequest(HttpMethod.Get, uri), cancellationToken: token).ConfigureAwait(false);
                await clearTask;
                var sw = Stopwatch.StartNew();
                transContext.InsertAll(resp, insertOrReplace: true);
                sw.Stop();
            }
            catch (Exception e)
            {
                // Like the other steps, a team-list failure cancels the whole download rather than
                // being skipped.
                topLevelExceptions.Enqueue(e);
                source.CancelWithBackgroundContinuations();
            }
        }
        #endregion
        #endregion
        #endregion
        #endregion // Getting;
    }
}
