/*
 * Concrete navigation view model over the local repository, carrying the data service,
 * scanner-state notifications and sound-alert overload that the list bases also add.
 */
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.ViewModels.Architecture;

namespace Obbezo.Xam.SFDC.ViewModels.Base
{
    public class XamNavigationViewModel : BaseNavigationViewModel<IAsyncLocalRepository>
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

        public XamNavigationViewModel(IWABDataService oService, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(repo, errorHandler)
        {
            DataService = oService;
            // The repository is also assigned to LocalRepo here, which the list bases do not do.
            LocalRepo = repo;

            // Attach and detach messages both re-raise ScannerAttached, which is read from the
            // shared AppState.
            AddSubscription("ScannerAttached", OnScannerStateChanged);
            AddSubscription("ScannerDetached", OnScannerStateChanged);
        }

        void OnScannerStateChanged(object sender)=>OnPropertyChanged(nameof(ScannerAttached));

        public bool ScannerAttached => AppState.ScannerAttached;
        public bool IsBackgroundLoading => AppState.IsBackgroundLoading;

        /// <summary>
        /// Maps the sound enum to a file through WMSoundPlayer and forwards to the file-based
        /// overload.
        /// </summary>
        public void RequestAlert(string title, string message, string cancelText, WMSoundPlayer.Sounds sound)
        {
           
            RequestAlert(title, message, cancelText, WMSoundPlayer.GetSoundFile(sound));
        }

        private IWABDataService mDataService;

    }
}
