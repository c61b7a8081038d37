/*
 * Drives the screen for a single works-order operation. It loads the user's activity on that
 * operation from the data service, runs a one-second elapsed-time display, and sets the start,
 * rework, end and book buttons from the activity state and the quantities. Starting runs
 * OnStartCommand, then optionally a supplementary-operations or inspection-questions page, which
 * calls back StartActivityAction, which posts a "New" activity and reloads through
 * GetOperationDetails. Ending runs VerifyEndActivity, then EndActivity, then EndActivityAction,
 * either directly or through an inspection-questions page. Several operations started together end
 * through VerifyMultiEndActivity and MultiCompleteActivities. Operation, OperationList and
 * WorkOrder are shared by all of these and must be set before GetOperationDetails or a start runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Objects;
using Obbezo.Xam.SFDC.Models.Context;
using Obbezo.Xam.SFDC.Models.Web;
using Obbezo.Xam.SFDC.Models.WorksOrders;
using Obbezo.Sage200.SFDC.WebAPI.Models;
using FormsToolkit;
using Obbezo.Xam.SFDC.Models.Objects.Machines;
using Obbezo.Xam.SFDC.Models.Objects.WorksOrders;
using Obbezo.Xam.SFDC.ViewModels.Base;
using Obbezo.Xam.SFDC.Views;
using Obbezo.Xam.SFDC.Views.WorksOrder;
using Autofac;
using System.Drawing;
using Xamarin.Essentials;
using System.Windows.Input;
using Xamarin.Forms;
using Obbezo.API.Sage200.WebAPI.Models.TCM;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Acr.UserDialogs;
using Obbezo.Xam.SFDC.Models.Objects.Infrastructure;
using AppContext = Obbezo.Xam.SFDC.Models.Context.AppContext;

namespace Obbezo.Xam.SFDC.ViewModels
{
	/// <summary>
	/// View model for one operation: bindable properties, the elapsed-time timer and the start and
	/// end workflows. It is built with the data service, local repository and error handler, which
	/// are passed to the navigation base class.
	/// </summary>
	public class OperationDetailVM : XamNavigationViewModel
	{
		#region Property bindings
		WorkOrder workOrder;
		public WorkOrder WorkOrder
		{
			get => workOrder;
			set
			{
				if (Equals(workOrder, value))
					return;
				workOrder = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// The operation shown. EndActivity adds the entered quantity to its QuantityComplete, and
		/// StartActivity writes the chosen machine into it before posting.
		/// </summary>
		Models.Operation operation;
		public Models.Operation Operation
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
		/// Operations of the same works order. GetOperationDetails compares the current operation
		/// with the last entry to decide booking, and StartActivity checks earlier sequence numbers
		/// in it, so it must be set before either runs.
		/// </summary>
		List<Models.Operation> operationList;
		public List<Models.Operation> OperationList
		{
			get => operationList;
			set
			{
				if (Equals(OperationList, value))
					return;
				operationList = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Server-side state of the user's activity on this operation. Its start date and server
		/// time drive the timer, and its current activity and transaction IDs are sent back when
		/// ending.
		/// </summary>
		OperationActivity operationActivity;
		public OperationActivity OperationActivity
		{
			get => operationActivity;
			set
			{
				if (Equals(operationActivity, value))
					return;
				operationActivity = value;
				OnPropertyChanged();
			}
		}

		bool operationActive = false;
		public bool OperationActive
		{
			get => operationActive;
			set
			{
				if (operationActive == value)
					return;
				operationActive = value;
				OnPropertyChanged();
			}
		}

		bool startButtonEnabled = false;
		public bool StartButtonEnabled
		{
			get => startButtonEnabled;
			set
			{
				if (startButtonEnabled == value)
					return;
				startButtonEnabled = value;
				OnPropertyChanged();
			}
		}

		bool reworkButtonEnabled = false;
		public bool ReworkButtonEnabled
		{
			get => reworkButtonEnabled;
			set
			{
				if (reworkButtonEnabled == value)
					return;
				reworkButtonEnabled = value;
				OnPropertyChanged();
			}
		}

		bool endButtonEnabled = false;
		public bool EndButtonEnabled
		{
			get => endButtonEnabled;
			set
			{
				if (endButtonEnabled == value)
					return;
				endButtonEnabled = value;
				OnPropertyChanged();
			}
		}

		bool popupBG = false;
		public bool PopupBG
		{
			get => popupBG;
			set
			{
				if (popupBG == value)
					return;
				popupBG = value;
				OnPropertyChanged();
			}
		}

		bool bookingPopup = false;
		public bool BookingPopup
		{
			get => bookingPopup;
			set
			{
				if (bookingPopup == value)
					return;
				bookingPopup = value;
				OnPropertyChanged();
			}
		}

		bool quantityPopup = false;
		public bool QuantityPopup
		{
			get => quantityPopup;
			set
			{
				if (quantityPopup == value)
					return;
				quantityPopup = value;
				OnPropertyChanged();
			}
		}

		bool percentagePopup = false;
		public bool PercentagePopup
		{
			get => percentagePopup;
			set
			{
				if (percentagePopup == value)
					return;
				percentagePopup = value;
				OnPropertyChanged();
			}
		}

		bool bookButtonEnabled = false;
		public bool BookButtonEnabled
		{
			get => bookButtonEnabled;
			set
			{
				if (bookButtonEnabled == value)
					return;
				bookButtonEnabled = value;
				OnPropertyChanged();
			}
		}

		bool completeButtonEnabled = false;
		public bool CompleteButtonEnabled
		{
			get => completeButtonEnabled;
			set
			{
				if (completeButtonEnabled == value)
					return;
				completeButtonEnabled = value;
				OnPropertyChanged();
			}
		}

		string currentActiveTime;
		public string CurrentActiveTime
		{
			get => currentActiveTime;
			set
			{
				if (string.Equals(currentActiveTime, value))
					return;
				currentActiveTime = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Starts as the red colour resource. GetOperationDetails later sets an orange or green
		/// resource while active, or the plain string "Accent" when idle, which is why the property
		/// is typed object.
		/// </summary>
		object timerBG = Application.Current.Resources["ObbezoRed"];
		public object TimerBG
		{
			get => timerBG;
			set
			{
				if (Equals(timerBG, value))
					return;
				timerBG = value;
				OnPropertyChanged();
			}
		}

		string bookQuantity;
		public string BookQuantity
		{
			get => bookQuantity;
			set
			{
				if (string.Equals(bookQuantity, value))
					return;
				bookQuantity = value;
				OnPropertyChanged();
			}
		}

		decimal quantityToComplete;
		public decimal QuantityToComplete
		{
			get => quantityToComplete;
			set
			{
				if (decimal.Equals(quantityToComplete, value))
					return;
				quantityToComplete = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Quantity typed by the user as text. VerifyEndActivity validates it and EndActivity
		/// parses it. Empty means zero, and it is cleared after a rejected entry or a successful
		/// end.
		/// </summary>
		string newQuantityComplete;
		public string NewQuantityComplete
		{
			get => newQuantityComplete;
			set
			{
				if (string.Equals(newQuantityComplete, value))
					return;
				newQuantityComplete = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Gates the timer: ticks only add time while this is true. StartActivity sets it to true.
		/// </summary>
		bool isVisible;
		public bool IsVisible
		{
			get => isVisible;
			set
			{
				if (isVisible == value)
					return;
				isVisible = value;
				OnPropertyChanged();
			}
		}

		bool isMultiStart;
		public bool IsMultiStart
		{
			get => isMultiStart;
			set
			{
				if (isMultiStart == value)
					return;
				isMultiStart = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Operations started together with this one, as returned by the server with the current
		/// operation appended by GetOperationDetails. MultiCompleteActivities posts this list as a
		/// whole.
		/// </summary>
		List<Models.Operation> multiStartList;
		public List<Models.Operation> MultiStartList
		{
			get => multiStartList;
			set
			{
				if (object.Equals(MultiStartList, value))
					return;
				multiStartList = value;
				OnPropertyChanged();
			}
		}

		string multiCompleteText = string.Empty;
		public string MultiCompleteText
		{
			get => multiCompleteText;
			set
			{
				if (string.Equals(multiCompleteText, value))
					return;
				multiCompleteText = value;
				OnPropertyChanged();
			}
		}

		bool successPopup = false;
		public bool SuccessPopup
		{
			get => successPopup;
			set
			{
				if (successPopup == value)
					return;
				successPopup = value;
				OnPropertyChanged();
			}
		}

		bool ncEnabled = false;
		public bool NCEnabled
		{
			get => ncEnabled;
			set
			{
				if (ncEnabled == value)
					return;
				ncEnabled = value;
				OnPropertyChanged();
			}
		}

		string ncButtonText;
		public string NCButtonText
		{
			get => ncButtonText;
			set
			{
				if (string.Equals(ncButtonText, value))
					return;
				ncButtonText = value;
				OnPropertyChanged();
			}
		}

		NCAttributeList nCTypeList;
		public NCAttributeList NCTypeList
		{
			get { return nCTypeList; }
			set
			{
				if (Equals(nCTypeList, value))
					return;
				nCTypeList = value;
				OnPropertyChanged();
			}
		}

		List<StopReason> stopReasons;
		public List<StopReason> StopReasons
		{
			get { return stopReasons; }
			set
			{
				if (Equals(StopReasons, value))
					return;
				stopReasons = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Stop reason sent with the "End" post. It stays 0 unless the view sets a reason.
		/// </summary>
		long selectedStopReasonID;
		public long SelectedStopReasonID
		{
			get { return selectedStopReasonID; }
			set
			{
				if (selectedStopReasonID == value)
					return;
				selectedStopReasonID = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// The 320 default shrinks to 220 in the constructor when fully complete is disabled.
		/// </summary>
		int stopPopUpHeight = 320;
		public int StopPopUpHeight
		{
			get { return stopPopUpHeight; }
			set
			{
				if (stopPopUpHeight == value)
					return;
				stopPopUpHeight = value;
				OnPropertyChanged();
			}
		}

		bool enableFullyComplete = false;
		public bool EnableFullyComplete
		{
			get { return enableFullyComplete; }
			set
			{
				if (enableFullyComplete == value)
					return;
				enableFullyComplete = value;
				OnPropertyChanged();
			}
		}

		bool saveIconVisible = true;
		public bool SaveIconVisible
		{
			get { return saveIconVisible; }
			set
			{
				if (saveIconVisible == value)
					return;
				saveIconVisible = value;
				OnPropertyChanged();
			}
		}

		bool unsaveIconVisible = false;
		public bool UnsaveIconVisible
		{
			get { return unsaveIconVisible; }
			set
			{
				if (unsaveIconVisible == value)
					return;
				unsaveIconVisible = value;
				OnPropertyChanged();
			}
		}
        
		bool machineGroupSelect = false;
		public bool MachineGroupSelect
		{
			get { return machineGroupSelect; }
			set
			{
				if (machineGroupSelect == value)
					return;
				machineGroupSelect = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Height of the machine area: 100 when the machine drop-down is shown, 50 when it is
		/// collapsed.
		/// </summary>
		Double operationMachineStackHeight = 50;
		public Double OperationMachineStackHeight
		{
			get { return operationMachineStackHeight; }
			set
			{
				if (operationMachineStackHeight == value)
					return;
				operationMachineStackHeight = value;
				OnPropertyChanged();
			}
		}

		bool showMachineDropDown = true;

		List<ObbezoMachine> machines;
		public List<ObbezoMachine> Machines
		{
			get { return machines; }
			set
			{
				if (Equals(Machines, value))
					return;
				machines = value;
				OnPropertyChanged();
			}
		}

		ObbezoMachine selectedMachine = null;
		public ObbezoMachine SelectedMachine
		{
			get { return selectedMachine; }
			set
			{
				if (Equals(selectedMachine, value))
					return;
				selectedMachine = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// When true, StartActivity books against the selected machine's group reference and a
		/// machine ID of 0, instead of the single machine.
		/// </summary>
		bool useMachineGroup = false;
		public bool UseMachineGroup
		{
			get { return useMachineGroup; }
			set
			{
				if (useMachineGroup == value)
					return;
				useMachineGroup = value;
				OnPropertyChanged();
			}
		}

		public bool ShowMachineDropDown
		{
			get { return showMachineDropDown; }
			set
			{
				if (showMachineDropDown == value)
					return;
				showMachineDropDown = value;
				OnPropertyChanged();
			}
		}

		string machineGroupCheckText = "Use Machine Group";
		public string MachineGroupCheckText
		{
			get { return machineGroupCheckText; }
			set
			{
				if (string.Equals(machineGroupCheckText, value))
					return;
				machineGroupCheckText = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Set by AddMultiStartOp to whether the app-wide multi-start list already held entries
		/// before the latest add.
		/// </summary>
		bool multiStartPopulated = false;
		public bool MultiStartPopulated
		{
			get { return multiStartPopulated; }
			set { 
				if (multiStartPopulated == value)
					return;
				multiStartPopulated = value;
				OnPropertyChanged();
			}
		}
		#endregion

		/// <summary>
		/// Gets the timer.
		/// </summary>
		/// <value>The timer.</value>
		public Timer Timer { get; }

		bool operationNotesEnabled = false;
		public bool OperationNotesEnabled
		{
			get { return operationNotesEnabled; }
			set
			{
				if (operationNotesEnabled == value)
					return;
				operationNotesEnabled = value;
				OnPropertyChanged();
			}
		}

		bool addOperationNotes = false;
		public bool AddOperationNotes
		{
			get { return addOperationNotes; }
			set
			{
				if (addOperationNotes == value)
					return;
				addOperationNotes = value;
				OnPropertyChanged();
			}
		}

		bool saveButtonEnabled = false;
		public bool SaveButtonEnabled
		{
			get { return saveButtonEnabled; }
			set
			{
				if (saveButtonEnabled == value)
					return;
				saveButtonEnabled = value;
				OnPropertyChanged();
			}
		}

		/// <summary>
		/// Reads the device preferences and starts loading stop reasons and non-conformance types.
		/// Those two calls are not awaited, so their lists fill in after construction. It then
		/// creates the one-second timer.
		/// </summary>
		public OperationDetailVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(ds, repo, errorHandler)
		{
			
			EnableFullyComplete = Xamarin.Essentials.Preferences.Get("FullyComplete", false);
			// Notes can be opened and added unless "DisableOperationNotes" is set, and the save
			// button is enabled only when they are disabled.
			AddOperationNotes = !Xamarin.Essentials.Preferences.Get("DisableOperationNotes", false);

			OperationNotesEnabled = AddOperationNotes;
			SaveButtonEnabled = !AddOperationNotes;

			// Drops the stop popup from 320 to 220 when there is no fully-complete option to show.
			if (!EnableFullyComplete)
				StopPopUpHeight -= 100;

			GetStopReasons();
			GetNCTypes();

			// Timer is a getter-only property that is still null during construction, so this
			// branch creates it and wires the tick handler once per view model.
			if (Timer == null)
			{
				Timer = new Timer(1000);
				Timer.Elapsed += TimerIntervalElapsed;
			}
		}

		/// <summary>
		/// Elapsed time shown on screen. The tick handler advances it and SyncServerElapsedTime
		/// resets it.
		/// </summary>
		TimeSpan currentElapsedTime = TimeSpan.Zero;
		/// <summary>
		/// Runs on the timer's thread every 1000 ms and adds exactly one second per tick, and only
		/// while IsVisible. "hh" is the hours component, so days are not shown: 1 day 2 hours 5
		/// minutes displays as 02:05:00.
		/// </summary>
		private void TimerIntervalElapsed(object sender, ElapsedEventArgs e)
		{
			if (IsVisible)
			{
				currentElapsedTime += TimeSpan.FromSeconds(1);
				CurrentActiveTime = $"{currentElapsedTime:hh\\:mm\\:ss}";
			}
		}

		/// <summary>
		/// Sync the elapsed time with the server time
		/// </summary>
		public void SyncServerElapsedTime()
		{
			// Uses the server's clock instead of the device clock. A start at 08:00:00 with a
			// server time of 09:15:30 gives 01:15:30, and ticks then continue from there.
			currentElapsedTime = OperationActivity.CurrentServerTime - OperationActivity.StartDate;
			CurrentActiveTime = $"{currentElapsedTime:hh\\:mm\\:ss}";
		}
		/// <summary>
		/// Method to get operation details
		/// </summary>
		/// <returns>The operation details.</returns>
		public async Task GetOperationDetails()
		{
			// Show buttons ect for rework logic
			IsBusy = true;
			try
			{
				// Fetches the activity for this works order, operation and logged-in user. A
				// failure shows an alert and leaves the method before any button state is set.
				OperationActivity = await DataService.GetOperationActivity(Operation.SiWorksOrderID, Operation.SiOperationID, AppContext.Instance.CurrentUserLogin.ID);
				OperationActive = OperationActivity.IsActive;
                // An active operation resumes counting from the server time, so a reopened screen
                // shows the real elapsed time instead of zero.
                if (OperationActive)
                {
                    SyncServerElapsedTime();
                    Timer.Start();
                }
				IsMultiStart = false;
				// For a multi-start, the current operation is stamped with the works-order number
				// and the current activity and transaction IDs, then appended. WorkOrder must be
				// non-null at this point.
				if (OperationActivity.MultiStartList != null && OperationActivity.MultiStartList.Count > 0)
				{
					MultiStartList = new List<Models.Operation>();
					IsMultiStart = true;
					MultiStartList = OperationActivity.MultiStartList;
					Operation.WONumber = WorkOrder.WONumber;
					Operation.CurrentActivityID = OperationActivity.CurrentActivityID;
					Operation.CurrentTransactionID = OperationActivity.CurrentTransactionID;
					MultiStartList.Add(Operation);
					// MultiStartList is the same list object as the server's, so the count already
					// includes the appended operation: 2 from the server gives "Complete/End 3
					// operations?".
					MultiCompleteText = "Complete/End " + OperationActivity.MultiStartList.Count.ToString() + " operations?";
				}
			}
			catch (Exception ex)
			{
                RequestAlert("Operation Activity Error", "Unable to collect operation activity. Check connection and try again.\n\nError: " + ex, "OK", null);
				return;
			}

			// Every popup and button is cleared first, so only the branch below decides what is
			// enabled.
			BookingPopup = false;
			QuantityPopup = false;
			PercentagePopup = false;
			StartButtonEnabled = false;
			ReworkButtonEnabled = false;
			EndButtonEnabled = false;
			BookButtonEnabled = false;
			CompleteButtonEnabled = false;

			// While active, only End is available. The timer colour shows whether the running
			// activity is rework.
			if (OperationActive)
			{
				StartButtonEnabled = false;
				ReworkButtonEnabled = false;
				EndButtonEnabled = true;
				BookButtonEnabled = false;
				if (OperationActivity.IsRework)
				{
					TimerBG = Application.Current.Resources["ObbezoOrange"];
				}
				else
				{
					TimerBG = Application.Current.Resources["ObbezoGreen"];
				}
			}
			else
			{
				EndButtonEnabled = false;
				StartButtonEnabled = true;
				ReworkButtonEnabled = true;
				TimerBG = "Accent";

				#region Booking Processing
				// Booking needs the works order's status, so it is fetched when the caller did not
				// supply it.
				if (WorkOrder == null)
					await CollectWorksOrderDetails();

				if (WorkOrder?.Status == "Issued")
                {
					// Booking is allowed only on the last operation in OperationList, and only
					// once some quantity is complete. For IDs 10, 11 and 12, operation 12 with 5
					// complete can book, while operation 11 cannot.
					if (Operation.SiOperationID == OperationList[OperationList.Count - 1].SiOperationID)
					{
						if (Operation.QuantityComplete > 0)
						{
							BookButtonEnabled = true;
						}
						else
						{
							BookButtonEnabled = false;
						}
					}
					else
					{
						BookButtonEnabled = false;
						CompleteButtonEnabled = false;
					}
				}
				#endregion

				#region Existing Logic
				// A fully done operation, for example 10 of 10, cannot be started again, but
				// rework stays enabled.
				if (Operation.QuantityComplete >= Operation.TotalQuantity)
				{
					StartButtonEnabled = false;
					ReworkButtonEnabled = true;
					EndButtonEnabled = false;
				}
				#endregion
			}

			// For an idle machine-resource operation, the machines for it are loaded. The
			// operation's stored machine is preselected, or the first machine if it is not in the
			// list, and the area is expanded to show the choice.
			if (!OperationActive && Operation.OperationType.Contains("Machine Resource"))
			{
				await LoadAction(async () =>
				{
					Machines = await DataService.GetMachines((int)Operation.SiOperationID);
					if (Machines.Count > 0)
					{
						SelectedMachine = Machines.Find(x => x.MachineID == Operation.ObbezoMachineID);
						if (SelectedMachine == null)
							SelectedMachine = Machines[0];
						
						if (SelectedMachine != null)
							MachineGroupCheckText = "Use Machine Group - " + SelectedMachine.MachineGroupReference;
						
						OperationMachineStackHeight = 100;
						MachineGroupSelect = true;
					}
					else
						OperationMachineStackHeight = 50;
				}, "Checking Machine Details...");
			} 
			else if (OperationActive && Operation.OperationType.Contains("Machine Resource"))
			{
				OperationMachineStackHeight = 50;
				MachineGroupSelect = false;
			}

			IsBusy = false;
			// Tells barcode listeners, via the FormsToolkit messaging service, to reset once the
			// screen state is settled.
			MessagingService.Current.SendMessage("BarcodeReset", "Reset");
		}

		internal async void OperationNoteButtonSelected()
		{
			await PushAsync(new OperationNotesList(Operation));
		}

		/// <summary>
		/// Shared by the Start and Rework commands through the rework flag. It first counts the
		/// user's active operations and blocks the start when the "SingleOperationOnly" preference
		/// is on and any are active.
		/// </summary>
		private async Task OnStartCommand(bool rework)
		{
			try
			{
				#region Multi-Op Logic
				int ActiveCount = 0;
				await LoadAction(async () =>
				{
					int result = await DataService.GetActiveCount(AppContext.Instance.CurrentUserLogin.ID.ToString());
						ActiveCount = result;
				}, "Active Operations Check...");

				if (ActiveCount > 0 && Xamarin.Essentials.Preferences.Get("SingleOperationOnly", false))
				{
                    RequestAlert("Single Operation Only", "Please complete your active operation before starting another.", "OK", null);
                    return;
				}
				#endregion

				// Suppliementary operations check - if required
				if (Xamarin.Essentials.Preferences.Get("EnableSupplimentaryOperations", false))
				{
					await PushAsync(new SupplementaryOperations(StartActivityAction, WorkOrder, Operation, rework));
				} 
				else if (Xamarin.Essentials.Preferences.Get("EnableInspectionQuestions", false))
				{
					await PushAsync(new InspectionQuestions(StartActivityAction, WorkOrder, Operation, rework));
				} else
				{
					StartActivityAction(null, rework);
				}

			} 
			catch (Exception ex)
			{
				AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
			}
		}

		/// <summary>
		/// Callback entry point for the question pages. It is async void, so any exception is
		/// caught here and passed to the error handler instead of escaping.
		/// </summary>
		public async void StartActivityAction(List<Models.Operation> OperationsList, bool IsRework)
		{
			try
			{
				await StartActivity(OperationsList, IsRework);
			} catch (Exception ex)
			{
				AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
			}
		}

		async Task StartActivity(List<Models.Operation> OperationsList, bool rework)
		{
			try {
				#region Multi-Op Logic
				var currentUser = AppContext.Instance.CurrentUserLogin;
				// Finds an earlier operation in sequence that is neither flagged completed nor at
				// full quantity. For example, with the current operation at sequence 30, an
				// operation at sequence 20 with 4 of 10 done triggers the prompt, and "No" stops
				// the start.
				var supToComplete = OperationList.Any(op => op.SequenceNo < Operation.SequenceNo && op.Completed == false && op.QuantityComplete < op.TotalQuantity);
				if (supToComplete)
				{
					 if (!await RequestYesNo("Operation Warning", "Previous operation/s in sequence not complete. \n\nDo you wish to continue?"))
                    {
                        IsBusy = false;
                        return;
                    } 
				}
				#endregion

				// Selected Machine Check
				if (Operation.OperationType.Contains("Machine Resource"))
                {
					if (SelectedMachine != null)
                    {
						if (UseMachineGroup)
                        {
							Operation.MachineReference = SelectedMachine.MachineGroupReference;
							Operation.ObbezoMachineID = 0;
                        } else
                        {
							Operation.MachineReference = SelectedMachine.Reference;
							Operation.ObbezoMachineID = SelectedMachine.MachineID;
						}
					}
                }

				await LoadAction(async () =>
				{
					HttpResponse result = null;
					// Zero activity and transaction IDs with "New" create a fresh activity. A
					// non-empty list from a question page has the current operation appended,
					// which changes the caller's list, and everything is posted in one call.
					if (OperationsList == null || OperationsList.Count == 0)
						{
						result = await DataService.PostOperationActivity(Operation, 0, 0, rework, currentUser, "New", 0, 0);
					}
						else {
						OperationsList.Add(Operation);
						result = await DataService.PostOperationsListActivity(OperationsList, 0, 0, rework, currentUser, "New", 0, 0);
					}
					
						if (result.HttpCode == "OK")
						{
							Acr.UserDialogs.ToastConfig toast = new ToastConfig("Activity Started Succesfully");
							toast.BackgroundColor = (Xamarin.Forms.Color)Application.Current.Resources["ObbezoGreen"];
							UserDialogs.Instance.Toast(toast);
							// A successful start reloads the details, which switches the buttons
							// to End and syncs the timer from the server.
							await GetOperationDetails();
						}
						else
						{
                            RequestAlert("Operation Start Error", "The operation failed to start. Please try again", "OK", null);
                        }
				}, "Starting Operations...");

				// After the post attempt, ticks are allowed to count and the timer runs.
				IsVisible = true;
				Timer.Start();
			} 
			catch (Exception ex)
			{
				AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
			}
		}

		/// <summary>
		/// Checks the typed quantity before ending; a full completion skips the checks because
		/// EndActivity computes the quantity itself. Empty text passes and ends with zero. Text
		/// that does not parse as a number, or is negative, is rejected and cleared.
		/// </summary>
		public async void VerifyEndActivity(bool submitNC, bool fullyComplete = false)
		{
			IsBusy = true;

			if (!fullyComplete && !string.IsNullOrEmpty(NewQuantityComplete))
			{
				if (!decimal.TryParse(NewQuantityComplete, out var quantity))
				{
					RequestAlert("Operation Warning", "Quantity entered is not valid", "OK", null);
					IsBusy = false;
					NewQuantityComplete = null;
					return;
				}

				if (quantity < 0)
				{
                    RequestAlert("Operation Warning", "Quantity entered can not be negative", "OK", null);
                    IsBusy = false;
					NewQuantityComplete = null;
					return;
				}

				// An overshoot needs confirmation. With a total of 10 and 8 done, entering 5 gives
				// 13, which is over 10, so the user must answer yes to continue.
				if (quantity + Operation.QuantityComplete > Operation.TotalQuantity)
				{
					if (!await RequestYesNo("Operation Warning", "\n\nQuantity entered is greater than total quantity of operation. \n\nDo you wish to continue?"))
					{
						IsBusy = false;
						NewQuantityComplete = null;
						return;
					}
				}
			}
				// Not awaited: EndActivity is async void and continues on its own.
				EndActivity(submitNC, fullyComplete);
		}

		/// <summary>
		/// Validates every operation's text quantity with the same rules as a single end, treating
		/// blanks as "0". The first invalid or declined entry clears that entry and abandons the
		/// whole batch; blanks already set to "0" stay set.
		/// </summary>
		public async void VerifyMultiEndActivity(bool submitNC)
		{ 
			IsBusy = true;

			foreach (var op in MultiStartList)
            {
				if (!string.IsNullOrEmpty(op.QtyToComplete))
				{
					if (!decimal.TryParse(op.QtyToComplete, out var quantity))
					{
						RequestAlert("Operation Warning", "Quantity entered for operation " + op.WONumber + " - " + op.ID + " (" + op.OperationDetails + ") is not valid", "OK", null);
						IsBusy = false;
						op.QtyToComplete = null;
						return;
					}

					if (quantity < 0)
					{
						RequestAlert("Operation Warning", "Quantity entered for operation " + op.WONumber + " - " + op.ID + " (" + op.OperationDetails + ") can not be negative", "OK", null);
						IsBusy = false;
						op.QtyToComplete = null;
						return;
					}

					if (quantity + op.QuantityComplete > op.TotalQuantity)
					{
						if (!await RequestYesNo("Operation Warning", "Quantity entered for operation " + op.WONumber + " - " + op.ID + " (" + op.OperationDetails + ") is greater than total quantity of operation. \n\nDo you wish to continue?"))
						{
							IsBusy = false;
							op.QtyToComplete = null;
							return;
						}
					}
				}
				else
					op.QtyToComplete = "0";
			}

			await MultiCompleteActivities(submitNC, false);
		}

		/// <summary>
		/// End / Complete the current operation
		/// </summary>
		/// <param name="submitNC">bool for if NC needs to be posted or not</param>
		public async void EndActivity(bool submitNC, bool fullyComplete)
		{
			try
			{
				ncToSubmit = submitNC;
				// Full completion posts the remainder, so 10 total with 6 done gives 4. Otherwise
				// the entry is added to the local running total: 6 done plus 4 entered gives 10,
				// which reaches the total and opens the questions. Entering 2 gives 8, which ends
				// directly, and 1 on an already finished 10 of 10 also ends directly.
				decimal qtyToComplete = 0;
				if (fullyComplete)
				{
					qtyToComplete = (Operation.TotalQuantity - Operation.QuantityComplete);
				}
				else
				{
					if (!string.IsNullOrEmpty(NewQuantityComplete))
					{
						Operation.QuantityComplete = Operation.QuantityComplete + decimal.Parse(NewQuantityComplete);
						qtyToComplete = decimal.Parse(NewQuantityComplete);
					}
					 else
                    {
						qtyToComplete = 0;
					}
				}

				// Only an end that brings the running total up to the operation's full total, or a
				// full completion, goes through the completion inspection questions; any other
				// quantity ends the activity directly.
				if (!fullyComplete && (Operation.QuantityComplete < Operation.TotalQuantity || Operation.QuantityComplete - qtyToComplete >= Operation.TotalQuantity))
				{ 
					// NOT COMPLETED OPERATION
					EndActivityAction(qtyToComplete);
				}
				else
				{
					// COMPLETED OPERATION - Show comp questions
					await PushAsync(new InspectionQuestions(EndActivityAction, qtyToComplete, WorkOrder, Operation.SiOperationID));
				}
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Carries the non-conformance choice from EndActivity to EndActivityAction.
		/// </summary>
		bool ncToSubmit;

		/// <summary>
		/// Posts the "End" for the current activity and transaction IDs with the quantity and stop
		/// reason. It runs inside Task.Run, so page changes go through the main thread. The timer
		/// is stopped in every outcome.
		/// </summary>
		public async void EndActivityAction(decimal qtyToComplete)
		{
			try
			{
				await Task.Run(async () =>
				{
					IsBusy = true;
					var currentUser = AppContext.Instance.CurrentUserLogin;
					HttpResponse result = null;
					await LoadAction(async () =>
					{
						result = await DataService.PostOperationActivity(Operation, OperationActivity.CurrentActivityID, OperationActivity.CurrentTransactionID, false, currentUser, "End", qtyToComplete, SelectedStopReasonID);
					}, "Ending Operation");
					if (result != null && result.HttpCode == "OK")
					{
						NewQuantityComplete = null;
						Acr.UserDialogs.ToastConfig toast = new ToastConfig("Activity Ended Succesfully");
						toast.BackgroundColor = (Xamarin.Forms.Color)Application.Current.Resources["ObbezoGreen"];
						UserDialogs.Instance.Toast(toast);
						// Sends "OperationEnded" with the operation ID as text as its sender, for
						// other subscribed screens.
						MessagingCenter.Send(Operation.SiOperationID.ToString(), "OperationEnded");
						// A non-conformance chosen on ending is raised next, on its own page.
						if (ncToSubmit)
						{
							await GetOperationDetails();
							Device.BeginInvokeOnMainThread(() => App.PushDetailAsync(new Views.Operations.NonConformance(WorkOrder, Operation, NCTypeList)));
							return;
						}
						// Without an NC, navigation depends on what is still running: the user's
						// active operations are fetched, and if that fails an alert is shown and
						// no navigation happens.
						List<ActiveOperation> activityList = new List<ActiveOperation>();
						try
						{
							await LoadAction(async () =>
							{
								activityList = await DataService.GetUserActivity(AppContext.Instance.CurrentUserLogin.ID);
							}, "Collecting Active Operations...");
						}
						catch (Exception ex)
						{
                            RequestAlert("Collecting Operations Error", "Unable to collect operation details. Check connection and try again.\n\nError: " + ex, "OK", null);
							return;
						}

						// With nothing left running and a works order behind the operation, its
						// detail page replaces this one. If the works order comes back with an ID
						// of 0, or other operations are still active, the app just goes back.
						if (activityList.Count == 0 && Operation.SiWorksOrderID > 0)
						{
							await LoadAction(async () =>
							{
								WorkOrder workOrder = await DataService.GetWorkOrder(Operation.SiWorksOrderID.ToString());
								if (workOrder.SiWorksOrderID > 0)
								{
									Device.BeginInvokeOnMainThread(async () =>
									{
										App.PopPushDetailAsync(new WorkOrderDetail(workOrder));
									});
								}
								else
								{
									Device.BeginInvokeOnMainThread(async () =>
									{
										await App.PopDetailAsync();
									});
								}
							}, "Finding Work Order...");
						}
						else
						{
							Device.BeginInvokeOnMainThread(async () =>
							{
								await App.PopDetailAsync();
							});
						}
					}
					else
					{
						RequestAlert("Operation End Error", "The operation failed to end. Please try again", "OK", null);
						IsBusy = false;
					}
				});
			}
			catch (Exception ex)
			{
                RequestAlert("Operation Error", "Failed to end the operation\n\n" + ex, "OK", null);		
				IsBusy = false;
			}
			finally
			{
				Timer.Stop();
			}
		}

		/// <summary>
		/// End / Complete multiple operations
		/// </summary>
		/// <param name="submitNC">bool for if NC needs to be posted or not</param>
		public async Task MultiCompleteActivities(bool submitNC, bool fullyComplete)
		{
			try
			{
				IsBusy = true;
				var currentUser = AppContext.Instance.CurrentUserLogin;
				HttpResponse result = null;
				
				await LoadAction(async () =>
				{
					result = await DataService.PostMultipleOperationsActivity(MultiStartList, fullyComplete, "End", currentUser);
				}, "Ending Operations");

				if (result != null && result.HttpCode == "OK")
				{
					Acr.UserDialogs.ToastConfig toast = new ToastConfig("Activities Ended Succesfully");
					toast.BackgroundColor = (Xamarin.Forms.Color)Application.Current.Resources["ObbezoGreen"];
					UserDialogs.Instance.Toast(toast);
					MessagingCenter.Send(Operation.SiOperationID.ToString(), "OperationEnded");
					if (submitNC)
					{
						await GetOperationDetails();
						await App.PushDetailAsync(new Views.Operations.NonConformance(WorkOrder, Operation, NCTypeList));
					}
					else
						await App.PopDetailAsync();
				}
				else
				{
					RequestAlert("Multi Operation Error", "Failed to complete the end operations process", "OK", null);
					IsBusy = false;
				}
			}
			catch (Exception ex)
			{
                RequestAlert("Multi Operation Error", "Failed to complete the end operations process", "OK", null);
				IsBusy = false;
			}
		}

		/// <summary>
		/// Method to get NC Types
		/// </summary>
		/// <returns>The NC type list.</returns>
		public async Task GetNCTypes()
		{
			try
			{
				IsBusy = true;
				var currentUser = AppContext.Instance.CurrentUserLogin;
				
				NCTypeList = new NCAttributeList();
				await LoadAction(async () =>
				{
					NCAttributeList types = await DataService.GetNCTypes(currentUser);
					NCTypeList = types;
					// A non-conformance can be raised when the server offers types, under the list's name.
					NCEnabled = types?.ListValues?.Count > 0;
					NCButtonText = types?.ListName;

				}, "Collecting NC Types...");

				IsBusy = false;
			}
			catch (Exception ex)
			{
				IsBusy = false;
                RequestAlert("Connection Error", "Unable to collect settings. Check connection and try again.", "OK", null);
			}
		}

		/// <summary>
		/// Fills StopReasons for the stop popup, starting from an empty list while the request
		/// runs.
		/// </summary>
		public async Task GetStopReasons()
		{
			try
			{
				IsBusy = true;
				StopReasons = new List<StopReason>();
				await LoadAction(async () =>
				{
					StopReasons = await DataService.GetStopReasons();
				}, "Collecting Stop Reasons...");

				IsBusy = false;
			}
			catch (Exception ex)
			{
				IsBusy = false;
                RequestAlert("Connection Error", "Unable to collect stop reasons. Check connection and try again.", "OK", null);
			}
		}

		/// <summary>
		/// Method to save comment against operation
		/// </summary>
		/// <returns>The comment.</returns>
		public async Task SaveComment()
		{
			try
			{
				IsBusy = true;
				await LoadAction(async () =>
				{
					HttpResponse response = await DataService.UpdateOperationComment(Operation.SiOperationID, Operation.Comment);
					if (response.HttpCode == "OK")
					{
						SaveIconVisible = true;
						UnsaveIconVisible = false;
					}
				}, "Updating Operation Comment...");
			} catch (Exception ex)
			{
				RequestAlert("Connection Error", "Unable to save comment. Check connection and try again.", "OK", null);
			} finally
			{
				IsBusy = false;
			}
		}

		/// <summary>
		/// Adds this operation to the app-wide multi-start lists, kept in both the operation list
		/// and the ID list. Duplicates are found by SiOperationID and rejected with an alert. A new
		/// command is built on each get.
		/// </summary>
		public ICommand AddMultiStartOp
		{
			get
			{
                return new Xamarin.Forms.Command<object>(async (item) =>
                {
                    try
                    {
                        if (App.ExtMultiStartOpIds.Count > 0)
                        {
                            MultiStartPopulated = true;
                            foreach (long i in App.ExtMultiStartOpIds)
                            {
                                if (Operation.SiOperationID == i)
                                {
                                    RequestAlert("Alert", "Operation was already added to the multi start list", "OK", null);
                                    return;
                                }
                            }
                        }
                        else
                            MultiStartPopulated = false;

                        App.ExtMultiStartList.Add(Operation);
                        App.ExtMultiStartOpIds.Add(Operation.SiOperationID);

                        RequestAlert("Success", "Operation was added to the multi start list", "OK", null);
                    }
                    catch (Exception ex)
                    {
                        AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
                    }
                });
            }
		}

		/// <summary>
		/// Opens the multi-start page modally only when at least one operation has been added.
		/// </summary>
		public ICommand GoToMultiStart
		{
			get
			{
                return new Xamarin.Forms.Command<object>(async (item) =>
                {
                    if (App.ExtMultiStartList.Count > 0)
                        await App.PushModalAsync(new MultiStart());
                    else
                        RequestAlert("Alert", "You have not added any operations to the multi start list", "OK", null);
                });
            }
		}
		
		/// <summary>
		/// The start is fired without awaiting; OnStartCommand handles its own exceptions.
		/// </summary>
		public ICommand StartOperationCommand
		{
			get
			{
				return new Command(() =>
				{
					OnStartCommand(false);
				});
			}
		}

		public ICommand StartReworkCommand
		{
			get
			{
				return new Command(() =>
				{
					OnStartCommand(true);
				});
			}
		}

		/// <summary>
		/// A group choice hides the single-machine drop-down and collapses the area to 50; clearing
		/// it shows the drop-down at 100.
		/// </summary>
		public void MachineGroupChecked(bool value)
		{
			UseMachineGroup = value;
			ShowMachineDropDown = !value;
			if (value)
				OperationMachineStackHeight = 50;
			else
				OperationMachineStackHeight = 100;
		}

		/// <summary>
		/// Loads the works order for the current operation when none was supplied, for the status
		/// check in GetOperationDetails. Errors go to the error handler, and the loading flag is
		/// cleared in every case.
		/// </summary>
		public async Task CollectWorksOrderDetails()
		{
			try
			{
				IsLoading = true;
				WorksOrderDetails WorksOrderDetails = new WorksOrderDetails();
				await LoadAction(async () =>
				{
					WorksOrderDetails = await DataService.GetWorksOrderDetails(Operation.SiWorksOrderID.ToString());
				}, "Collect Works Order Details...");
				WorkOrder = WorksOrderDetails.WorkOrder;
			}
			catch (Exception ex)
			{
				AppContainer.Container.Resolve<IErrorHandler>().HandleError(ex);
			}
			finally
			{
				IsLoading = false;
			}
		}
	}
}
