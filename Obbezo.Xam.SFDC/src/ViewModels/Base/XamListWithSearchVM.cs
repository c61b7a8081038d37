/*
 * Gives the searchable list view model the same data service, scanner tracking and sound-alert
 * overload as the non-search list base, over the local repository. Its item type must be
 * searchable, as the search base requires.
 */
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.ViewModels.Architecture;

namespace Obbezo.Xam.SFDC.ViewModels.Base
{

    public abstract class XamListWithSearchVM<T> : BaseListWithSearchVM<T, IAsyncLocalRepository> where T: ISearchable<T>
    {
        protected IWABDataService DataService
        {
            get => mDataService;
            set
            {
                if (Equals(mDataService, value))
                    return;
                mDataService = value; 
                OnPropertyChanged();
            }
        }

        public XamListWithSearchVM(IWABDataService oService, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(repo, errorHandler)
        {
            DataService = oService;

            // Attach and detach both re-raise ScannerAttached; IsBackgroundLoading gets no
            // notification here.
            AddSubscription("ScannerAttached", OnScannerStateChanged);
            AddSubscription("ScannerDetached", OnScannerStateChanged);
        }

        void OnScannerStateChanged(object sender)=>OnPropertyChanged(nameof(ScannerAttached));

        public bool ScannerAttached => AppState.ScannerAttached;
        public bool IsBackgroundLoading => AppState.IsBackgroundLoading;

        /// <summary>
        /// Converts the sound enum to a file with WMSoundPlayer and forwards to the overload taking
        /// that file.
        /// </summary>
        public void RequestAlert(string title, string message, string cancelText, WMSoundPlayer.Sounds sound)
        {
            RequestAlert(title, message, cancelText, WMSoundPlayer.GetSoundFile(sound));
        }

        private IWABDataService mDataService;

    }
}
