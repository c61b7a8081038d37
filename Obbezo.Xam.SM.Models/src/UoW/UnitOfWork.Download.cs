/*
 * Refreshes the local cache from the web API. UpdateCache opens one transaction, clears the local
 * tables on a background task and runs every download step at once. The steps share that
 * transaction, the cancellation source, the clear task and an error queue through fields. Each
 * step downloads first, waits for the clear, then writes. Any step's failure is queued and cancels
 * the shared source so the others stop early; the transaction is committed only if the queue stays
 * empty.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Dasync.Collections;
using FFImageLoading;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Coordinators;
using Obbezo.Xam.SM.Models.Extensions;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Case;
using Obbezo.Xam.SM.Models.Objects.Equipment;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Stock;
using Obbezo.Xam.SM.Models.Objects.Workflow;
using Obbezo.Xam.SM.Models.Web;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Models.UoW
{
    public partial class UnitOfWork : BaseRestService, IUnitOfWork
    {
        #region Download state
        // Shared by the steps of one UpdateCache run (DownloadAppDataAsync and the StartGet
        // methods); set when the run starts.
        private IObbezoWebCredential user;
        /// <summary>
        /// Shared by every step. A failing step cancels it through
        /// CancelWithBackgroundContinuations, and steps that check token then stop.
        /// </summary>
        private CancellationTokenSource source;
        /// <summary>
        /// Copy of source.Token, taken when the run starts.
        /// </summary>
        private CancellationToken token;
        /// <summary>
        /// The ClearTables run. Steps await it before writing, so the clear cannot delete rows a
        /// step has just inserted.
        /// </summary>
        private Task clearTask;
        /// <summary>
        /// Points to the same wrapper as _ioConnection. The StartGet methods write through this
        /// field and DownloadAppDataAsync writes through the other. Both are set to null when the
        /// run ends.
        /// </summary>
        private ITransactionalLocalRepo transContext;
        private ITransactionalLocalRepo _ioConnection;
        /// <summary>
        /// A new queue is made for each run. Each step adds any error it catches, and UpdateCache
        /// commits only when the queue is still empty.
        /// </summary>
        private ConcurrentQueue<Exception> topLevelExceptions;
        #endregion

        /// <summary>
        /// Downloads the engineer's data at login. The old data is cleared and the new data
        /// written in one transaction, which is committed only when every step succeeded, so a
        /// failed download leaves the previous data in place.
        /// </summary>
        public async Task<UpdateInfo> UpdateCache()
        {
            // Declared outside the try so the catch block can still check it. It is set only after
            // every step has finished, so an earlier failure leaves it null.
            int? ServerApiVersion = null;
            string updateURL = "";
            bool validAppVersion = true;

            // check server is available
            if (!(await QueryWebAPI(SMAppContext.Instance.CurrentWebAPIURL)).Values.First().Equals(HttpStatusCode.Unauthorized))
                throw new Exception("A connection with the server could not be established. Please check your internet connection and try again.");

            // Set before the try, so the catch never reads a queue from an earlier run.
            topLevelExceptions = new ConcurrentQueue<Exception>();
            try
            {
                user = GetCurrentUserLoginSync();
                // Captured before the download starts. The same value is stored as the last-sync
                // setting and sent as the "DataSynced" message payload.
                var syncTime = DateTime.Now;
                // Null when no login or activity is current; StartGetOptions then leaves out that
                // setting.
                var userLoginID = SMAppContext.Instance.CurrentUserLogin?.ID.ToString();
                var activityID = SMAppContext.Instance.CurrentUserActivity?.ID.ToString();

                // One wrapper around the transaction context is shared by all the concurrent
                // steps.
                using (var trans = new SynchronizedLocalRepo(LocalRepo.SpawnTransactionContext()))
                {
                    transContext = trans;
                    _ioConnection = trans;
                    source = new CancellationTokenSource();
                    token = source.Token;
                    // Every step waits for the clear before it writes.
                    clearTask = Task.Run(() => ClearTables(transContext));

                    // Kept in its own variable so its result can be read once every step has
                    // finished.
                    var appDataTask = DownloadAppDataAsync(user, source, clearTask);
                    // None of these tasks should fault, because each step catches its own errors
                    // into topLevelExceptions. WhenAll therefore just waits for them all.
                    await Task.WhenAll(
                        appDataTask,
                        StartGetOptions(syncTime, userLoginID, activityID),
                        StartGetEquipmentQuestionLists(),
                        StartGetAppointmentQuestionLists(),
                        StartGetStockTransfers(),
                        StartGetWorkflows(),
                        StartGetServiceTypes(),
                        StartGetTrackingStatuses(),
                        StartGetItemsWH(),
                        StartGetObbezoTeam());

                    // Reading Result does not block here, because WhenAll has already completed.
                    // If the data download was cancelled or failed before the package was read,
                    // APIVersion is null.
                    ServerApiVersion = appDataTask.Result.APIVersion;
                    updateURL = appDataTask.Result.UpdateURL;

                    // Commit only when no step queued an error. Otherwise the AggregateException
                    // leaves the using block without committing.
                    if (topLevelExceptions.Count == 0)
                        transContext.CommitTransaction();
                    else
                        throw new AggregateException(topLevelExceptions);
                }

                // Runs only after a successful commit.
                SMAppContext.Instance.ClearSettingsCache();

                MessagingCenter.Instance.Send(
                    (object)syncTime, "DataSynced");

                // With no server version, validAppVersion stays true.
                if (ServerApiVersion.HasValue && AppUpdateCoordinator.IsUpdateRequired(ServerApiVersion.Value))
                    validAppVersion = false;

                return new UpdateInfo
                {
                    Success = true,
                    AttachmentFailures = new List<Exception>(),
                    UpdateURL = updateURL,
                    ValidAppVersion = validAppVersion,
                    ServerAPIVersion = ServerApiVersion
                };
            }
            catch (Exception)
            {
                // A failure inside the version check is swallowed, so it cannot replace the
                // original error.
                bool updateRequired = false;
                try
                {
                    updateRequired = ServerApiVersion.HasValue && AppUpdateCoordinator.IsUpdateRequired(ServerApiVersion.Value);
                }
                catch
                {
                }

                // A required app update takes priority over the download errors. The caller gets
                // Success false with ValidAppVersion false instead of an exception.
                if (updateRequired)
                {
                    return new UpdateInfo
                    {
                        Success = false,
                        AttachmentFailures = new List<Exception>(),
                        UpdateURL = updateURL,
                        ValidAppVersion = false,
                        ServerAPIVersion = ServerApiVersion
                    };
                }

                // Cancellations of the other steps are left out; the errors that caused them are
                // reported.
                var exceptions = topLevelExceptions
                    .SelectMany(FlattenException)
                    .Where(c => !(c is TaskCanceledException) && !(c is OperationCanceledException))
                    .ToList();
                // For example, if queued errors A and B are wrapped in an AggregateException that
                // also holds cancellations, only A and B are rethrown.
                if (exceptions.Count > 0)
                    throw new AggregateException(exceptions);

                // Reached when no step error remains after filtering. Examples are a failure in
                // GetCurrentUserLoginSync, or a queue holding only cancellations; the original
                // exception is rethrown unchanged.
                throw;
            }
            finally
            {
                // Cleared whether or not the run succeeded. user, source, token and clearTask keep
                // their last values.
                transContext = null;
                _ioConnection = null;
            }
        }

        /// <summary>
        /// Stores the server's options as settings, with the app's own keys: the download time,
        /// the current login and activity, and the web API address.
        /// </summary>
        private async Task StartGetOptions(DateTime syncTime, string userLoginID, string activityID)
        {
            try
            {
                // The server options are fetched before the clear has finished; only the write
                // below has to wait for it.
                var optionsRequest = CreateRequest(HttpMethod.Get, "SMAppData/GetOptions");
                // A null response becomes an empty dictionary, so the app's own keys are still
                // stored.
                var optionsResult = await RequestData<Dictionary<string, string>>(optionsRequest, token).ConfigureAwait(false) ?? new Dictionary<string, string>();

                // Written after the server values, so an app key replaces any server entry with
                // the same key. The invariant culture keeps the date text the same on every device
                // locale.
                optionsResult[SMAppContext.LastSyncDateKey] = syncTime.ToString(SMAppContext.LastSyncDateFormat, CultureInfo.InvariantCulture);
                if (userLoginID != null)
                    optionsResult[SMAppContext.UserLoginKey] = userLoginID;
                if (activityID != null)
                    optionsResult[SMAppContext.UserActivityKey] = activityID;
                // Adds LastWebAPIURL from the login credential.
                foreach (var setting in GetDownloadSettings(user))
                    optionsResult[setting.Key] = setting.Value;

                // ClearTables also empties the Setting table, so inserting before it finished
                // would let the clear delete these rows.
                await clearTask;
                // Another step may have failed while this one waited; skip the write in that case.
                token.ThrowIfCancellationRequested();
                // Inserted with false as the second argument, where the other steps pass true.
                transContext.InsertAll(optionsResult.Select(c => new Setting { Key = c.Key, Value = c.Value }), false);
            }
            catch (Exception e)
            {
                // The error is queued for UpdateCache, and the shared source is cancelled so the
                // other steps stop.
                topLevelExceptions.Enqueue(e);
                source.CancelWithBackgroundContinuations();
            }
        }

        /// <summary>
        /// Follows the same download, wait-for-clear, insert-or-replace pattern as StartGetOptions.
        /// Its only cancellation check is the token passed to RequestData.
        /// </summary>
        private async Task StartGetTrackingStatuses()
        {
            try
            {
                var req = this.CreateRequest(HttpMethod.Get, "SMAppData/GetTrackingStatuses");
                var resp = await this.RequestData<IEnumerable<Objects.Case.CaseTrackingStatus>>(req, cancellationToken: token).ConfigureAwait(false);
                await clearTask;
                transContext.InsertAll(resp, insertOrReplace: true);
            }
            catch (Exception e)
            {
                topLevelExceptions.Enqueue(e);
                source.CancelWithBackgroundContinuations();
            }
        }

        /// <summary>
        /// Runs two downloads in parallel: the employee's data package, and the warehouse stock
        /// allocated to the employee. It returns the server API version and update URL taken from
        /// the package.
        /// </summary>
        public async Task<IObbezoWebService> DownloadAppDataAsync(IObbezoWebCredential user, CancellationTokenSource source, Task clearTask)
        {
            var token = source.Token;
            // Errors are added to the run's shared queue. A fresh queue is used only when no run
            // has set the field.
            var topLevelExceptions = this.topLevelExceptions ?? new ConcurrentQueue<Exception>();
            var attachmentExceptions = new ConcurrentQueue<Exception>();
            int? ServerApiVersion = null;
            string updateURL = "";

            // Task.Run lets the large package download and write alongside the stock download.
            var downloadTask = Task.Run(async () =>
            {
                try
                {
                    // donwload data package
                    var request = CreateRequest(HttpMethod.Get, "SMAppData/GetFullDataForEmployee", new Dictionary<string, string>() { { "empID", user.UserID.ToString() } });
                    // The package is requested for the logged-in user's UserID.
                    SyncData syncData = await RequestData<SyncData>(request, token).ConfigureAwait(false);
                    // Waits for the clear before the first write. The token check below then skips
                    // all writes if another step has already failed.
                    await clearTask.ConfigureAwait(false);
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    // Version and URL are set only after the clear and the cancellation check, so
                    // an early return leaves them null and empty.
                    ServerApiVersion = syncData.APIVersion;
                    updateURL = syncData.UpdateURL;

                    var sw = Stopwatch.StartNew();
                    
                    // Cases with a repeated SiSMCaseId are dropped, and the first one is kept. For
                    // example, ids 5, 7, 5 store the first case 5 and case 7.
                    List<long> siSMCaseIdList = new List<long>();
                    List<CaseModel> caseList = new List<CaseModel>();
                    foreach (CaseModel c in syncData.Cases)
                    {
                        if (!siSMCaseIdList.Contains(c.SiSMCaseId))
                        {
                            siSMCaseIdList.Add(c.SiSMCaseId);
                            caseList.Add(c);
                        }
                    }

                    // The groups are written in order, with a cancellation check between them, so
                    // a failure elsewhere stops the writes at the next check.
                    _ioConnection.InsertAll(caseList, true);
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    // apts
                    _ioConnection.InsertAll(syncData.WorkAppointments, true);
                    _ioConnection.InsertAll(syncData.TravelAppointments, true);
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    // non-case apts
                    _ioConnection.InsertAll(syncData.NonCaseAppointments, true);

                    _ioConnection.InsertAll(syncData.CaseEquipment, true);
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    _ioConnection.InsertAll(syncData.CaseAnalysisCodes, true);
                    _ioConnection.InsertAll(syncData.EquipmentAnalysisCodes, true);
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    // sub-statuses
                    _ioConnection.InsertAll(syncData.CaseSubStatuses, true);
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }

                    sw = Stopwatch.StartNew();

                    // attachment caching
                    var attachments = syncData.Cases.SelectMany(c => c.Attachments).Where(item => item.ContentType.StartsWith("image"));
                    // At most two downloads run at a time, and the token is passed so that
                    // cancelling stops the loop.
                    await attachments.ParallelForEachAsync(async (item) => 
                    {
                        try
                        {
                            if (token.IsCancellationRequested)
                            {
                                return;
                            }

                            // Fetches the image into FFImageLoading's cache, to be kept for three
                            // days.
                            await ImageService.Instance.LoadUrl(item.AccessPath, TimeSpan.FromDays(3)).DownloadOnlyAsync();
                        }
                        catch (Exception e)
                        {
                            // A failed image is kept apart from topLevelExceptions, so it neither
                            // cancels the run nor stops the commit.
                            attachmentExceptions.Enqueue(e);
                        }                        
                    }, 2, token);

                    sw.Stop();
                }
                catch (Exception e)
                {
                    // A package error cancels every other step through the shared source.
                    topLevelExceptions.Enqueue(e);
                    source.CancelWithBackgroundContinuations();
                }
            });

            var allocatedStockTask = Task.Run(async () =>
            {
                try
                {
                    var request = CreateRequest(HttpMethod.Get, "SMAppStock/GetAllocatedWarehouseItems", new Dictionary<string, string>() { { "SiJcEmpID", user.UserID.ToString() } });

                    var response = (await RequestData<IEnumerable<CaseAllocatedStock>>(request, token).ConfigureAwait(false));
                    // Duplicates are removed with CaseAllocatedStockComparer before the rows are
                    // inserted.
                    response = response.Distinct(new CaseAllocatedStock.CaseAllocatedStockComparer());

                    // Waits for the clear, because ClearTables also empties CaseAllocatedStock.
                    await clearTask;

                    var sw = Stopwatch.StartNew();
                    _ioConnection.InsertAll(response, true);
                    sw.Stop();
                }
                catch (Exception e)
                {
                    topLevelExceptions.Enqueue(e);
                    source.CancelWithBackgroundContinuations();
                }
            });

            // Both inner tasks catch their own errors, so this wait always completes without
            // throwing.
            await Task.WhenAll(downloadTask, allocatedStockTask);

            return new ObbezoWebService()
            {
                APIVersion = ServerApiVersion,
                UpdateURL = updateURL
            };
        }

        /// <summary>
        /// Returns LastWebAPIURL as a Setting, with its value taken from the credential's
        /// WebAPIURL.
        /// </summary>
        private IEnumerable<Setting> GetDownloadSettings(IObbezoWebCredential user)
        {
            var settings = new Dictionary<string, string>
            {
                ["LastWebAPIURL"] = user.WebAPIURL
            }.Select(c => new Setting { Key = c.Key, Value = c.Value });

            return settings;
        }

        /// <summary>
        /// Turns a queued error into a list of leaf exceptions. A non-aggregate error becomes a
        /// one-item list. Aggregate(Aggregate(A, B), C) becomes A, B, C.
        /// </summary>
        private IEnumerable<Exception> FlattenException(Exception e)
        {
            if (!(e is AggregateException ex))
            {
                return new List<Exception>() { e };
            }

            return ex.Flatten().InnerExceptions.ToList();
        }

        /// <summary>
        /// Empties every cached table inside the run's transaction, including tables no step here
        /// downloads, such as CaseUsedStock and TrackingNote. Steps writing to any of these tables
        /// must await clearTask first.
        /// </summary>
        private void ClearTables(ITransactionalLocalRepo transContext)
        {
            transContext.ClearTable<CaseAllocatedStock>();
            transContext.ClearTable<CaseEquipment>();
            transContext.ClearTable<CaseModel>();
            transContext.ClearTable<EquipmentQuestion>();
            transContext.ClearTable<StockItem>();
            transContext.ClearTable<StockTransfer>();
            transContext.ClearTable<TravelAppointment>();
            transContext.ClearTable<CaseUsedStock>();
            transContext.ClearTable<WarehouseItemLevel>();
            transContext.ClearTable<WarehouseTraceableItem>();
            transContext.ClearTable<WorkAppointment>();
            transContext.ClearTable<Attachment>();
            transContext.ClearTable<CaseAllocatedTraceableItem>();                                         
            transContext.ClearTable<EquipmentQuestionResponse>();
            transContext.ClearTable<QIDandA>();
            transContext.ClearTable<StockTransferItem>();
            transContext.ClearTable<StockTransferTraceableItem>();
            transContext.ClearTable<Setting>();
            transContext.ClearTable<TrackingNote>();                        
            transContext.ClearTable<AppointmentQuestion>();
            transContext.ClearTable<AppointmentQuestionResponse>();
            transContext.ClearTable<WorkflowDefinition>();
            transContext.ClearTable<NonCaseAppointment>();
            transContext.ClearTable<WorkflowItem>();
            transContext.ClearTable<WorkflowGridItem>();
            transContext.ClearTable<CaseAnalysisCodeMapping>();
            transContext.ClearTable<EquipmentAnalysisCodeMapping>();
            transContext.ClearTable<Objects.Equipment.ServiceType>();
            transContext.ClearTable<Objects.Case.CaseTrackingStatus>();
            transContext.ClearTable<AppointmentTimeBooking>();
            transContext.ClearTable<CaseSubStatus>();
            transContext.ClearTable<ObbezoTeam>();
        }
    }
}
