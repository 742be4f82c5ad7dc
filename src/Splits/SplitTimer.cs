using System.Collections.Generic;

namespace PMod.Splits
{
    /// <summary>
    /// A run and the frame count at each of its splits.
    /// </summary>
    public class SplitTimes
    {
        public RunID runId;
        public List<int> splits = new List<int>();
    }

    public class SplitTimer : SingletonMonoBehaviour<SplitTimer>
    {
        /// <summary>
        /// The last run's splits; null while none was timed.
        /// </summary>
        public SplitTimes active = null;
    }
}
