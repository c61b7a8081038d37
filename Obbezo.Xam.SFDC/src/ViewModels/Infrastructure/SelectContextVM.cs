/*
 * Lists the user logins saved in the local repository and lets the user pick, delete or add one.
 * Picking makes the login's company and URL current in the app context and preferences and then
 * opens the PIN page. Deleting removes the row and reloads the list. Adding pushes the page for
 * connecting to a new web API.
 */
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
using Xamarin.Essentials;
using AppContext = Obbezo.Xam.SFDC.Models.Context.AppContext;

namespace Obbezo.Xam.SFDC.ViewModels.Infrastructure
{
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
            // Every saved UserLogin row is listed, in the order the repository returns them.
            return await LocalRepo.QueryList<UserLogin>();
        }

        /// <summary>
        /// The chosen saved login's company and web API URL become the current ones, as when a
        /// connection is set up, and sign-in goes on at the PIN page.
        /// </summary>
        public override ICommand ItemSelectedCommand
        {
            get
            {
                return new Command<UserLogin>(async (login) =>
                {
                    // The app context takes the company as text, while preferences keep it as an
                    // int under CompanyID, which is the key the PIN page checks before allowing
                    // login.
                    await AppContext.Instance.SetCurrentCompanyID(login.CompanyID.ToString());
                    await AppContext.Instance.SetCurrentWebAPIURL(login.WebAPIURL);
                    Preferences.Set("CompanyID", login.CompanyID);

                    await App.PushPinPage();
                });
            }
        }

        public ICommand DeleteContextCommand
        {
            get
            {
                return new Command(async (item) => {
                    var UserLogin = item as UserLogin;
                    // The reload after the delete keeps the shown list in step with the
                    // repository.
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
