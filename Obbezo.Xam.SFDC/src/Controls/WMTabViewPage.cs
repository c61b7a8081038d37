/*
 * Gives the generic tab view page base the shared application Autofac container.
 */
using Autofac;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Interfaces;

namespace Obbezo.Xam.SFDC.Controls
{
    public class WMTabViewPage<T>
        : TabViewPage<T> where T : IViewModel
    {
        /// <summary>
        /// Evaluated anew on each access.
        /// </summary>
        protected override IContainer Container => AppContainer.Container;
    }
}
