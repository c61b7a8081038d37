// Stand-in for the Xam.Plugin.ExternalMaps package (not served here): hands a destination to the
// device's maps app. There is none here, so NavigateTo writes one line to the console saying where
// it would have navigated, and answers false (nothing opened).
using System;
using System.Globalization;
using System.Threading.Tasks;
using Plugin.ExternalMaps.Abstractions;

namespace Plugin.ExternalMaps
{
    public static class CrossExternalMaps
    {
        public static IExternalMaps Current { get; } = new ExternalMapsImplementation();
    }

    internal class ExternalMapsImplementation : IExternalMaps
    {
        public Task<bool> NavigateTo(string name, double latitude, double longitude, NavigationType navigationType)
        {
            Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
                "[Plugin.ExternalMaps] no maps app: would navigate ({0}) to {1} at {2},{3}", navigationType, name, latitude, longitude));
            return Task.FromResult(false);
        }
    }
}

namespace Plugin.ExternalMaps.Abstractions
{
    public interface IExternalMaps
    {
        Task<bool> NavigateTo(string name, double latitude, double longitude, NavigationType navigationType);
    }

    public enum NavigationType
    {
        Driving,
    }
}
