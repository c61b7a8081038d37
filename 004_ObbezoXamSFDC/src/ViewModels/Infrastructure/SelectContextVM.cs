using Plugin.Media.Abstractions;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.ViewModels.Base;
using Obbezo.Xam.SFDC.Views;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.ViewModels.Infrastructure
{
    /// <summary>
    /// Lists the saved logins from the local store and lets the user delete one or add a new
    /// connection.
    /// </summary>
    public class SelectContextVM : XamListVM<UserLogin>
    {
        public SelectContextVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(ds, repo, errorHandler)
        {

        }

        public override string LoadingMessage
        {
            get
            {
                return "Loading User Logins";
            }
        }

        protected override async Task<IEnumerable<UserLogin>> LoadDataInternal()
        {
            return await LocalRepo.QueryList<UserLogin>();
        }

        public ICommand DeleteContextCommand
        {
            get
            {
                return new Command(async (item) => {
                    var UserLogin = item as UserLogin;
                    // The item is cast with "as", so a parameter of the wrong type passes null to
                    // the delete.
                    await LocalRepo.DeleteByID<UserLogin>(UserLogin);
                    await LoadData(false);
                });
            }
        }

        public ICommand AddContextCommand
        {
            get
            {
                return new Command(async () => {
                    await base.PushAsync(new ConnectToAPIPage());
                });
            }
        }
    }
}
