using Obbezo.Xam.SFDC.ViewModels.WorksOrder;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views.WorksOrder
{
 	[XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class InspectionQuestions : Controls.ViewPage<InspectionQuestionsVM>
    {
        public InspectionQuestions()
        {
            // Compiled XAML needs the SfComboBox_Focused and ConfirmButton_Clicked handlers on
            // this partial class.
            InitializeComponent();
        }
    }
}
