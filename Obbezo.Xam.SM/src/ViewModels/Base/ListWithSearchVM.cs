/*
 * Searchable list view model over a local repository that also keeps a unit of work, assigned in
 * the constructor, and offers an alert overload taking a sound enum.
 */
using FormsToolkit;
using Obbezo.Xam.SM.DevicesFeatures;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.ViewModels.Base
{
    public abstract class ListWithSearchVM<T> : BaseListWithSearchVM<T, ILocalRepository> where T : ISearchable<T>
    {
        private Models.Interfaces.IUnitOfWork unitOfWork;

        /// <summary>
        /// Equal values return early, so property-changed is raised only on a real change.
        /// </summary>
        protected Models.Interfaces.IUnitOfWork UoW { get => unitOfWork; set { if (Equals(unitOfWork, value)) return; unitOfWork = value; OnPropertyChanged(nameof(UoW)); } }

        public ListWithSearchVM(Models.Interfaces.IUnitOfWork oService, ILocalRepository repo, IErrorHandler errorHandler) : base(repo, errorHandler)
        {
            UoW = oService;
        }
        /// <summary>
        /// Resolves the sound to its file through SMSoundPlayer.GetSoundFile, then forwards to the
        /// overload that takes that file.
        /// </summary>
        public void RequestAlert(string title, string message, string cancelText = "OK", SMSoundPlayer.Sounds sound = SMSoundPlayer.Sounds.None)
        {
            RequestAlert(title, message, cancelText, SMSoundPlayer.GetSoundFile(sound));
        }
    }
}
