/*
 * Creates a master-detail page for an ad hoc case. The menu page drives the view model, which
 * receives NavigateAsync as its callback for swapping the detail page. Navigation first hides the
 * menu and, on Android, waits briefly before building and installing the new detail page.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Autofac;
using Obbezo.Xam.SM.ViewModels;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;

namespace Obbezo.Xam.SM.Views
{
	public class AdHocCaseMasterPage : MasterDetailPage
	{
		AdHocCaseMasterVM ViewModel;
		public static bool IsUWPDesktop { get; set; }

		public static async Task<AdHocCaseMasterPage> Create(CaseAppointment app)
		{
			var page = new AdHocCaseMasterPage();
			page.ViewModel = AppContainer.Container.Resolve<AdHocCaseMasterVM.Factory>().Invoke(app, page.NavigateAsync);
			page.Master = new AdHocCaseMenuPage(page.ViewModel, page);
			page.Detail = await page.ViewModel.GetPage(MenuType.AdHocBasicEntry);
			return page;
		}

		/// <summary>
		/// Private so that instances come only from Create, which sets the view model, menu and
		/// first detail page.
		/// </summary>
		private AdHocCaseMasterPage()
		{
		}

		async Task NavigateAsync(MenuType page, Func<MenuType, Task<Page>> getPageMethod)
		{
			if (Detail != null)
			{
				// On tablets, the menu stays open unless IsUWPDesktop is set.
				if (IsUWPDesktop || Device.Idiom != TargetIdiom.Tablet)
				{
					IsPresented = false;
				}
				if (Device.OS == TargetPlatform.Android)
				{
					await Task.Delay(300);
				}
			}
			var newPage = await getPageMethod(page);
			// A null result from getPageMethod leaves the current detail page in place.
			if (newPage != null)
			{
				if ((Detail != null) && (Device.OS == TargetPlatform.WinPhone))
				{
					await Detail.Navigation.PopToRootAsync();
				}
				Detail = newPage;
			}
		}
	}
}
