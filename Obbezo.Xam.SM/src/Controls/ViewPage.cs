using Autofac;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Controls
{
    /// <summary>
    /// Page whose view model of type T comes from the shared AppContainer and becomes its
    /// BindingContext before the derived constructor runs.
    /// </summary>
    public class ViewPage<T> : ContentPage where T : IViewModel
    {
        private readonly T _viewModel;

        public T ViewModel
        {
            get { return _viewModel; }
        }

        public ViewPage()
        {
            using (AppContainer.Container.BeginLifetimeScope())
            {
                _viewModel = AppContainer.Container.Resolve<T>();
            }
            BindingContext = _viewModel;
        }
    }
}
