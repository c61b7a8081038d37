/*
 * Dependency contract that plays an audio file by name and returns a Task<bool>.
 */
using System.Threading.Tasks;

namespace Obbezo.Xam.SFDC.Dependency
{
    public interface IAudio
    {
        Task<bool> PlayAudioFile(string fileName);
    }
}
