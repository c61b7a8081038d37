/*
 * Lets the user point the app at a web API server and choose a company before the pin page.
 * CheckWebAPIConnection builds the base URL from the protocol choice and the server entry and
 * probes it. On an Unauthorized reply it marks the server reachable and loads companies through
 * CollectCompanies. A QR scan or NFC tag can instead set the URL directly through HandleScan or
 * HandleNfc. Save then stores the chosen company and CurrentWebAPIURL in AppContext and
 * preferences, so it needs a company selected in the earlier steps.
 */
using Obbezo.Xam.SFDC.Models.Context;
using Obbezo.Xam.SFDC.Views;
using System;
using System.Linq;
using FormsToolkit;
using System.Windows.Input;
using Xamarin.Essentials;
using System.Threading.Tasks;
using Obbezo.Xam.SFDC.ViewModels.Base;
using Obbezo.Xam.SFDC.Models.Objects.Infrastructure;
using System.Collections.Generic;
using System.Web;
using System.Net;
using s = Obbezo.Sage200.SFDC.WebAPI;
using rm = Obbezo.Sage200.SFDC.WebAPI.Models;
using Xamarin.Forms;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using Obbezo.Xam.SFDC.Models.Interfaces;
using AppContext = Obbezo.Xam.SFDC.Models.Context.AppContext;

namespace Obbezo.Xam.SFDC.ViewModels.Infrastructure
{
    /// <summary>
    /// Implements the scan and NFC handler interfaces so that a login QR code or a tag can supply
    /// the server URL.
    /// </summary>
    public class SetupConnectionVM : XamNavigationViewModel, IScanHandler, INfcHandler
    {
        string webAPIURL;
        public string WebAPIURL
        {
            get => webAPIURL;
            set
            {
                if (webAPIURL == value)
                    return;
                webAPIURL = value;

                OnPropertyChanged();
            }
        }

        string serverNameIP;
        public string ServerNameIP
        {
            get => serverNameIP;
            set
            {
                if (serverNameIP == value)
                    return;
                serverNameIP = value;

                OnPropertyChanged();
            }
        }

