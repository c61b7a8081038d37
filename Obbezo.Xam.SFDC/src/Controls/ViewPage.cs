/*
 * Gives the generic base view page the application-wide Autofac container.
 */
using Autofac;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Interfaces;

namespace Obbezo.Xam.SFDC.Controls
{
    public class ViewPage<T> : BaseViewPage<T> where T : IViewModel
    {
        /// <summary>
        /// Read from AppContainer on every access.
        /// </summary>
        protected override IContainer Container => AppContainer.Container;
    }
}
