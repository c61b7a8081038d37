/*
 * Keeps a list of operations to start at once and posts the whole list in one call. The list is
 * filled from App.ExtMultiStartList when the view model is built, and AddOperation adds to it from
 * barcode scans. Each added operation goes into three places together: the bound ScanList,
 * App.ExtMultiStartList, and App.ExtMultiStartOpIds, which the duplicate check reads. A successful
 * StartOperations clears all three. Bound flags switch the page between the empty scan prompt, the
 * list with its buttons, and the success or failure popups; IsBusy stops a scan from being handled
 * while another scan or a start is running.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using FormsToolkit;
using Obbezo.Sage200.SFDC.WebAPI.Models.Operations;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Web;
using Obbezo.Xam.SFDC.ViewModels.Base;
using Obbezo.Xam.SFDC.Views;
using Xamarin.Forms;
using AppContext = Obbezo.Xam.SFDC.Models.Context.AppContext;

namespace Obbezo.Xam.SFDC.ViewModels
{
    /// <summary>
    /// View model for <see cref="MultiStart"/>: operations are scanned (or collected beforehand on
    /// operation pages, App.ExtMultiStartList) into one list and started together.
    /// </summary>
    public class MultiStartVM : XamNavigationViewModel
    {
        #region Property bindings
        /// <summary>
        /// The operations to start; kept in step with App.ExtMultiStartList.
        /// </summary>
        public ObservableCollection<Operation> ScanList { get; } = new ObservableCollection<Operation>();

        /// <summary>
        /// ShowButtons is set true as soon as the list gains an operation, and set true again after
        /// a failed start.
        /// </summary>
        bool showButtons;
        public bool ShowButtons
        {
            get => showButtons;
            set
            {
                // Setters raise PropertyChanged only on a real change, so assigning the same value
                // again does not refresh the bindings.
                if (showButtons == value)
                    return;
                showButtons = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The "scan an operation" prompt, shown while the list is empty.
        /// </summary>
        bool scanImageActive = true;
        public bool ScanImageActive
        {
            get => scanImageActive;
            set
            {
                if (scanImageActive == value)
                    return;
                scanImageActive = value;
                OnPropertyChanged();
            }
        }

        bool isCameraAvailable;
        public bool IsCameraAvailable
        {
            get => isCameraAvailable;
            set
            {
                if (isCameraAvailable == value)
                    return;
                isCameraAvailable = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// StartOperations clears both PopupSuccess and PopupFailed before posting, then sets one
        /// of them from the outcome.
        /// </summary>
        bool popupSuccess;
        public bool PopupSuccess
        {
            get => popupSuccess;
            set
            {
                if (popupSuccess == value)
                    return;
                popupSuccess = value;
                OnPropertyChanged();
            }
        }

        bool popupFailed;
        public bool PopupFailed
        {
            get => popupFailed;
            set
            {
                if (popupFailed == value)
                    return;
                popupFailed = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Holds the server's response content or the exception message from a failed start; it is
        /// null when no response came back.
        /// </summary>
        string failedText;
        public string FailedText
        {
            get => failedText;
            set
            {
                if (string.Equals(failedText, value))
                    return;
                failedText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// True when the page opened with operations collected on operation pages; it was then
        /// opened over them and shows a close button.
        /// </summary>
        bool extMultiStart;
        public bool ExtMultiStart
        {
            get => extMultiStart;
            set
            {
                if (extMultiStart == value)
                    return;
                extMultiStart = value;
                OnPropertyChanged();
            }
        }
        #endregion

        public MultiStartVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(ds, repo, errorHandler)
        {
            // Operations collected on operation pages are copied into the bound list;
            // App.ExtMultiStartList stays the shared record that later adds and clears keep in
            // step.
            foreach (var operation in App.ExtMultiStartList)
                ScanList.Add(operation);

            // With a pre-filled list of, say, 2 operations, the close button and start buttons
            // show and the scan prompt hides; with 0, only the prompt shows.
            ExtMultiStart = ScanList.Count > 0;
            ShowButtons = ScanList.Count > 0;
            ScanImageActive = ScanList.Count == 0;
        }

        /// <summary>
        /// A new Command is built each time the property is read; it closes the modal page.
        /// </summary>
        public ICommand CloseModalMultiStart => new Command(async () => await PopModalAsync());

        public void ScanCommand()
        {
            // Triggers the same scan action as the app's toolbar scan button.
            App.ScanToolbarButtonClick();
        }

        /// <summary>
        /// Looks the scanned operation barcode up and adds the operation to the list, once.
        /// </summary>
        public async Task AddOperation(string barcode)
        {
            // Ignored while a scan or start is in progress, and for blank codes.
            if (IsBusy || string.IsNullOrWhiteSpace(barcode))
                return;

            IsBusy = true;
            try
            {
                OperationDetails details = null;
                await LoadAction(async () =>
                {
                    // Whitespace around the code is trimmed before the lookup, but the not-found
                    // warning shows the code as scanned.
                    details = await DataService.GetOperationByBarcode(barcode.Trim());
                }, "Finding Operation...");

                if (details == null || details.Operation == null)
                {
                    RequestAlert("Scan Warning", "Unable to find a Operation with ID: " + barcode, "OK", null);
                    return;
                }

                var operation = details.Operation;
                // Duplicates are found by SiOperationID in the app-wide id collection, so an
                // operation added from another page also counts as already added.
                if (App.ExtMultiStartOpIds.Contains(operation.SiOperationID))
                {
                    RequestAlert("Alert", "Operation was already added to the multi start list", "OK", null);
                    return;
                }

                // The works order number is copied onto the operation when the lookup also returns
                // its works order.
                if (details.WorkOrder != null)
                    operation.WONumber = details.WorkOrder.WONumber;

                // All three collections are updated together; the id collection is what later
                // duplicate checks read.
                ScanList.Add(operation);
                App.ExtMultiStartList.Add(operation);
                App.ExtMultiStartOpIds.Add(operation.SiOperationID);

                ShowButtons = true;
                ScanImageActive = false;
            }
            catch (Exception ex)
            {
                RequestAlert("Operation Error", "Failed during server Operation check.\n\nCheck connection and try again.\n\nError: " + ex.Message, "OK", null);
            }
            finally
            {
                IsBusy = false;
                // Sent in finally, so it goes out on every path, including the early returns for a
                // not-found or duplicate code.
                MessagingService.Current.SendMessage<string>("BarcodeReset", "Reset");
            }
        }

        /// <summary>
        /// Starts every listed operation for the current user as one multi-start. On success the
        /// list is emptied; otherwise the server's reason is shown and the list kept.
        /// </summary>
        public async Task StartOperations()
        {
            // An empty list posts nothing and leaves the popups as they were.
            if (ScanList.Count == 0)
                return;

            IsBusy = true;
            PopupSuccess = false;
            PopupFailed = false;
            try
            {
                var currentUser = AppContext.Instance.CurrentUserLogin;
                // The list is copied with ToList before the await, and the copy is what gets
                // posted.
                var operations = ScanList.ToList();
                HttpResponse result = null;

                await LoadAction(async () =>
                {
                    result = await DataService.PostMultipleOperationsActivity(operations, false, "New", currentUser);
                }, "Starting Operations...");

                // Only an HttpCode of exactly "OK" counts as success; any other code, or a null
                // result, is a failure and the list is kept so the start can be retried.
                if (result != null && result.HttpCode == "OK")
                {
                    // The id collection is cleared too, so the same operations can be scanned
                    // again for a later start.
                    ScanList.Clear();
                    App.ExtMultiStartList.Clear();
                    App.ExtMultiStartOpIds.Clear();
                    ScanImageActive = true;
                    PopupSuccess = true;
                }
                else
                {
                    FailedText = result?.Content;
                    PopupFailed = true;
                    ShowButtons = true;
                }
            }
            catch (Exception ex)
            {
                FailedText = ex.Message;
                PopupFailed = true;
                ShowButtons = true;
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
