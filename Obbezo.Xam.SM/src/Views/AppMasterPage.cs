/*
 * A master-detail shell that keeps a menu page as master and swaps the detail area between
 * navigation pages picked by menu type. The constructor sets a view model holding the title,
 * subtitle and icon, builds the menu page with a reference back to this shell, then navigates to
 * the requested page. NavigateAsync closes the menu where needed, builds and caches one navigation
 * page per menu type, and makes it the Detail. Any exception during navigation goes to the app
 * context's error handler.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MvvmHelpers;
using Xamarin.Forms;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Controls;

namespace Obbezo.Xam.SM.Views
{
	public class AppMasterPage : MasterDetailPage
	{
		public static Boolean IsUWPDesktop { get; set; }

		Dictionary<Obbezo.Xam.SM.Models.Objects.Infrastructure.MenuType, NavigationPage> pages = new Dictionary<Obbezo.Xam.SM.Models.Objects.Infrastructure.MenuType, NavigationPage>();
		/// <summary>
		/// The setter raises a change only when a different dictionary is assigned; NavigateAsync
		/// adds entries in place, so adding pages raises no notification.
		/// </summary>
		private Dictionary<Obbezo.Xam.SM.Models.Objects.Infrastructure.MenuType, NavigationPage> Pages 
		{
			get { return pages; }
			set
			{
				if (object.Equals(pages, value))
                {
                    return;
                }

				pages = value;
				OnPropertyChanged(nameof(Pages));
			}
		}

        /// <summary>
        /// With no argument, the shell opens on Appointments.
        /// </summary>
        public AppMasterPage() : this(Obbezo.Xam.SM.Models.Objects.Infrastructure.MenuType.Appointments) { }

		public AppMasterPage(Obbezo.Xam.SM.Models.Objects.Infrastructure.MenuType showPage)
		{
			BindingContext = new BaseViewModel
			{
				Title = "Service Manager",
				Subtitle = "Obbezo",
				Icon = "slideout.png"
			};
			
            Master = new MainMenuPage(this);
			// This call is not awaited, but Detail is still null here, so no await is reached and
			// Detail is set before the constructor returns.
			NavigateAsync(showPage);
		}

		public async Task NavigateAsync(Obbezo.Xam.SM.Models.Objects.Infrastructure.MenuType id)
		{
            try
            {
                if (Detail != null)
                {
                    // The menu stays open only on tablets that are not UWP desktop.
                    if (IsUWPDesktop || (Device.Idiom != TargetIdiom.Tablet)) { IsPresented = false; }
                    // On Android, this waits 300 ms after closing the menu before the detail is
                    // swapped.
                    if (Device.OS == TargetPlatform.Android) { await Task.Delay(300); }
                }

                // Each id gets its page built once and reused.
                if (!Pages.ContainsKey(id))
                {

                    switch (id)
                    {
                        case Obbezo.Xam.SM.Models.Objects.Infrastructure.MenuType.Appointments:
                            Pages.Add(id, new SMNavigationPage(new AppointmentsPage()));
                            break;
                        case Obbezo.Xam.SM.Models.Objects.Infrastructure.MenuType.Stock:
                            Pages.Add(id, new SMNavigationPage(new StockListPage())); 
                            break;
                        case Obbezo.Xam.SM.Models.Objects.Infrastructure.MenuType.Receive:
                            Pages.Add(id, new SMNavigationPage(new StockTransfersPage())); 
                            break;
                        case Obbezo.Xam.SM.Models.Objects.Infrastructure.MenuType.Sync:
                            Pages.Add(id, new SMNavigationPage(new SyncPage()));
                            break;
                        default:
                            // The catch below hands this to HandleError, so Detail keeps its
                            // current page.
                            throw new Exception("No page with name " + id.ToString());
                    }
                }

                if (Pages.ContainsKey(id))
                {
                    var newPage = Pages[id] as Page;

                    if (newPage == null)
                        return;

                    if (Detail != null)
                    {

                        // On WinPhone, the outgoing page's stack is popped to its root before it
                        // is replaced.
                        if (Device.OS == TargetPlatform.WinPhone)
                        { await Detail.Navigation.PopToRootAsync(); }

                    }

                    Detail = newPage;
                }
            }
            catch(Exception ex) { SMAppContext.Instance.HandleError(ex); }
		}
	}
}
