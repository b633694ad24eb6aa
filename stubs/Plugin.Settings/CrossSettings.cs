// Stand-in for Xam.Plugins.Settings (not served): string, bool and int values kept in a JSON file
// in the app's storage folder.
using System.Globalization;
using Plugin.Settings.Abstractions;
using Xamarin.Essentials;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Only string, bool and int overloads are declared here, while the plugin's ISettings also
    /// takes other value types and an optional file name, and has Remove, Clear and Contains.
    /// </summary>
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        bool GetValueOrDefault(string key, bool defaultValue);
        int GetValueOrDefault(string key, int defaultValue);
        bool AddOrUpdateValue(string key, string value);
        bool AddOrUpdateValue(string key, bool value);
        bool AddOrUpdateValue(string key, int value);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        public static ISettings Current { get; } = new FileSettings();
    }

    /// <summary>
    /// Every value is stored as invariant text under its key.
    /// </summary>
    public class FileSettings : ISettings
    {
        private const string FileName = "settings.json";

        public string GetValueOrDefault(string key, string defaultValue)
        {
            return Storage.Read(FileName).TryGetValue(key, out var value) ? value : defaultValue;
        }

        public bool GetValueOrDefault(string key, bool defaultValue)
        {
            return bool.Parse(GetValueOrDefault(key, defaultValue.ToString()));
        }

        public int GetValueOrDefault(string key, int defaultValue)
        {
            return int.Parse(GetValueOrDefault(key, defaultValue.ToString(CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture);
        }

        public bool AddOrUpdateValue(string key, string value)
        {
            var values = Storage.Read(FileName);
            values[key] = value;
            Storage.Write(FileName, values);
            return true;
        }

        public bool AddOrUpdateValue(string key, bool value)
        {
            return AddOrUpdateValue(key, value.ToString());
        }

        public bool AddOrUpdateValue(string key, int value)
        {
            return AddOrUpdateValue(key, value.ToString(CultureInfo.InvariantCulture));
        }
    }
}
