using Obbezo.Xam.SM.DevicesFeatures;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Xamarin.Forms;
using Obbezo.Xam.Common.Models.Classes;

namespace Obbezo.Xam.SM.ViewModels.Base
{
    /// <summary>
    /// For ViewModels managing a grouped, searchable, & filterable list
    /// </summary>
    /// <typeparam name="TGroup">The item type for the group collection</typeparam>
    /// <typeparam name="T">The item type naested in the group</typeparam>
    public abstract class GroupedListWithSearchVM<TGroup, T> :
        BaseGroupedListWithSearchVM<TGroup, T, ILocalRepository> where TGroup : FilterableObservableCollection<T> where T : ISearchable<T>
    {
        /// <summary>
        /// Held only so subclasses can pass the unit of work on; the base class receives just the
        /// repository.
        /// </summary>
        private IUnitOfWork _UoW;
        /// <summary>
        /// Represents the UnitOfWork associated with the ViewModel.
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

        #region Constructors
        /// <summary>
        /// Create a new, empty List based ViewModel, specifying the IUnitOfWork which should be passed back to the view when it is created.
        /// </summary>
        /// <param name="oService"></param>
        /// <param name="repo"></param>
        /// <param name="errorHandler"></param>
        public GroupedListWithSearchVM(IUnitOfWork oService, ILocalRepository repo, IErrorHandler errorHandler) : base(repo, errorHandler)
        {
            // Assigned through the property so the change notification fires like any other
            // update.
            UoW = oService;
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Uses a platform-appropriate sound file to insert a request for an alert into the DataModel
        /// </summary>
        /// <param name="title">Alert Title</param>
        /// <param name="message">Alert Message Content</param>
        /// <param name="cancelText">Cancel Button Text</param>
        /// <param name="sound">Sound to play with alert</param>

        public void RequestAlert(string title, string message, string cancelText, SMSoundPlayer.Sounds sound = SMSoundPlayer.Sounds.None)
        {
            // Converts the sound enum to a platform sound file and hands it to the base overload
            // that takes a file.
            RequestAlert(title, message, cancelText, SMSoundPlayer.GetSoundFile(sound));
        }
        #endregion

    }
}
