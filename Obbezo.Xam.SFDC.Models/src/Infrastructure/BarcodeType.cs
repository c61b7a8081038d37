/*
 * Kinds of barcode. Unknown is 0, so any default value reads as Unknown.
 */
namespace Obbezo.Xam.SFDC.Models.Infrastructure
{
    public enum BarcodeType
    {
        Unknown = 0,
        StockItem = 1,
        TraceableItem = 2,
        Location = 3,
        Complex = 4,
        Login = 5,
        QRPin = 6
    }
}
