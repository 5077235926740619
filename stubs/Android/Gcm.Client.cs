// Stand-in for the GCM client component (Gcm.Client) and, in GcmServer, the GCM server's part:
// registration hands a new id to the app's service, and a pushed message reaches its OnMessage,
// both through the app's GcmBroadcastReceiverBase as GCM does.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;

namespace Gcm.Client
{
    public static class GcmClient
    {
        private static string registrationId;
        private static Type receiverType;

        public static void CheckDevice(Context context) { }

        /// <summary>Finds the app's receiver, as the manifest would name it to GCM.</summary>
        public static void CheckManifest(Context context)
        {
            receiverType = context.GetType().Assembly.GetTypes().FirstOrDefault(type => !type.IsAbstract && type.BaseType != null
                && type.BaseType.IsGenericType && type.BaseType.GetGenericTypeDefinition() == typeof(GcmBroadcastReceiverBase<>))
                ?? throw new InvalidOperationException("No GcmBroadcastReceiverBase in the app");
        }

        public static void Register(Context context, params string[] senderIds)
        {
            registrationId = registrationId ?? Guid.NewGuid().ToString("N");
            var intent = new Intent("com.google.android.c2dm.intent.REGISTRATION").PutExtra("registration_id", registrationId);
            Receive(context, intent);
        }

        public static string GetRegistrationId(Context context) => registrationId;

        internal static void Receive(Context context, Intent intent)
        {
            var receiver = (IReceiver)Activator.CreateInstance(receiverType);
            receiver.OnReceive(context, intent);
        }
    }

    /// <summary>The GCM server's part: delivers a push message, its data as the intent's extras.</summary>
    public static class GcmServer
    {
        public static void Send(Context context, IDictionary<string, string> data)
        {
            var intent = new Intent("com.google.android.c2dm.intent.RECEIVE");
            foreach (var pair in data)
            {
                intent.PutExtra(pair.Key, pair.Value);
            }
            GcmClient.Receive(context, intent);
        }
    }

    internal interface IReceiver
    {
        void OnReceive(Context context, Intent intent);
    }

    public abstract class GcmBroadcastReceiverBase<TService> : IReceiver where TService : GcmServiceBase, new()
    {
        void IReceiver.OnReceive(Context context, Intent intent) => new TService().Handle(context, intent);
    }

    public abstract class GcmServiceBase
    {
        protected GcmServiceBase(params string[] senderIds) { }

        internal void Handle(Context context, Intent intent)
        {
            // The stand-in only registers and delivers messages; it never unregisters or fails.
            if (intent.Action.EndsWith("REGISTRATION"))
                OnRegistered(context, intent.Extras.GetString("registration_id"));
            else
                OnMessage(context, intent);
        }

        protected abstract void OnRegistered(Context context, string registrationId);
        protected abstract void OnUnRegistered(Context context, string registrationId);
        protected abstract void OnMessage(Context context, Intent intent);
        protected abstract void OnError(Context context, string errorId);
    }
}
