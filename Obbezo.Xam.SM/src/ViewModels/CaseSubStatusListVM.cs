/*
 * Shows the locally stored case sub-statuses as a searchable list and hands the user's choice back
 * through a callback given at construction. Picking an item and clearing the choice both pop this
 * page first and then call that callback, with the item or with null.
 */
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.ViewModels
{
   public class CaseSubStatusListVM : ListWithSearchVM<CaseSubStatus>
    {
        public delegate CaseSubStatusListVM Factory(Action<CaseSubStatus> selectedAction);

        #region Props
        public override string LoadingMessage { get { return "Loading Tracking Statuses"; } }

        public override ICommand ItemSelectedCommand
        {
            // The page is popped before the callback runs, so the callback acts after navigating
            // back; a null callback is skipped.
            get { return new Command<CaseSubStatus>(async (item) => 
            {
                await PopAsync();
                SelectedAction?.Invoke(item);
            }); }
        }

        private Action<CaseSubStatus> _selectedAction;
        private Action<CaseSubStatus> SelectedAction
        {
            get { return _selectedAction; }
            set
            {
                if (Equals(_selectedAction, value)) return;
                _selectedAction = value;
                OnPropertyChanged();
            }
        }

        public ICommand ClearSelectionCommand
        {
            get { return new Command(async () =>
            {
                await PopAsync();
                // Passing null tells the caller that the selection was cleared rather than
                // changed.
                SelectedAction?.Invoke(null);
            }); }
        }
        #endregion
        
        public CaseSubStatusListVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler,  Action<CaseSubStatus> selectedAction ) : base(uow, repo, errorHandler)
        {
            SelectedAction = selectedAction;
        }

        protected override Task<IEnumerable<CaseSubStatus>> LoadDataInternal()
        {
            // Returns every sub-status in the local store, unfiltered; the cast is needed so
            // Task.FromResult produces the IEnumerable type the override requires.
            return Task.FromResult((IEnumerable<CaseSubStatus>)LocalRepo.QueryList<CaseSubStatus>());
        }
    }
}
