// Stand-in for the Xamarin.Badge.Plugin package (not served here): the number on the app icon.
// There is no app icon here, so SetBadge writes one line to the console with the number.
using System;

namespace Badge.Plugin
{
    public static class CrossBadge
    {
        public static IBadge Current { get; } = new BadgeImplementation();
    }

    public interface IBadge
    {
        void SetBadge(int badgeNumber);
    }

    internal class BadgeImplementation : IBadge
    {
        public void SetBadge(int badgeNumber) =>
            Console.WriteLine($"[Badge.Plugin] app badge: {badgeNumber}");
    }
}
