/*
 * Declares a contract for starting a Bluetooth operation by name, cancelling it asynchronously,
 * and listing BluetoothDevice entries.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Obbezo.Xam.SFDC.Models.Objects.Infrastructure;

namespace Obbezo.Xam.SFDC.Classses
{
    public interface IBluetoothHandler
    {
        void Start(string name);

        Task Cancel();

        IEnumerable<BluetoothDevice> GetDevices(bool suppressExceptions = true);
    }
}
