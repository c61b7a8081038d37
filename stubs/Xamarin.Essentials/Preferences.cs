// Stand-in for Xamarin.Essentials.Preferences: the app's settings, kept in preferences.json in the
// data folder (see DataStore).
namespace Xamarin.Essentials
{
    /// <summary>
    /// There are no float, DateTime or sharedName overloads here, unlike Xamarin.Essentials.
    /// </summary>
    public static class Preferences
    {
        private static DataStore Store => DataStore.Open("preferences");

        public static bool ContainsKey(string key) => Store.ContainsKey(key);

        public static void Remove(string key) => Store.Remove(key);

        public static void Clear() => Store.Clear();

        public static string Get(string key, string defaultValue) => Store.Get(key, defaultValue);

        public static bool Get(string key, bool defaultValue) => Store.Get(key, defaultValue);

        public static int Get(string key, int defaultValue) => Store.Get(key, defaultValue);

        public static long Get(string key, long defaultValue) => Store.Get(key, defaultValue);

        public static double Get(string key, double defaultValue) => Store.Get(key, defaultValue);

        public static void Set(string key, string value)
        {
            // As on the devices, setting null removes the key.
            if (value == null)
                Store.Remove(key);
            else
                Store.Set(key, value);
        }

        public static void Set(string key, bool value) => Store.Set(key, value);

        public static void Set(string key, int value) => Store.Set(key, value);

        public static void Set(string key, long value) => Store.Set(key, value);

        public static void Set(string key, double value) => Store.Set(key, value);
    }
}
