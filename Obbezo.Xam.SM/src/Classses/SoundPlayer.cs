using Obbezo.Xam.SM.Models.Interfaces;
using Xamarin.Forms;

namespace Obbezo.Xam.SM.Classses
{
    /// <summary>
    /// Plays the app's sound files through the platform's player, which the platform registers
    /// with DependencyService; an empty name, or a platform with no player, plays nothing.
    /// </summary>
    public class SoundPlayer : ISoundPlayer
    {
        public void PlaySound(string sound)
        {
            if (string.IsNullOrEmpty(sound))
                return;

            var platformPlayer = DependencyService.Get<ISoundPlayer>();
            if (platformPlayer != null && !(platformPlayer is SoundPlayer))
            {
                platformPlayer.PlaySound(sound);
            }
        }
    }
}
