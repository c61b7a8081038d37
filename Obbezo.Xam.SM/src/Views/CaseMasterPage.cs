/*
 * Shows one case appointment as a master-detail screen, with a menu page as master and a detail
 * page chosen by menu type. Create wires a container-resolved view model to this page's
 * NavigateAsync, so menu choices swap the detail page. The constructor subscribes to the app's
 * back-button override event, and Dispose unsubscribes it.
 */
using FormsToolkit;
using Acr.UserDialogs;
using Autofac;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.ViewModels;
using Obbezo.Xam.SM.ViewModels.Base;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Views
{
    public class CaseMasterPage : MasterDetailPage, IDisposable
    {
        private CaseMasterVM ViewModel;

        public static bool IsUWPDesktop { get; set; } = false;

        /// <summary>
        /// Use this rather than the constructor alone, which leaves ViewModel, Master and Detail
        /// unset.
        /// </summary>
        public static async Task<CaseMasterPage> Create(CaseAppointment app, MenuType page = MenuType.Overview)
        {
            var masterPage = new CaseMasterPage();
            if (Device.RuntimePlatform == Device.iOS)
            {
                masterPage.IsGestureEnabled = false;
            }
            // The factory gets the appointment and NavigateAsync as the callback the view model
            // uses to change pages.
            masterPage.ViewModel = AppContainer.Container.Resolve<CaseMasterVM.Factory>()(app, masterPage.NavigateAsync);
            masterPage.Master = new CaseMenuPage(masterPage.ViewModel);
            masterPage.Detail = await masterPage.ViewModel.GetPage(page);
            return masterPage;
        }

        public CaseMasterPage()
        {
            ((App)Application.Current).BackButtonOverride += CaseMenuPage_BackButtonCancel;
        }

        /// <summary>
        /// Phones and UWP desktop close the menu first, but tablets leave it open. Android then
        /// waits 300 ms before building the page. If getPageMethod returns null, the current detail
        /// page stays.
        /// </summary>
        private async Task NavigateAsync(MenuType page, Func<MenuType, Task<Page>> getPageMethod)
        {
            if ((IsUWPDesktop || Device.Idiom != TargetIdiom.Tablet) && Detail != null) //tablets act funny closing menu
            {
                IsPresented = false;
            }
            if (Detail != null && Device.OS == TargetPlatform.Android)
            {
                await Task.Delay(300);
            }
            var newPage = await getPageMethod(page);
            if (newPage != null)
            {
                if (Detail != null && Device.OS == TargetPlatform.WinPhone)
                {
                    // The old detail's stack is unwound before it is replaced.
                    await Detail.Navigation.PopToRootAsync();
                }
                Detail = newPage;
            }
        }

        private void CaseMenuPage_BackButtonCancel(object sender, App.BackButtonOverrideArgs e)
        {
            // Any exception is swallowed and leaves e unchanged, so the back press is not
            // overridden.
            try
            {
                //only want to override on the main page
                if (this.Detail.Navigation.ModalStack.Count == 0 && this.Detail.Navigation.NavigationStack.Count == 1)
                {
                    e.Override = true;
                    // The action only posts a question. "Yes" replaces the main page with the
                    // appointments page, and "No" does nothing.
                    e.OverrideAction = async () =>
                    {
                        MessagingService.Current.SendMessage("DisplayQuestion", new MessagingServiceQuestion { Title = "Confirm", Question = "Are you sure you want to exit the appointment? Unsaved changes will be lost.", Positive = "Yes", Negative = "No", OnCompleted = (result) => { if (result) { App.SetMainPage(new AppMasterPage(MenuType.Appointments)); } } });
                    };
                }
            }
            catch
            {
                //most likely no elements left in list, ignore
            }
        }

        /// <summary>
        /// Until this runs, the app's event keeps a reference to this page and its handler keeps
        /// running.
        /// </summary>
        public void Dispose()
        {
            ((App)Application.Current).BackButtonOverride -= CaseMenuPage_BackButtonCancel;
        }
    }
}
