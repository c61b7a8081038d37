/*
 * Base page that shows a loading overlay through a control template while asynchronous work runs.
 * LoadAction sets IsLoading and LoadingText for the template to bind to. Once the work ends, it
 * clears IsLoading on the main thread and alerts on failure.
 */
using System;
using System.Threading.Tasks;

namespace Xamarin.Forms
{
    public class WMContentPage : ContentPage
    {
        public static readonly BindableProperty IsLoadingProperty
            = BindableProperty.Create(nameof(IsLoading), typeof(bool), typeof(WMContentPage), false, BindingMode.OneWay);

        public bool IsLoading
        {
            get => (bool)GetValue(IsLoadingProperty);
            set
            {
                // Returning early when the value is unchanged skips SetValue and the extra change
                // notification.
                if (IsLoading == value)
                    return;

                SetValue(IsLoadingProperty, value);
                OnPropertyChanged(nameof(IsLoading));
            }
        }

        public static readonly BindableProperty LoadingTextProperty
            =BindableProperty.Create(nameof(LoadingText), typeof(string), typeof(WMContentPage), "Loading", BindingMode.OneWay);

        public string LoadingText
        {
            get => (string)GetValue(LoadingTextProperty);
            set
            {
                if (string.Equals(LoadingText, value, StringComparison.Ordinal))
                    return;

                SetValue(LoadingTextProperty, value);
                OnPropertyChanged(nameof(LoadingText));
            }
        }

        public WMContentPage()
        {
            // Application.Current must exist and its resources must hold both keys before any page
            // is constructed.
            Style = (Style) Application.Current.Resources["DefaultPageStyle"];
            ControlTemplate = (ControlTemplate)Application.Current.Resources["PageWithLoaderTemplate"];
        }

        public Task LoadAction(Func<Task> action, string loadingText)
        {
            IsLoading = true;
            LoadingText = loadingText;

            // The continuation runs on success or failure, so the loader is hidden either way; the
            // returned task still completes normally after a failure.
            return action.Invoke().ContinueWith(task =>
            {
                // The continuation may run off the UI thread, so the state change and alert are
                // marshalled back.
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsLoading = false;

                    if (task.Exception != null)
                    {
                        // task.Exception is an AggregateException wrapping the action's errors.
                        DisplayAlert("Error", task.Exception.Message, "Ok");
                    }
                });
            });
        }
    }
}
