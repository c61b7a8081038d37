/*
 * A Xamarin.Forms view that shows a title and an icon text above a framed slot for child content.
 * Title and Icon are bindable properties whose change callbacks copy each new string into the
 * title and icon elements built from the XAML. ContainerContent is the XAML content property and
 * reads and writes ContentFrame.Content directly. InitializeComponent has to run before any of
 * these are used, because they all reach into elements it creates.
 */
using System;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Controls
{
    [ContentProperty(nameof(ContainerContent))]
    public partial class ServiceControlHeading : ContentView
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(ServiceControlHeading), string.Empty, BindingMode.TwoWay, propertyChanged: TitleChanged);
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(string), typeof(ServiceControlHeading), string.Empty, BindingMode.TwoWay, propertyChanged: IconChanged);

        public string Title
        {
            get
            {
                return (string)GetValue(TitleProperty);
            }
            set
            {
                // An ordinal match skips the write, so assigning the same text again raises no
                // property change.
                if (string.Equals(Title, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(TitleProperty, value);
                OnPropertyChanged(nameof(Title));
            }
        }

        public string Icon
        {
            get
            {
                return (string)GetValue(IconProperty);
            }
            set
            {
                if (string.Equals(Icon, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetValue(IconProperty, value);
                OnPropertyChanged(nameof(Icon));
            }
        }

        public ServiceControlHeading()
        {
            InitializeComponent();
        }


        public View ContainerContent
        {
            get
            {
                return ContentFrame.Content;
            }
            set
            {
                // Assigning the same view instance again is ignored, so the frame is not reset.
                if (object.Equals(ContainerContent, value))
                {
                    return;
                }
                ContentFrame.Content = value;
                OnPropertyChanged(nameof(ContainerContent));
            }
        }

        /// <summary>
        /// Writes newVal straight into the label text, so a null title gives the label null text.
        /// </summary>
        static void TitleChanged(BindableObject bindable, object oldVal, object newVal)
        {
            (bindable as ServiceControlHeading).title.Text = (string)newVal;
        }

        static void IconChanged(BindableObject bindable, object oldVal, object newVal)
        {
            (bindable as ServiceControlHeading).icon.Text = (string)newVal;
        }
    }
}
