/*
 * Declares a contract through which code obtains a device identifier string.
 */
namespace Obbezo.Xam.SM.Models.Dependency
{
    public interface IDeviceInfo
    {
        string GetDeviceID();
    }
}
