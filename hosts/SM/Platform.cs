// The platform services an SM head supplies through DependencyService, for this console: the
// database file, the device's id and the app's version; and the positions of addresses for the map.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using SQLite;
using Xamarin.Forms.Maps;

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

    /// <summary>
    /// No map service here. The positions found for an address are the ones the console user
    /// gives, one "ADDRESS;LAT,LON" a line, in positions.txt in the data folder (none until then);
    /// the address is matched whole, case aside.
    /// </summary>
    internal class Positions
    {
        private readonly string _file;

        public Positions(string dataFolder) { _file = Path.Combine(dataFolder, "positions.txt"); }

        public Task<IEnumerable<Position>> For(string address) => Task.FromResult<IEnumerable<Position>>(
            (File.Exists(_file) ? File.ReadAllLines(_file) : new string[0]).Select(l => l.Split(';'))
                .Where(p => p.Length == 2 && string.Equals(p[0].Trim(), address?.Trim(), StringComparison.OrdinalIgnoreCase))
                .Select(p => p[1].Split(',').Select(n => double.Parse(n, CultureInfo.InvariantCulture)).ToArray())
                .Select(n => new Position(n[0], n[1])).ToList());
    }
}
