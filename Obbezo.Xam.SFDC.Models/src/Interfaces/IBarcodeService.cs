/*
 * Resolves a scanned barcode string into a Barcode; expectedTypes is optional and defaults to
 * null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Obbezo.Xam.SFDC.Models.Infrastructure;

namespace Obbezo.Xam.SFDC.Models.Interfaces
{
    public interface IBarcodeService
    {
        Task<Barcode> Resolve(string barcodeValue, List<BarcodeType> expectedTypes = null);
    }
}
