// Stand-in for Xamarin.Essentials.Launcher: the console platform opens nothing; the request is
// printed to standard output for the person at the console.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task OpenAsync(Uri uri)
        {
            if (uri == null)
                throw new ArgumentNullException(nameof(uri));
            Console.Out.WriteLine($"[Launcher] open {uri} (no browser on this platform)");
            return Task.CompletedTask;
        }
    }
}
