/*
 * Calendar page that takes its view model from the Autofac container and uses it as the binding
 * context. Schedule events are forwarded to it: inline appointment taps go to a command, and
 * changes to the visible dates start a load.
 */
using System.Threading.Tasks;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.ViewModels;
using Syncfusion.SfSchedule.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Linq;
using Autofac;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.Behaviours;

namespace Obbezo.Xam.SM.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SfCalendarPage : ContentPage
    {
        SfCalendarVM ViewModel;
        public SfCalendarPage()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the schedule control subscribed
            // below.
            BindingContext = ViewModel = AppContainer.Container.Resolve<SfCalendarVM>();
            schedule.VisibleDatesChangedEvent += Schedule_VisibleDatesChangedEvent;
        }
        public void MonthInlineAppointmentTapped(object sender, Syncfusion.SfSchedule.XForms.MonthInlineAppointmentTappedEventArgs e)
        {
            // The event args are passed unchanged as the command parameter.
            ViewModel.MonthInlineAppointmentTappedCommand.Execute(e);
        }

        private void Schedule_VisibleDatesChangedEvent(object sender, Syncfusion.SfSchedule.XForms.VisibleDatesChangedEventArgs e)
        {
            // Loads the range from the first to the last visible date on a thread-pool task that
            // is not awaited.
            Task.Run(() => ViewModel.LoadData(e.visibleDates.First(), e.visibleDates.Last()));
        }
    }
}
