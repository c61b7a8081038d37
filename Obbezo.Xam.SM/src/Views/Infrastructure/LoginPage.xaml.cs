/*
 * Builds the login page and publishes the app version, plus an update notice, as page resources
 * that are read from a platform service when the page is created.
 */
using System;

using FFImageLoading.Svg.Forms;
using FormsToolkit;
using Obbezo.Xam.SM.Dependency;
using Obbezo.Xam.SM.ViewModels.Infrastructure;
using Syncfusion.SfBusyIndicator.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Obbezo.Xam.SM.Controls;

namespace Obbezo.Xam.SM.Views.Infrastructure
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ViewPage<LoginVM>
    {
        public LoginPage() : base()
        {
            InitializeComponent();
            var versionInfo = DependencyService.Get<IVersionNo>();
            var updateText = "";
            if (versionInfo.UpdateAvailable)
                updateText = "Update Available";
            // Resources are added after InitializeComponent, and each key can be added only once
            // per page instance.
            Resources.Add("VersionNo", $"v{versionInfo.Version}");
            Resources.Add("UpdateAvailable", updateText);
        }

        string versionNo;
        public string VersionNo
        {
            get { return versionNo; }
            set
            {
                // An ordinal match means the value is unchanged, so no change notification is
                // raised.
                if (string.Equals(versionNo, value, StringComparison.Ordinal))
                    return;
                versionNo = value;
                OnPropertyChanged("VersionNo");
            }
        }
    }
}
