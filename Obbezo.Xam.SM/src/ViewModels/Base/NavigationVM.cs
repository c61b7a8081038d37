using Obbezo.Xam.SM.DevicesFeatures;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Interfaces;

namespace Obbezo.Xam.SM.ViewModels.Base
{
    /// <summary>
    /// ViewModel for pages without lists.
    /// </summary>
    public class NavigationVM : BaseNavigationViewModel<ILocalRepository>
    {
        /// <summary>
        /// Kept here because the navigation base takes only the repository and error handler.
        /// </summary>
        private IUnitOfWork _UoW;
        protected IUnitOfWork UoW
        {
            get { return _UoW; }
            set
            {
                if (Equals(_UoW, value))
                {
                    return;
                }

                _UoW = value;
                OnPropertyChanged("UoW");
            }
        }

        public NavigationVM(IUnitOfWork oService, ILocalRepository repo, IErrorHandler errorHandler)
            : base(repo, errorHandler)
        {
            UoW = oService;
        }

        #region Helper Methods
        /// <summary>
        /// Uses a platform-appropriate sound file to insert a request for an alert into the DataModel
        /// </summary>
        /// <param name="title">Alert Title</param>
        /// <param name="message">Alert Message Content</param>
        /// <param name="cancelText">Cancel Button Text</param>
        /// <param name="sound">Sound to play with alert</param>
        public void RequestAlert(string title, string message, string cancelText, SMSoundPlayer.Sounds sound)
        {
            // Maps the sound enum to its platform file before handing off to the base alert
            // request.
            RequestAlert(title, message, cancelText, SMSoundPlayer.GetSoundFile(sound));
        }
        #endregion
    }
}
