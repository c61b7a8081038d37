/*
 * Plays a sound named by a string and returns nothing.
 */
namespace Obbezo.Xam.SFDC.Models.Interfaces
{
    public interface ISoundPlayer
    {
        void PlaySound(string sound);
    }
}
