/*
 * View model for a settings page that edits the web API URL and the picture size and JPEG
 * compression rate, saving them with Xamarin.Essentials Preferences. The constructor fills the
 * size list, restores any saved quality and rate, copies the current URL from the app context, and
 * only then subscribes to its own PropertyChanged events. That handler clears ConnectedToServer
 * when the URL changes and sets ChangedPictureSize when the size or rate changes. CheckURL must
 * accept a URL, setting ConfirmedNewURL, before SubmitSettings will save it; SubmitSettings then
 * writes the preferences, closes the page and sends a success toast message.
 */
using Acr.UserDialogs;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.ViewModels.Infrastructure
{
    public class SettingsVM : NavigationVM
    {
        /// <summary>
        /// Starts empty and is overwritten by the constructor with the URL from the app context.
        /// </summary>
        private string _webAPIURL = string.Empty;
        public string WebAPIURL
        {
            get
            {
                return _webAPIURL;
            }
            set
            {
                if (string.Equals(_webAPIURL, value))
                {
                    return;
                }
                else
                {
                    _webAPIURL = value;
                }
                OnPropertyChanged(nameof(WebAPIURL));
            }
        }

        /// <summary>
        /// True while CheckURL waits on the server; it is cleared on both success and failure.
        /// </summary>
        private bool _loadingCompanies;
        public bool LoadingCompanies
        {
            get
            {
                return _loadingCompanies;
            }

            set
            {
                if (_loadingCompanies == value)
                    {
                        return;
                    }
                    else
                    {
                        _loadingCompanies = value;
                    }
                    OnPropertyChanged(nameof(LoadingCompanies));
            }
        }

        /// <summary>
        /// Set true only after CheckURL finds the current company on the server. Any later URL edit
        /// clears it through SettingsVM_PropertyChanged, so a URL that has been checked and then
        /// edited must be checked again.
        /// </summary>
        private bool _connectedToServer;
        public bool ConnectedToServer
        {
            get
            {
                return _connectedToServer;
            }

            set
            {
                if (_connectedToServer == value)
                {
                    return;
                }
                else
                {
                    _connectedToServer = value;
                }
                // SubmitSettingsCommand builds a new Command on each read, so raising its name
                // makes bindings fetch a command whose CanExecute sees the new ConnectedToServer
                // value.
                OnPropertyChanged(nameof(SubmitSettingsCommand));
                OnPropertyChanged(nameof(ConnectedToServer));
            }
        }

        private bool _showURLButton = true;
        public bool ShowURLButton
        {
            get
            {
                return _showURLButton;
            }

            set
            {
                if (_showURLButton == value)
                {
                    return;
                }
                else
                {
                    _showURLButton = value;
                }
                OnPropertyChanged(nameof(ShowURLButton));
            }
        }

        private bool _enableSaveButton = true;
        public bool EnableSaveButton
        {
            get
            {
                return _enableSaveButton;
            }

            set
            {
                if (_enableSaveButton == value)
                {
                    return;
                }
                else
                {
                    _enableSaveButton = value;
                }
                OnPropertyChanged(nameof(EnableSaveButton));
            }
        }

        /// <summary>
        /// SubmitSettings refuses to save while this is true and ConfirmedNewURL is still false.
        /// </summary>
        private bool _userEnteredNewURL = false;
        public bool UserEnteredNewURL
        {
            get
            {
                return _userEnteredNewURL;
            }

            set
            {
                if (_userEnteredNewURL == value)
                {
                    return;
                }
                _userEnteredNewURL = value;
                OnPropertyChanged(nameof(UserEnteredNewURL));
            }
        }

        /// <summary>
        /// Set by a successful CheckURL; SubmitSettings writes the URL to the login record and
        /// preferences only when this is true.
        /// </summary>
        private bool _confirmedNewURL = false;
        public bool ConfirmedNewURL
        {
            get
            {
                return _confirmedNewURL;
            }

            set
            {
                if (_confirmedNewURL == value)
                {
                    return;
                }
                _confirmedNewURL = value;
                OnPropertyChanged(nameof(ConfirmedNewURL));
            }
        }

        /// <summary>
        /// Raised by the PropertyChanged handler when SelectedSize or JpegCompressRate changes, and
        /// one half of the save command's CanExecute test.
        /// </summary>
        private bool _changedPictureSize = false;
        public bool ChangedPictureSize
        {
            get
            {
                return _changedPictureSize;
            }

            set
            {
                if (_changedPictureSize == value)
                {
                    return;
                }
                _changedPictureSize = value;
                // Same as in ConnectedToServer: this refreshes the save button's enabled state.
                OnPropertyChanged(nameof(SubmitSettingsCommand));
                OnPropertyChanged(nameof(ChangedPictureSize));
            }
        }

        private string _selectedSize;
        public string SelectedSize
        {
            get
            {
                return _selectedSize;
            }

            set
            {
                if (string.Equals(_selectedSize, value))
                {
                    return;
                }
                _selectedSize = value;
                OnPropertyChanged(nameof(SelectedSize));
            }
        }

        /// <summary>
        /// Default used when no valid saved rate exists and restored by ClearPreferencesCommand.
        /// SubmitSettings accepts values from 1 to 100.
        /// </summary>
        private int _jpegCompressRate = 92;
        public int JpegCompressRate
        {
            get
            {
                return _jpegCompressRate;
            }

            set
            {
                if (_jpegCompressRate == value)
                {
                    return;
                }
                _jpegCompressRate = value;
                OnPropertyChanged(nameof(JpegCompressRate));
            }
        }

        private bool _isCustomSize = false;
        public bool IsCustomSize
        {
            get
            {
                return _isCustomSize;
            }
            internal set
            {
                if (_isCustomSize == value)
                {
                    return;
                }
                _isCustomSize = value;
                OnPropertyChanged(nameof(IsCustomSize));
            }
        }

        private ObservableCollection<string> _sizes = new ObservableCollection<string>();
        public ObservableCollection<string> Sizes
        {
            get { return _sizes; }
            set
            {
                if (Object.Equals(_sizes, value))
                {
                    return;
                }
                _sizes = value;
                OnPropertyChanged(nameof(Sizes));
            }
        }

        public SettingsVM(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler) : base(uow, repo, errorHandler)
        {
            Title = "Settings";
            SetSizes();

            // An empty default means the key is missing; in that case SelectedSize stays null and
            // the rate stays at 92.
            if (Preferences.Get("PictureQuality", "") != "")
            {
                SelectedSize = Preferences.Get("PictureQuality", "");           //Get Selected picture size from preferences

                if(SelectedSize == "Custom")
                {
                    IsCustomSize = true;
                    // A stored rate outside 1 to 100, or a missing key read as 0, is ignored, so
                    // the default 92 is kept.
                    if (Preferences.Get("JpegCompressRate", 0) >= 1 && Preferences.Get("JpegCompressRate", 0) <= 100)
                    {
                        JpegCompressRate = Preferences.Get("JpegCompressRate", 0);              //Get Jpeg Compress rate
                    }
                }
            }

            // The handler is attached after all the starting values are set, so loading them
            // neither marks the picture size as changed nor clears ConnectedToServer.
            WebAPIURL = SMAppContext.Instance.CurrentWebAPIURL;
            this.PropertyChanged += SettingsVM_PropertyChanged;
        }

        private void SetSizes()
        {
            Sizes.Add("Small");
            Sizes.Add("Medium");
            Sizes.Add("Large");
            Sizes.Add("Full");
            Sizes.Add("Custom");
        }

        /// <summary>
        /// Each read returns a new Command. After the keys are removed, the page goes back to
        /// Custom at 92. Because the handler is already attached, a change of SelectedSize here
        /// also sets ChangedPictureSize.
        /// </summary>
        public ICommand ClearPreferencesCommand => new Command(() =>
        {
            Preferences.Remove("PictureQuality");
            Preferences.Remove("JpegCompressRate");

            JpegCompressRate = 92;
            IsCustomSize = true;
            SelectedSize = "Custom";

        });

        /// <summary>
        /// Reacts to this object's own property changes, including those made inside its commands.
        /// </summary>
        private void SettingsVM_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(WebAPIURL))
            {
                ConnectedToServer = false;
            }
            if(e.PropertyName == nameof(SelectedSize))
            {
                ChangedPictureSize = true;
            }
            if(e.PropertyName == nameof(JpegCompressRate))
            {
                ChangedPictureSize = true;
            }
        }

        public ICommand CheckURLCommand => new Command(async () => await CheckURL());

        /// <summary>
        /// The command can run only when a URL has been confirmed or the picture settings have
        /// changed.
        /// </summary>
        public ICommand SubmitSettingsCommand => new Command(async () => await SubmitSettings(), 
            () =>ConnectedToServer || ChangedPictureSize);

        private async Task SubmitSettings()
        {
            // Stops with an alert when a new URL was entered but CheckURL has not accepted it.
            if(UserEnteredNewURL && !ConfirmedNewURL)
            {
                UserDialogs.Instance.Alert("Please validate the new URL before saving", "New URL", "OK");
                return;
            }

            if (ConfirmedNewURL)
            {
                // The URL is saved in three places: the in-memory login, the local repository
                // record and the "WebAPIURL" preference.
                SMAppContext.Instance.CurrentUserLogin.WebAPIURL = WebAPIURL;
                LocalRepo.Update(SMAppContext.Instance.CurrentUserLogin, true);
                Preferences.Set("WebAPIURL", WebAPIURL);
            }
            if (ChangedPictureSize)
            {
                // A rate of 0 is raised to 1, so entering 0 saves 1. A value such as 150 fails the
                // range test below, shows an alert and leaves the page open.
                if(JpegCompressRate == 0)
                {
                    JpegCompressRate = 1;
                }

                if (JpegCompressRate >= 1 && JpegCompressRate <= 100)
                {
                    // The quality is always stored as "Custom" together with the rate, whatever
                    // entry SelectedSize holds.
                    Preferences.Set("PictureQuality", "Custom");
                    Preferences.Set("JpegCompressRate", JpegCompressRate);
                }
                else
                {
                    UserDialogs.Instance.Alert("Please enter a custom size between 1 and 100", "Wrong Custom Size", "OK");
                    return;
                }
            }

            // The page closes before the toast request is sent through the messaging service with
            // a duration argument of 5.
            await PopAsync();
            FormsToolkit.MessagingService.Current.SendMessage("DisplayToast", 
                new ToastRequest(ToastRequest.ToastType.Success, "Success", "Settings Saved Successfully", 5));
        }

        /// <summary>
        /// Every failure is turned into an exception, so the single catch below resets the flags
        /// and reports it.
        /// </summary>
        private async Task CheckURL()
        {
            try
            {
                LoadingCompanies = true;

                if (String.IsNullOrEmpty(this.WebAPIURL))
                    throw new Exception("Please enter a valid web URL");

                // The current login's CompanyID is compared with each returned Company.Number.
                int currentCompany = SMAppContext.Instance.CurrentUserLogin.CompanyID;

                // The true argument is passed straight to the unit of work's GetCompanies.
                CompanyDetails webAPIResponse =
                    await UoW.GetCompanies(this.WebAPIURL, true);

                if (!webAPIResponse.Authenticated)
                    throw new Exception("Failed with URL " + WebAPIURL + " - " + webAPIResponse.Message);

                // A null Companies list gives null, which fails the same as a list with no
                // matching company.
                Company matchingCompany = webAPIResponse.Companies?.FirstOrDefault(c => c.Number == currentCompany);

                if (matchingCompany == null)
                    throw new Exception("The new server URL does not have a company matching " +
                        "your current login.");

                LoadingCompanies = false;
                // Success enables the save command and sets ConfirmedNewURL so that SubmitSettings
                // will store the URL.
                ConnectedToServer = true;
                ConfirmedNewURL = true;
                EnableSaveButton = true;
            }
            catch (Exception ex)
            {
                // ConnectedToServer is cleared so that the save command checks CanExecute again.
                // The error is passed on with an empty string and false.
                ConnectedToServer = false;
                LoadingCompanies = false;
                ErrorHandler.HandleError(ex, "", false);
            }
        }
    }
}
