/*
 * Ties BaseViewPage to the shared AppContainer.Container by returning it as the page's Container,
 * for any view model T.
 */
using Autofac;
using Xamarin.Forms;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models;

namespace Obbezo.Xam.SFDC.Controls
{
    public class XamContentPage<T> : BaseViewPage<T> where T : IViewModel
    {
        protected override IContainer Container => AppContainer.Container;
    }
}
