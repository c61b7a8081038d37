/*
 * Replaces the device's local copy of server data with a fresh download inside one local
 * transaction. After a reachability probe, one task clears the affected tables while parallel
 * tasks fetch teams, addresses, options, statuses, sites, identifiers, cases, stock items and
 * warehouse items. Each download awaits the clearing task before inserting, and the transactions
 * and case judgement tasks also wait for the tasks queued before them. Failures are queued in a
 * shared collection and cancel a shared token instead of faulting their tasks, so the commit
 * happens only when that queue stays empty. The caller receives an UpdateInfo, a filtered
 * AggregateException or the original exception.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using FFImageLoading;
using FFImageLoading.Work;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Coordinators;
using Obbezo.Xam.SM.Models.Extensions;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Case;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Stock;
using Obbezo.Xam.SM.Models.Objects.Stock.Responses;
using Obbezo.Xam.SM.Models.Web;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Models.UoW
{
    public partial class UnitOfWork : BaseRestService, Interfaces.IUnitOfWork
    {
        /// <summary>
        /// Callers must handle both outcomes: an UpdateInfo, which can have Success false when the
        /// server demands an app update, or an exception. A failed reachability probe throws before
        /// the try block, so it never reaches the update check in the catch.
        /// </summary>
        public async Task<UpdateInfo> LazyOnlineUpdate()
        {
            // Reported back in UpdateInfo and used by both version checks, which run only when it
            // holds a value.
            int? ServerApiVersion = default(int?);
            string updateURL = "";

            // Becomes false only when a known server API version requires an app update.
            bool validAppVersion = true;
            List<Task> updateTasks = new List<Task>();
            // Each download task catches its own exceptions and adds them here, and the concurrent
            // queue lets the parallel tasks add without locking. Their unwrapped tasks therefore
            // finish without faulting, so this queue, not Task.WhenAll, decides whether to commit.
            var topLevelExceptions = new ConcurrentQueue<Exception>();
            var attachmentExceptions = new ConcurrentQueue<Exception>();

            // The probe passes only when the first status QueryWebAPI reports is Unauthorized; any
            // other status, including success, throws here. Because this is outside the try, no
            // tables are touched and the catch logic below does not run.
            if (!(await QueryWebAPI(SMAppContext.Instance.CurrentWebAPIURL)).Values.First().Equals(HttpStatusCode.Unauthorized))
                throw new Exception("A connection with the server could not be established. Please check your internet connection and try again.");

            try
            {
                // The loaded user supplies the UserID sent with several requests and the UserRoles
                // that decide which downloads run.
                var user = GetCurrentUserLoginSync();

                // Captured once so the LastSyncDate setting and the DataSynced message carry the
                // same local time.
                var syncTime = DateTime.Now;
                var userLoginID = SMAppContext.Instance.CurrentUserLogin.ID.ToString();
                var activityID = SMAppContext.Instance.CurrentUserActivity?.ID.ToString();

                // Every delete and insert below goes through this one context. It is committed
                // only at the end when no task reported a failure, and leaving the using block any
                // other way disposes it uncommitted.
                using (var transContext = LocalRepo.SpawnTransactionContext())
                {
                    // Task.Run starts the deletes at once on the thread pool while the downloads
                    // proceed. Each download awaits this task before its first insert, so fresh
                    // rows are never removed by the clear. Awaiting a finished task returns
                    // immediately, which makes the repeated awaits harmless.
                    var ClearTables = Task.Run(() =>
                    {
                        transContext.ExecuteNonQuery("DELETE FROM ObbezoTeam");

                        //Clear Status Table
                        transContext.ExecuteNonQuery("DELETE FROM CaseTrackingStatus");

                        //Clear Stock Tables
                        transContext.ExecuteNonQuery("DELETE FROM StockItem");
                        transContext.ExecuteNonQuery("DELETE FROM SerialisedStockItem");
                        transContext.ExecuteNonQuery("DELETE FROM BatchedStockItem");
                        transContext.ExecuteNonQuery("DELETE FROM WarehouseItemLevel");
                        transContext.ExecuteNonQuery("DELETE FROM SerialisedStockItemControl");

                        //Clear Site Data
                        transContext.ExecuteNonQuery("DELETE FROM Site");
                        transContext.ExecuteNonQuery("DELETE FROM SiteAddressLink");
                        transContext.ExecuteNonQuery("DELETE FROM SiteTrackingStatusChangeLink");
                        transContext.ExecuteNonQuery("DELETE FROM ExternalIdentifier");

                        //Clear Case Data
                        transContext.ExecuteNonQuery("DELETE FROM Case");
                        transContext.ExecuteNonQuery("DELETE FROM CaseAddressLink");
                        transContext.ExecuteNonQuery("DELETE FROM CaseAgentTeamLink");
                        transContext.ExecuteNonQuery("DELETE FROM CaseAttachment");
                        transContext.ExecuteNonQuery("DELETE FROM CaseJudgement");
                        transContext.ExecuteNonQuery("DELETE FROM CaseProductivity");
                        transContext.ExecuteNonQuery("DELETE FROM CaseRejectionFraudLink");
                        transContext.ExecuteNonQuery("DELETE FROM CaseReschedule");
                        transContext.ExecuteNonQuery("DELETE FROM CaseTrackingStatusChange");
                        transContext.ExecuteNonQuery("DELETE FROM CaseTrackingStatusChangeLink");
                        transContext.ExecuteNonQuery("DELETE FROM CaseType");
                        transContext.ExecuteNonQuery("DELETE FROM CaseUsedStock");
                        transContext.ExecuteNonQuery("DELETE FROM CaseUsedStock_Old");
                        transContext.ExecuteNonQuery("DELETE FROM UsedWarehouseItem");

                        //Clear the RepairCenterLink trackingstatuses
                        transContext.ExecuteNonQuery("DELETE FROM TrackingStatus WHERE TypeID = 4");
                    });

                    // This request is awaited before any download task is created, so it runs
                    // alone. A failure here is never queued; it reaches the catch below, which
                    // rethrows it unchanged because the queue is still empty.
                    var getUsedWarehouseItemsByEmployeeRequest = CreateRequest(HttpMethod.Get, "SMAppStock/GetUsedWarehouseItemsByEmployee", new Dictionary<string, string> { { "empID", user.UserID.ToString() } });
                    var getUsedWarehouseItemsByEmployeeResult = await RequestData<IEnumerable<CaseUsedStock>>(getUsedWarehouseItemsByEmployeeRequest);

                    // Shared by all tasks: a failing task cancels it, which can stop the requests
                    // given the token (teams, options and statuses) and, through the registration
                    // below, image loading.
                    var source = new CancellationTokenSource();
                    var token = source.Token;

                    token.Register(() =>
                    {
                        // The predicate accepts every task, so all pending FFImageLoading work is
                        // cancelled, not only work started by this sync.
                        ImageService.Instance.Cancel(task => true);
                    });

                    //OBBEZO Teams
                    updateTasks.Add(Task.Factory.StartNew(async () =>
                    {
                        // StartNew with an async lambda yields a Task<Task>. Unwrap returns the
                        // inner task, so the waits below last until the download and insert finish
                        // rather than only until the lambda's first await.
                        try
                        {
                            var teamRequest = CreateRequest(HttpMethod.Get, "SMAppTeams/GetObbezoTeams");
                            // Fetched with the shared token, so cancellation by another failing
                            // task can abort this request.
                            var teamResult = await RequestData<IEnumerable<ObbezoTeam>>(teamRequest, token).ConfigureAwait(false);
                            // Needed before inserting: the clearing task also deletes ObbezoTeam,
                            // and inserting first would let those new rows be deleted.
                            await ClearTables;
                            var topicstop = Stopwatch.StartNew();
                            transContext.InsertAll(teamResult);
                            topicstop.Stop();
                        }
                        catch (Exception ex)
                        {
                            // Recording the exception instead of rethrowing keeps this task from
                            // faulting, so the other tasks and the final wait carry on; the queue
                            // entry alone prevents the commit at the end.
                            topLevelExceptions.Enqueue(ex);
                            // Tasks holding the token may then end with cancellation exceptions,
                            // which also land in the queue and are filtered out in the outer
                            // catch.
                            source.CancelWithBackgroundContinuations();
                        }
                    }, TaskCreationOptions.AttachedToParent).Unwrap());

                    //Addresses
                    updateTasks.Add(Task.Factory.StartNew(async () =>
                    {
                        try
                        {
                            // Runs only when the user has an enabled Address role; otherwise the
                            // task completes without touching the database.
                            if (user.UserRoles.Any(c => c.ObjectType == ObjectTypes.Address && c.Enabled)) {
                                var addressChangesRequest = CreateRequest(HttpMethod.Get, "SMAppLocation/GetAddressesByEmployee", new Dictionary<string, string>() { { "employeeID", user.UserID.ToString() } });
                                // No token is passed here, unlike the teams request, so this
                                // download is not cut short when another task fails.
                                var addressChangesResult = await RequestData<AddressChangesResponse>(addressChangesRequest);
                                await ClearTables;
                                // Updates or creates the Setting row keyed AddressesLastUpdated,
                                // storing the server's last update time in dd/MM/yy HH:mm:ss form.
                                transContext.CreateUpdateRecord<Setting>(c => c.Key == "AddressesLastUpdated", c => c.Value = addressChangesResult.LastUpdate.ToString("dd/MM/yy HH:mm:ss"));
                                transContext.InsertAll(addressChangesResult.Addresses);
                            }
                        }
                        catch (Exception ex)
                        {
                            topLevelExceptions.Enqueue(ex);
                            source.CancelWithBackgroundContinuations();
                        }
                    }, TaskCreationOptions.AttachedToParent).Unwrap());

                    //SMApp Options
                    updateTasks.Add(Task.Factory.StartNew(async () =>
                    {
                        try
                        {
                            var optionsRequest = CreateRequest(HttpMethod.Get, "SMAppData/GetOptions");
                            // ConfigureAwait(false) lets the rest of this lambda continue on a
                            // pool thread instead of returning to the calling context.
                            var optionsResult = await RequestData<Dictionary<String, String>>(optionsRequest, token).ConfigureAwait(false);

                            // Dictionary.Add throws ArgumentException if the server already sent
                            // any of these three keys; that exception is queued like any other
                            // failure and blocks the commit.
                            optionsResult.Add("LastSyncDate", syncTime.ToString("dd/MM/yy HH:mm"));
                            optionsResult.Add("UserLogin", userLoginID);
                            // activityID is null when there is no current user activity, so the
                            // UserActivity setting is then stored with a null value.
                            optionsResult.Add("UserActivity", activityID);

                            await ClearTables;
                            // Every option, including the three local keys, becomes a Setting row
                            // with the same key and value.
                            transContext.InsertAll(optionsResult.Select(c => new Setting() { Key = c.Key, Value = c.Value }));
                            //END SMApp Option

                            //Statuses
                            //Stays up to date with Web API
                            var statusRequest = CreateRequest(HttpMethod.Get, "SMAppData/GetTrackingStatuses");
                            // Statuses are fetched only after the options are inserted, so a
                            // failure in the options step also skips them. The earlier await of
                            // the clearing task already covers this insert, since
                            // CaseTrackingStatus is among the cleared tables.
                            var statusResult = await RequestData<IEnumerable<CaseTrackingStatus>>(statusRequest, token).ConfigureAwait(false);
                            transContext.InsertAll(statusResult);
                        }
                        catch (Exception ex)
                        {
                            topLevelExceptions.Enqueue(ex);
                            source.CancelWithBackgroundContinuations();
                        }
                    }, TaskCreationOptions.AttachedToParent).Unwrap());

                    //Site
                    updateTasks.Add(Task.Factory.StartNew(async () =>
                    {
                        try
                        {
                            // Only users with an enabled Site role download sites; others leave
                            // the cleared Site table empty.
                            if (user.UserRoles.Any(c => c.ObjectType == ObjectTypes.Site && c.Enabled))
                            {
                                // The query asks for every site, because this sync clears the
                                // whole Site table before inserting.
                                var siteChangeRequest = CreateRequest(HttpMethod.Get, "SMAppChange/GetChangedSites", new Dictionary<string, string> { { "LastUpdated", DateTime.MinValue.ToString(DateTimeExtensions.ServerDateTimeFormat) } });
                                var siteChangeResult = await RequestData<SiteUpdates>(siteChangeRequest).ConfigureAwait(false);
                                var siteResult = siteChangeResult.Sites;
                                // An empty result skips both the wait and the insert; the clear
                                // still runs and is committed, so the Site table ends empty.
                                if (siteResult.Any())
                                {
                                    await ClearTables;
                                    transContext.InsertAll(siteResult);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            topLevelExceptions.Enqueue(ex);
                            source.CancelWithBackgroundContinuations();
                        }
                    }, TaskCreationOptions.AttachedToParent).Unwrap());

                    //ExternalIdentifier
                    updateTasks.Add(Task.Factory.StartNew(async () =>
                    {
                        try
                        {
                            var externalIdentifierRequest = CreateRequest(HttpMethod.Get, "SMAppData/GetExternalIdentifications");
                            // No token is passed, so this request keeps running after another task
                            // fails.
                            var externalIdentifierResult = await RequestData<IEnumerable<ExternalIdentifier>>(externalIdentifierRequest).ConfigureAwait(false);
                            // ExternalIdentifier is cleared by the clearing task, so this wait
                            // keeps the insert after the delete.
                            await ClearTables;
                            transContext.InsertAll(externalIdentifierResult);
                        }
                        catch (Exception ex)
                        {
                            topLevelExceptions.Enqueue(ex);
                            source.CancelWithBackgroundContinuations();
                        }
                    }, TaskCreationOptions.AttachedToParent).Unwrap());

                    //Case
                    updateTasks.Add(Task.Factory.StartNew(async () =>
                    {
                        try
                        {
                            // Only users with an enabled Case role download cases and their
                            // address links.
                            if (user.UserRoles.Any(c => c.ObjectType == ObjectTypes.Case && c.Enabled)) { 
                                // DateTime.MinValue requests every case assigned to the user,
                                // because this sync clears the whole Case table before inserting.
                                var caseChangeRequest = CreateRequest(HttpMethod.Get, "SMAppChange/GetChangedCases", new Dictionary<string, string> {{ "LastUpdated", DateTime.MinValue.ToString(DateTimeExtensions.ServerDateTimeFormat) },
                                                                                                                                                    {"assignedUserId", user.UserID.ToString() } });
                                var caseChangeResult = await RequestData<CaseUpdates>(caseChangeRequest).ConfigureAwait(false);

                                // As with sites, when no cases come back the Case table stays
                                // empty after the clear.
                                if (caseChangeResult.Cases.Any())
                                {
                                    await ClearTables;
                                    transContext.InsertAll(caseChangeResult.Cases);
                                }


                                //CaseAddresses
                                var caseAddressRequest = CreateRequest(HttpMethod.Get, "SMAppData/GetEmployeeCaseAddressLinks");
                                var caseAddressResult = await RequestData<IEnumerable<CaseAddressLink>>(caseAddressRequest).ConfigureAwait(false);
                                // The address links are inserted whether or not any cases arrived.
                                // Awaiting the clearing task again is needed here because the
                                // branch above may have skipped its await.
                                await ClearTables;
                                transContext.InsertAll(caseAddressResult);
                            }
                        }
                        catch (Exception ex)
                        {
                            topLevelExceptions.Enqueue(ex);
                            source.CancelWithBackgroundContinuations();
                        }
                    }, TaskCreationOptions.AttachedToParent).Unwrap());

                    //STOCK
                    updateTasks.Add(Task.Factory.StartNew(async () =>
                    {
                        try
                        {
                            string downloadConfigString = SMAppContext.Instance.GetSetting(AppSettings.StockDownloadConfiguration);
                            if (Enum.TryParse(downloadConfigString, out StockDownloadConfiguration downloadConfig) && (downloadConfig == StockDownloadConfiguration.StockOnHand || downloadConfig == StockDownloadConfiguration.StockOnHandNoItems))
                            {
                                //Work in progress stock
                                var caseUsedStockRequest = CreateRequest(HttpMethod.Get, "SMAppData/GetUsedWarehouseItemsByEmployee", new Dictionary<string, string> { { "empID", user.UserID.ToString() } });
                            }
                            return;
                        }
                        catch (Exception ex)
                        {
                            topLevelExceptions.Enqueue(ex);
                            source.CancelWithBackgroundContinuations();
                        }
                    }, TaskCreationOptions.AttachedToParent).Unwrap());


                    updateTasks.Add(Task.Factory.StartNew(async () =>
                    {
                        try
                        {
                            // Only users with an enabled StockItem role download the stock item
                            // list.
                            if (user.UserRoles.Any(c => c.ObjectType == ObjectTypes.StockItem && c.Enabled)) {
                                //StockItem
                                var stockItemRequest = CreateRequest(HttpMethod.Get, "SMAppData/GetStockItems");
                                var stockItemResults = await RequestData<IEnumerable<StockItem>>(stockItemRequest);
                                // StockItem is also written by the warehouse task below; both wait
                                // for the clear, but their inserts are not ordered against each
                                // other.
                                await ClearTables;
                                transContext.InsertAll(stockItemResults);
                            }

                        }
                        catch (Exception ex)
                        {
                            topLevelExceptions.Enqueue(ex);
                            source.CancelWithBackgroundContinuations();
                        }
                    }, TaskCreationOptions.AttachedToParent).Unwrap());

                    //LinkedItems changes when there are changes
                    updateTasks.Add(Task.Factory.StartNew(async () =>
                    {
                        try
                        {
                            // The download runs only when the stored StockDownloadConfiguration
                            // setting parses to an enum value; a missing or unknown setting skips
                            // it without an error.
                            string downloadConfigString = SMAppContext.Instance.GetSetting(AppSettings.StockDownloadConfiguration);
                            if (Enum.TryParse(downloadConfigString, out StockDownloadConfiguration downloadConfig)) {
                                // LastUpdateDate comes from the StockItemLastUpdate setting and
                                // falls back to DateTime.MinValue when the setting is missing or
                                // fails TryParseExactMobile. It is sent in the mobile date format,
                                // and the parsed configuration is sent by its enum name.
                                var newWHItemsRequest = CreateRequest(HttpMethod.Get, "SMAppStock/GetWarehouseItems",
                                new Dictionary<string, string>() {
                                    { "LastUpdateDate", SMAppContext.Instance.GetSetting("StockItemLastUpdate", DateTime.MinValue, DateTimeExtensions.TryParseExactMobile).ToString(DateTimeExtensions.MobileDateTimeFormat) },
                                    { "DownloadConfiguration", downloadConfig.ToString()}
                                });

                                var newWHItemsResult = await RequestData<GetWHItemsResponse>(newWHItemsRequest);
                                await ClearTables;
                                // Stores the server's last_update in the same mobile format, so
                                // the next sync's GetSetting call can parse it back with
                                // TryParseExactMobile.
                                transContext.CreateUpdateRecord<Setting>(c => c.Key == "StockItemLastUpdate", c => c.Value = newWHItemsResult.last_update.ToString(DateTimeExtensions.MobileDateTimeFormat));

                                transContext.InsertAll(
                                    newWHItemsResult.StockItems, false);

                                // WarehouseItemLevel is among the cleared tables, so these rows
                                // also depend on the wait above.
                                transContext.InsertAll(
                                    newWHItemsResult.WarhouseItemLevels);
                            }
                        }
                        catch (Exception ex)
                        {
                            topLevelExceptions.Enqueue(ex);
                            source.CancelWithBackgroundContinuations();
                        }
                    }, TaskCreationOptions.AttachedToParent).Unwrap());
                    

                    //Transactions
                    var stockTasks = updateTasks.ToArray();
                    // The snapshot taken just before holds the nine tasks created so far, not this
                    // one, so the await cannot wait on itself. The transactions download starts at
                    // once and only the insert waits, which overlaps network time with the other
                    // tasks. Because every task swallows its exceptions, that await never throws;
                    // it only orders the insert.
                    updateTasks.Add(Task.Factory.StartNew(async () =>
                    {
                        try
                        {
                            var transactionsRequest = CreateRequest(HttpMethod.Get, "SMAppData/GetRecentTransactions");
                            var transactionsResult = await RequestData<IEnumerable<Transaction>>(transactionsRequest);
                            await Task.WhenAll(stockTasks); //Must wait for StockItems to finish
                            transContext.InsertAll(transactionsResult);
                        }
                        catch (Exception ex)
                        {
                            topLevelExceptions.Enqueue(ex);
                            source.CancelWithBackgroundContinuations();
                        }
                    }, TaskCreationOptions.AttachedToParent).Unwrap());

                    //CaseJudgements
                    var previousTasks = updateTasks.ToArray();
                    // This snapshot also includes the transactions task, ten tasks in all, so case
                    // judgements are inserted after every other download has finished writing.
                    updateTasks.Add(Task.Factory.StartNew(async () =>
                    {
                        try
                        {
                            var caseJudgementRequest = CreateRequest(HttpMethod.Get, "SMAppData/GetCaseJudgements");
                            var caseJudgementResult = await RequestData<IEnumerable<CaseJudgement>>(caseJudgementRequest);
                            await Task.WhenAll(previousTasks); //Must wait for Tasks to finish
                            transContext.InsertAll(caseJudgementResult);
                        }
                        catch (Exception ex)
                        {
                            topLevelExceptions.Enqueue(ex);
                            source.CancelWithBackgroundContinuations();
                        }
                    }, TaskCreationOptions.AttachedToParent).Unwrap());


                    // None of the eleven tasks faults, because each catches its own exceptions, so
                    // this returns normally even when downloads failed.
                    await Task.WhenAll(updateTasks.ToArray()); //Must wait for Tasks to finish

                    // Records the API URL used for this sync inside the same transaction, so it is
                    // kept only if the commit below happens.
                    transContext.CreateUpdateRecord<Setting>(c => c.Key == "LastWebAPIURL", c => c.Value = SMAppContext.Instance.CurrentWebAPIURL);
                    // Runs before the commit decision, so cached settings are dropped even when
                    // the sync then fails.
                    SMAppContext.Instance.ClearSettingsCache();

                    // Any queued exception, even a cancellation, prevents the commit; the
                    // AggregateException thrown instead is handled by the catch below.
                    if (topLevelExceptions.Count == 0)
                        transContext.CommitTransaction();
                    else
                        throw new AggregateException(topLevelExceptions);
                }

                // Sent only after a successful commit; the boxed sync time is passed as the sender
                // of the DataSynced message.
                MessagingCenter.Instance.Send(
                    (object)syncTime, "DataSynced");

                // Runs only when a server API version is known; AppUpdateCoordinator decides
                // whether this app build needs an update for it.
                if (ServerApiVersion.HasValue)
                    if (AppUpdateCoordinator.IsUpdateRequired(ServerApiVersion.Value))
                    {
                        validAppVersion = false;
                    }


                // Success stays true even when the version check marks the app invalid, so callers
                // must also read ValidAppVersion.
                return new UpdateInfo
                {
                    Success = true,
                    AttachmentFailures = attachmentExceptions,
                    UpdateURL = updateURL,
                    ValidAppVersion = validAppVersion,
                    ServerAPIVersion = ServerApiVersion

                };
            }
            catch (Exception)
            {
                // On the failure path the version check is repeated, so that a required app update
                // is reported as a result rather than as an error.
                bool updateRequired = false;
                try
                {
                    // Any exception from the check is swallowed, leaving updateRequired false so
                    // the original failure is handled below.
                    updateRequired = ServerApiVersion.HasValue && AppUpdateCoordinator.IsUpdateRequired(ServerApiVersion.Value);
                }
                catch
                {
                }

                if (updateRequired)
                {
                    // The sync failure is dropped here; the caller only sees Success false and
                    // ValidAppVersion false.
                    return new UpdateInfo
                    {
                        Success = false,
                        AttachmentFailures = attachmentExceptions,
                        UpdateURL = updateURL,
                        ValidAppVersion = false,
                        ServerAPIVersion = ServerApiVersion
                    };
                }

                if (topLevelExceptions.Count > 0)
                {
                    // Flattening unpacks nested AggregateExceptions, and cancellation exceptions
                    // are dropped because they come from tasks stopped after another failure. For
                    // example, a queue holding one network error and two
                    // OperationCanceledExceptions yields an AggregateException with only the
                    // network error.
                    var exceptions = topLevelExceptions
                        .SelectMany(c => c is AggregateException aggregate ? aggregate.Flatten().InnerExceptions.ToList() : new List<Exception>() { c })
                        .Where(c => !(c is TaskCanceledException) && !(c is OperationCanceledException));

                    // The query is lazy, so Count and the AggregateException constructor each run
                    // the filter over the queue.
                    if (exceptions.Count() > 0)
                        throw new AggregateException(exceptions);
                }

                // Reached when nothing was queued, as when loading the user or the first request
                // fails, or when every queued exception was a cancellation. The caught exception,
                // often the AggregateException thrown above, is rethrown with its original stack
                // trace.
                throw;
            }
        }
    }
}
