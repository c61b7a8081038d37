using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Views
{
    [XamlFilePath("Views\\Case\\ToDoPage.xaml")]
    public partial class ToDoPage : Controls.SMContentPage
    {
        public ToDoPage()
        {
            // Builds the page frame, label and case-number title binding from XAML.
            InitializeComponent();
        }
    }
}
