/*
 * Lists the tracking notes of an appointment, with a view model made by the container's factory.
 */
using System;
using Autofac;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.ViewModels;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrackingNotesListPage : SMContentPage
    {
        TrackingNotesListVM ViewModel;

        public TrackingNotesListPage(CaseAppointment app)
        {
            InitializeComponent();
            // The as cast gives null when the appointment is not a WorkAppointment, and the view
            // model then receives null.
            BindingContext = ViewModel = AppContainer.Container.Resolve<TrackingNotesListVM.Factory>()(app as WorkAppointment);
        }

        /// <summary>
        /// Reloads on every appearance, so a note added or edited on the note page shows on return.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                await ViewModel.LoadData(true);
            }
            catch (Exception ex)
            {
                // A load failure goes to the app's error handler instead of leaving the async void
                // override, whose caller cannot await or catch it.
                SMAppContext.Instance.HandleError(ex);
            }
        }
    }
}
