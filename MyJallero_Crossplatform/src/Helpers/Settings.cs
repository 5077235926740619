/*
 * Persists the device token in the Plugin.Settings store so it outlasts the app session; reading
 * before any value is stored returns an empty string.
 */
using System.Collections.Generic;

using Plugin.Settings;
using Plugin.Settings.Abstractions;

namespace MyJallero_Crossplatform.Helpers
{
    public static class Settings
    {
        private const string DeviceTokenKey = "deviceToken_key";
        private static readonly string DeviceTokenDefault = string.Empty;

        private static ISettings AppSettings
        {
            // Resolved on each access, not cached.
            get { return CrossSettings.Current; }
        }

        public static string DeviceToken
        {
            get { return AppSettings.GetValueOrDefault<string>(DeviceTokenKey, DeviceTokenDefault); }
            set { AppSettings.AddOrUpdateValue<string>(DeviceTokenKey, value); }
        }
    }
}
