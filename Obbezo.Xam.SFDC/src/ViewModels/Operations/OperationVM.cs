/*
 * View model for one operation's page, exposing only a display title built from the Operation
 * field.
 */
using Xamarin.Forms;
using Obbezo.Xam.SFDC.Models.Context;
using Obbezo.Xam.SFDC.Models.WorksOrders;
using Obbezo.Xam.SFDC.Views;
using Plugin.Media.Abstractions;
using Obbezo.Xam.SFDC.ViewModels.Base;
using System.Runtime.Serialization.Json;
using ZXing.Mobile;
using Xamarin.Essentials;
using Obbezo.Xam.SFDC.Views.WorksOrder;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Interfaces;

namespace Obbezo.Xam.SFDC.ViewModels.Operations
{
    public class OperationVM : XamNavigationViewModel
    {
        #region Constructors
        public OperationVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(ds, repo, errorHandler)
        {
        }

        /// <summary>
        /// A plain public field, so setting it raises no property change notification.
        /// </summary>
        public Obbezo.Xam.SFDC.Models.Operation Operation;
        #endregion



        #region  Properties
        /// <summary>
        /// Falls back to "Operation" while no operation is set. Because the field does not notify,
        /// bound views refresh this only when they re-read it.
        /// </summary>
        public string OperationTitle
        {
            get
            {
                if (Operation != null)
                    return "Operation " + Operation.Name;
                else
                    return "Operation";
            }
        }

        #endregion
    }
}
