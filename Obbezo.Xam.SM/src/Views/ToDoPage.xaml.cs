/*
 * Code-behind for a XAML-defined page; its constructor builds the markup-declared layout.
 */
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Views
{
    public partial class ToDoPage : Controls.SMContentPage
    {
        public ToDoPage()
        {
            InitializeComponent();
        }
    }
}
