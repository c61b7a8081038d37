/*
 * Decides whether the app needs an update by comparing the integer from the informational version
 * of the UnitOfWork assembly with the server's API version.
 */
using Obbezo.Xam.SM.Models.UoW;
using System.Reflection;

namespace Obbezo.Xam.SM.Models.Coordinators
{
    public static class AppUpdateCoordinator
    {
        public static bool IsUpdateRequired(int serverAPIVersion)
        {
            var attribute = typeof(UnitOfWork).GetTypeInfo().Assembly.GetCustomAttribute<AssemblyInformationalVersionAttribute>();
            var version = attribute.InformationalVersion;
            if (version.Contains("+"))
            {
                // Build metadata after '+' is dropped, so "42+abc" becomes "42". int.Parse throws
                // if what remains is not a whole number.
                version = version.Substring(0, version.IndexOf('+'));
            }

            int appAPIVersion = int.Parse(version);

            // A server version of zero or below disables the check.
            return (serverAPIVersion > 0 && appAPIVersion != serverAPIVersion);
        }
    }
}
