using FormsToolkit;
using Plugin.Media;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.ViewModels;
using System;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiStart : Controls.ViewPage<MultiStartVM>, Classses.IScanHandler
    {
        /// <summary>
        /// Handheld screen for scanning several job operations into a list, then starting or
        /// clearing them together; also receives scanner input through IScanHandler.
        /// </summary>
        public MultiStart()
        {
            InitializeComponent();
            Setup();
        }

        /// <summary>
        /// Runs fire-and-forget from the constructor, so the camera flag is set after the page is
        /// built and errors here are not seen by the caller.
        /// </summary>
        public async void Setup()
        {
            // Plugin.Media is only initialised off Windows; there IsCameraAvailable keeps its
            // default.
            if (!RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                await CrossMedia.Current.Initialize();

                if (CrossMedia.Current.IsCameraAvailable ||
                    CrossMedia.Current.IsTakePhotoSupported)
                {
                    ViewModel.IsCameraAvailable = true;
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true swallows hardware back, so this screen is left only by its own
            // navigation.
            return true;
        }

        public Task HandleScan(Models.Infrastructure.Barcode barcode)
        {
            return ViewModel.AddOperation(barcode.Value);
        }

        private async void Start_Tapped(object sender, EventArgs e)
        {
            // Buttons are hidden before awaiting so a second tap cannot start the same list twice.
            ViewModel.ShowButtons = false;
            await ViewModel.StartOperations();
        }

        private void Reset_Tapped(object sender, EventArgs e)
        {
            // The view model list and both App-wide lists are cleared together so no scanned
            // operation carries over to a later start.
            ViewModel.ScanList.Clear();
            App.ExtMultiStartList.Clear();
            App.ExtMultiStartOpIds.Clear();
            ViewModel.ShowButtons = false;
            ViewModel.ScanImageActive = true;
        }

        private void CameraCommand(object sender, EventArgs e)
        {
            ViewModel.ScanCommand();
        }
    }
}
