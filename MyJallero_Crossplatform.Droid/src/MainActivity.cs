/*
 * Starts the Android app: initializes Xamarin.Forms, registers the device for GCM push messages,
 * and records the screen size in dp before loading the shared App.
 */
namespace MyJallero_Crossplatform.Droid
{
    using Android.App;
    using Android.Content.PM;
    using Android.OS;
    using Android.Util;
    using MyJallero_Crossplatform.Droid.Services;
    using Gcm.Client;
    using Xamarin.Forms.Platform.Android;

    [Activity(Label = "MyJallero", Icon = "@drawable/chevron", MainLauncher = true, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class MainActivity : FormsApplicationActivity
    {
        #region Public properties
       
        /// <summary>
        /// Set only in OnCreate, so they stay zero until the activity is created.
        /// </summary>
        public static int heightDp { get; private set; }
        public static int widthDp { get; private set; }
        #endregion

        #region Protected methods

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Xamarin.Forms.Forms.Init(this, bundle);

            // Check to ensure everything's set up right
            GcmClient.CheckDevice(this);
            GcmClient.CheckManifest(this);
            GcmClient.Register(this, NotificationsBroadcastReceiver.senderIDs);

            var metrics = this.Resources.DisplayMetrics;
            heightDp = ConvertPixelsToDp(metrics.HeightPixels);
            widthDp = ConvertPixelsToDp(metrics.WidthPixels);

            this.LoadApplication(new App());
        }

        #endregion

        private int ConvertPixelsToDp(float pixelValue)
        {
            // Divides by display density and truncates: 1920 pixels at density 3.0 give 640 dp.
            return (int)(pixelValue / Resources.DisplayMetrics.Density);
        }
    }
}
