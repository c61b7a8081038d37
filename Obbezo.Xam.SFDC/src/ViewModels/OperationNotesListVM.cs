using System.Collections.Generic;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Context;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.ViewModels.Base;
using Obbezo.Xam.SFDC.Views;

namespace Obbezo.Xam.SFDC.ViewModels
{
    /// <summary>
    /// View model for <see cref="OperationNotesList"/>
    /// </summary>
    public class OperationNotesListVM : XamNavigationViewModel
    {
        private Operation _Operation;
        /// <summary>
        /// Operation which notes items belong to
        /// </summary>
        public Operation Operation { get { return _Operation; } set { if (object.Equals(_Operation, value)) { return; } _Operation = value; OnPropertyChanged(); } }

        private List<OperationNote> _operationnotes;
        /// <summary>
        /// List of Operation Notes for operation
        /// </summary>
        public List<OperationNote> OperationNotes { get { return _operationnotes; } set { if (object.Equals(OperationNotes, value)) { return; } _operationnotes = value; OnPropertyChanged(); } }

        /// <summary>
        /// Notes can be added unless the server setting "DisableOperationNotes" is on
        /// </summary>
        public bool AddOperationNotes => !Xamarin.Essentials.Preferences.Get("DisableOperationNotes", false);

        /// <summary>
        /// View model for <see cref="Views.OperationNotesList"/>
        /// </summary>
        /// <param name="ds">Api Data service</param>
        /// <param name="repo">Local app databse</param>
        /// <param name="errorHandler">App error handler</param>
        public OperationNotesListVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(ds, repo, errorHandler) { }
        
        /// <summary>
        /// Handles when operation note item is tapped run process
        /// </summary>
        /// <param name="operationNote">Note item selected</param>
        public async void OperationNoteSelected(OperationNote operationNote)
        {
            // false opens an existing note for viewing; AddOperationNote passes true for a new
            // one.
            await PushAsync(new OperationNoteDetail(operationNote, Operation, false));
        }

        /// <summary>
        /// Event handler run when add note FAB is clicked
        /// </summary>
        internal async void AddOperationNote()
        {
            var note = new OperationNote();
            // Throws if no user is logged in, since CurrentUserLogin is read without a check.
            note.CreatedBy = AppContext.Instance.CurrentUserLogin.Username;
            // Stored as a current-culture string; the detail screen parses it back with
            // DateTime.Parse when saving, so both sides must use the same culture.
            note.CreatedDateStr = System.DateTime.Now.ToString();
            note.Title = "New Operation Note";
            // Throws if Operation has not been set on this view model before the add button is
            // used.
            note.OperationID = Operation.SiOperationID;
            await PushAsync(new OperationNoteDetail(note, Operation, true));
        }
    }
}
