/*
 * Pick-list view model for case tracking statuses; the base search-list class loads items through
 * LoadDataInternal, which reads them from the local repository. Choosing an item or clearing the
 * selection both pop the page first, then hand the item, or null, to the callback given at
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Case;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.ViewModels.Base;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.ViewModels
{
    public class CaseTrackingStatusListVM : ListWithSearchVM<CaseTrackingStatus>
    {
        public override string LoadingMessage => "Loading Tracking Statuses";

        /// <summary>
        /// A new command is built on every read of this property; the page is popped before the
        /// callback runs.
        /// </summary>
        public override ICommand ItemSelectedCommand => new Command<CaseTrackingStatus>(async (item) =>
        {
            await PopAsync();
            SelectedAction?.Invoke(item);
        });

        /// <summary>
        ///     The action to fire when an item is selected.
        /// </summary>
        Action<CaseTrackingStatus> SelectedAction
        {
            get => selectedAction;

            set
            {
                // Delegate equality compares target and method, so assigning the same callback
                // raises no change notification.
                if (Equals(selectedAction, value))
                    return;

                selectedAction = value;
                OnPropertyChanged();
            }
        }
        Action<CaseTrackingStatus> selectedAction;

        public ICommand ClearSelectionCommand => new Command(async () =>
        {
            await PopAsync();
            // Null tells the callback that the choice was cleared rather than made.
            SelectedAction?.Invoke(null);
        });




        public CaseTrackingStatusListVM(
            IUnitOfWork uow,
            ILocalRepository repo,
            IErrorHandler errorHandler,
            Action<CaseTrackingStatus> selectedAction) : base(uow, repo, errorHandler)
        {
            SelectedAction = selectedAction;
        }

        /// <summary>
        /// The query runs synchronously; Task.FromResult only wraps its finished result.
        /// </summary>
        protected override Task<IEnumerable<CaseTrackingStatus>> LoadDataInternal()
            => Task.FromResult<IEnumerable<CaseTrackingStatus>>(LocalRepo.QueryList<CaseTrackingStatus>());

        /// <summary>
        /// Takes only the callback, so whatever supplies this delegate must provide the other
        /// constructor arguments.
        /// </summary>
        public delegate CaseTrackingStatusListVM Factory(Action<CaseTrackingStatus> selectedAction);
    }
}
