/*
 * Android entry activity that prepares the platform plugins and Xamarin.Forms, then loads the
 * shared App. OnCreate does the setup and a failure there is rethrown. It pins the font scale,
 * forces the light theme, copies the theme's accent color into Forms and listens for a request to
 * start location tracking. OnBackPressed lets open popups and then the app's own navigation take
 * the back press before the activity handles it.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Acr.UserDialogs;
using AndroidX.AppCompat.App;
using Xamarin.Forms.Platform.Android;

using Data = FormsToolkit.MessagingService;

namespace Obbezo.Xam.SM.Droid
{
    /// <summary>
    /// Listing these configuration changes keeps Android from recreating the activity on rotation,
    /// keyboard, UI mode or screen size changes, so the loaded Forms app survives them.
    /// </summary>
    [Activity(Label = "@string/app_name", Icon = "@drawable/icon", Theme="@style/MyTheme", ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenLayout | ConfigChanges.UiMode | ConfigChanges.ScreenSize | ConfigChanges.SmallestScreenSize)]


    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Set to the most recently created instance at the start of OnCreate.
        /// </summary>
        public static Activity ThisActivity { get; set; }
        protected override void OnCreate(Bundle bundle)
        {
            try
            {
                ThisActivity = this;



                // Forms reads these layout resources in base.OnCreate, so they are assigned before
                // that call.
                FormsAppCompatActivity.TabLayoutResource = Resource.Layout.Tabbar;
                FormsAppCompatActivity.ToolbarResource = Resource.Layout.Toolbar;


                Xamarin.Forms.DependencyService.Register<Plugin.Toasts.ToastNotificatorImplementation>();

                Plugin.Toasts.ToastNotificatorImplementation.Init(this, null);

                UserDialogs.Init(this);
                base.OnCreate(bundle);

                Rg.Plugins.Popup.Popup.Init(this);

                global::FFImageLoading.Forms.Platform.CachedImageRenderer.Init(true);


                // Pins the font scale at 1 so the system text size setting does not enlarge text;
                // with a density of 2.0, ScaledDensity becomes 1 × 2.0 = 2.0.
                var configuration = Resources.Configuration;
                configuration.FontScale = 1;
                DisplayMetrics metrics = new DisplayMetrics();
                WindowManager.DefaultDisplay.GetMetrics(metrics);
                metrics.ScaledDensity = configuration.FontScale * metrics.Density;
                this.BaseContext.Resources.UpdateConfiguration(configuration, metrics);

                ZXing.Net.Mobile.Forms.Android.Platform.Init();

                Xamarin.Essentials.ExperimentalFeatures.Enable("ShareFileRequest_Experimental");

                // Forms flags only take effect when set before Forms.Init.
                global::Xamarin.Forms.Forms.SetFlags("FastRenderers_Experimental", "CollectionView_Experimental");
                global::Xamarin.Forms.Forms.Init(this, bundle);

                Xamarin.Essentials.Platform.Init(this, bundle);

                // Keeps the app in light mode whatever the system dark setting is.
                AppCompatDelegate.DefaultNightMode = AppCompatDelegate.ModeNightNo;


                global::Xamarin.FormsMaps.Init(this, bundle);


                SQLitePCL.Batteries_V2.Init();




                var typedValue = new Android.Util.TypedValue();
                Theme.ResolveAttribute(Resource.Attribute.colorAccent, typedValue, true);
                var androidColor = new Android.Graphics.Color(typedValue.Data);
                // The setter of Color.Accent is not public, so the theme accent is written through
                // reflection; Android channels run from 0 to 255, so a red of 255 becomes 1.0.
                var prop = typeof(Xamarin.Forms.Color).GetProperty("Accent", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);
                var formsColor = new Xamarin.Forms.Color(androidColor.R / 255.0, androidColor.G / 255.0, androidColor.B / 255.0, androidColor.A / 255.0);
                prop.SetValue(null, formsColor, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic, null, null, System.Globalization.CultureInfo.CurrentCulture);


                // On "StartTrackingLocation", the location service starts on a background thread
                // if tracking is wanted; a null helper counts as not running.
                FormsToolkit.MessagingService.Current.Subscribe("StartTrackingLocation", service =>
                {
                    if (Obbezo.Xam.SM.DeviceFeatures.Geolocation.ShouldTrack)
                    {
                        System.Threading.Tasks.Task.Run(() =>
                        {
                            if (Services.GeolocationHelper.Current?.IsRunning != true)
                                Services.GeolocationHelper.StartLocationService();
                        });
                    }
                });

                this.Window.AddFlags(Android.Views.WindowManagerFlags.DrawsSystemBarBackgrounds);

                
                LoadApplication(new App());

                
                // Read after LoadApplication so the value is in place once the App exists.
                App.DisplayScaleFactor = Resources.DisplayMetrics.Density;

                Microsoft.AppCenter.AppCenter.Start("APPCENTER_APP_SECRET", typeof(Microsoft.AppCenter.Analytics.Analytics), typeof(Microsoft.AppCenter.Crashes.Crashes), typeof(Microsoft.AppCenter.Distribute.Distribute));
                // Sends the current username, or null when no user is logged in.
                Data.Current.SendMessage<string>("UserChanged", Models.Context.SMAppContext.Instance.CurrentUserLogin?.Username);

            }
            catch (Exception)
            {
                throw;
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Android.Content.PM.Permission[] grantResults)
        {
            // Permission results go to Xamarin.Essentials so its pending permission requests can
            // complete.
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);

        }

        public override void OnBackPressed()
        {
            // An open popup takes the back press first.
            if (Rg.Plugins.Popup.Popup.SendBackPressed())
                return;
            var task = ((App)Xamarin.Forms.Application.Current).TryGoBack();
            task.Wait();
            // The default back behavior runs only when TryGoBack returns true.
            if (task.Result)
            {
                base.OnBackPressed();
            }
        }

       
    }
}
