// The platform services an SM head supplies through DependencyService, for this console: the
// database file, the device's id and the app's version.
using System;
using System.IO;
using System.Reflection;
using SQLite;

namespace Obbezo.Xam.SM.Host
{
    internal class SQLiteDatabase : Models.Dependency.ISQLite
    {
        private readonly string _path;

        public SQLiteDatabase(string path) { _path = path; }

        public SQLiteAsyncConnection GetAsyncConnection() => new SQLiteAsyncConnection(_path);

        public SQLiteConnection GetConnection() => new SQLiteConnection(_path);
    }

    /// <summary>A random id made on the first start and kept in the data folder, as a phone keeps its id.</summary>
    internal class DeviceId : Models.Dependency.IDeviceInfo
    {
        private readonly string _file;

        public DeviceId(string dataFolder) { _file = Path.Combine(dataFolder, "device-id"); }

        public string GetDeviceID()
        {
            if (!File.Exists(_file)) File.WriteAllText(_file, Guid.NewGuid().ToString("N"));
            return File.ReadAllText(_file).Trim();
        }
    }

    internal class VersionNo : Dependency.IVersionNo
    {
        public string Version => Assembly.GetEntryAssembly()?.GetName().Version?.ToString(3) ?? "1.0.0";

        public bool UpdateAvailable { get; set; }

        public Uri UpdateLink { get; set; }

        public string UpdateVersion { get; set; }
    }
}
