/*
 * Turns app-wide messages into dialogs, popups, toasts, badge updates, App Center calls and
 * location refreshes. SubscribeToMessages resolves shared services once, and the local handlers
 * capture them. It then registers each handler under a message name and payload type, which must
 * match what senders use. It also hooks connectivity changes, so that errors stored while offline
 * are sent to App Center once Internet access returns. Most handlers move to the main thread
 * before touching UI and hand their result back through the message's OnCompleted callback.
 * UnsubscribeToMessages detaches the same message names.
 */
using Acr.UserDialogs;
using Autofac;
using FormsToolkit;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Plugin.FilePicker;
using Plugin.Toasts;
using Rg.Plugins.Popup.Extensions;
using Obbezo.Xam.SM.Controls;
using Obbezo.Xam.SM.DeviceFeatures;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Context;
using Obbezo.Xam.SM.Models.Objects.Classes;
using Obbezo.Xam.Common.Models.Classes;
using Obbezo.Xam.SM.Models.Objects.Infrastructure;
using Obbezo.Xam.SM.Models.Services;
using Obbezo.Xam.SM.UICoordinators;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Obbezo.Xam.SM
{    
    public class Subscriptions
    {
        /// <summary>
        /// Each message is removed before it is subscribed, so calling this again replaces the
        /// handler for that name and payload type instead of adding a second one that would show
        /// every dialog twice.
        /// </summary>
        public static void SubscribeToMessages()
        {
            // These services are resolved once per call and captured by the handlers below. Every
            // later message uses these same instances until this method runs again.
            var localRepo = Models.AppContainer.Container.Resolve<Models.Objects.Interfaces.ILocalRepository>();
            var notifier = DependencyService.Get<Plugin.Toasts.IToastNotificator>();
            var errorHandler = Models.AppContainer.Container.Resolve<Models.Objects.Interfaces.IErrorHandler>();
            var unitOfWork = Models.AppContainer.Container.Resolve<Models.Interfaces.IUnitOfWork>();

            // The badge is set to the full count of SyncItem rows in the local repository, not
            // moved up or down by one. Missed or duplicate messages therefore cannot leave it off
            // by a fixed amount.
            async void handleSyncItemRemoved()
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Badge.Plugin.CrossBadge.Current.SetBadge(localRepo.QueryCount<Obbezo.Xam.SM.Models.Objects.Infrastructure.SyncItem>());
                });
            }

            // Runs on every connectivity change but only acts when the new state has Internet
            // access. It then sends each stored CapturedError to App Center, tagged with its
            // Company, User and Action.
            void networkChanged(object s1, ConnectivityChangedEventArgs e1)
            {
                try
                {
                    if (e1.NetworkAccess == NetworkAccess.Internet)
                    {
                        //attempt to report the error back
                        var capturedErrors = localRepo.QueryList<Models.Objects.Infrastructure.CapturedError>(null, true);

                        foreach (var capturedError in capturedErrors)
                        {
                            try
                            {
                                // A record with no Exception is not tracked, but it is still
                                // deleted below, so it does not sit in storage and get checked on
                                // every reconnect.
                                if (capturedError.Exception != null)
                                {
                                    Crashes.TrackError(capturedError.Exception, new Dictionary<string, string> { { "Company", capturedError.Company }, { "User", capturedError.User }, { "Action", capturedError.Action } });
                                }

                                // Deletion comes after TrackError. If tracking throws, the record
                                // stays stored and is tried again on the next reconnect.
                                localRepo.DeleteByID(capturedError);
                            }
                            catch (Exception ex1)
                            {
                                // A failure is reported per record and the loop goes on, so one
                                // bad record does not stop the rest from being sent.
                                MessagingService.Current.SendMessage("DisplayAlert", new MessagingServiceAlert { Message = $"Failed to report previous error - {ex1.Message}", Title = "Error Handler", Cancel = "OK" });
                            }
                        }
                    }
                }
                catch (Exception ex2)
                {
                    MessagingService.Current.SendMessage("DisplayAlert", new MessagingServiceAlert { Message = $"Failed to retreive error list - {ex2.Message}", Title = "Error Handler", Cancel = "OK" });
                }
            }

            // The sender's TaskCompletionSource gets true when the coordinator task finishes
            // without faulting and false when it faults. The fault itself goes to the error
            // handler, so the sender learns only success or failure.
            async void questionAnswerRequired(IMessagingService service, TaskCompletionMessageWrapper<Models.Interfaces.IQuestionAnswer, bool> message)
            {    
                await QuestionsUICoordinator.QuestionAnswerRequired(message.Data)
                     .ContinueWith(c =>
                     { 
                         message.Source?.SetResult(!c.IsFaulted);

                         // c.Exception is the AggregateException that wraps whatever the
                         // coordinator threw.
                         if (c.Exception != null)
                         {
                             errorHandler.HandleError(c.Exception);
                         }
                     });                
            }

            void displayToast(IMessagingService service, ToastRequest info)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Success is the default. A ToastType other than Success or Warning is
                    // therefore shown as a success toast.
                    var notificationType = ToastNotificationType.Success;

                    switch (info.Type)
                    {
                        case ToastRequest.ToastType.Success:
                            notificationType = ToastNotificationType.Success;
                            break;

                        case ToastRequest.ToastType.Warning:
                            notificationType = ToastNotificationType.Warning;
                            break;
                    }

                    // DurationSeconds is read as whole or fractional seconds. For example, 2.5
                    // gives a toast that shows for two and a half seconds.
                    await notifier.Notify(notificationType, info.Title, info.Description, TimeSpan.FromSeconds(info.DurationSeconds));
                });
            }

            void syncItemAdded(IMessagingService service, string info)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    Badge.Plugin.CrossBadge.Current.SetBadge(localRepo.QueryCount<Obbezo.Xam.SM.Models.Objects.Infrastructure.SyncItem>());
                });
            }

            // Sets the user id that App Center attaches to later crash and error reports.
            void userChanged(IMessagingService service, string username)
            {
                AppCenter.SetUserId(username);
            }

            // Exceptions are caught here because an async void handler has no caller that could
            // observe them.
            async void manualLocationRequested(IMessagingService service, string reason)
            {
                try
                {
                    await DeviceFeatures.Geolocation.ManualUpdateLocation();
                }
                catch (Exception ex1)
                {
                    errorHandler.HandleError(ex1);
                }
            }

            // Number input gets a native prompt that repeats until validation passes or the user
            // cancels. Every other input type opens an EditorPopup that takes the whole request.
            void determineInput(IMessagingService service, MessagingServiceAskInput info)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (info.InputType == Obbezo.Xam.Common.Models.Classes.InputType.Number)
                    {
                        var validResult = false;

                        // Each loop pass shows one prompt and waits for its answer. A failed
                        // Validate leaves validResult false, so the same question is asked again
                        // with a fresh completion source.
                        while (!validResult)
                        {
                            var validResultTCS = new TaskCompletionSource<bool>();

                            // The cast maps the shared InputType to the Acr.UserDialogs enum by
                            // numeric value, so both enums must keep matching values. CurrentValue
                            // is shown only as a placeholder, not as prefilled text.
                            UserDialogs.Instance.Prompt(new PromptConfig
                            {
                                InputType = (Acr.UserDialogs.InputType)info.InputType,
                                CancelText = "Cancel",
                                Message = info.Question,
                                OkText = "OK",
                                Placeholder = info.CurrentValue,
                                IsCancellable = true,
                                OnAction = result =>
                                {
                                    // Validate runs only when the user pressed OK. Cancel, or a
                                    // request with no validator, counts as valid and ends the
                                    // loop.
                                    if (result.Ok && info.Validate != null)
                                    {
                                        validResult = info.Validate(result.Value);
                                    }
                                    else
                                    {
                                        validResult = true;
                                    }

                                    validResultTCS.TrySetResult(validResult);

                                    if (validResult)
                                    {
                                        // On cancel, OnCompleted receives an empty string rather
                                        // than the current value. Callers have to treat "" as
                                        // cancelled.
                                        if (result.Ok)
                                        {
                                            info?.OnCompleted?.Invoke(result.Value);
                                        }
                                        else
                                        {
                                            info?.OnCompleted?.Invoke("");
                                        }
                                    }
                                }
                            });

                            // Waiting here keeps the loop from opening a new prompt before the
                            // user has answered the current one.
                            await validResultTCS.Task;
                        }
                    }
                    else
                    {
                        await App.Current.MainPage.Navigation.PushPopupAsync(new EditorPopup(info));
                    }
                });
            }

            // Connectivity events arrive outside this messaging system, so networkChanged is
            // attached to the event directly rather than subscribed by message name.
            Connectivity.ConnectivityChanged += networkChanged;

            MessagingService.Current.Unsubscribe<MessagingServiceAlert>("DisplayAlert");
            // Senders may post from background threads, so each dialog handler below first moves
            // to the main thread. OnCompleted fires only after the user dismisses the alert, which
            // lets senders chain steps after it.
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

                    info?.OnCompleted?.Invoke();
                });
            });

            MessagingService.Current.Unsubscribe<MessagingServiceChoice>("DisplayBlockingQuestion");
            MessagingService.Current.Subscribe<MessagingServiceChoice>("DisplayBlockingQuestion", (service, info) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Only the cancel button and the listed items are shown, with no destructive
                    // button. OnCompleted receives the text that the action sheet returns for the
                    // chosen button.
                    var choice = await UserDialogs.Instance.ActionSheetAsync(info.Title, info.Cancel, null, null, info.Items.ToArray());
                    info?.OnCompleted?.Invoke(choice);
                });
            });

            MessagingService.Current.Unsubscribe<MessagingServiceQuestion>("DisplayQuestion");
            MessagingService.Current.Subscribe<MessagingServiceQuestion>("DisplayQuestion", (service, info) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // The answer is true when the user taps the Positive text and false for the
                    // Negative text.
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

            MessagingService.Current.Unsubscribe<MessagingServiceAskDateTime>("DisplayDateTimeDialog");
            MessagingService.Current.Subscribe<MessagingServiceAskDateTime>("DisplayDateTimeDialog", async (service, info) =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // SelectedDate seeds the picker with the request's DateTime, and the picker's
                    // resulting SelectedDate goes back to the sender.
                    var result = await UserDialogs.Instance.DatePromptAsync(new DatePromptConfig
                    {
                        iOSPickerStyle = iOSPickerStyle.Inline,
                        Title = info.Title,
                        SelectedDate = info.DateTime
                    });

                    info?.OnCompleted(result.SelectedDate);
                });
            });

            MessagingService.Current.Unsubscribe<MessagingServiceAskTimePeriod>("DisplayTimePeriodDialog");
            MessagingService.Current.Subscribe<MessagingServiceAskTimePeriod>("DisplayTimePeriodDialog", async (service, info) =>
            {
                // The result is reported when the popup disappears, whatever closed it.
                // OnCompleted therefore receives SelectedTimePeriod as the page holds it at that
                // moment.
                var PopupPage = new TimePeriodPickerPopupPage(info.TimePeriod, info.Title);
                PopupPage.Disappearing += (s, ea) =>
                {
                    info.OnCompleted?.Invoke(PopupPage.SelectedTimePeriod);
                };
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(PopupPage);
            });

            MessagingService.Current.Unsubscribe<MessagingServiceMultiSelect>("DisplayMultiChoice");
            MessagingService.Current.Subscribe<MessagingServiceMultiSelect>("DisplayMultiChoice", async (service, info) =>
            {
                var PopupPage = new MultiPickerPopupPage();
                PopupPage.Items = info.Items;
                // Selected items travel as one comma-space separated string. For example, "Red,
                // Blue" becomes the list Red, Blue, and empty pieces are dropped, so "Red, , Blue"
                // gives the same two items. A null string starts with nothing selected.
                if (info.SelectedItems != null)
                {
                    PopupPage.SelectedItems = info.SelectedItems.Split(new[] { ", " }, StringSplitOptions.RemoveEmptyEntries).ToList();
                }
                else
                {
                    PopupPage.SelectedItems = new List<string>();
                }

                // When the popup closes, the selection is joined back with ", ", so the sender
                // gets a string in the same format it sent.
                PopupPage.Disappearing += (s, ea) =>
                {
                    info.OnCompleted?.Invoke(
                    string.Join(", ",
                        PopupPage.SelectedItems.Select(c => c.ToString())
                               )
                            );
                };
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(PopupPage);
            });

            MessagingService.Current.Unsubscribe<MessagingServiceAskInput>("DisplayAskInput");
            MessagingService.Current.Subscribe<MessagingServiceAskInput>("DisplayAskInput", (service, info) =>
            {
                determineInput(service, info);
            });

            MessagingService.Current.Unsubscribe<MessagingServiceAskFile>("DisplayAskPhoto");
            MessagingService.Current.Subscribe<MessagingServiceAskFile>("DisplayAskPhoto", async (service, info) =>
            {
                // The coordinator is resolved for each request rather than captured at the top. A
                // null result from it is passed on as a null path.
                var fileRequiredCoordinator = Models.AppContainer.Container.Resolve<Obbezo.Xam.SM.Interfaces.IFileRequiredCoordinator>();
                var fileResult = await fileRequiredCoordinator.GetFilePath(info.Title, Obbezo.Xam.SM.Interfaces.GetFileTypes.Photo);

                info.OnCompleted?.Invoke(fileResult?.Path);
            });

            MessagingService.Current.Unsubscribe<MessagingServiceAskFile>("DisplayAskFile");
            MessagingService.Current.Subscribe<MessagingServiceAskFile>("DisplayAskFile", async (service, info) =>
            {
                // A null pick result, which the null-conditional allows for, reaches OnCompleted
                // as a null path.
                var photo = await CrossFilePicker.Current.PickFile();
                info.OnCompleted?.Invoke(photo?.FilePath);
            });

            MessagingService.Current.Unsubscribe<TaskCompletionMessageWrapper<Obbezo.Xam.SM.Models.Interfaces.IQuestionAnswer, bool>>("QuestionAnswerRequired");
            // The payload carries the question and the TaskCompletionSource that
            // questionAnswerRequired completes, so the sender can await the outcome.
            MessagingService.Current.Subscribe<TaskCompletionMessageWrapper<Obbezo.Xam.SM.Models.Interfaces.IQuestionAnswer, bool>>("QuestionAnswerRequired", questionAnswerRequired);

            MessagingService.Current.Unsubscribe<Action<UserLogin>>("CurrentUserLoginRequired");
            // The callback runs at once on the calling thread with the current login from
            // SMAppContext, so senders get a reply without waiting on the UI.
            MessagingService.Current.Subscribe<Action<UserLogin>>("CurrentUserLoginRequired", (service, onComplete) =>
            {
                onComplete?.Invoke(SMAppContext.Instance.CurrentUserLogin);
            });

            MessagingService.Current.Unsubscribe<ToastRequest>("DisplayToast");
            MessagingService.Current.Subscribe<ToastRequest>("DisplayToast", displayToast);

            MessagingService.Current.Unsubscribe<string>("SyncItemRemoved");
            // The string payload is ignored because the badge recount needs no input.
            MessagingService.Current.Subscribe<string>("SyncItemRemoved", ((svc, info) => handleSyncItemRemoved()));

            MessagingService.Current.Unsubscribe<string>("SyncItemAdded");
            MessagingService.Current.Subscribe<string>("SyncItemAdded", syncItemAdded);

            MessagingService.Current.Unsubscribe<string>("UserChanged");
            MessagingService.Current.Subscribe<string>("UserChanged", userChanged);

            MessagingService.Current.Unsubscribe<string>("ManualLocationRequested");
            MessagingService.Current.Subscribe<string>("ManualLocationRequested", manualLocationRequested);
        }

        /// <summary>
        /// Removes each of the sixteen message subscriptions made in SubscribeToMessages. Each call
        /// must use the same name and payload type that was used to subscribe, or nothing is
        /// removed.
        /// </summary>
        public static void UnsubscribeToMessages()
        {
            MessagingService.Current.Unsubscribe<MessagingServiceAlert>("DisplayAlert");
            MessagingService.Current.Unsubscribe<MessagingServiceChoice>("DisplayBlockingQuestion");
            MessagingService.Current.Unsubscribe<MessagingServiceQuestion>("DisplayQuestion");
            MessagingService.Current.Unsubscribe<MessagingServiceAskDateTime>("DisplayDateTimeDialog");
            MessagingService.Current.Unsubscribe<MessagingServiceAskTimePeriod>("DisplayTimePeriodDialog");
            MessagingService.Current.Unsubscribe<MessagingServiceMultiSelect>("DisplayMultiChoice");
            MessagingService.Current.Unsubscribe<MessagingServiceAskInput>("DisplayAskInput");
            MessagingService.Current.Unsubscribe<MessagingServiceAskFile>("DisplayAskPhoto");
            MessagingService.Current.Unsubscribe<MessagingServiceAskFile>("DisplayAskFile");

            MessagingService.Current.Unsubscribe<TaskCompletionMessageWrapper<Obbezo.Xam.SM.Models.Interfaces.IQuestionAnswer, bool>>("QuestionAnswerRequired");
            MessagingService.Current.Unsubscribe<Action<UserLogin>>("CurrentUserLoginRequired");
            MessagingService.Current.Unsubscribe<ToastRequest>("DisplayToast");
            MessagingService.Current.Unsubscribe<string>("SyncItemRemoved");
            MessagingService.Current.Unsubscribe<string>("SyncItemAdded");
            MessagingService.Current.Unsubscribe<string>("UserChanged");
            MessagingService.Current.Unsubscribe<string>("ManualLocationRequested");
        }
    }
}
