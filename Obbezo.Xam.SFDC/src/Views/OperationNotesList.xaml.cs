/*
 * Page that lists the notes of one operation and forwards user actions to its view model. The
 * constructor fills the page's own list and empty-state flag from the operation and hands the
 * operation to the view model, which the appearing handler reads again to reload its list. Tapping
 * a note's frame passes that note, taken from the frame's binding context, to the view model. Any
 * exception in the tap, add and back handlers goes to the error handler resolved from the app
 * container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OperationNotesList : ViewPage<ViewModels.OperationNotesListVM>
    {
        List<OperationNote> operationNotes;
        public List<OperationNote> OperationNotes
        {
            get
            {
                return operationNotes;
            }
            set
            {
                // Object.Equals on two lists compares references, so assigning the same list
                // instance again raises no change notice.
                if (Equals(OperationNotes, value)) return;
                operationNotes = value;
                OnPropertyChanged(nameof(OperationNotes));
            }
        }

        bool noActiveOpNotes;
        public bool NoActiveOpNotes
        {
            get
            {
                return noActiveOpNotes;
            }
            set
            {
                if (noActiveOpNotes == value) return;
                noActiveOpNotes = value;
                OnPropertyChanged(nameof(NoActiveOpNotes));
            }
        }

        public OperationNotesList(Operation operation)
        {
            InitializeComponent();
            // Any() needs a non-null note list on a non-null operation; an empty list sets the
            // flag to true.
            NoActiveOpNotes = !operation.OperationNotes.Any();
            OperationNotes = operation.OperationNotes;
            ViewModel.Operation = operation;
        }

        void FrameSelected(object sender, EventArgs e)
        {
            try
            {
                var frame = (Frame)sender;
                // The frame's binding context must be an OperationNote; otherwise the cast throws
                // and the error handler gets the exception.
                var on = (OperationNote)frame.BindingContext;
                ViewModel.OperationNoteSelected(on);
            }
            catch (Exception e2)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(e2, "", false);
            }
        }

        void AddOperationNote_Clicked(object sender, EventArgs e)
        {
            try
            {
                ViewModel.AddOperationNote();
            }
            catch (Exception e2)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(e2, "", false);
            }
        }

        protected override async void OnAppearing()
        {
            // Setting a fresh empty list first makes the next assignment differ from the stored
            // value, even when the operation's list is the instance already held.
            ViewModel.OperationNotes = new List<Models.OperationNote>();
            ViewModel.OperationNotes = ViewModel.Operation.OperationNotes;
            base.OnAppearing();
        }


        void Back_Clicked(object sender, EventArgs e)
        {
            try
            {
                Navigation.PopAsync();
            }
            catch (Exception e2)
            {
                AppContainer.Container.Resolve<IErrorHandler>().HandleError(e2, "", false);
            }
        }
    }
}
