/*
 * Supplies the device identifier and the package name as strings.
 */
namespace Obbezo.Xam.SFDC.Models.Interfaces
{
    public interface IDeviceInfo
    {
        string GetDeviceID();
        string GetPackageName();
    }
}
