using System.Collections.Generic;
using System.Threading.Tasks;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Infrastructure.Responses;
using Obbezo.Xam.SM.Models.Objects.Stock;
using Equipment = Obbezo.Xam.SM.Models.Objects.Equipment;
using Infrastructure = Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Stock = Obbezo.Xam.SM.Models.Objects.Stock;

namespace Obbezo.Xam.SM.Models.Interfaces {
    /// <summary>
    /// Offline Working model.  Interface for the app to interact with local data, and upload any changes to ObbezoWeb, ensuring data consistency.
    /// </summary>
    public interface IUnitOfWork {

        /// <summary>
        /// This will , using the web credential objects, log into ObbezoWeb and update the app data to ensure all the data is up to date.
        /// </summary>
        /// <returns>
        /// Returns information about the data objects that were updated.
        /// </returns>
        Task<UpdateInfo> UpdateCache();

        /// <summary>
        /// Retrieves a list of companies matching the web url entered by the user.
        /// </summary>
        /// <param name="webAPIURL">The current web api URL, this is normally not set yet and so can be null or empty</param>
        /// <returns>A list of companies for the user to select from</returns>
        Task<CompanyDetails> GetCompanies(string webAPIURL, bool checkServer);

        /// <summary>
        /// This method will call the web api and run LogInEngineer with the supplied data
        /// </summary>
        /// <param name="userLogin">The engineer's username</param>
        /// <returns>The result of the login attempt</returns>
        Task<LoginResult> TryLogin(UserLogin userLogin);

        /// <summary>
        /// Takes the PIN as typed and returns a string rather than a flag, so the outcome of the
        /// check travels as text. Callers must know what implementations return before they branch
        /// on the result.
        /// </summary>
        Task<string> CheckAuthenticationPin(string pin);

        /// <summary>
        /// Takes a stored authentication GUID and returns one, both typed as string rather than
        /// Guid, so no format check happens at this boundary.
        /// </summary>
        Task<string> GetAuthenticationGuid(string storedAuthGuid);

        /// <summary>
        /// Uploads a signature image taken by the engineer at the point of arrival on the appointment
        /// </summary>
        /// <param name="appointment"></param>
        /// <param name="onComplete"></param>
        /// <returns></returns>
        Task ArrivalSignature(WorkAppointment appointment, System.Func<Task> onComplete);

        /// <summary>
        /// Uploads a signature image taken by the engineer at the time the work was completed
        /// </summary>
        /// <param name="appointment"></param>
        /// <param name="onComplete"></param>
        /// <returns></returns>
        Task DepartureSignature(WorkAppointment appointment, System.Func<Task> onComplete);

        /// <summary>
        /// This method will upload a distinct list of ISyncItems and then download any changes made in return.
        /// </summary>
        /// <param name="listItems">A distinct list of sync items to upload</param>
        /// <returns></returns>
        Task UploadChanges ( IEnumerable<SyncItem> listItems );

        /// <summary>
        /// This Method performs a sync of data from the engineer app to the server and adds the response to local data
        /// </summary>
        /// <returns></returns>
        Task UploadChanges ();

        /// <summary>
        /// Uploads an attachment to the case. Called when the user clicks a context menu item to add a photo/video/file to the case.
        /// </summary>
        /// <param name="path">File path of the attachment to upload</param>
        /// <param name="image">Whether attachment is an image (false == some other file)</param>
        /// <param name="myCase">The case to attach the attachment to</param>
        /// <returns></returns>
        Task AddAttachment ( string path, bool image, CaseModel myCase );

        /// <summary>
        /// This handler will send a list of equipment question responses to the server, which will be recorded against the appointment
        /// </summary>
        /// <param name="Report">The equipment responses for a single record of piece of equipment</param>
        /// <param name="isComplete">Whether these are partial or full responses for the entire piece of equipment</param>
        /// <param name="Status">If the help desk marked the equipment at a failure record or a completed success</param>
        /// <param name="onComplete"></param>
        /// <returns></returns>
        Task EquipmentQuestions ( EquipmentQuestionResponse Report, bool isComplete, Equipment.ReportStatuses Status, System.Func<Task> onComplete);

