// Stand-in for Xamarin.Essentials' SecureStorage (the platform part is not served): values are kept
// in a JSON file in the app's storage folder, so a session survives restarts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    public static class SecureStorage
    {
        public static Task<string> GetAsync(string key)
        {
            return Task.FromResult(Storage.Read("secure-storage.json").TryGetValue(key, out var value) ? value : null);
        }

        public static Task SetAsync(string key, string value)
        {
            var values = Storage.Read("secure-storage.json");
            values[key] = value;
            Storage.Write("secure-storage.json", values);
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            var values = Storage.Read("secure-storage.json");
            var removed = values.Remove(key);
            Storage.Write("secure-storage.json", values);
            return removed;
        }
    }

    /// <summary>
    /// The app's storage folder: ZALVIDEX_STORAGE when set, else a folder in the user's local
    /// application data.
    /// </summary>
    public static class Storage
    {
        public static string Folder => Environment.GetEnvironmentVariable("ZALVIDEX_STORAGE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Zalvidex");

        public static Dictionary<string, string> Read(string fileName)
        {
            var path = Path.Combine(Folder, fileName);
            return File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path))
                : new Dictionary<string, string>();
        }

        public static void Write(string fileName, Dictionary<string, string> values)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, fileName), JsonConvert.SerializeObject(values));
        }
    }
}
