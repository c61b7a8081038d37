// The start program of SFDC on the console platform: does what a phone head does — the platform
// services SFDC gets from DependencyService, the scanner and NFC reads — then loads the app and
// runs the console.
// Usage: dotnet run --project hosts/SFDC [-- DATA_FOLDER]   (or OBBEZO_DATA; default ./data/SFDC)
using System;
using System.IO;
using Xamarin.Forms;
using ConsoleForms = ConsolePlatform.Forms;

namespace Obbezo.Xam.SFDC.Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var data = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("OBBEZO_DATA") ?? Path.Combine("data", "SFDC");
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
            DependencyService.RegisterSingleton<Models.Interfaces.ISQLite>(new SQLiteDatabase(Path.Combine(dataFolder, "SFDC.db3")));
            DependencyService.RegisterSingleton<Models.Interfaces.IDeviceInfo>(new DeviceId(dataFolder));
            DependencyService.RegisterSingleton<Dependency.IVersionNo>(new VersionNo());
            DependencyService.RegisterSingleton<Dependency.IAudio>(new Speaker());
            DependencyService.RegisterSingleton<Classses.IBluetoothHandler>(new NoBluetooth(dataFolder));
            if (!ConsoleForms.Commands.Contains(Readers.Take))
                ConsoleForms.Commands.Add(Readers.Take);

            // The serial popup is the app asking the user: the work that awaits its answer is not
            // waited for before the screen is shown.
            if (!ConsoleForms.WaitingForUser.Contains(SerialPopupOpen))
                ConsoleForms.WaitingForUser.Add(SerialPopupOpen);

            var app = ConsoleForms.Invoke(() => new App());
            ConsoleForms.LoadApplication(app);
            return app;
        }

        private static bool SerialPopupOpen() => App.CurrentPage is Views.Stock.SerialRequiredPopup;
    }
}
