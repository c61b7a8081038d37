/*
 * Web API client of the shop-floor app. Every path below is relative to the stored web API URL
 * (e.g. "https://server:8182/Obbezo.Sage200.WebAPI/api/"). Calls that take the URL and company
 * explicitly are made before a user has logged in and carry the default credential; the others
 * use the current UserLogin (its URL, its AuthToken and "companyID" added to the query). GET
 * parameters go in the query string, POST bodies are JSON (the JSON names of the model classes).
 *
 * method                              verb  path                                          query / body -> result
 * QueryWebAPI(url)                    POST  Home/Ping (url with "api/" replaced)          - -> status only; 401 means the server answered
 * GetCompanies(url)                   GET   Xam/GetCompanies                              - -> CompanyDetails
 * GetSettings(url, companyID)         GET   SFDCSettings/GetSettings                      companyID -> Dictionary<string,string> (server settings)
 * CheckVersion(url, major, int, hot)  GET   SFDCSettings/CheckVersion                     versionMajor, versionInterim, versionHotfix, companyID -> status only; 200 = compatible
 * GetEmployee(url, pin, companyID)    GET   SFDCAccount/GetEmployee                       pin, companyID -> SFDCUser
 * GetFireList(url, companyID)         GET   SFDCAttendance/GetFireList                    companyID -> List<ObbezoClockIn>
 * GetLocations(url, companyID)        GET   SFDCAttendance/GetLocations                   companyID -> Dictionary<string,string> (id -> name)
 * GetReasons(url, companyID)          GET   SFDCAttendance/GetReasons                     companyID -> Dictionary<string,string> (id -> name)
 * GetAutoClockOutReason(url, co)      GET   SFDCAttendance/GetAutoClockOutReason          companyID -> Dictionary<string,string> (id -> name)
 * GetProjects(url, companyID)         GET   SFDCJobCosting/GetProjects                    companyID -> List<JobCostingJob>
 * GetProjectItems(id, url, co)        GET   SFDCJobCosting/GetProjectItems                projectID, companyID -> List<JobCostingHeader>
 * GetAttendance(login)                GET   SFDCAttendance/GetAttendance                  userID -> Dictionary<string,string> (result, startTime, lastLocation, wpEndTime)
 * ClockInUser(login, locationID)      POST  SFDCAttendance/ClockInUser                    userID, locationID -> bool
 * ClockOutUser(login, details)        POST  SFDCAttendance/ClockOutUser                   body Dictionary<string,string> -> bool
 * GetUserActivity(userID)             GET   SFDCOperations/GetUserActivity                userID -> List<ActiveOperation>
 * GetActiveCount(userID)              GET   SFDCOperations/GetActiveCount                 userID -> int
 * FindUserOperations(userID)          GET   SFDCOperations/FindUserOperations             userID -> List<Operation>
 * GetOperationActivity(wo, op, user)  GET   SFDCOperations/GetOperationActivity           worksOrderID, operationID, userID -> OperationActivity
 * GetOperationByBarcode(barcode)      GET   SFDCOperations/GetOperationByBarcode          barcode -> OperationDetails (empty parts when not found)
 * GetOperationDetails(barcode)        GET   SFDCOperations/GetOperationDetails            barcode (operation barcode or ID) -> OperationDetails
 * GetMachines(operationID)            GET   SFDCOperations/GetMachines                    operationID -> List<ObbezoMachine>
 * GetStopReasons()                    GET   SFDCOperations/GetStopReasons                 - -> List<StopReason>
 * PostOperationActivity(op, ...)      POST  SFDCOperations/PostOperationActivity          body OperationRequest -> HttpResponse
 * PostOperationsListActivity(...)     POST  SFDCOperations/PostOperationsListActivity     body List<OperationRequest> (started/ended together) -> HttpResponse
 * PostMultipleOperationsActivity(...) POST  SFDCOperations/PostMultipleOperationsActivity fullyComplete, body List<OperationRequest> (one multi-start group) -> HttpResponse
 * UpdateOperationComment(op, text)    POST  SFDCOperations/UpdateOperationComment         operationID, body JSON string -> HttpResponse
 * PostOperationNote(note)             POST  SFDCOperations/PostOperationNote              body OperationNote -> HttpResponse
 * GetCurrentWorkOrders(indexNo)       GET   SFDCWorksOrders/GetCurrentWorkOrders          indexNo (first position returned, 0 = all) -> List<WorkOrder>
 * GetWorksOrderDetails(woID)          GET   SFDCWorksOrders/GetWorksOrderDetails          worksOrderID -> WorksOrderDetails
 * GetWorkOrder(woID)                  GET   SFDCWorksOrders/GetWorkOrder                  worksOrderID -> WorkOrder
 * FindWorksOrder(search)              GET   SFDCWorksOrders/FindWorksOrder                searchString -> WorkOrder (woid 0 when not found)
 * GetWorksOrderOperations(wo, t, u)   GET   SFDCWorksOrders/GetWorksOrderOperations       worksOrderID, lineTypeFilter, userIDFilter -> List<Operation>
 * GetAllocatedBinItems(lineID)        GET   SFDCWorksOrders/GetAllocatedBinItems          worksOrderLineID -> List<BinItem>
 * AddOrUpdateComponentWorksOrderLine  POST  SFDCWorksOrders/AddOrUpdateComponentWorksOrderLine body MaterialUpdate -> HttpResponse
 * IssueAllocatedWorksOrderLine        POST  SFDCWorksOrders/IssueAllocatedWorksOrderLine  body MaterialUpdate -> HttpResponse
 * PostFinishedItems(item, companyID)  POST  SFDCWorksOrders/PostFinishedItems             companyID, body WOFinishedItem -> HttpResponse
 * GetInspectionQuestions(id, t, s)    GET   SFDCWorksOrders/GetInspectionQuestions        foreignID, foreignType, isStartInspection -> List<InspectionQuestion>
 * PostInspectionQuestions(list)       POST  SFDCWorksOrders/PostInspectionQuestions       body List<InspectionQuestion> -> HttpResponse
 * GetMaterialDetails()                GET   SFDCStock/GetMaterialDetails                  - -> MaterialDetails
 * GetStockItem(id)                    GET   SFDCStock/GetStockItem                        stockItemID -> StockItem
 * GetStockItemByBarcode(barcode)      GET   SFDCStock/GetStockItemByBarcode               barcode -> long (stock item ID)
 * GetStockItemWarehouses(id, tt)      GET   SFDCStock/GetStockItemWarehouses              stockItemID, traceableType -> List<WarehouseItemQuantity>
 * GetBinItems(id, warehouseID)        GET   SFDCStock/GetBinItems                         stockItemID, warehouseID -> List<BinItem>
 * GetFinishedItemBinItems(id, name)   GET   SFDCStock/GetFinishedItemBinItems             stockItemID, warehouseName -> List<BinItem>
 * GetTraceableItems(id, bin, wh, al)  GET   SFDCStock/GetTraceableItems                   stockItemID, binName, warehouseID, allocationIDs -> List<TraceableItem>
 * GetNCTypes(login)                   GET   SFDCTCM/GetNCTypes                            - -> NCAttributeList
 * GetNCTaskData(login)                GET   SFDCTCM/GetNCTaskData                         - -> NCTaskData
 * PostNC(task, login)                 POST  SFDCTCM/PostNC                                body NCTask -> Dictionary<string,string> (result, tid)
 * GetJCSettings()                     GET   SFDCJobCosting/GetJCSettings                  - -> List<JobCostingSetting>
 * GetJCJobs(login)                    GET   SFDCJobCosting/GetJCJobs                      userID -> List<JobCostingJob>
 * GetJobPhases(jobID)                 GET   SFDCJobCosting/GetJobPhases                   jobID -> ObservableCollection<JobCostingPhase>
 * GetJobStages(phaseID)               GET   SFDCJobCosting/GetJobStages                   phaseID -> ObservableCollection<JobCostingStage>
 * GetJobActivities(stageID)           GET   SFDCJobCosting/GetJobActivities               stageID -> ObservableCollection<JobCostingActivity>
 * GetJobOperationHeaders(activityID)  GET   SFDCJobCosting/GetJobOperationHeaders         activityID -> ObservableCollection<JobCostingOperationHeader>
 * GetJobSubOperations(header, user)   GET   SFDCJobCosting/GetJobSubOperations            operationHeaderID, userID -> ObservableCollection<JobCostingOperation>
 * GetCostRates(userID)                GET   SFDCJobCosting/GetCostRates                   userID -> ObservableCollection<Rate>
 * PostJobCostingActivity(op, ...)     POST  SFDCJobCosting/PostJobCostingActivity         body OperationRequest -> HttpResponse
 * GetJobOperationDetails(barcode)     GET   SFDCJobCosting/GetJobOperationDetails         barcode (operation barcode or ID), userID (current user) -> JobCostingDetails
 *
 * Errors: any other status than 2xx is turned into an exception by BaseRestService (a JSON
 * {"Message": ...} body gives the text; 422 a FriendlyWebException; 404 NotFound404Exception).
 * "Not found" answers the screens rely on: GetEmployee with an unknown PIN -> 422
 * {"Message":"PIN not recognised"}; FindWorksOrder -> 200 {} (woid 0); GetOperationByBarcode ->
 * 200 {} (no op/wo/opl); GetJobOperationDetails -> 200 {} (no jo).
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using Obbezo.API.Sage200.WebAPI.Models.TCM;
using Obbezo.Sage200.SFDC.WebAPI.Models;
using Obbezo.Sage200.SFDC.WebAPI.Models.Operations;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Objects;
using Obbezo.Xam.SFDC.Models.Objects.Infrastructure;
using Obbezo.Xam.SFDC.Models.Objects.JobCosting;
using Obbezo.Xam.SFDC.Models.Objects.Machines;
using Obbezo.Xam.SFDC.Models.Objects.TimeAttendance;
using Obbezo.Xam.SFDC.Models.Objects.WorksOrders;
using Obbezo.Xam.SFDC.Models.Objects.WorksOrders.Requests;
using Obbezo.Xam.SFDC.Models.Web;
using Obbezo.Xam.SFDC.Models.WorksOrders;
using AppContext = Obbezo.Xam.SFDC.Models.Context.AppContext;

namespace Obbezo.Xam.SFDC.Models.Infrastructure.Interfaces
{
    /// <summary>
    /// The shop-floor app's IWABDataService: one HTTP request per call, built with the
    /// BaseRestService helpers and sent with the SFDC AppID.
    /// </summary>
    public class RestService : BaseRestService, IWABDataService
    {
        /// <summary>
        /// A constant SFDC value, so every request that the base helpers build, and the explicit
        /// PopulateHeaders call in CheckVersion, carries the same application identity whichever
        /// user or company is active.
        /// </summary>
        public override Applications AppID
        {
            get { return Applications.SFDC; }
        }

        /// <summary>
        /// Supplies the logged-in credential to the base class by awaiting the AppContext
        /// singleton. Requests built without an explicit UserLogin depend on what this returns at
        /// the moment the request is created.
        /// </summary>
        protected async override Task<IObbezoWebCredential> GetCurrentUserLogin()
        {
            return await AppContext.Instance.GetCurrentUserLogin();
        }

        /// <summary>
        /// Reads AppContext.Instance.CurrentUserLogin directly without awaiting, so the result is
        /// whatever login is in memory right now. GetJobOperationDetails relies on this and copes
        /// with a null or non-UserLogin result.
        /// </summary>
        protected override IObbezoWebCredential GetCurrentUserLoginSync()
        {
            var result = AppContext.Instance.CurrentUserLogin;

            return result;
        }

        #region Connection, settings and login

        /// <summary>
        /// A reachability probe rather than a data call: the response body is never read, and only
        /// one status entry comes back. Any transport failure, including the 300-second
        /// cancellation, becomes a plain Exception whose text embeds the original message.
        /// </summary>
        public async Task<Dictionary<string, HttpStatusCode>> QueryWebAPI(string webAPIURL)
        {
            try
            {
                // The simple POST builder takes the raw URL the caller passes, so the rewriting of
                // "api/" to the ping path is the caller's job (see the table above) and is not
                // done here.
                HttpRequestMessage request = CreatePostRequestSimple(webAPIURL);

                // Replaces the shared client field instead of using a local, so later direct sends
                // through client, such as the one in CheckVersion, use this instance and its
                // 300-second timeout until something else replaces it.
                client = new HttpClient();
                client.Timeout = TimeSpan.FromSeconds(300);
                // The client timeout and the token both allow 300 seconds, so either one stops a
                // hung server. For example, if nothing answers, SendAsync throws after 300 seconds
                // and the catch below rewraps the error.
                var cancelToken = new System.Threading.CancellationTokenSource(TimeSpan.FromSeconds(300));

                var response = await client.SendAsync(request, cancelToken.Token).ConfigureAwait(false);
                // Any status is returned, keyed by its reason phrase; the callers look for 401.
                return new Dictionary<string, HttpStatusCode>() { { response.ReasonPhrase ?? response.StatusCode.ToString(), response.StatusCode } };
            }
            catch (Exception e)
            {
                // Only e.Message is kept in the text; the original exception is not attached as
                // InnerException, so callers can only tell failure types apart by reading this
                // message.
                throw new Exception("A connection with the server could not be established. Please check your internet connection and try again. (" + e.Message + ")");
            }
        }

        /// <summary>
        /// Returns a new checker on every call, so it shares no state with this service or with
        /// earlier checkers.
        /// </summary>
        public IWebAPIConnectionChecker GetWebAPIConnectionChecker()
        {
            return new WebAPIConnectionChecker();
        }

        /// <summary>
        /// Never lets a request failure escape: the preset CompanyDetails is either replaced by the
        /// server's answer or kept and marked unauthenticated with the error text.
        /// </summary>
        public async Task<CompanyDetails> GetCompanies(string webAPIURL)
        {
            var details = new CompanyDetails();

            try
            {
                // Uses the simple GET builder with the caller's URL, so no company ID or user
                // credential is attached, which lets the company list be fetched before any
                // company is chosen.
                var request = CreateGetRequestSimple(webAPIURL + "Xam/GetCompanies");

                // On success the server's object replaces the preset one completely, so
                // Authenticated and Message come from the server response, not from the defaults
                // set above.
                details = await RequestData<CompanyDetails>(request);
            }
            catch (Exception ex)
            {
                // A refused or failed request is reported as an unauthenticated result, which
                // the callers show as such.
                details.Authenticated = false;
                // The ?? fallback keeps Message non-null even if an exception type returns a null
                // message, so callers can show it without checking for null.
                details.Message = ex.Message ?? "";
            }

            return details;
        }

        /// <summary>
        /// Unlike GetCompanies, any failure here, whether a non-2xx status or a transport error,
        /// propagates to the caller as an exception. The company ID is the caller's, not the one
        /// stored in preferences.
        /// </summary>
        public async Task<Dictionary<string, string>> GetSettings(string webAPIURL, int companyID)
        {
            var request = CreateGetRequestNoLogin(webAPIURL + "SFDCSettings/GetSettings", companyID: companyID);
            return await RequestData<Dictionary<string, string>>(request);
        }

        /// <summary>
        /// Returns the status whatever it is, so an incompatible version ("Conflict" and the like)
        /// reaches the caller as a result rather than an exception.
        /// </summary>
        public async Task<HttpResponse> CheckVersion(string webAPIURL, int versionMajor, int versionInterim, int versionHotfix)
        {
            // The company ID is read from the stored "CompanyID" preference, which is 0 when
            // nothing is stored, rather than from a parameter. For example, 3, 1 and 0 become
            // versionMajor=3, versionInterim=1 and versionHotfix=0 in the query.
            var request = CreateGetRequestNoLogin(webAPIURL + "SFDCSettings/CheckVersion", new Dictionary<string, string>
            {
                { "versionMajor", versionMajor.ToString() },
                { "versionInterim", versionInterim.ToString() },
                { "versionHotfix", versionHotfix.ToString() }
            }, companyID: Xamarin.Essentials.Preferences.Get("CompanyID", 0));

            // Adds the SFDC application headers before the request is sent directly on client,
            // bypassing RequestData.
            PopulateHeaders(request, AppID);

            // No status check follows this send, so 200, 409 and every other code all reach the
            // return below instead of being turned into exceptions.
            var response = await client.SendAsync(request);

            // HttpCode is the enum name, not the number. For example, status 200 gives "OK" and
            // 409 gives "Conflict", and the body is read in both cases so that a server
            // explanation can be shown.
            return new HttpResponse { HttpCode = response.StatusCode.ToString(), Content = await response.Content.ReadAsStringAsync() };
        }

        /// <summary>
        /// The PIN goes in the query string exactly as entered. Any non-2xx answer, including the
        /// unknown-PIN case, reaches the caller as an exception from RequestData.
        /// </summary>
        public async Task<SFDCUser> GetEmployee(string webAPIURL, string pin, int companyID)
        {
            var request = CreateGetRequestNoLogin(webAPIURL + "SFDCAccount/GetEmployee", new Dictionary<string, string> { { "pin", pin } }, companyID: companyID);
            return await RequestData<SFDCUser>(request);
        }

        #endregion

        #region Time and attendance

        /// <summary>
        /// Pre-login call: both URL and company come from the caller, so the fire list can be shown
        /// before AppContext holds any user login.
        /// </summary>
        public async Task<List<ObbezoClockIn>> GetFireList(string webAPIURL, int companyID)
        {
            var request = CreateGetRequestNoLogin(webAPIURL + "SFDCAttendance/GetFireList", companyID: companyID);
            return await RequestData<List<ObbezoClockIn>>(request);
        }

        /// <summary>
        /// Same pre-login pattern as GetFireList; the id-to-name dictionary is deserialized
        /// unchanged, so its ordering and keys are whatever the server sends.
        /// </summary>
        public async Task<Dictionary<string, string>> GetLocations(string webAPIURL, int companyID)
        {
            var request = CreateGetRequestNoLogin(webAPIURL + "SFDCAttendance/GetLocations", companyID: companyID);
            return await RequestData<Dictionary<string, string>>(request);
        }

        /// <summary>
        /// Shares its shape with GetLocations and GetReasons; only the path differs, and failures
        /// propagate as exceptions.
        /// </summary>
        public async Task<Dictionary<string, string>> GetAutoClockOutReason(string webAPIURL, int companyID)
        {
            var request = CreateGetRequestNoLogin(webAPIURL + "SFDCAttendance/GetAutoClockOutReason", companyID: companyID);
            return await RequestData<Dictionary<string, string>>(request);
        }

        /// <summary>
        /// Pre-login lookup of attendance reasons; the result is returned as the server sends it,
        /// with no filtering or sorting here.
        /// </summary>
        public async Task<Dictionary<string, string>> GetReasons(string webAPIURL, int companyID)
        {
            var request = CreateGetRequestNoLogin(webAPIURL + "SFDCAttendance/GetReasons", companyID: companyID);
            return await RequestData<Dictionary<string, string>>(request);
        }

        /// <summary>
        /// userLogin must not be null: its ID is read while the query is built, and the same object
        /// is passed as the credential, so the user asked about and the user sending always match.
        /// </summary>
        public async Task<Dictionary<string, string>> GetAttendance(UserLogin userLogin)
        {
            var request = CreateGetRequest("SFDCAttendance/GetAttendance", new Dictionary<string, string> { { "userID", userLogin.ID.ToString() } }, userLogin);
            return await RequestData<Dictionary<string, string>>(request);
        }

        /// <summary>
        /// A POST with a null body; both values travel in the query string, and the bool is
        /// deserialized from the response. userLogin must not be null, because its ID is read here.
        /// </summary>
        public async Task<bool> ClockInUser(UserLogin userLogin, string locationID)
        {
            var request = CreatePostRequest("SFDCAttendance/ClockInUser", null, new Dictionary<string, string> { { "userID", userLogin.ID.ToString() }, { "locationID", locationID } }, userLogin);
            return await RequestData<bool>(request);
        }

        /// <summary>
        /// The opposite layout to ClockInUser: the dictionary is the JSON body and there are no
        /// query parameters. The caller's userLogin is the credential.
        /// </summary>
        public async Task<bool> ClockOutUser(UserLogin userLogin, Dictionary<string, string> attendanceDetails)
        {
            var request = CreatePostRequest("SFDCAttendance/ClockOutUser", attendanceDetails, null, userLogin);
            return await RequestData<bool>(request);
        }

        #endregion

        #region Operations

        /// <summary>
        /// No credential argument, so the base helper attaches the current login. The userID
        /// queried comes from the caller and need not be that same user.
        /// </summary>
        public async Task<List<ActiveOperation>> GetUserActivity(long userID)
        {
            var request = CreateGetRequest("SFDCOperations/GetUserActivity", new Dictionary<string, string> { { "userID", userID.ToString() } });
            return await RequestData<List<ActiveOperation>>(request);
        }

        /// <summary>
        /// The user ID is already a string and is passed on unchanged; the count is deserialized
        /// directly as an int.
        /// </summary>
        public async Task<int> GetActiveCount(string userID)
        {
            var request = CreateGetRequest("SFDCOperations/GetActiveCount", new Dictionary<string, string> { { "userID", userID } });
            return await RequestData<int>(request);
        }

        /// <summary>
        /// Relies on the current login for authentication, while the user whose operations are
        /// found comes from the userID parameter.
        /// </summary>
        public async Task<List<Operation>> FindUserOperations(long userID)
        {
            var request = CreateGetRequest("SFDCOperations/FindUserOperations", new Dictionary<string, string> { { "userID", userID.ToString() } });
            return await RequestData<List<Operation>>(request);
        }

        /// <summary>
        /// Three IDs identify one user's activity on one operation of one works order; each long is
        /// sent in its decimal string form.
        /// </summary>
        public async Task<OperationActivity> GetOperationActivity(long workOrderID, long operationID, long userID)
        {
            var request = CreateGetRequest("SFDCOperations/GetOperationActivity", new Dictionary<string, string>
            {
                { "worksOrderID", workOrderID.ToString() },
                { "operationID", operationID.ToString() },
                { "userID", userID.ToString() }
            });
            return await RequestData<OperationActivity>(request);
        }

        /// <summary>
        /// The barcode is placed in the query unchanged. A not-found result arrives as a normal
        /// OperationDetails with empty parts, not as an exception, so callers must inspect the
        /// parts.
        /// </summary>
        public async Task<OperationDetails> GetOperationByBarcode(string barcode)
        {
            var request = CreateGetRequest("SFDCOperations/GetOperationByBarcode", new Dictionary<string, string> { { "barcode", barcode } });
            return await RequestData<OperationDetails>(request);
        }

        /// <summary>
        /// Same request shape as GetOperationByBarcode, but on a different endpoint that also
        /// accepts an operation ID in the barcode parameter.
        /// </summary>
        public async Task<OperationDetails> GetOperationDetails(string barcode)
        {
            var request = CreateGetRequest("SFDCOperations/GetOperationDetails", new Dictionary<string, string> { { "barcode", barcode } });
            return await RequestData<OperationDetails>(request);
        }

        /// <summary>
        /// Takes an int operation ID, while most other operation calls take a long.
        /// </summary>
        public async Task<List<ObbezoMachine>> GetMachines(int operationID)
        {
            var request = CreateGetRequest("SFDCOperations/GetMachines", new Dictionary<string, string> { { "operationID", operationID.ToString() } });
            return await RequestData<List<ObbezoMachine>>(request);
        }

        /// <summary>
        /// The only operation lookup with no query parameters, so the result depends only on the
        /// credential and company attached by the base helper.
        /// </summary>
        public async Task<List<StopReason>> GetStopReasons()
        {
            var request = CreateGetRequest("SFDCOperations/GetStopReasons");
            return await RequestData<List<StopReason>>(request);
        }

        /// <summary>
        /// Builds exactly one request body from the operation and the caller's values, then returns
        /// the raw HttpResponse from PostData instead of a deserialized object.
        /// </summary>
        public async Task<HttpResponse> PostOperationActivity(Operation op, long currentActivityID, long currentTransactionID, bool isRework, UserLogin userLogin, string activtyType, decimal quantity, long stopReasonID)
        {
            var body = CreateOperationRequest(op, currentActivityID, currentTransactionID, isRework, userLogin, activtyType, quantity, stopReasonID);
            var request = CreatePostRequest("SFDCOperations/PostOperationActivity", body, null, userLogin);
            return await PostData(request);
        }

        /// <summary>
        /// Every operation in the list gets the same activity ID, transaction ID, rework flag,
        /// quantity and stop reason. Each body is stamped with DateTime.Now as the Select runs, and
        /// an empty list posts an empty array.
        /// </summary>
        public async Task<HttpResponse> PostOperationsListActivity(List<Operation> ops, long currentActivityID, long currentTransactionID, bool isRework, UserLogin userLogin, string activtyType, decimal quantity, long stopReasonID)
        {
            var body = ops.Select(op => CreateOperationRequest(op, currentActivityID, currentTransactionID, isRework, userLogin, activtyType, quantity, stopReasonID)).ToList();
            var request = CreatePostRequest("SFDCOperations/PostOperationsListActivity", body, null, userLogin);
            return await PostData(request);
        }

        /// <summary>
        /// Each operation carries its own activity, transaction and entered quantity (QtyToComplete,
        /// empty counts as 0).
        /// </summary>
        public async Task<HttpResponse> PostMultipleOperationsActivity(List<Operation> operations, bool fullyComplete, string activityType, UserLogin userLogin)
        {
            // Unlike PostOperationsListActivity, IDs and rework come from each operation, and stop
            // reason is always 0. decimal.Parse uses the current culture, and text that does not
            // parse throws FormatException before anything is sent; for example, "2.5" gives 2.5
            // where the culture's decimal separator is ".".
            var body = operations.Select(op => CreateOperationRequest(op, op.CurrentActivityID, op.CurrentTransactionID, op.Rework, userLogin, activityType,
                string.IsNullOrEmpty(op.QtyToComplete) ? decimal.Zero : decimal.Parse(op.QtyToComplete), 0)).ToList();
            // fullyComplete goes in the query as "True" or "False" (bool.ToString), while the list
            // of requests is the JSON body.
            var request = CreatePostRequest("SFDCOperations/PostMultipleOperationsActivity", body, new Dictionary<string, string> { { "fullyComplete", fullyComplete.ToString() } }, userLogin);
            return await PostData(request);
        }

        public async Task<HttpResponse> UpdateOperationComment(long operationID, string comment)
        {
            // A null comment is sent as an empty string so that the body is always present. No
            // login is passed, so the base helper's current login is used.
            var request = CreatePostRequest("SFDCOperations/UpdateOperationComment", comment ?? string.Empty, new Dictionary<string, string> { { "operationID", operationID.ToString() } });
            return await PostData(request);
        }

        public async Task<HttpResponse> PostOperationNote(OperationNote operationNote)
        {
            // Posts the note object as it is, with no explicit login, so the current login
            // authenticates the request.
            var request = CreatePostRequest("SFDCOperations/PostOperationNote", operationNote);
            return await PostData(request);
        }

        /// <summary>
        /// Shared by all three operation posts. Operation, works order, line and machine IDs always
        /// come from op, while rework and quantity come from the caller. UserName and UserID become
        /// null when userLogin is null, and the timestamp is the device's local time when the body
        /// is built.
        /// </summary>
        private OperationRequest CreateOperationRequest(Operation op, long currentActivityID, long currentTransactionID, bool isRework, UserLogin userLogin, string activtyType, decimal quantity, long stopReasonID)
        {
            return new OperationRequest
            {
                SiOperationID = op.SiOperationID,
                SiWorksOrderID = op.SiWorksOrderID,
                SiWorksOrderLineID = op.SiWorksOrderLineID,
                CurrentActivityID = currentActivityID,
                CurrentTransactionID = currentTransactionID,
                UserName = userLogin?.Username,
                UserID = userLogin?.ID.ToString(),
                ActivityType = activtyType,
                ActivityDateTime = DateTime.Now,
                QuantityComplete = quantity,
                Rework = isRework,
                StopReasonID = stopReasonID,
                ObbezoMachineID = op.ObbezoMachineID,
                MachineReference = op.MachineReference
            };
        }

        #endregion

        #region Works orders

        /// <summary>
        /// WorksOrderListVM.CollectWorksOrders calls this with 0, the value that asks for the whole
        /// list.
        /// </summary>
        public async Task<List<WorkOrder>> GetCurrentWorkOrders(int indexNo)
        {
            var request = CreateGetRequest("SFDCWorksOrders/GetCurrentWorkOrders", new Dictionary<string, string> { { "indexNo", indexNo.ToString() } });
            return await RequestData<List<WorkOrder>>(request);
        }

        /// <summary>
        /// The works order ID is a string here and is passed on unchanged, unlike the long IDs used
        /// by the operation calls.
        /// </summary>
        public async Task<WorksOrderDetails> GetWorksOrderDetails(string workOrderID)
        {
            var request = CreateGetRequest("SFDCWorksOrders/GetWorksOrderDetails", new Dictionary<string, string> { { "worksOrderID", workOrderID } });
            return await RequestData<WorksOrderDetails>(request);
        }

        /// <summary>
        /// Same query as GetWorksOrderDetails but on a different endpoint, so it returns the plain
        /// WorkOrder instead of the details object.
        /// </summary>
        public async Task<WorkOrder> GetWorkOrder(string workOrderID)
        {
            var request = CreateGetRequest("SFDCWorksOrders/GetWorkOrder", new Dictionary<string, string> { { "worksOrderID", workOrderID } });
            return await RequestData<WorkOrder>(request);
        }

        /// <summary>
        /// A miss is still a successful response whose WorkOrder has woid 0, so callers test that
        /// value instead of catching an exception.
        /// </summary>
        public async Task<WorkOrder> FindWorksOrder(string searchString)
        {
            var request = CreateGetRequest("SFDCWorksOrders/FindWorksOrder", new Dictionary<string, string> { { "searchString", searchString } });
            return await RequestData<WorkOrder>(request);
        }

        /// <summary>
        /// Both filters are sent as they are given. lineTypeFilter is a string, and a null value
        /// becomes a query entry with no value.
        /// </summary>
        public async Task<List<Operation>> GetWorksOrderOperations(long workOrderID, string lineTypeFilter, long userIDFilter)
        {
            var request = CreateGetRequest("SFDCWorksOrders/GetWorksOrderOperations", new Dictionary<string, string>
            {
                { "worksOrderID", workOrderID.ToString() },
                { "lineTypeFilter", lineTypeFilter },
                { "userIDFilter", userIDFilter.ToString() }
            });
            return await RequestData<List<Operation>>(request);
        }

        /// <summary>
        /// The line ID is an int here, although works order line IDs are long elsewhere in the app,
        /// for example on InspectionQuestionsVM.
        /// </summary>
        public async Task<List<BinItem>> GetAllocatedBinItems(int worksOrderLineID)
        {
            var request = CreateGetRequest("SFDCWorksOrders/GetAllocatedBinItems", new Dictionary<string, string> { { "worksOrderLineID", worksOrderLineID.ToString() } });
            return await RequestData<List<BinItem>>(request);
        }

        /// <summary>
        /// The MaterialUpdate becomes the JSON body with no query parameters, and the current login
        /// authenticates the request.
        /// </summary>
        public async Task<HttpResponse> AddOrUpdateComponentWorksOrderLine(MaterialUpdate materialupdate)
        {
            var request = CreatePostRequest("SFDCWorksOrders/AddOrUpdateComponentWorksOrderLine", materialupdate);
            return await PostData(request);
        }

        /// <summary>
        /// Same body type and shape as AddOrUpdateComponentWorksOrderLine; only the server endpoint
        /// differs.
        /// </summary>
        public async Task<HttpResponse> IssueAllocatedWorksOrderLine(MaterialUpdate materialupdate)
        {
            var request = CreatePostRequest("SFDCWorksOrders/IssueAllocatedWorksOrderLine", materialupdate);
            return await PostData(request);
        }

        /// <summary>
        /// One of the few logged-in calls that also passes companyID explicitly in the query. The
        /// value comes from the caller, not from the login.
        /// </summary>
        public async Task<HttpResponse> PostFinishedItems(WOFinishedItem woFinishedItem, int companyID)
        {
            var request = CreatePostRequest("SFDCWorksOrders/PostFinishedItems", woFinishedItem, new Dictionary<string, string> { { "companyID", companyID.ToString() } });
            return await PostData(request);
        }

        /// <summary>
        /// InspectionQuestionsVM.LoadData calls this with foreignType "Operation" or
        /// "WorksOrderLine". The flag is sent as "True" or "False", which picks the start or
        /// completion questions.
        /// </summary>
        public async Task<List<InspectionQuestion>> GetInspectionQuestions(long foreignID, string foreignType, bool IsStartInspection)
        {
            var request = CreateGetRequest("SFDCWorksOrders/GetInspectionQuestions", new Dictionary<string, string>
            {
                { "foreignID", foreignID.ToString() },
                { "foreignType", foreignType },
                { "isStartInspection", IsStartInspection.ToString() }
            });
            return await RequestData<List<InspectionQuestion>>(request);
        }

        /// <summary>
        /// InspectionQuestionsVM fills in ForeignID, ForeignType and ForeignReference on each
        /// question first, and treats only "OK" or "Created" in the returned HttpCode as saved.
        /// </summary>
        public async Task<HttpResponse> PostInspectionQuestions(List<InspectionQuestion> InspectionQuestionList)
        {
            var request = CreatePostRequest("SFDCWorksOrders/PostInspectionQuestions", InspectionQuestionList);
            return await PostData(request);
        }

        #endregion

        #region Stock

        /// <summary>
        /// Takes no parameters, so the data returned depends only on the credential and company the
        /// base helper attaches.
        /// </summary>
        public async Task<MaterialDetails> GetMaterialDetails()
        {
            var request = CreateGetRequest("SFDCStock/GetMaterialDetails");
            return await RequestData<MaterialDetails>(request);
        }

        /// <summary>
        /// The ID is sent as its decimal string; a status outside 2xx reaches the caller as an
        /// exception.
        /// </summary>
        public async Task<StockItem> GetStockItem(long StockItemID)
        {
            var request = CreateGetRequest("SFDCStock/GetStockItem", new Dictionary<string, string> { { "stockItemID", StockItemID.ToString() } });
            return await RequestData<StockItem>(request);
        }

        /// <summary>
        /// Only the stock item ID comes back, deserialized as a long; callers then use GetStockItem
        /// to get the full item.
        /// </summary>
        public async Task<long> GetStockItemByBarcode(string barcode)
        {
            var request = CreateGetRequest("SFDCStock/GetStockItemByBarcode", new Dictionary<string, string> { { "barcode", barcode } });
            return await RequestData<long>(request);
        }

        /// <summary>
        /// traceableType is passed through as a number; this class attaches no meaning to it.
        /// </summary>
        public async Task<List<WarehouseItemQuantity>> GetStockItemWarehouses(int stockItemID, int traceableType)
        {
            var request = CreateGetRequest("SFDCStock/GetStockItemWarehouses", new Dictionary<string, string>
            {
                { "stockItemID", stockItemID.ToString() },
                { "traceableType", traceableType.ToString() }
            });
            return await RequestData<List<WarehouseItemQuantity>>(request);
        }

        /// <summary>
        /// Bins are looked up by warehouse ID, while GetFinishedItemBinItems below looks them up by
        /// warehouse name.
        /// </summary>
        public async Task<List<BinItem>> GetBinItems(int stockItemID, int warehouseID)
        {
            var request = CreateGetRequest("SFDCStock/GetBinItems", new Dictionary<string, string>
            {
                { "stockItemID", stockItemID.ToString() },
                { "warehouseID", warehouseID.ToString() }
            });
            return await RequestData<List<BinItem>>(request);
        }

        /// <summary>
        /// The warehouse name goes in the query unchanged, so it must match the server's name for
        /// that warehouse.
        /// </summary>
        public async Task<List<BinItem>> GetFinishedItemBinItems(int stockItemID, string warehouseName)
        {
            var request = CreateGetRequest("SFDCStock/GetFinishedItemBinItems", new Dictionary<string, string>
            {
                { "stockItemID", stockItemID.ToString() },
                { "warehouseName", warehouseName }
            });
            return await RequestData<List<BinItem>>(request);
        }

        /// <summary>
        /// allocationIDs is one string passed through unchanged; this class does not split it or
        /// check its format.
        /// </summary>
        public async Task<List<TraceableItem>> GetTraceableItems(int stockItemID, string binName, int warehouseID, string allocationIDs)
        {
            var request = CreateGetRequest("SFDCStock/GetTraceableItems", new Dictionary<string, string>
            {
                { "stockItemID", stockItemID.ToString() },
                { "binName", binName },
                { "warehouseID", warehouseID.ToString() },
                { "allocationIDs", allocationIDs }
            });
            return await RequestData<List<TraceableItem>>(request);
        }

        #endregion

        #region Non-conformance (TCM)

        /// <summary>
        /// The query parameter dictionary is null, so only the credential from the explicit
        /// userLogin identifies the request.
        /// </summary>
        public async Task<NCAttributeList> GetNCTypes(UserLogin userLogin)
        {
            var request = CreateGetRequest("SFDCTCM/GetNCTypes", null, userLogin);
            return await RequestData<NCAttributeList>(request);
        }

        /// <summary>
        /// Same shape as GetNCTypes: no query parameters, with the caller's login as the
        /// credential.
        /// </summary>
        public async Task<NCTaskData> GetNCTaskData(UserLogin userLogin)
        {
            var request = CreateGetRequest("SFDCTCM/GetNCTaskData", null, userLogin);
            return await RequestData<NCTaskData>(request);
        }

        /// <summary>
        /// Uses RequestData rather than PostData, so the response body is deserialized into a
        /// dictionary (result and tid) instead of being returned as an HttpResponse.
        /// </summary>
        public async Task<Dictionary<string, string>> PostNC(NCTask task, UserLogin userLogin)
        {
            var request = CreatePostRequest("SFDCTCM/PostNC", task, null, userLogin);
            return await RequestData<Dictionary<string, string>>(request);
        }

        #endregion

        #region Job costing

        /// <summary>
        /// Uses the current login, because no explicit credential is passed, unlike GetJCJobs.
        /// </summary>
        public async Task<List<JobCostingSetting>> GetJCSettings()
        {
            var request = CreateGetRequest("SFDCJobCosting/GetJCSettings");
            return await RequestData<List<JobCostingSetting>>(request);
        }

        /// <summary>
        /// userLogin must not be null: its ID fills the query, and the same object authenticates
        /// the request.
        /// </summary>
        public async Task<List<JobCostingJob>> GetJCJobs(UserLogin userLogin)
        {
            var request = CreateGetRequest("SFDCJobCosting/GetJCJobs", new Dictionary<string, string> { { "userID", userLogin.ID.ToString() } }, userLogin);
            return await RequestData<List<JobCostingJob>>(request);
        }

        /// <summary>
        /// Each level of the job, phase, stage, activity and operation header hierarchy is fetched
        /// with the ID from the level above. This first step comes back as an ObservableCollection,
        /// ready to bind.
        /// </summary>
        public async Task<ObservableCollection<JobCostingPhase>> GetJobPhases(long jobID)
        {
            var request = CreateGetRequest("SFDCJobCosting/GetJobPhases", new Dictionary<string, string> { { "jobID", jobID.ToString() } });
            return await RequestData<ObservableCollection<JobCostingPhase>>(request);
        }

        /// <summary>
        /// Takes the phase ID picked from the GetJobPhases result; stages are returned for that
        /// phase only.
        /// </summary>
        public async Task<ObservableCollection<JobCostingStage>> GetJobStages(long phaseID)
        {
            var request = CreateGetRequest("SFDCJobCosting/GetJobStages", new Dictionary<string, string> { { "phaseID", phaseID.ToString() } });
            return await RequestData<ObservableCollection<JobCostingStage>>(request);
        }

        /// <summary>
        /// Takes the stage ID from the GetJobStages result.
        /// </summary>
        public async Task<ObservableCollection<JobCostingActivity>> GetJobActivities(long stageID)
        {
            var request = CreateGetRequest("SFDCJobCosting/GetJobActivities", new Dictionary<string, string> { { "stageID", stageID.ToString() } });
            return await RequestData<ObservableCollection<JobCostingActivity>>(request);
        }

        /// <summary>
        /// Takes the activity ID from the GetJobActivities result.
        /// </summary>
        public async Task<ObservableCollection<JobCostingOperationHeader>> GetJobOperationHeaders(long activityID)
        {
            var request = CreateGetRequest("SFDCJobCosting/GetJobOperationHeaders", new Dictionary<string, string> { { "activityID", activityID.ToString() } });
            return await RequestData<ObservableCollection<JobCostingOperationHeader>>(request);
        }

        /// <summary>
        /// The last level of the hierarchy; the user ID is sent along with the header ID, so the
        /// operations come back for that user.
        /// </summary>
        public async Task<ObservableCollection<JobCostingOperation>> GetJobSubOperations(long operationHeaderID, long userID)
        {
            var request = CreateGetRequest("SFDCJobCosting/GetJobSubOperations", new Dictionary<string, string>
            {
                { "operationHeaderID", operationHeaderID.ToString() },
                { "userID", userID.ToString() }
            });
            return await RequestData<ObservableCollection<JobCostingOperation>>(request);
        }

        /// <summary>
        /// Cost rates are fetched per user; the chosen rate's ID is what PostJobCostingActivity
        /// later sends as CostRateID.
        /// </summary>
        public async Task<ObservableCollection<Rate>> GetCostRates(long userID)
        {
            var request = CreateGetRequest("SFDCJobCosting/GetCostRates", new Dictionary<string, string> { { "userID", userID.ToString() } });
            return await RequestData<ObservableCollection<Rate>>(request);
        }

        /// <summary>
        /// Activity and transaction IDs come from op itself. Quantity, rework and machine fields
        /// are never set here, so they keep the OperationRequest defaults.
        /// </summary>
        public async Task<HttpResponse> PostJobCostingActivity(JobCostingOperation op, UserLogin userLogin, string activityType, long rateID, long stopReasonID)
        {
            // The (int) cast on rateID runs unchecked by default, so a value above int.MaxValue
            // wraps around instead of throwing.
            var body = new OperationRequest
            {
                SiOperationID = op.SiOperationID,
                SiJcJobID = op.SiJcJobID,
                SiJobPhaseID = op.SiJobPhaseID,
                SiJobStageID = op.SiJobStageID,
                SiJobActivityID = op.SiJobActivityID,
                CurrentActivityID = op.CurrentActivityID,
                CurrentTransactionID = op.CurrentTransactionID,
                UserName = userLogin?.Username,
                UserID = userLogin?.ID.ToString(),
                ActivityType = activityType,
                ActivityDateTime = DateTime.Now,
                CostRateID = (int)rateID,
                StopReasonID = stopReasonID
            };
            var request = CreatePostRequest("SFDCJobCosting/PostJobCostingActivity", body, null, userLogin);
            return await PostData(request);
        }

        public async Task<JobCostingDetails> GetJobOperationDetails(string barcode)
        {
            // The operation's activity state (ia, caid, ctid, stime) is the current user's.
            var user = GetCurrentUserLoginSync() as UserLogin;
            // When there is no login, or it is not a UserLogin, the query sends userID 0 and a
            // null credential is passed on to the base helper.
            var request = CreateGetRequest("SFDCJobCosting/GetJobOperationDetails", new Dictionary<string, string> { { "barcode", barcode }, { "userID", (user?.ID ?? 0).ToString() } }, user);
            return await RequestData<JobCostingDetails>(request);
        }

        /// <summary>
        /// Pre-login job costing lookup that uses the caller's URL and company, like the attendance
        /// lists.
        /// </summary>
        public async Task<List<JobCostingJob>> GetProjects(string webAPIURL, int companyID)
        {
            var request = CreateGetRequestNoLogin(webAPIURL + "SFDCJobCosting/GetProjects", companyID: companyID);
            return await RequestData<List<JobCostingJob>>(request);
        }

        /// <summary>
        /// The project ID is the only query value besides the company, and the result is
        /// deserialized as a List rather than an ObservableCollection.
        /// </summary>
        public async Task<List<JobCostingHeader>> GetProjectItems(long projectID, string webAPIURL, int companyID)
        {
            var request = CreateGetRequestNoLogin(webAPIURL + "SFDCJobCosting/GetProjectItems", new Dictionary<string, string> { { "projectID", projectID.ToString() } }, companyID: companyID);
            return await RequestData<List<JobCostingHeader>>(request);
        }

        #endregion

        #region Members no screen calls

        /// <summary>
        /// These members exist to satisfy IWABDataService. Each one throws NotSupportedException as
        /// soon as it is called, before any Task is returned, so no request is ever built or sent.
        /// </summary>
        public Task<List<WorkOrder>> GetCurrentWorkOrdersForUser(long userId) => throw new NotSupportedException();
        public Task<Operation> GetOperation(long operationID) => throw new NotSupportedException();
        public Task<ActiveOperation> GetOperationDetailByBarcode(string barcode) => throw new NotSupportedException();
        public Task<List<Operation>> GetOperations() => throw new NotSupportedException();
        public Task<HttpResponse> CreateNewWorksOrderLine(string worksOrderNo, string stockCode, string comment, decimal quantity, string warehouseName) => throw new NotSupportedException();
        public Task<HttpResponse> UpdateComponentLineQuantity(int worksOrderLineID, int warehouseID, string quantity) => throw new NotSupportedException();
        public Task<HttpResponse> UpdateTraceableComponentLineQuantity(MaterialUpdate materialupdate) => throw new NotSupportedException();
        /// <summary>
        /// An overload that differs from the working PostOperationActivity only in taking an
        /// ActiveOperation, so which method runs depends on the static type of the first argument.
        /// </summary>
        public Task<HttpResponse> PostOperationActivity(ActiveOperation op, long currentActivityID, long currentTransactionID, bool isRework, UserLogin userLogin, string activtyType, decimal quantity, long stopReasonID) => throw new NotSupportedException();
        public Task<List<WorksOrderCostTransaction>> OperationTransactionHistory(long worksOrderLineID) => throw new NotSupportedException();
        public Task<Dictionary<string, List<string>>> GetTCMUsers(UserLogin userLogin) => throw new NotSupportedException();
        public Task<Dictionary<string, string>> GetNCList(UserLogin userLogin) => throw new NotSupportedException();
        public Task<ObservableCollection<JobCostingHeader>> GetJCHeaders(long jobID, UserLogin userLogin) => throw new NotSupportedException();
        public Task<ObservableCollection<JobCostingOperation>> GetJobOperations(long activityID) => throw new NotSupportedException();

        #endregion
    }
}
