// Stand-in for Xam.Plugins.Settings: the phone's key/value storage, kept for the life of the
// process. Only the members this project calls.
using System.Collections.Generic;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        T GetValueOrDefault<T>(string key, T defaultValue);
        bool AddOrUpdateValue<T>(string key, T value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new ProcessSettings();

        private class ProcessSettings : ISettings
        {
            private readonly Dictionary<string, object> values = new Dictionary<string, object>();

            public T GetValueOrDefault<T>(string key, T defaultValue)
            {
                lock (values)
                {
                    return values.TryGetValue(key, out var value) ? (T)value : defaultValue;
                }
            }

            public bool AddOrUpdateValue<T>(string key, T value)
            {
                lock (values)
                {
                    var changed = !values.TryGetValue(key, out var old) || !Equals(old, value);
                    values[key] = value;
                    return changed;
                }
            }
        }
    }
}
