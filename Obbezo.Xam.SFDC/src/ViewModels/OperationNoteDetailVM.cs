using System;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Context;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Web;
using Acr.UserDialogs;
using Obbezo.Xam.SFDC.ViewModels.Base;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.ViewModels
{
    /// <summary>
    /// View Model for <see cref="Views.OperationNoteDetail"/>
    /// </summary>
    public class OperationNoteDetailVM : XamNavigationViewModel
    {
        private OperationNote _OperationNote;
        /// <summary>
        /// Operation note being viewed or created
        /// </summary>
        public OperationNote OperationNote { get { return _OperationNote; } set { if (object.Equals(_OperationNote, value)) { return; } _OperationNote = value; OnPropertyChanged(); } }

        private Operation _Operation;
        /// <summary>
        /// Operation on which operation note is based
        /// </summary>
        public Operation Operation { get { return _Operation; } set { if (object.Equals(_Operation, value)) { return; } _Operation = value; OnPropertyChanged(); } }

        private bool _saveEnabled;
        /// <summary>
        /// Sets whether save button is enabled
        /// </summary>
        public bool SaveButtonEnabled { get { return _saveEnabled; } set { if (_saveEnabled == value) { return; } _saveEnabled = value; OnPropertyChanged(); } }

        private bool _readOnly;
        /// <summary>
        /// Sets whether view model is read only.
        /// </summary>
        public bool ReadOnly { get { return _readOnly; } set { if (_readOnly == value) { return; } _readOnly = value; OnPropertyChanged(); } }

        /// <summary>
        /// View model for <see cref="Views.OperationNoteDetail"/> view
        /// </summary>
        /// <param name="oService">Int service class</param>
        /// <param name="repo">App Database</param>
        /// <param name="errorHandler">App Errorhandler</param>
        public OperationNoteDetailVM(IWABDataService oService, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(oService, repo, errorHandler) { }

        /// <summary>
        /// Used to save newly created operation note
        /// </summary>
        public async void SaveOperationNote()
        {
            // Stays null if LoadAction does not run the delegate or the post returns nothing; then
            // no toast is shown and the page stays open.
            HttpResponse result = null;
            try
            {
                // CreatedDateStr is parsed with the current culture; a string that does not parse
                // throws here and ends in the failure alert before anything is sent.
                OperationNote.CreatedDate = DateTime.Parse(this.OperationNote.CreatedDateStr);

                await LoadAction(async () =>
                {
                    result = await DataService.PostOperationNote(OperationNote);

                }, "Saving Operation Note");

                if (result != null)
                {
                    // Only the exact code "OK" counts as saved; any other code leaves the page
                    // open with no message.
                    if (result.HttpCode == "OK")
                    {
                        //Success
                        ToastConfig c = new ToastConfig("Operation Note Saved Successfully");
                        // The resource is a Xamarin.Forms Color and must be cast to it before the
                        // explicit conversion to System.Drawing.Color that ToastConfig takes.
                        c.BackgroundColor = (System.Drawing.Color)(Color)Application.Current.Resources["ObbezoGreen"];
                        UserDialogs.Instance.Toast(c);

                        // The note is added to the operation's local list only after the service
                        // accepts it, so a failed save never shows up there.
                        Operation.OperationNotes.Add(OperationNote);
                        await PopAsync();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from parsing, posting, the toast or navigation ends here; async
                // void means callers cannot catch it themselves.
                RequestAlert("Save Operation Note", "Failed to save operation note:\n" + ex.Message, "OK");
            }
        }
    }
}
