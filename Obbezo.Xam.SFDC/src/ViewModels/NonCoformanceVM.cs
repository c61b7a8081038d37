/*
 * Gathers the details for a non-conformance task and posts it. The constructor fills in the
 * employee name and today's date, then starts Setup, which loads the TCM users and attribute lists
 * without being awaited. The view model never sets WorkOrder, Operation or SelectedNCType itself.
 * VerifySubmission checks that a TCM user and details are given, builds an NCTask from the bound
 * values and posts it, showing the returned reference on success. ButtonsEnabled turns off for the
 * post and stays off after a success; any failure turns it back on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Obbezo.API.Sage200.WebAPI.Models.TCM;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Objects;
using Obbezo.Xam.SFDC.Models.Objects.TCM;
using Obbezo.Xam.SFDC.ViewModels.Base;
using AppContext = Obbezo.Xam.SFDC.Models.Context.AppContext;

namespace Obbezo.Xam.SFDC.ViewModels
{
    /// <summary>
    /// View model for the non-conformance page: raises a non-conformance task against an operation
    /// of a works order, assigned to a TCM user, with the chosen type, attribute values and
    /// details.
    /// </summary>
    public class NonCoformanceVM : XamNavigationViewModel
    {
        #region Property bindings
        /// <summary>
        /// WorkOrder and Operation supply the IDs posted with the task; when either is unset, 0 is
        /// sent for that ID.
        /// </summary>
        WorkOrder workOrder;
        public WorkOrder WorkOrder
        {
            get => workOrder;
            set
            {
                // The static Equals handles a null old or new value, and the change event is
                // raised only when the value differs.
                if (Equals(workOrder, value))
                    return;
                workOrder = value;
                OnPropertyChanged();
            }
        }

        Operation operation;
        public Operation Operation
        {
            get => operation;
            set
            {
                if (Equals(operation, value))
                    return;
                operation = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The NC type list, with the type picked on the operation page as its SelectedValue.
        /// </summary>
        NCAttributeList selectedNCType;
        public NCAttributeList SelectedNCType
        {
            get => selectedNCType;
            set
            {
                if (Equals(selectedNCType, value))
                    return;
                selectedNCType = value;
                OnPropertyChanged();
            }
        }

        string employeeName;
        public string EmployeeName
        {
            get => employeeName;
            set
            {
                if (string.Equals(employeeName, value))
                    return;
                employeeName = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Display text only, set once when the view model is built; the posted task is stamped
        /// with DateTime.Now at submission instead.
        /// </summary>
        string ncDate;
        public string NCDate
        {
            get => ncDate;
            set
            {
                if (string.Equals(ncDate, value))
                    return;
                ncDate = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Setup replaces a missing user list in the payload with an empty list.
        /// </summary>
        List<TCMUser> tcmUsers;
        public List<TCMUser> TCMUsers
        {
            get => tcmUsers;
            set
            {
                if (Equals(tcmUsers, value))
                    return;
                tcmUsers = value;
                OnPropertyChanged();
            }
        }

        TCMUser selectedTCMUser;
        public TCMUser SelectedTCMUser
        {
            get => selectedTCMUser;
            set
            {
                if (Equals(selectedTCMUser, value))
                    return;
                selectedTCMUser = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The attribute lists to fill in; the page writes each chosen value into the list's
        /// SelectedValue.
        /// </summary>
        List<NCAttributeList> ncAttributeLists;
        public List<NCAttributeList> NCAttributeLists
        {
            get => ncAttributeLists;
            set
            {
                if (Equals(ncAttributeLists, value))
                    return;
                ncAttributeLists = value;
                OnPropertyChanged();
            }
        }

        string ncDetails;
        public string NCDetails
        {
            get => ncDetails;
            set
            {
                if (string.Equals(ncDetails, value))
                    return;
                ncDetails = value;
                OnPropertyChanged();
            }
        }

        bool buttonsEnabled = true;
        public bool ButtonsEnabled
        {
            get => buttonsEnabled;
            set
            {
                if (buttonsEnabled == value)
                    return;
                buttonsEnabled = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// ResponsePopup and ReturnedNC are set together, and only after a successful submission.
        /// </summary>
        bool responsePopup;
        public bool ResponsePopup
        {
            get => responsePopup;
            set
            {
                if (responsePopup == value)
                    return;
                responsePopup = value;
                OnPropertyChanged();
            }
        }

        string returnedNC;
        public string ReturnedNC
        {
            get => returnedNC;
            set
            {
                if (string.Equals(returnedNC, value))
                    return;
                returnedNC = value;
                OnPropertyChanged();
            }
        }
        #endregion

        public NonCoformanceVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(ds, repo, errorHandler)
        {
            // Left null when no user is logged in.
            EmployeeName = AppContext.Instance.CurrentUserLogin?.Username;
            // Written in day, month, four-digit year order.
            NCDate = DateTime.Now.ToString("dd/MM/yyyy");

            // Setup runs without being awaited, so TCMUsers and NCAttributeLists fill in after
            // construction returns and are still null while the page first binds.
            Setup();
        }

        /// <summary>
        /// The constructor cannot await, so the TCM users and attribute lists load as async void.
        /// </summary>
        private async void Setup()
        {
            IsBusy = true;
            try
            {
                // The current user is read before the await and passed to the service with the
                // request.
                var currentUser = AppContext.Instance.CurrentUserLogin;
                NCTaskData data = null;
                await LoadAction(async () =>
                {
                    data = await DataService.GetNCTaskData(currentUser);
                }, "Collecting Non-conformance Details...");

                // A null payload gives an empty user list instead of null.
                TCMUsers = data?.TCMUsers ?? new List<TCMUser>();

                // A null payload gives no lists, so the fill-in loop below does nothing. Only
                // lists that arrived without values are filled; a list with ID 7 and no values
                // receives every NCAttributeListValue whose ListID is 7.
                var lists = data?.NCAttributeLists ?? new List<NCAttributeList>();
                // Values sent apart from their lists are matched to them by ListID.
                foreach (var list in lists.Where(l => l.ListValues == null || l.ListValues.Count == 0))
                    list.ListValues = (data.NCAttributeListValues ?? new List<NCAttributeListValue>()).Where(v => v.ListID == list.ID).ToList();

                // The lists are assigned only after their values are attached, so the page binds
                // to the filled lists.
                NCAttributeLists = lists;
            }
            catch (Exception ex)
            {
                RequestAlert("Connection Error", "Unable to collect non-conformance details. Check connection and try again.\n\nError: " + ex.Message, "OK", null);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Checks that a TCM user and the details are given, then posts the non-conformance and
        /// shows the reference returned.
        /// </summary>
        public async void VerifySubmission()
        {
            // Both checks run before anything is disabled, so a missing field shows only an alert.
            if (SelectedTCMUser == null)
            {
                RequestAlert("Non-conformance", "Please select the TCM user to assign the non-conformance to", "OK", null);
                return;
            }

            if (string.IsNullOrWhiteSpace(NCDetails))
            {
                RequestAlert("Non-conformance", "Please enter the details of the non-conformance", "OK", null);
                return;
            }

            // Buttons go off before the post and come back on only on the failure paths below.
            ButtonsEnabled = false;
            IsBusy = true;
            try
            {
                var currentUser = AppContext.Instance.CurrentUserLogin;
                // Summary is the chosen type's selected value text; it falls back to the type
                // list's name when no value is picked, and is null when no type was set.
                var task = new NCTask
                {
                    ModuleType = "SFDC",
                    Summary = SelectedNCType?.SelectedValue?.ListValue ?? SelectedNCType?.ListName,
                    UserID = currentUser.ID,
                    AssignedUserID = SelectedTCMUser.ID,
                    DateSubmitted = DateTime.Now,
                    WorkOrderID = WorkOrder?.SiWorksOrderID ?? 0,
                    OperationID = Operation?.SiOperationID ?? 0,
                    NCType = SelectedNCType,
                    Details = NCDetails,
                    NCAttributeLists = NCAttributeLists
                };

                Dictionary<string, string> result = null;
                await LoadAction(async () =>
                {
                    result = await DataService.PostNC(task, currentUser);
                }, "Submitting Non-conformance...");

                string taskID = null;
                // Success needs a "result" entry equal to "OK" and a "tid" entry; a missing key or
                // any other result goes to the failure alert.
                if (result != null && result.TryGetValue("result", out var outcome) && outcome == "OK" && result.TryGetValue("tid", out taskID))
                {
                    // For example, a tid of 123 is shown as "NC Reference: 123".
                    ReturnedNC = "NC Reference: " + taskID;
                    ResponsePopup = true;
                }
                else
                {
                    ButtonsEnabled = true;
                    RequestAlert("Non-conformance Error", "The non-conformance was not submitted. Please try again", "OK", null);
                }
            }
            catch (Exception ex)
            {
                ButtonsEnabled = true;
                RequestAlert("Non-conformance Error", "Unable to submit the non-conformance. Check connection and try again.\n\nError: " + ex.Message, "OK", null);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
