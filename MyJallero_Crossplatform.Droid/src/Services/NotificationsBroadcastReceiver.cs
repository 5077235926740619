namespace MyJallero_Crossplatform.Droid.Services
{
    using Android.App;
    using Android.Content;
    using Android.Util;
    using Gcm.Client;
    using MyJallero_Crossplatform.Data;
    using MyJallero_Crossplatform.Helpers;

    /// <summary>
    /// Receives GCM's registration and push messages and hands them to the push service.
    /// </summary>
    public class NotificationsBroadcastReceiver : GcmBroadcastReceiverBase<PushHandlerService>
    {
        public static string[] senderIDs = { ProjectVariables.GCM_SENDER_ID };
    }

    /// <summary>
    /// Keeps the registration id, and turns each push message into a notification whose tap opens
    /// the page the message names.
    /// </summary>
    public class PushHandlerService : GcmServiceBase
    {
        public PushHandlerService() : base(NotificationsBroadcastReceiver.senderIDs)
        {
        }

        protected override void OnRegistered(Context context, string registrationId)
        {
            ProjectVariables.regID = registrationId;
            ProjectVariables.deviceType = "android";
            Settings.DeviceToken = registrationId;
        }

        protected override void OnUnRegistered(Context context, string registrationId)
        {
            ProjectVariables.regID = null;
            Settings.DeviceToken = string.Empty;
        }

        /// <summary>
        /// The message's "page" value is what App opens on the tap, e.g. "events" or
        /// "other,https://site.example/page".
        /// </summary>
        protected override void OnMessage(Context context, Intent intent)
        {
            var message = intent.Extras.GetString("message");
            ProjectVariables.notificationDestination = intent.Extras.GetString("page");

            var pendingIntent = PendingIntent.GetActivity(context, 0, new Intent(context, typeof(MainActivity)), PendingIntentFlags.OneShot);
            var notification = new Notification.Builder(context)
                .SetContentTitle("MyJallero")
                .SetContentText(message)
                .SetContentIntent(pendingIntent)
                .Build();

            ((NotificationManager)context.GetSystemService(Context.NotificationService)).Notify(0, notification);
        }

        protected override void OnError(Context context, string errorId)
        {
            Log.Error("MyJallero", "GCM error: " + errorId);
        }
    }
}
