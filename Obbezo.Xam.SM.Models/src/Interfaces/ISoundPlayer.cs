namespace Obbezo.Xam.SM.Models.Interfaces {
	/// <summary>
	/// Interface used to play a sound.
	/// </summary>
	public interface ISoundPlayer {
		/// <summary>
		/// Returns nothing, so callers cannot tell whether the sound actually played.
		/// </summary>
		void PlaySound ( string sound );
	}
}
