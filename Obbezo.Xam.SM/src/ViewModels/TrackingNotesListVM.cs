/*
 * Lists every note of the case behind an appointment and offers actions on them. The constructor
 * takes the case from the appointment, reloads the list on a "TrackingNoteAdded" message, and
 * opens a note page for the tapped item. The action command asks a blocking question through the
 * messaging service. "Mark all as read" updates each tracking note and the case flag in the local
 * repository, then signals a menu refresh and reloads. "Add new" opens an empty note page. Loading
 * fills in the case's tracking notes on demand and shows the case's other notes before them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FormsToolkit;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.ViewModels.Base;
using Obbezo.Xam.SM.Views;
using Xamarin.Forms;
using ICommand = System.Windows.Input.ICommand;

namespace Obbezo.Xam.SM.ViewModels
{
    public class TrackingNotesListVM : ListVM<INote>
    {
        WorkAppointment _appointment;
        CaseModel _case;
        ICommand _ItemSelectedCommand;
        const string MARK_READ = "Mark all as read";
        const string ADD_NEW = "Add new";
        const string CANCEL = "Cancel";

		public WorkAppointment Appointment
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

        public CaseModel Case
        {
            get { return _case; }
            set
            {
                if (Equals(_case, value))
                {
                    return;
                }
                _case = value;
                // HasUnread is computed from Case, so changing the case must re-announce it.
                OnPropertyChanged("HasUnread");
                OnPropertyChanged("Case");
            }
        }
        public bool HasUnread => hasUnread();

        bool hasUnread()
        {
            // Gives false when the tracking notes are not loaded yet, rather than treating them as
            // unread.
            return Case.TrackingNotes != null && Case.TrackingNotes.Any(c => !c.Read);
        }

        public override string LoadingMessage => "Loading Notes";

        public override ICommand ItemSelectedCommand => _ItemSelectedCommand;

        public TrackingNotesListVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler, WorkAppointment app) : base(uow, repo, errorHandler)
        {
            Appointment = app;
            // The appointment must be a CaseAppointment, since the case is read through that cast.
            Case = ((CaseAppointment)app).Case;
            AddSubscription("TrackingNoteAdded", async nothing =>
            {
                // Forces a reload so a note submitted elsewhere shows up in this list.
                await LoadData(true);
            });
            _ItemSelectedCommand = new Command<INote>(async item =>
            {
                await PushAsync(new TrackingNotePage(item, Case, Appointment));
            });
        }

        public ICommand ChooseActionCommand =>
            new Command(() => MessagingService.Current.SendMessage("DisplayBlockingQuestion", new MessagingServiceChoice
               {
                   Items = new[] { MARK_READ, ADD_NEW },
                   Cancel = CANCEL,
                   Title = "Action",
                   OnCompleted = async (result) =>
                   {
                       // The result is compared with the same constants used as menu items; Cancel
                       // or any other value matches no case and does nothing.
                       switch (result)
                       {
                           case MARK_READ:
                               foreach (var note in Case.TrackingNotes)
                               {
                                   note.Read = true;
                                   LocalRepo.Update(note, true);
                               }
                               
                                // The case is written only when its flag actually changes.
                                if(!Case.CaseNotesRead)
                                {
                                    Case.CaseNotesRead = true;
                                    LocalRepo.Update(Case, false);
                                }
                                OnPropertyChanged("HasUnread");
                                // Lets other listeners, such as the case menu, recompute their
                                // unread state.
                                MessagingCenter.Instance.Send(new object(), "RefreshCaseMenu");
                               
                                await LoadData(true);
                               break;
                           case ADD_NEW:
                               // The command is checked before it runs, so it is skipped if it
                               // cannot execute.
                               if (NewTrackingNoteCOmmand.CanExecute(null))
                               {
                                   NewTrackingNoteCOmmand.Execute(null);
                               }
                               break;
                       }
                   }
               }));

        /// <summary>
        /// A null note makes the page start a new note for this case and appointment.
        /// </summary>
        public ICommand NewTrackingNoteCOmmand =>
            new Command(async () => await PushAsync(new TrackingNotePage(null, Case, Appointment)));


		protected override Task<IEnumerable<INote>> LoadDataInternal()
        {
            // Children are loaded from the local repository only when the tracking notes have not
            // been loaded yet.
            if (Case.TrackingNotes == null)
                LocalRepo.PopulateChildren(Case);
            // The case's AllNotes come first in their stored order, then the tracking notes sorted
            // by Time, all exposed as INote.
            return Task.FromResult(Case.AllNotes.Cast<INote>().Concat(Case.TrackingNotes.OrderBy(c => c.Time)));
        }
        public delegate TrackingNotesListVM Factory(WorkAppointment app);
    }
}
