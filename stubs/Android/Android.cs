// Stand-in for Android itself (Mono.Android): activities, contexts, intents, bundles, the display
// and notifications. An intent for one of the app's activities starts it as Android does; any
// other intent goes to another app, so it is printed and kept in Context.StartedIntents.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Util;

namespace Android.OS
{
    /// <summary>
    /// The main thread's message queue: work posted from other threads (await continuations,
    /// Device.BeginInvokeOnMainThread) runs on the main thread while it pumps the queue.
    /// </summary>
    public sealed class Looper : SynchronizationContext
    {
        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private bool quit;

        public static Looper MainLooper { get; private set; }

        public Thread Thread { get; } = Thread.CurrentThread;

        /// <summary>Makes the calling thread the app's main thread, as the app's process starts.</summary>
        internal static void PrepareMainLooper()
        {
            if (MainLooper?.Thread != Thread.CurrentThread || MainLooper.quit) MainLooper = new Looper();
            SetSynchronizationContext(MainLooper);
        }

        public override void Post(SendOrPostCallback callback, object state)
        {
            if (!quit) queue.Add(() => callback(state));
        }

        /// <summary>Ends the queue, as the app's process ends: work still waiting or posted later never runs.</summary>
        public void Quit() => quit = true;

        /// <summary>Runs the posted work on the calling (main) thread for that long.</summary>
        public void RunFor(TimeSpan time)
        {
            var end = DateTime.UtcNow + time;
            while (!quit && end > DateTime.UtcNow && queue.TryTake(out var work, end - DateTime.UtcNow))
            {
                work();
            }
        }
    }

    public class Bundle
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public object Get(string key) => values.TryGetValue(key, out var value) ? value : null;

        public string GetString(string key) => Get(key) as string;

        public override string ToString() => "{" + string.Join(", ", values.Select(v => v.Key + "=" + v.Value)) + "}";
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public int HeightPixels { get; set; }
        public int WidthPixels { get; set; }
        public float Density { get; set; }
    }

    public static class Log
    {
        public static void Error(string tag, string message) => Console.Error.WriteLine("E/" + tag + ": " + message);
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        /// <summary>The phone's display: a phone by default; the launcher or a test may set another.</summary>
        public static Resources System { get; set; } = Phone();

        public DisplayMetrics DisplayMetrics { get; set; }

        public static Resources Phone() => Display(1080, 1920, 3.0f);

        public static Resources Display(int widthPixels, int heightPixels, float density) =>
            new Resources { DisplayMetrics = new DisplayMetrics { WidthPixels = widthPixels, HeightPixels = heightPixels, Density = density } };
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }
}

namespace Android.Content
{
    public class Context
    {
        public const string NotificationService = "notification";

        /// <summary>The intents that went to other apps (browser, dialer, calendar), oldest first.</summary>
        public static List<Intent> StartedIntents { get; } = new List<Intent>();

        public Resources Resources => Resources.System;

        public object GetSystemService(string name) => name == NotificationService ? new Android.App.NotificationManager() : null;

        public void StartActivity(Intent intent)
        {
            if (intent.Component != null && typeof(Android.App.Activity).IsAssignableFrom(intent.Component))
            {
                var activity = (Android.App.Activity)Activator.CreateInstance(intent.Component);
                activity.Create();
                return;
            }

            Console.WriteLine("[Android] startActivity " + intent);
            StartedIntents.Add(intent);
        }
    }

    public class Intent
    {
        public const string ActionEdit = "android.intent.action.EDIT";
        public const string ActionView = "android.intent.action.VIEW";

        public Intent(string action) { Action = action; }

        public Intent(Context context, Type type) { Component = type; }

        public string Action { get; set; }
        public string Type { get; private set; }
        public string Data { get; set; }
        public Type Component { get; }
        public Bundle Extras { get; } = new Bundle();

        public Intent SetType(string type) { Type = type; return this; }

        public Intent PutExtra(string name, long value) { Extras.values[name] = value; return this; }

        public Intent PutExtra(string name, string value) { Extras.values[name] = value; return this; }

        public override string ToString() =>
            "action=" + Action + " type=" + Type + " data=" + Data + " component=" + Component?.Name + " extras=" + Extras;
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
        public Android.Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    public class Activity : Context
    {
        public bool IsFinishing { get; private set; }

        internal void Create()
        {
            Looper.PrepareMainLooper();
            OnCreate(null);
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>The phone's back key: with nothing left to handle it, the activity finishes.</summary>
        public virtual void OnBackPressed() => Finish();

        public void Finish()
        {
            IsFinishing = true;
            Console.WriteLine("[Android] " + GetType().Name + " finished");
        }
    }

    public class PendingIntent
    {
        private Context context;
        private Intent intent;

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) =>
            new PendingIntent { context = context, intent = intent };

        /// <summary>What a tap on the notification does: starts the intent's activity.</summary>
        public void Send() => context.StartActivity(intent);
    }

    [Flags]
    public enum PendingIntentFlags
    {
        OneShot = 0x40000000,
    }

    public class Notification
    {
        public string ContentTitle { get; private set; }
        public string ContentText { get; private set; }
        public PendingIntent ContentIntent { get; private set; }

        public class Builder
        {
            private readonly Notification notification = new Notification();

            public Builder(Context context) { }

            public Builder SetContentTitle(string title) { notification.ContentTitle = title; return this; }
            public Builder SetContentText(string text) { notification.ContentText = text; return this; }
            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }
            public Notification Build() => notification;
        }
    }

    public class NotificationManager
    {
        /// <summary>The notifications in the phone's notification drawer, newest last.</summary>
        public static List<Notification> Posted { get; } = new List<Notification>();

        public void Notify(int id, Notification notification)
        {
            Console.WriteLine("[Android] notification: " + notification.ContentTitle + ": " + notification.ContentText);
            Posted.Add(notification);
        }
    }
}
