/*
 * Builds the home menu. Each item is a MainMenuItem with a title, a command that pushes an App
 * page, an SVG resource icon and one shared colour. Home, User Activity and Settings are always
 * added. The other items depend on device preferences, which are read again on every fetch.
 */
using Xamarin.Forms;
using System.Collections.ObjectModel;
using Obbezo.Xam.SFDC.ViewModels.Architecture;

namespace Obbezo.Xam.SFDC.ViewModels.Dashboard
{
    public class HomeMenuViewModel : BaseMenuViewModel
    {

        /// <summary>
        /// The base receives the menu's own colour, title and icon, which are separate from the
        /// item list built below.
        /// </summary>
        public HomeMenuViewModel() : base(Color.White, "Home", "resource://Obbezo.Xam.SFDC.Resources.Images.home_outline.svg")
        {
        }

        protected override ObservableCollection<IMenuItem> FetchMenuItems()
        {
            var items = new ObservableCollection<IMenuItem>();

            var dash = new MainMenuItem("Home", new Command(async () => App.PushHome()), "resource://Obbezo.Xam.SFDC.Resources.Images.home_outline.svg", true, Color.FromHex("#A0CCDA"));
            items.Add(dash);

            // Works order entries need the installed flag true and the disable flag false. Both
            // default to false when unset, so a fresh device shows neither entry.
            if (Xamarin.Essentials.Preferences.Get("WOPInstalled", false) && !Xamarin.Essentials.Preferences.Get("DisableWorksOrderMode", false))
            {
                var tasks = new MainMenuItem("Works Order List", new Command(async () => App.PushWorksOrders()), "resource://Obbezo.Xam.SFDC.Resources.Images.cogs.svg", true, Color.FromHex("#A0CCDA"));
                items.Add(tasks);

                // If the Works Order app is installed but User Work To only
                if (Xamarin.Essentials.Preferences.Get("UserWorkToOnly", false))
                {
                    // User Work To List is added alongside Works Order List, not in place of it,
                    // and only when the works order entries are shown.
                    var uwtlist = new MainMenuItem("User Work To List", new Command(async () => App.PushUserWorkToList()), "resource://Obbezo.Xam.SFDC.Resources.Images.cogs.svg", true, Color.FromHex("#A0CCDA"));
                    items.Add(uwtlist);
                }
            }


            // Projects follows the same rule: installed and not disabled, both defaulting to
            // false.
            if (Xamarin.Essentials.Preferences.Get("ProjectsInstalled", false) && !Xamarin.Essentials.Preferences.Get("DisableProjectsMode", false))
            {
                var it = new MainMenuItem("Projects List", new Command(async () => App.PushJobCosting()), "resource://Obbezo.Xam.SFDC.Resources.Images.coins.svg", true, Color.FromHex("#A0CCDA"));
                items.Add(it);
            }

            var awo = new MainMenuItem("User Activity", new Command(async () => App.PushActiveOperations()), "resource://Obbezo.Xam.SFDC.Resources.Images.account_clock.svg", true, Color.FromHex("#A0CCDA"));
            items.Add(awo);


            // Multi Start has no install flag, so it shows unless DisableMultiMode is set true.
            if (!Xamarin.Essentials.Preferences.Get("DisableMultiMode", false))
            {
                var mult = new MainMenuItem("Multi Start", new Command(async () => App.PushMultiStart()), "resource://Obbezo.Xam.SFDC.Resources.Images.clock_fast.svg", true, Color.FromHex("#A0CCDA"));
                items.Add(mult);
            }


            var set = new MainMenuItem("Settings", new Command(async () => App.PushSettings()), "resource://Obbezo.Xam.SFDC.Resources.Images.settings.svg", true, Color.FromHex("#A0CCDA"));
            items.Add(set);

            // Items appear in insertion order: Home, the works entries, Projects, User Activity,
            // Multi Start, then Settings.
            return items;
        }

    }
}
