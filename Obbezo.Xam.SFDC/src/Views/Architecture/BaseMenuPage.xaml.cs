/*
 * Shows a menu page whose view model is held as its binding context, and clears the list selection
 * after each tap so no item stays highlighted.
 */
using Obbezo.Xam.SFDC.ViewModels.Architecture;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Views.Architecture
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BaseMenuPage : ContentPage
    {
        public BaseMenuViewModel Model
        {
            // Yields null when the binding context is unset or of another type.
            get => BindingContext as BaseMenuViewModel;
            set
            {
                // Assigning the same model again skips both the reset and the change notification.
                if (Equals(Model, value))
                {
                    return;
                }

                BindingContext = value;
                // The caller name makes this notify a change to Model.
                OnPropertyChanged();
            }
        }

        public BaseMenuPage(BaseMenuViewModel model)
        {
            InitializeComponent();
            Model = model;
        }

        /// <summary>
        /// Setting SelectedItem to null after a tap leaves no item highlighted.
        /// </summary>
        void listView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ((ListView)sender).SelectedItem = null;
        }
    }
}
