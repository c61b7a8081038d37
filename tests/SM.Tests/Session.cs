using System;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using Autofac;
using Obbezo.Xam.SM;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Coordinators;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using WebApi;
using Forms = ConsolePlatform.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SM.Tests
{
    /// <summary>
    /// One run of the SM app as a user starts it: the server stand-in (when wanted) and the app on
    /// the console platform with a new data folder, driven by console commands.
    /// </summary>
    public sealed class Session : IDisposable
    {
        public RunningServer Server { get; }
        public App App { get; private set; }
        public string DataFolder { get; }

        private Session(RunningServer server)
        {
            Server = server;
            DataFolder = Path.Combine(Path.GetTempPath(), "sm-tests-" + Guid.NewGuid().ToString("N"));
            Restart();
        }

        /// <summary>Starts the app on the session's data folder: first, and again as a user does after quitting it.</summary>
        public string Restart()
        {
            // The app keeps its context, and two coordinators the repository they first get, for the
            // life of the process, as a phone does; each run starts from a new data folder, so they
            // are let go and pointed at the new app's repository.
            typeof(SMAppContext).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            App = Obbezo.Xam.SM.Host.Program.Start(DataFolder);
            typeof(AppointmentCoordinator).GetField("LocalRepo", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Repo);
            typeof(EquipmentCoordinator).GetProperty("LocalRepo", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Repo);
            return Screen;
        }

        public static Session Start(bool withServer = true) =>
            new Session(withServer ? WebApiServer.StartAsync().GetAwaiter().GetResult() : null);

        public ILocalRepository Repo => AppContainer.Container.Resolve<ILocalRepository>();

        public SmCompanyData ServerData => Server.Store.Sm.Company(1);

        public string Do(string command) => Forms.Do(App, command);

        public string Screen => Forms.Show(App);

        /// <summary>The screen (the one given, else the next ones) once it shows the text, or after the seconds given.</summary>
        public string Until(string text, string screen = null, int seconds = 10)
        {
            screen = screen ?? Screen;
            for (var end = DateTime.UtcNow.AddSeconds(seconds); !screen.Contains(text) && DateTime.UtcNow < end; )
                screen = Screen;
            return screen;
        }

        /// <summary>Checks the typed server URL (the button beside it) and returns the screen listing the companies.</summary>
        public string CheckUrl(string url = null)
        {
            Do("type \"Web URL\" " + (url ?? Server.ApiUrl));
            return Do("tap (icon)");
        }

        /// <summary>Logs in from the login page as a user types it; the password's Done key logs in.</summary>
        public string LogIn(string username = "alice", string password = "alice123", string company = "Obbezo Demo Ltd")
        {
            CheckUrl();
            Do("type Company " + company);
            Do("type \"User Name\" " + username);
            return Do("type Password " + password);
        }

        /// <summary>Runs work of the app's own on its UI thread, as a page would, and waits for it.</summary>
        public void Run(Func<IUnitOfWork, Task> work) =>
            Forms.Invoke(() => work(AppContainer.Container.Resolve<IUnitOfWork>())).GetAwaiter().GetResult();

        public void Dispose()
        {
            // Dialogs belong to the one console platform of the process: none is left for the next test.
            while (ConsolePlatform.Dialogs.Top != null)
                ConsolePlatform.Dialogs.Answer(ConsolePlatform.Dialogs.Top.Buttons.Count > 0 ? ConsolePlatform.Dialogs.Top.Buttons[^1] : "");
            Screen.ToString();
            Server?.DisposeAsync().AsTask().GetAwaiter().GetResult();
            try { Directory.Delete(DataFolder, true); } catch (IOException) { }
        }
    }
}
