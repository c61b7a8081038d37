// Stand-in for Xamarin.Essentials.DeviceDisplay: the main display is the screen the Xamarin.Forms
// platform reports (Device.Info); before the platform is set up its orientation is Unknown.
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Xamarin.Essentials
{
    public enum DisplayOrientation
    {
        Unknown = 0,
        Portrait = 1,
        Landscape = 2
    }

    /// <summary>
    /// Carries only Orientation here; the Xamarin.Essentials struct also has Width, Height, Density
    /// and Rotation.
    /// </summary>
    public readonly struct DisplayInfo
    {
        public DisplayInfo(DisplayOrientation orientation)
        {
            Orientation = orientation;
        }

        public DisplayOrientation Orientation { get; }
    }

    public static class DeviceDisplay
    {
        public static DisplayInfo MainDisplayInfo
        {
            get
            {
                DeviceInfo info;
                try
                {
                    info = Device.Info;
                }
                catch (InvalidOperationException)
                {
                    return new DisplayInfo(DisplayOrientation.Unknown);
                }
                if (info == null)
                    return new DisplayInfo(DisplayOrientation.Unknown);
                if (info.CurrentOrientation.IsLandscape())
                    return new DisplayInfo(DisplayOrientation.Landscape);
                if (info.CurrentOrientation.IsPortrait())
                    return new DisplayInfo(DisplayOrientation.Portrait);
                var size = info.PixelScreenSize;
                return new DisplayInfo(size.Width > size.Height ? DisplayOrientation.Landscape : DisplayOrientation.Portrait);
            }
        }
    }
}
