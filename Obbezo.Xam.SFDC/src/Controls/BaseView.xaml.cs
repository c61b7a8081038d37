/*
 * Hosts child content inside the XAML-declared ContentFrame; the ContentProperty attribute sends
 * markup children to ContainerContent, which reads and writes that frame's Content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Controls
{
    [ContentProperty("ContainerContent")]
    public partial class BaseView : ContentView
    {
        public BaseView()
        {
            InitializeComponent();
        }

        public View ContainerContent
        {
            get { return ContentFrame.Content; }
            set
            {
                // Reassigning the current view returns early, raising no change notification.
                if (ContainerContent == value)
                {
                    return;
                }

                ContentFrame.Content = value;
                OnPropertyChanged(nameof(ContainerContent));
            }
        }
    }
}
