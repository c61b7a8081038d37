using System;
using System.Collections.Generic;
using Obbezo.API.Sage200.WebAPI.Models.TCM;
using Obbezo.Sage200.SFDC.WebAPI.Models.Operations;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Objects;
using Obbezo.Xam.SFDC.ViewModels;
using Syncfusion.ListView.XForms;
using Syncfusion.SfBusyIndicator.XForms;
using Syncfusion.XForms.Buttons;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperationDetail : ViewPage<OperationDetailVM>
    {
        private WorkOrder _workOrder;

        public WorkOrder WorkOrder
        {
            get
            {
                return _workOrder;
            }
            set
            {
                if (Equals(_workOrder, value))
                {
                    return;
                }
                _workOrder = value;
                OnPropertyChanged(nameof(WorkOrder));
            }
        }

        private Operation _operation;

        public Operation Operation
        {
            get
            {
                return _operation;
            }
            set
            {
                if (Equals(_operation, value))
                {
                    return;
                }
                _operation = value;
                OnPropertyChanged(nameof(Operation));
            }
        }

        private bool _disableScan;

        public bool DisableScan
        {
            get
            {
                return _disableScan;
            }
            set
            {
                if (_disableScan == value)
                {
                    return;
                }
                _disableScan = value;
                OnPropertyChanged(nameof(DisableScan));
            }
        }

        /// <summary>
        /// Sets the view model state before GetOperationDetails runs, so the load sees this work
        /// order, operation and list. The comment box is filled from the operation before that
        /// load.
        /// </summary>
        public OperationDetail(OperationDetails operationDetails)
		{
			InitializeComponent();
            // Operation must be set here, because the next lines read ViewModel.Operation.Comment
            // and throw if it is null.
            ViewModel.WorkOrder = operationDetails.WorkOrder;
            ViewModel.Operation = operationDetails.Operation;
            ViewModel.OperationList = operationDetails.OperationList;
            ViewModel.IsVisible = true;
            comment.Text = ViewModel.Operation.Comment;
            ViewModel.GetOperationDetails();
        }

        /// <summary>
        /// Does the same setup as the other constructor, in a different order. Every assignment
        /// still comes before GetOperationDetails.
        /// </summary>
        public OperationDetail(Operation operation, WorkOrder wo, List<Operation> OperationList)
        {
            InitializeComponent();
            ViewModel.Operation = operation;
            ViewModel.IsVisible = true;
            ViewModel.OperationList = OperationList;
            ViewModel.WorkOrder = wo;
            comment.Text = ViewModel.Operation.Comment;
            ViewModel.GetOperationDetails();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The view model is marked visible again on each return to this page, because
            // OnDisappearing clears the flag whenever another page covers it.
            ViewModel.IsVisible = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            ViewModel.IsVisible = false;
        }

        public void EndButton_Clicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            popUpEnd.Show(false);
        }

        private void VerifyEnd_Clicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            popUpEnd.Dismiss();
            popUpQuantity.Show(false);
        }
        private void QtyCompleteButton_Clicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            popUpQuantity.Dismiss();
            popUpReason.Show(false);
        }
        private void Rework_Clicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            popUpEnd.Dismiss();
            popUpConfirm.Show(false);
        }
        private void Remake_Clicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            popUpEnd.Dismiss();
            popUpConfirm.Show(false);
        }
        private void ConfirmNC_Clicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            popUpConfirm.Dismiss();
            // Rework, remake and a chosen non-conformance type all end here. A multi-start session
            // goes down the multi-end path, and a single activity ends with the first flag set and
            // the second cleared.
            if (ViewModel.IsMultiStart)
            {
                ViewModel.VerifyMultiEndActivity(true);
            }
            else
            {
                ViewModel.VerifyEndActivity(true, false);
            }
        }
        private void CompleteButton_Clicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            popUpEnd.Dismiss();
            popUpCompleteConfirm.Show(false);
        }

        /// <summary>
        /// Completion passes the second flag, which the plain end and stop-reason paths never set.
        /// </summary>
        private void ConfirmComplete_Clicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            popUpCompleteConfirm.Dismiss();
            ViewModel.VerifyEndActivity(false, true);
        }

        private void VerifyMultiEnd_Clicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            popUpEnd.Dismiss();
            popUpMultiQuantity.Show(false);
        }
        private void VerifyMultiComplete_Clicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            popUpEnd.Dismiss();
            popUpMultiCompleteConfirm.Show(false);
        }
        /// <summary>
        /// The handler is async void, so an exception thrown by MultiCompleteActivities is not
        /// caught here.
        /// </summary>
        private async void ConfirmMultiComplete_Clicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            popUpMultiCompleteConfirm.Dismiss();
            await ViewModel.MultiCompleteActivities(false, true);
        }
        private void QtyMultiCompleteButton_Clicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            popUpMultiQuantity.Dismiss();
            // Multi-quantity goes straight to ending with the flag cleared and never shows the
            // stop-reason popup. The single path always goes through popUpReason first.
            ViewModel.VerifyMultiEndActivity(false);
        }
        private async void NC_Clicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            // The types are loaded before the popup opens so that the list is filled when it
            // appears. popUpEnd stays open until the load finishes.
            await ViewModel.GetNCTypes();
            popUpEnd.Dismiss();
            popUpNC.Show(false);
        }
        public void NCTypeList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            App.ResetAutoLogout();
            var list = (SfListView)sender;
            var item = (NCAttributeListValue)e.ItemData;
            // The tapped item is kept as the selected value, and ConfirmNC later ends the activity
            // with the non-conformance flag set.
            ViewModel.NCTypeList.SelectedValue = item;
            popUpNC.Dismiss();
            popUpConfirm.Show(false);
        }
        public void StopReasonList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            App.ResetAutoLogout();
            popUpReason.Dismiss();
            ViewModel.VerifyEndActivity(false, false);
        }

        private void ReasonClicked(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            var Button = (SfButton)sender;
            // CommandParameter must be a boxed long. Any other type makes this unboxing cast
            // throw.
            ViewModel.SelectedStopReasonID = (long)Button.CommandParameter;

            popUpReason.Dismiss();
            ViewModel.VerifyEndActivity(false, false);
        }

        private void Notes_TextChanged(object sender, TextChangedEventArgs e)
        {
            App.ResetAutoLogout();
            // The icons only change to the unsaved state here. Nothing in this handler changes
            // them back when the text matches again.
            if (ViewModel.Operation.Comment != comment.Text)
            {
                ViewModel.SaveIconVisible = false;
                ViewModel.UnsaveIconVisible = true;
            }
        }
        private void SaveComment(object sender, EventArgs e)
        {
            App.ResetAutoLogout();
            // When the text is unchanged, nothing is saved and no call is made.
            if (ViewModel.Operation.Comment != comment.Text)
            {
                ViewModel.Operation.Comment = comment.Text;
                ViewModel.SaveComment();
            }
        }
        /// <summary>
        /// This handler and the ones after it do not reset automatic logout, unlike the popup
        /// handlers.
        /// </summary>
        private void MachineGroup_CheckedChanged(object sender, CheckedChangedEventArgs e)
        {
            ViewModel.MachineGroupChecked(e.Value);
        }

        private void AddOperationNote_Clicked(object sender, EventArgs e)
        {
            ViewModel.OperationNoteButtonSelected();
        }

        private void comment_Focused(object sender, FocusEventArgs e)
        {
            // Scan input is turned off while the comment box has focus, so typing in the box is
            // not also taken as a scan.
            DisableScan = true;
        }

        private void comment_Unfocused(object sender, FocusEventArgs e)
        {
            DisableScan = false;
        }
    }
}
