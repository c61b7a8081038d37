// Stand-in for the device storage behind Xamarin.Essentials Preferences and SecureStorage: one JSON
// file of key/value pairs per store, kept in the data folder named by OBBEZO_DATA (default: "data"
// under the current directory). The file is read on every call, so it may be changed or removed
// between calls.
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Xamarin.Essentials
{
    internal class DataStore
    {
        private static readonly object Gate = new object();

        private readonly string _name;

        private DataStore(string name)
        {
            _name = name;
        }

        public static string DataFolder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable("OBBEZO_DATA");
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Directory.GetCurrentDirectory(), "data");
                return Path.GetFullPath(folder);
            }
        }

        /// <summary>The store kept in &lt;data folder&gt;/&lt;name&gt;.json.</summary>
        public static DataStore Open(string name) => new DataStore(name);

        private string FilePath => Path.Combine(DataFolder, _name + ".json");

        public bool ContainsKey(string key)
        {
            lock (Gate) return Load().ContainsKey(key);
        }

        /// <summary>The stored value, or defaultValue when the key is missing or holds another type.</summary>
        public T Get<T>(string key, T defaultValue)
        {
            lock (Gate)
            {
                if (!Load().TryGetValue(key, out var token) || token.Type == JTokenType.Null)
                    return defaultValue;
                try
                {
                    return token.ToObject<T>();
                }
                catch (Exception e) when (e is JsonException || e is FormatException || e is InvalidCastException || e is ArgumentException)
                {
                    return defaultValue;
                }
            }
        }

        public void Set<T>(string key, T value)
        {
            lock (Gate)
            {
                var values = Load();
                values[key] = value == null ? JValue.CreateNull() : JToken.FromObject(value);
                Save(values);
            }
        }

        public bool Remove(string key)
        {
            lock (Gate)
            {
                var values = Load();
                var removed = values.Remove(key);
                if (removed)
                    Save(values);
                return removed;
            }
        }

        public void Clear()
        {
            lock (Gate)
                Save(new JObject());
        }

        private JObject Load()
        {
            var path = FilePath;
            return File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
        }

        private void Save(JObject values)
        {
            var path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var temp = path + ".tmp";
            File.WriteAllText(temp, values.ToString(Formatting.Indented));
            if (File.Exists(path))
                File.Replace(temp, path, null);
            else
                File.Move(temp, path);
        }
    }
}
