// The platform services an SFDC head supplies through DependencyService, for this console: the
// database file, the device's id, the app's version, sound, and Bluetooth without a radio: the
// scanners the console user has paired, by name. Also the head's delivery of the phone's scanner
// and NFC reads to the page, typed as console commands.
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

    /// <summary>
    /// No Bluetooth radio here. The devices paired with this machine are the scanners the console
    /// user names, one a line, in bluetooth-paired.txt in the data folder (none until then).
    /// Connecting a paired one makes it the attached scanner, told to the app as a phone's scanner
    /// service tells it: AppState first, then "ScannerAttached" / "ScannerDetached" with the
    /// device name as sender.
    /// </summary>
    internal class NoBluetooth : Classses.IBluetoothHandler
    {
        private readonly string _pairedFile;
        private string _connected;

        public NoBluetooth(string dataFolder) { _pairedFile = Path.Combine(dataFolder, "bluetooth-paired.txt"); }

        private List<string> Paired() =>
            File.Exists(_pairedFile) ? File.ReadAllLines(_pairedFile).Select(l => l.Trim()).Where(l => l.Length > 0).Distinct().ToList() : new List<string>();

        public void Start(string name)
        {
            if (!Paired().Contains(name))
            {
                ConsolePlatform.Dialogs.Notice("bluetooth: no device '" + name + "' in range");
                return;
            }
            if (_connected != null && _connected != name)
                Cancel();
            _connected = name;
            Classses.AppState.ScannerAttached = true;
            Xamarin.Forms.MessagingCenter.Send<object>(name, "ScannerAttached");
        }

        public Task Cancel()
        {
            if (_connected != null)
            {
                var name = _connected;
                _connected = null;
                Classses.AppState.ScannerAttached = false;
                Xamarin.Forms.MessagingCenter.Send<object>(name, "ScannerDetached");
            }
            return Task.CompletedTask;
        }

        public IEnumerable<BluetoothDevice> GetDevices(bool suppressExceptions = true) =>
            Paired().Select(name => new BluetoothDevice { Name = name, IsConnected = name == _connected }).ToList();
    }

    /// <summary>
    /// The phone's readers, typed at the console. `scan CODE` is a read of its scanner (built in or
    /// the paired Bluetooth one), `scan qr CODE` of a QR symbol: the code resolved by the barcode
    /// service and handed to the page the user sees (the top modal page, else the current page) if
    /// it handles scans, a QR code the service does not know typed as a login QR code, as
    /// App.ScanToolbarButtonClick does. `nfc TEXT [TEXT…]` is a tag's records, handed to that page
    /// if it handles NFC. A page that handles neither ignores the read.
    /// </summary>
    internal static class Readers
    {
        public static bool Take(string verb, string rest)
        {
            if (verb == "scan" && App.CurrentPage is Classses.IScanHandler scans) Scan(scans, rest);
            else if (verb == "nfc" && App.CurrentPage is Classses.INfcHandler tags) tags.HandleNfc(rest.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            return verb == "scan" || verb == "nfc";
        }

        private static async void Scan(Classses.IScanHandler page, string code)
        {
            var qr = code.StartsWith("qr ");
            await App.HandleScan(page, qr ? code.Substring(3).Trim() : code, qr);
        }
    }
}
