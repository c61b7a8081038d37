/*
 * Tabbed page that resolves its view model of type T from the container a subclass supplies and
 * makes it the page's BindingContext.
 */
using Autofac;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Controls
{
    public abstract class TabViewPage<T> : TabbedPage where T : IViewModel
    {
        readonly T _viewModel;

        /// <summary>
        /// Read in the base constructor, so an override can't rely on fields set in the subclass
        /// constructor.
        /// </summary>
        protected abstract IContainer Container { get; }

        public T ViewModel
        {
            get => _viewModel;
        }

        public TabViewPage()
        {
            using (var scope = Container.BeginLifetimeScope())
            {
                _viewModel = Container.Resolve<T>();
            }

            BindingContext = _viewModel;
        }
    }
}