        /// <summary>
        /// This handler will send a series of log entries for a collection of start/stop times, which the user can edit
        /// </summary>
        /// <param name="appointment">The case appointment being worked on</param>
        /// <param name="timeBooking">The start/stop time to be recorded</param>
        /// <param name="onComplete"></param>
        /// <returns></returns>
        Task BookTime ( CaseAppointment appointment, AppointmentTimeBooking timeBooking, System.Func<Task> onComplete = null );

        /// <summary>
        /// This handler will process a stock transer submitted to the engineer for receipt
        /// </summary>
        /// <param name="transfer"></param>
        /// <param name="onComplete"></param>
        /// <returns></returns>
        Task ReceiveStockTransfer ( StockTransfer transfer, System.Func<Task> onComplete );

        /// <summary>
        /// This handler will send engineer tracking notes, where the user enters some info which'll be logged against the case
        /// </summary>
        /// <param name="trackingNote">The tracking note to upload</param>
        /// <param name="onComplete"></param>
        /// <returns></returns>
        Task SubmitTrackingNote ( TrackingNote trackingNote, System.Func<Task> onComplete );

        /// <summary>
        /// This handler will upload a work log entry, and send notifications if appropriate
        /// </summary>
        /// <param name="appointment">The case appointment to log the work against</param>
        /// <param name="onComplete"></param>
        /// <returns></returns>
        Task SubmitWorkLog ( WorkAppointment appointment, System.Func<Task> onComplete );

        /// <summary>
        /// This handler will allow the user to log the usage of an allocated item, which will transfer it from their vehicle to becoming a completed and valued charge to the case
        /// </summary>
        /// <param name="item">Sliced Inventory required</param>
        /// <param name="appointment">The case appointment being worked on</param>
        /// <param name="caseEquip">The equipment record being used to report the item against</param>
        /// <param name="quantity">The quantity of the item to use</param>
        /// <param name="serials">Any serials required</param>
        /// <returns></returns>
        Task UseAllocatedItem ( CaseAllocatedStock item, CaseAppointment appointment, CaseEquipment caseEquip, decimal quantity, List<Stock.TraceableItem> serials );
        
        /// <summary>
        /// This handler will log the fact the user used the item as part of the workflow of the case appointment, and take the relevent quantity of the item from the appropriate warehouse
        /// </summary>
        /// <param name="stockItem">Inventory required</param>
        /// <param name="WarehouseID">Id of the warehouse to be used</param>
        /// <param name="quantity">The quantity of the item to use</param>
        /// <param name="serials">Any serials required</param>
        /// <param name="caseEquip">The equipment record being used to report the item against</param>
        /// <returns></returns>
        Task<CaseUsedStock> UseStockAdHoc(WorkAppointment appointment1, Stock.StockItem stockItem, long WarehouseID, decimal quantity, List<Stock.TraceableItem> serials, CaseEquipment caseEquip);

        /// <summary>
        /// Returns a list of all warehouses owned by the current engineer.
        /// </summary>
        /// <returns></returns>
        Task<IEnumerable<Stock.Warehouse>> GetWarehouses();

        /// <summary>
        /// Searches the warehouse stock for items matching a given search string
        /// </summary>
        /// <param name="searchString"></param>
        /// <returns></returns>
        Task<IEnumerable<Stock.StockItem>> SearchStockList(string searchString);

        /// <summary>
        /// This handler will upload the response to a series of appointment questions, and notifiy the appropriate team if needbe
        /// </summary>
        /// <param name="appointment">The case appointment the responses are being recorded against</param>
        /// <param name="isComplete">Whether the questions are complete (i.e. for the end of the work, as a partial - a response for the start of the appointment for example)</param>
        /// <param name="responses">The list of user responses to the visit questions</param>
        /// <param name="p"></param>
        /// <returns></returns>
        Task AppointmentQuestions ( WorkAppointment appointment, bool isComplete, List<AppointmentQuestionResponse> responses, System.Func<Task> p);
        
        /// <summary>
        /// This handler will allow the user to log an allocated item as 'in stock' on their vehicle, whilst noting a reason for not using it
        /// </summary>
        /// <param name="item">Allocated inventory to be left on vehcile with only quantity and reason set</param>
        /// <param name="appointment">The case appointment being worked on</param>
        /// <param name="quantity">The quantity of the item to use</param>
        /// <param name="serials">Any serials required</param>
        /// <returns></returns>
        Task LeaveAllocatedItemOnVehicle ( CaseAllocatedStock item, WorkAppointment appointment, decimal quantity, List<Stock.TraceableItem> serials );
        
