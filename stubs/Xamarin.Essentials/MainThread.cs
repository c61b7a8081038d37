// Stand-in for Xamarin.Essentials.MainThread: the UI thread is the one Xamarin.Forms' platform
// services (Device) run, so both calls go through Device.
using System;
using Xamarin.Forms;

namespace Xamarin.Essentials
{
    public static class MainThread
    {
        public static bool IsMainThread => !Device.IsInvokeRequired;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread)
                action();
            else
                Device.BeginInvokeOnMainThread(action);
        }
    }
}
