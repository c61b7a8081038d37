/*
 * Home screen view model that sets its title and reads the app version once from a
 * DependencyService platform service, exposing it as a bindable property.
 */
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.ViewModels.Base;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.ViewModels
{
    public class HomeViewModel : NavigationVM,
        Models.Objects.Interfaces.IViewModel
    {
        public HomeViewModel(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler) 
            : base(uow, repo, errorHandler)
        {
            this.Title = "Home";

            // Get returns null if no implementation is registered, so the next line would throw.
            var vNo = Xamarin.Forms.DependencyService.Get<Dependency.IVersionNo>();
            this.VersionNo = vNo.Version;
        }
        /// <summary>
        /// Answers IViewModel.Title only through an interface reference, by forwarding to the base
        /// Title.
        /// </summary>
        string Obbezo.Xam.SM.Models.Objects.Interfaces.IViewModel.Title 
            => base.Title;

        private string _versionNo;
        public string VersionNo
        {
            get => _versionNo;
            set
            {
                // Ordinal equality skips redundant change notifications when the same version
                // string is assigned again.
                if (string.Equals(_versionNo, value, System.StringComparison.Ordinal))
                    return;
                _versionNo = value;
                OnPropertyChanged(nameof(VersionNo));
            }
        }
    }
}
