using Obbezo.Xam.SFDC.Controls;
using Obbezo.Xam.SFDC.ViewModels.WorksOrder;
using Obbezo.Xam.SFDC.Classses;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views.WorksOrder
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class IssueAddComponent : ViewPage<IssueAddComponentVM>, IScanHandler
	{
	}
}
