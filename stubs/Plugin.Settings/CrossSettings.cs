// Stand-in for Plugin.Settings (Xam.Plugins.Settings): the app's preferences, kept in one file
// under DEVICE_DIR so that they survive a restart of the app.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using Stubs.Device;

namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        T GetValueOrDefault<T>(string key, T defaultValue, string fileName = null);
        bool AddOrUpdateValue<T>(string key, T value, string fileName = null);
        void Remove(string key, string fileName = null);
        void Clear(string fileName = null);
    }
}

namespace Plugin.Settings
{
    using Plugin.Settings.Abstractions;

    public static class CrossSettings
    {
        static FileSettings _current;
        static string _strFile;

        /// <summary>A new store when DEVICE_DIR has changed (the launcher's tests use several devices).</summary>
        public static ISettings Current
        {
            get
            {
                string strFile = Path.Combine(DeviceState.Sub("data", "shared_prefs"), "settings.json");
                if (_current == null || _strFile != strFile)
                {
                    _strFile = strFile;
                    _current = new FileSettings(strFile);
                }
                return _current;
            }
        }
    }

    /// <summary>
    /// fileName is ignored throughout, so every name shares this one store, while Plugin.Settings
    /// on Android keeps each fileName as its own preferences file.
    /// </summary>
    class FileSettings : ISettings
    {
        readonly string _strFile;
        readonly object _lock = new object();

        public FileSettings(string strFile) { _strFile = strFile; }

        Dictionary<string, string> Load()
        {
            if (!File.Exists(_strFile)) return new Dictionary<string, string>();
            return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_strFile)) ?? new Dictionary<string, string>();
        }

        public T GetValueOrDefault<T>(string key, T defaultValue, string fileName = null)
        {
            lock (_lock)
            {
                if (!Load().TryGetValue(key, out string strValue)) return defaultValue;
                if (strValue == null) return default;
                Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
                return (T)Convert.ChangeType(strValue, type, CultureInfo.InvariantCulture);
            }
        }

        public bool AddOrUpdateValue<T>(string key, T value, string fileName = null)
        {
            lock (_lock)
            {
                var values = Load();
                values[key] = value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
                File.WriteAllText(_strFile, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
                return true;
            }
        }

        public void Remove(string key, string fileName = null)
        {
            lock (_lock)
            {
                var values = Load();
                if (values.Remove(key)) File.WriteAllText(_strFile, JsonSerializer.Serialize(values));
            }
        }

        public void Clear(string fileName = null)
        {
            lock (_lock) { if (File.Exists(_strFile)) File.Delete(_strFile); }
        }
    }
}
