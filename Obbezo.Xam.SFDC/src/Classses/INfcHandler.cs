/*
 * Contract for asynchronously handling a whole array of NFC strings per call.
 */
using System.Threading.Tasks;

namespace Obbezo.Xam.SFDC.Classses
{
    public interface INfcHandler
    {
        Task HandleNfc(string[] nfcList);
    }
}