        /// <summary>
        /// This handler will log the device location against the current day
        /// </summary>
        /// <param name="latitude">Latitude reading, 0 if not set</param>
        /// <param name="longitude">Longitude reading, 0 if not set</param>
        /// <param name="time">Time of reading</param>
        /// <returns>Indication of success/failure to log location</returns>
        Task<bool> LogLocation(double latitude, double longitude, System.DateTime time);

        /// <summary>
        /// This handler will record the ad-hoc case details entered by the user in a new case appointment.
        /// </summary>
        /// <param name="appointment">The appointment containing the case data</param>
        /// <param name="p"></param>
        /// <returns></returns>
        Task SubmitAdHocCaseInfo ( WorkAppointment appointment, System.Func<Task> p);

        /// <summary>
        /// Removes all responses, notes, attachments and equipment from the case associated with the appointment
        /// Requests details from the ObbezoWeb api and adds equipment, notes and warehousing details to the case appointment
        /// </summary>
        /// <returns></returns>
        Task ClearAllTables();

        /// <summary>
        /// Searches the current ObbezoWeb back end, filtered by the current customer's as selected on the case, matching the provided string (equipment serial or unique id)
        /// </summary>
        /// <param name="customerID"></param>
        /// <param name="searchString"></param>
        /// <returns></returns>
        Task<PagedResult<CaseEquipment>> GetObbezoEquipmentsByCustomer ( long customerID, string searchString );

        /// <summary>
        /// Gets the most recent 10 entries of the appointment history of each item of equipment in the list, but does not complete child equipment history, deferring the completion of that work to the asset representative
        /// </summary>
        Task<IEnumerable<AppointmentHistory>> GetEquipmentHistory(CaseEquipment equipment, long appointmentID);

        /// <summary>
        /// Searches for a temporary piece of equipment using the partial serial or Unique ID. If a match is found its then searches for existing equipment in the eng. app and case appointment to add or not and temp / permenant as applicable
        /// </summary>
        /// <param name="item">A Temp piece of equipment or a Siconweb referenced equipment to add to the case</param>
        Task AddEquipmentToCase(CaseEquipment item, CaseModel caseModel);

        /// <summary>
        /// Removes an item of equipment from a case and (if temporary equipment) removes the equipment from the app database
        /// </summary>
        /// <param name="equip">A temp or main equipment item</param>
        Task RemoveEquipmentFromCase(CaseEquipment equip, CaseModel caseModel);

        /// <summary>
        /// Retrieves a list of items assigned to a warehouse
        /// </summary>
        /// <param name="warehouseID"></param>
        /// <returns></returns>
        Task<IEnumerable<WarehouseItemLevel>> GetWarehouseItems(long warehouseID);

        /// <summary>
        /// Retrieves a list of all items assigned to a warehouse
        /// </summary>
        /// <param name="warehouseID"></param>
        /// <returns></returns>
        Task<IEnumerable<WarehouseItemLevel>> GetAllWarehouseItems(long warehouseID);

        /// <summary>
        /// Submits a found stock submission to the server and updates the local store
        /// </summary>
        /// <param name="apt"></param>
        /// <param name="stockQuantitySelection"></param>
        /// <param name="serials"></param>
        /// <param name="reason"></param>
        /// <returns></returns>
        Task FoundStockForCase(CaseAppointment apt, Stock.StockQuantitySelection stockQuantitySelection, IEnumerable<Stock.TraceableItem> serials, string reason);
        /// <summary>
        /// Submits a stock allocation submission to the server and updates the local store
        /// </summary>
        /// <param name="apt"></param>
        /// <param name="stockQuantitySelection"></param>
        /// <param name="serials"></param>
        /// <returns></returns>
        Task AllocateStockToCase(CaseAppointment apt, Stock.StockQuantitySelection stockQuantitySelection, IEnumerable<Stock.TraceableItem> serials);

        /// <summary>
        /// Removes a locally held attachment, optionally deleting its file.
        /// </summary>
        /// <returns></returns>
        Task RemoveLocalAttachment(Infrastructure.Attachment attach, bool deleteFile);
    }
}
