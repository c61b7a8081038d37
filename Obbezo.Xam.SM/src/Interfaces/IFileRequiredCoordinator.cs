using System.Threading.Tasks;

namespace Obbezo.Xam.SM.Interfaces
{
    public interface IFileRequiredCoordinator
    {
        /// <summary>
        /// Lets the user choose a file or photo of the allowed types; null when none is chosen.
        /// </summary>
        Task<FileResult> GetFilePath(string title, GetFileTypes allowedFileTypes);
    }
}