        bool connectedToServer;
        public bool ConnectedToServer
        {
            get => connectedToServer;
            set
            {
                if (connectedToServer == value)
                    return;
                connectedToServer = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Holds the URL that the company lookup and Save use; every path here that sets WebAPIURL
        /// sets this alongside it.
        /// </summary>
        string currentWebAPIURL;
        public string CurrentWebAPIURL
        {
            get => currentWebAPIURL;
            set
            {
                if (currentWebAPIURL == value)
                    return;
                currentWebAPIURL = value;

                OnPropertyChanged();
            }
        }

        bool showCompanySelect;
        public bool ShowCompanySelect
        {
            get => showCompanySelect;
            set
            {
                if (showCompanySelect == value)
                    return;
                showCompanySelect = value;

                OnPropertyChanged();
            }
        }

        private List<Company> companies;
        public List<Company> Companies
        {
            get => companies;
            set
            {
                if (Equals(Companies, value))
                    return;
                companies = value;

                OnPropertyChanged();
            }
        }

        Company selectedCompany;
        public Company SelectedCompany
        {
            get => selectedCompany;
            set
            {
                if (Equals(selectedCompany, value))
                    return;
                selectedCompany = value;

                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Connect starts enabled and Save disabled; a successful probe turns Save on, and each
        /// failure path turns Connect back on.
        /// </summary>
        bool connectButton = true;
        public bool ConnectButton
        {
            get => connectButton;
            set
            {
                if (connectButton == value)
                    return;
                connectButton = value;

                OnPropertyChanged();
            }
        }

        bool saveButton = false;
        public bool SaveButton
        {
            get => saveButton;
            set
            {
                if (saveButton == value)
                    return;
                saveButton = value;

                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Rebuilt on each connection attempt with company 0 and the URL being probed.
        /// </summary>
        Models.Infrastructure.UserLogin UserLogin;

        public SetupConnectionVM(IWABDataService ds, IAsyncLocalRepository repo, IErrorHandler errorHandler) : base(ds, repo, errorHandler)
        {
            // The saved "ServerNameIP" preference fills the server entry.
            ServerNameIP = Preferences.Get("ServerNameIP", "");
        }

        /// <summary>
        /// A new Command is created on every read of this property; it runs the same App scan
        /// action as the dashboard's ScanCommand.
        /// </summary>
        public ICommand QrCameraCommand => new Command(async () =>
        {
            App.ScanToolbarButtonClick();
        });

        /// <summary> Builds the web API URL from the entered server and tests the connection, collecting the companies when the server responds
        /// </summary>   
        public async Task CheckWebAPIConnection(int httpSelectIndex)
        {
            try
            {
                Dictionary<string, HttpStatusCode> webQueryResult;
                ConnectButton = false;

                // An empty server entry only raises an alert; the probe below still runs with
                // whatever WebAPIURL already holds, such as a URL set by a QR scan.
                if (string.IsNullOrEmpty(ServerNameIP))
                {
                    RequestAlert("Error", "Please enter a server name or IP address to connect.", "OK");
                }
                else
                {
                    string url = string.Empty;
                    if (httpSelectIndex == 1)
                        url = "https://";
                    else
                        url = "http://";
                    WebAPIURL = url + ServerNameIP + "/Obbezo.Sage200.WebAPI/api/";
                    CurrentWebAPIURL = WebAPIURL;
                }

                UserLogin = new Models.Infrastructure.UserLogin { CompanyID = 0, WebAPIURL = WebAPIURL };
                webQueryResult = new Dictionary<string, HttpStatusCode>();
                // The query runs on a thread-pool task so the calling thread is not held while it
                // waits.
                await Task.Run(async () =>
                {
                    webQueryResult = await DataService.QueryWebAPI(WebAPIURL);
                });

                // Only the first dictionary entry is read; an empty result makes First throw,
                // which lands in the catch below.
                var resultCode = webQueryResult.Values.First();

                // Unauthorized counts as success because the server answered; companies are then
                // fetched with their own authentication check.
                if (resultCode == HttpStatusCode.Unauthorized)
                {
                    ConnectedToServer = true;

                    await CollectCompanies();

                    SaveButton = true;
                    ShowCompanySelect = true;
                }

                else
                {
                    // The first key is shown as the error text next to its status code.
                    string s = webQueryResult.Keys.First();
                    HttpStatusCode hs = webQueryResult.Values.First();
                    RequestAlert("Connection Error", "Unable to contact web API server. Check web API URL and try again.\n\nError: " + s + " - " + hs.ToString(), "OK");
                    ConnectButton = true;
                }
            }
            catch (System.Exception)
            {
                IsBusy = false;
                ConnectButton = true;
                RequestAlert("Connection Error", "Unable to contact server. Check web API URL and try again.", "OK");
            }
        }

        /// <summary> Collects a list of companies from server using the current web API URL
        /// </summary>
        private async Task CollectCompanies()
        {
            // Failures inside the lookup, including a parse error on the company ID, end in an
            // empty catch, so no alert appears and the company list and selection keep their
            // previous values.
            try
            {
                // The whole lookup, including setting IsBusy, runs on a thread-pool task.
                await Task.Run(async () =>
                {
                    IsBusy = true;

                    CompanyDetails companyDetails = new CompanyDetails();
                    await LoadAction(async () =>
                    {
                        companyDetails = await DataService.GetCompanies(CurrentWebAPIURL);
                    }, "Collecting Companies...");

                    // The server's Authenticated flag decides between loading the list and showing
                    // the server's message.
                    if (companyDetails.Authenticated)
                    {
                        if (companyDetails.Companies.Count == 0)
                        {
                            RequestAlert("Warning", "It appears no companies are available to select. Check connection and restart the app", "OK");
                        }
                        else
                        {
                            Companies = companyDetails.Companies.ToList();
                            // The current company ID must parse as an integer; a positive value
                            // such as 3 selects the company whose Number is 3, Find yields null
                            // when none match, and 0 leaves the selection unchanged.
                            int currentCompanyID = int.Parse(AppContext.Instance.CurrentCompanyID);
                            if (currentCompanyID > 0)
                                SelectedCompany = Companies.Find(item => item.Number == currentCompanyID);
                        }
                    }
                    else
                    {
                        // A null server message shows as an empty alert body.
                        RequestAlert("Web API Unauthorised", companyDetails.Message ?? "", "OK");
                    }
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary> Saves the selected company and web API URL and continues to the pin page
        /// </summary> 
        public async void Save()
        {
            if (SelectedCompany == null)
            {
                RequestAlert("Error", "Please select a company.", "OK");
                return;
            }
            // The company ID is stored before the URL, and both are awaited before the preference
            // is written and the pin page opens.
            await AppContext.Instance.SetCurrentCompanyID(SelectedCompany.Number.ToString());
            
            await AppContext.Instance.SetCurrentWebAPIURL(CurrentWebAPIURL);
            // The preference stores the number as an int, while AppContext receives it as a
            // string.
            Preferences.Set("CompanyID", SelectedCompany.Number);

            await App.PushPinPage();
        }

        public Task HandleScan(Barcode barcode)
        {
            // Only QR pin codes are accepted; any other type plays the error sound and leaves both
            // URLs unchanged.
            if (barcode.Type != Models.Infrastructure.BarcodeType.QRPin)
            {
                RequestAlert("Error", "Please scan a Login QR Code", "OK", WMSoundPlayer.Sounds.Error);
            }
            else
            {
                // The scanned value replaces both URLs directly, bypassing the server entry and
                // protocol choice that CheckWebAPIConnection uses.
                WebAPIURL = CurrentWebAPIURL = barcode.Value;
            }
            // Task.Delay(0) returns an already completed task, so callers awaiting this continue
            // at once.
            return Task.Delay(0);
        }

        public Task HandleNfc(string[] nfcList)
        {
            // The tag data must hold at least two entries; the second is taken as the URL, and a
            // null or empty second entry raises an alert instead.
            if (!string.IsNullOrEmpty(nfcList[1]))
            {
                WebAPIURL = CurrentWebAPIURL = nfcList[1];
            }
            else
            {
                RequestAlert("Error", "NFC tag not readable", "OK", WMSoundPlayer.Sounds.Error);
            }
            return Task.Delay(0);
        }
    }
}
