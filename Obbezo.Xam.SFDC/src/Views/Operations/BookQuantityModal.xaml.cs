/*
 * Code-behind for a page typed to the BookQuantityModalVM view model through the generic ViewPage
 * base, with its XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Syncfusion.SfListView.XForms;
using Syncfusion.SfComboBox.XForms;
using Syncfusion.SfPopupLayout.XForms;

using Obbezo.Xam.SFDC.Models;

namespace Obbezo.Xam.SFDC.Views.Operations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BookQuantityModal : Controls.ViewPage<ViewModels.Infrastructure.BookQuantityModalVM>
    {
        public BookQuantityModal()
        {
            // Builds the controls declared in the XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
