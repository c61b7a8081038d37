/*
 * Wraps child content in a frame: the ContentProperty attribute sends XAML children into
 * ContentFrame instead of replacing the view's own Content.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [ContentProperty("ContainerContent")]
    public partial class OpBaseView : ContentView
    {
        public OpBaseView()
        {
            // Must run first, since ContentFrame is null until the XAML loads.
            InitializeComponent();
        }

        public View ContainerContent
        {
            get => this.ContentFrame.Content;
            set
            {
                // Skips redundant property-changed notifications.
                if (Equals(this.ContainerContent, value))
                {
                    return;
                }

                this.ContentFrame.Content = value;
                this.OnPropertyChanged(nameof(ContainerContent));
            }
        }
    }
}
