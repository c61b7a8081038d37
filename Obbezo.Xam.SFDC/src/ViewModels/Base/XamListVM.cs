/*
 * Specialises the list view model for the local repository, keeping a data service and tracking
 * whether a scanner is attached. Scanner attach and detach messages re-raise ScannerAttached,
 * whose value comes from the shared AppState.
 */
using Autofac;
using FormsToolkit;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.ViewModels.Architecture;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.ViewModels.Base
{
    public abstract class XamListVM<T> : BaseListVM<T, IAsyncLocalRepository>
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

        public XamListVM(IWABDataService oService, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(repo, errorHandler)
        {
            DataService = oService;

            AddSubscription("ScannerAttached", OnScannerStateChanged);
            AddSubscription("ScannerDetached", OnScannerStateChanged);
        }

        /// <summary>
        /// Both messages share this handler, since the property reads AppState and needs only a
        /// change notification.
        /// </summary>
        void OnScannerStateChanged(object sender)=>OnPropertyChanged(nameof(ScannerAttached));

        public bool ScannerAttached => AppState.ScannerAttached;
        public bool IsBackgroundLoading => AppState.IsBackgroundLoading;

        /// <summary>
        /// Maps the sound enum to its file with WMSoundPlayer and forwards to the overload that
        /// takes a sound file.
        /// </summary>
        public void RequestAlert(string title, string message, string cancelText, WMSoundPlayer.Sounds sound)
        {
            RequestAlert(title, message, cancelText, WMSoundPlayer.GetSoundFile(sound));
        }

        private IWABDataService mDataService;

    }
}
