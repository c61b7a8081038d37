/*
 * Maps the named sounds to mp3 file names and plays them through an ISoundPlayer. The player is
 * resolved once from the Autofac container in the static constructor, so that container must be
 * set up before any member here is first used.
 */
using Autofac;
using Obbezo.Xam.SM.Interfaces;
using Obbezo.Xam.SM.Models;
using Obbezo.Xam.SM.Models.Interfaces;

namespace Obbezo.Xam.SM.DevicesFeatures
{
    public class SMSoundPlayer
    {
        public enum Sounds { None, Success, Attention, Error };

        static ISoundPlayer SoundPlayer;

        static SMSoundPlayer()
        {
            SoundPlayer = AppContainer.Container.Resolve<ISoundPlayer>();
        }

        public static string GetSoundFile(Sounds sound)
        {
            // None, or any value not listed, gives an empty string, which is still passed to the
            // player.
            string SoundFile = "";

            switch (sound)
            {
                case Sounds.Attention: SoundFile = "beep-attention.mp3"; break;
                case Sounds.Error: SoundFile = "beep-error.mp3"; break;
                case Sounds.Success: SoundFile = "beep-success.mp3"; break;
            }

            return SoundFile;
        }

        public static void PlaySound(Sounds sound)
        {
            SoundPlayer.PlaySound(GetSoundFile(sound));
        }
    }
}
