// Console platform: counts the app's web requests in flight (through the diagnostics that
// HttpClient publishes), so the screen waits for an answer that nothing on the UI thread awaits.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace ConsolePlatform
{
    internal class Requests : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        private readonly UiThread _ui;

        public Requests(UiThread ui)
        {
            _ui = ui;
            DiagnosticListener.AllListeners.Subscribe(this);
        }

        public void OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener") listener.Subscribe(this, name => true);
        }

        public void OnNext(KeyValuePair<string, object> e)
        {
            if (e.Key == "System.Net.Http.HttpRequestOut.Start") _ui.OperationStarted();
            else if (e.Key == "System.Net.Http.HttpRequestOut.Stop") _ui.OperationCompleted();
        }

        public void OnCompleted() { }

        public void OnError(Exception error) { }
    }
}
