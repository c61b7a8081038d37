using Obbezo.Xam.SM.DevicesFeatures;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Interfaces;

namespace Obbezo.Xam.SM.ViewModels.Base
{
    public abstract class ListVM<T> : BaseListVM<T, ILocalRepository>
    {
        /// <summary>
        /// Kept here because the generic base list view model takes only the repository and error
        /// handler.
        /// </summary>
        private IUnitOfWork _UoW;
        /// <summary>
        /// Represents the UnitOfWork in context for the ViewModel.
        /// </summary>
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

        public ListVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler) : base(repo, errorHandler)
        {
            UoW = uow;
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
            // Same sound-to-file conversion as in the other base view models, so alerts sound
            // alike across page types.
            RequestAlert(title, message, cancelText, SMSoundPlayer.GetSoundFile(sound));
        }
        #endregion
    }
}
