// The platform services an SFDC head supplies through DependencyService, for this console: the
// database file, the device's id, the app's version, sound, and a Bluetooth radio that finds no
// scanner.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Obbezo.Xam.SFDC.Models.Objects.Infrastructure;
using SQLite;

namespace Obbezo.Xam.SFDC.Host
{
    internal class SQLiteDatabase : Models.Interfaces.ISQLite
    {
        private readonly string _path;

        public SQLiteDatabase(string path) { _path = path; }

        public SQLiteAsyncConnection GetAsyncConnection() => new SQLiteAsyncConnection(_path);

        public SQLiteConnection GetConnection() => new SQLiteConnection(_path);
    }

    /// <summary>A random id made on the first start and kept in the data folder, as a phone keeps its id.</summary>
    internal class DeviceId : Models.Interfaces.IDeviceInfo
    {
        private readonly string _file;

        public DeviceId(string dataFolder) { _file = Path.Combine(dataFolder, "device-id"); }

        public string GetDeviceID()
        {
            if (!File.Exists(_file)) File.WriteAllText(_file, Guid.NewGuid().ToString("N"));
            return File.ReadAllText(_file).Trim();
        }

        public string GetPackageName() => Assembly.GetEntryAssembly()?.GetName().Name;
    }

    internal class VersionNo : Dependency.IVersionNo
    {
        public string Version => Assembly.GetEntryAssembly()?.GetName().Version?.ToString(3) ?? "1.0.0";
    }

    /// <summary>A console has no speaker: the sound is named on screen.</summary>
    internal class Speaker : Dependency.IAudio
    {
        public Task<bool> PlayAudioFile(string fileName)
        {
            ConsolePlatform.Dialogs.Notice("sound: " + fileName);
            return Task.FromResult(true);
        }
    }

    /// <summary>No Bluetooth radio here: no paired devices, and nothing to connect to.</summary>
    internal class NoBluetooth : Classses.IBluetoothHandler
    {
        public void Start(string name) => ConsolePlatform.Dialogs.Notice("bluetooth: no device '" + name + "' in range");

        public Task Cancel() => Task.CompletedTask;

        public IEnumerable<BluetoothDevice> GetDevices(bool suppressExceptions = true) => Enumerable.Empty<BluetoothDevice>();
    }
}
