/*
 * Contract for asynchronously handling one scanned Barcode per call.
 */
using System.Threading.Tasks;
using Obbezo.Xam.SFDC.Models.Infrastructure;

namespace Obbezo.Xam.SFDC.Classses
{
    public interface IScanHandler
    {
        Task HandleScan(Barcode barcode);
    }
}
