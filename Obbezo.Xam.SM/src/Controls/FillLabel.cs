/*
 * Shows a large, centred label that takes 200 units of height while visible and none while hidden.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Controls
{
    public class FillLabel : Label
    {
        public FillLabel()
        {
            FontSize = Device.GetNamedSize(NamedSize.Large, this);
            HorizontalOptions = LayoutOptions.CenterAndExpand;
            VerticalOptions = LayoutOptions.CenterAndExpand;
            HorizontalTextAlignment = TextAlignment.Center;
            VerticalTextAlignment = TextAlignment.Center;
            PropertyChanged += FillLabel_PropertyChanged;
        }

        private void FillLabel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IsVisible))
            {
                // Runs only when IsVisible changes, so a label visible from the start keeps its
                // default height until it has been hidden once.
                HeightRequest = IsVisible ? 200 : 0;
            }
        }
    }
}
