/*
 * Shows bound text as a bold italic accent-coloured label that lets the user type a barcode value
 * by hand. A tap checks whether the top page implements IScanHandler, taking the top modal page
 * when any modal is open and otherwise the top navigation page. If it does, the user is prompted
 * for a value. A non-empty answer is resolved through the IBarcodeService taken from the Autofac
 * container, and the result is passed to that page's HandleScan.
 */
using Autofac;
using Obbezo.Xam.SFDC.Classses;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Interfaces;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ScanLabel : ContentView
	{
        public static BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(ScanLabel), "", BindingMode.TwoWay);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set
            {
                // An ordinal match skips both SetValue and the extra PropertyChanged notification,
                // so assigning an unchanged value raises nothing.
                if (string.Equals(Text, value, StringComparison.Ordinal))
                {
                    return;
                }
                SetValue(TextProperty, value);
                OnPropertyChanged();
            }
        }

        public ScanLabel()
		{
			InitializeComponent ();
            // Bindings inside the XAML element named internals resolve against this control, so
            // they read its Text.
            internals.BindingContext = this;

            label.TextColor = Color.Accent;
            label.FontAttributes = FontAttributes.Bold | FontAttributes.Italic;

            GestureRecognizers.Add(new TapGestureRecognizer()
            {
                Command = new Command(async (view) =>
                {
                    IScanHandler scanHandler = null;

                    // While any modal is open, only the top modal is checked, even if it is not a
                    // handler.
                    if (Navigation.ModalStack.Count > 0)
                    {
                        if (Navigation.ModalStack[Navigation.ModalStack.Count - 1] is IScanHandler)
                        {
                            scanHandler = Navigation.ModalStack[Navigation.ModalStack.Count - 1] as IScanHandler;
                        }
                    }
                    else if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] is IScanHandler)
                    {
                        scanHandler = Navigation.NavigationStack[Navigation.NavigationStack.Count - 1] as IScanHandler;
                    }

                    if (scanHandler != null)
                    {
                        var result = await InputControls.InputBox(Navigation, "Barcode Value", "Enter the text value:");

                        // A null or empty answer ends the tap without a barcode lookup.
                        if (!string.IsNullOrEmpty(result))
                        {
                            var bs = AppContainer.Container.Resolve<IBarcodeService>();
                            var barcode = await bs.Resolve(result, null);

                            // HandleScan runs on the main thread and is awaited only inside the
                            // posted action, so the tap command does not wait for it.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await (scanHandler as IScanHandler).HandleScan(barcode);
                            });
                        }
                    }
                })
            });

            label.VerticalTextAlignment = TextAlignment.Center;
        }
	}
}
