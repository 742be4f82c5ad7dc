using MyGame;

namespace PMod.Vanilla
{
    public static class PModUtil
    {
        /// <summary>
        /// Plays one of the game's own sound effects.
        /// </summary>
        public static void PlayGameSFX(SFX sfx, float volume, float pitch)
        {
            SoundController.Instance.PlaySE(sfx, volume, pitch);
        }
    }
}
