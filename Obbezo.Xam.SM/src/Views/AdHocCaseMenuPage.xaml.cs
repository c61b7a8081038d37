/*
 * Sets up the ad-hoc case menu page, binds it to the given view model and starts loading data in
 * the background. While alive, it subscribes to the app's back-button override event. At the root
 * of the detail navigation, back becomes a confirmation prompt. Dispose detaches that handler;
 * otherwise it stays subscribed to the app.
 */
using System;
using System.Threading.Tasks;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.ViewModels;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Views
{
	public partial class AdHocCaseMenuPage : SMContentPage, IDisposable
	{
		AdHocCaseMasterVM ViewModel;
		AdHocCaseMasterPage Root;

		public AdHocCaseMenuPage(AdHocCaseMasterVM viewModel,AdHocCaseMasterPage root)
		{
			Root = root;
			Title = "Ad-Hoc Case";
			(Xamarin.Forms.Application.Current as App).BackButtonOverride += CaseMenuPage_BackButtonCancel;
			InitializeComponent();
			BindingContext = ViewModel = viewModel;
			Task.Run(async () => await ViewModel.LoadData(true));
		}

		public void Dispose()
		{
			(Xamarin.Forms.Application.Current as App).BackButtonOverride -= CaseMenuPage_BackButtonCancel;
		}

		void CaseMenuPage_BackButtonCancel(object sender, App.BackButtonOverrideArgs e)
		{
			// Only intercept when no modal is open and the detail navigation is at its first page,
			// so deeper pages keep normal back navigation.
			if (Root.Detail.Navigation.ModalStack.Count == 0 && Root.Detail.Navigation.NavigationStack.Count == 1)
			{
				e.Override = true;
				e.OverrideAction = async () =>
				{
					FormsToolkit.MessagingService.Current.SendMessage("DisplayQuestion", new FormsToolkit.MessagingServiceQuestion()
					{
						Title = "Confirm",
						Question = "Are you sure you want to exit the appointment? Unsaved changes will be lost.",
						Positive = "Yes",
						Negative = "No",
						OnCompleted = (result) =>
						{
							// Answering "No" leaves the page open.
							if (result)
							{
								// Replacing the whole main page drops this case and its unsaved
								// state.
								App.SetMainPage(new AppMasterPage(MenuType.Appointments));
							}
						},
					});
				};
			}
		}
	}
}
