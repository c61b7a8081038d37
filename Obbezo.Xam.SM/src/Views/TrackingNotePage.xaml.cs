/*
 * Builds a page for one note by resolving a TrackingNoteVM factory from the Autofac container and
 * calling it with the note, case and appointment.
 */
using Autofac;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TrackingNotePage : Controls.SMContentPage
    {
        TrackingNoteVM ViewModel;
        public TrackingNotePage(INote note,
            CaseModel myCase, WorkAppointment app)
        {
            InitializeComponent();
            // The field and the page's BindingContext both hold this same view model instance.
            BindingContext = ViewModel =
            AppContainer.Container.Resolve<TrackingNoteVM.Factory>()(
                note, myCase, app);
        }
    }
}
