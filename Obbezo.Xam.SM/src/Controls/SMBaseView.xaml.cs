/*
 * Child views declared in XAML go into the ContentFrame named in the markup, because of the
 * ContentProperty attribute, and ContainerContent reads and writes that frame's content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SM.Controls
{
    [ContentProperty("ContainerContent")]
    public partial class SMBaseView : ContentView
    {

        public SMBaseView()
        {
            // This must run first, since the ContainerContent getter reads ContentFrame.
            InitializeComponent();
           
        }

        

        public View ContainerContent
        {
            get { return ContentFrame.Content; }

            set
            {
                // Setting the same view again returns early and raises no change notification.
                if (Equals(ContainerContent, value))
                {
                    return;
                }

                ContentFrame.Content = value;
                // The caller's name, ContainerContent, becomes the property name in the
                // notification.
                OnPropertyChanged();
            }
        }

       
    }
}
