using System;
using System.Linq;
using Acr.UserDialogs;
using Autofac;
using FormsToolkit;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Obbezo.Xam.SFDC.Models.Stock;
using Obbezo.Xam.SFDC.Views.Stock;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC
{
    /// <summary>
    /// Wires the app-wide message names the shop-floor view models and models send to the dialog,
    /// sound, scanner and popup code that answers them.
    /// </summary>
    public class Subscriptions
    {
        /// <summary>
        /// Registers all message handlers. The container must already be built. Each message is
        /// unsubscribed first, so calling this again replaces the handlers.
        /// </summary>
        public static void SubscribeToMessages()
        {
            var soundPlayer = AppContainer.Container.Resolve<ISoundPlayer>();
            var errorHandler = AppContainer.Container.Resolve<IErrorHandler>();

            MessagingService.Current.Unsubscribe("DisplayAlert");
            MessagingService.Current.Subscribe<MessagingServiceAlert>("DisplayAlert", (service, info) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await UserDialogs.Instance.AlertAsync(new AlertConfig
                    {
                        Message = info.Message,
                        Title = info.Title,
                        OkText = info.Cancel
                    });

                    // OnCompleted runs only after the alert has been dismissed.
                    info?.OnCompleted?.Invoke();
                });
            });

            MessagingService.Current.Unsubscribe("PlaySound");
            MessagingService.Current.Subscribe<string>("PlaySound", (service, sound) =>
            {
                // Alerts sent without a sound pass null.
                if (string.IsNullOrEmpty(sound))
                    return;

                try
                {
                    soundPlayer.PlaySound(sound);
                }
                catch (Exception ex)
                {
                    errorHandler.HandleError(ex, "Playing a sound", true);
                }
            });

            MessagingService.Current.Unsubscribe("DisplayQuestion");
            MessagingService.Current.Subscribe<MessagingServiceQuestion>("DisplayQuestion", (service, info) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var answer = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig
                    {
                        Message = info.Question,
                        Title = info.Title,
                        OkText = info.Positive,
                        CancelText = info.Negative
                    });

                    info?.OnCompleted?.Invoke(answer);
                });
            });

            MessagingService.Current.Unsubscribe("DisplayBlockingQuestion");
            MessagingService.Current.Subscribe<MessagingServiceChoice>("DisplayBlockingQuestion", (service, info) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The sender waits for the choice; the cancel button gives its own text back.
                    var choice = await UserDialogs.Instance.ActionSheetAsync(info.Title, info.Cancel, null, null, info.Items.ToArray());
                    info?.OnCompleted?.Invoke(choice);
                });
            });

            MessagingService.Current.Unsubscribe("BarcodeReset");
            MessagingService.Current.Subscribe<string>("BarcodeReset", (service, info) =>
            {
                App.BarcodeReset();
            });

            MessagingService.Current.Unsubscribe("SerialsRequired");
            MessagingService.Current.Subscribe<SerialsRequiredArgs>("SerialsRequired", (service, args) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    try
                    {
                        // The popup completes the sender's request through the args' callback when
                        // it closes.
                        await App.PushModalAsync(new SerialRequiredPopup(args));
                    }
                    catch (Exception ex)
                    {
                        errorHandler.HandleError(ex, "Selecting serial numbers");
                    }
                });
            });
        }
    }
}
