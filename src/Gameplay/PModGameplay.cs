using PMod.Overworld;

namespace PMod.Gameplay
{
    public class PModGameplay : SingletonMonoBehaviour<PModGameplay>
    {
        private PModOverworld overworld = PModOverworld.Instance;

        /// <summary>
        /// The run confirmed last on the overworld; null before any.
        /// </summary>
        public RunID ActiveRunID()
        {
            return overworld.LastPlayedRun();
        }
    }
}
