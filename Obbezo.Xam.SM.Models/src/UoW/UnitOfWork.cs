/*
 * Connects the mobile app's local repository to the remote web API. It logs users in, checks
 * authentication codes, fetches companies, equipment, warehouses and stock, and replays queued
 * offline changes. Requests are built with base-class helpers and then either sent straight
 * through client or passed to RequestData or PostData. A successful TryLogin stores the credential
 * in SMAppContext.Instance.CurrentUserLogin, which GetCurrentUserLoginSync returns, so login must
 * come before calls that read the current user, such as ClearAllTables. Offline work is stored as
 * SyncItem rows, for example by AddAttachment, and UploadChanges later sends them oldest first,
 * deleting each row once it has been handled.
 */
using System;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Context;
using System.Threading.Tasks;
using System.Net;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using System.Collections.Generic;
using Obbezo.Xam.SM.Models.Objects.Equipment;
using PCLStorage;
using Obbezo.Xam.SM.Models.Objects.Infrastructure.Responses;
using System.Net.Http;
using Obbezo.Xam.SM.Models.Objects.Stock;
using Obbezo.Xam.SM.Models.Web;
using Obbezo.Xam.SM.Models.Objects.Stock.Responses;
using System.Linq;
using FormsToolkit;
using Obbezo.Xam.SM.Models.Coordinators;
using System.Linq.Expressions;
using Autofac;
using Newtonsoft.Json;
using System.IO;
using System.Security.Cryptography;
using Obbezo.Xam.SM.Models.Objects.Workflow;
using Xamarin.Essentials;
using Xamarin.Forms;
using Obbezo.Xam.SM.Models.Objects.Case;

namespace Obbezo.Xam.SM.Models.UoW
{
    public partial class UnitOfWork : BaseRestService, IUnitOfWork
    {
        /// <summary>
        /// Local store for user logins, settings, stock items, attachments and the SyncItem queue;
        /// supplied through the constructor and used by most methods below.
        /// </summary>
        private Obbezo.Xam.SM.Models.Objects.Interfaces.ILocalRepository LocalRepo;
        private Obbezo.Xam.SM.Models.Objects.Interfaces.IErrorHandler ErrorHandler;

        /// <summary>
        /// Reports SMMobile as the application identity to the base service, whatever the caller.
        /// </summary>
        public override Applications AppID
        {
            get { return Applications.SMMobile; }
        }

        public UnitOfWork(Obbezo.Xam.SM.Models.Objects.Interfaces.ILocalRepository repo, Obbezo.Xam.SM.Models.Objects.Interfaces.IErrorHandler errorHandler)
        {
            LocalRepo = repo;
            ErrorHandler = errorHandler;
        }

