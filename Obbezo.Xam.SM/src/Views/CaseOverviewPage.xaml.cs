/*
 * Builds the page for one appointment: resolves a view model from the container's factory, makes
 * it the binding context, then starts loading data in the background.
 */
using Obbezo.Xam.SM.Models.Objects;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obbezo.Xam.SM.ViewModels;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Tools;
using System;
using System.Threading.Tasks;
using Obbezo.Xam.SM.Behaviours;
using Autofac;

namespace Obbezo.Xam.SM.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CaseOverviewPage : SMContentPage
    {
        public CaseOverviewVM ViewModel;
        public CaseOverviewPage(CaseAppointment app)
        {
            InitializeComponent();
            // The factory takes the appointment, so each page gets its own view model, already
            // bound before loading begins.
            BindingContext = ViewModel = AppContainer.Container.Resolve<CaseOverviewVM.Factory>().Invoke(app);
            // Not awaited, so the constructor returns before loading finishes.
            Task.Run(async () => 
            {
                await ViewModel.LoadData(true);
            });
        }
    }
}
