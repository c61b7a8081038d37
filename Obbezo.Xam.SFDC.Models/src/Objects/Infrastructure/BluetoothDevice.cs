/*
 * Holds one Bluetooth device's name, class, address and connection flag as plain settable
 * properties with no behavior.
 */
namespace Obbezo.Xam.SFDC.Models.Objects.Infrastructure
{
    public class BluetoothDevice
    {
        public string Name { get; set; }
        public string BTClass { get; set; }
        public string Address { get; set; }
        public bool IsConnected  { get; set; }
    }
}
