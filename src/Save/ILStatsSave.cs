using PMod.Score;

namespace PMod.Save
{
    /// <summary>
    /// One run's stats; the PB is its score's value.
    /// </summary>
    public class ILStats
    {
        public int? pb;
        public int completions;
        public int attempts;
        public int timePlayed;
    }

    /// <summary>
    /// The stats of each run, kept in the save file.
    /// </summary>
    public class ILStatsSave : SingletonMonoBehaviour<ILStatsSave>
    {
        private XmlSaveFile saveFile = XmlSaveFile.Instance;

        /// <summary>
        /// A run with nothing saved, or no run, has empty stats.
        /// </summary>
        public ILStats GetStats(RunID runId)
        {
            ILStats stats;
            return runId != null && saveFile.saveData.ilStats.TryGetValue(runId, out stats) ? stats : new ILStats();
        }

        public bool HasPB(RunID runId)
        {
            return GetStats(runId).pb.HasValue;
        }

        public AbstractScore PB(RunID runId)
        {
            int? pb = GetStats(runId).pb;
            return pb.HasValue ? AbstractScore.FromValue(runId.GetScoreTag(), pb.Value) : null;
        }

        public string PBString(RunID runId)
        {
            return PB(runId).ToString();
        }

        public void SetPB(RunID runId, AbstractScore score)
        {
            if (!saveFile.saveData.ilStats.ContainsKey(runId))
            {
                saveFile.saveData.ilStats[runId] = new ILStats();
            }
            saveFile.saveData.ilStats[runId].pb = score.value;
            saveFile.Save();
        }
    }
}
