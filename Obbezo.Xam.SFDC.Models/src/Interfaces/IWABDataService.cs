/*
 * Declares the remote data service for sessions, works orders, materials, inspections, activities,
 * attendance, TCM and job costing. Every member except GetWebAPIConnectionChecker returns a Task,
 * and posts return an HttpResponse. Session-level calls such as companies, locations, settings and
 * employee lookup take the web API URL and company ID as arguments. Most works-order, material,
 * inspection and job-costing calls take only their own IDs, barcodes or models.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Obbezo.API.Sage200.WebAPI.Models.TCM;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.Objects;
using Obbezo.Xam.SFDC.Models.Objects.Infrastructure;
using Obbezo.Xam.SFDC.Models.Objects.JobCosting;
using Obbezo.Xam.SFDC.Models.Objects.Machines;
using Obbezo.Xam.SFDC.Models.Objects.TimeAttendance;
using Obbezo.Xam.SFDC.Models.Objects.WorksOrders;
using Obbezo.Xam.SFDC.Models.Objects.WorksOrders.Requests;
using Obbezo.Xam.SFDC.Models.Web;
using Obbezo.Xam.SFDC.Models.WorksOrders;
using Obbezo.Sage200.SFDC.WebAPI.Models;
using Obbezo.Sage200.SFDC.WebAPI.Models.Operations;
using System.Collections.ObjectModel;

namespace Obbezo.Xam.SFDC.Models.Interfaces
{
    public interface IWABDataService
    {
        /// <summary>
        /// Returns a map from string keys to HTTP status codes for the given address, not a single
        /// status.
        /// </summary>
        Task<Dictionary<string, System.Net.HttpStatusCode>> QueryWebAPI(string webAPIURL);
        Task<CompanyDetails> GetCompanies(string webAPIURL);
        Task<List<ObbezoClockIn>> GetFireList(string webAPIURL, int companyID);
        Task<Dictionary<string, string>> GetLocations(string webAPIURL, int companyID);
        Task<Dictionary<string, string>> GetAutoClockOutReason(string webAPIURL, int companyID);
        Task<Dictionary<string, string>> GetReasons(string webAPIURL, int companyID);
        /// <summary>
        /// The version is passed as three separate integers: major, interim and hotfix.
        /// </summary>
        Task<HttpResponse> CheckVersion(string webAPIURL, int versionMajor, int versionInterim, int versionHotfix);
        /// <summary>
        /// Keyed by a long user ID alone, with no URL or company argument.
        /// </summary>
        Task<List<ActiveOperation>> GetUserActivity(long userID);
        IWebAPIConnectionChecker GetWebAPIConnectionChecker();
        //Tracking interface
        Task<WorksOrderDetails> GetWorksOrderDetails(string workOrderID);
        /// <summary>
        /// Takes an int indexNo, while the next call takes a long user ID; both return WorkOrder
        /// lists.
        /// </summary>
        Task<List<WorkOrder>> GetCurrentWorkOrders(int indexNo);
        Task<List<WorkOrder>> GetCurrentWorkOrdersForUser(long userId);
        /// <summary>
        /// The line type and the user ID are both passed as filters alongside the long works order
        /// ID.
        /// </summary>
        Task<List<Operation>> GetWorksOrderOperations(long workOrderID, string lineTypeFilter, long userIDFilter);
        /// <summary>
        /// Needs all three long IDs, for works order, operation and user, to return one
        /// OperationActivity.
        /// </summary>
        Task<OperationActivity> GetOperationActivity(long workOrderID, long operationID, long userID);
        /// <summary>
        /// Takes the works order ID as a string, unlike the long IDs used above.
        /// </summary>
        Task<WorkOrder> GetWorkOrder(string workOrderID);
        Task<WorkOrder> FindWorksOrder(string searchString);
        Task<Operation> GetOperation(long operationID);
        /// <summary>
        /// The three barcode lookups return different shapes: OperationDetails here,
        /// ActiveOperation next, and OperationDetails again from GetOperationDetails.
        /// </summary>
        Task<OperationDetails> GetOperationByBarcode(string barcode);
        Task<ActiveOperation> GetOperationDetailByBarcode(string barcode);
        Task<OperationDetails> GetOperationDetails(string barcode);
        Task<List<Operation>> GetOperations();
        /// <summary>
        /// Bin items are looked up by stock item with a warehouse ID, by stock item with a
        /// warehouse name for finished items, or by works order line ID for allocated items.
        /// </summary>
        Task<List<BinItem>> GetBinItems(int stockItemID, int warehouseID);
        Task<List<BinItem>> GetFinishedItemBinItems(int stockItemID, string warehouseName);
        Task<List<BinItem>> GetAllocatedBinItems(int worksOrderLineID);
        Task<MaterialDetails> GetMaterialDetails();
        Task<StockItem> GetStockItem(long StockItemID);
        /// <summary>
        /// Returns only a long ID, which matches the parameter type of GetStockItem.
        /// </summary>
        Task<long> GetStockItemByBarcode(string barcode);
        Task<List<WarehouseItemQuantity>> GetStockItemWarehouses(int stockItemID, int traceableType);
        /// <summary>
        /// allocationIDs is passed as a single string rather than as a list.
        /// </summary>
        Task<List<TraceableItem>> GetTraceableItems(int stockItemID, string binName, int warehouseID, string allocationIDs);
        //POST MATERIAL LINES
        Task<HttpResponse> CreateNewWorksOrderLine(string worksOrderNo, string stockCode, string comment, decimal quantity, string warehouseName);
        /// <summary>
        /// This call and the issue and traceable-update calls after it all take a MaterialUpdate
        /// model.
        /// </summary>
        Task<HttpResponse> AddOrUpdateComponentWorksOrderLine(MaterialUpdate materialupdate);
        Task<HttpResponse> IssueAllocatedWorksOrderLine(MaterialUpdate materialupdate);
        /// <summary>
        /// Unlike the traceable variant, this takes plain IDs and passes the quantity as a string.
        /// </summary>
        Task<HttpResponse> UpdateComponentLineQuantity(int worksOrderLineID, int warehouseID, string quantity);
        Task<HttpResponse> UpdateTraceableComponentLineQuantity(MaterialUpdate materialupdate);

        /// <summary>
        /// The list returned here has the same element type that PostInspectionQuestions sends.
        /// </summary>
        Task<List<InspectionQuestion>> GetInspectionQuestions(long foreignID, string foreignType, bool IsStartInspection);
        Task<HttpResponse> PostInspectionQuestions(List<InspectionQuestion> InspectionQuestionList);

        //Machine interface
        Task<List<ObbezoMachine>> GetMachines(int operationID);

        //POST ACTIVITES
        Task<HttpResponse> PostMultipleOperationsActivity(List<Operation> operations, bool fullyComplete, string activityType, UserLogin userLogin);
        /// <summary>
        /// The two PostOperationActivity overloads differ only in taking an Operation or an
        /// ActiveOperation; PostOperationsListActivity takes a List of Operation with the same
        /// remaining arguments.
        /// </summary>
        Task<HttpResponse> PostOperationActivity(Operation op, long currentActivityID, long currentTransactionID, bool isRework, UserLogin userLogin, string activtyType, decimal quantity, long stopReasonID);
        Task<HttpResponse> PostOperationActivity(ActiveOperation op, long currentActivityID, long currentTransactionID, bool isRework, UserLogin userLogin, string activtyType, decimal quantity, long stopReasonID);
        Task<HttpResponse> PostOperationsListActivity(List<Operation> ops, long currentActivityID, long currentTransactionID, bool isRework, UserLogin userLogin, string activtyType, decimal quantity, long stopReasonID);
        Task<HttpResponse> UpdateOperationComment(long operationID, string comment);
        Task<List<Operation>> FindUserOperations(long userID);
        /// <summary>
        /// Takes the user ID as a string, unlike FindUserOperations and GetUserActivity, which take
        /// a long.
        /// </summary>
        Task<int> GetActiveCount(string userID);
        Task<List<WorksOrderCostTransaction>> OperationTransactionHistory(long worksOrderLineID);

        /// <summary>
        /// Looks up an employee by PIN using an explicit URL and company ID, and returns an
        /// SFDCUser.
        /// </summary>
        Task<SFDCUser> GetEmployee(string webAPIURL, string pin, int companyID);

        /// <summary>
        /// Takes companyID explicitly alongside the finished-item model.
        /// </summary>
        Task<HttpResponse> PostFinishedItems(WOFinishedItem woFinishedItem, int companyID);

        /// <summary>
        /// Returns attendance as a string map of the same type that ClockOutUser accepts.
        /// </summary>
        Task<Dictionary<string, string>> GetAttendance(UserLogin userLogin);
        Task<Dictionary<string, string>> GetSettings(string webAPIURL, int companyID);

        Task<List<StopReason>> GetStopReasons();

        /// <summary>
        /// Clock-in takes a location ID and clock-out takes the attendance map instead; both return
        /// a bool.
        /// </summary>
        Task<bool> ClockInUser(UserLogin userLogin, string locationID);
        Task<bool> ClockOutUser(UserLogin userLogin, Dictionary<string, string> attendanceDetails);

        //TCM
        Task<Dictionary<string, string>> PostNC(NCTask task, UserLogin userLogin);
        /// <summary>
        /// Maps each string key to a list of strings, unlike the flat string map from GetNCList.
        /// </summary>
        Task<Dictionary<string, List<string>>> GetTCMUsers(UserLogin userLogin);
        Task<Dictionary<string, string>> GetNCList(UserLogin userLogin);
        Task<NCAttributeList> GetNCTypes(UserLogin userLogin);
        Task<NCTaskData> GetNCTaskData(UserLogin userLogin);

        //Job Costing
        Task<List<JobCostingSetting>> GetJCSettings();
        Task<List<JobCostingJob>> GetJCJobs(UserLogin userLogin);
        Task<ObservableCollection<JobCostingHeader>> GetJCHeaders(long jobID, UserLogin userLogin);
        /// <summary>
        /// Job costing walks a chain of IDs: job to phases, phase to stages, stage to activities,
        /// activity to operations or operation headers, and operation header plus user to
        /// sub-operations.
        /// </summary>
        Task<ObservableCollection<JobCostingPhase>> GetJobPhases(long jobID);
        Task<ObservableCollection<JobCostingStage>> GetJobStages(long phaseID);
        Task<ObservableCollection<JobCostingActivity>> GetJobActivities(long stageID);
        Task<ObservableCollection<JobCostingOperation>> GetJobOperations(long activityID);
        Task<ObservableCollection<JobCostingOperationHeader>> GetJobOperationHeaders(long activityID);
        Task<ObservableCollection<JobCostingOperation>> GetJobSubOperations(long operationHeaderID, long userID);
        Task<ObservableCollection<Rate>> GetCostRates(long userID);
        /// <summary>
        /// Posts a job costing operation with an activity type string and long rate and stop reason
        /// IDs.
        /// </summary>
        Task<HttpResponse> PostJobCostingActivity(JobCostingOperation op, UserLogin userLogin, string activityType, long rateID, long stopReasonID);
        Task<JobCostingDetails> GetJobOperationDetails(string barcode);
        /// <summary>
        /// Unlike the other job costing calls, projects and their items take the web API URL and
        /// company ID explicitly.
        /// </summary>
        Task<List<JobCostingJob>> GetProjects(string webAPIURL, int companyID);
        Task<List<JobCostingHeader>> GetProjectItems(long projectID, string webAPIURL, int companyID);

        /// <summary>
        /// Posts a single OperationNote model.
        /// </summary>
        Task<HttpResponse> PostOperationNote(OperationNote operationNote);
    }
}
