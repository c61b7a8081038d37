/*
 * Shows a case appointment's contact details and, when the view model reports an address, looks up
 * its position off the UI thread and adds a map centred on it. The constructor resolves the view
 * model through the container factory and binds it; OnAppearing then runs SetupMap, which sets
 * ValidAddress and builds the map on the main thread. Errors at each stage go to the app context's
 * error handler.
 */
using Autofac;
using Obbezo.Xam.SM.Models;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.ViewModels;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.Models.Context;

namespace Obbezo.Xam.SM.Views
{
    public partial class CaseContactPage : SMContentPage
    {
        public CaseContactVM ViewModel;
        public CaseContactPage(CaseAppointment app)
        {
            try
            {
                // The factory delegate takes the appointment; if resolution throws,
                // InitializeComponent and binding are skipped.
                ViewModel = AppContainer.Container.Resolve<CaseContactVM.Factory>()(app);
                InitializeComponent();
                BindingContext = ViewModel;
            }
            catch (System.Exception ex)
            {
                SMAppContext.Instance.HandleError(ex);
            }
        }

        /// <summary>
        /// Being async void, any exception must be caught here; each appearance runs SetupMap again
        /// and can add another map.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                await SetupMap();
            }
            catch (System.Exception ex)
            {
                SMAppContext.Instance.HandleError(ex);
            }
        }

        private async Task<bool> SetupMap()
        {
            if (ViewModel.HasAddress)
            {
                Pin pin = null;

                await Task.Run(async () =>
                {
                    Position position = new Position();
                    try
                    {
                        position = await ViewModel.GetPosition();
                    }
                    catch
                    {
                        // A failed lookup leaves pin null, so ValidAddress becomes false instead
                        // of the error surfacing.
                        return;
                    }

                    // A 0,0 result is treated as no location found.
                    if (position.Latitude == 0 && position.Longitude == 0)
                        return;

                    pin = new Pin
                    {
                        Type = PinType.Place,
                        Position = position,
                        Label = ViewModel.Appointment.CompanyName,
                        Address = ViewModel.Case.LocationPostCode
                    };
                });

                ViewModel.ValidAddress = (pin != null);

                if (pin != null)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        try
                        {
                            var map = new Map(MapSpan.FromCenterAndRadius(pin.Position, Distance.FromMiles(10)));

                            map.Pins.Add(pin);

                            // Proportional bounds 0,0,1,1 with AbsoluteLayoutFlags.All make the
                            // map fill mapLayout.
                            mapLayout.Children.Add(map, new Rectangle(0, 0, 1, 1), AbsoluteLayoutFlags.All);
                        }
                        catch (System.Exception ex)
                        {
                            SMAppContext.Instance.HandleError(ex);
                        }
                    });
                }
                // True means an address existed, not that a pin was placed.
                return (true);
            }
            return (false);
        }        
    }
}    
