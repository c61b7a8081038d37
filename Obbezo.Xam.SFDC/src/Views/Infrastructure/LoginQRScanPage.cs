using ZXing;
using ZXing.Net.Mobile.Forms;

namespace Obbezo.Xam.SFDC.Views.Infrastructure {
	public class LoginQRScanPage : ZXingScannerPage {
		/// <summary>
		/// Null options are handed unchanged to the scanner page base constructor.
		/// </summary>
		public LoginQRScanPage( ZXing.Mobile.MobileBarcodeScanningOptions options = null ) : base(options) {
		}
	}
}
