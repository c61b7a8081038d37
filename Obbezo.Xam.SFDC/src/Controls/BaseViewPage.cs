/*
 * Pages resolve a T view model from an Autofac container that the subclass supplies, then bind to
 * it.
 */
using Autofac;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Controls
{
    public abstract class BaseViewPage<T> : ContentPage where T : IViewModel
    {
        protected abstract IContainer Container { get; }

        private readonly T _viewModel;

        public T ViewModel
        {
            get { return _viewModel; }
        }

        public BaseViewPage()
        {
            // Runs in the base constructor, before subclass constructors, so Container must not
            // rely on state they set.
            using (Container.BeginLifetimeScope())
            {
                _viewModel = Container.Resolve<T>();
            }
            BindingContext = _viewModel;
        }
    }
}
