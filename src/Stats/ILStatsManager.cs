using System;
using System.Collections.Generic;
using System.Linq;
using DefineEnum;
using PMod.Save;
using PMod.Score;
using PMod.UI;

namespace PMod.Stats
{
    public class ILStatsManager : SingletonMonoBehaviour<ILStatsManager>
    {
        const string NO_VALUE_STRINGID = "PMOD_014";
        /// <summary>
        /// The PB's value, in the first row of the stats table.
        /// </summary>
        const int PB_VALUE_CELL = 1;

        private ILStatsSave ilStats = ILStatsSave.Instance;

        /// <summary>
        /// An imported score becomes the run's PB, whether or not it beats the one before.
        /// </summary>
        public void RecordImportedRun(RunID runId, AbstractScore score)
        {
            ilStats.SetPB(runId, score);
        }

        /// <summary>
        /// The stats table's 5 x 2 cells, row by row: a name and its value.
        /// </summary>
        public string[] MissionStatsTable(RunID runId)
        {
            ILStats stats = ilStats.GetStats(runId);
            return new string[]
            {
                PModStrings.GetLocalString("PMOD_045"), ilStats.HasPB(runId) ? ilStats.PBString(runId) : PModStrings.GetLocalString(NO_VALUE_STRINGID),
                PModStrings.GetLocalString("PMOD_001"), SumOfILs(runId),
                PModStrings.GetLocalString("PMOD_002"), stats.completions.ToString(),
                PModStrings.GetLocalString("PMOD_003"), stats.attempts.ToString(),
                PModStrings.GetLocalString("PMOD_004"), PModStrings.ConvertFramesToPlaytimeString(stats.timePlayed),
            };
        }

        /// <summary>
        /// The category's PBs added up over every mission that has one.
        /// </summary>
        string SumOfILs(RunID runId)
        {
            List<AbstractScore> pbs = Enum.GetValues(typeof(GAMEINFO_MIS)).Cast<GAMEINFO_MIS>()
                .Select(mission => ilStats.PB(new RunID(mission, runId.category)))
                .Where(pb => pb != null).ToList();
            return pbs.Count == 0 ?
                PModStrings.GetLocalString(NO_VALUE_STRINGID) :
                AbstractScore.FromValue(runId.GetScoreTag(), pbs.Sum(pb => pb.value)).ToString();
        }

        /// <summary>
        /// The cells to change while a PB is typed: the PB shows the typed value, green while it
        /// reads as a score and red when not.
        /// </summary>
        public Dictionary<int, string> PbImportTableUpdates(StringEventData data)
        {
            string color = data.valid ? Colors.GREEN : Colors.RED;
            return new Dictionary<int, string> { { PB_VALUE_CELL, PModStrings.AddColor(color, data.value) } };
        }
    }
}
