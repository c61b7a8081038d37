using System;
using System.IO;
using System.Reflection;
using Obbezo.Xam.SFDC;
using WebApi;
using Forms = ConsolePlatform.Forms;
using AppContext = Obbezo.Xam.SFDC.Models.Context.AppContext;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace SFDC.Tests
{
    /// <summary>
    /// One run of the app as a user starts it: the server stand-in (when wanted) and the app on the
    /// console platform with a new data folder, driven by console commands.
    /// </summary>
    public sealed class Session : IDisposable
    {
        public RunningServer Server { get; }
        public App App { get; }
        public string DataFolder { get; }

        private Session(RunningServer server)
        {
            Server = server;
            DataFolder = Path.Combine(Path.GetTempPath(), "sfdc-tests-" + Guid.NewGuid().ToString("N"));
            // The app keeps its context (and the database it reads) for the life of the process,
            // as a phone does; each test starts from a new data folder, so the context is let go.
            typeof(AppContext).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            App = Obbezo.Xam.SFDC.Host.Program.Start(DataFolder);
        }

        public static Session Start(bool withServer = true) =>
            new Session(withServer ? WebApiServer.StartAsync().GetAwaiter().GetResult() : null);

        public string Do(string command) => Forms.Do(App, command);

        public string Screen => Forms.Show(App);

        /// <summary>Connects to the server by its typed URL and saves the company chosen in settings.</summary>
        public string Connect(string company = "Obbezo Demo Ltd")
        {
            Do("type URL " + Server.ApiUrl);
            Do("tap CONNECT");
            Do("type \"Select Company\" " + company);
            return Do("tap SAVE");
        }

        /// <summary>
        /// The screen (the one given, else the next ones) once it shows the text, or after the seconds
        /// given: the PIN login runs as a task nobody awaits, which the console's idle wait cannot see.
        /// </summary>
        public string Until(string text, string screen = null, int seconds = 10)
        {
            screen = screen ?? Screen;
            for (var end = DateTime.UtcNow.AddSeconds(seconds); !screen.Contains(text) && DateTime.UtcNow < end; )
                screen = Screen;
            return screen;
        }

        /// <summary>Taps the digits of a PIN on the keypad.</summary>
        public string TypePin(string pin)
        {
            var screen = "";
            foreach (var digit in pin)
                screen = Do("tap " + digit);
            return screen;
        }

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
