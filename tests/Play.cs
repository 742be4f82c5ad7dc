using System;
using System.IO;
using System.Linq;
using Xunit;

// The mod's singletons are static: the tests run one at a time, each from a fresh overworld.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PMod.Tests
{
    /// <summary>
    /// Starts the game as the example does, with a save folder of its own.
    /// </summary>
    static class Play
    {
        public static string NewFolder()
        {
            return Path.Combine(Path.GetTempPath(), "pmod-tests", Guid.NewGuid().ToString("N"));
        }

        public static Game Start(string folder = null)
        {
            Host.Reset();
            return new Game(folder ?? NewFolder());
        }

        /// <summary>
        /// Runs the actions and gives what the last one printed.
        /// </summary>
        public static string Run(this Game game, params string[] actions)
        {
            return actions.Select(game.Do).ToList().Last();
        }
    }
}
