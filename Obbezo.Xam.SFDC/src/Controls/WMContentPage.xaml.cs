using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Obbezo.Xam.SFDC.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WMContentPage : ContentPage
    {
        /// <summary>
        /// Controls if the page is in a loading state (IsBusy) and shows a overlay indicator with a loading text
        /// </summary>
        public bool IsLoading
        {
            get
            {
                return (bool)GetValue(IsLoadingProperty);
            }
            set
            {
                // Only the CLR setter skips unchanged values; bindings and direct SetValue calls
                // go straight to the bindable property.
                if (this.IsLoading != value)
                {
                    this.SetValue(IsLoadingProperty, value);
                    this.OnPropertyChanged("IsLoading");
                }
            }
        }

        public static readonly BindableProperty IsLoadingProperty =
          BindableProperty.Create("IsLoading", typeof(bool), typeof(WMContentPage), false, BindingMode.TwoWay);

        /// <summary>
        /// Controls the text that is visible in the overlay if IsLoading is true
        /// </summary>
        public string LoadingText
        {
            get
            {
                return (string)GetValue(LoadingTextProperty);
            }
            set
            {
                if (!string.Equals(this.LoadingText, value, StringComparison.Ordinal))
                {
                    this.SetValue(LoadingTextProperty, value);
                    this.OnPropertyChanged("LoadingText");
                }
            }
        }

        public static readonly BindableProperty LoadingTextProperty =
          BindableProperty.Create("LoadingText", typeof(string), typeof(WMContentPage), "Loading", BindingMode.TwoWay);

        /// <summary>
        /// Invio evento cuando se da clic en el botón back
        /// </summary>
        public event EventHandler OnCancel;

        /// <summary>
        /// Controls if the page is in a background loading state (IsBusy) and shows a overlay indicator without restricting user interaction
        /// </summary>
        public bool IsBackgroundLoading
        {
            get
            {
                return (bool)GetValue(IsBackgroundLoadingProperty);
            }
            set
            {
                if (this.IsBackgroundLoading != value)
                {
                    this.SetValue(IsBackgroundLoadingProperty, value);
                    this.OnPropertyChanged("IsBackgroundLoading");
                }
            }
        }

        public static readonly BindableProperty IsBackgroundLoadingProperty =
          BindableProperty.Create("IsBackgroundLoading", typeof(bool), typeof(WMContentPage), false, BindingMode.TwoWay);

        /// <summary>
        /// Both keys must exist in Application.Current.Resources before any page is built, or the
        /// lookup throws here.
        /// </summary>
        public WMContentPage()
        {
            this.Style = (Style)Application.Current.Resources["DefaultPageStyle"];
            this.ControlTemplate = (ControlTemplate)Application.Current.Resources["PageWithLoaderTemplate"];
        }

        protected override bool OnBackButtonPressed()
        {
            // Subscribers run before the base handler decides whether back navigation goes ahead.
            OnCancel?.Invoke(this, new EventArgs());
            return base.OnBackButtonPressed();
        }

        /// <summary>
        /// Evento que ocurre cuando deja de aparecer la página
        /// </summary>
        public event EventHandler OnClose;

        protected override void OnDisappearing()
        {
            OnClose?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Shows the overlay, runs the action, then hides it. Completes with true on success, or
        /// false after an alert listing every exception message, e.g. two failures "A" and "B" show
        /// "A, B".
        /// </summary>
        public Task<bool> LoadAction(Func<Task> action, string loadingText)
        {
            this.IsLoading = true;
            this.LoadingText = loadingText;

            return action.Invoke().ContinueWith((task) =>
            {
                TaskCompletionSource<bool> tcs = new TaskCompletionSource<bool>();

                // The continuation need not run on the UI thread, so page state and the alert are
                // marshalled to it.
                Device.BeginInvokeOnMainThread(() =>
                {
                    this.IsLoading = false;
                    if (task.Exception == null)
                    {
                        tcs.SetResult(true);
                    }
                    else
                    {
                        this.DisplayAlert("Error", String.Join(", ", task.Exception.InnerExceptions.Select(c => c.Message).ToArray()), "OK");
                        tcs.SetResult(false);
                    }
                });

                // Blocks until the main-thread block sets the result, so callers see completion
                // only after IsLoading is cleared.
                return tcs.Task.Result;
            });
        }
    }
}
