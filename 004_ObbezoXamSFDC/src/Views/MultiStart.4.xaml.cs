using Obbezo.Xam.SFDC.Authentication;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.DependencyServices;
using Obbezo.Xam.SFDC.Models.Request;
using Obbezo.Xam.SFDC.Service;
using Obbezo.Xam.SFDC.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiStart : ViewPage<MultiStartVM>, IScanHandler
    {
        public MultiStart()
        {
            // Builds the XAML tree, including both popup layouts, from the compiled markup.
            InitializeComponent();
        }

        /// <summary>
        /// Required by IScanHandler; the body is empty, so barcode scans received while this page
        /// is shown are ignored.
        /// </summary>
        public void Scanned(string data)
        {
        }
    }
}
