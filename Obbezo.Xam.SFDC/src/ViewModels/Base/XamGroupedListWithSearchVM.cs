/*
 * Base for grouped, searchable list view models backed by an async local repository. It holds a
 * data service, exposes app-wide scanner and background-loading state for binding, and plays a
 * sound with alerts.
 */
using Obbezo.Xam.SFDC.ViewModels.Architecture;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Models.Classes;

namespace Obbezo.Xam.SFDC.ViewModels.Base
{
    public abstract class XamGroupedListWithSearchVM<TGroup, T> : BaseGroupedListWithSearchVM<TGroup, T, IAsyncLocalRepository> where TGroup : FilterableObservableCollection<T> where T : ISearchable<T>
    {
        private IWABDataService dataService;
        protected IWABDataService DataService { get => dataService; set => SetProperty(ref dataService, value); }

        public XamGroupedListWithSearchVM(IWABDataService oService, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(repo, errorHandler)
        {
            DataService = oService;

            // Both the attach and detach messages raise the same ScannerAttached notification, so
            // bound views re-read AppState for the current value.
            AddSubscription("ScannerAttached", (_) =>
            {
                OnPropertyChanged("ScannerAttached");
            });

            AddSubscription("ScannerDetached", (_) =>
            {
                OnPropertyChanged("ScannerAttached");
            });
        }

        public bool ScannerAttached => AppState.ScannerAttached;

        public bool IsBackgroundLoading => AppState.IsBackgroundLoading;

        /// <summary>
        /// Maps the sound enum to its file through WMSoundPlayer and hands that to the string-based
        /// RequestAlert overload.
        /// </summary>
        public void RequestAlert(string title, string message, string cancelText, WMSoundPlayer.Sounds sound)
        {
            RequestAlert(title, message, cancelText, WMSoundPlayer.GetSoundFile(sound));
        }
    }
}
