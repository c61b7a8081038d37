// Stand-in for the ZXing.Net.Mobile package's ZXingNetMobile assembly (not served here): the
// options a barcode scanner page is opened with.
namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        /// <summary>Milliseconds during which a further scan result is ignored after one was delivered.</summary>
        public int DelayBetweenContinuousScans { get; set; }
    }
}
