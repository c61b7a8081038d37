using System;
using System.Threading.Tasks;
using Autofac;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Interfaces;

namespace Obbezo.Xam.SM.DeviceFeatures
{
    /// <summary>
    /// The engineer's location logging, switched on by the TrackEngineerLocations setting. The
    /// platform runs the background tracking when it gets "StartTrackingLocation"; a manual update
    /// logs the device's last known location once.
    /// </summary>
    public static class Geolocation
    {
        public static bool ShouldTrack => SMAppContext.Instance.GetSettingValue<bool>(AppSettings.TrackEngineerLocations);

        /// <summary>
        /// Asks the platform to start tracking when the setting allows it.
        /// </summary>
        public static Task StartService()
        {
            if (ShouldTrack)
            {
                FormsToolkit.MessagingService.Current.SendMessage("StartTrackingLocation");
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Logs the last known location now; nothing is logged when tracking is off or the device
        /// knows no location.
        /// </summary>
        public static async Task ManualUpdateLocation()
        {
            if (!ShouldTrack)
                return;

            var location = await Xamarin.Essentials.Geolocation.GetLastKnownLocationAsync();
            if (location == null)
                return;

            var uow = AppContainer.Container.Resolve<IUnitOfWork>();
            await uow.LogLocation(location.Latitude, location.Longitude, DateTime.Now);
        }
    }
}
