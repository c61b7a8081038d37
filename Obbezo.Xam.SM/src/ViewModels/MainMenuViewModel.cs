/*
 * Backs the app's slide-out main menu. It builds a fixed list of six menu items and keeps the
 * "Receive Stock" item's alert icon in step with the number of despatched stock transfers. It also
 * exposes version and update details and the user's current activity, and routes item taps to
 * navigation, the settings page or sign-out. Most state is read from SMAppContext.Instance and the
 * local repository. The constructor registers four named subscriptions that refresh icons, the
 * last sync time, update details and the current activity when those events arrive.
 */
using Microsoft.AppCenter.Distribute;
using Obbezo.Xam.SM.Dependency;
using Obbezo.Xam.SM.DevicesFeatures;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Coordinators;
using Obbezo.Xam.SM.Models.Interfaces;
using Obbezo.Xam.SM.Models.Objects;
using Obbezo.Xam.SM.Models.Objects.Activities;
using Obbezo.Xam.SM.Models.Objects.Interfaces;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Tools;
using Obbezo.Xam.SM.ViewModels.Base;
using Obbezo.Xam.SM.Views;
using Obbezo.Xam.SM.Views.Infrastructure;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.ViewModels
{
    public class MainMenuViewModel : ListVM<SiMenuItem>, IViewModel
    {
        private AppMasterPage Root;
        /// <summary>
        /// The setter also raises a change for ActivityDrilldownCommand, because that getter builds
        /// a new Command on every read and bindings must fetch it again to pick up the new
        /// coordinator.
        /// </summary>
        private IActivityUICoordinator ActivityUICoordinator
        {
            get => _activityUICoordinator;
            set
            {
                if (Equals(_activityUICoordinator, value)) return;
                _activityUICoordinator = value;
                OnPropertyChanged(nameof(ActivityDrilldownCommand));
                OnPropertyChanged(nameof(ActivityUICoordinator));
            }
        }
        /// <summary>
        /// A null CurrentActivity gives false, as does an activity whose Active is not true.
        /// </summary>
        public bool ShowCurrentActivity => CurrentActivity?.Active == true;
        public string VersionNo
        {
            get => _versionNo;
            set
            {
                if (string.Equals(_versionNo, value, StringComparison.Ordinal)) return;
                _versionNo = value;
                OnPropertyChanged(nameof(VersionNo));
            }
        }
        public string Build
        {
            get => _build;
            set
            {
                if (string.Equals(_build, value, StringComparison.Ordinal)) return;
                _build = value;
                OnPropertyChanged(nameof(Build));
            }
        }
        public bool UpdateAvailable
        {
            get => _updateAvailable;
            set
            {
                if (_updateAvailable == value) return;
                _updateAvailable = value;
                OnPropertyChanged(nameof(UpdateAvailable));
            }
        }
        public Uri UpdateLink
        {
            get => _updateLink;
            set
            {
                if (_updateLink == value) return;
                _updateLink = value;
                OnPropertyChanged(nameof(UpdateLink));
            }
        }
        public UserActivity CurrentActivity
        {
            get => _currentActivity;
            set
            {
                // ShowCurrentActivity and ActivityDrilldownCommand depend on this value, so both
                // are notified along with it; assigning the same instance again raises nothing.
                if (Equals(_currentActivity, value)) return;
                _currentActivity = value;
                OnPropertyChanged(nameof(ShowCurrentActivity));
                OnPropertyChanged(nameof(ActivityDrilldownCommand));
                OnPropertyChanged(nameof(CurrentActivity));
            }
        }
        /// <summary>
        /// Has no backing field and is worked out on each read, so it only updates in the UI when
        /// the DataSynced handler raises its change. The format is day/month and 24-hour time with
        /// no year; with no sync recorded it is an empty string.
        /// </summary>
        public string LastSyncDate
        {
            get
            {
                var lastSyncDate = SMAppContext.Instance.LastSyncDate;
                return lastSyncDate.HasValue ? lastSyncDate.Value.ToString("dd/MM HH:mm") : "";
            }
        }

        /// <summary>
        /// Reads CurrentUserLogin straight away, so a logged-in user must already be set in
        /// SMAppContext when this is constructed.
        /// </summary>
        public MainMenuViewModel(IUnitOfWork uow, ILocalRepository repo, IErrorHandler errorHandler, IActivityUICoordinator activityUICoordinator, LoginCoordinator loginCoord, AppMasterPage rootPage) : base(uow, repo, errorHandler)
        {
            ActivityUICoordinator = activityUICoordinator;
            Title = SMAppContext.Instance.CurrentUserLogin.Username;
            Subtitle = SMAppContext.Instance.CurrentUserLogin.CompanyName;
            Icon = "slideout.png";
            Root = rootPage;
            LoginCoord = loginCoord;
            AddSubscription("DataSynced", dateTime =>
            {
                UpdateMenuItemIcons();
                OnPropertyChanged(nameof(LastSyncDate));
            });

            AddSubscription("StockTransferReceived", async _ =>
            {
                UpdateMenuItemIcons();
            });

            AddSubscription("UpdateAvailabilityChanged", _ => { SetUpdateAvailability(); });
            // The handler is marshalled onto the main thread before touching bound properties. The
            // explicit notifications fire even when the assignment below finds the same activity
            // and raises nothing itself.
            AddSubscription("ActivityChanged", _ => Device.BeginInvokeOnMainThread(() =>
            {
                OnPropertyChanged(nameof(ShowCurrentActivity));
                OnPropertyChanged(nameof(CurrentActivity));
                CurrentActivity = SMAppContext.Instance.CurrentUserActivity;
            }));

            // Only this first call passes true, which adds the Distribute disable and enable
            // cycle; later UpdateAvailabilityChanged events just re-read the values.
            SetUpdateAvailability(true);
            CurrentActivity = SMAppContext.Instance.CurrentUserActivity;
        }
        /// <summary>
        /// Index 2 is "Receive Stock" only because of the order LoadDataInternal builds. Reordering
        /// that list, or calling this before the list is loaded, points this at the wrong item or
        /// out of range.
        /// </summary>
        private void UpdateMenuItemIcons()
        {
            var pendingTransfers = LocalRepo.QueryCount<StockTransfer>(c => c.Status == StockTransfer.Statuses.Despatched);

            if (pendingTransfers > 0)
            {
                ListItems[2].RightIcon = MaterialIcons.Instance.AlertCircle;
                ListItems[2].RightIconColor = (Color) Application.Current.Resources["ObbezoRedGrey"];
            }
            else
            {
                // Only the icon is cleared; the colour set earlier is left on the item.
                ListItems[2].RightIcon = null;
            }
        }

        /// <summary>
        /// Build is assigned first because VersionNo is composed from it. For example, version
        /// "2.1" and build "40" give "2.1 (40)".
        /// </summary>
        private void SetUpdateAvailability(bool refresh = false)
        {
            var versionNo = DependencyService.Get<IVersionNo>();
            Build = VersionTracking.CurrentBuild;
            VersionNo = $"{versionNo.Version} ({Build})";
            UpdateAvailable = versionNo.UpdateAvailable;
            UpdateLink = versionNo.UpdateLink;
            if (refresh)
            {
                // The re-enable is chained to run after the disable task completes. Neither task
                // is awaited, so this method returns before they finish.
                Distribute.SetEnabledAsync(false).ContinueWith(t => Distribute.SetEnabledAsync(true));
            }
        }

        /// <summary>
        /// The command parameter is cast to Uri, so binding anything else throws inside the try.
        /// Any failure, including a launcher error, goes to ErrorHandler.
        /// </summary>
        public ICommand UpdateLinkCommand => new Command(async link =>
        {
            try { await Launcher.OpenAsync((Uri)link); }
            catch (Exception e) { ErrorHandler.HandleError(e); }
        });

        /// <summary>
        /// Does the same as choosing the Options item: it pushes settings, then closes the
        /// slide-out menu.
        /// </summary>
        public ICommand ChangeUrlCommand => new Command(async () =>
        {
            await PushAsync(new SettingsPage());
            App.ToggleSlideOutMenu(false);
        });

        public ICommand ActivityDrilldownCommand => new Command(() =>
        {
            try
            {
                ActivityUICoordinator.ShowActivityDetails(CurrentActivity);
            }
            catch (Exception e)
            {
                ErrorHandler.HandleError(e);
            }
        });

        public ICommand ChangeActivityCommand => new Command(() =>
        {
            ActivityUICoordinator.EndActivity(CurrentActivity, true);
        });

        private LoginCoordinator LoginCoord;
        private IActivityUICoordinator _activityUICoordinator;
        private string _versionNo;
        private string _build;
        private bool _updateAvailable;
        private Uri _updateLink;
        private UserActivity _currentActivity;

        public override string LoadingMessage => "";

        /// <summary>
        /// Items are handled by MenuType. SignOut and Options return early. Receive first publishes
        /// "StockTransferReceived", which this class's own subscription turns into an icon refresh,
        /// and then navigates like every other item.
        /// </summary>
        public override ICommand ItemSelectedCommand => new Command(async item =>
        {
            try
            {
                if (((SiMenuItem)item).MenuType == MenuType.SignOut)
                {
                    await LogOut();
                    return;
                }
                if (((SiMenuItem)item).MenuType == MenuType.Options)
                {
                    await PushAsync(new SettingsPage());
                    App.ToggleSlideOutMenu(false);
                    return;
                }
                if (((SiMenuItem)item).MenuType == MenuType.Receive)
                    MessagingCenter.Instance.Send(new object(), "StockTransferReceived");

                await Root.NavigateAsync(((SiMenuItem)item).MenuType);
            }
            catch (Exception ex)
            {
                ErrorHandler.HandleError(ex);
            }
        });

        /// <summary>
        /// QueryCount is called with a null filter. Any count above zero only shows an alert and
        /// leaves confirmLogOut false, so nothing below runs. The user can also decline the yes/no
        /// prompt.
        /// </summary>
        private async Task LogOut()
        {
            var confirmLogOut = false;
            if (LocalRepo.QueryCount<SyncItem>(null) > 0)
            {
                RequestAlert("Confirm Log Out", "You cannot log out with outstanding sync items. Please upload or delete all remaining sync items before logging out.", "OK", SMSoundPlayer.Sounds.Attention);
            }
            else
            {
                confirmLogOut = await RequestYesNo("Confirm Log Out", "Are you sure you want to log out?");
            }


            if (!confirmLogOut)
                return;
            // Stored secure values are cleared first, then the login coordinator signs out, and
            // only then is the main page replaced with the login page.
            SecureStorage.RemoveAll();
            LoginCoord.LogOut();
            App.SetMainPage(new LoginPage());
        }

        /// <summary>
        /// The item order fixes the index used by UpdateMenuItemIcons. "Receive Stock" gets its
        /// alert icon here when at least one transfer is despatched, and later refreshes adjust it
        /// in place.
        /// </summary>
        protected override Task<IEnumerable<SiMenuItem>> LoadDataInternal()
        {
            var pendingTransfers = LocalRepo.QueryCount<StockTransfer>(c => c.Status == StockTransfer.Statuses.Despatched);
            var items = new List<SiMenuItem>
            {
                new SiMenuItem
                    {Title = "Appointments", MenuType = MenuType.Appointments, Icon = MaterialIcons.Instance.CalendarClock},
                new SiMenuItem
                    {Title = "Stock Levels", MenuType = MenuType.Stock, Icon = MaterialIcons.Instance.VanUtility},                
                pendingTransfers <= 0
                    ? new SiMenuItem
                    {
                        Title = "Receive Stock", MenuType = MenuType.Receive,
                        Icon = MaterialIcons.Instance.PackageVariant
                    }
                    : new SiMenuItem
                    {
                        Title = "Receive Stock", MenuType = MenuType.Receive,
                        Icon = MaterialIcons.Instance.PackageVariant,
                        RightIcon = MaterialIcons.Instance.AlertCircle,
                        RightIconColor = (Color) Application.Current.Resources["ObbezoRedGrey"]
                    },
                new SiMenuItem {Title = "Sync", MenuType = MenuType.Sync, Icon = MaterialIcons.Instance.CloudSync},
                new SiMenuItem {Title = "Options", MenuType = MenuType.Options, Icon = MaterialIcons.Instance.Cogs},
                new SiMenuItem
                    {Title = "Sign Out", MenuType = MenuType.SignOut, Icon = MaterialIcons.Instance.ExitToApp}
            };
            return Task.FromResult<IEnumerable<SiMenuItem>>(items);
        }
        /// <summary>
        /// Explicit interface implementation that forwards to the base class Title, which the
        /// constructor sets to the username.
        /// </summary>
        string IViewModel.Title => Title;

        /// <summary>
        /// Takes only the root page; the other constructor dependencies do not appear in its
        /// signature.
        /// </summary>
        public delegate MainMenuViewModel Factory(AppMasterPage rootPage);

    }
}
