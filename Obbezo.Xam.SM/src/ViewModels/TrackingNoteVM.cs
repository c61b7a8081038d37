/*
 * Backs the page that shows one tracking note for a case, or creates a new one when no note is
 * given. The constructor copies the note's edit flag, text and stored status into bindable
 * properties. Picking a status pushes a list page whose callback writes back into
 * CaseTrackingStatus. Submitting stamps the note with the last known device location, copies the
 * edited values onto the note, and hands it to the unit of work. When that call completes, the
 * note is added to its case's list and the page is popped.
 */
using System;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Case;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.ViewModels.Base;
using Obbezo.Xam.SM.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using ICommand = System.Windows.Input.ICommand;

namespace Obbezo.Xam.SM.ViewModels
{
    public class TrackingNoteVM : NavigationVM
    {
        INote _trackingNote;
        bool _canEdit;
        string _text;
        CaseTrackingStatus _caseTrackingStatus;

        public INote TrackingNote
        {
            get { return _trackingNote; }
            set
            {
                if (Equals(_trackingNote, value))
                {
                    return;
                }
                _trackingNote = value;
                OnPropertyChanged("TrackingNote");
            }
        }
        public bool CanEdit
        {
            get { return _canEdit; }
            set
            {
                if (_canEdit == value)
                {
                    return;
                }
                _canEdit = value;
                // The status-picker command's can-execute reads CanEdit, and its getter builds a
                // new command each time, so raising this makes bindings fetch a command with the
                // current state.
                OnPropertyChanged("CaseTrackingStatusPressed");
                OnPropertyChanged("CanEdit");
            }
        }
        public string Text
        {
            get { return _text; }
            set
            {
                if (string.Equals(_text, value, StringComparison.Ordinal))
                {
                    return;
                }
                _text = value;
                OnPropertyChanged("Text");
            }
        }
        public CaseTrackingStatus CaseTrackingStatus
        {
            get { return _caseTrackingStatus; }
            set
            {
                if (Equals(_caseTrackingStatus, value))
                {
                    return;
                }
                _caseTrackingStatus = value;
                // CaseTrackingStatusName is derived from this property, so it must be re-announced
                // with it.
                OnPropertyChanged("CaseTrackingStatusName");
                OnPropertyChanged("CaseTrackingStatus");
            }
        }
        /// <summary>
        /// Shows "N/A" whenever no status is set, including when the constructor's lookup finds no
        /// match.
        /// </summary>
        public string CaseTrackingStatusName => 
            CaseTrackingStatus?.Name ?? "N/A";

        WorkAppointment _appointment;
        WorkAppointment Appointment
        {
            get { return _appointment; }
            set
            {
                if (Equals(_appointment, value))
                {
                    return;
                }
                _appointment = value;
                OnPropertyChanged("Appointment");
            }
        }

        public TrackingNoteVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler, INote note, CaseModel myCase, WorkAppointment app):base(uow, repo, errorHandler)
        {
            bool isNew = false;
            if (note == null)
            {
                isNew = true;
                // A new note starts editable and already read, so it never counts as unread in the
                // case's note list.
                note = new TrackingNote { CanEdit = true, SiSMCaseID = myCase.SiSMCaseId, Case = myCase, Read = true };
            }

            // Notes from the server open read-only; a note created on the device can be edited and
            // submitted.
            CanEdit = note.CanEdit;
            Text = note.Note;
            // A note being edited keeps the status it was given.
            var statusID = (note as TrackingNote)?.StatusID ?? 0;
            // statusID is 0 when the note is not a TrackingNote or has no status; if no status
            // matches, the result is null and the name reads "N/A".
            CaseTrackingStatus = LocalRepo.SingleOrDefault<CaseTrackingStatus>(c => c.CaseTrackingStatusID == statusID, false);
            Appointment = app;

            TrackingNote = note;

            SubmitCommand = new RelayCommand(SubmitTrackingNote, CanSubmit, this);
        }

        /// <summary>
        /// Each access returns a new command, and it can execute only while CanEdit is true.
        /// </summary>
        public ICommand CaseTrackingStatusPressed => new RelayCommand(() => {
            var csl = new CaseTrackingStatusList(CaseTrackingStatusSelected);

            PushAsync(csl);
        }, () => CanEdit, null);

        /// <summary>
        /// Callback handed to the status list page, so a chosen status lands in the bindable
        /// property.
        /// </summary>
        void CaseTrackingStatusSelected(CaseTrackingStatus status)
        {
            CaseTrackingStatus = status;
        }

        ICommand _submitCommand;
        public ICommand SubmitCommand
        {
            get { return _submitCommand; }
            set
            {
                if (Equals(_submitCommand, value))
                {
                    return;
                }
                _submitCommand = value;
                OnPropertyChanged("SubmitCommand");
            }
        }

        /// <summary>
        /// Only a concrete TrackingNote is submitted; any other INote makes this a no-op. A failed
        /// location lookup does not stop the submit.
        /// </summary>
        public async void SubmitTrackingNote(object nothing)
        {

            if(TrackingNote is TrackingNote note)
            {
                try
                {
                    // Returns null when no location is cached, and then the coordinates are left
                    // as they were.
                    var location = await Geolocation.GetLastKnownLocationAsync();
                    if(location != null)
                    {
                        note.Longtitude = location.Longitude;
                        note.Latitude = location.Latitude;
                    }
                }
                catch (Exception)
                {
                    // Location unavailable; the note keeps its previous coordinates.
                }

				await LoadAction(async () => {
					// With no status chosen, the note stores "N/A" as its status and a null status
					// ID.
					note.Status = CaseTrackingStatusName;
					note.StatusID = CaseTrackingStatus?.CaseTrackingStatusID;
					note.Note = Text;
					// Appointment must be a CaseAppointment here for the cast to succeed.
					note.ObbezoAppointmentID = ((CaseAppointment)Appointment).ObbezoAppointmentID;

					await UoW.SubmitTrackingNote(note, async () =>
					{  
                        // Runs after the submit completes; the Contains check stops an
                        // already-listed note from being added to the case a second time.
                        if(!note.Case.TrackingNotes.Contains(note))
                        {
                            note.Case.TrackingNotes.Add(note);
                        }
						await PopAsync();
					});
				}, "Submitting Tracking Note", null);

            }
        }

        public ICommand BackCommand =>
            new Command(async () => await PopAsync());

        /// <summary>
        /// Submit needs an editable note and non-empty text; for example, Text of "" or null gives
        /// false.
        /// </summary>
        bool CanSubmit(object item)
        {
            return CanEdit && !string.IsNullOrEmpty(Text);
        }

        /// <summary>
        /// A null note passed to the factory makes the view model create a new note for the case.
        /// </summary>
        public delegate TrackingNoteVM Factory(INote note, CaseModel myCase, WorkAppointment app);
    }
}
