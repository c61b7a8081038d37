using Autofac;
using Obbezo.Xam.SFDC.Models;
using Obbezo.Xam.SFDC.Models.Interfaces;

namespace Obbezo.Xam.SFDC.Classses
{
    /// <summary>
    /// Names the app's feedback sounds and plays them through the registered ISoundPlayer.
    /// </summary>
    public class WMSoundPlayer
    {
        public enum Sounds { None, Success, Attention, Error };

        /// <summary>
        /// Maps a sound to its file; None gives an empty name, which plays nothing.
        /// </summary>
        public static string GetSoundFile(Sounds sound)
        {
            string SoundFile = "";

            switch (sound)
            {
                case Sounds.Attention: SoundFile = "beep-attention.mp3"; break;
                case Sounds.Error: SoundFile = "beep-error.mp3"; break;
                case Sounds.Success: SoundFile = "beep-success.mp3"; break;
            }

            return SoundFile;
        }

        /// <summary>
        /// The player is resolved on each call, so the container must be built first.
        /// </summary>
        public static void PlaySound(Sounds sound)
        {
            AppContainer.Container.Resolve<ISoundPlayer>().PlaySound(GetSoundFile(sound));
        }
    }
}
