using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Media.Abstractions;

namespace Obbezo.Xam.SM.Interfaces
{
    public interface IImageRequiredCoordinator
    {
        /// <summary>
        /// The photo sources the device offers, as menu labels.
        /// </summary>
        IEnumerable<string> GetOptions();

        /// <summary>
        /// Takes or picks the photo for one of the GetOptions labels; null when none results.
        /// </summary>
        Task<MediaFile> HandleMediaChoice(string option);
    }
}
