using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.ViewModels;
using Syncfusion.SfPicker.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Plugin.Media;
using Plugin.Media.Abstractions;
using Obbezo.Xam.SFDC.Controls;

namespace Obbezo.Xam.SFDC.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MultiStart : ViewPage<MultiStartVM>, IScanHandler
    {
    }
}
