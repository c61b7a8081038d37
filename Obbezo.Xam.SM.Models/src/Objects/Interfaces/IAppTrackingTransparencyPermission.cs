using System;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Obbezo.Xam.SM.Models.Objects.Interfaces
{
    /// <summary>
    /// The platform's permission to track the user across apps.
    /// </summary>
    public interface IAppTrackingTransparencyPermission
    {
        Task<PermissionStatus> CheckStatusAsync();

        /// <summary>
        /// Asks the user; the answer is passed to the callback.
        /// </summary>
        void RequestAsync(Action<PermissionStatus> completion);
    }
}
