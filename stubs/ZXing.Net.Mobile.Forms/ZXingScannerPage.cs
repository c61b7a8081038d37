// Stand-in for the ZXing.Net.Mobile.Forms package (not served here): a page showing the camera
// that reports each barcode it reads. There is no camera here, so the platform supplies the reads:
// page.SendScanResult(result) raises OnScanResult when the page is scanning and the options'
// DelayBetweenContinuousScans has passed since the last delivered result, and tells whether it did.
// The page scans from Appearing until Disappearing, or while code sets IsScanning.
using System;
using Xamarin.Forms;
using ZXing.Mobile;

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerPage : ContentPage
    {
        public static readonly BindableProperty IsScanningProperty =
            BindableProperty.Create(nameof(IsScanning), typeof(bool), typeof(ZXingScannerPage), false);

        private DateTime _lastResult = DateTime.MinValue;

        public ZXingScannerPage(MobileBarcodeScanningOptions options = null)
        {
            Options = options ?? new MobileBarcodeScanningOptions();
        }

        public delegate void ScanResultDelegate(Result result);

        public event ScanResultDelegate OnScanResult;

        public MobileBarcodeScanningOptions Options { get; }

        public bool IsScanning
        {
            get => (bool)GetValue(IsScanningProperty);
            set => SetValue(IsScanningProperty, value);
        }

        /// <summary>Nothing to focus: there is no camera.</summary>
        public void AutoFocus()
        {
        }

        /// <summary>Platform input: the camera read this barcode.</summary>
        public bool SendScanResult(Result result)
        {
            var now = DateTime.UtcNow;
            if (!IsScanning || (now - _lastResult).TotalMilliseconds < Options.DelayBetweenContinuousScans)
                return false;
            _lastResult = now;
            OnScanResult?.Invoke(result);
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            IsScanning = true;
        }

        protected override void OnDisappearing()
        {
            IsScanning = false;
            base.OnDisappearing();
        }
    }
}

namespace ZXing.Net.Mobile.Forms.Android
{
    /// <summary>Placeholder: the Android-only namespace is imported by shared code.</summary>
    public static class Platform
    {
    }
}
