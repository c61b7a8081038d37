/*
 * Navigation view model with no behaviour of its own beyond what its base builds from the data
 * service, the local repository and the error handler.
 */
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.ViewModels.Base;
using Obbezo.Xam.SFDC.ViewModels.Infrastructure;

namespace Obbezo.Xam.SFDC.ViewModels.Infrastructure
{
    public class BookQuantityModalVM : XamNavigationViewModel
    {
        public BookQuantityModalVM(IWABDataService oService, IAsyncLocalRepository repo, IErrorHandler errorHandler)
            : base(oService, repo, errorHandler)
        {
        }
    }
}
