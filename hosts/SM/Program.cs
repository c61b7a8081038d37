// The start program of SM on the console platform: does what the Android head's MainActivity
// does — the plugins' set-up, the platform services a head supplies, the location tracking
// subscription — and gives the map's geocoder the positions in DATA/positions.txt, then loads the
// app and runs the console.
// Usage: dotnet run --project hosts/SM [-- DATA_FOLDER]   (or OBBEZO_DATA; default ./data/SM)
using System;
using System.IO;
using Xamarin.Forms;
using Obbezo.Xam.SM;
using ConsoleForms = ConsolePlatform.Forms;

namespace Obbezo.Xam.SM.Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var data = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("OBBEZO_DATA") ?? Path.Combine("data", "SM");
            var app = Start(data);
            ConsoleForms.Run(app, Console.In, Console.Out);
        }

        /// <summary>Sets up the platform with its data in the folder given and loads the app; a test drives what it returns.</summary>
        public static App Start(string dataFolder)
        {
            dataFolder = Path.GetFullPath(dataFolder);
            Directory.CreateDirectory(dataFolder);
            Environment.SetEnvironmentVariable("OBBEZO_DATA", dataFolder);

            ConsoleForms.Init();
            DependencyService.RegisterSingleton<Models.Dependency.ISQLite>(new SQLiteDatabase(Path.Combine(dataFolder, "SM.db3")));
            DependencyService.RegisterSingleton<Models.Dependency.IDeviceInfo>(new DeviceId(dataFolder));
            DependencyService.RegisterSingleton<Dependency.IVersionNo>(new VersionNo());
            Xamarin.Forms.Maps.Geocoder.PositionsForAddress = new Positions(dataFolder).For;

            // The phone's tracking service logs each position it gets; this console has one, the
            // position OBBEZO_LOCATION gives, logged once when tracking starts.
            FormsToolkit.MessagingService.Current.Unsubscribe("StartTrackingLocation");
            FormsToolkit.MessagingService.Current.Subscribe("StartTrackingLocation", async service =>
            {
                if (!DeviceFeatures.Geolocation.ShouldTrack) return;
                ConsolePlatform.Dialogs.Notice("location tracking: this console has no GPS; positions come from OBBEZO_LOCATION");
                await DeviceFeatures.Geolocation.ManualUpdateLocation();
            });

            var app = ConsoleForms.Invoke(() => new App());
            ConsoleForms.LoadApplication(app);
            Microsoft.AppCenter.AppCenter.Start("APPCENTER_APP_SECRET", typeof(Microsoft.AppCenter.Analytics.Analytics), typeof(Microsoft.AppCenter.Crashes.Crashes), typeof(Microsoft.AppCenter.Distribute.Distribute));
            // Sends null when no user is logged in.
            ConsoleForms.Invoke(() =>
            {
                FormsToolkit.MessagingService.Current.SendMessage<string>("UserChanged", Models.Context.SMAppContext.Instance.CurrentUserLogin?.Username);
                return true;
            });
            return app;
        }
    }
}
