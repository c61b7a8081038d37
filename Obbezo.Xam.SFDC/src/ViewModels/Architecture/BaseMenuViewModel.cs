/*
 * Base view model for a menu that shows the signed-in username, an icon, a version label, a sync
 * label and a collection of menu items supplied by a subclass. The constructor builds the items
 * synchronously through FetchMenuItems, while FetchMenuItemsAsync rebuilds them on a worker thread
 * and sets IsLoading meanwhile. LogoutCommand clears the current login from the shared AppContext
 * and shows the PIN page.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Xamarin.Forms;
using Obbezo.Xam.SFDC.Models.Context;
using Xamarin.Essentials;
using Xamarin.Forms.Internals;
using Obbezo.Xam.SFDC.Models.Infrastructure;
using MvvmHelpers;
using AppContext = Obbezo.Xam.SFDC.Models.Context.AppContext;

namespace Obbezo.Xam.SFDC.ViewModels.Architecture
{
	public abstract class BaseMenuViewModel : BaseViewModel, IMenu
	{
        /// <summary>
        /// FetchMenuItems is called here, before any derived constructor body runs, so overrides
        /// must not rely on fields set there. Title stays "Menu" unless a user is logged in; a null
        /// iconColor becomes white, replacing the green field default, and an empty icon is stored
        /// as null.
        /// </summary>
        public BaseMenuViewModel(Color? iconColor, string title="", string icon=null)
        {
            if (AppContext.Instance.CurrentUserLogin != null)
            {
                Title = AppContext.Instance.CurrentUserLogin.Username; //sets to username be default
            }
            Icon = string.IsNullOrEmpty(icon) ? null : icon;
            IconColor = iconColor ?? Color.White;
            MenuItems = FetchMenuItems();
            // VersionTracking reports the installed app version, so a current version of 1.4 gives
            // "v1.4".
            VersionText = "v" + VersionTracking.CurrentVersion;
            SubscribeToMessages();
        }

        protected abstract ObservableCollection<IMenuItem> FetchMenuItems();
        string _title = "Menu";

        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal))
                    return;
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        string _icon;
        public string Icon
        {
            get => _icon;
            set
            {
                if (string.Equals(_icon, value, StringComparison.Ordinal))
                    return;
                _icon = value;
                OnPropertyChanged(nameof(Icon));
            }
        }
        Color? _iconColor = Color.Green;

        public Color? IconColor
        {
            get => _iconColor;
            set
            {
                // Nullable equality: two nulls, or two equal colors, count as no change.
                if (IconColor.Equals(value))
                    return;
                _iconColor = value;
                OnPropertyChanged(nameof(IconColor));
            }
        }

        string _SyncText = "Last Sync:";

        public string SyncText
        {
            get => _SyncText;
            set
            {
                if (string.Equals(_SyncText, value, StringComparison.Ordinal))
                    return;
                _SyncText = value;
                OnPropertyChanged(nameof(SyncText));
            }
        }

        string _VersionText = "";

        public string VersionText
        {
            get => _VersionText;
            set
            {
                if (string.Equals(_VersionText, value, StringComparison.Ordinal))
                    return;
                _VersionText = value;
                OnPropertyChanged(nameof(VersionText));
            }
        }

        ObservableCollection<IMenuItem> _menuItems;
        public ObservableCollection<IMenuItem> MenuItems
        {
            get => _menuItems;
            set
            {
                // ObservableCollection does not override Equals, so this compares references; a
                // rebuilt collection holding the same items still replaces the old one and
                // notifies.
                if (Equals(MenuItems, value))
                    return;
                _menuItems = value;
                OnPropertyChanged(nameof(MenuItems));
            }
        }

        bool _IsLoading;
        /// <summary>
        /// True while the menu items are being built.
        /// </summary>
        public bool IsLoading
        {
            get { return _IsLoading; }
            set
            {
                if (_IsLoading == value)
                    return;

                _IsLoading = value;
                OnPropertyChanged();
            }
        }

        protected async Task FetchMenuItemsAsync()
        {
            IsLoading = true;
            // FetchMenuItems runs on a thread-pool thread here, so overrides must not touch the
            // UI; the result is assigned after the await.
            MenuItems = await Task.Run(() => FetchMenuItems());
            IsLoading = false;
        }

        void SubscribeToMessages()
        {
        }

        /// <summary>
        /// Auto-logout is reset and the login cleared before the PIN page is pushed; a new Command
        /// is built on each read.
        /// </summary>
        public Command LogoutCommand => new Command(async () =>
        {
            App.ResetAutoLogout();
            AppContext.Instance.CurrentUserLogin = null;
            await App.PushPinPage();
        });
    }
}
