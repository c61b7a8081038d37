/*
 * Lets the user type a web API URL, scan it or read it from NFC, and checks that the server
 * answers before moving on to PIN sign-in. The URL starts as the app context's current login. A QR
 * scan of the login type or the second entry of an NFC read can replace it. The connection checker
 * normalises it before a login coordinator queries it. An Unauthorized reply counts as a live
 * server and makes the PIN page for that URL the main page; any other reply or an exception shows
 * a connection alert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Autofac;
using ZXing.Net.Mobile.Forms;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Context;
using Obbezo.Xam.SFDC.Models.Coordinators;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Views;
using Xamarin.Forms;
using Obbezo.Xam.SFDC.ViewModels.Base;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using AppContext = Obbezo.Xam.SFDC.Models.Context.AppContext;

namespace Obbezo.Xam.SFDC.ViewModels.Infrastructure
{
    public class ConnectToAPIVM : XamNavigationViewModel, IScanHandler, INfcHandler
    {
        private string webAPIURL;
        private IWebAPIConnectionChecker webAPIConnectionChecker;
        /// <summary>
        /// Rebuilt on each check from the prepared URL with company 0, then handed to the login
        /// coordinator factory.
        /// </summary>
        private UserLogin UserLogin;

        public string WebAPIURL
        {
            get
            {
                return webAPIURL;
            }
            set
            {
                if (string.Equals(webAPIURL, value, StringComparison.Ordinal)) { return; }
                webAPIURL = value;
                OnPropertyChanged(nameof(WebAPIURL));
            }
        }

        public ConnectToAPIVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler)
            : base(ds, repo, errorHandler)
        {
            WebAPIURL = AppContext.Instance.CurrentWebAPILogin;
        }

        public ICommand CheckWebAPIConnectionCommand { get { return new Command(async () => await CheckWebAPIConnection()); } }

        public ICommand QrCameraCommand { get { return new Command(async () => { App.ScanToolbarButtonClick(); }); } }

        private async Task CheckWebAPIConnection()
        {
            try
            {
                // A fixed shorthand entry is expanded to a preset full URL before the checker
                // prepares it.
                if (WebAPIURL == "tcm")
                {
                    WebAPIURL = "https://tcm.example:8182/Obbezo.Sage200.WebAPI/api/";
                }
                IWebAPIConnectionChecker apiChecker = DataService.GetWebAPIConnectionChecker();
                WebAPIURL = apiChecker.PrepareURL(WebAPIURL);
                UserLogin = new UserLogin
                {
                    CompanyID = 0,
                    WebAPIURL = WebAPIURL
                };
                var webQueryResult = new Dictionary<string, System.Net.HttpStatusCode>();

                await LoadAction(async () =>
                {
                    webQueryResult = await AppContainer.Container.Resolve<LoginCoordinator.Factory>()(UserLogin).LoginWeb(WebAPIURL);
                },
                    "Checking Connection...");

                // Only the first entry of the result is read. A 401 means the server is reachable
                // and wants credentials, so sign-in moves on to the PIN page.
                if (webQueryResult.Values.First() == System.Net.HttpStatusCode.Unauthorized)
                {
                    Application.Current.MainPage = new PINPage(WebAPIURL);
                    return;
                }

                RequestAlert("Connection Error", $"Unable to contact web API server. Check web API URL and try again.\n\nError: {webQueryResult.Keys.First()} - {webQueryResult.Values.First().ToString()}", "OK");
            }
            catch (Exception ex)
            {
                // The busy flag set around the load is reset before the alert is shown.
                IsBusy = false;
                RequestAlert("Connection Error", "Unable to contact server. Check web API URL and try again.", "OK");
            }
        }

        public Task HandleScan(Barcode barcode)
        {
            if (barcode.Type != BarcodeType.QRPin)
            {
                RequestAlert("Error", "Please scan a Login QR Code", "OK");
            }
            else
            {
                WebAPIURL = barcode.Value;
            }
            return Task.Delay(0);
        }

        public Task HandleNfc(string[] nfcList)
        {
            // Index 1 of the NFC read carries the URL, while the PIN page reads index 0 as a PIN.
            if (!string.IsNullOrEmpty(nfcList[1]))
            {
                WebAPIURL = nfcList[1];
            }
            else
            {
                RequestAlert("Error", "NFC tag not readable", "OK");
            }
            return Task.Delay(0);
        }
    }
}
