/*
 * Minimal view model for the holiday page; it passes its services to the navigation base and
 * exposes one public EnableHoliday field that starts true.
 */
using Obbezo.Xam.SFDC.ViewModels.Base;

namespace Obbezo.Xam.SFDC.ViewModels.Holiday
{
    /// <summary>
    /// Holiday view model.
    /// </summary>
    public class HolidayVM : XamNavigationViewModel
    {
        /// <summary>
        /// Enables the holiday.
        /// </summary>
        public bool EnableHoliday = true;
            
        public HolidayVM(Models.Interfaces.IWABDataService ds, Models.Interfaces.IAsyncLocalRepository repo, Models.Interfaces.IErrorHandler errorHandler) : base(ds, repo, errorHandler)
        {
        }
    }
}