        /// <summary>
        /// Sends the pin in a GET request and returns the raw response body with surrounding double
        /// quotes trimmed. Both success and error bodies are returned as text rather than thrown;
        /// the status check below does not change the result. A null pin throws on ToString before
        /// any request is made.
        /// </summary>
        public async Task<string> CheckAuthenticationPin(string pin)
        {
            try
            {
                var request = CreateRequest(HttpMethod.Get, "SMAppAccount/CheckAuthenticationPin", new Dictionary<string, string> { { "pin", pin.ToString() } });
                var response = await client.SendAsync(request);
                var result = await response.Content.ReadAsStringAsync();

                if (result != null)
                {
                    // strip quotations out if it's a string
                    result = result.Trim(new char[] { '"' });
                }

                var isSuccess = response.IsSuccessStatusCode;

                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Follows the same request, trim and return pattern as CheckAuthenticationPin, using the
        /// stored guid as its parameter; a null storedAuthGuid throws before sending.
        /// </summary>
        public async Task<string> GetAuthenticationGuid(string storedAuthGuid)
        {
            try
            {
                var request = CreateRequest(HttpMethod.Get, "SMAppAccount/GetAuthenticationGuid", new Dictionary<string, string> { { "storedAuthGuid", storedAuthGuid.ToString() } });
                var response = await client.SendAsync(request);
                var result = await response.Content.ReadAsStringAsync();

                if (result != null)
                {
                    // strip quotations out if it's a string
                    result = result.Trim(new char[] { '"' });
                }

                var isSuccess = response.IsSuccessStatusCode;

                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Prompts for a numeric code of up to 6 characters and does nothing if the prompt is
        /// cancelled or left empty. Any reply from CheckPin other than the exact invalid-code text
        /// is saved as the secure authentication key. Because the method is async void, a caller
        /// cannot await it or catch its exceptions.
        /// </summary>
        private async void CheckAuthCode()
        {
            var coord = AppContainer.Container.Resolve<LoginCoordinator>();
            var result = await Xamarin.Forms.Application.Current.MainPage.DisplayPromptAsync("Two-Factor Authentication", "Please enter your 6 digit code", maxLength: 6, keyboard: Keyboard.Numeric);

            if (!string.IsNullOrEmpty(result))
            {
                var loginCoord = AppContainer.Container.Resolve<LoginCoordinator>();
                string message = await coord.CheckPin(result);

                if (message != "Invalid/Expired code entered")
                {
                    // The message returned by CheckPin is stored as-is under
                    // "SecureAuthenticationKey" in platform secure storage.
                    await SecureStorage.SetAsync("SecureAuthenticationKey", message);
                }
                else
                {
                    MessagingService.Current.SendMessage("DisplayAlert", new MessagingServiceAlert
                    {
                        Message = "Invalid / Expired code entered",
                        Title = "Error",
                        Cancel = "OK"
                    });
                }
            }
        }

        /// <summary>
        /// Probes the server, then sends the login. A success response is deserialized, the local
        /// UserLogin row is created or updated, LastWebAPIURL is saved and the current user is set.
        /// A non-success response returns Success = false with the body as Message. An unreachable
        /// server throws instead of returning a result.
        /// </summary>
        public async Task<LoginResult> TryLogin(UserLogin UserLogin)
        {
            // Post login request
            var request = CreateRequest(HttpMethod.Get, "SMAppAccount/Login", userLogin: UserLogin);

            // check server is available
            var serverResult = await QueryWebAPI(UserLogin.WebAPIURL);

            // Only an Unauthorized status from the probe counts as the server being reachable,
            // because the probe carries no credentials; any other first status falls through to
            // the exception. An empty probe result makes First() throw.
            if (serverResult.First().Value == HttpStatusCode.Unauthorized)
            {
                var response = await client.SendAsync(request);
                var result = await response.Content.ReadAsStringAsync();

                if (result != null)
                {
                    // strip quotations out if it's a string
                    result = result.Trim(new char[] { '"' });
                }

                if (response.IsSuccessStatusCode)
                {
                    // Trimming quotes leaves a JSON object body intact, because it begins with '{'
                    // and ends with '}'.
                    var resultObj = JsonConvert.DeserializeObject<LoginResult>(result);

                    // reassing user ID as user name can be email address
                    UserLogin.UserID = resultObj.Employee.SIJCEMPID;
                    UserLogin.WarehouseID = resultObj.Employee.WarehouseID;

                    // An ID above zero marks a login already stored locally, so that row is
                    // updated with the new UserID and WarehouseID. Otherwise a stored login with
                    // the same username, company and URL is reused before a new row is inserted,
                    // which keeps duplicate rows out.
                    if (UserLogin.ID > 0)
                    {
                        LocalRepo.Update(UserLogin);
                    }
                    else
                    {
                        var foundLogin = LocalRepo.SingleOrDefault<UserLogin>(c => c.Username == UserLogin.Username && c.CompanyID == UserLogin.CompanyID && c.WebAPIURL == UserLogin.WebAPIURL);

                        if (foundLogin != null)
                        {
                            UserLogin = foundLogin;
                        }
                        else
                        {
                            LocalRepo.Insert(UserLogin);
                        }
                    }

                    // Upserts the LastWebAPIURL setting. The callback sets Key as well as Value so
                    // that a newly created record also gets its key.
                    LocalRepo.CreateUpdateRecord<Setting>(c => c.Key == "LastWebAPIURL",
                        setting =>
                        {
                            setting.Key = "LastWebAPIURL";
                            setting.Value = UserLogin.WebAPIURL;
                        });

                    // GetCurrentUserLoginSync returns this value, so later calls in this class use
                    // whichever login was set last.
                    SMAppContext.Instance.CurrentUserLogin = UserLogin;

                    return new LoginResult
                    {
                        Success = true,
                        Message = result,
                        APIVersion = resultObj.APIVersion,
                        UpdateURL = resultObj.UpdateURL,
                        Employee = resultObj.Employee,
                        Enabled2FA = resultObj.Enabled2FA
                    };
                }
                else
                    return new LoginResult { Success = false, Message = result };
            }
            else
            {
                // Thrown rather than returned as a failed LoginResult, so callers must catch it
                // separately from a rejected login.
                throw new Exception("A connection with the server could not be established. Please check your internet connection and try again.");
            }
        }

        /// <summary>
        /// Reads the current user before clearing, because the Setting table is wiped below and
        /// LastWebAPIURL is then rewritten from that user's URL. Every other cached table is
        /// emptied. All the work runs synchronously on the caller's thread.
        /// </summary>
        public Task ClearAllTables()
        {
            var user = GetCurrentUserLoginSync();
            
            LocalRepo.ClearTable<CaseAllocatedStock>();
            LocalRepo.ClearTable<WorkAppointment>();
            LocalRepo.ClearTable<CaseEquipment>();
            LocalRepo.ClearTable<CaseModel>();
            LocalRepo.ClearTable<EquipmentQuestion>();
            LocalRepo.ClearTable<StockItem>();
            LocalRepo.ClearTable<StockTransfer>();
            LocalRepo.ClearTable<TravelAppointment>();

            LocalRepo.ClearTable<CaseUsedStock>();
            LocalRepo.ClearTable<WarehouseItemLevel>();
            LocalRepo.ClearTable<WorkAppointment>();
            LocalRepo.ClearTable<Attachment>();
            LocalRepo.ClearTable<CaseAllocatedTraceableItem>();
            LocalRepo.ClearTable<EquipmentQuestionResponse>();
            LocalRepo.ClearTable<QIDandA>();

            LocalRepo.ClearTable<StockTransferItem>();
            LocalRepo.ClearTable<StockTransferTraceableItem>();
            // Clears all settings; only LastWebAPIURL is restored afterwards, from the user
            // captured at the start of the method.
            LocalRepo.ClearTable<Setting>();
            LocalRepo.ClearTable<TrackingNote>();
            LocalRepo.ClearTable<AppointmentQuestion>();
            LocalRepo.ClearTable<AppointmentQuestionResponse>();
            LocalRepo.ClearTable<WorkflowDefinition>();
            LocalRepo.ClearTable<NonCaseAppointment>();
            LocalRepo.ClearTable<WorkflowItem>();
            LocalRepo.ClearTable<WorkflowGridItem>();
            LocalRepo.ClearTable<CaseAnalysisCodeMapping>();
            LocalRepo.ClearTable<EquipmentAnalysisCodeMapping>();
            LocalRepo.ClearTable<ServiceType>();
            LocalRepo.ClearTable<CaseTrackingStatus>();
            LocalRepo.ClearTable<AppointmentTimeBooking>();
            LocalRepo.ClearTable<CaseSubStatus>();
            LocalRepo.ClearTable<ObbezoTeam>();
            
            LocalRepo.CreateUpdateRecord<Setting>(c => c.Key == "LastWebAPIURL",
                    setting =>
                    {
                        setting.Key = "LastWebAPIURL";
                        setting.Value = user.WebAPIURL;
                    });

            // Returns an already completed task; nothing here is asynchronous.
            return Task.Delay(0);
        }

        /// <summary>
        /// Builds the request from the given URL, not from the current user's. It never throws: any
        /// failure, including a failed server check, is returned as CompanyDetails with
        /// Authenticated = false and the exception message. When checkServer is false the probe is
        /// skipped.
        /// </summary>
        public async Task<CompanyDetails> GetCompanies(string webAPIURL, bool checkServer)
        {
            var request = CreateGetRequestSimple(webAPIURL + "Xam/GetCompanies");

            var details = new CompanyDetails();

            try
            {
                if (checkServer)
                {
                    // check server is available
                    var serverResult = await QueryWebAPI(webAPIURL);

                    // As in TryLogin, an Unauthorized probe status means the server is reachable.
                    if (serverResult.First().Value != HttpStatusCode.Unauthorized)
                    {
                        throw new Exception("A connection with the server could not be established. Please check your internet connection and try again.");
                    }
                }

                details = await RequestData<CompanyDetails>(request);
            }
            catch (Exception ex)
            {
                details.Authenticated = false;
                details.Message = ex.Message ?? "";

                return details;
            }

            return details;
        }

        /// <summary>
        /// Wraps the synchronous lookup in a completed task; both versions return null until a
        /// login has been set.
        /// </summary>
        protected async override Task<IObbezoWebCredential> GetCurrentUserLogin()
        {
            return await Task.FromResult(GetCurrentUserLoginSync());
        }

        protected override IObbezoWebCredential GetCurrentUserLoginSync()
        {
            var result = SMAppContext.Instance.CurrentUserLogin;
            
            return result;
        }


        /// <summary>
        /// A null searchString throws on ToString before any request is sent.
        /// </summary>
        public async Task<PagedResult<CaseEquipment>> GetObbezoEquipmentsByCustomer(long customerID, string searchString)
        {
            var request = CreateGetRequest("SMAppEquipment/GetObbezoEquipmentsByCustomer", new Dictionary<string, string> { { "customerID", customerID.ToString() }, { "searchString", searchString.ToString() } });
            return await RequestData<PagedResult<CaseEquipment>>(request);

        }

        public async Task<IEnumerable<Warehouse>> GetWarehouses()
        {
            var request = CreateGetRequest("SMAppStock/GetWarehouses");
            return await RequestData<IEnumerable<Warehouse>>(request);
        }

        public async Task<IEnumerable<StockItem>> SearchStockList(string searchString)
        {
            var request = CreateGetRequest("SMAppStock/SearchStockList", new Dictionary<string, string> { { "searchString", searchString } });
            return await RequestData<IEnumerable<StockItem>>(request);
        }

        /// <summary>
        /// Identifies the equipment by its ObbezoEquipmentID and also sends the current appointment
        /// ID.
        /// </summary>
        public async Task<IEnumerable<AppointmentHistory>> GetEquipmentHistory(CaseEquipment equipment, long appointmentID)
        {
            var request = CreateRequest(HttpMethod.Get, "SMAppEquipment/GetEquipmentAppointmentHistory", new Dictionary<string, string> 
            {
                { "equipmentID", equipment.ObbezoEquipmentID.ToString() },
                { "currentAptID", appointmentID.ToString() } 
            });
            return await RequestData<IEnumerable<AppointmentHistory>>(request);
        }

        /// <summary>
        /// Caches the returned stock items locally, then gives each warehouse level the requested
        /// warehouseID and its StockItem looked up from local storage. For example, a level with
        /// StockItemID 42 gets the stored item 42, whether it arrived in this response or was
        /// cached earlier; it gets null if neither holds it.
        /// </summary>
        public async Task<IEnumerable<WarehouseItemLevel>> GetWarehouseItems(long warehouseID)
        {
            var request = CreateRequest(HttpMethod.Get, "SMAppStock/GetWarehouseItems", new Dictionary<string, string> { { "warehouseID", warehouseID.ToString() } });
            var result =  await RequestData<GetWHItemsResponse>(request);

            // Must run before the loop so that the lookups can find items that are new in this
            // response.
            LocalRepo.InsertOrIngoreAll(result.StockItems);

            foreach (var item in result.WarhouseItemLevels)
            {
                item.WarehouseID = warehouseID;
                item.StockItem = LocalRepo.SingleOrDefault<StockItem>(c => c.StockItemID == item.StockItemID);
            }

            return result.WarhouseItemLevels;
        }

        /// <summary>
        /// Same flow as GetWarehouseItems but against the GetAllWarehouseItems endpoint.
        /// </summary>
        public async Task<IEnumerable<WarehouseItemLevel>> GetAllWarehouseItems(long warehouseID)
        {
            var request = CreateRequest(HttpMethod.Get, "SMAppStock/GetAllWarehouseItems", new Dictionary<string, string> { { "warehouseID", warehouseID.ToString() } });
            var result = await RequestData<GetWHItemsResponse>(request);

            LocalRepo.InsertOrIngoreAll(result.StockItems);

            foreach (var item in result.WarhouseItemLevels)
            {
                item.WarehouseID = warehouseID;
                item.StockItem = LocalRepo.SingleOrDefault<StockItem>(c => c.StockItemID == item.StockItemID);
            }

            return result.WarhouseItemLevels;
        }

        /// <summary>
        /// Loads the queued sync items and sends them oldest first by Time, so the server receives
        /// offline changes in the order they were made.
        /// </summary>
        public async Task UploadChanges()
        {
            var syncItems = LocalRepo.QueryList<SyncItem>(null, true);
            var orderedItems = syncItems.OrderBy(c => c.Time);

            await UploadChanges(orderedItems);
        }

        /// <summary>
        /// Sends items in the order given and deletes each from the queue right after it is
        /// handled. Any exception stops the loop, leaving the current item and all later items
        /// queued for the next attempt. The refresh messages are sent only when the whole list
        /// completes.
        /// </summary>
        public async Task UploadChanges(IEnumerable<SyncItem> listItems)
        {
            // check server is available
            var serverResult = await QueryWebAPI(SMAppContext.Instance.CurrentWebAPIURL);

            if (serverResult.First().Value != HttpStatusCode.Unauthorized)
            {
                throw new Exception("A connection with the server could not be established. Please check your internet connection and try again.");
            }

            foreach (var item in listItems)
            {
                if (item.Type == SyncItem.SyncType.Upload)
                {
                    // upload flow
                    var boundary = "Upload----" + DateTime.Now.Ticks.ToString("x");

                    // Upload items must carry the local file path as a string BodyObject; anything
                    // else stops the whole sync.
                    if (item.BodyObject == null || !(item.BodyObject is string))
                    {
                        throw new Exception("No attachment path provided");
                    }

                    // The boundary is built from the current tick count in hexadecimal, giving
                    // each upload its own separator.
                    using (var content = new MultipartFormDataContent(boundary))
                    {
                        var path = (string)item.BodyObject;

                        // Get the file only when you need to
                        var file = await PCLStorage.FileSystem.Current.GetFileFromPathAsync(path);

                        // When the file is missing, the user is asked whether to drop the
                        // attachment. Yes removes the local attachment, and the sync item is then
                        // deleted below; No throws, leaving the item queued.
                        if (file == null)
                        {
                            // Turns the callback-based question into something awaitable; the loop
                            // waits here until OnCompleted supplies the user's answer.
                            var tcs = new TaskCompletionSource<bool>();

                            MessagingService.Current.SendMessage("DisplayQuestion", new MessagingServiceQuestion
                            {
                                Question = $"Failed to find an attachment file @ {path}, would you like to remove the case attachment?",
                                Positive = "Yes",
                                Negative = "No",
                                Title = "Error",
                                OnCompleted = (delete) =>
                                {
                                    tcs.TrySetResult(delete);
                                }
                            });

                            var deleteAttachment = await tcs.Task;

                            if (deleteAttachment)
                            {
                                var attachment = LocalRepo.SingleOrDefault<Attachment>(c => c.AttachmentID == item.ForeignID);

                                if (attachment != null)
                                {
                                    await RemoveLocalAttachment(attachment, false);
                                }
                            }
                            else
                                throw new Exception($"Failed to find file attachment @ {path}");
                        }
                        else
                        {
                            // Replaces the default Content-Type header so that it names the same
                            // boundary the content was built with.
                            content.Headers.Remove("Content-Type");
                            content.Headers.TryAddWithoutValidation("Content-Type", "multipart/form-data; boundary=" + boundary);

                            // The path passed here as the body is overwritten when request.Content
                            // is set to the multipart content, so the file stream is what is
                            // actually sent.
                            var request = CreatePostRequest(item.Target, item.BodyObject, item.Parameters);

                            using (var stream = await file.OpenAsync(PCLStorage.FileAccess.Read))
                            {
                                content.Add(new StreamContent(stream), "file", file.Name);
                                request.Content = content;
                                // Stores a 300-second value under RequestTimeout in the request
                                // properties; the other item types below set the same value.
                                request.Properties["RequestTimeout"] = TimeSpan.FromSeconds(300);
                                await PostData(request);
                            }
                        }
                    }
                }
                else if (item.Type == SyncItem.SyncType.EquipmentQuestions || item.Type == SyncItem.SyncType.AppointmentQuestionResponse)
                {
                    // get attachments & convert to base 64
                    var requestObj = item.BodyObject as IPostQuestionReportRequest;

                    // BodyObject must implement IPostQuestionReportRequest. For each Photo or File
                    // answer holding a local path, the file contents are base64 encoded into
                    // AnswerFile so that the post body carries them. Files that cannot be found or
                    // opened are skipped silently and posted without contents.
                    for (int index = requestObj.QuestionAnswers.Count() - 1; index >= 0; index--)
                    {
                        var qa = requestObj.QuestionAnswers.ElementAt(index);

                        if (qa.QuestionType == QuestionType.Photo || qa.QuestionType == QuestionType.File)
                        {
                            if (!string.IsNullOrEmpty(qa.Answer))
                            {
                                var file = default(PCLStorage.IFile);

                                try
                                {
                                    file = await PCLStorage.FileSystem.Current.GetFileFromPathAsync(qa.Answer);
                                }
                                catch
                                {

                                }

                                if (file != null)
                                {
                                    // convert to bas e64
                                    using (var inputStream = await file.OpenAsync(PCLStorage.FileAccess.Read))
                                    {
                                        // Read through a CryptoStream, ToBase64Transform turns raw
                                        // bytes into base64 text; for example, 3 file bytes come
                                        // out as 4 characters.
                                        ICryptoTransform transformr = new ToBase64Transform();

                                        using (var stream = new CryptoStream(inputStream, transformr, CryptoStreamMode.Read))
                                        using (var readr = new StreamReader(stream))
                                        {
                                            qa.AnswerFile = readr.ReadToEnd();
                                        }
                                    }

                                    file = null;
                                }
                            }
                        }
                    }

                    // regular update
                    var request = CreatePostRequest(item.Target, item.BodyObject, item.Parameters);
                    request.Properties["RequestTimeout"] = TimeSpan.FromSeconds(300);
                    await PostData(request);
                }
                else
                {
                    // regular update
                    var request = CreatePostRequest(item.Target, item.BodyObject, item.Parameters);
                    request.Properties["RequestTimeout"] = TimeSpan.FromSeconds(300);
                    await PostData(request);
                }

                // Reached only when no exception occurred, so only items that were posted or
                // deliberately dropped leave the queue.
                LocalRepo.DeleteByID(item);
            }
            
            // Tells listeners that queue items were removed and that the sync page should refresh.
            MessagingService.Current.SendMessage<string>("SyncItemRemoved", "");
            MessagingService.Current.SendMessage<string>("RefreshSyncPage", "Done!");
        }

        /// <summary>
        /// Runs on a background task. It inserts an offline Attachment first, so that the sync
        /// item's ForeignID can read AttachmentID; UploadChanges later uses that ForeignID to find
        /// the attachment if the file is missing. It then queues an Upload item whose BodyObject is
        /// the file path, as UploadChanges requires.
        /// </summary>
        public async Task AddAttachment(string path, bool isImage, CaseModel myCase)
        {
            await Task.Run(() =>
            {
                // add attachment
                var attachment = new Attachment
                {
                    SiSMCaseID = myCase.SiSMCaseId,
                    Location = Objects.Infrastructure.Attachment.LocationType.Offline,
                    Path = path,
                    LastModified = DateTime.Now,
                    ContentType = isImage ? "image" : ""
                };

                LocalRepo.Insert(attachment);

                // add processing file to sync queue
                var item = new SyncItem
                {
                    Target = "SMAppAttachmentUpload/UploadCaseAttachment",
                    ForeignID = attachment.AttachmentID,
                    Description = "Sync Attachment - Case " + myCase.CaseNumber,
                    Parameters = new Dictionary<string, string> { { "caseID", myCase.SiSMCaseId.ToString() } },
                    Type = SyncItem.SyncType.Upload,
                    Time = DateTime.Now,
                    Method = SyncItem.HttpMethod.POST, // must be post
                    BodyObject = path
                };

                // Persisting the item puts it in the queue that UploadChanges reads, ordered by
                // its Time.
                LocalRepo.Insert(item);

                // Updates the in-memory case so the new attachment appears without reloading;
                // myCase.Attachments must not be null.
                myCase.Attachments.Add(attachment);

                // Sends the item's description to listeners of SyncItemAdded.
                MessagingService.Current.SendMessage<string>("SyncItemAdded", item.Description);
            });
        }
    }
}
