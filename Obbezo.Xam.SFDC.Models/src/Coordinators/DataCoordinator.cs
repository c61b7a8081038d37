/*
 * Base class for coordinators: it keeps the remote data service and the local repository in
 * protected fields that subclasses use to fetch and store data.
 */
using Obbezo.Xam.SFDC.Models.Interfaces;

namespace Obbezo.Xam.SFDC.Models.Coordinators
{
    public class DataCoordinator
    {
        protected IWABDataService DataService;
        protected IAsyncLocalRepository LocalRepo;

        public DataCoordinator(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler)
        {
            this.DataService = ds;
            this.LocalRepo = repo;
        }
    }
}
