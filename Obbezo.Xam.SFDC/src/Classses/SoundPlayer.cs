using Obbezo.Xam.SFDC.Dependency;
using Obbezo.Xam.SFDC.Models.Interfaces;
using Xamarin.Forms;

namespace Obbezo.Xam.SFDC.Classses
{
    /// <summary>
    /// Plays a sound file through the platform's IAudio, which the platform registers with
    /// DependencyService; an empty name, or a platform with no audio, plays nothing.
    /// </summary>
    public class SoundPlayer : ISoundPlayer
    {
        public void PlaySound(string sound)
        {
            if (string.IsNullOrEmpty(sound))
                return;

            DependencyService.Get<IAudio>()?.PlayAudioFile(sound);
        }
    }
}
